namespace JSON.GTA.Logistics.DHL
{
    /// <summary>
    /// A sender, pick-up or return address, kept as a JSON file per company; its fields are the ones the booking
    /// (Booking) sends for each.
    /// </summary>
    public class SendAddressInfo
    {
        public string Name { get; set; }

        public string StreetAddress { get; set; }

        public string City { get; set; }

        public string Province { get; set; }

        public string PostCode { get; set; }

        public string CountryCode { get; set; }
    }
}
