/*
 * Describes one wholesale price tier as a bindable object: an inclusive quantity range, a unit
 * price and an inflated unit price, with setters that notify only on change. Validation through
 * IDataErrorInfo covers the unit price alone, and Error returns that single message or an empty
 * string.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

#endregion

namespace JSON.GTA.Shopee.Entity {
    public class ShopeeWholesale : INotifyPropertyChanged, IDataErrorInfo {
        /// <summary>
        /// Subscribers sit in this NonSerialized field behind the explicit event accessors, so
        /// serialization that honours the attribute skips them.
        /// </summary>
        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;

        #region Fields

        private int _minStock;

        private int _maxStock;

        private double _price;
        private double _inflatedPriceOfUnitPrice;

        #endregion

        #region Properties

        /// <summary>
        ///     商品批发最小数量（包含）
        /// </summary>
        public int MinStock {
            get {
                return _minStock;
            }
            set {
                if(_minStock != value) {
                    _minStock = value;
                    OnPropertyChanged("MinStock");
                }
            }
        }

        /// <summary>
        ///     商品批发最大数量（包含）
        /// </summary>
        public int MaxStock {
            get {
                return _maxStock;
            }
            set {
                if(_maxStock != value) {
                    _maxStock = value;
                    OnPropertyChanged("MaxStock");
                }
            }
        }

        /// <summary>
        ///     商品批发单价
        /// </summary>
        public double Price {
            get {
                return _price;
            }
            set {
                // Exact double comparison, so any change notifies and prompts a bound view to
                // re-run the price check.
                if(_price != value) {
                    _price = value;
                    OnPropertyChanged("Price");
                }
            }
        }

        /// <summary>
        ///     商品批发膨胀价格
        /// </summary>
        public double InflatedPriceOfUnitPrice {
            get {
                return _inflatedPriceOfUnitPrice;
            }
            set {
                // Held alongside Price and set independently; neither value is computed from the
                // other here.
                if(_inflatedPriceOfUnitPrice != value) {
                    _inflatedPriceOfUnitPrice = value;
                    OnPropertyChanged("InflatedPriceOfUnitPrice");
                }
            }
        }

        #endregion

        #region IDataErrorInfo Members

        public string this[string columnName] {
            get {
                // Zero or negative prices fail; every other column, including the quantities,
                // returns an empty string.
                if(columnName == "Price") {
                    if(Price <= 0) {
                        return "请输入正确的商品批发单价！";
                    }
                }

                return string.Empty;
            }
        }

        public string Error {
            get {
                // A one-element list filtered for blanks: Price 0 yields the price message, and a
                // positive price yields an empty string.
                return string.Join(Environment.NewLine, new[] {
                                                                  this["Price"],
                                                              }.Where(t => !string.IsNullOrWhiteSpace(t)));
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged {
            add {
                _propertyChanged += value;
            }
            remove {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName) {
            // Copying the delegate keeps a concurrent unsubscribe from leaving a null reference
            // between the check and the call.
            var handler = _propertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
