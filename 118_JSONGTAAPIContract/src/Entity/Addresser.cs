using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// A shop's sender address, handed to carriers as the shipper.
    /// </summary>
    public class Addresser : IDataErrorInfo
    {
        /// <summary>The stored address's number in the logistics centre.</summary>
        public int AddressId { get; set; }

        /// <summary>Whether the address is written in Chinese or in English.</summary>
        public AddressType Type { get; set; }

        // The receiver's fields the logistics centre's orders carry.
        public string CountryName { get; set; }

        public string StreetAddress { get; set; }

        public string StreetAddress2 { get; set; }

        public string HouseNumber { get; set; }

        public string Postcode { get; set; }

        public string Phone { get; set; }

        public string PhoneCountry { get; set; }

        public string Fax { get; set; }

        public string TrademanageId { get; set; }

        /// <summary>The AliExpress id of a protected receiver address, read through the shop.</summary>
        public string Oaid { get; set; }

        public string Name { get; set; }

        public string Company { get; set; }

        public string Country { get; set; }

        public string Province { get; set; }

        public string City { get; set; }

        public string County { get; set; }

        public string Street { get; set; }

        /// <summary>
        /// The street line, under the name some carriers read it by.
        /// </summary>
        public string Address
        {
            get { return Street; }
            set { Street = value; }
        }

        public string Zip { get; set; }

        public string Tel { get; set; }

        public string Mobile { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// Names the fields a carrier needs that are still empty; empty when the address is complete.
        /// </summary>
        public string Error
        {
            get { return string.Join(",", Required.Select(n => this[n]).Where(e => e.Length > 0)); }
        }

        private static readonly string[] Required = { "Name", "Country", "City", "Street", "Zip", "Tel" };

        public string this[string columnName]
        {
            get
            {
                if (!Required.Contains(columnName))
                    return string.Empty;
                var value = GetType().GetProperty(columnName).GetValue(this) as string;
                return string.IsNullOrWhiteSpace(value) ? columnName + "不能为空" : string.Empty;
            }
        }
    }

    /// <summary>The language an address is written in.</summary>
    public enum AddressType
    {
        China = 0,
        Overseas = 1
    }
}
