using System;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// One tracking event of a parcel and the status worked out from it.
    /// </summary>
    public class LogisticsTrackingResult
    {
        public LogisticsTrackingResult(DateTime eventTime, string eventContent, string statusId)
        {
            EventTime = eventTime;
            EventContent = eventContent;
            StatusId = statusId;
        }

        public DateTime EventTime { get; set; }

        public string EventContent { get; set; }

        public string StatusId { get; set; }
    }
}
