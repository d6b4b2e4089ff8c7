/*
 * Holds one declared product line of a postal order as a bindable view model. The constructor
 * copies the fields of a LogisticsProduct2, and each property setter raises PropertyChanged only
 * when its value changes. The class implements IDataErrorInfo, but both Error and the indexer
 * return an empty string, so a bound view never sees a validation error for a product.
 */
using System;
using System.ComponentModel;
using JSON.GTA.Entity;
namespace JSON.GTA.Logistics.ChinaPostalNew
{
    /// <summary>
    /// 订单产品类
    /// </summary>
    public class OrderProduct :  INotifyPropertyChanged,IDataErrorInfo
    {
        /// <summary>
        /// As in Order, the event's delegate is kept in a NonSerialized field so that serializers
        /// honouring the attribute leave subscribers out.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged = null;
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
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local keeps the null check and the call on the same delegate if a
            // handler is removed concurrently.
            PropertyChangedEventHandler propertyChanged = this._propertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// product must not be null, because its members are read directly. The values go through
        /// the setters, but no handler can be attached yet, so no events fire here.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            this.ProductNameCn = product.TradeNameCn;
            this.ProductNameEn = product.TradeNameEn;
            this.MerchantCode = product.SkuCode;//产品自定义编码
            this.ProuctUrl = product.ProductUrl;
           // Quantity is copied as is, with no range check.
           this.ProductQuantity = product.Quantity;
            // Weight and price are copied only when positive, after conversion to double. A zero
            // or negative declared value leaves the property at 0; for example, DeclareWeight 0.25
            // gives ProductWeight 0.25, while 0 leaves it at 0.
            if (product.DeclareWeight > 0)
                this.ProductWeight = (double)product.DeclareWeight;
            if (product.DeclareValue > 0)
                this.ProductPrice = (double)product.DeclareValue;
            this.ProductHsCode = product.HsCode;
           
        }
        private string _productNameCn;
        /// <summary>
        /// 报关品名（中文）
        /// </summary>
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
        private string _productNameEn;
        /// <summary>
        /// 报关品名（英文）
        /// </summary>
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
        private string _merchantCode;
        /// <summary>
        /// 商品自定义471码
        /// </summary>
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
        private double _productPrice;
        /// <summary>
        /// 物品价格(美元)
        /// </summary>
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

        private int _productQuantity;
        /// <summary>
        /// 物品数量
        /// </summary>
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

        private double _productWeight;
        /// <summary>
        /// 物品重量(kg)
        /// </summary>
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
        private string _productHsCode;
        /// <summary>
        /// 商品海关编码
        /// </summary>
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
        /// The property is named ProuctUrl and notifies under that same name, so bindings must use
        /// it as written.
        /// </summary>
        private string _productUrl;
        /// <summary>
        /// 商品网址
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
        /// <summary>
        /// AllocationRemark is not filled by the constructor and stays null until set.
        /// </summary>
        private string _allocationRemark; 
        /// <summary>
        /// 配货备注
        /// </summary>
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
        /// Always empty, so a product row never reports an object-level error.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns empty for every property name, so no product field is ever shown as invalid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
