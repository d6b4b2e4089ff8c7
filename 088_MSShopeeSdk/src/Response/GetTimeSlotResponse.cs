using System;

namespace MS.Shopee.Sdk.Response
{
    /// <summary>
    /// Pickup slots a seller can choose from for a pickup shipment.
    /// </summary>
    public class GetTimeSlotResponse : BaseResponseDto
    {
        public PickupTime[] pickup_time { get; set; }

        /// <summary>
        /// pickup_time_id is what goes into Pickup.pickup_time_id when the shipment is set up.
        /// </summary>
        public class PickupTime
        {
/// <summary>
/// Unique number for CB Seller Pick up request. This will return as request id.
/// </summary>
            public string pickup_time_id { set; get; }
/// <summary>
/// day's timestamp, the date shopee provides
/// </summary>
            public Int32 date { set; get; }

/// <summary>
/// as 11:30-13:30 ,this is time description
/// </summary>
            public string time_text { set; get; }
        }
    }
}
