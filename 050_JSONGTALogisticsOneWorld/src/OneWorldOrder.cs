/*
 * Editable, bindable copy of one order prepared for OneWorld submission. The constructor stores
 * the source order and calls Reset, which copies receiver, product and tax data into properties.
 * Setters raise PropertyChanged only when a value actually changes. IDataErrorInfo checks the
 * receiver name, the channel and the warehouse for the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;


namespace JSON.GTA.Logistics.OneWorld
{
	public class OneWorldOrder : INotifyPropertyChanged, IDataErrorInfo
	{
		/// <summary>
		/// Keeps subscribed handlers out of serialization of the order.
		/// </summary>
		[NonSerialized]
		private PropertyChangedEventHandler _propertyChanged;

		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				_propertyChanged += value;
			}
			remove
			{
				_propertyChanged -= value;
			}
		}

		#region 工具方法
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Without subscribers the notification is skipped.
			if (null != _propertyChanged)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Set only in the constructor; Reset reads from it every time, so calling Reset again
		/// discards edits.
		/// </summary>
		public LogisticsOrder2 Source { get; private set; }

		public OneWorldOrder(LogisticsOrder2 data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			Source = data;
			// Runs Reset so every copied property starts from the source order.
			Reset();

		}
		#endregion
		/// <summary>
		/// 重置数据
		/// </summary>
		public void Reset()
		{

			// Fields not assigned here (Eori, VatNo, Warehouse, Channel, Company, Email,
			// Recipient_phone, ErrorMessage, IsSubmitted) keep their current values across a
			// Reset.
			RefNo = Source.Number;

			Recipient_province = Source.Receiver.Province;
			// A blank province falls back to the city, e.g. province "" and city "Berlin" gives
			// "Berlin".
			if (string.IsNullOrWhiteSpace(Recipient_province))
				Recipient_province = Source.Receiver.City;
			ShippName = Source.Receiver.Name;
			Recipient_city = Source.Receiver.City;
			Recipient_address1 = Source.Receiver.Street1;
			Recipient_address2 = Source.Receiver.Street2;
			Recipient_postcode = Source.Receiver.Postcode;
			// Non-blank tel and mobile are joined with "/": "123" and "456" give "123/456", only
			// mobile "456" gives "456", and both blank give an empty string.
			Tel = string.Join("/", new[] { Source.Receiver.Tel, Source.Receiver.Mobile }.Where(t => !string.IsNullOrWhiteSpace(t)));
			Remark = Source.Remark;
			TrackNo = Source.OldLogistics.TrackingNumber;
			Country = Source.Receiver.Country;
			// Defaults to the first BatteryTypes entry, the "NOBattery" value.
			BatteryType = BatteryTypes.FirstOrDefault();
			List<OrderProduct> orderProducts = new();
			foreach (var item in Source.Products)
			{
				orderProducts.Add(new OrderProduct(item));
			}
			// Replaces the whole collection, wrapping one OrderProduct per source product, so
			// bindings get a single OrderProducts change.
			OrderProducts = new(orderProducts);

			// Default tax type is "IOSS"; only the 普通欧盟订单 case below switches it to "VatNo".
			TaxType = TaxTypes.FirstOrDefault(o => o == "IOSS");
			// The shop's stored tax number is fetched once before the switch and used by both 第三种
			// cases.
			var iossNum = SettingBLL.CreateInstance().GetTax(Source.CurrentShop.ShopId);
			// 第二种 takes the order's own IossNum and 普通欧盟订单 takes DutyCpf; other values leave IOSS
			// as it was before Reset.
			switch (Source.AlreadyTaxedType)
			{
				case EUOrderType.第二种:
					IOSS = Source.IossNum;
					break;
				case EUOrderType.第三种:
					IOSS = iossNum;
					break;
				case EUOrderType.第三种L:
					IOSS = iossNum;
					break;
				case EUOrderType.普通欧盟订单:
					IOSS = Source.DutyCpf;
					TaxType = TaxTypes.FirstOrDefault(o => o == "VatNo");
					break;
				default:
					break;
			}
		}
		#region 属性

		public string Eori
		{
			get
			{
				return _eori;
			}
			set
			{
				// Same pattern as every property here: assignment raises a notification only when
				// the string value differs.
				if (_eori != value)
				{
					_eori = value;
					OnPropertyChanged("Eori");
				}
			}
		}
		private string _eori;
		/// <summary>
		/// FedEx、UPS运单税号
		/// </summary>

		public string VatNo
		{
			get
			{
				return _vatNo;
			}
			set
			{
				if (_vatNo != value)
				{
					_vatNo = value;
					OnPropertyChanged("VatNo");
				}
			}
		}
		private string _vatNo;
		/// <summary>
		/// 欧盟增值税号
		/// </summary>
		/// 
		public string IOSS
		{
			get
			{
				return _iOSS;
			}
			set
			{
				if (_iOSS != value)
				{
					_iOSS = value;
					OnPropertyChanged("IOSS");
				}
			}
		}
		private string _iOSS;
		/// <summary>
		/// 欧盟税号类型，如：VatNo，IOSS
		/// </summary>

		public string TaxType
		{
			get
			{
				return _taxType;
			}
			set
			{
				if (_taxType != value)
				{
					_taxType = value;
					OnPropertyChanged("TaxType");
				}
			}
		}
		private string _taxType;

		/// <summary>
		/// Static and shared by all instances; Reset finds its defaults here by exact string match.
		/// </summary>
		public static List<string> TaxTypes = new List<string>()
		{
			"VatNo",
			"IOSS"
		};

		/// <summary>
		/// 原始运单号
		/// </summary>

		public string TrackNo
		{
			get
			{
				return _trackNo;
			}
			set
			{
				if (_trackNo != value)
				{
					_trackNo = value;
					OnPropertyChanged("TrackNo");
				}
			}
		}
		private string _trackNo;
		/// <summary>
		/// 货物数量
		/// </summary>
		/// 
		public ObservableCollection<OrderProduct> OrderProducts
		{
			get
			{
				return _orderProducts;
			}
			set
			{
				if (_orderProducts != value)
				{
					_orderProducts = value;
					OnPropertyChanged("OrderProducts");
				}
			}
		}
		private ObservableCollection<OrderProduct> _orderProducts;
		/// <summary>
		/// 仓库
		/// </summary>
		/// 
		public MyTypes Warehouse
		{
			get
			{
				return _warehouse;
			}
			set
			{
				if (_warehouse != value)
				{
					_warehouse = value;
					OnPropertyChanged("Warehouse");
				}
			}
		}
		private MyTypes _warehouse;
		/// <summary>
		/// 参考号
		/// </summary>

		public string RefNo
		{
			get
			{
				return _refNo;
			}
			set
			{
				if (_refNo != value)
				{
					_refNo = value;
					OnPropertyChanged("RefNo");
				}
			}
		}
		private string _refNo;
		/// <summary>
		/// 渠道
		/// </summary>

		public MyTypes Channel
		{
			get
			{
				return otype;
			}
			set
			{
				if (otype != value)
				{
					otype = value;
					OnPropertyChanged("Channel");
				}
			}
		}
		private MyTypes otype;
		/// <summary>
		/// 收货人国家简码
		/// </summary>

		public Country2 Country
		{
			get
			{
				return _country;
			}
			set
			{
				if (_country != value)
				{
					_country = value;
					OnPropertyChanged("Country");
				}
			}
		}
		private Country2 _country;
		/// <summary>
		/// 收货人省份
		/// </summary>

		public string Recipient_province
		{
			get
			{
				return recipient_province;
			}
			set
			{
				if (recipient_province != value)
				{
					recipient_province = value;
					OnPropertyChanged("Recipient_province");
				}
			}
		}
		private string recipient_province;
		/// <summary>
		/// 城市
		/// </summary>

		public string Recipient_city
		{
			get
			{
				return recipient_city;
			}
			set
			{
				if (recipient_city != value)
				{
					recipient_city = value;
					OnPropertyChanged("Recipient_city");
				}
			}
		}
		private string recipient_city;
		/// <summary>
		/// 收货人公司
		/// </summary>

		public string Company
		{
			get
			{
				return _company;
			}
			set
			{
				if (_company != value)
				{
					_company = value;
					OnPropertyChanged("Company");
				}
			}
		}
		private string _company;

		public string ShippName
		{
			get
			{
				return _shippName;
			}
			set
			{
				if (_shippName != value)
				{
					_shippName = value;
					OnPropertyChanged("ShippName");
				}
			}
		}
		private string _shippName;
		/// <summary>
		/// 邮箱
		/// </summary>

		public string Email
		{
			get
			{
				return _email;
			}
			set
			{
				if (_email != value)
				{
					_email = value;
					OnPropertyChanged("Email");
				}
			}
		}
		private string _email;
		/// <summary>
		/// 地址1
		/// </summary>

		public string Recipient_address1
		{
			get
			{
				return recipient_address1;
			}
			set
			{
				if (recipient_address1 != value)
				{
					recipient_address1 = value;
					OnPropertyChanged("Recipient_address1");
				}
			}
		}
		private string recipient_address1;
		/// <summary>
		/// 地址2
		/// </summary>

		public string Recipient_address2
		{
			get
			{
				return recipient_address2;
			}
			set
			{
				if (recipient_address2 != value)
				{
					recipient_address2 = value;
					OnPropertyChanged("Recipient_address2");
				}
			}
		}
		private string recipient_address2;
		/// <summary>
		/// 邮编
		/// </summary>

		public string Recipient_postcode
		{
			get
			{
				return recipient_postcode;
			}
			set
			{
				if (recipient_postcode != value)
				{
					recipient_postcode = value;
					OnPropertyChanged("Recipient_postcode");
				}
			}
		}
		private string recipient_postcode;
		/// <summary>
		/// 号码（取电话号码Tel和手机号码Mobile）
		/// </summary>

		public string Tel
		{
			get
			{
				return tel;
			}
			set
			{
				if (tel != value)
				{
					tel = value;
					OnPropertyChanged("Tel");
				}
			}
		}
		private string tel;

		public string Recipient_phone
		{
			get
			{
				return recipient_phone;
			}
			set
			{
				if (recipient_phone != value)
				{
					recipient_phone = value;
					OnPropertyChanged("Recipient_phone");
				}
			}
		}
		private string recipient_phone;
		/// <summary>
		/// 备注信息
		/// </summary>

		public string Remark
		{
			get
			{
				return _remark;
			}
			set
			{
				if (_remark != value)
				{
					_remark = value;
					OnPropertyChanged("Remark");
				}
			}
		}
		private string _remark;
		/// <summary>
		/// 电池类型
		/// </summary>

		public MyTypes BatteryType
		{
			get
			{
				return _batteryType;
			}
			set
			{
				if (_batteryType != value)
				{
					_batteryType = value;
					OnPropertyChanged("BatteryType");
				}
			}
		}
		private MyTypes _batteryType;
		/// <summary>
		/// Shared by all instances; entry order matters because Reset takes the first one as the
		/// default.
		/// </summary>
		public static List<MyTypes> BatteryTypes = new List<MyTypes>()
		{
			new MyTypes(){ Name= "不带电",Value="NOBattery"},
			new MyTypes(){ Name= "带电",Value="WithBattery"},
			new MyTypes(){ Name= "纯电池",Value="Battery"},
		};

		/// <summary>
		/// 错误消息
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return _errorMessage;
			}
			set
			{
				if (_errorMessage != value)
				{
					_errorMessage = value;
					OnPropertyChanged("ErrorMessage");
					// HasErrorMessage is derived from ErrorMessage, so both notifications are
					// raised together.
					OnPropertyChanged("HasErrorMessage");
				}
			}
		}

		private string _errorMessage;

		public bool HasErrorMessage
		{
			get { return !string.IsNullOrWhiteSpace(ErrorMessage); }
		}

		public bool IsSubmitted
		{
			get { return _isSubmitted; }
			set
			{
				if (this._isSubmitted != value)
				{
					this._isSubmitted = value;
					OnPropertyChanged("IsSubmitted");
				}
			}
		}
		private bool _isSubmitted;

		#endregion

		#region  数据校验
		public string Error
		{
			get
			{
				// Joins the non-empty messages of the three checks with newlines, giving an empty
				// string when all pass.
				return string.Join(Environment.NewLine, new[] {
					this["ShippName"],
					this["Channel"],
					this["Warehouser_code"],
				}.Where(e => !string.IsNullOrWhiteSpace(e)));
			}
		}

		/// <summary>
		/// Returns a message only for the three keys below; any other key, or a passing check,
		/// yields an empty string.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "ShippName":
						if (string.IsNullOrWhiteSpace(ShippName))
							return "收件人名字不能为空";
						break;
					case "Warehouser_code":
						// The "Warehouser_code" key checks the Warehouse backing field, which
						// fails when it is null or its Value is blank.
						if (_warehouse == null || string.IsNullOrWhiteSpace(_warehouse.Value))
							return "仓库不能为空";
						break;
					case "Channel":
						// Channel is checked only for null, not for a blank value.
						if (Channel == null)
							return "物流渠道不能为空";
						break;
				}
				return string.Empty;

			}
		}
		#endregion
	}




}
