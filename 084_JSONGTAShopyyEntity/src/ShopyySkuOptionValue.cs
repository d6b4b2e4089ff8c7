/*
 * One value of a specification with its extra price and weight. It raises PropertyChanged when
 * SonValue, SonPrice or SonWeight changes; SonId is a plain auto-property that notifies nobody.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 产品规格属性值
    /// </summary>
    public class ShopyySkuOptionValue : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires only when subscribers are attached, and instances built by ShopyySkuOption's text
        /// setter start with none.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private String _sonValue;

        /// 规格属性值
        public String SonValue
        {
            get { return _sonValue; }
            set { if (_sonValue != value) { _sonValue = value; OnPropertyChanged("SonValue"); } }
        }

        /// <summary>
        /// 规格属性ID
        /// </summary>
        public long SonId { get; set; }

        /// <summary>
        /// The setter uses plain double inequality, so assigning NaN raises every time, while 0 and
        /// -0 count as equal.
        /// </summary>
        private double _sonPrice;

        /// 属性值附加价格
        public double SonPrice
        {
            get { return _sonPrice; }
            set { if (_sonPrice != value) { _sonPrice = value; OnPropertyChanged("SonPrice"); } }
        }

        private double _sonWeight;

        /// <summary>
        /// 规格属性对应的重量
        /// </summary>
        public double SonWeight
        {
            get { return _sonWeight; }
            set { if (_sonWeight != value) { _sonWeight = value; OnPropertyChanged("SonWeight"); } }
        }
    }
}
