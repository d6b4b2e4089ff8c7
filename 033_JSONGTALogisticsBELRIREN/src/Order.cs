using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.BELRIREN
{
    /// <summary>
    /// Editable shipping order built from a LogisticsOrder2. It raises change notices for binding
    /// and reports validation errors through IDataErrorInfo.
    /// </summary>
    public class Order : INotifyPropertyChanged, IDataErrorInfo
    {
        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;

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

        public LogisticsOrder2 Source { get;private set; }
        /// <summary>
        /// A null order is rejected before Reset reads from it.
        /// </summary>
        public Order(LogisticsOrder2 order)
        {
            if (order == null)
            {
                throw new ArgumentNullException("data");
            }
            Source = order;
            Reset();
        }

        /// <summary>
        /// Reloads every field from Source and restores the default choices, discarding edits.
        /// </summary>
        public void Reset()
        {
            // The defaults are DDU, forecast "Y" and goods type PACKAGE, each found by its Name in
            // the static lists below.
            Taxes = Taxess.FirstOrDefault(s => s.Name == "0");
            Prediction = Predictions.FirstOrDefault(s => s.Name == "Y");
            Goodstype = Goodstypes.FirstOrDefault(s => s.Name == "PACKAGE");
            OrderNumber = Source.Number;
            // OldLogistics and Receiver are read without null checks, so the source order must
            // have both.
            TrackingNumber = Source.OldLogistics.TrackingNumber;
            RecipientName = Source.Receiver.Name;
            RecipientAddress = Source.Receiver.Street;
            RecipientAddress1 = Source.Receiver.Street1;
            RecipientAddress2 = Source.Receiver.Street2;
            RecipientCity = Source.Receiver.City;
            RecipientProvince = Source.Receiver.Province;
            RecipientPostCode = Source.Receiver.Postcode;
            RecipientCountryCode = Source.Receiver.Country;
            RecipientTelephone = Source.Receiver.Tel;
            RecipientMobile = Source.Receiver.Mobile;
            RecipientEmail = Source.Receiver.Email;
            // ContainProduct is replaced only when the source has products. With none, the
            // previous collection, or null, remains.
            if (Source.Products != null&&Source.Products.Count>0)
            {
                // Each product is wrapped in an OrderProduct, which converts its weight and value.
                ContainProduct=new ObservableCollection<OrderProduct>(Source.Products.Select(p=>new OrderProduct(p)).ToArray());
            }
            
        }

        private string _orderNumber;
        private string _trackingNumber;
        private Channel _orderChannel;
        private ObservableCollection<OrderProduct> _containProduct;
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
        private MyType _taxes;
        private MyType _prediction;
        private MyType _goodstype;

        public string OrderNumber
        {
            get { return _orderNumber; }
            set
            {
                if (_orderNumber != value)
                {
                    _orderNumber = value;
                    OnPropertyChanged("OrderNumber");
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
                    OnPropertyChanged("TrackingNumber");
                }
            }
        }

        public Channel OrderChannel
        {
            get { return _orderChannel; }
            set
            {
                if (_orderChannel != value)
                {
                    _orderChannel = value;
                    OnPropertyChanged("OrderChannel");
                }
            }
        }

        public ObservableCollection<OrderProduct> ContainProduct
        {
            get { return _containProduct; }
            set
            {
                if (_containProduct != value)
                {
                    _containProduct = value;
                    OnPropertyChanged("ContainProduct");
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
                    OnPropertyChanged("RecipientAddress");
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
                    OnPropertyChanged("RecipientName");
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
                    OnPropertyChanged("RecipientAddress1");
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
                    OnPropertyChanged("RecipientAddress2");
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
                    OnPropertyChanged("RecipientCity");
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
                    OnPropertyChanged("RecipientProvince");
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
                    OnPropertyChanged("RecipientPostCode");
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
                    OnPropertyChanged("RecipientCountryCode");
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
                    OnPropertyChanged("RecipientTelephone");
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
                    OnPropertyChanged("RecipientMobile");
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
                    OnPropertyChanged("RecipientEmail");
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
                    OnPropertyChanged("RecipientCompany");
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
                    OnPropertyChanged("RecipientHouseNo");
                }
            }
        }

        /// <summary>
        /// HasErrorMessage depends on this value, so its change notice is raised here as well.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        /// <summary>
        /// True for any non-blank text. Whitespace alone counts as no error.
        /// </summary>
        public bool HasErrorMessage => !string.IsNullOrWhiteSpace(ErrorMessage);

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
        
        /// <summary>
        /// Joins the non-empty errors of the checked properties, one per line. "Remark" has no case
        /// in the indexer, so it always adds nothing.
        /// </summary>
        public string Error
        {
            get
            {
                string[] validationProperties =
                 {
                    this["OrderChannel"],
                    this["Remark"],
                    this["ContainProduct"]
                };
                return string.Join(Environment.NewLine, validationProperties.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }
        /// <summary>
        /// Returns the error text for one property, or an empty string when that property has no
        /// rule or the rule passes.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "OrderChannel":
                        if (OrderChannel==null)
                        {
                            return "物流方式不能为空";
                        }
                        break;
                    // Joins the errors of all products. When every product is valid the joined
                    // text is only line breaks, which counts as blank.
                    case "ContainProduct":
                        if (ContainProduct != null && !string.IsNullOrWhiteSpace(string.Join("\r\n", ContainProduct.Select(o => o.Error))))
                        {
                            return string.Join("\r\n", ContainProduct.Select(o => o.Error));
                        }
                        break;
                    default:
                        break;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// The Name values are what Reset looks up: "0"/"1" for tax terms and "Y"/"N" for the
        /// forecast flag.
        /// </summary>
        static public readonly List<MyType> Taxess = new List<MyType>() {
            new MyType("0","DDU"),
            new MyType("1","DDP")
        };
        static public readonly List<MyType> Predictions = new List<MyType>() {
            new MyType( "Y","是"),
            new MyType( "N","否")
        };
        /// <summary>
        /// Goods type codes paired with their display text.
        /// </summary>
        static public readonly List<MyType> Goodstypes = new List<MyType>() {
            new MyType("PACKAGE","小包"),
            new MyType("DOCUMENT","文件"),
            new MyType("PAK","pak袋")
        };

        public MyType Taxes
        {
            get { return _taxes; }
            set
            {
                if (_taxes != value)
                {
                    _taxes = value;
                    OnPropertyChanged("Taxes");
                }
            }
        }

        public MyType Prediction
        {
            get { return _prediction; }
            set
            {
                if (_prediction != value)
                {
                    _prediction = value;
                    OnPropertyChanged("Prediction");
                }
            }
        }

        public MyType Goodstype
        {
            get { return _goodstype; }
            set
            {
                if (_goodstype != value)
                {
                    _goodstype = value;
                    OnPropertyChanged("Goodstype");
                }
            }
        }

    }
}
