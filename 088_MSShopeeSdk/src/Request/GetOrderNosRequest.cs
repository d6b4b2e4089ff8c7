using MS.Shopee.Sdk.Model;
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Request
{
    /// <summary>
    /// Names the orders to fetch for the shop given in ShopAccount.
    /// </summary>
    public class GetOrderNosRequest : ShopModel
    {
/// <summary>
/// Take the outer list, the list of orders you want to get
/// </summary>
        public List<string> OrderNoList { set; get; }
    }
}
