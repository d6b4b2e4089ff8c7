/*
 * Loads the shipping-country table from the API's Data/wh_shipping_country.json, caches it in the
 * static Datas list and hands out deep copies. Rows are grouped by CountryCode: the row whose
 * ApiCode equals the country code becomes the country entry, and the other rows in the group
 * become its Warehouses. CountryShipping raises PropertyChanged for IsEnabled, MaxDeliveryDays,
 * Price and Warehouses. Bindings can therefore follow user edits on the copies without touching
 * the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JSON.GTA
{
    /// <summary>
    /// 国家发货地设置
    /// </summary>
    public static class WishConvertCountry
    {
        public static List<CountryShipping> Datas = new List<CountryShipping>();

        /// <summary>
        /// 从网络上获取wish物流信息，主要用于配置wish物流的国家
        /// </summary>
        /// <returns></returns>
        public static List<CountryShipping> Load()
        {

            // Downloads only when Datas.IsEmptyAndGreaterThanZero() is false; otherwise the cached
            // list is reused. The rows are collected in a local list first, so a download or parse
            // exception reaches the caller before Datas is changed.
            if (!Datas.IsEmptyAndGreaterThanZero())
            {
                var values = new List<CountryShipping>();

                using (var client = new System.Net.WebClient())
                {
                    var content = System.Text.Encoding.UTF8.GetString(client.DownloadData(JSON.GTA.Utilities.WebUtility.GetApiUri() + "Data/wh_shipping_country.json"));
                    var jarray = Newtonsoft.Json.Linq.JArray.Parse(content);

                    foreach (var jtoken in jarray)
                    {
                        values.Add(new CountryShipping()
                        {
                            ApiCode = jtoken.Value<string>("ApiCode"),
                            RegionalCode = jtoken.Value<string>("RegionalCode"),
                            CountryCode = jtoken.Value<string>("CountryCode"),
                            CountryName = jtoken.Value<string>("CountryName")
                        });
                    }
                }

                foreach (var items in values.GroupBy(o => o.CountryCode))
                {
                    // Each group must contain a row whose ApiCode equals its CountryCode, because
                    // that row becomes the head. Example: rows (ApiCode US, CountryCode US) and
                    // (ApiCode US-E, CountryCode US) give one US entry whose Warehouses holds the
                    // US-E row.
                    var value = items.FirstOrDefault(o => o.ApiCode == items.Key);
                    value.Warehouses = new List<CountryShipping>();
                    foreach (var item in items)
                    {
                        if (item.ApiCode != items.Key)
                        {
                            value.Warehouses.Add(item);
                        }
                    }

                    Datas.Add(value);
                }
            }

            // Callers get copies, so changing IsEnabled, Price or MaxDeliveryDays on the result
            // leaves the cached Datas untouched.
            List<CountryShipping> newList = new List<CountryShipping>();

            foreach (var item in Datas)
            {
                newList.Add(item.Copy());
            }

            return newList;
        }
    }

    public class CountryShipping : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for the explicit event accessors below. NonSerialized keeps subscribers
        /// out of serializers that honour that attribute.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private bool _isEnabled = true;
        private int? _maxDeliveryDays;
        private double? _price;
        private List<CountryShipping> _warehouses;


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// These setters raise PropertyChanged only when the value actually changes. The name and
        /// code fields below are plain auto-properties with no notification.
        /// </summary>
        public bool IsEnabled { get { return this._isEnabled; } set { if (this._isEnabled != value) { this._isEnabled = value; this.OnPropertyChanged("IsEnabled"); } } }
        public int? MaxDeliveryDays { get { return this._maxDeliveryDays; } set { if (this._maxDeliveryDays != value) { this._maxDeliveryDays = value; this.OnPropertyChanged("MaxDeliveryDays"); } } }
        public double? Price { get { return this._price; } set { if (this._price != value) { this._price = value; this.OnPropertyChanged("Price"); } } }
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public string RegionalCode { get; set; }
        public string ApiCode { get; set; }
        public List<CountryShipping> Warehouses { get { return this._warehouses; } set { if (this._warehouses != value) { this._warehouses = value; this.OnPropertyChanged("Warehouses"); } } }

        /// <summary>
        /// Copies the data fields, and also each warehouse recursively when
        /// Warehouses.IsEmptyAndGreaterThanZero() is true; otherwise the copy's Warehouses stays
        /// null. Event subscribers are not carried over, because the copy is a fresh instance with
        /// none.
        /// </summary>
        public CountryShipping Copy()
        {
            CountryShipping copy = new CountryShipping();
            copy.MaxDeliveryDays = MaxDeliveryDays;
            copy.Price = Price;
            copy.CountryName = CountryName;
            copy.IsEnabled = IsEnabled;
            copy.CountryCode = CountryCode;
            copy.RegionalCode = RegionalCode;
            copy.ApiCode = ApiCode;
            if (Warehouses.IsEmptyAndGreaterThanZero())
            {
                copy.Warehouses = Warehouses.Select(o => o.Copy()).ToList();
            }
            return copy;
        }
    }
}
