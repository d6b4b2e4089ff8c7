/*
 * Keeps a lazily loaded, process-wide list of exchange rates fetched from the inventory API
 * client. It makes sure the list has a USD entry and looks rates up by their English code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 汇率管理类。
    /// </summary>
    public static class ExchangeRateHelper
    {
        /// <summary>
        /// 汇率缓存文件路径。
        /// </summary>
        private static readonly string filePath = Path.Combine(AppUtility.DataPath, "ExchangeRate.xml");

        /// <summary>
        /// 数据。
        /// </summary>
        private static List<ExchangeRate> _exchangeRate = null;

        /// <summary>
        /// 加载数据
        /// </summary>
        private static void loadData()
        {
            // Runs on the first read of ExchangeRate. AddUsd then works on the new list.
            _exchangeRate = ApiClient.GetInventoryClient().GetExchangeRate();
            AddUsd();
        }

        public static void AddUsd()
        {
            // When IsEmptyAndGreaterThanZero holds for the list and no EnName equals USD, a USD
            // entry is appended with a fixed rate of 700.00 and the AddDate of the first entry. A
            // second call adds nothing, because USD is then present.
            if (_exchangeRate.IsEmptyAndGreaterThanZero())
            {
                var usdRate = _exchangeRate.FirstOrDefault(o => o.EnName == "USD");
                if (usdRate == null)
                    _exchangeRate.Add(new ExchangeRate()
                    {
                        EnName = "USD",
                        CnName = "美元",
                        AddDate = _exchangeRate.FirstOrDefault().AddDate,
                        Rate = (decimal)700.00
                    });
            }
        }

        /// <summary>
        /// 在线数据。
        /// </summary>
        public static List<ExchangeRate> ExchangeRate
        {
            get
            {
                //如果是空的,则Load
                if (_exchangeRate == null)
                {
                    // A null result from the API leaves the field null, so the next read fetches
                    // again.
                    loadData();                 
                }                
                return _exchangeRate;
            }
        }

        public static ExchangeRate SelectExchangeRateCode(string code)
        {
            // Blank codes throw. The match on EnName is exact and case-sensitive, and it returns
            // null when no rate has that code. Reading ExchangeRate here triggers the first load.
            if (string.IsNullOrWhiteSpace(code)) throw new Exception("货币编码不能为空!");
            return ExchangeRate.FirstOrDefault(t => t.EnName == code);
        }
    }
}
