using System;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// A currency's rate in yuan per 100 units as the program keeps it; RealTimeCurrency is the
    /// live rate used when Rate is 0.
    /// </summary>
    [Serializable]
    public class ExchangeRate
    {
        public ExchangeRate(string cnName, string enName, decimal rate, decimal realTimeCurrency)
        {
            CnName = cnName;
            EnName = enName;
            Rate = rate;
            RealTimeCurrency = realTimeCurrency;
        }

        public string CnName { get; set; }

        public string EnName { get; set; }

        public decimal Rate { get; set; }

        public decimal RealTimeCurrency { get; set; }
    }
}
