/*
 * Holds editable, bindable copies of an outgoing order and its products for an order-entry form.
 * Order is built from a LogisticsOrder2, copies its number, tracking number, receiver, remark and
 * duty id through Reset, and wraps each source product in an OrderProduct. Every property setter
 * raises PropertyChanged only when the value actually changes. Order validates through
 * IDataErrorInfo, so a bound form can flag a missing channel or a piece count below one;
 * OrderProduct performs no validation.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using JSON.GTA.BLL;
using System.Windows;

namespace JSON.GTA.Logistics.ImlYc
{
	/// <summary>
	/// Setters change only this wrapper's own fields; Source itself is never written to here.
	/// </summary>
	public class Order : INotifyPropertyChanged, IDataErrorInfo
	{
		#region DataErrorInfo.

		/// <summary>
		/// Combines the two checked fields, e.g. OrderPieces 0 and no channel give both messages on
		/// separate lines, while two valid fields give an empty string.
		/// </summary>
		public string Error
		{
			get
			{
				string[] strs =
				{
					this["OrderPieces"],
					this["OrderChannel"],
				};

				return string.Join(Environment.NewLine, strs.Where(e => !string.IsNullOrWhiteSpace(e)));
			}
		}

		/// <summary>
		/// Only OrderPieces and OrderChannel are checked; any other name, including unknown ones,
		/// yields an empty string, which bindings treat as valid.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "OrderPieces":
						// A freshly built Order has OrderPieces 0 because Reset never sets it, so
						// it fails here until a value of 1 or more is entered.
						if (this.OrderPieces < 1)
						{
							return "外包装件数须大于零";
						}
						break;

					case "OrderChannel":
						// Reset never sets a channel either, so a new Order also fails this check
						// until one is chosen.
						if (this.OrderChannel == null)
						{
							return "物流方式不能为空";
						}
						break;
				}

				return string.Empty;
			}
		}

		#endregion

		#region INotifyPropertyChanged.

		/// <summary>
		/// The explicit add/remove accessors let NonSerialized sit on an ordinary field, so
		/// serializers that honour it skip the subscriber list.
		/// </summary>
		[NonSerialized]
		private PropertyChangedEventHandler _propertyChanged;

		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

		/// <summary>
		/// Does nothing when there are no subscribers; each setter passes its own property name as
		/// a string, and bindings only react when that string matches the bound path.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		public LogisticsOrder2 Source { get; private set; }

		/// <summary>
		/// Reset runs at once, so a new Order starts with Source's values. OrderChannel,
		/// OrderPieces, Insurance, RecipientCompany, RecipientHouseNo, every shipper field,
		/// ErrorMessage and IsSubmitted start at their defaults.
		/// </summary>
		public Order(LogisticsOrder2 order)
		{
			if (order == null)
			{
				throw new ArgumentNullException("data");
			}

			this.Source = order;
			this.Reset();
		}

		/// <summary>
		/// Copies back from Source and drops edits to these fields; shipper, channel, pieces and
		/// the other fields keep their values. Receiver and OldLogistics must not be null; with no
		/// Country the country code stays null.
		/// </summary>
		public void Reset()
		{
			this.OrderNumber = Source.Number;
			this.TrackingNumber = Source.OldLogistics.TrackingNumber;
			this.RecipientName = Source.Receiver.Name;
			this.RecipientAddress1 = Source.Receiver.Street1;
			this.RecipientAddress2 = Source.Receiver.Street2;
			this.RecipientCity = Source.Receiver.City;
			this.RecipientProvince = Source.Receiver.Province;
			this.RecipientPostCode = Source.Receiver.Postcode;
			this.RecipientCountryCode = Source.Receiver.Country == null ? null : Source.Receiver.Country.Code;
			this.RecipientTelephone = Source.Receiver.Tel;
			this.RecipientMobile = Source.Receiver.Mobile;
			this.RecipientEmail = Source.Receiver.Email;
            this.Remark = Source.Remark;
			this.Taxno = Source.DutyCpf;

			// With no products the previous ContainProduct is kept, which right after construction
			// means null.
			if (Source.Products != null && Source.Products.Count > 0)
			{
                // A new collection is built on each call, so views bound to the old one get a
                // ContainProduct change notice rather than item events.
                this.ContainProduct = new ObservableCollection<OrderProduct>(Source.Products.Select(p => new OrderProduct(p)).ToArray());
			}
		}

		private string _orderNumber;
		public string OrderNumber
		{
			get
			{
				return this._orderNumber; 
			}
			set
			{
				// String != compares by value, so assigning an equal string raises no event.
				if (this._orderNumber != value)
				{
					this._orderNumber = value;
					OnPropertyChanged("OrderNumber");
				}
			}
		}

		private string _trackingNumber;
		public string TrackingNumber
		{
			get
			{
				return this._trackingNumber; 
			}
			set
			{
				if (this._trackingNumber != value)
				{
					this._trackingNumber = value;
					OnPropertyChanged("TrackingNumber");
				}
			}
		}

        private Channel _orderChannel;
		public Channel OrderChannel
		{
			get
			{
				return this._orderChannel; 
			}
			set
			{
				// This uses Channel's != operator, which compares references unless Channel
				// overloads it.
				if (this._orderChannel != value)
				{
					this._orderChannel = value;
					OnPropertyChanged("OrderChannel");
				}
			}
		}

        /// <summary>
        /// Only replacing the whole collection raises this notice; item additions and removals are
        /// announced by the collection itself.
        /// </summary>
        private ObservableCollection<OrderProduct> _containProduct;
		public ObservableCollection<OrderProduct> ContainProduct
		{
			get
			{
				return this._containProduct; 
			}
			set
			{
				if (this._containProduct != value)
				{
					this._containProduct = value;
					OnPropertyChanged("ContainProduct");
				}
			}
		}

		private string _remark;
		public string Remark
		{
			get
			{
				return this._remark; 
			}
			set
			{
				if (this._remark != value)
				{
					this._remark = value;
					OnPropertyChanged("Remark");
				}
			}
		}

		/// <summary>
		/// Insurance is never copied from Source, so it starts null.
		/// </summary>
		private string _insurance;
		public string Insurance
		{
			get
			{
                return this._insurance; 
			}
			set
			{
				if (this._insurance != value)
				{
                    this._insurance = value;
                    OnPropertyChanged("Insurance");
				}
			}
		}

		private string _recipientName;
		public string RecipientName
		{
			get
			{
				return this._recipientName;
			}
			set
			{
				if (this._recipientName != value)
				{
					this._recipientName = value;
					OnPropertyChanged("RecipientName");
				}
			}
		}

		private string _recipientAddress1;
		public string RecipientAddress1
		{
			get
			{
				return this._recipientAddress1; 
			}
			set
			{
				if (this._recipientAddress1 != value)
				{
					this._recipientAddress1 = value;
					OnPropertyChanged("RecipientAddress1");
				}
			}
		}

		private string _recipientAddress2;
		public string RecipientAddress2
		{
			get
			{
				return this._recipientAddress2; 
			}
			set
			{
				if (this._recipientAddress2 != value)
				{
					this._recipientAddress2 = value;
					OnPropertyChanged("RecipientAddress2");
				}
			}
		}

		private string _recipientCity;
		public string RecipientCity
		{
			get
			{
				return this._recipientCity;
			}
			set
			{
				if (this._recipientCity != value)
				{
					this._recipientCity = value;
					OnPropertyChanged("RecipientCity");
				}
			}
		}

		private string _recipientProvince;
		public string RecipientProvince
		{
			get
			{
				return this._recipientProvince; 
			}
			set
			{
				if (this._recipientProvince != value)
				{
					this._recipientProvince = value;
					OnPropertyChanged("RecipientProvince");
				}
			}
		}

		private string _recipientPostCode;
		public string RecipientPostCode
		{
			get
			{
				return this._recipientPostCode; 
			}
			set
			{
				if (this._recipientPostCode != value)
				{
					this._recipientPostCode = value;
					OnPropertyChanged("RecipientPostCode");
				}
			}
		}

		private string _recipientCountryCode;
		public string RecipientCountryCode
		{
			get
			{
				return this._recipientCountryCode; 
			}
			set
			{
				if (this._recipientCountryCode != value)
				{
					this._recipientCountryCode = value;
					OnPropertyChanged("RecipientCountryCode");
				}
			}
		}

		private string _recipientTelephone;
		public string RecipientTelephone
		{
			get
			{
				return this._recipientTelephone; 
			}
			set
			{
				if (this._recipientTelephone != value)
				{
					this._recipientTelephone = value;
					OnPropertyChanged("RecipientTelephone");
				}
			}
		}

		private string _recipientMobile;
		public string RecipientMobile
		{
			get
			{
				return this._recipientMobile; 
			}
			set
			{
				if (this._recipientMobile != value)
				{
					this._recipientMobile = value;
					OnPropertyChanged("RecipientMobile");
				}
			}
		}

		private string _recipientEmail;
		public string RecipientEmail
		{
			get
			{
				return this._recipientEmail; 
			}
			set
			{
				if (this._recipientEmail != value)
				{
					this._recipientEmail = value;
					OnPropertyChanged("RecipientEmail");
				}
			}
		}

		/// <summary>
		/// RecipientCompany and RecipientHouseNo have no Source counterpart in Reset and start
		/// null.
		/// </summary>
		private string _recipientCompany;
		public string RecipientCompany
		{
			get
			{
				return this._recipientCompany; 
			}
			set
			{
				if (this._recipientCompany != value)
				{
					this._recipientCompany = value;
					OnPropertyChanged("RecipientCompany");
				}
			}
		}

		private string _recipientHouseNo;
		public string RecipientHouseNo
		{
			get
			{
				return this._recipientHouseNo;
			}
			set
			{
				if (this._recipientHouseNo != value)
				{
					this._recipientHouseNo = value;
					OnPropertyChanged("RecipientHouseNo");
				}
			}
		}

        /// <summary>
        /// The shipper properties are named with the Shippert prefix, and each setter raises that
        /// exact spelling, so bindings and any rename must use the same string or updates are
        /// missed. All shipper values start null, since neither the constructor nor Reset assigns
        /// them.
        /// </summary>
        private string _shipperName;
		public string ShippertName
		{
			get
			{
				return this._shipperName; 
			}
			set
			{
				if (this._shipperName != value)
				{
					this._shipperName = value;
					OnPropertyChanged("ShippertName");
				}
			}
		}

		private string _shipperCompany;
		public string ShippertCompany
		{
			get
			{
				return this._shipperCompany; 
			}
			set
			{
				if (this._shipperCompany != value)
				{
					this._shipperCompany = value;
					OnPropertyChanged("ShippertCompany");
				}
			}
		}

		private string _shipperHouseNo;
		public string ShippertHouseNo
		{
			get
			{
				return this._shipperHouseNo; 
			}
			set
			{
				if (this._shipperHouseNo != value)
				{
					this._shipperHouseNo = value;
					OnPropertyChanged("ShippertHouseNo");
				}
			}
		}

		private string _shipperAddress1;
		public string ShippertAddress1
		{
			get
			{
				return this._shipperAddress1; 
			}
			set
			{
				if (this._shipperAddress1 != value)
				{
					this._shipperAddress1 = value;
					OnPropertyChanged("ShippertAddress1");
				}
			}
		}

		private string _shipperAddress2;
		public string ShippertAddress2
		{
			get
			{
				return this._shipperAddress2; 
			}
			set
			{
				if (this._shipperAddress2 != value)
				{
					this._shipperAddress2 = value;
					OnPropertyChanged("ShippertAddress2");
				}
			}
		}

		private string _shipperCity;
		public string ShippertCity
		{
			get
			{
				return this._shipperCity;
			}
			set
			{
				if (this._shipperCity != value)
				{
					this._shipperCity = value;
					OnPropertyChanged("ShippertCity");
				}
			}
		}

		private string _shipperProvince;
		public string ShippertProvince
		{
			get
			{
				return this._shipperProvince; 
			}
			set
			{
				if (this._shipperProvince != value)
				{
					this._shipperProvince = value;
					OnPropertyChanged("ShippertProvince");
				}
			}
		}

		private string _shipperPostCode;
		public string ShippertPostCode
		{
			get
			{
				return this._shipperPostCode; 
			}
			set
			{
				if (this._shipperPostCode != value)
				{
					this._shipperPostCode = value;
					OnPropertyChanged("ShippertPostCode");
				}
			}
		}

		private string _shipperCountryCode;
		public string ShippertCountryCode
		{
			get
			{
				return this._shipperCountryCode; 
			}
			set
			{
				if (this._shipperCountryCode != value)
				{
					this._shipperCountryCode = value;
					OnPropertyChanged("ShippertCountryCode");
				}
			}
		}

		private string _shipperTelephone;
		public string ShippertTelephone
		{
			get
			{
				return this._shipperTelephone; 
			}
			set
			{
				if (this._shipperTelephone != value)
				{
					this._shipperTelephone = value;
					OnPropertyChanged("ShippertTelephone");
				}
			}
		}

		private string _shipperMobile;
		public string ShippertMobile
		{
			get
			{
				return this._shipperMobile; 
			}
			set
			{
				if (this._shipperMobile != value)
				{
					this._shipperMobile = value;
					OnPropertyChanged("ShippertMobile");
				}
			}
		}

		private string _shipperEmail;
		public string ShippertEmail
		{
			get
			{
				return this._shipperEmail; 
			}
			set
			{
				if (this._shipperEmail != value)
				{
					this._shipperEmail = value;
					OnPropertyChanged("ShippertEmail");
				}
			}
		}

		/// <summary>
		/// Defaults to 0, which the indexer rejects; any value below 1, negatives included, is
		/// reported as invalid.
		/// </summary>
		private int _orderPieces;
		public int OrderPieces
		{
			get
			{
				return this._orderPieces; 
			}
			set
			{
				if (this._orderPieces != value)
				{
					this._orderPieces = value;
					OnPropertyChanged("OrderPieces");
				}
			}
		}

		/// <summary>
		/// Reset fills this from Source.DutyCpf.
		/// </summary>
		private string _taxno;
		public string Taxno
		{
			get
			{
				return this._taxno; 
			}
			set
			{
				if (this._taxno != value)
				{
					this._taxno = value;
					OnPropertyChanged("Taxno");
				}
			}
		}

		private string _errorMessage;
		public string ErrorMessage
		{
			get
			{
				return this._errorMessage; 
			}
			set
			{
				if (this._errorMessage != value)
				{
					this._errorMessage = value;
					// Both notices go out because HasErrorMessage is derived from this field and
					// has no setter; e.g. null to "  " raises both even though HasErrorMessage
					// stays false.
					OnPropertyChanged("ErrorMessage");
					OnPropertyChanged("HasErrorMessage");
				}
			}
		}

		public bool HasErrorMessage
		{
			// A whitespace-only message counts as no error.
			get { return !string.IsNullOrWhiteSpace(this.ErrorMessage); }
		}

		/// <summary>
		/// Nothing in this file sets it, so it stays false until outside code changes it.
		/// </summary>
		private bool _isSubmitted;
		public bool IsSubmitted
		{
			get
			{
				return this._isSubmitted; 
			}
			set
			{
				if(this._isSubmitted != value)
				{
					this._isSubmitted = value;
					OnPropertyChanged("IsSubmitted");
				}
			}
		}
	}

	/// <summary>
	/// Always reports no errors, so bound product fields are never flagged, whatever they hold.
	/// </summary>
	public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
	{
		#region DataErrorInfo.

		public string Error
		{
			get { return string.Empty; }
		}

		public string this[string columnName]
		{
			get { return string.Empty; }
		}

		#endregion

		#region INotifyPropertyChanged.

		[NonSerialized]
		private PropertyChangedEventHandler _propertyChanged;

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

		#endregion

        /// <summary>
        /// ProductHsCode and AllocationRemark are not filled here and start null.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product)
		{
			this.ProductNameCn = product.TradeNameCn;
			this.ProductNameEn = product.TradeNameEn;
			this.MerchantCode = product.SkuCode;
            this.ProuctUrl = product.ProductUrl;
            this.ProductQuantity = product.Quantity;

            // Weight and price are copied only when positive; zero or negative declared values
            // leave 0, e.g. DeclareValue 12.5 gives ProductPrice 12.5 but -3 gives 0.
            if (product.DeclareWeight > 0)
            {
                this.ProductWeight = (double)product.DeclareWeight;
            }

			if (product.DeclareValue > 0)
			{
				this.ProductPrice = (double)product.DeclareValue;
			}
		}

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

		private double _productPrice;
		public double ProductPrice
		{
			get
			{
				return this._productPrice; 
			}
			set
			{
				// Exact double comparison, so a recomputed value that differs only by rounding
				// still raises a change.
				if (this._productPrice != value)
				{
					this._productPrice = value;
					OnPropertyChanged("ProductPrice");
				}
			}
		}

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

		private double _productWeight;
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

		private string _productHsCode;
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

		private string _productUrl;
		/// <summary>
		/// The setter raises the property's own spelling, ProuctUrl, and bindings must use that
		/// same name.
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
					OnPropertyChanged("ProuctUrl");
				}
			}
		}

		private string _allocationRemark;
		public string AllocationRemark
		{
			get
			{
				return this._allocationRemark; 
			}
			set
			{
				if(this._allocationRemark != value)
				{
					this._allocationRemark = value; 
					OnPropertyChanged("AllocationRemark");
				}
			}
		}
	}
}
