namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A carrier service an AliExpress shop sends with: its service name, display name and tracking site.
    /// </summary>
    public class MemberAliLogisticsWay
    {
        public int SeqId { get; set; }

        public string ServiceName { get; set; }

        public string DisplayName { get; set; }

        public string TrackingWebSite { get; set; }

        /// <summary>
        /// Whether the way ships through a carrier with its own tracking website (then TrackingWebSite and LogisticsCarrier apply).
        /// </summary>
        public bool IsTrackingWebsite { get; set; }

        public string LogisticsCarrier { get; set; }

        /// <summary>
        /// The pattern a tracking number of the service matches.
        /// </summary>
        public string TrackingNoRegex { get; set; }

        public string Remark { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>
        /// One of the platform's services rather than one the user added.
        /// </summary>
        public bool IsSystem { get; set; }
    }
}
