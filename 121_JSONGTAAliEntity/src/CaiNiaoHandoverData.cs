namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The platform's answer to a committed handover.
    /// </summary>
    public class CaiNiaoHandoverData
    {
        public long HandoverOrderId { get; set; }

        public string HandoverContentCode { get; set; }

        public long HandoverContentId { get; set; }
    }
}
