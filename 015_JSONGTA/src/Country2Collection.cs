using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JSON.GTA.Logistics;

namespace JSON.GTA
{
    /// <summary>
    /// The countries a receiver or a product's origin may name, from the regions the system knows
    /// (ISO code, English name, and the name in the user's display language).
    /// </summary>
    public class Country2Collection : List<Country2>
    {
        private static Country2Collection current;

        public static Country2Collection Current
        {
            get
            {
                if (current == null)
                {
                    var countries = new Country2Collection();
                    countries.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                        .Select(c => new RegionInfo(c.Name))
                        .Where(r => r.TwoLetterISORegionName.Length == 2)
                        .GroupBy(r => r.TwoLetterISORegionName)
                        .Select(g => new Country2 { Code = g.Key, NameEN = g.First().EnglishName, NameCN = g.First().DisplayName })
                        .OrderBy(c => c.Code));
                    current = countries;
                }
                return current;
            }
        }

        /// <summary>
        /// The country with this ISO code, or null when there is none.
        /// </summary>
        public Country2 this[string code]
        {
            get { return this.FirstOrDefault(c => c.Code == code); }
        }
    }
}
