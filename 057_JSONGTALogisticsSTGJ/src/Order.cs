/*
 * Wraps one LogisticsOrder2 as an editable, bindable order. The constructor keeps the source, and
 * Reset copies its number, tracking number, receiver fields and products into properties that
 * notify on change, wrapping each product in an OrderProduct. Every setter writes only when the
 * value differs and then raises PropertyChanged with the property's own name. Validation runs
 * through IDataErrorInfo: the indexer checks the channel and collects each product's Error, and
 * Error joins those results. ViewModels.submit reads Error to decide whether the order may be
 * sent. After a send, Source.NewLogistics, IsSubmitted and ErrorMessage record the outcome.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.STGJ
{
    /// <summary>
    /// 销售订单
    /// </summary>
    public class Order : INotifyPropertyChanged,IDataErrorInfo
    {
        /// <summary>
        /// Holds the subscribed handlers and is marked NonSerialized; the event's add and remove
        /// accessors combine into it and remove from it with Delegate.Combine and Delegate.Remove.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(this._propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(this._propertyChanged, value); }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed. Each setter below calls it only after its
        /// field really changed, so assigning an equal value raises no event.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }



        #region 变量

        /// <summary>
        /// The order this wrapper was built from. Reset reads it again, and ViewModels.submit
        /// writes NewLogistics back to it after a successful send.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }
         

        private string _orderNumber;
        private string _trackingNumber;
        private Channel _orderChannel;
        private ObservableCollection<OrderProduct> _containProduct;

        private string _packageType;
        private string _containBettery;
        
        private string _recipientAddress;
        private string _recipientName;
        private string _recipientAddress1;
        private string _recipientAddress2;
        private string _recipientCity;
        private string _recipientProvince;
        private string _recipientPostCode;
        private Country2 _recipientCountryCode;
        private string _recipientTelephone;
        private string _recipientMobile;
        private string _recipientEmail;
        private string _recipientCompany;
        private string _recipientHouseNo;
        private string _errorMessage;
        private bool _isSubmitted;

        #endregion

        #region 引用

        /// <summary>
        /// A null order is rejected before anything is stored. Reset then fills the mapped
        /// properties; the setters call OnPropertyChanged, but no handler can be attached yet.
        /// </summary>
        public Order(LogisticsOrder2 order)
        {
            if (order == null)
                throw new ArgumentNullException("data");
            Source = order;
            Reset();
        }

        /// <summary>
        /// Overwrites the editable fields with the source's values and discards edits. It does not
        /// touch OrderChannel, RecipientMobile, RecipientCompany, RecipientHouseNo, ErrorMessage or
        /// IsSubmitted, so those keep their current values. Source.OldLogistics and Source.Receiver
        /// must be non-null, or a NullReferenceException is thrown.
        /// </summary>
        public void Reset()
        {



            this.OrderNumber = Source.Number;
            this.TrackingNumber = Source.OldLogistics.TrackingNumber;
            this.RecipientName = Source.Receiver.Name;
            this.RecipientAddress = Source.Receiver.Street;
            this.RecipientAddress1 = Source.Receiver.Street1;
            this.RecipientAddress2 = Source.Receiver.Street2;
            this.RecipientCity = Source.Receiver.City;
            this.RecipientProvince = Source.Receiver.Province;
            this.RecipientPostCode = Source.Receiver.Postcode;
            this.RecipientCountryCode = Source.Receiver.Country;
           
            // Uses the receiver's Tel only when it is non-null and longer than six characters, and
            // otherwise falls back to Mobile. For example, a Tel of "12345" (five characters) is
            // replaced by Mobile, which may itself be null.
            this.RecipientTelephone = Source.Receiver.Tel!=null && Source.Receiver.Tel.Length>6?Source.Receiver.Tel:Source.Receiver.Mobile;
            this.RecipientEmail = Source.Receiver.Email;
            // When the source has no products, ContainProduct is set to an empty collection.
            if (Source.Products != null && Source.Products.Count > 0)
                this.ContainProduct = new ObservableCollection<OrderProduct>(Source.Products.Select<LogisticsProduct2,OrderProduct>(p => new OrderProduct(p)).ToArray());
            else
                this.ContainProduct = new ObservableCollection<OrderProduct>();
            // Fixed defaults that are not taken from the source. ViewModels.JsonDatas sends
            // PackageType as pkgType and ContainBettery as containsSpecialPackage.
            this.PackageType = "W";
            this.ContainBettery = "N";

        }
        #endregion

        #region 公开

        
        public string OrderNumber
        {
            get { return _orderNumber; }
            set 
            { 
                if (_orderNumber != value)
                {
                    _orderNumber = value;
                    this.OnPropertyChanged("OrderNumber");
                }
            }
        }

        
        public string TrackingNumber
        {
            get { return _trackingNumber; }
            set 
            { 
                if (_trackingNumber != value)
                {
                    _trackingNumber = value;
                    this.OnPropertyChanged("TrackingNumber");
                }
            }
        }

        
        /// <summary>
        /// Not filled by Reset. ViewModels.MappingWays assigns it once channels have loaded, and
        /// until then the indexer returns 物流方式不能为空 for it.
        /// </summary>
        public Channel OrderChannel
        {
            get { return _orderChannel; }
            set 
            { 
                if (_orderChannel != value)
                {
                    _orderChannel = value;
                    this.OnPropertyChanged("OrderChannel");
                }
            }
        }

        
        /// <summary>
        /// Replacing the whole collection raises ContainProduct, while adding or removing items
        /// raises only the collection's own change events.
        /// </summary>
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get { return _containProduct; }
            set 
            { 
                if (_containProduct != value)
                {
                    _containProduct = value;
                    this.OnPropertyChanged("ContainProduct");
                }
            }
        }

        
        public string PackageType
        {
            get { return _packageType; }
            set 
            { 
                if (_packageType != value)
                {
                    _packageType = value;
                    this.OnPropertyChanged("PackageType");
                }
            }
        }

       
        public string ContainBettery
        {
            get { return _containBettery; }
            set 
            { 
                if (_containBettery != value)
                {
                    _containBettery = value;
                    this.OnPropertyChanged("ContainBettery");
                }
            }
        }

        public string RecipientAddress
        {
            get { return _recipientAddress; }
            set
            {
                if (_recipientAddress != value)
                {
                    _recipientAddress = value;
                    this.OnPropertyChanged("RecipientAddress");
                }
            }
        }

       
        public string RecipientName
        {
            get { return _recipientName; }
            set 
            { 
                if (_recipientName != value)
                {
                    _recipientName = value;
                    this.OnPropertyChanged("RecipientName");
                }
            }
        }

        
        public string RecipientAddress1
        {
            get { return _recipientAddress1; }
            set 
            { 
                if (_recipientAddress1 != value)
                {
                    _recipientAddress1 = value;
                    this.OnPropertyChanged("RecipientAddress1");
                }
            }
        }

        
        public string RecipientAddress2
        {
            get { return _recipientAddress2; }
            set 
            { 
                if (_recipientAddress2 != value)
                {
                    _recipientAddress2 = value;
                    this.OnPropertyChanged("RecipientAddress2");
                }
            }
        }

      
        public string RecipientCity
        {
            get { return _recipientCity; }
            set 
            { 
                if (_recipientCity != value)
                {
                    _recipientCity = value;
                    this.OnPropertyChanged("RecipientCity");
                }
            }
        }

        
        public string RecipientProvince
        {
            get { return _recipientProvince; }
            set 
            { 
                if (_recipientProvince != value)
                {
                    _recipientProvince = value;
                    this.OnPropertyChanged("RecipientProvince");
                }
            }
        }

      
        public string RecipientPostCode
        {
            get { return _recipientPostCode; }
            set 
            { 
                if (_recipientPostCode != value)
                {
                    _recipientPostCode = value;
                    this.OnPropertyChanged("RecipientPostCode");
                }
            }
        }

        
        public Country2 RecipientCountryCode
        {
            get { return _recipientCountryCode; }
            set 
            { 
                if (_recipientCountryCode != value)
                {
                    _recipientCountryCode = value;
                    this.OnPropertyChanged("RecipientCountryCode");
                }
            }
        }

       
        public string RecipientTelephone
        {
            get { return _recipientTelephone; }
            set
            {
                if (_recipientTelephone != value)
                {
                    _recipientTelephone = value;
                    this.OnPropertyChanged("RecipientTelephone");
                }
            }
        }

     
        public string RecipientMobile
        {
            get { return _recipientMobile; }
            set 
            { 
                if (_recipientMobile != value)
                {
                    _recipientMobile = value;
                    this.OnPropertyChanged("RecipientMobile");
                }
            }
        }

       
        public string RecipientEmail
        {
            get { return _recipientEmail; }
            set 
            { 
                if (_recipientEmail != value)
                {
                    _recipientEmail = value;
                    this.OnPropertyChanged("RecipientEmail");
                }
            }
        }

        
        public string RecipientCompany
        {
            get { return _recipientCompany; }
            set 
            { 
                if (_recipientCompany != value)
                {
                    _recipientCompany = value;
                    this.OnPropertyChanged("RecipientCompany");
                }
            }
        }

       
        public string RecipientHouseNo
        {
            get { return _recipientHouseNo; }
            set 
            { 
                if (_recipientHouseNo != value)
                {
                    _recipientHouseNo = value;
                    this.OnPropertyChanged("RecipientHouseNo");
                }
            }
        }

        
        /// <summary>
        /// Also raises HasErrorMessage, because that property is computed from this one and has no
        /// setter of its own to notify bindings.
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

        
        /// <summary>
        /// True when ErrorMessage contains any non-whitespace character; null, empty and blank
        /// messages all count as no error.
        /// </summary>
        public bool HasErrorMessage
        {
            get { return string.IsNullOrWhiteSpace(ErrorMessage) == false; }
        }

        /// <summary>
        /// Set by ViewModels.submit after the server accepts the order. While it is true, submit
        /// skips this order and returns false.
        /// </summary>
        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            set 
            { 
                if (_isSubmitted != value)
                {
                    _isSubmitted = value;
                    this.OnPropertyChanged("IsSubmitted");
                }
            }
        }
        #endregion
         

        #region 利用IDataErrorInfo 做非空验证

       /// <summary>
       /// Joins the indexer's results for the listed columns with Environment.NewLine and drops
       /// blank ones, so an order that passes every check yields an empty string. "Remark" matches
       /// no case in the indexer and contributes an empty string.
       /// </summary>
       public string Error
        {
            get {
                string[] errors = new string[] {
                    this["OrderChannel"],
                     this["Remark"],
                    this["ContainProduct"]
                   
                   
                };

                return string.Join(Environment.NewLine, errors.Where(e => !String.IsNullOrWhiteSpace(e)));
            }
        }

       /// <summary>
       /// Returns the validation message for one column, or an empty string. Only OrderChannel and
       /// ContainProduct are checked; any other name passes.
       /// </summary>
       public string this[string columnName]
       { 
                get 
                { 
                switch (columnName)
                {
                    case "OrderChannel":
                        if (this.OrderChannel == null)
                            return "物流方式不能为空";
                        break;
                    case "ContainProduct":
                        // Joins every product's Error with "\r\n". When all products are valid,
                        // the result is only separators, which counts as blank and so as no error.
                        // With two products where only the second lacks a SKU, the join is
                        // "\r\nSku不能为空", and it is returned with the leading line break.
                        // ContainProduct must be non-null, which Reset guarantees.
                        if (string.IsNullOrWhiteSpace(string.Join("\r\n", this.ContainProduct.Select(o => o.Error))) == false)
                        {
                            return string.Join("\r\n", this.ContainProduct.Select(o => o.Error));
                        }
                        break;
                       
                }
                return string.Empty;
            } 
        } 
        #endregion
    }
}
