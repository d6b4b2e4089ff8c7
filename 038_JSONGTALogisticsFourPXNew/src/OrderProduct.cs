/*
 * Turns one LogisticsProduct2 into an editable declaration line for a shipping order. The
 * constructor copies the names, a SKU remark, the URLs, weight, price, quantity and HS code, and
 * fixes the currency to USD. Each property raises PropertyChanged only on a real change.
 * IDataErrorInfo validation requires weight, declared value and quantity to be above zero, and
 * Error joins whichever of those checks fail; Order builds one of these per source product and
 * reads Error to decide whether the order is valid.
 */
using JSON.GTA.Entity;
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// 订单产品数据
    /// </summary>
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// NonSerialized keeps the subscribed handlers out of formatter-based serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 原始产品
        /// </summary>
        public LogisticsProduct2 Owner
        {
            // Owner keeps the source product for callers. None of the edited values are written
            // back to it, so after construction the two can differ.
            get;
            private set;
        }
        /// <summary>
        /// 构建数据
        /// </summary>
        /// <param name="product"></param>
        public OrderProduct(LogisticsProduct2 product)
        {
            // The product must be non-null, because its members are read with no argument check.
            this.Owner = product;
            this.Properties = product.SkuProperties;
            // The remark joins the SKU code, an asterisk, the quantity and the unit with no
            // spaces: SkuCode "A1", Quantity 3 and Unit "pcs" give "A1*3pcs". A null SkuCode or
            // Unit contributes nothing to the string.
            this.Remarks = product.SkuCode + "*" + product.Quantity + product.Unit;
            this.NameCn = product.TradeNameCn;
            this.NameEn = product.TradeNameEn;
            this.ProductUrl = product.ProductUrl;
            this.ProductImageUrl = product.ImageUri;
            // A missing declared weight or value becomes 0, which the indexer then reports as an
            // error until a positive number is entered.
            this.Weight = product.DeclareWeight.HasValue ? product.DeclareWeight.Value : 0;
            this.DeclaredValue = product.DeclareValue.HasValue ? product.DeclareValue.Value : 0;
            // Number starts as the source quantity, so a quantity of 0 fails validation straight
            // away.
            this.Number = product.Quantity;
            this.Hscode_export = product.HsCode;
            // The currency is always USD on construction, matching the currency that
            // Order.Configuration sets. Material and Uses are not set here and start as null.
            this.ProductCurrency = "USD";
        }
        /// <summary>
        /// 当数据属性发生改变时触发的事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        /// <summary>
        /// 引发属性发生改变的事件
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                // The event is raised with the property name, and only when a subscriber exists.
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        //---------------------------订单产品属性---------------------------
        /// <summary>
        /// 备注
        /// </summary>
        private string _remarks;
        /// <summary>
        /// Remarks starts as the SKU summary built in the constructor and can be edited freely;
        /// nothing recomputes it when Number changes later.
        /// </summary>
        public string Remarks
        {
            get
            {
                return this._remarks;
            }
            set
            {
                if (this._remarks != value)
                {
                    this._remarks = value;
                    this.OnPropertyChanged("Remarks");
                }
            }
        }
        /// <summary>
        /// 商品属性
        /// </summary>
        private string _properties;
        public string Properties
        {
            get
            {
                return this._properties;
            }
            set
            {
                if (this._properties != value)
                {
                    this._properties = value;
                    this.OnPropertyChanged("Properties");
                }
            }
        }
        /// <summary>
        /// 产品URL
        /// </summary>
        private string _productUrl;
        public string ProductUrl
        {
            get
            {
                return this._productUrl;
            }
            set
            {
                if (this._productUrl != value)
                {
                    this._productUrl = value;
                    this.OnPropertyChanged("ProductUrl");
                }
            }
        }
        /// <summary>
        /// 货币
        /// </summary>
        private string _productCurrency;
        public string ProductCurrency
        {
            get
            {
                return this._productCurrency;
            }
            set
            {
                if (this._productCurrency != value)
                {
                    this._productCurrency = value;
                    this.OnPropertyChanged("ProductCurrency");
                }
            }
        }
        /// <summary>
        /// 品名（中文）
        /// </summary>
        private string _nameCn;
        public string NameCn
        {
            get
            {
                return this._nameCn;
            }
            set
            {
                if (this._nameCn != value)
                {
                    this._nameCn = value;
                    this.OnPropertyChanged("NameCn");
                }
            }
        }
        /// <summary>
        /// 品名（英文）
        /// </summary>
        private string _nameEn;
        public string NameEn
        {
            get
            {
                return this._nameEn;
            }
            set
            {
                if (this._nameEn != value)
                {
                    this._nameEn = value;
                    this.OnPropertyChanged("NameEn");
                }
            }
        }
        /// <summary>
        /// 申报税号
        /// </summary>
        private string _hscode_export;
        public string Hscode_export
        {
            get
            {
                return this._hscode_export;
            }
            set
            {
                if (this._hscode_export != value)
                {
                    this._hscode_export = value;
                    this.OnPropertyChanged("Hscode_export");
                }
            }
        }
        /// <summary>
        /// 重量
        /// </summary>
        private double _weight;
        public double Weight
        {
            get
            {
                return this._weight;
            }
            set
            {
                // Doubles are compared exactly, so any different value, even one that differs only
                // in the last digit, raises the event.
                if (this._weight != value)
                {
                    this._weight = value;
                    this.OnPropertyChanged("Weight");
                }
            }
        }
        /// <summary>
        /// 单价
        /// </summary>
        private double _declareValue;
        public double DeclaredValue
        {
            get
            {
                return this._declareValue;
            }
            set
            {
                if (this._declareValue != value)
                {
                    this._declareValue = value;
                    this.OnPropertyChanged("DeclaredValue");
                }
            }
        }
        /// <summary>
        /// 数量
        /// </summary>
        private int _number;
        public int Number
        {
            get
            {
                return this._number;
            }
            set
            {
                if (this._number != value)
                {
                    this._number = value;
                    this.OnPropertyChanged("Number");
                }
            }
        }
        /// <summary>
        /// 商品图片地址
        /// </summary>
        private string _productImageUrl;
        public string ProductImageUrl
        {
            get
            {
                return this._productImageUrl;
            }
            set
            {
                if (this._productImageUrl != value)
                {
                    this._productImageUrl = value;
                    this.OnPropertyChanged("ProductImageUrl");
                }
            }
        }
        /// <summary>
        /// 材料
        /// </summary>
        private string _material;
        public string Material
        {
            get
            {
                return this._material;
            }
            set
            {
                if (this._material != value)
                {
                    this._material = value;
                    this.OnPropertyChanged("Material");
                }
            }
        }
        /// <summary>
        /// 用途
        /// </summary>
        private string _uses;
        public string Uses
        {
            get
            {
                return this._uses;
            }
            set
            {
                if (this._uses != value)
                {
                    this._uses = value;
                    this.OnPropertyChanged("Uses");
                }
            }
        }


        #region IDataErrorInfo 成员

        /// <summary>
        /// 获取数据的错误信息
        /// </summary>
        public string Error
        {
            get
            {
                // Only the three numeric fields are validated; names, HS code and the other text
                // fields are never checked here.
                var errors = new[] 
                {
                    this["Weight"],
                    this["DeclaredValue"],
                    this["Number"]
                };
                // Failing messages are joined with Environment.NewLine. For example, Weight 0,
                // DeclaredValue 5 and Number 0 give the weight message and the quantity message on
                // two lines, while a valid product gives an empty string.
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }
        /// <summary>
        /// 获取指定索引的错误信息
        /// </summary>
        /// <param name="columnName">索引</param>
        /// <returns></returns>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Weight":
                        {
                            // Zero counts as invalid as well as negative values, so the default 0
                            // from a missing declared weight fails here.
                            if (this.Weight <= 0)
                            {
                                return "重量必须大于零";
                            }
                        }
                        break;
                    case "DeclaredValue":
                        {
                            if (this.DeclaredValue <= 0)
                            {
                                // The unit price follows the same strictly-positive rule, so 0
                                // from a missing declared value is rejected.
                                return "价格必须大于零";
                            }
                        }
                        break;
                    case "Number":
                        {
                            if (this.Number <= 0)
                            {
                                // Because this is an int, the quantity must be at least 1.
                                return "数量必须大于零";
                            }
                        }
                        break;
                    default:
                        break;
                }

                // Any other column name, including every text field, reports no error.
                return string.Empty;
            }
        }

        #endregion
    }
}
