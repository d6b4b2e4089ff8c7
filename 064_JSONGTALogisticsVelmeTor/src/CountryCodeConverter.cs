/*
 * Rewrites the code ALA to AL, and returns any other value, null included, as given.
 */
namespace JSON.GTA.Logistics.VelmeTor
{
    public class CountryCodeConverter
    {
        public static string ConverterCode(string CountryCode)
        {
            if (CountryCode != null)
            {
                // The match is exact and case-sensitive, so "ala" or " ALA" is not rewritten.
                switch (CountryCode)
                {
                    case "ALA":
                        return "AL";
                }
            }
            return CountryCode;
        }
    }
}
