/*
 * Holds one sender address as ten string properties that a binding layer can watch and validate.
 * Each setter stores a new value and then announces the property's name through the private
 * handler behind PropertyChanged, so listeners hear only of real changes. Validation runs through
 * the IDataErrorInfo pair: the indexer checks one named property, and Error gathers the indexer's
 * messages into one string. Only the post code has a rule; the other nine fields are accepted as
 * they are, even when null or blank.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.Winit
{
    public class SendAddressInfo : INotifyPropertyChanged, IDataErrorInfo
    {

        /// <summary>
        /// Backing delegate for PropertyChanged. The explicit add and remove accessors below
        /// combine handlers into it and take them out of it, and NonSerialized marks it to be left
        /// out of field-based serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;


        private string _sendpostCode;

        private string _sendCompany;

        private string _sendContact;

        private string _sendTel;

        private string _sendMobile;

        private string _sendAddress;

        private string _sendCounty;

        private string _sendCountry;

        private string _sendCity;

        private string _sendProvince;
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

        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached; with
        /// no subscribers the null check makes this a no-op. The name passed must match the
        /// property's name exactly, or bound listeners will not refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public string SendPostCode
        {
            get
            {
                return _sendpostCode;
            }
            set
            {
                // Strings compare by value here, so assigning an equal string, or null over null,
                // raises no event. Every other setter in this class follows the same pattern with
                // its own property name.
                if (_sendpostCode != value)
                {
                    _sendpostCode = value;
                    OnPropertyChanged("SendPostCode");
                }
            }
        }

        public string SendCompany
        {
            get
            {
                return _sendCompany;
            }
            set
            {
                if (_sendCompany != value)
                {
                    _sendCompany = value;
                    OnPropertyChanged("SendCompany");
                }
            }
        }

        public string SendContact
        {
            get
            {
                return _sendContact;
            }
            set
            {
                if (_sendContact != value)
                {
                    _sendContact = value;
                    OnPropertyChanged("SendContact");
                }
            }
        }

        public string SendTel
        {
            get
            {
                return _sendTel;
            }
            set
            {
                if (_sendTel != value)
                {
                    _sendTel = value;
                    OnPropertyChanged("SendTel");
                }
            }
        }

        public string SendMobile
        {
            get
            {
                return _sendMobile;
            }
            set
            {
                if (_sendMobile != value)
                {
                    _sendMobile = value;
                    OnPropertyChanged("SendMobile");
                }
            }
        }

        public string SendAddress
        {
            get
            {
                return _sendAddress;
            }
            set
            {
                if (_sendAddress != value)
                {
                    _sendAddress = value;
                    OnPropertyChanged("SendAddress");
                }
            }
        }

        public string SendCounty
        {
            get
            {
                return _sendCounty;
            }
            set
            {
                if (_sendCounty != value)
                {
                    _sendCounty = value;
                    OnPropertyChanged("SendCounty");
                }
            }
        }

        public string SendCountry
        {
            get
            {
                return _sendCountry;
            }
            set
            {
                if (_sendCountry != value)
                {
                    _sendCountry = value;
                    OnPropertyChanged("SendCountry");
                }
            }
        }

        public string SendCity
        {
            get
            {
                return _sendCity;
            }
            set
            {
                if (_sendCity != value)
                {
                    _sendCity = value;
                    OnPropertyChanged("SendCity");
                }
            }
        }

        public string SendProvince
        {
            get
            {
                return _sendProvince;
            }
            set
            {
                if (_sendProvince != value)
                {
                    _sendProvince = value;
                    OnPropertyChanged("SendProvince");
                }
            }
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// Joins the message for each checked property with line breaks, skipping blank ones. Only
        /// SendPostCode is checked, so the result is either empty or that single message. For
        /// example, an unset or whitespace-only post code yields the resource text, and a post code
        /// such as "10001" yields an empty string.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Join(Environment.NewLine, new[] { 
                    this["SendPostCode"]
                }.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns the error text for one property name, or an empty string when the name has no
        /// rule or its value passes. Names match case-sensitively, so "sendPostCode" gets no check.
        /// </summary>
        public string this[string columnName]
        {
            get
            {

                switch (columnName)
                {
                    case "SendPostCode":
                        {
                            // Null, empty and whitespace-only post codes all fail, and the message
                            // text comes from the project resources.
                            if (string.IsNullOrWhiteSpace(SendPostCode))
                            {
                                return Properties.Resources.SendPostCodeNotNull;
                            }
                        }
                        break;
                }

                return string.Empty;

            }
        }

        #endregion
    }
}
