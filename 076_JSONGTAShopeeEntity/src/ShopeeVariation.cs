/*
 * Represents one sellable variation of a Shopee item as a bindable object: up to two option
 * values, SKU, stock, prices, status and image. Setters raise PropertyChanged only on change. The
 * two option values and the SKU are trimmed when stored and when read, and setting an option value
 * also updates its HasValue flag. Validation through IDataErrorInfo covers stock and price only,
 * and Error combines those two messages.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using JSON.GTA.ComponentModel;

#endregion

namespace JSON.GTA.Shopee.Entity {
    public class ShopeeVariation : INotifyPropertyChanged, IDataErrorInfo, ITranslate {
        /// <summary>
        /// Handlers are kept in a NonSerialized field behind the explicit event accessors, so
        /// serialization that honours the attribute skips subscribers.
        /// </summary>
        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;

        #region Fields

        private long? _variationId;

        private string _name;

        private string _variationValue1;

        private bool _hasValue1;

        private string _variationValue2;

        private bool _hasValue2;

        private VariationStatus _status;

        private string _sku;

        private int _stock;

        private double _price;

        private double _originalPrice;
        private double _discountprice;

        private string _imageUri;

        #endregion

        #region Properties

        /// <summary>
        ///     规格Id
        /// </summary>
        public long? VariationId {
            get {
                return _variationId;
            }
            set {
                // Nullable id with lifted comparison: going from null to a value, or back to null,
                // counts as a change and notifies.
                if(_variationId != value) {
                    _variationId = value;
                    OnPropertyChanged("VariationId");
                }
            }
        }

        /// <summary>
        ///     规格名字
        /// </summary>
        [TranslateAble]
        public string Name {
            get {
                return _name;
            }
            set {
                if(_name != value) {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        ///     规格1
        /// </summary>
        [TranslateAble]
        public string VariationValue1 {
            get {
                return _variationValue1?.Trim();
            }
            set {
                // The check compares the untrimmed input with the trimmed stored text, so
                // assigning ' Red' over 'Red' still raises VariationValue1 even though the stored
                // value stays 'Red'.
                if(_variationValue1 != value) {
                    _variationValue1 = value;
                    _variationValue1 = _variationValue1?.Trim();
                    OnPropertyChanged("VariationValue1");
                    // HasValue1 follows the raw input, not the trimmed text: null clears it, while
                    // a whitespace-only string sets it true even though the stored value becomes
                    // empty.
                    HasValue1 = value != null;
                }
            }
        }

        public string OldValue1 { get; set; }

        public string OldValue2 { get; set; }

        public bool HasValue1 {
            get {
                return _hasValue1;
            }
            set {
                // Raised separately from VariationValue1, so setting an option value can fire two
                // notifications: one for the value and, when its null-ness flips, one for this
                // flag.
                if(_hasValue1 != value) {
                    _hasValue1 = value;
                    OnPropertyChanged("HasValue1");
                }
            }
        }

        public List<int> TierIndex { get; set; }

        /// <summary>
        ///     规格2
        /// </summary>
        [TranslateAble]
        public string VariationValue2 {
            get {
                return _variationValue2?.Trim();
            }
            set {
                if(_variationValue2 != value) {
                    _variationValue2 = value;
                    _variationValue2 = _variationValue2?.Trim();
                    OnPropertyChanged("VariationValue2");
                    // Same rule as HasValue1: only a null assignment makes HasValue2 false.
                    HasValue2 = value != null;
                }
            }
        }

        public bool HasValue2 {
            get {
                return _hasValue2;
            }
            set {
                if(_hasValue2 != value) {
                    _hasValue2 = value;
                    OnPropertyChanged("HasValue2");
                }
            }
        }

        /// <summary>
        ///     状态
        /// </summary>
        public VariationStatus Status {
            get {
                return _status;
            }
            set {
                if(_status != value) {
                    _status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        ///     SKU
        ///     长度小于100字符，可为空。
        /// </summary>
        public string Sku {
            get {
                return _sku?.Trim();
            }
            set {
                // Like the option values, Sku is stored trimmed, so a whitespace-only SKU becomes
                // an empty string rather than null.
                if(_sku != value) {
                    _sku = value;
                    _sku = _sku?.Trim();
                    OnPropertyChanged("Sku");
                }
            }
        }

        /// <summary>
        ///     库存
        /// </summary>
        public int Stock {
            get {
                return _stock;
            }
            set {
                if(_stock != value) {
                    _stock = value;
                    OnPropertyChanged("Stock");
                }
            }
        }

        /// <summary>
        ///     商品销售价格
        /// </summary>
        public double Price {
            get {
                return _price;
            }
            set {
                // Exact double comparison: any change, however small, raises Price and lets a
                // bound view re-run the Price check below.
                if(_price != value) {
                    _price = value;
                    OnPropertyChanged("Price");
                }
            }
        }

        /// <summary>
        ///     商品原价
        /// </summary>
        public double OriginalPrice {
            get {
                return _originalPrice;
            }
            set {
                if(_originalPrice != value) {
                    _originalPrice = value;
                    OnPropertyChanged("OriginalPrice");
                }
            }
        }

        /// <summary>
        /// 促销价格
        /// </summary>
        public double DiscountPrice {
            get {
                return _discountprice;
            }
            set {
                if(_discountprice != value) {
                    // Stored independently of Price and OriginalPrice; nothing in this class
                    // derives one price from another.
                    _discountprice = value;
                    OnPropertyChanged("DiscountPrice");
                }
            }
        }

        /// <summary>
        ///     商品规格创建时间
        /// </summary>
        public DateTime? OnlineCreateTime { get; set; }

        /// <summary>
        ///     商品规格更新时间
        /// </summary>
        public DateTime? OnlineUpdateTime { get; set; }

        /// <summary>
        ///     商品SKU信息最近更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }

        /// <summary>
        ///     商品规格图片链接
        /// </summary>
        public string ImageUri {
            get {
                return _imageUri;
            }
            set {
                if(_imageUri != value) {
                    _imageUri = value;
                    OnPropertyChanged("ImageUri");
                }
            }
        }

        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// Only Stock and Price are checked, and every other column, including OriginalPrice and
        /// DiscountPrice, returns an empty string. Zero stock is valid but negative stock is not,
        /// and the price must be strictly positive.
        /// </summary>
        public string this[string columnName] {
            get {
                switch(columnName) {
                    case "Stock":
                        if(Stock < 0)
                            return "请输入正确的商品批发最小数量！";
                        break;
                    case "Price":
                        if(Price <= 0)
                            return "请输入正确的价格！";
                        break;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Queries the indexer for Stock, then Price, and joins the non-blank messages with
        /// newlines. Stock -1 with Price 0 gives two lines; valid values give an empty string.
        /// </summary>
        public string Error {
            get {
                return string.Join(Environment.NewLine, new[] {
                                                                  this["Stock"], this["Price"]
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

        /// <summary>
        /// The local copy guards against a handler being removed between the null check and the
        /// call.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            var handler = _propertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
