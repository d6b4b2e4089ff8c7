/*
 * Lists, one entry per shop and region, which global item fields to sync.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class SetSyncFieldRequestModel
    {
        public List<Shop_sync_list> shop_sync_list { get; set; }
    }

    public class Shop_sync_list
    {
        public int shop_id { get; set; }
        public string shop_region { get; set; }
        /// <summary>
        /// The six flags default to false, so an entry with only price set to true leaves the other
        /// five false.
        /// </summary>
        public bool name_and_description { get; set; }
        public bool media_information { get; set; }
        public bool category { get; set; }
        public bool tier_variation_name_and_option { get; set; }
        public bool price { get; set; }
        public bool days_to_ship { get; set; }
    }
}
