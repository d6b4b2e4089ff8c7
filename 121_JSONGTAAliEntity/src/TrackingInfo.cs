using JSON.GTA.API.Contract;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A parcel of an order: its shipping way and tracking number.
    /// </summary>
    public class TrackingInfo
    {
        public MemberAliLogisticsWay LogisticsService { get; set; }

        public string TrackingNumber { get; set; }
    }
}
