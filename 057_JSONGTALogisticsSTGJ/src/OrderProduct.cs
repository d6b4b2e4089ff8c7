/*
 * Wraps one LogisticsProduct2 as a bindable product line. The constructor copies the names, SKU,
 * link and quantity, plus the declared weight and price when they are positive, into setters that
 * raise PropertyChanged only on a real change. Validation through IDataErrorInfo checks only that
 * MerchantCode is not blank. Order's indexer joins each line's Error to decide whether the whole
 * order may be submitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace JSON.GTA.Logistics.STGJ
{
    public class OrderProduct : INotifyPropertyChanged,IDataErrorInfo
    {
        /// <summary>
        /// Handler list behind the custom event accessors, marked NonSerialized like the matching
        /// field in Order.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(this._propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(this._propertyChanged, value); }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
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

        /// <summary>
        /// product must be non-null; there is no guard, so null throws a NullReferenceException on
        /// the first read. ProductHsCode and AllocationRemark are not copied and start as null.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            this.ProductNameCn = product.TradeNameCn;
            this.ProductNameEn = product.TradeNameEn;
            this.MerchantCode = product.SkuCode;
            this.ProuctUrl = product.ProductUrl;
            this.ProductQuantity = product.Quantity;
            // DeclareWeight and DeclareValue are nullable, and comparing null with 0 gives false.
            // A missing or non-positive declaration therefore leaves the field at 0, and .Value is
            // read only when a positive value exists. For example, a DeclareWeight of 0.3 sets
            // ProductWeight to 0.3, while null or -1 leaves it at 0.
            if (product.DeclareWeight > 0)
                this.ProductWeight = product.DeclareWeight.Value;
            if (product.DeclareValue > 0)
                this.ProductPrice = product.DeclareValue.Value;
         
           
        }

        
        public string ProductNameCn
        {
            get { return _productNameCn; }
            set 
            { 
                if (_productNameCn != value)
                {
                    _productNameCn = value;
                    this.OnPropertyChanged("ProductNameCn");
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
                    this.OnPropertyChanged("ProductNameEn");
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
                    this.OnPropertyChanged("MerchantCode");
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
                    this.OnPropertyChanged("ProductPrice");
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
                    this.OnPropertyChanged("ProductQuantity");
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
                    this.OnPropertyChanged("ProductWeight");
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
                    this.OnPropertyChanged("ProductHsCode");
                }
            }
        }

        /// <summary>
        /// Backs _productUrl and raises its change event under the name "ProuctUrl", which matches
        /// this property's own name, so bindings on it refresh.
        /// </summary>
        public string ProuctUrl
        {
            get { return _productUrl; }
            set 
            { 
                if (_productUrl != value)
                {
                    _productUrl = value;
                    this.OnPropertyChanged("ProuctUrl");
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
                    this.OnPropertyChanged("AllocationRemark");
                }
            }
        }



        #region 利用IDataErrorInfo 做非空验证

        /// <summary>
        /// Collects the indexer result for MerchantCode only and drops null or blank results, so a
        /// valid line yields an empty string. Order's ContainProduct check relies on this to treat
        /// valid lines as blank.
        /// </summary>
        public string Error
        {
            get
            {
                string[] errors = new string[] {
                    this["MerchantCode"]
                   
                   
                };

                return string.Join(Environment.NewLine, errors.Where(e => !String.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns null, not an empty string, for a valid value or for any column other than
        /// MerchantCode. Callers that test with string.IsNullOrWhiteSpace treat both alike.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "MerchantCode":
                        if (string.IsNullOrWhiteSpace(this.MerchantCode))
                            return "Sku不能为空";
                        break;
                }
                return null;
            }
        } 
        #endregion
    }
}
