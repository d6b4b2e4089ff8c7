/*
 * Wraps one LogisticsProduct2 as a bindable product line. The constructor copies the names, SKU,
 * URL and quantity, and copies the declared weight and value only when they are positive. Every
 * setter raises PropertyChanged only on a real change. Validation checks just the SKU, and Order
 * collects each product's Error text to build its own ContainProduct error.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace JSON.GTA.Logistics.VALNERIA
{
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        #region default value
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

     
        /// <summary>
        /// The handler is copied to a local before the null check, so a concurrent unsubscribe
        /// cannot null it between the check and the call.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = _propertyChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region constructors

        /// <summary>
        /// There is no null check, so a null product throws NullReferenceException at the first
        /// property read. ProductHsCode and AllocationRemark are not taken from the product and
        /// start out null.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            ProductNameCn = product.TradeNameCn;
            ProductNameEn = product.TradeNameEn;
            MerchantCode = product.SkuCode;
            ProuctUrl = product.ProductUrl;
            ProductQuantity = product.Quantity;
            // A declared weight of zero or less is skipped, which leaves ProductWeight at its
            // default 0.0. For example, DeclareWeight 1.25 gives 1.25, while DeclareWeight 0 or -1
            // gives 0.0.
            if (product.DeclareWeight > 0)
                ProductWeight = (double)product.DeclareWeight;
            // Price follows the same rule: a non-positive DeclareValue leaves ProductPrice at 0.0.
            if (product.DeclareValue > 0)
                ProductPrice = (double)product.DeclareValue;
        }
        /// <summary>
        /// 产品中文名称
        /// </summary>
        private string _productNameCn;
        /// <summary>
        /// 产品中文名称
        /// </summary>
        public string ProductNameCn
        {
            get
            {
                return this._productNameCn;
            }
            set
            {
                if (this._productNameCn != value)
                {
                    this._productNameCn = value;
                    this.OnPropertyChanged("ProductNameCn");
                }
            }
        }

        /// <summary>
        /// 产品英文名称
        /// </summary>
        private string _productNameEn;
        /// <summary>
        /// 产品英文名称
        /// </summary>
        public string ProductNameEn
        {
            get
            {
                return this._productNameEn;
            }
            set
            {
                if (this._productNameEn != value)
                {
                    this._productNameEn = value;
                    this.OnPropertyChanged("ProductNameEn");
                }
            }
        }

        /// <summary>
        /// 商家产品编码/SKU
        /// </summary>
        private string _merchantCode;
        /// <summary>
        /// 商家产品编码/SKU
        /// </summary>
        public string MerchantCode
        {
            get
            {
                return this._merchantCode;
            }
            set
            {
                if (this._merchantCode != value)
                {
                    this._merchantCode = value;
                    this.OnPropertyChanged("MerchantCode");
                }
            }
        }
        /// <summary>
        /// 产品价格
        /// </summary>
        private double _productPrice;
        /// <summary>
        /// 产品价格
        /// </summary>
        public double ProductPrice
        {
            get
            {
                return this._productPrice;
            }
            set
            {
                // Doubles are compared exactly, so even a tiny difference, such as 0.1 + 0.2
                // against 0.3, counts as a change and raises the event.
                if (this._productPrice != value)
                {
                    this._productPrice = value;
                    this.OnPropertyChanged("ProductPrice");
                }
            }
        }

        /// <summary>
        /// 产品数量
        /// </summary>
        private int _productQuantity;
        /// <summary>
        /// 产品数量
        /// </summary>
        public int ProductQuantity
        {
            get
            {
                return this._productQuantity;
            }
            set
            {
                if (this._productQuantity != value)
                {
                    this._productQuantity = value;
                    this.OnPropertyChanged("ProductQuantity");
                }
            }
        }

        /// <summary>
        /// 产品重量(kg)
        /// </summary>
        private double _productWeight;
        /// <summary>
        /// 产品重量(kg)
        /// </summary>
        public double ProductWeight
        {
            get
            {
                return this._productWeight;
            }
            set
            {
                if (this._productWeight != value)
                {
                    this._productWeight = value;
                    this.OnPropertyChanged("ProductWeight");
                }
            }
        }

        /// <summary>
        /// 海关编码
        /// </summary>
        private string _productHsCode;
        /// <summary>
        /// 海关编码
        /// </summary>
        public string ProductHsCode
        {
            get
            {
                return this._productHsCode;
            }
            set
            {
                if (this._productHsCode != value)
                {
                    this._productHsCode = value;
                    this.OnPropertyChanged("ProductHsCode");
                }
            }
        }

        /// <summary>
        /// 产品购买/销售链接
        /// </summary>
        private string _productUrl;
        /// <summary>
        /// 产品购买/销售链接
        /// </summary>
        public string ProuctUrl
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
                    // The notification uses the property name ProuctUrl exactly as spelled, so
                    // bindings must use that name too.
                    this.OnPropertyChanged("ProuctUrl");
                }
            }
        }

        /// <summary>
        /// 库存备货
        /// </summary>
        private string _allocationRemark;
        /// <summary>
        /// 库存备货
        /// </summary>
        public string AllocationRemark
        {
            get
            {
                return this._allocationRemark;
            }
            set
            {
                if (this._allocationRemark != value)
                {
                    this._allocationRemark = value;
                    this.OnPropertyChanged("AllocationRemark");
                }
            }
        }
        #endregion

        /// <summary>
        /// Only MerchantCode is checked. A valid product returns "", because string.Join over no
        /// items yields an empty string; Order's ContainProduct check relies on this.
        /// </summary>
        public string Error
        {
            get
            {
                var errors = new[] {
                this["MerchantCode"],
            };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns null, not an empty string, both for valid values and for unknown names. The
        /// callers here filter with IsNullOrWhiteSpace, which treats null and empty alike.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "MerchantCode":
                        // Null, empty and whitespace SKUs all fail. For example, "  " yields the
                        // SKU message, while "ABC-1" passes.
                        if (string.IsNullOrWhiteSpace(this.MerchantCode))
                            return "Sku不能为空";
                        break;
                    default:
                        return null;
                }
                return null;
            }
        }
    }
}
