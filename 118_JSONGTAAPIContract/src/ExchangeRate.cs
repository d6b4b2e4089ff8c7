using System;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A currency's rate against the yuan as the account server lists it (Rate per 100 units).
    /// </summary>
    public class ExchangeRate
    {
        public string EnName { get; set; }

        public string CnName { get; set; }

        public decimal Rate { get; set; }

        public DateTime AddDate { get; set; }
    }
}
