using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.DAL
{
    /// <summary>
    /// The country codes the order layers name receivers' countries by, from the regions the system knows.
    /// </summary>
    public class CountryCodeDAL
    {
        public static CountryCodeDAL CreateInstance()
        {
            return new CountryCodeDAL();
        }

        public IList<CountryCode> GetCountryCodes()
        {
            return Country2Collection.Current.Select(c => new CountryCode { Code = c.Code, EnName = c.NameEN, CnName = c.NameCN }).ToList();
        }
    }
}
