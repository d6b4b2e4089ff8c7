/*
 * Result of a publish task: publish_status as a string, plus success with the region, shop id and
 * item id, and failed with a reason string.
 */
namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    public class GetPublishTaskResultResponseModel
    {
        public string publish_status { get; set; }
        public Success success { get; set; }
        public Failed failed { get; set; }
    }

    public class Failed
    {
        public string failed_reason { get; set; }
    }

    public class Success
    {
        public string region { get; set; }
        public int shop_id { get; set; }
        public long item_id { get; set; }
    }
}
