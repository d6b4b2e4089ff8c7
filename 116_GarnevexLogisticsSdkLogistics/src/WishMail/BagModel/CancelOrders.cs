/*
 * Request items for cancelling a single order by tracking id with a reason code, or a whole bag by
 * number.
 */
namespace Garnevex.Logistics.Sdk.Logistics.WishMail.BagModel
{
    public class CancelOrders
    {
        public string tracking_id { get; set; }
        public int cancel_reason_code { get; set; }
        public string invalid_reason { get; set; }
    }
    public class CancelOrdersBag
    {
        public string bag_number { get; set; }
        public string cancel_reason { get; set; }
    }
}
