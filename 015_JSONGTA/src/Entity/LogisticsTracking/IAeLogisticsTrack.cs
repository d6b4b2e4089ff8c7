/*
 * Carries a shipment's tracking events plus nullable times for carrier acceptance, leaving the
 * country, reaching the destination country and delivery.
 */
using System;

namespace JSON.GTA.Entity.LogisticsTracking
{
    public class IAeLogisticsTrack
    {
        public AeLogisticsTrackEvent[] Events { get; set; }

        public DateTime? AcceptedCarrierTime { get; set; }

        public DateTime? LeaveCountryTime { get; set; }

        public DateTime? DestinationCountryTime { get; set; }

        public DateTime? DeliveredTime { get; set; }
    }
}
