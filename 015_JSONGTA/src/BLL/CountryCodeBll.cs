using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.DAL;
using JSON.GTA.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The country codes the system knows, looked up by code (case ignored); an empty code (an order that names no
    /// country) gives an entry with empty names, an unknown code null.
    /// </summary>
    public class CountryCodeBll
    {
        private static readonly Lazy<CountryCodeBll> Instance = new Lazy<CountryCodeBll>(() => new CountryCodeBll());

        private readonly Dictionary<string, CountryCode> byCode;

        private CountryCodeBll()
        {
            CountryCodes = CountryCodeDAL.CreateInstance().GetCountryCodes();
            byCode = CountryCodes.Where(c => !string.IsNullOrEmpty(c.Code)).GroupBy(c => c.Code, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
            byCode.Add(string.Empty, new CountryCode { Code = string.Empty, CnName = string.Empty, EnName = string.Empty });
        }

        public static CountryCodeBll EnsureInstance()
        {
            return Instance.Value;
        }

        public IList<CountryCode> CountryCodes { get; }

        public CountryCode this[string code]
        {
            get { return code != null && byCode.TryGetValue(code, out var country) ? country : null; }
        }
    }
}
