/*
 * Plain data holders for a pickup address and its contact, with no change notification.
 * ChoicePickupOrder copies their values into its own contact fields when an address is assigned.
 */
namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// When an instance is assigned to ChoicePickupOrder.Address, Contact must be non-null, since
    /// that setter reads Contact.ContactName and Contact.Phone.
    /// </summary>
    public class ChoicePickuoOrderAddress
    {
        public string Area { get; set; }
        public string AreaCode { get; set; }
        public string Country { get; set; }
        public string StreetAddress { get; set; }
        public string AddressType { get; set; }
        public string City { get; set; }
        public string CityCode { get; set; }
        public string DetailAddress { get; set; }
        public string PostCode { get; set; }
        public string LocationId { get; set; }
        public string CountryIsoCode { get; set; }
        public bool DefaultAddress { get; set; }
        public ChoicePickuoOrderAddressContact Contact { get; set; }
        public string Prov { get; set; }
        public string ProvCode { get; set; }
    }

    public class ChoicePickuoOrderAddressContact
    {
        public string ContactName { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
    }

}
