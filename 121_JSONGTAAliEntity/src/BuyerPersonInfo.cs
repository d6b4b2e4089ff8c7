/*
 * Holds an order's buyer: names, email, country, account level, group and message counts, plus a
 * shop reference kept out of JSON.
 */
using System.Linq;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order's buyer.
    /// </summary>
    public class BuyerPersonInfo
    {
        public BuyerPersonInfo()
        {
        }

        public BuyerPersonInfo(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        /// <summary>
        /// The buyer's full name.
        /// </summary>
        public string Name
        {
            // Joins the first and last name with one space and drops null or empty parts. "A" and
            // "B" give "A B"; "A" and null give "A"; two empty parts give an empty string. A
            // whitespace-only part is kept.
            get { return string.Join(" ", new[] { FirstName, LastName }.Where(n => !string.IsNullOrEmpty(n))); }
        }

        public string AccountLevel { get; set; }

        public int BlackListCount { get; set; }

        public CountryCode Country { get; set; }

        public string CountryCode { get; set; }

        [JsonIgnore]
        public OnlineShop CurrentShop { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public AliBuyerGroup Group { get; set; }

        public string LastName { get; set; }

        public string LoginId { get; set; }

        public long MsgCount { get; set; }

        public long MsgReadCount { get; set; }
    }
}
