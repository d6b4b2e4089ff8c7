namespace JSON.GTA.Entity
{
    /// <summary>
    /// A shop's sender address, handed to carriers as the shipper.
    /// </summary>
    public class Addresser
    {
        public string Name { get; set; }

        public string Company { get; set; }

        public string Country { get; set; }

        public string Province { get; set; }

        public string City { get; set; }

        public string County { get; set; }

        public string Street { get; set; }

        public string Address { get; set; }

        public string Zip { get; set; }

        public string Tel { get; set; }

        public string Mobile { get; set; }

        public string Email { get; set; }
    }
}
