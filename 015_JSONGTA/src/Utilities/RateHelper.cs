/*
 * Holds a table of exchange rates and converts prices between currencies. A process-wide instance
 * is exposed through Current, which loads the table on first access. Each ExchangeRate stores Rate
 * as the CNY amount for 100 units of its currency: CNY itself is 100, and USD is built from
 * CNY-per-USD times 100. RealTimeCurrency serves as a fallback when Rate is zero. InitializeLoad
 * reads the JSON list saved under AllRateKey, or else derives a USD entry from a binary-saved
 * RateHelper under Key, then fills in defaults and overlays live values from ExchangeRateHelper.
 * SaveRate writes a list and replaces AllRates, and the property setters raise PropertyChanged so
 * bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using JSON.GTA.API.Contract;
using ExchangeRate = JSON.GTA.Entity.ExchangeRate;

namespace JSON.GTA.Utilities
{
    using System.IO;

    /// <summary>
    /// 汇率兑换类
    /// </summary>
    [Serializable]
    public class RateHelper : INotifyPropertyChanged
    {
        /// <summary>
        /// 推送对象
        /// </summary>
        [field: NonSerialized]
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// 汇率
        /// </summary>
        private double _rate=0.1456;
        /// <summary>
        /// 汇率
        /// </summary>
        private decimal _rateTo=7.0963M;
        /// <summary>
        /// 全部汇率
        /// </summary>
        private List<ExchangeRate> _allRates;
        /// <summary>
        /// 当前对象
        /// </summary>
        private static RateHelper _current;

        /// <summary>
        /// 通知事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The handlers live in a field marked NonSerialized, so binary serialization of a
            // RateHelper, as read back in InitializeLoad, does not try to store the subscribers.
            add => _propertyChanged += value;
            remove => _propertyChanged -= value;
        }
        /// <summary>
        /// 方法
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// 汇率（目前只有从美元对人民币）
        /// </summary>
        public double Rate
        {
            // Rate is a USD-per-CNY value (default 0.1456). GetRate returns it for "CNY" only when
            // AllRates is null or empty, and InitializeLoad inverts a saved copy of it to build
            // the USD entry.
            get { return _rate; }
            set
            {
                if (_rate != value)
                {
                    _rate = value;
                    OnPropertyChanged("Rate");
                }
            }
        }
        /// <summary>
        /// 美元
        /// </summary>
        public decimal RateTo
        {
            // RateTo (default 7.0963) is the CNY-per-USD fallback that GetRate returns for "USD"
            // when AllRates holds no entries.
            get { return _rateTo; }
            set
            {
                if (_rateTo != value)
                {
                    _rateTo = value;
                    OnPropertyChanged("RateTo");
                }
            }
        }
        /// <summary>
        /// 所有汇率
        /// </summary>
        public List<ExchangeRate> AllRates
        {
            get { return _allRates; }
            set
            {
                // The list is compared by reference, so assigning the same list after changing its
                // contents raises no notification.
                if (_allRates != value)
                {
                    _allRates = value;
                    OnPropertyChanged("AllRates");
                }
            }
        }

        /// <summary>
        /// 根据货币类型获取现在汇率
        /// </summary>
        /// <param name="currencyCode">货币类型</param>
        /// <returns></returns>
        public decimal? GetRate(string currencyCode)
        {
            // A blank code yields null. An unknown code, or an empty table with a code other than
            // USD or CNY, yields 0.
            if (String.IsNullOrWhiteSpace(currencyCode)) return null;
            if (AllRates != null && AllRates.Any())
            {
                // For CNY the USD entry is inverted to give USD per CNY: a USD Rate of 709.63
                // gives 1 / 7.0963, rounded to 0.1409.
                if (currencyCode == "CNY")
                {
                    var usdRate = AllRates.FirstOrDefault(t => t.EnName == "USD");
                    if (usdRate != null)
                    {
                        var rate = usdRate.Rate;
                        if (rate == 0) rate = usdRate.RealTimeCurrency;
                        return decimal.Round(1 / (rate / 100), 4);
                    }
                }
                else
                {
                    var currencyRate = AllRates.FirstOrDefault(t => t.EnName == currencyCode);
                    if (currencyRate != null)
                    {
                        var rate = currencyRate.Rate;
                        if (rate == 0) rate = currencyRate.RealTimeCurrency;
                        // Other codes give CNY per one unit, e.g. EUR at 766.05 returns 7.6605 and
                        // USD at 709.63 returns 7.0963.
                        return rate / 100;
                    }
                }
            }
            else
            {
                if (currencyCode == "USD")
                {
                    return RateTo;
                }
                else if (currencyCode == "CNY")
                {
                    return (decimal)Rate;
                }
            }
            return 0;
        }

        /// <summary>
        /// 实时汇率计算
        /// </summary>
        /// <param name="price"></param>
        /// <param name="currency"></param>
        /// <returns></returns>
        public double GetRateConverPrice(double price, string currency)
        {
            // Reads the shared Current table rather than this instance's, and always converts into
            // USD.
            var rFrom = Current.AllRates.FirstOrDefault(s => s.EnName == currency);
            var rTo = Current.AllRates.FirstOrDefault(s => s.EnName == "USD");
            if (rFrom != null)
            {
                double convertedPrice = 0;
                // Only a CNY source uses the USD entry alone: 709.63 CNY divided by 709.63 and
                // multiplied by 100 gives 100 USD.
                if (currency.ToUpper() == "CNY")
                { //如果源货币为人民币，则目标货币为美元
                    var rateUSD = rTo.Rate == 0 ? rTo.RealTimeCurrency : rTo.Rate;
                    convertedPrice = Convert.ToDouble(price.ToDecimal() / rateUSD * 100);
                }
                else
                {
                    // Other sources go through CNY first: 100 EUR at 766.05 is 766.05 CNY, then
                    // 766.05 / 709.63 * 100 gives 107.95 USD after rounding.
                    var rateOne = rFrom.Rate == 0 ? rFrom.RealTimeCurrency : rFrom.Rate;
                    var usdPrice = (price.ToDecimal()) * rateOne / 100;
                    var rateTwo = rTo.Rate == 0 ? rTo.RealTimeCurrency : rTo.Rate;
                    convertedPrice = Convert.ToDouble(usdPrice / rateTwo * 100);
                }
                return Math.Round(convertedPrice, 2);
            }
            // An unknown source currency returns the price unchanged and unrounded.
            return price;
        }

        /// <summary>
        /// 实时汇率计算
        /// </summary>
        /// <param name="price"></param>
        /// <param name="oldCurrency"></param>
        /// <param name="newCurrency"></param>
        /// <param name="isEmpty">为空，则采用另一个当前汇率进行计算</param>
        /// <returns></returns>
        public double GetRateConverPrice(double price, string oldCurrency, string newCurrency, bool isEmpty = false)
        {
            // Rates are looked up by EnName; a currency that is not in the table leaves the value
            // null.
            var oldRate = this.AllRates.FirstOrDefault(o => o.EnName == oldCurrency)?.Rate;
            // RealTimeCurrency is used only when the caller passes isEmpty and the stored Rate is
            // zero or negative. A null rate compares false here and stays null.
            if (isEmpty && oldRate <= 0)
                oldRate = this.AllRates.FirstOrDefault(o => o.EnName == oldCurrency)?.RealTimeCurrency;
            var newRate = this.AllRates.FirstOrDefault(o => o.EnName == newCurrency)?.Rate;
            if (isEmpty && newRate <= 0)
                newRate = this.AllRates.FirstOrDefault(o => o.EnName == newCurrency)?.RealTimeCurrency;

            // Both rates share the per-100 CNY scale, so their ratio converts directly: USD 709.63
            // over CNY 100 gives 7.0963, turning 100 into 709.63.
            if (oldRate > 0 && newRate > 0)
            {
                var cRate = (double)oldRate / (double)newRate;
                // A ratio of exactly 1, like a null or non-positive rate, returns the price
                // without rounding.
                if (cRate != 1)
                {
                    return Math.Round(price * cRate, 2);
                }
            }
            return price;
        }

        /// <summary>
        /// 当前对象
        /// </summary>
        public static RateHelper Current
        {
            get
            {
                // Creation is lazy. _current is assigned before loading, so if InitializeLoad
                // throws, the instance is kept with AllRates left null, and GetRate then falls
                // back to Rate and RateTo.
                if (_current == null)
                {
                    try
                    {
                        _current = new RateHelper();
                        _current.AllRates = InitializeLoad();
                    }
                    catch
                    {

                    }
                    // _current is still null here only if the constructor itself threw.
                    if (_current == null)
                    {
                        _current = new RateHelper();
                    }
                }
                return _current;
            }
        }
        /// <summary>
        /// 序列化key常量
        /// <para>上1</para>
        /// </summary>
        public const string Key = "RateSetting";

        /// <summary>
        /// 序列化key常量
        /// <para>上2</para>
        /// </summary>
        public const string AllRateKey = "AllRateSetting";


        /// <summary>
        /// 读取汇率
        /// </summary>
        /// <returns></returns>
        public double? ReadRate()
        {
            try
            {
                // Reads the JSON list saved under AllRateKey, not the current AllRates, and turns
                // the USD entry's per-100 value into CNY per USD, e.g. 709.63 gives 7.0963. Any
                // failure or a missing USD entry gives null.
                var currencies = this.ReadRate(AllRateKey);
                if (currencies != null && currencies.Any())
                {
                    var usd = currencies.FirstOrDefault(s => s.EnName == "USD");
                    var rate = usd?.Rate;
                    if (rate.HasValue)
                    {
                        return (double)rate.Value / 100;
                    }
                }
            }
            catch (Exception)
            {

            }
            return null;
        }
        /// <summary>
        /// 读取汇率
        /// </summary>
        /// <returns></returns>
        public List<ExchangeRate> ReadRate(string key, SerializeType serializeType = SerializeType.Json)
        {
            try
            {
                // A missing file and a failed deserialization both return null.
                if (AppUtility.IsFileExist(key))
                {
                    return SerializeHelper.Deserialize<List<ExchangeRate>>(AppUtility.GetSettingFileName(key), serializeType);
                }
            }
            catch
            {

            }
            return null;
        }
        /// <summary>
        /// 保存汇率设置
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="datas">保存对象</param>
        /// <param name="serializeType">序列化类型</param>
        /// <returns></returns>
        public bool SaveRate(string key, List<ExchangeRate> datas, SerializeType serializeType = SerializeType.Json)
        {
            try
            {
                // AllRates is replaced, raising its notification, only after the write succeeds. A
                // failure leaves it untouched and returns false.
                SerializeHelper.Serialize(datas, AppUtility.GetSettingFileName(key), serializeType);
                this.AllRates = datas;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 实时获取汇率
        /// </summary>
        /// <returns></returns>
        private static List<RealTimeRate> GetTimeRates()
        {
            // Copies each entry of ExchangeRateHelper.ExchangeRate, keyed by its Chinese name. If
            // enumeration throws, the entries added so far are returned.
            var rates = new List<RealTimeRate>();
            try
            {
                foreach (var exchangeRate in ExchangeRateHelper.ExchangeRate)
                {
                    rates.Add(new RealTimeRate()
                    {
                        currency = exchangeRate.CnName,
                        para2 = exchangeRate.Rate
                    });
                }
                return rates;
            }
            catch (Exception)
            {
            }
            return rates;
        }

        //从初始值开始，无值就从美元的配置中获取的初始值初始化
        private static List<ExchangeRate> InitializeLoad()
        {
            var rates = new List<ExchangeRate>();
            var loadedAll = false;
            // The loop normally runs once. A corrupt file is deleted and the loop restarts, so a
            // broken AllRateKey file falls through to the Key file, and a broken Key file ends the
            // loop with neither file present.
            while (true)
            {
                if (AppUtility.IsFileExist(AllRateKey))
                {
                    try
                    {
                        var rate = SerializeHelper.Deserialize<List<ExchangeRate>>(AppUtility.GetSettingFileName(AllRateKey), SerializeType.Json);
                        // An empty JSON list still sets loadedAll, so no defaults are added and
                        // the result is empty.
                        if (rate != null && rate.Any())
                        {
                            rates = rate;
                        }
                    }
                    catch
                    {
                        File.Delete(AppUtility.GetSettingFileName(AllRateKey));
                        continue;
                    }
                    loadedAll = true;
                }
                else if (AppUtility.IsFileExist(Key))
                {
                    try
                    {
                        // The Key file holds a binary RateHelper whose Rate is USD per CNY.
                        // Inverting it gives CNY per USD, e.g. 0.1456 becomes 6.8681, which is
                        // stored as 686.81 per 100.
                        var rate = SerializeHelper.Deserialize<RateHelper>(AppUtility.GetSettingFileName(Key), SerializeType.Binary);
                        if (rate != null)
                        {
                            var cnyPerUsd = (decimal)Math.Round(1 / rate.Rate, 4);
                            rates.Add(new ExchangeRate("美元", "USD", cnyPerUsd * 100, 0));
                        }
                    }
                    catch
                    {
                        File.Delete(AppUtility.GetSettingFileName(Key));
                        continue;
                    }
                }
                break;
            }
            // Without a JSON list, defaults are appended. USD gets its default only when the Key
            // file gave none, and CNY is 100, so every other entry reads as CNY per 100 units.
            if (!loadedAll)
            {
                if (rates.Count == 0)
                {
                    rates.Add(new ExchangeRate("美元", "USD", (decimal)709.63, 0));
                }
                rates.Add(new ExchangeRate("人民币", "CNY", 100, 0));
                rates.Add(new ExchangeRate("英镑", "GBP", (decimal)878.91, 0));
                rates.Add(new ExchangeRate("俄罗斯卢比", "RUB", (decimal)9.6318, 0));
                rates.Add(new ExchangeRate("欧元", "EUR", (decimal)766.05, 0));
                rates.Add(new ExchangeRate("日元", "JPY", (decimal)6.6419, 0));
                rates.Add(new ExchangeRate("韩元", "KRW", (decimal)0.5814, 0));
                rates.Add(new ExchangeRate("林吉特", "MYR", (decimal)164.61, 0));
                rates.Add(new ExchangeRate("泰铢", "THB", (decimal)21.7912, 0));
                rates.Add(new ExchangeRate("新加坡元", "SGD", (decimal)497.2516, 0));
                rates.Add(new ExchangeRate("新台币", "TWD", (decimal)23.5007, 0));
                rates.Add(new ExchangeRate("印度尼西亚盾", "IDR", (decimal)0.044, 0));
                rates.Add(new ExchangeRate("菲律宾比索", "PHP", (decimal)13.8775, 0));
                rates.Add(new ExchangeRate("越南盾", "VND", (decimal)0.0299, 0));
                rates.Add(new ExchangeRate("巴西雷亚尔", "BRL", (decimal)139.1289, 0));
            }
            // Live values go into RealTimeCurrency and leave Rate as stored. CNY is matched by its
            // Chinese name and copies its own Rate. Other entries are matched by EnName and keep
            // their current value when no live entry exists.
            if (ExchangeRateHelper.ExchangeRate.IsEmptyAndGreaterThanZero())
            {
                foreach (var exchangeRate in rates)
                {
                    if(exchangeRate.CnName=="人民币")
                    {
                        exchangeRate.RealTimeCurrency = exchangeRate.Rate;
                        continue;
                    }
                    var liveRate = ExchangeRateHelper.ExchangeRate.FirstOrDefault(w=>w.EnName==exchangeRate.EnName);
                    if (liveRate != null)
                    {
                        exchangeRate.RealTimeCurrency = liveRate.Rate;
                    }
                }
            }
            return rates;
        }
    }
}
