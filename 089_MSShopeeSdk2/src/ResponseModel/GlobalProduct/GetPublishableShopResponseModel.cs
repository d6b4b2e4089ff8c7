/*
 * Shops a global item can be published to, each given as an int shop_id and a shop_region string.
 */
namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    using MS.Shopee.Sdk2.RequestModel.GlobalProduct;
    using System.Collections.Generic;


    public class GetPublishableShopResponseModel
    {
        public List<Publishable_shop> publishable_shop { get; set; }
    }

    public class Publishable_shop
    {
        public int shop_id { get; set; }
        public string shop_region { get; set; }
    }
}
