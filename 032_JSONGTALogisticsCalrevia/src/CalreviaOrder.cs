/*
 * Holds an editable, bindable copy of a LogisticsOrder2 that the submission code reads when
 * building a carrier request. The constructor keeps the source order and calls Reset, which copies
 * receiver, declaration and product data into change-notifying properties and then picks the duty
 * value from the order's tax type. Each setter raises PropertyChanged only when the value actually
 * changes. Validation through IDataErrorInfo requires Contact, TradeNameEn and TradeNameCn to be
 * non-blank, and Error joins their messages. IsSubmitted and ErrorMessage are written by the
 * submitting code to record how the attempt ended.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API;
using JSON.GTA.Logistics.Calrevia.Properties;
using JSON.GTA.Entity;
using JSON.GTA.BLL;

namespace JSON.GTA.Logistics.Calrevia
{
    public class CalreviaOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The field: target puts NonSerialized on the event's generated backing field, so attached
        /// handlers are left out if the object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when a handler is attached; the name passed must match the
        /// property so bindings refresh the right value.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The private setter fixes the source at construction, and Reset reads from it again each
        /// time it is called.
        /// </summary>
        public LogisticsOrder2 Source
        {
            get;
            private set;
        }

        ObservableCollection<OrderProduct> _containProduct;
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get
            {
                return _containProduct;
            }
            set
            {
                if (_containProduct != value)
                {
                    _containProduct = value;
                    OnPropertyChanged("ContainProduct");
                }
            }
        }

        public CalreviaOrder(LogisticsOrder2 order)
        {
            if (order == null)
                throw new ArgumentNullException("data");
            Source = order;
            Reset();
        }

        /// <summary>
        /// Overwrites every field with the source's values, so any edits made through the
        /// properties are lost. Receiver, Receiver.Country, OldLogistics and CurrentShop are
        /// dereferenced without checks, so a null in any of them throws NullReferenceException.
        /// </summary>
        public void Reset()
        {
            City = Source.Receiver.City;
            Country = Source.Receiver.Country.Code;
            Contact = Source.Receiver.Name;
            DeclareAmount = Source.DeclareValue;
            // A zero weight becomes 0.2, for example 0 → 0.2, while 1.5 stays 1.5.
            DeclareWeight = Source.DeclareWeight == 0 ? 0.2 : Source.DeclareWeight;
            Email = Source.Receiver.Email;
            Id = Source.Number;
            Remark = Source.Remark;
            Street = Source.Receiver.Street;
            TrackNum = Source.OldLogistics.TrackingNumber;
            Tel = Source.Receiver.Tel;
            Phone = Source.Receiver.Mobile;
            Province = Source.Receiver.Province;
            PostCode = Source.Receiver.Postcode;
            TradeNameEn = Source.TradeName;
            TradeNameCn = Source.TradeNameCN;
            // DutyCpf is only the starting value; the switch below may replace it, and any order
            // type not listed keeps it.
            Duty = Source.DutyCpf;
            // The product list is replaced only when the source has products; otherwise
            // ContainProduct keeps its earlier collection, which is null on first construction.
            if (Source.Products != null && Source.Products.Count() > 0)
                ContainProduct = new ObservableCollection<OrderProduct>(
                    Source.Products.Select(p => new OrderProduct(p)).ToArray());

            // The shop's tax value is fetched on every Reset, even for order types that do not use
            // it.
            var bll_setting = SettingBLL.CreateInstance();
            var duty = bll_setting.GetTax(Source.CurrentShop.ShopId);
            switch (Source.AlreadyTaxedType)
            {
                // Others takes the IOSS number, OneDayShipping and SpecialLine take the shop tax
                // value, and obvioustax clears the duty to an empty string.
                case EUOrderType.Others:
                    Duty = Source.IossNum;
                    break;
                case EUOrderType.OneDayShipping:
                    Duty = duty;
                    break;
                case EUOrderType.SpecialLine:
                    Duty = duty;
                    break;
                case EUOrderType.obvioustax:
                    Duty = "";
                    break;
            }
        }


        string tel;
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

        string trackNum;
        public string TrackNum
        {
            get
            {
                return trackNum;
            }
            set
            {
                if (trackNum != value)
                {
                    trackNum = value;
                    OnPropertyChanged("TrackNum");
                }
            }
        }

        string channel;
        public string Channel
        {
            get
            {
                return channel;
            }
            set
            {
                if (channel != value)
                {
                    channel = value;
                    OnPropertyChanged("Channel");
                }
            }
        }

        string city;
        public string City
        {
            get
            {
                return city;
            }
            set
            {
                if (city != value)
                {
                    city = value;
                    OnPropertyChanged("City");
                }
            }
        }

        string country;
        public string Country
        {
            get
            {
                return country;
            }
            set
            {
                if (country != value)
                {
                    country = value;
                    OnPropertyChanged("Country");
                }
            }
        }

        string contact;
        public string Contact
        {
            get
            {
                return contact;
            }
            set
            {
                if (contact != value)
                {
                    contact = value;
                    OnPropertyChanged("Contact");
                }
            }
        }

        double declareAmount;
        public double DeclareAmount
        {
            get
            {
                return declareAmount;
            }
            set
            {
                if (declareAmount != value)
                {
                    declareAmount = value;
                    OnPropertyChanged("DeclareAmount");
                }
            }
        }

        double declareWeight;
        public double DeclareWeight
        {
            get
            {
                return declareWeight;
            }
            set
            {
                if (declareWeight != value)
                {
                    declareWeight = value;
                    OnPropertyChanged("DeclareWeight");
                }
            }
        }

        string email;
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                if (email != value)
                {
                    email = value;
                    OnPropertyChanged("Email");
                }
            }
        }

        string remark;
        public string Remark
        {
            get
            {
                return remark;
            }
            set
            {
                if (remark != value)
                {
                    remark = value;
                    OnPropertyChanged("Remark");
                }
            }
        }

        string id;
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        string phone;
        public string Phone
        {
            get
            {
                return phone;
            }
            set
            {
                if (phone != value)
                {
                    phone = value;
                    OnPropertyChanged("Phone");
                }
            }
        }

        string postCode;
        public string PostCode
        {
            get
            {
                return postCode;
            }
            set
            {
                if (postCode != value)
                {
                    postCode = value;
                    OnPropertyChanged("PostCode");
                }
            }
        }

        string province;
        public string Province
        {
            get
            {
                return province;
            }
            set
            {
                if (province != value)
                {
                    province = value;
                    OnPropertyChanged("Province");
                }
            }
        }

        string street;
        public string Street
        {
            get
            {
                return street;
            }
            set
            {
                if (street != value)
                {
                    street = value;
                    OnPropertyChanged("Street");
                }
            }
        }

        string duty;
        public string Duty
        {
            get
            {
                return duty;
            }
            set
            {
                if (duty != value)
                {
                    duty = value;
                    OnPropertyChanged("Duty");
                }
            }
        }

        string tradeNameCn;
        public string TradeNameCn
        {
            get
            {
                return tradeNameCn;
            }
            set
            {
                if (tradeNameCn != value)
                {
                    tradeNameCn = value;
                    OnPropertyChanged("TradeNameCn");
                }
            }
        }

        string tradeNameEn;
        public string TradeNameEn
        {
            get
            {
                return tradeNameEn;
            }
            set
            {
                if (tradeNameEn != value)
                {
                    tradeNameEn = value;
                    OnPropertyChanged("TradeNameEn");
                }
            }
        }

        string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    // HasErrorMessage is computed from ErrorMessage and has no setter, so its
                    // change is announced here.
                    OnPropertyChanged("ErrorMessage");
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        /// <summary>
        /// True for any text that is not null, empty or only whitespace.
        /// </summary>
        public bool HasErrorMessage
        {
            get { return !string.IsNullOrWhiteSpace(ErrorMessage); }
        }

        bool _isSubmitted;
        /// <summary>
        /// Set to true by submit after the service creates the order; once true, submit returns
        /// null for this instance without calling the service.
        /// </summary>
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

        #region IDataErrorInfo
        /// <summary>
        /// Joins the non-empty messages of the three checked columns with newlines, giving an empty
        /// string when all three are valid; a blank Contact and TradeNameCn, for example, produce
        /// two lines of Resources.NotNull.
        /// </summary>
        public string Error
        {
            get
            {
                string name;
                return string.Join(Environment.NewLine, new string[] { 
                    this[name = "Contact"], 
                    this[name = "TradeNameEn"], 
                    this[name = "TradeNameCn"] }.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns Resources.NotNull for a blank checked column; a filled column or any other
        /// column name returns an empty string, which bindings treat as no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Contact":
                        if (string.IsNullOrWhiteSpace(Contact)) return Resources.NotNull;
                        break;
                    case "TradeNameEn":
                        if (string.IsNullOrWhiteSpace(TradeNameEn)) return Resources.NotNull;
                        break;
                    case "TradeNameCn":
                        if (string.IsNullOrWhiteSpace(TradeNameCn)) return Resources.NotNull;
                        break;
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
