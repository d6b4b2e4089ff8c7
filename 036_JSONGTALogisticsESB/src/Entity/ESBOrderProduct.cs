/*
 * Holds one order line for an ESB logistics request. The constructor copies it from a
 * LogisticsProduct2, and the class supports change notification and validation for data binding.
 * Every property setter stores the new value and raises PropertyChanged through OnPropertyChanged
 * only when the value actually differs. Validation runs through the IDataErrorInfo indexer, which
 * checks five fields, and the Error property gathers their messages into one newline-separated
 * string.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;

namespace JSON.GTA.Logistics.ESB.Entity {
    public class ESBOrderProduct : INotifyPropertyChanged, IDataErrorInfo {
        /// <summary>
        /// 实例化合宝物流产品
        /// </summary>
        /// <param name="logisticsProduct">已创建物流产品</param>
        public ESBOrderProduct(LogisticsProduct2 logisticsProduct) {
            ProductID = logisticsProduct.ProductId;
            ProductName = logisticsProduct.Title;
            PkgCnName = logisticsProduct.TradeNameCn;
            PkgEnName = logisticsProduct.TradeNameEn;
            Num = logisticsProduct.Quantity;
            ItemCode = logisticsProduct.SkuCode;
            Distribution = logisticsProduct.SkuProperties;
            // A missing declared weight becomes 0 rather than null, so Weight is never null right
            // after construction.
            Weight = !logisticsProduct.DeclareWeight.HasValue ? 0 : logisticsProduct.DeclareWeight;
            ProductUrl = logisticsProduct.ProductUrl;
            ProductImage = logisticsProduct.ImageUri;
            // A missing declared value becomes 0, and the UnitPrice check in the indexer then
            // reports it, since that check requires a price above zero.
            if (logisticsProduct.DeclareValue.HasValue) {
                UnitPrice = logisticsProduct.DeclareValue.Value;
            }
            else {
                UnitPrice = 0;
            }
        }
        #region Properties
        /// <summary>
        /// 商品分销，如商家编码
        /// </summary>
        public string Distribution {
            get { return _distribution; }
            set {
                // String inequality compares text by value, so assigning the same text again
                // raises no event.
                if (_distribution != value) {
                    _distribution = value;
                    OnPropertyChanged("Distribution");
                }
            }
        }

        /// <summary>
        /// 单个实物总重
        /// </summary>
        public double? Weight {
            get { return _weight; }
            set {
                // Lifted comparison on double?: null and 0 count as different, so changing from
                // null to 0 raises an event.
                if (_weight != value) {
                    _weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }

        /// <summary>
        /// 商品ID
        /// </summary>
        public string ProductID {
            get { return _productID; }
            set {
                if (_productID != value) {
                    _productID = value;
                    OnPropertyChanged("ProductID");
                }
            }
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName {
            get { return _productName; }
            set {
                if (_productName != value) {
                    _productName = value;
                    OnPropertyChanged("ProductName");
                }
            }
        }

        /// <summary>
        /// 商品链接
        /// </summary>
        public string ProductUrl {
            get { return _productUrl; }
            set {
                if (_productUrl != value) {
                    _productUrl = value;
                    OnPropertyChanged("ProductUrl");
                }
            }
        }

        /// <summary>
        /// 商品图片地址
        /// </summary>
        public string ProductImage {
            get { return _productImage; }
            set {
                if (_productImage != value) {
                    _productImage = value;
                    OnPropertyChanged("ProductImage");
                }
            }
        }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string ItemCode {
            get { return _itemCode; }
            set {
                if (_itemCode != value) {
                    _itemCode = value;
                    OnPropertyChanged("ItemCode");
                }
            }
        }
        #endregion

        /// <summary>
        /// The field target keeps subscribers out of binary serialization, so serializing a product
        /// does not carry its listeners along.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged = null;

        /// <summary>
        /// Explicit accessors route subscriptions to the backing field above, so the NonSerialized
        /// attribute applies to the handler list.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        // Methods
        protected virtual void OnPropertyChanged(string propertyName) {
            // The delegate is null until someone subscribes, and the check avoids invoking a null
            // delegate. Setters call this after storing the value, so handlers read the new state.
            if (_propertyChanged != null) {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Properties
        /// <summary>
        /// 商品英文名
        /// </summary>
        public string PkgEnName {
            get { return _pkgEnName; }
            set {
                if (_pkgEnName != value) {
                    _pkgEnName = value;
                    OnPropertyChanged("PkgEnName");
                }
            }
        }

        /// <summary>
        /// 商品中文名
        /// </summary>
        public string PkgCnName {
            get { return _pkgCnName; }
            set {
                if (_pkgCnName != value) {
                    _pkgCnName = value;
                    OnPropertyChanged("PkgCnName");
                }
            }
        }

        /// <summary>
        /// 商品数量
        /// </summary>
        public int Num {
            get { return _num; }
            set {
                if (_num != value) {
                    _num = value;
                    OnPropertyChanged("Num");
                }
            }
        }

        /// <summary>
        /// 商品单价
        /// </summary>
        public double UnitPrice {
            get { return unitPrice; }
            set {
                if (unitPrice != value) {
                    unitPrice = value;
                    OnPropertyChanged("UnitPrice");
                }
            }
        }

        /// <summary>
        /// 海关编码
        /// </summary>
        public string HaikwanCode {
            get { return _haikwanCode; }
            set {
                if (_haikwanCode != value) {
                    _haikwanCode = value;
                    OnPropertyChanged("HaikwanCode");
                }
            }
        }
        #endregion
        #region Validation
        /// <summary>
        /// Runs the indexer for the five validated columns in a fixed order and joins the non-blank
        /// messages with newlines. When all pass, the result is an empty string. Example: a blank
        /// PkgEnName and Num 0 give the English-name message, a newline, then the quantity message.
        /// </summary>
        public string Error => string.Join(System.Environment.NewLine, new[] {
            this["PkgEnName"], this["PkgCnName"], this["Num"],this["UnitPrice"],this["ItemCode"]
        }.Where(e => !string.IsNullOrWhiteSpace(e)));

        /// <summary>
        /// Returns a message for an invalid column and an empty string otherwise. Any name not
        /// listed, such as Weight or HaikwanCode, is never validated.
        /// </summary>
        public string this[string columnName] {
            get {
                switch (columnName) {
                    case "PkgEnName": return string.IsNullOrWhiteSpace(PkgEnName) ? "英文品名不能为空" : string.Empty;
                    case "PkgCnName": return string.IsNullOrWhiteSpace(PkgCnName) ? "中文品名不能为空" : string.Empty;
                    case "Num":
                        // The valid range is 1 to 999999 inclusive, so both 0 and 1000000 fail.
                        if (Num <= 0 || Num >= 1000000) {
                            return "数量必须大于0并且小于1000000";
                        }
                        // A valid Num falls out of the switch to the shared empty-string return
                        // below.
                        break;
                    case "UnitPrice": return UnitPrice <= 0 ? "单价必须大于零" : string.Empty;
                    case "ItemCode": return string.IsNullOrWhiteSpace(ItemCode) ? "商家编码不能为空!" : string.Empty;
                }
                return string.Empty;
            }
        }
        #endregion
        /// <summary>
        /// Backing fields start at default values: null strings, 0 for _num and unitPrice, and null
        /// for _weight.
        /// </summary>
        private string _distribution = default;
        private double? _weight = default;
        private string _productID = default;
        private string _productName = default;
        private string _productUrl = default;
        private string _productImage = default;
        private string _itemCode = default;
        private string _pkgEnName = default;
        private string _pkgCnName = default;
        private int _num = default;
        private double unitPrice = default;
        private string _haikwanCode = default;
    }
}
