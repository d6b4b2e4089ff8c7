namespace JSON.GTA.Logistics.ESB
{
    /// <summary>
    /// The sender address sent with each order (SendWhere), kept in Common.SaveUrl.
    /// </summary>
    public class SendAddressInfo
    {
        public string SendCompany { get; set; }

        public string SendContact { get; set; }

        public string SendCountry { get; set; }

        public string SendProvince { get; set; }

        public string SendCity { get; set; }

        public string SendAddress { get; set; }

        public string SendTel { get; set; }

        public string SendPostCode { get; set; }
    }
}
