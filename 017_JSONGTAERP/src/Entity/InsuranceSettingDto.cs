/*
 * Holds an insurance on/off switch for each country risk tier and a range for the insured amount.
 * NeedInsure places the country in the first tier whose list contains its code, checking high,
 * then medium, then low. It returns true only when that tier's switch is on and the amount falls
 * inside the range. A null settings object, or a country found in no list, gives false.
 */
using JSON.GTA.ERP.Common;
using System;

namespace JSON.GTA.ERP.Entity
{
    public class InsuranceSettingDto
    {
        /// <summary>
        /// 高风险
        /// </summary>
        public bool HighRisk { get; set; }
        /// <summary>
        /// 中风险
        /// </summary>
        public bool MediumRisk { get; set; }
        /// <summary>
        /// 低风险
        /// </summary>
        public bool LowRisk { get; set; }
        /// <summary>
        /// 最低保价金额 : 金额须>=最低保价金额时才保险
        /// </summary>
        public decimal PriceMinRange { get; set; }
        /// <summary>
        /// 最高保价金额 : 金额须>=最低保价金额 and <=最高保险金额时才保险 时才保险; 为空时：不与最高保价金额比较即可
        /// </summary>
        public decimal? PriceMaxRange { get; set; }
        /// <summary>
        /// 最高保价金额 : 金额<=该金额时才保险;为空时：不与最高保险金额比较即可
        /// </summary>
        public decimal? MaxGuaranteedPrice { get; set; }

        /// <summary>
        /// 判断当前订单是否需要保险
        /// </summary>
        /// <param name="countryInfoRes">保险国家设置参数</param>
        /// <param name="countryCode">国家简码</param>
        /// <param name="insuredAmount">保险金额(RMB)</param>
        /// <returns></returns>
        public bool NeedInsure(InsuranceCountryInfoRes countryInfoRes, string countryCode, decimal insuredAmount)
        {
            if (countryInfoRes == null)
            {
                return false;
            }
            // The value 2 matches none of the grade checks below, so it stands for a country in no
            // tier, and such an order is never insured.
            var countryRiskGrade = 2;
            // A null tier or a null country list makes the ?. chain yield null, and == true turns
            // that into "not found". When a code appears in several tiers, the first match wins,
            // so high beats medium and low. Codes are compared as exact, case-sensitive strings.
            if (countryInfoRes.HighRisk?.Country?.Exists(c => c.CountryCode == countryCode) == true)
            {
                countryRiskGrade = 1;
            }
            else if (countryInfoRes.MediumRisk?.Country?.Exists(c => c.CountryCode == countryCode) == true)
            {
                countryRiskGrade = 0;
            }
            else if (countryInfoRes.LowRisk?.Country?.Exists(c => c.CountryCode == countryCode) == true)
            {
                countryRiskGrade = -1;
            }
            // Both bounds are inclusive, and PriceMinRange always applies. With a minimum of 100
            // and no maximum, 150 passes. With a maximum of 120, 150 fails while 120 itself
            // passes.
            Func<bool> priceChecker = () =>
            {
                if (this.PriceMaxRange.HasValue)
                {
                    if (insuredAmount >= this.PriceMinRange && insuredAmount <= this.PriceMaxRange.Value)
                    {
                        return true;
                    }
                }
                else
                {
                    if (insuredAmount >= this.PriceMinRange)
                    {
                        return true;
                    }
                }
                return false;
            };
            // The price lambda runs only after the grade test and the tier switch both succeed,
            // because && stops at the first false operand.
            if (countryRiskGrade == 1 && HighRisk && priceChecker())
            {
                return true;
            }
            if (countryRiskGrade == 0 && MediumRisk && priceChecker())
            {
                return true;
            }
            if (countryRiskGrade == -1 && LowRisk && priceChecker())
            {
                return true;
            }
            return false;
        }
    }
}
