/*
 * Provides a fixed table of EU VAT rates. Each entry holds a two-letter code, a Chinese country
 * name and a rate as a fraction of one, all set once in the constructor. EuVatRates builds and
 * returns a new list on each call, so a caller can add, remove or reorder entries without
 * affecting any other caller.
 */
using System.Collections.Generic;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 欧洲增值税率
    /// </summary>
    public class EuVatRate
    {

        /// <summary>
        /// 国家编码
        /// </summary>
        public string CountryCode { get; private set; }
        /// <summary>
        /// 国家名称
        /// </summary>
        public string CountryName { get; private set; }
        /// <summary>
        /// 税率
        /// </summary>
        public double Rate { get; private set; }

        /// <summary>
        /// The reta argument is stored in Rate exactly as given, with no range check; for example,
        /// 0.25 is passed for DK.
        /// </summary>
        public EuVatRate(string code,string name,double reta)
        {
            this.CountryCode = code;
            this.CountryName = name;
            this.Rate = reta;
        }


        /// <summary>
        /// 获取税率列表
        /// </summary>
        /// <returns>欧洲增值税列表</returns>
        public static List<EuVatRate> EuVatRates()
        {

            // Holds 28 entries, ordered alphabetically by code except GR, which comes last. Greece
            // appears under both EL and GR with the same 0.24 rate, so a lookup by either code
            // finds it.
            return new List<EuVatRate>()
            {
                new EuVatRate( "AT", "奥地利", 0.2),
                new EuVatRate("BE", "比利时", 0.21),
                new EuVatRate("BG", "保加利亚", 0.2),
                new EuVatRate("CY", "塞浦路斯", 0.19),
                new EuVatRate("CZ", "捷克", 0.21),
                new EuVatRate("DE", "德国", 0.19),
                new EuVatRate("DK", "丹麦", 0.25),
                new EuVatRate("EE", "爱沙尼亚", 0.20),
                new EuVatRate("EL", "希腊", 0.24),
                new EuVatRate("ES", "西班牙", 0.21),
                new EuVatRate("FI", "芬兰", 0.24),
                new EuVatRate("FR", "法国", 0.20),
                new EuVatRate("HR", "克罗地亚", 0.25),
                new EuVatRate("HU", "匈牙利", 0.27),
                new EuVatRate("IE", "爱尔兰", 0.23),
                new EuVatRate("IT", "意大利", 0.22),
                new EuVatRate("LT", "立陶宛", 0.21),
                new EuVatRate("LU", "卢森堡", 0.17),
                new EuVatRate("LV", "拉脱维亚", 0.21),
                new EuVatRate("MT", "马耳他", 0.18),
                new EuVatRate("NL", "荷兰", 0.21),
                new EuVatRate("PL", "波兰", 0.23),
                new EuVatRate("PT", "葡萄牙", 0.23),
                new EuVatRate("RO", "罗马尼亚", 0.19),
                new EuVatRate("SE", "瑞典", 0.25),
                new EuVatRate("SI", "斯洛文尼亚", 0.22),
                new EuVatRate("SK", "斯洛伐克", 0.2),
                new EuVatRate("GR", "希腊", 0.24)
            };

        }


    }
}
