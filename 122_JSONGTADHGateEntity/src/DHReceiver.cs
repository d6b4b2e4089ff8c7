namespace JSON.GTA.DHGate.Entity
{
    /// <summary>
    /// The buyer's delivery address of an invoice.
    /// </summary>
    public class DHReceiver
    {
        public string Name { get; set; }

        public string Phone { get; set; }

        public string Country { get; set; }

        public string Province { get; set; }

        public string City { get; set; }

        public string Address { get; set; }

        public string PostCode { get; set; }
    }
}
