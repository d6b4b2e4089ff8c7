/*
 * Bindable shipper address, read and written as JSON per company by Helper.ReadAddess and
 * Helper.WriteAddess. Each property setter raises PropertyChanged only when its value changes. The
 * IDataErrorInfo members let a data-bound form flag a blank postcode or city.
 */
using System;
using System.Linq;
using System.ComponentModel;
using JSON.GTA.Logistics.QUATAVIA.Properties;

namespace JSON.GTA.Logistics.QUATAVIA
{
    public class SendAddressInfo : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The handler field is marked non-serialized, so subscribers are kept out of
        /// serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises the event with the given property name; without subscribers it does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _sendpostCode;
        /// <summary>
        /// Kept as a string, so leading zeros and any non-digit characters survive.
        /// </summary>
        public string SendPostCode
        {
            get { return _sendpostCode; }
            set
            {
                // Assigning equal text again raises no event, which spares bound controls a
                // redundant refresh.
                if (_sendpostCode != value)
                {
                    _sendpostCode = value;
                    OnPropertyChanged("SendPostCode");
                }
            }
        }


        private string _sendCompany;
        public string SendCompany
        {
            get { return _sendCompany; }
            set
            {
                if (_sendCompany != value)
                {
                    _sendCompany = value;
                    OnPropertyChanged("SendCompany");
                }
            }
        }

        private string _sendContact;
        public string SendContact
        {
            get { return _sendContact; }
            set
            {
                if (_sendContact != value)
                {
                    _sendContact = value;
                    OnPropertyChanged("SendContact");
                }
            }
        }

        private string _sendTel;
        public string SendTel
        {
            get { return _sendTel; }
            set
            {
                if (_sendTel != value)
                {
                    _sendTel = value;
                    OnPropertyChanged("SendTel");
                }
            }
        }

        private string _sendMobile;
        public string SendMobile
        {
            get { return _sendMobile; }
            set
            {
                if (_sendMobile != value)
                {
                    _sendMobile = value;
                    OnPropertyChanged("SendMobile");
                }
            }
        }

        private string _sendAddress;
        public string SendAddress
        {
            get { return _sendAddress; }
            set
            {
                if (_sendAddress != value)
                {
                    _sendAddress = value;
                    OnPropertyChanged("SendAddress");
                }
            }
        }

        private string _sendCounty;
        public string SendCounty
        {
            get { return _sendCounty; }
            set
            {
                if (_sendCounty != value)
                {
                    _sendCounty = value;
                    OnPropertyChanged("SendCounty");
                }
            }
        }

        private string _sendCountry;
        public string SendCountry
        {
            get { return _sendCountry; }
            set
            {
                if (_sendCountry != value)
                {
                    _sendCountry = value;
                    OnPropertyChanged("SendCountry");
                }
            }
        }

        private string _sendCity;
        public string SendCity
        {
            get { return _sendCity; }
            set
            {
                if (_sendCity != value)
                {
                    _sendCity = value;
                    OnPropertyChanged("SendCity");
                }
            }
        }

        private string _sendProvince;
        public string SendProvince
        {
            get { return _sendProvince; }
            set
            {
                if (_sendProvince != value)
                {
                    _sendProvince = value;
                    OnPropertyChanged("SendProvince");
                }
            }
        }

        /// <summary>
        /// Joins the messages of the postcode and city checks with newlines and skips empty ones;
        /// an empty string means both are filled.
        /// </summary>
        public string Error
        {
            get
            {
                // Only these two columns are checked; company, contact, phone, address and the
                // other fields never report errors.
                var errors = new[]
                {
                    this["SendPostCode"],
                    this["SendCity"],
                };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns a message for a blank postcode or city; any other column name gets an empty
        /// string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "SendPostCode")
                {
                    // Null, empty and whitespace-only values all count as blank.
                    if (string.IsNullOrWhiteSpace(SendPostCode))
                    {
                        return Resources.SendPostCodeNotNull;
                    }
                }
                else if (columnName == "SendCity")
                {
                    if (string.IsNullOrWhiteSpace(SendCity))
                    {
                        return Resources.SendPostCodeNotNull;
                    }
                }
                return string.Empty;
            }
        }
    }
}
