/*
 * Holds one product line of an order for customs declaration, built from a LogisticsProduct2 and
 * bound to the UI. Each property setter raises PropertyChanged only when the value actually
 * changes, so bindings refresh on real edits. The constructor copies the product's names, SKU,
 * link, remark, HS code and image. It sets origin to the "CN" code and currency to USD, and takes
 * weight and price only when they are positive. IDataErrorInfo validation requires only a
 * non-blank MerchantCode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.SYBERIX
{
    /// <summary>
    /// 订单产品实体
    /// </summary>
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        #region 属性

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is checked for null so that raising with no subscribers does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Mapping: TradeNameCn and TradeNameEn go to the names, SkuCode to MerchantCode,
        /// ProductUrl to ProuctUrl, Remark to AllocationRemark, HsCode to ProductHsCode, and
        /// ImageUri to ProductImageUrl.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            ProductNameCn = product.TradeNameCn;
            ProductNameEn = product.TradeNameEn;
            MerchantCode = product.SkuCode;

            ProuctUrl = product.ProductUrl;
            AllocationRemark = product.Remark;
            ProductHsCode = product.HsCode;
            ProductImageUrl = product.ImageUri;
            // Reading CountryOfOrigins here loads Country2Collection.Current on first use, and
            // only the matching item's Code is kept, so CountryOfOrigin holds "CN" as a string.
            CountryOfOrigin = CountryOfOrigins.FirstOrDefault(s => s.Code == "CN").Code;
            // The currency is fixed to USD whatever the product carries.
            ProductCurrency = "USD";
            ProductQuantity = product.Quantity;
            // A zero or negative declared weight leaves ProductWeight at its default 0. For
            // example, 0.25 is converted to the double 0.25.
            if (product.DeclareWeight > 0)
            {
                ProductWeight = (double)product.DeclareWeight;
            }
            // The same rule applies to price: only a positive DeclareValue replaces the default 0.
            if (product.DeclareValue > 0)
            {
                ProductPrice = (double)product.DeclareValue;
            }




        }

        /// <summary>
        /// 中文名称
        /// </summary>
        public string ProductNameCn
        {
            get
            {
                return _productNameCn;
            }
            set
            {
                // Strings compare by value, so assigning identical text raises no PropertyChanged
                // event.
                if (this._productNameCn != value)
                {
                    this._productNameCn = value;
                    OnPropertyChanged("ProductNameCn");
                }
            }
        }
        private string _productNameCn;//中文名称

        /// <summary>
        /// 英文名称(必填)
        /// </summary>
        public string ProductNameEn
        {
            get
            {
                return _productNameEn;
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
        private string _productNameEn;//英文名称(必填)

        /// <summary>
        /// 商品SKU
        /// </summary>
        public string MerchantCode
        {
            get
            {
                return _merchantCode;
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
        private string _merchantCode;

        /// <summary>
        /// 申报价格
        /// </summary>
        public double ProductPrice
        {
            get
            {
                return _productPrice;
            }
            set
            {
                // Doubles compare exactly, so even a tiny difference such as 1.0 against 1.0000001
                // counts as a change and notifies.
                if (this._productPrice != value)
                {
                    this._productPrice = value;
                    OnPropertyChanged("ProductPrice");
                }
            }
        }
        private double _productPrice;//申报价格

        /// <summary>
        /// 数量
        /// </summary>
        public int ProductQuantity
        {
            get
            {
                return _productQuantity;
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
        private int _productQuantity;//数量

        /// <summary>
        /// 申报重量
        /// </summary>
        public double ProductWeight
        {
            get
            {
                return _productWeight;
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
        private double _productWeight;//申报重量

        /// <summary>
        /// HS
        /// </summary>
        public string ProductHsCode
        {
            get
            {
                return _productHsCode;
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
        private string _productHsCode;//HS

        /// <summary>
        /// 海关备案链接
        /// </summary>
        public string ProuctUrl
        {
            get
            {
                return _productUrl;
            }
            set
            {
                if (this._productUrl != value)
                {
                    this._productUrl = value;
                    // The event name uses the property's own spelling "ProuctUrl", and bindings
                    // must use that same spelling.
                    OnPropertyChanged("ProuctUrl");
                }
            }
        }
        private string _productUrl;//海关备案链接

        /// <summary>
        /// 配货备注
        /// </summary>
        public string AllocationRemark
        {
            get
            {
                return _allocationRemark;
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
        private string _allocationRemark;//配货备注

        /// <summary>
        /// 申报图片链接
        /// </summary>
        public string ProductImageUrl
        {
            get
            {
                return _productImageUrl;

            }
            set
            {
                // This setter follows the same change-then-notify pattern as the others, written
                // without the this qualifier.
                if (_productImageUrl != value)
                {
                    _productImageUrl = value;
                    OnPropertyChanged("ProductImageUrl");
                }
            }
        }
        private string _productImageUrl;//申报图片链接

        /// <summary>
        /// 原产国
        /// </summary>
        public IList<Country2> CountryOfOrigins
        {
            get
            {
                // The list loads lazily. Setting it to null makes the next read fetch
                // Country2Collection.Current again.
                if (_countryOfOrigins == null)
                {

                    _countryOfOrigins = Country2Collection.Current;
                }
                return _countryOfOrigins;
            }
            set
            {
                // Replacing the list notifies only when a different list reference is assigned,
                // not when items inside it change.
                if (_countryOfOrigins != value)
                {
                    _countryOfOrigins = value;
                    OnPropertyChanged("CountryOfOrigins");
                }
            }
        }

        private IList<Country2> _countryOfOrigins;

        /// <summary>
        /// This holds a Code taken from CountryOfOrigins, not a Country2 object, so a selection
        /// binding must use the items' Code as the value.
        /// </summary>
        public string CountryOfOrigin
        {
            get
            {
                return _countryOfOrigin;
            }
            set
            {
                if (this._countryOfOrigin != value)
                {
                    this._countryOfOrigin = value;
                    OnPropertyChanged("CountryOfOrigin");
                }
            }
        }
        private string _countryOfOrigin;

        /// <summary>
        /// 申报币种
        /// </summary>
        public string ProductCurrency
        {
            get
            {
                return _productCurrency;
            }
            set
            {
                if (this._productCurrency != value)
                {
                    this._productCurrency = value;
                    OnPropertyChanged("ProductCurrency");
                }
            }
        }
        private string _productCurrency;

        #endregion

        #region IDataErrorInfo 成员

        public string Error
        {
            get
            {
                // Only MerchantCode is checked, so Error is either the SKU message or an empty
                // string, because blank messages are filtered out before joining.
                string[] errorInfo = new[] { this["MerchantCode"] };
                return string.Join(Environment.NewLine, errorInfo.Where(e => !string.IsNullOrWhiteSpace(e)));

            }
        }

        public string this[string columnName]
        {
            get
            {
                // Null, empty or whitespace SKUs fail; every other column returns null, which WPF
                // treats as valid.
                if (columnName == "MerchantCode" && string.IsNullOrWhiteSpace(MerchantCode))
                {
                    return "Sku不能为空";
                }

                return null;
            }
        }

        #endregion
    }
}
