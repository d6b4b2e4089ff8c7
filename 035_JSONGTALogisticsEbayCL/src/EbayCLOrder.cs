/*
 * Serves as the bindable form model for one eBay order. It wraps a LogisticsOrder2 held in Source.
 * The constructor copies the source products into OrderProduct items, optionally merging those
 * with the same name, and then calls Reset to fill shipping, receiver and dimension fields from
 * Source plus defaults. Most properties raise PropertyChanged only when the value actually
 * changes; a few are plain auto-properties that never notify. IDataErrorInfo supplies validation
 * for WPF bindings, and only Contact is checked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using System.Text.RegularExpressions;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity.Warehouse;

namespace JSON.GTA.Logistics.EbayCL
{
    public class EbayCLOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// NonSerialized can only be applied to a field, which is why the event uses this explicit
        /// delegate with custom add/remove accessors. That keeps subscribers out of serialized
        /// state.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Static and mutable, so every EbayCLOrder instance shares this one two-entry list, with
        /// Values "0" and "1".
        /// </summary>
        public static List<MyTypes> MyTypes = new List<MyTypes>()
        {
            new MyTypes()
            {
                Name = "以运单号填充运单号",
                Value = "0"
            },
            new MyTypes()
            {
                Name = "以处理号填充运单号",
                Value = "1"
            }
        };
        /// <summary>
        /// Overwrites the fields below from Source, discarding any edits made in the form. Source,
        /// Source.Receiver and Source.OldLogistics must be non-null, or this throws
        /// NullReferenceException.
        /// </summary>
        public void Reset()
        {
            this.Submit = true;
            this.PickupType = 0;
            this.RefNo = this.Source.Number;
            this.IsTracking = true;
            this.Weight = this.Source.DeclareWeight;
            if (!string.IsNullOrWhiteSpace(this.Source.OldLogistics.TrackingNumber) && !new Regex("[\u4E00-\u9FA5]").IsMatch(this.Source.OldLogistics.TrackingNumber))
            {
                this.TrackCode = this.Source.OldLogistics.TrackingNumber;
            }
            this.Remark = this.Source.Remark;
            // This is the string "true", not a bool, and it is not re-set anywhere else in the
            // shown code.
            this.CheckRepeatRefNo = "true";
            // The package dimensions default to 1 each; Weight, set above, comes from the declared
            // weight.
            this.Height = decimal.One;
            this.Length = decimal.One;
            this.Width = decimal.One;
            // Status and SendedStatus are plain auto-properties, so setting them here does not
            // notify bound controls.
            this.Status = "Initial";
            this.Contact = this.Source.Receiver.Name;
            this.Street1 = this.Source.Receiver.Street1;
            this.Street2 = this.Source.Receiver.Street2;
            // BuyerId is filled from the receiver's Fax field, not from a dedicated buyer field.
            this.BuyerId = this.Source.Receiver.Fax;
            this.City = this.Source.Receiver.City;
            this.Province = this.Source.Receiver.Province;
            // Receiver must be set before Reset runs; with no Country the code stays null.
            this.Country = this.Source.Receiver.Country?.Code;
            this.PostCode = this.Source.Receiver.Postcode;
            // Mobile takes priority; a Mobile that is null, empty or whitespace (such as " ")
            // falls back to Tel, even when Tel is empty too.
            if (!string.IsNullOrWhiteSpace(this.Source.Receiver.Mobile))
            {
                this.Phone = this.Source.Receiver.Mobile;
            }
            else
            {
                this.Phone = this.Source.Receiver.Tel;
            }
            this.Email = this.Source.Receiver.Email;
            this.SendedStatus = "Initial";

        }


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
            // Copying the delegate into a local means a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            var handler = _propertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The setter is private and only the constructor assigns it, so an instance stays bound to
        /// one source order.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }
        private ObservableCollection<OrderProduct> _containProduct;
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get { return _containProduct; }
            set
            {
                // This compares the collection reference. Adding or removing items inside the same
                // collection does not raise ContainProduct here; the ObservableCollection raises
                // its own notifications for that.
                if (this._containProduct != value)
                {
                    this._containProduct = value;
                    OnPropertyChanged("ContainProduct");
                }
            }
        }

        /// <summary>
        /// A null order throws ArgumentNullException. When opinion is true, products whose names
        /// match are merged into one entry with summed quantity; otherwise each source product gets
        /// its own entry.
        /// </summary>
        public EbayCLOrder(LogisticsOrder2 order, bool opinion = false)
        {
            if (order == null)
                throw new ArgumentNullException("data");

            this.Source = order;
            // With null or empty Products, ContainProduct stays null rather than becoming an empty
            // collection, so bindings must handle null.
            if (order.Products != null && order.Products.Count != 0)
            {
                var ListOrderProduct = new List<OrderProduct>();
                if (opinion)
                {
                    foreach (var sourceProduct in order.Products)
                    {
                        OrderProduct sameNameProduct;
                        // The source product's TradeNameEn is compared with the CustomsTitleEn of
                        // entries already collected. Example: two matching products with
                        // quantities 2 and 3 produce one entry with Quantity 5.
                        if (this.TryGetValue(ListOrderProduct, sourceProduct.TradeNameEn, out sameNameProduct))
                        {
                            // Only Quantity is accumulated; all other fields keep the values of
                            // the first matching product.
                            sameNameProduct.Quantity = sameNameProduct.Quantity + sourceProduct.Quantity;
                        }
                        else
                        {
                            ListOrderProduct.Add(new OrderProduct(sourceProduct));
                        }
                    }
                }
                else
                {
                    foreach (var sourceProduct in order.Products)
                    {
                        ListOrderProduct.Add(new OrderProduct(sourceProduct));
                    }
                }
                // The list is wrapped after the loop, so the collection is built once in source
                // order and raises a single ContainProduct change.
                this.ContainProduct = new ObservableCollection<OrderProduct>(ListOrderProduct);
            }
            // Reset runs last so all scalar fields are derived from Source once the object is
            // constructed.
            Reset();
        }


        /// <summary>
        /// A linear scan that returns the first entry whose CustomsTitleEn equals name, using
        /// ordinal, case-sensitive string equality. A null name matches an entry with a null title.
        /// </summary>
        bool TryGetValue(List<OrderProduct> datas, string name, out OrderProduct data)
        {
            foreach (var item in datas)
            {
                if (item.CustomsTitleEn == name)
                {
                    data = item;
                    return true;
                }
            }
            data = null;
            return false;
        }


        #region
        private MyTypes _dropoffSite;
        public MyTypes DropoffSite
        {
            get { return this._dropoffSite; }
            set
            {
                if (this._dropoffSite != value)
                {
                    this._dropoffSite = value;
                    OnPropertyChanged("DropoffSite");
                }
            }
        }
        #endregion
        #region

        private long _shipFromAddressId;
        public long ShipFromAddressId
        {
            get { return this._shipFromAddressId; }
            set
            {
                if (this._shipFromAddressId != value)
                {
                    this._shipFromAddressId = value;
                    OnPropertyChanged("ShipFromAddressId");
                }
            }
        }
        #endregion

        #region

        private long _consignPreferenceId;
        public long ConsignPreferenceId
        {
            get { return this._consignPreferenceId; }
            set
            {
                if (this._consignPreferenceId != value)
                {
                    this._consignPreferenceId = value;
                    OnPropertyChanged("ConsignPreferenceId");
                }
            }
        }
        #endregion

        #region
        private Address _agentAddress;
        public Address AgentAddress
        {
            get { return this._agentAddress; }
            set
            {
                if (this._agentAddress != value)
                {
                    this._agentAddress = value;
                    OnPropertyChanged("AgentAddress");
                }
            }
        }
        #endregion

        #region

        private MyTypes _expressTypeNew;
        public MyTypes ExpressTypeNew
        {
            get
            {
                return this._expressTypeNew;
            }
            set
            {
                if (this._expressTypeNew != value)
                {
                    this._expressTypeNew = value;
                    OnPropertyChanged("ExpressTypeNew");
                }
            }
        }
        #endregion

        #region
        /// <summary>
        /// Submit, PickupType and IsTracking are plain auto-properties, so changing them in code
        /// does not refresh bound controls.
        /// </summary>
        public bool Submit { get; set; }
        #endregion

        #region 
        public int PickupType { get; set; }
        #endregion

        #region
        private string _orderSign;
        public string OrderSign
        {
            get { return this._orderSign; }
            set
            {
                if (this._orderSign != value)
                {
                    this._orderSign = value;
                    OnPropertyChanged("OrderSign");
                }
            }
        }
        #endregion

        #region
        public bool IsTracking { get; set; }
        #endregion

        #region
        private string _custom;
        public string Custom
        {
            get
            {
                return this._custom;
            }
            set
            {
                if (this._custom != value)
                {
                    this._custom = value;
                    OnPropertyChanged("Custom");
                }
            }
        }
        #endregion

        #region
        /// <summary>
        /// Dimensions are decimal and are compared exactly, so any different value, even one
        /// differing only in scale, triggers a notification.
        /// </summary>
        private decimal _length;
        public decimal Length
        {
            get
            {
                return this._length;
            }
            set
            {
                if (this._length != value)
                {
                    this._length = value;
                    OnPropertyChanged("Length");
                }
            }
        }
        #endregion

        #region
        private decimal _width;
        public decimal Width
        {
            get
            {
                return this._width;
            }
            set
            {
                if (this._width != value)
                {
                    this._width = value;
                    OnPropertyChanged("Width");
                }
            }
        }
        #endregion

        #region
        private decimal _height;
        public decimal Height
        {
            get
            {
                return this._height;
            }
            set
            {
                if (this._height != value)
                {
                    this._height = value;
                    OnPropertyChanged("Height");
                }
            }
        }
        #endregion

        #region
        /// <summary>
        /// Weight is a double copied from Source.DeclareWeight. The exact != comparison means tiny
        /// floating-point differences still count as a change.
        /// </summary>
        private double _weight;
        public double Weight
        {
            get
            {
                return this._weight;
            }
            set
            {
                if (this._weight != value)
                {
                    this._weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }
        #endregion

        #region
        private string _trackCode;
        public string TrackCode
        {
            get
            {
                return this._trackCode;
            }
            set
            {
                if (this._trackCode != value)
                {
                    this._trackCode = value;
                    OnPropertyChanged("TrackCode");
                }
            }
        }
        #endregion

        #region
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
        #endregion

        #region
        private string _buyerId;
        public string BuyerId
        {
            get
            {
                return this._buyerId;
            }
            set
            {
                if (this._buyerId != value)
                {
                    this._buyerId = value;
                    OnPropertyChanged("BuyerId");
                }
            }
        }
        #endregion

        #region 
        private string _refNo;
        public string RefNo
        {
            get
            {
                return this._refNo;
            }
            set
            {
                if (this._refNo != value)
                {
                    this._refNo = value;
                    OnPropertyChanged("RefNo");
                }
            }
        }

        /// <summary>
        /// This holds a string flag rather than a bool; Reset sets it to "true".
        /// </summary>
        public string CheckRepeatRefNo { get; set; }

        #endregion

        #region 
        private string _contact;
        public string Contact
        {
            get
            {
                return this._contact;
            }
            set
            {
                if (this._contact != value)
                {
                    this._contact = value;
                    OnPropertyChanged("Contact");
                }
            }
        }
        #endregion

        #region
        private string _street1;
        public string Street1
        {
            get
            {
                return this._street1;
            }
            set
            {
                if (this._street1 != value)
                {
                    this._street1 = value;
                    OnPropertyChanged("Street1");
                }
            }
        }
        #endregion

        #region
        private string _street2;
        public string Street2
        {
            get
            {
                return this._street2;
            }
            set
            {
                if (this._street2 != value)
                {
                    this._street2 = value;
                    OnPropertyChanged("Street2");
                }
            }
        }
        #endregion

        #region
        private string _city;
        public string City
        {
            get
            {
                return this._city;
            }
            set
            {
                if (this._city != value)
                {
                    this._city = value;
                    OnPropertyChanged("City");
                }
            }
        }
        #endregion

        #region
        private string _province;
        public string Province
        {
            get
            {
                return this._province;
            }
            set
            {
                if (this._province != value)
                {
                    if (this._province != value)
                    {
                        this._province = value;
                        OnPropertyChanged("Province");

                    }
                }
            }
        }
        #endregion

        #region
        private string _country;
        public string Country
        {
            get
            {
                return this._country;
            }
            set
            {
                if (this._country != value)
                {
                    this._country = value;
                    OnPropertyChanged("Country");
                }
            }
        }
        #endregion

        #region
        private string _postCode;
        public string PostCode
        {
            get
            {
                return this._postCode;
            }
            set
            {
                if (this._postCode != value)
                {
                    this._postCode = value;
                    OnPropertyChanged("PostCode");
                }
            }
        }
        #endregion

        #region
        private string _phone;
        public string Phone
        {
            get
            {
                return this._phone;
            }
            set
            {
                if (this._phone != value)
                {
                    this._phone = value;
                    OnPropertyChanged("Phone");
                }
            }
        }
        #endregion

        #region
        private string _email;
        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                if (this._email != value)
                {
                    this._email = value;
                    OnPropertyChanged("Email");
                }
            }
        }
        #endregion

        #region
        public string Status { get; set; }
        #endregion

        #region
        public string SendedStatus { get; set; }
        #endregion

        #region
        private string _errorMessage;
        /// <summary>
        /// HasErrorMessage has no setter of its own, so this setter raises its change as well,
        /// keeping error indicators in sync.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    this.OnPropertyChanged("ErrorMessage");
                    this.OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        #endregion

        #region

        public bool HasErrorMessage
        {
            get
            {
                // A message that is null, empty or whitespace only counts as no error.
                return string.IsNullOrWhiteSpace(ErrorMessage) ? false : true;
            }
        }
        #endregion

        #region
        private bool _isSubmitted;
        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            set
            {
                if (_isSubmitted != value)
                {
                    _isSubmitted = value;
                    OnPropertyChanged("IsSubmitted");
                }
            }
        }
        #endregion
        #region
        #region
        /// <summary>
        /// Joins every non-blank per-column message with newlines. Because only Contact is listed,
        /// the result is either empty or the single Contact message.
        /// </summary>
        public string Error
        {
            get
            {
                string[] columns = { this["Contact"] };
                return string.Join(Environment.NewLine, columns.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }
        #endregion
        #region

        /// <summary>
        /// WPF calls this per bound property. A blank Contact returns the NotNull resource text,
        /// and every other column name returns an empty string, which the binding treats as valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Contact")
                {
                    if (string.IsNullOrWhiteSpace(this.Contact))
                    {
                        return Properties.Resources.NotNull;
                    }
                }
                return string.Empty;
            }
        }
        #endregion
        #endregion

    }
}
