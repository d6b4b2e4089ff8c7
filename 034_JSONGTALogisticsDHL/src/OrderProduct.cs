/*
 * Turns a LogisticsProduct2 into a bindable product line for a DHL order. The constructor copies
 * the names, SKU, URLs, remark, HS code and image, converts the declared weight to whole grams,
 * and takes the declared value as the unit price. Setters raise PropertyChanged only on a real
 * change. The IDataErrorInfo members report a missing SKU, which Order folds into its own
 * ContainProduct check.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Linq;

using JSON.GTA.Logistics;

namespace JSON.GTA.Logistics.DHL
{
	public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
	{
        #region // INotifyPropertyChanged
		[NonSerialized()]
		private PropertyChangedEventHandler _propertyChanged;

		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (_propertyChanged != null)
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		/// <summary>
		/// The product must not be null, since every field is read from it without a check.
		/// </summary>
		public OrderProduct(LogisticsProduct2 product)
		{

			this.ProductNameCn = product.TradeNameCn;
			this.ProductNameEn = product.TradeNameEn;
			this.MerchantCode = product.SkuCode;
			this.ProuctUrl = product.ProductUrl;
			this.AllocationRemark = product.Remark;
			this.ProductHsCode = product.HsCode;
			this.ProductImageUrl = product.ImageUri;
            // Country of origin defaults to the entry coded CN. The list from CountryOfOrigins
            // must contain it; otherwise FirstOrDefault gives null and reading Code throws.
            this.CountryOfOrigin = CountryOfOrigins.FirstOrDefault(s => s.Code == "CN").Code;

            this.ProductQuantity = product.Quantity;
            // The declared weight is multiplied by 1000 and rounded by Convert.ToInt32, so 0.25
            // becomes 250 and 0.1234 becomes 123. Zero or a negative value leaves the weight at 0.
            if (product.DeclareWeight > 0)
                this.ProductWeight = Convert.ToInt32(product.DeclareWeight * 1000);
			// Only a positive declared value is used. Otherwise the price stays 0 and the line
			// adds nothing to Order.TotalValue.
			if (product.DeclareValue > 0)
                this.ProductPrice = (double)product.DeclareValue;
        }

		#region 对应物品字段

		private string _productNameCn;//物品中文名
		public string ProductNameCn
		{
			get { return this._productNameCn; }
			set
			{
				if (this._productNameCn != value)
				{
					this._productNameCn = value;
					this.OnPropertyChanged("ProductNameCn");
				}
			}
		}

		private string _productNameEn;//物品英文名
		public string ProductNameEn
		{
			get { return this._productNameEn; }
			set
			{
				if (this._productNameEn != value)
				{
					this._productNameEn = value;
					this.OnPropertyChanged("ProductNameEn");
				}
			}
		}

		private string _merchantCode;//Sku
		public string MerchantCode
		{
			get { return this._merchantCode; }
			set
			{
				if (this._merchantCode != value)
				{
					this._merchantCode = value;
					this.OnPropertyChanged("MerchantCode");
				}
			}
		}

		private double _productPrice;//物品当前单价
		public double ProductPrice
		{
			get { return this._productPrice; }
			set
			{
				if (this._productPrice != value)
				{
					this._productPrice = value;
					this.OnPropertyChanged("ProductPrice");
				}
			}
		}

		private int _productQuantity;//物品数量
		public int ProductQuantity
		{
			get { return this._productQuantity; }
			set
			{
				if (this._productQuantity != value)
				{
					this._productQuantity = value;
					this.OnPropertyChanged("ProductQuantity");
				}
			}
		}

		private int _productWeight;//物品重量(G)
		public int ProductWeight
		{
			get { return this._productWeight; }
			set
			{
				if (this._productWeight != value)
				{
					this._productWeight = value;
					this.OnPropertyChanged("ProductWeight");
				}
			}
		}

		private string _productHsCode;//海关注册商品编码
		public string ProductHsCode
		{
			get { return this._productHsCode; }
			set
			{
				if (this._productHsCode != value)
				{
					this._productHsCode = value;
					this.OnPropertyChanged("ProductHsCode");
				}
			}
		}

		private string _productUrl;//产品采购url
		/// <summary>
		/// The property is spelled ProuctUrl and the event uses the same spelling, so bindings must
		/// use that name too.
		/// </summary>
		public string ProuctUrl
		{
			get { return this._productUrl; }
			set
			{
				if (this._productUrl != value)
				{
					this._productUrl = value;
					this.OnPropertyChanged("ProuctUrl");
				}
			}
		}

		private string _allocationRemark;//分配备注
		public string AllocationRemark
		{
			get { return this._allocationRemark; }
			set
			{
				if (this._allocationRemark != value)
				{
					this._allocationRemark = value;
					this.OnPropertyChanged("AllocationRemark");
				}
			}
		}

		private string _productImageUrl;//图片URL
		public string ProductImageUrl
		{
			get { return this._productImageUrl; }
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
				// Filled lazily from Country2Collection.Current on first read. A list assigned
				// through the setter is used instead, and the fallback applies again only if null
				// is assigned.
				if (this._countryOfOrigins == null)
					this._countryOfOrigins = Country2Collection.Current;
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

		private string _countryOfOrigin;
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

		/// <summary>
		/// 错误消息
		/// </summary>
		public string Error
		{
			get
			{
				// Only MerchantCode is checked, so an empty result means the line is valid.
				string[] strs = { this["MerchantCode"] };
				return string.Join(Environment.NewLine, strs.Where((e) => !string.IsNullOrWhiteSpace(e)));
			}
		}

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

				// Unlisted names yield null, whereas Order's indexer returns an empty string;
				// IsNullOrWhiteSpace treats both as no error.
				return null;
			}
		}
		#endregion
	}
}
