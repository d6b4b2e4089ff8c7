/*
 * Holds one tracking event's time, text and status code, and sets IsChanged whenever EventStatus
 * gets a different value; nothing here clears it.
 */
using System;

namespace JSON.GTA.Entity.LogisticsTracking
{
    public class AeLogisticsTrackEvent
    {
        public DateTime EventTime { get; set; }
        public string EventContent { get; set; }

        byte _eventStatus;
        public byte EventStatus
        {
            get { return _eventStatus; }
            set { if (_eventStatus != value) { _eventStatus = value; IsChanged = true; } }
        }
        public bool IsChanged { get; set; }
    }
}
