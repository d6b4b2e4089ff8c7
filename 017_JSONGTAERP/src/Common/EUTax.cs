/*
 * Classifies two-letter country codes for EU VAT handling. IsEUCountry checks the 27-entry list,
 * IsEUCountryAndGB also accepts UK and GB, and the tax-type string constants name the taxed states
 * used with them.
 */
using JSON.GTA.ERP.Entity;
using System;
using System.Linq;

namespace JSON.GTA.ERP.Common
{
    /// <summary>
    /// 欧盟相关VAT规则
    /// </summary>
    public static class EUTax
    {
        private static readonly string[] EUCountrys = new string[] { "AT", "BE", "BG", "CY", "CZ", "DE", "DK", "EE", "ES", "FI", "FR", "GR", "HR", "HU", "IE", "IT", "LT", "LU", "LV", "MT", "NL", "PL", "PT", "RO", "SE", "SI", "SK" };

        private static readonly string[] GBCountrys = new string[] { "UK", "GB" };

        /// <summary>
        /// 是否欧盟 
        /// </summary>
        /// <param name="countryCode"></param>
        /// <returns></returns>
        public static bool IsEUCountry(string countryCode)
        {
            // Exact, case-sensitive match: lowercase codes and null return false.
            return EUCountrys.Contains(countryCode);
        }

        public static bool IsEUCountryAndGB(string countryCode)
        {
            return EUCountrys.Contains(countryCode) || GBCountrys.Contains(countryCode);
        }

        public const string Tax_Type_NoTax = "NoTax";
        public const string Tax_Type_I_TAXED = "I_TAXED";
        public const string Tax_Type_U_TAXED = "U_TAXED";
        public const string Tax_Type_PartTaxed = "PartTaxed";

    }
}
