namespace JSON.GTA.Logistics.BeiE
{
    /// <summary>
    /// The sender address kept in Logistics\Setting\BeiESnderAddess.json (Common.ReadAddess/WriteAddess).
    /// </summary>
    public class SendAddressInfo
    {
        public string SendContact { get; set; }

        public string SendCompany { get; set; }

        public string SendTel { get; set; }

        public string SendCountry { get; set; }

        public string SendProvince { get; set; }

        public string SendCity { get; set; }

        public string SendAddress { get; set; }

        public string SendPostCode { get; set; }
    }
}
