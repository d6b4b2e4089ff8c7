/*
 * A bindable view of one LogisticsProduct2 line inside an Order. The constructor copies the
 * Chinese and English names, SKU, URL and quantity. It copies the declared weight and value only
 * when they are positive. Each setter raises PropertyChanged only when the value actually changes.
 * Through IDataErrorInfo the SKU must be non-blank, and Order reads each product's Error to build
 * its own ContainProduct message.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace JSON.GTA.Logistics.RENLALOR
{
    public class OrderProduct : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Explicit handler field so NonSerialized can be applied; the add and remove accessors
        /// rely on Delegate.Combine and Remove accepting null.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged = (System.ComponentModel.PropertyChangedEventHandler)Delegate.Combine(this._propertyChanged, value); }
            remove { this._propertyChanged = (System.ComponentModel.PropertyChangedEventHandler)Delegate.Remove(this._propertyChanged, value); }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// product is dereferenced at once, so it must be non-null. ProductHsCode and
        /// AllocationRemark are not copied and start as null.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            this.ProductNameCn = product.TradeNameCn;
            this.ProductNameEn = product.TradeNameEn;
            this.MerchantCode = product.SkuCode;
            this.ProuctUrl = product.ProductUrl;
            this.ProductQuantity = product.Quantity;
            // Only a value that is a double and greater than zero is copied; a missing, zero or
            // negative weight leaves ProductWeight at 0.
            if (product.DeclareWeight is double && product.DeclareWeight > 0)
                this.ProductWeight = (double)product.DeclareWeight;
            // Same rule for the declared value: only a positive double sets ProductPrice;
            // otherwise it stays 0.
            if (product.DeclareValue is double && product.DeclareValue > 0)
                this.ProductPrice = (double)product.DeclareValue;
        }

        #region ProductNameCn

        private string _productNameCn;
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

                    OnPropertyChanged("ProductNameCn");

                }

            }
        }

        #endregion

        #region ProductNameEn

        private string _productNameEn;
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

                    OnPropertyChanged("ProductNameEn");
                }

            }
        }

        #endregion


        #region MerchantCode

        /// <summary>
        /// Filled from product.SkuCode, and the only property the validation checks.
        /// </summary>
        private string _merchantCode;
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

                    OnPropertyChanged("MerchantCode");
                }

            }
        }

        #endregion

        #region ProductPrice

        private double _productPrice;
        public double ProductPrice
        {
            get
            {
                return this._productPrice;
            }
            set
            {
                // Doubles compare exactly, so 1.0 to 1.0 raises nothing, while any different bit
                // pattern raises a notification.
                if (this._productPrice != value)
                {
                    this._productPrice = value;

                    OnPropertyChanged("ProductPrice");

                }

            }
        }

        #endregion

        #region ProductQuantity

/// <summary>
/// Copied directly from product.Quantity with no range check.
/// </summary>
private int _productQuantity;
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

                    OnPropertyChanged("ProductQuantity");
                } 
            }
        }

        #endregion

        #region ProductWeight

        private double _productWeight;
        /// <summary>
        ///     重量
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

                    OnPropertyChanged("ProductWeight");
                }

            }
        }

        #endregion

        #region ProductHsCode

        private string _productHsCode;
        /// <summary>
        ///     海关编码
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

                    OnPropertyChanged("ProductHsCode");
                }

            }
        }

        #endregion

        #region ProuctUrl

        private string _productUrl;
        /// <summary>
        ///     链接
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

                    // The notification uses the property name ProuctUrl as spelled, which is what
                    // bindings to this property listen for.
                    OnPropertyChanged("ProuctUrl");
                }

            }
        }

        #endregion

        #region AllocationRemark

        private string _allocationRemark;
        /// <summary>
        ///     备注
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

                    OnPropertyChanged("AllocationRemark");
                }

            }
        }

        #endregion



        #region IDataErrorInfo Members

        /// <summary>
        /// Only the MerchantCode check contributes. A valid product joins an empty sequence, giving
        /// an empty string, which Order's whitespace test treats as no error.
        /// </summary>
        public string Error
        {
            get
            {
                var results = new[] { this["MerchantCode"], };
                return string.Join(Environment.NewLine, results.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "MerchantCode":
                        // A null, empty or whitespace-only SKU all produce the same message.
                        if (string.IsNullOrWhiteSpace(this.MerchantCode) )
                            return "Sku不能为空";
                        break;
                }

                // Valid values and unknown column names return null here, while Order returns an
                // empty string; Error filters both out with IsNullOrWhiteSpace.
                return null;
            }
        }

        #endregion


    }

}
