/*
 * Models one specification as a name and a list of values, and notifies listeners on change.
 * SonValue is a comma-separated text view over SonValues: writing it rebuilds the list, and
 * reading it joins the list back. Only SonValues is serialized to JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 产品规格属性
    /// </summary>
    public class ShopyySkuOption : INotifyPropertyChanged
    {

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private String _sonName;

        /// 规格名称
        public String SonName
        {
            get { return _sonName; }
            set { if (_sonName != value) { _sonName = value; OnPropertyChanged("SonName"); } }
        }

        /// <summary>
        /// Read-only list, so callers replace the whole collection rather than edit entries; the
        /// setter compares references.
        /// </summary>
        private ReadOnlyCollection<ShopyySkuOptionValue> _sonValues;
        /// <summary>
        /// 规格属性值
        /// </summary>
        public ReadOnlyCollection<ShopyySkuOptionValue> SonValues
        {
            get { return _sonValues; }
            set { if (_sonValues != value) { _sonValues = value; OnPropertyChanged("SonValues"); } }
        }


        private string _sonValue;

        /// <summary>规格属性值 以','分隔</summary>
        [JsonIgnore]
        public string SonValue
        {
            set {
                if (_sonValue != value)
                {
                    _sonValue = value;
                    OnPropertyChanged("SonValue");
                    // Null, empty or whitespace-only text sets SonValues to null instead of
                    // producing one blank value.
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        List<ShopyySkuOptionValue> skuOptValueList = new List<ShopyySkuOptionValue>();
                        // Splits on both the ASCII and the full-width comma without trimming or
                        // dropping empty pieces: "S, M,,L" yields "S", " M", "" and "L", each with
                        // zero price, weight and ID.
                        foreach (String skuOptValue in value.Split(new char[] { ',', '，' }))
                        {
                            skuOptValueList.Add(new ShopyySkuOptionValue() { SonValue = skuOptValue });
                        }
                        this.SonValues = new ReadOnlyCollection<ShopyySkuOptionValue>(skuOptValueList);
                    }
                    else
                    {
                        this.SonValues = null;
                    }
                }
            }
            get
            {
                // Reads from SonValues, not _sonValue, so full-width commas come back as ASCII
                // ones: "S，M" reads as "S,M".
                if (SonValues == null)
                    return string.Empty;
                return string.Join(",",SonValues.Select(s=>s.SonValue));
            }
        }
    }
}
