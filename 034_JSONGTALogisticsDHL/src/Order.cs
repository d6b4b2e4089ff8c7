/*
 * Wraps a LogisticsOrder2 as an editable, bindable DHL order. Reset copies the order number, the
 * old tracking number, the receiver fields and the products from Source, and applies defaults for
 * content indicator, incoterm, currency, weight unit and length unit. The settable properties
 * other than Source raise PropertyChanged only when the value actually changes. Product lines are
 * OrderProduct objects, and the IDataErrorInfo members combine the order's own check with each
 * product's Error text. Source stays fixed after construction, so calling Reset again discards
 * edits by recopying from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Linq;

using JSON.GTA.Logistics;

namespace JSON.GTA.Logistics.DHL
{
	public class Order : INotifyPropertyChanged, IDataErrorInfo
	{
        #region // INotifyPropertyChanged
		/// <summary>
		/// Marked NonSerialized so the subscribers are not carried along if the object is
		/// serialized.
		/// </summary>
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
		/// Set once in the constructor; Reset reads all of its values from here.
		/// </summary>
		public LogisticsOrder2 Source
		{
			get;
			private set;
		}

		public Order(LogisticsOrder2 order)
		{
			// A null order is rejected before Reset runs, because Reset dereferences Source,
			// Receiver and OldLogistics.
			if (order == null)
				throw new System.ArgumentNullException("data");

			this.Source = order;
			this.Reset();
		}



		public void Reset()
		{
			// TrackingNumber starts from the order's previous logistics record.
			this.OrderNumber = this.Source.Number;
			this.TrackingNumber = this.Source.OldLogistics.TrackingNumber;
		
			this.RecipientName = this.Source.Receiver.Name;
			this.RecipientAddress = this.Source.Receiver.Street;
			this.RecipientAddress1 = this.Source.Receiver.Street1;
			this.RecipientAddress2 = this.Source.Receiver.Street2;
			this.RecipientCity = this.Source.Receiver.City;
			this.RecipientProvince = this.Source.Receiver.Province;
			this.RecipientPostCode = this.Source.Receiver.Postcode;
            // Country may be null; the null-conditional leaves the code null instead of throwing.
            this.RecipientCountryCode = this.Source.Receiver.Country?.Code;
			this.RecipientTelephone = this.Source.Receiver.Tel;
			this.RecipientMobile = this.Source.Receiver.Mobile;
			this.RecipientEmail = this.Source.Receiver.Email;

			// Defaults come from the first entries of the static lists below, so reordering those
			// lists changes the default selection.
			this.ContentIndicator = ContentIndicators.FirstOrDefault();
            this.Incoterm = Incoterms.FirstOrDefault();
            this.Currency = "USD";
            this.WeightUnit = "G";
            this.LengthUnit = "CM";
            // ContainProduct is replaced only when there are products; with none, the existing
            // collection is kept as it is.
            if (this.Source.Products != null && this.Source.Products.Count > 0)
			{
				this.ContainProduct = new System.Collections.ObjectModel.ObservableCollection<OrderProduct>(from p in this.Source.Products select new OrderProduct(p));
			}
			// Totals are zeroed first so a repeated Reset does not add onto earlier sums.
			this.TotalWeight = 0;
			this.TotalValue = 0;
            // Each line adds weight times quantity to TotalWeight and price times quantity to
            // TotalValue. For example, 250 g with quantity 3 adds 750, and price 12.5 with
            // quantity 2 adds 25.
            for (int i= 0; this.Source.Products != null && i <this.Source.Products.Count; i++)
			{
				this.ContainProduct[i] = new OrderProduct(this.Source.Products[i]);
				this.TotalWeight += Convert.ToInt32(ContainProduct[i].ProductWeight * ContainProduct[i].ProductQuantity);
				this.TotalValue += ContainProduct[i].ProductPrice * ContainProduct[i].ProductQuantity;
			}
        }

		#region 对应包裹字段
		private string _orderNumber;//订单号
		public string OrderNumber
		{
			get { return this._orderNumber; }
			set
			{
				// Setters follow this pattern throughout: the event fires only when the new value
				// differs, so assigning an unchanged value from Reset raises nothing.
				if (this._orderNumber != value)
				{
					this._orderNumber = value;
					this.OnPropertyChanged("OrderNumber");
				}
			}
		}

		/// <summary>
		/// Sum of the line weights in grams, matching the default WeightUnit of G.
		/// </summary>
		private int _totalWeight;//重量
		public int TotalWeight
		{
			get { return this._totalWeight; }
			set
			{
				if (this._totalWeight != value)
				{
					this._totalWeight = value;
					this.OnPropertyChanged("TotalWeight");
				}
			}
		}

		/// <summary>
		/// Shared by all orders and read by Reset for the default; the first entry carries a null
		/// code.
		/// </summary>
		public static List<Channel> ContentIndicators = new List<Channel>()
        {
            new Channel(null,"未开通"),
            new Channel("00","普货"),
            new Channel("04","带电")
        };
        private Channel contentIndicator;//物品类型
		public Channel ContentIndicator
		{
			get { return this.contentIndicator; }
			set
			{
				if (this.contentIndicator != value)
				{
					this.contentIndicator = value;
					this.OnPropertyChanged("ContentIndicator");
				}
			}
		}

		/// <summary>
		/// Shared list of payment term choices; Reset picks the first one, DDU.
		/// </summary>
		public static List<Channel> Incoterms = new List<Channel>()
        {
            new Channel("DDU","DDU-平邮,挂号,中英,中澳"),
            new Channel("DDP","DDP-中美，中以"),
        };
        private Channel incoterm;//付款类型
		public Channel Incoterm
		{
			get { return this.incoterm; }
			set
			{
				if (this.incoterm != value)
				{
					this.incoterm = value;
					this.OnPropertyChanged("Incoterm");
				}
			}
        }

		/// <summary>
		/// Sum of price times quantity over all lines, in Currency, which Reset sets to USD.
		/// </summary>
		private double _totalValue;//邮件总金额
		public double TotalValue
		{
			get { return this._totalValue; }
			set
			{
				if (this._totalValue != value)
				{
					this._totalValue = value;
					this.OnPropertyChanged("TotalValue");
				}
			}
        }

		private string _currency;//邮件总金额币种
		public string Currency
		{
			get { return this._currency; }
			set
			{
				if (this._currency != value)
				{
					this._currency = value;
					this.OnPropertyChanged("Currency");
				}
			}
        }

		private string _weightUnit;//重量单位
		public string WeightUnit
		{
			get { return this._weightUnit; }
			set
			{
				if (this._weightUnit != value)
				{
					this._weightUnit = value;
					this.OnPropertyChanged("WeightUnit");
				}
			}
        }

		private string _lengthUnit;//尺寸单位
		public string LengthUnit
		{
			get { return this._lengthUnit; }
			set
			{
				if (this._lengthUnit != value)
				{
					this._lengthUnit = value;
					this.OnPropertyChanged("LengthUnit");
				}
			}
        }

		private string _insuranceValue;//保险金额
		public string InsuranceValue
		{
			get { return this._insuranceValue; }
			set
			{
				if (this._insuranceValue != value)
				{
					this._insuranceValue = value;
					this.OnPropertyChanged("InsuranceValue");
				}
			}
		}

		private string remarks;//备注
		public string Remarks
		{
			get { return this.remarks; }
			set
			{
				if (this.remarks != value)
				{
					this.remarks = value;
					this.OnPropertyChanged("Remarks");
				}
			}
		}

		private string _trackingNumber;//物流单号
		public string TrackingNumber
		{
			get { return this._trackingNumber; }
			set
			{
				if (this._trackingNumber != value)
				{
					this._trackingNumber = value;
					this.OnPropertyChanged("TrackingNumber");
				}
			}
		}

		private Channel _orderChannel;//物流方式
		public Channel OrderChannel
		{
			get { return this._orderChannel; }
			set
			{
				if (this._orderChannel != value)
				{
					this._orderChannel = value;
					this.OnPropertyChanged("OrderChannel");
				}
			}
		}

		/// <summary>
		/// Starts empty, so validation can enumerate it even for an order without products.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<OrderProduct> _containProduct = new System.Collections.ObjectModel.ObservableCollection<OrderProduct>();//物品集合
		public System.Collections.ObjectModel.ObservableCollection<OrderProduct> ContainProduct
		{
			get { return this._containProduct; }
			set
			{
				if (this._containProduct != value)
				{
					this._containProduct = value;
					this.OnPropertyChanged("ContainProduct");
				}
			}
		}
		#endregion

        #region // 收件人信息
		private string _recipientAddress;//收件地址
		public string RecipientAddress
		{
			get { return this._recipientAddress; }
			set
			{
				if (this._recipientAddress != value)
				{
					this._recipientAddress = value;
					this.OnPropertyChanged("RecipientAddress");
				}
			}
		}

		private string _recipientName;//收件人姓名
		public string RecipientName
		{
			get { return this._recipientName; }
			set
			{
				if (this._recipientName != value)
				{
					this._recipientName = value;
					this.OnPropertyChanged("RecipientName");
				}
			}
		}

		private string _recipientAddress1;//收件人街道二
		public string RecipientAddress1
		{
			get { return this._recipientAddress1; }
			set
			{
				if (this._recipientAddress1 != value)
				{
					this._recipientAddress1 = value;
					this.OnPropertyChanged("RecipientAddress1");
				}
			}
		}

		private string _recipientAddress2;//收件人街道二
		public string RecipientAddress2
		{
			get { return this._recipientAddress2; }
			set
			{
				if (this._recipientAddress2 != value)
				{
					this._recipientAddress2 = value;
					this.OnPropertyChanged("RecipientAddress2");
				}
			}
		}

		private string _recipientCity;//收件人城市
		public string RecipientCity
		{
			get { return this._recipientCity; }
			set
			{
				if (this._recipientCity != value)
				{
					this._recipientCity = value;
					this.OnPropertyChanged("RecipientCity");
				}
			}
		}

		private string _recipientProvince;//收件人州/省
		public string RecipientProvince
		{
			get { return this._recipientProvince; }
			set
			{
				if (this._recipientProvince != value)
				{
					this._recipientProvince = value;
					this.OnPropertyChanged("RecipientProvince");
				}
			}
		}

		private string _recipientPostCode;//收件人邮编
		public string RecipientPostCode
		{
			get { return this._recipientPostCode; }
			set
			{
				if (this._recipientPostCode != value)
				{
					this._recipientPostCode = value;
					this.OnPropertyChanged("RecipientPostCode");
				}
			}
		}

		private string _recipientCountryCode;//收件人国家英文
		public string RecipientCountryCode
		{
			get { return this._recipientCountryCode; }
			set
			{
				if (this._recipientCountryCode != value)
				{
					this._recipientCountryCode = value;
					this.OnPropertyChanged("RecipientCountryCode");
				}
			}
		}

		private string _recipientTelephone;//收件人电话
		public string RecipientTelephone
		{
			get { return this._recipientTelephone; }
			set
			{
				if (this._recipientTelephone != value)
				{
					this._recipientTelephone = value;
					this.OnPropertyChanged("RecipientTelephone");
				}
			}
		}

		private string _recipientMobile;//收件人手机
		public string RecipientMobile
		{
			get { return this._recipientMobile; }
			set
			{
				if (this._recipientMobile != value)
				{
					this._recipientMobile = value;
					this.OnPropertyChanged("RecipientMobile");
				}
			}
		}

		private string _recipientEmail;//收件人邮箱
		public string RecipientEmail
		{
			get { return this._recipientEmail; }
			set
			{
				if (this._recipientEmail != value)
				{
					this._recipientEmail = value;
					this.OnPropertyChanged("RecipientEmail");
				}
			}
		}

		private string _recipientCompany;//收件人公司
		public string RecipientCompany
		{
			get { return this._recipientCompany; }
			set
			{
				if (this._recipientCompany != value)
				{
					this._recipientCompany = value;
					this.OnPropertyChanged("RecipientCompany");
				}
			}
		}

		private string _recipientHouseNo;//收件人门牌号
		public string RecipientHouseNo
		{
			get { return this._recipientHouseNo; }
			set
			{
				if (this._recipientHouseNo != value)
				{
					this._recipientHouseNo = value;
					this.OnPropertyChanged("RecipientHouseNo");
				}
			}
		}
		#endregion

		private string _errorMessage;//错误消息
		public string ErrorMessage
		{
			get { return this._errorMessage; }
			set
			{
				if (this._errorMessage != value)
				{
					this._errorMessage = value;
					// HasErrorMessage is computed from ErrorMessage, so its change is announced
					// here as well.
					this.OnPropertyChanged("ErrorMessage");
					this.OnPropertyChanged("HasErrorMessage");
				}
			}
		}

		public bool HasErrorMessage => !string.IsNullOrWhiteSpace(this.ErrorMessage);//错误消息是否存在

		private bool _isSubmitted;//是否同步到物流系统
		public bool IsSubmitted
		{
			get { return this._isSubmitted; }
			set
			{
				if (this._isSubmitted != value)
				{
					this._isSubmitted = value;
					this.OnPropertyChanged("IsSubmitted");
				}
			}
		}

		#region // IDataErrorInfo
		public string Error
		{
			get
			{
				// Collects the messages for three names through the indexer and joins the
				// non-blank ones with a newline. Names without a case yield an empty string and
				// drop out.
				string[] strs = { this["OrderChannel"], this["Remark"], this["ContainProduct"] };
				return string.Join(Environment.NewLine, strs.Where((e) => !string.IsNullOrWhiteSpace(e)));
			}
		}

		public string this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "OrderChannel":
						// An order without a selected channel is invalid. Reset never assigns one,
						// so it must be chosen after construction.
						if (this.OrderChannel == null)
							return "物流方式不能为空";
						break;
					case "ContainProduct":
						// Each product's Error is joined with CRLF. When all are empty, the result
						// holds only separators: two valid products give "\r\n", which counts as
						// whitespace and so is no error.
						if (!string.IsNullOrWhiteSpace(string.Join("\r\n", this.ContainProduct.Select((o) => o.Error))))
							return string.Join("\r\n", this.ContainProduct.Select((o) => o.Error));
						break;
				}

				// Every other column name, and every check that passes, yields an empty string
				// rather than null.
				return string.Empty;
			}
		}
		#endregion
	}
}
