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
        /// Every field is an int, so a non-numeric value in the response fails deserialization.
        /// </summary>
        public int wish_standard_tracking_id { get; set; }
        public int tracking_id { get; set; }
        public int cancel_result_code { get; set; }
        public int cancel_result_message { get; set; }
        public int user_id { get; set; }
    }
}
