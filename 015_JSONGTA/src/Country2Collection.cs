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
    public static class Country2Collection
    {
        private static IList<Country2> current;

        public static IList<Country2> Current
        {
            get
            {
                return current ?? (current = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                    .Select(c => new RegionInfo(c.Name))
                    .Where(r => r.TwoLetterISORegionName.Length == 2)
                    .GroupBy(r => r.TwoLetterISORegionName)
                    .Select(g => new Country2 { Code = g.Key, NameEN = g.First().EnglishName, NameCN = g.First().DisplayName })
                    .OrderBy(c => c.Code)
                    .ToList());
            }
        }
    }
}
