using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk.Logistics.WishMail.BagModel
{
    public class CancelOrdersRes : BagRes
    {
        /// <summary>
        /// Orders accepted for cancellation and orders refused, both using the same item shape.
        /// </summary>
        public List<CancelOrdersSingle> is_cancelling_orders { get; set; }
        public List<CancelOrdersSingle> failed_cancel_orders { get; set; }
    }
    public class CancelOrdersSingle
    {
        /// <summary>
        /// Tracking ids and the result message are strings; the remaining fields are ints.
        /// </summary>
        public string wish_standard_tracking_id { get; set; }
        public string tracking_id { get; set; }
        public int cancel_result_code { get; set; }
        public string cancel_result_message { get; set; }
        public int user_id { get; set; }
    }
}
