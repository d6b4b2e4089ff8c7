/*
 * Shop items published from a global item: each entry gives shop id, region, item id and
 * item_status, which is an int here.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    public class GetPublishedListResponseModel
    {
        public List<Published_item> published_item { get; set; }
    }
    public class Published_item
    {
        public int shop_id { get; set; }
        public string shop_region { get; set; }
        public long item_id { get; set; }
        public int item_status { get; set; }
    }
}
