/*
 * Holds the ship-to name, country and address of an order as plain strings with no checks, with
 * several slots for the same kind of data (street lines, phone numbers, tax numbers).
 */
namespace JSON.GTA.Logistics
{
    /// <summary>
    /// The buyer an order ships to.
    /// </summary>
    public class Receiver
    {
        public string Name { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// A Country2 rather than a string, so the two-letter code and both names travel together.
        /// </summary>
        public Country2 Country { get; set; }

        public string Province { get; set; }

        public string State { get; set; }

        public string City { get; set; }

        public string County { get; set; }

        public string Street { get; set; }

        public string Street1 { get; set; }

        public string Street2 { get; set; }

        public string StreetAddress { get; set; }

        public string StreetAddress2 { get; set; }

        public string HouseNumber { get; set; }

        public string Postcode { get; set; }

        public string Tel { get; set; }

        public string Mobile { get; set; }

        public string Phone { get; set; }

        public string Fax { get; set; }

        public string Email { get; set; }

        public string Vatnumber { get; set; }

        public string Taxnumber { get; set; }
    }
}
