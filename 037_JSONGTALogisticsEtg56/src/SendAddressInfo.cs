/*
 * Holds one sender address as eight settable strings with no checks or defaults, so each one is
 * null until it is set.
 */
namespace JSON.GTA.Logistics.Etg56
{
    /// <summary>
    /// The sender address kept in Logistics\Setting\Etg56SnderAddess.json (Helper.ReadAddess/WriteAddess).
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
