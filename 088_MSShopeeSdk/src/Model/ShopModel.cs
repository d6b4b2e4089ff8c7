/*
 * Base class carrying the shop account, inherited by several shop-scoped request models.
 */
namespace MS.Shopee.Sdk.Model
{
    public class ShopModel
    {
        public string ShopAccount { set; get; }
    }
}
