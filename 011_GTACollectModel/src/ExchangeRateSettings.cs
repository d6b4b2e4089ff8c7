/*
 * Holds two kinds of small data: a manual and a real-time exchange rate, which the constructor
 * fixes because both setters are private, and the shape of 1688 JSON that lists countries, each
 * with its named, coded warehouses.
 */
using System.Collections.Generic;

namespace GTA.Collect.Model
{
    public class ExchangeRateSettings
    {
        public ExchangeRateSettings(double exchangeRate, double realTimeExchangeRate)
        {
            ExchangeRate = exchangeRate;
            RealTimeExchangeRate = realTimeExchangeRate;
        }

        /// <summary>
        /// 手动汇率
        /// </summary>
        public double ExchangeRate { get; private set; }
        
        /// <summary>
        /// 实时汇率
        /// </summary>
        public double RealTimeExchangeRate { get; private set; }
    }

    /// <summary>
    /// 1688 Json结构
    /// </summary>
    public class JsonCountry
    {
        public string Country { get; set; }
        public List<WarehouseCountry> Warehouse { get; set; }
    }

    public class WarehouseCountry
    {
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
