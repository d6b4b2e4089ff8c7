using System;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An announcement of the AliExpress platform to its sellers; a link at the end of its text is kept apart.
    /// </summary>
    public class AliAeAnouncement
    {
        public string AnouncementId { get; set; }

        public string BusinessType { get; set; }

        public DateTime? CreateDatetime { get; set; }

        public string Content { get; set; }

        public string Uri { get; set; }
    }
}
