using System;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An announcement shown to the seller; its content is HTML.
    /// </summary>
    public class GtaNotice
    {
        public string Title { get; set; }

        public string Url { get; set; }

        public string Content { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
