using System;
using System.Linq;
using System.ComponentModel;

namespace JSON.GTA.Logistics.BELRIREN
{
    /// <summary>
    /// Editable product line of an order. Weight is held in grams, converted from the declared
    /// weight.
    /// </summary>
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Copies product data for editing. Weight and price stay 0 unless the declared values are
        /// positive.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            ProductNameCn = product.TradeNameCn;
            ProductNameEn = product.TradeNameEn;
            MerchantCode = product.SkuCode;
            ProuctUrl = product.ProductUrl;
            ProductQuantity = product.Quantity;
            if (product.DeclareWeight > 0)
            {
                // Declared weight is multiplied by 1000, e.g. 0.25 becomes 250.
                ProductWeight = (double)product.DeclareWeight * 1000;
            }
            if (product.DeclareValue>0)
            {
                // The declared value is copied only if it is positive, so zero or negative values
                // leave the price at 0.
                ProductPrice = (double)product.DeclareValue;
            }
        }

        private string _productNameCn;
        private string _productNameEn;
        private string _merchantCode;
        private double _productPrice;
        private int _productQuantity;
        private double _productWeight;
        private string _productHsCode;
        private string _productUrl;
        private string _allocationRemark;

        public string ProductNameCn
        {
            get { return _productNameCn; }
            set
            {
                if (_productNameCn != value)
                {
                    _productNameCn = value;
                    OnPropertyChanged("ProductNameCn");
                }
            }
        }

        public string ProductNameEn
        {
            get { return _productNameEn; }
            set
            {
                if (_productNameEn != value)
                {
                    _productNameEn = value;
                    OnPropertyChanged("ProductNameEn");
                }
            }
        }

        public string MerchantCode
        {
            get { return _merchantCode; }
            set
            {
                if (_merchantCode != value)
                {
                    _merchantCode = value;
                    OnPropertyChanged("MerchantCode");
                }
            }
        }

        public double ProductPrice
        {
            get { return _productPrice; }
            set
            {
                if (_productPrice != value)
                {
                    _productPrice = value;
                    OnPropertyChanged("ProductPrice");
                }
            }
        }

        public int ProductQuantity
        {
            get { return _productQuantity; }
            set
            {
                if (_productQuantity != value)
                {
                    _productQuantity = value;
                    OnPropertyChanged("ProductQuantity");
                }
            }
        }

        public double ProductWeight
        {
            get { return _productWeight; }
            set
            {
                if (_productWeight != value)
                {
                    _productWeight = value;
                    OnPropertyChanged("ProductWeight");
                }
            }
        }

        public string ProductHsCode
        {
            get { return _productHsCode; }
            set
            {
                if (_productHsCode != value)
                {
                    _productHsCode = value;
                    OnPropertyChanged("ProductHsCode");
                }
            }
        }

        public string ProuctUrl
        {
            get { return _productUrl; }
            set
            {
                if (_productUrl != value)
                {
                    _productUrl = value;
                    OnPropertyChanged("ProuctUrl");
                }
            }
        }

        public string AllocationRemark
        {
            get { return _allocationRemark; }
            set
            {
                if (_allocationRemark != value)
                {
                    _allocationRemark = value;
                    OnPropertyChanged("AllocationRemark");
                }
            }
        }
        /// <summary>
        /// The only rule is a non-blank SKU. The text is empty when it passes.
        /// </summary>
        public string Error
        {
            get
            {
                string[] validationProperties =
                 {
                    this["MerchantCode"]
                };
                return string.Join(Environment.NewLine, validationProperties.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }
        /// <summary>
        /// Returns null, not an empty string, for valid properties and for properties without a
        /// rule.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "MerchantCode":
                        // A SKU made only of whitespace counts as missing.
                        if (string.IsNullOrWhiteSpace(MerchantCode))
                        {
                            return "Sku不能为空";
                        }
                        break;
                    default:
                        break;
                }
                return null;
            }
        }
    }
}
