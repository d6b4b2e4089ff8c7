/*
 * Response shapes for insurance country settings. One object holds the high, medium and low risk
 * tiers, and each tier carries a rate plus the countries in it, which NeedInsure searches by
 * CountryCode.
 */
using JSON.GTA.ERP.Common;
using System.Collections.Generic;

namespace JSON.GTA.ERP.Entity
{
    public class InsuranceCountryInfoRes
    {
        public InsuranceCountryRes HighRisk { get; set; }
        public InsuranceCountryRes MediumRisk { get; set; }
        public InsuranceCountryRes LowRisk { get; set; }
    }

    public class InsuranceCountryRes
    {
        public InsuranceCountryRes()
        {
            // The list starts empty, so a new tier can be filled or searched straight away without
            // a null check.
            Country = new List<Country>();
        }

        public decimal Rate { get; set; }
        public List<Country> Country { get; set; }
    }

    /// <summary>
    /// 国家信息（统一Entity和Dto）
    /// </summary>
    public class Country
    {
        /// <summary>
        /// 国家编码
        /// </summary>
        public string CountryCode { set; get; }

        /// <summary>
        /// 国家名称
        /// </summary>
        public string CountryName { set; get; }
    }
}
