/*
 * Wraps one product line of a logistics order as an editable, bindable row, filled from a
 * LogisticsProduct2 source item. Each setter stores its value and raises PropertyChanged only when
 * the value really changes, so bound views refresh without extra events. The IDataErrorInfo
 * members let a bound view or the owning order ask for validation text; the only rule checked is
 * that the Chinese product name is not blank.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace JSON.GTA.Logistics.WELVIRIO
{
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Marked NonSerialized so that the subscribed handlers are not written out if an instance
        /// is ever serialized; the event's add and remove accessors store subscribers in this
        /// field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is subscribed; with
        /// no subscribers it does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        string _productNameCn;
        string _productNameEn;
        string _merchantCode;
        double _productPrice;
        int _productQuantity;
        double _productWeight;
        string _productHsCode;
        string _productUrl;
        string _allocationRemark;

        /// <summary>
        /// Copies names, SKU code, URL, quantity and HS code from the source product. The values go
        /// through the property setters, but no one has subscribed yet, so no event reaches a
        /// handler.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            this.ProductNameCn = product.TradeNameCn;
            this.ProductNameEn = product.TradeNameEn;
            this.MerchantCode = product.SkuCode;
            this.ProuctUrl = product.ProductUrl;
            this.ProductQuantity =  product.Quantity;
            // A null HS code becomes an empty string, so later comma-joining of codes in a request
            // body never places a null there.
            this.ProductHsCode = product.HsCode==null?"":product.HsCode;
            // Weight and price are copied only when positive; a zero or negative declared value
            // leaves the field at its default of 0.
            if (product.DeclareWeight > 0)
            {
                this.ProductWeight = (double)product.DeclareWeight;
            }
            if (product.DeclareValue > 0)
            {
                this.ProductPrice = (double)product.DeclareValue;
            }
        }

        public string ProductNameCn
        {
            get { return _productNameCn; }
            set
            {
                // Shared by every setter below: assigning the same value again leaves the field
                // untouched and raises no event.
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

        /// <summary>
        /// Exposes the _productUrl field under the name ProuctUrl; the event name raised below is
        /// that same string, which is what a binding on this property listens for.
        /// </summary>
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


        #region IDataErrorInfo 成员

        /// <summary>
        /// Joins the non-blank messages returned by the indexer, one per line. Only ProductNameCn
        /// is checked, so the result is either that single message or an empty string.
        /// </summary>
        public string Error
        {
            get
            {
                return String.Join(Environment.NewLine, (new[] { this["ProductNameCn"] }).Where(e => !String.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns a validation message for the named property, or null when it is valid. Only
        /// ProductNameCn is checked: it yields a message when the name is null, empty or
        /// whitespace, and every other column name gets null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "ProductNameCn" && String.IsNullOrWhiteSpace(this.ProductNameCn))
                {
                    return "中文品名不能为空";
                }
                return null;
            }
        }
        #endregion
    }
}
