using System;

namespace MS.Shopee.Sdk.Response.Logistics
{
    /// <summary>
    /// Tells which shipment fields are needed for each mode. Dropoff and Pickup declare no members,
    /// so only info_needed carries data.
    /// </summary>
    public class GetLogisticInfoResponse : BaseResponseDto
    {
        /// <summary>
        /// Adcom required field in drop off model
        /// </summary>
        public Dropoff dropoff { get; set; }
        /// <summary>
        /// Adcom required field in Pickup model
        /// </summary>
        public Pickup pickup { get; set; }
        /// <summary>
        /// Adcom Non-integrated
        /// </summary>
        public Info_Needed info_needed { get; set; }

        public class Dropoff
        {
        }

        public class Pickup
        {
        }




        /// <summary>
        /// Each array lists the field names required for that mode; the items are left untyped.
        /// </summary>
        public class Info_Needed
        {
            public Object[] dropoff { get; set; }
            public Object[] pickup { get; set; }
            public Object[] non_integrated { get; set; }
        }
    }
}
