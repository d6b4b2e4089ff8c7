/*
 * Bindable wrapper that copies one LogisticsProduct2 into the declaration fields of a TELVEZO
 * order line: names, SKU, URL, remark, HS code, image, quantity, weight multiplied by 1000 and
 * price, with the origin set to the code of the "CN" entry in the country list. It also pulls a
 * numeric item id from the end of the product URL. Every setter raises PropertyChanged only on a
 * real change, and IDataErrorInfo reports only a blank SKU, which Order folds into its own
 * ContainProduct check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Logistics.TELVEZO
{
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Fields are read from product without a null check, so a null product throws
        /// NullReferenceException at once. The country list read for the origin must contain an
        /// entry with Code "CN", because .Code is taken from whatever FirstOrDefault returns.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
        {
            #region 赋值过程
            //获取产品中文名
            this.ProductNameCn = product.TradeNameCn;
            //获取产品英文名
            this.ProductNameEn = product.TradeNameEn;
            //获取产品sku
            this.MerchantCode = product.SkuCode;
            //产品链接
            this.ProuctUrl = product.ProductUrl;
            //备忘录
            this.AllocationRemark = product.Remark;
            //hscode
            this.ProductHsCode = product.HsCode;
            //产品图片
            this.ProductImageUrl = product.ImageUri;
            //产地
            this.CountryOfOrigin = this.CountryOfOrigins.FirstOrDefault(s => s.Code == "CN").Code;  //产品国家代码
            //数量
            this.ProductQuantity = product.Quantity;
            //重量
            if (product.DeclareWeight > 0)
            {
                // Convert.ToInt32 rounds to the nearest integer, with midpoints going to the even
                // one: a declared weight of 0.25 gives 250. A zero or negative weight skips this
                // and leaves ProductWeight at 0.
                this.ProductWeight = Convert.ToInt32(product.DeclareWeight * 1000);
            }
            //价格
            if (product.DeclareValue > 0)
            {
                // A null, zero or negative DeclareValue fails the lifted comparison, so
                // ProductPrice stays 0; otherwise the value is read and converted to double.
                this.ProductPrice = (double)product.DeclareValue.Value;
            }
            #endregion

            //根据产品url获取itemId
            var re = @".+/([0-9]+)";		//itemID在url最后一个/后的数字。
            // The greedy pattern captures the digits right after the last "/" that is followed by
            // a digit: ".../item/456.html" gives "456", and "a/12/b" gives "12". With several
            // matches the last wins; with none ItemId stays null. Regex.Matches throws
            // ArgumentNullException when ProductUrl is null.
            foreach (Match match in Regex.Matches(product.ProductUrl, re))
            {
                this.ItemId = match.Groups[1].ToString();
            }
        }

        private string _itemId;
        /// <summary>
        /// 跳转Id
        /// </summary>
        public string ItemId
        {
            get
            {
                return this._itemId;
            }
            set
            {
                if (this._itemId != value)
                {
                    this._itemId = value;
                    this.OnPropertyChanged("ItemId");
                }
            }
        }

        private string _productNameCn;
        /// <summary>
        /// 获取产品中文名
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

        private string _productNameEn;
        /// <summary>
        /// 获取产品英文名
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

        private string _merchantCode;
        /// <summary>
        /// SKU编码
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

        private double _productPrice;
        /// <summary>
        /// 价格
        /// </summary>
        public double ProductPrice
        {
            get
            {
                return this._productPrice;
            }
            set
            {
                if (this._productPrice != value)
                {
                    this._productPrice = value;
                    this.OnPropertyChanged("ProductPrice");
                }
            }
        }

        private int _productQuantity;
        /// <summary>
        /// 数量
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
        /// Holds the declared weight times 1000 as an integer; 0 when none was declared.
        /// </summary>
        private int _productWeight;
        /// <summary>
        /// 重量
        /// </summary>
        public int ProductWeight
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

        private string _productUrl;
        /// <summary>
        /// 产品链接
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
                    this.OnPropertyChanged("ProuctUrl");
                }
            }
        }

        private string _allocationRemark;
        /// <summary>
        /// 备忘录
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

        private string _productImageUrl;
        /// <summary>
        /// 产品图片
        /// </summary>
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

        private IList<Country2> _countryOfOrigins;
        public IList<Country2> CountryOfOrigins
        {
            get
            {
                // Filled from Country2Collection.Current on first read, which the constructor
                // triggers when it picks the origin; assigning a new list replaces it and raises
                // CountryOfOrigins.
                if (this._countryOfOrigins == null)
                {
                    this._countryOfOrigins = Country2Collection.Current;
                }

                return this._countryOfOrigins;
            }
            set
            {
                if (this._countryOfOrigins != value)
                {
                    this._countryOfOrigins = value;
                    this.OnPropertyChanged("CountryOfOrigins");
                }
            }
        }

        /// <summary>
        /// Stores only the Code string of the chosen country, not the Country2 entry.
        /// </summary>
        private string _countryOfOrigin;
        /// <summary>
        /// 产地
        /// </summary>
        public string CountryOfOrigin
        {
            get
            {
                return this._countryOfOrigin;
            }
            set
            {
                if (this._countryOfOrigin != value)
                {
                    this._countryOfOrigin = value;
                    this.OnPropertyChanged("CountryOfOrigin");
                }
            }
        }

        #region IDataErrorInfo Members

        public string Error
        {
            get
            {
                // Only MerchantCode is checked, so Error is either empty or the single SKU
                // message.
                string[] errors = new[] { this["MerchantCode"] };

                return String.Join(Environment.NewLine, errors.Where(e => !String.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "MerchantCode" && String.IsNullOrWhiteSpace(this.MerchantCode))
                {
                    return "Sku不能为空";
                }

                // Unchecked columns return null rather than an empty string; Error filters null
                // along with blank text.
                return null;
            }
        }

        #endregion
    }
}
