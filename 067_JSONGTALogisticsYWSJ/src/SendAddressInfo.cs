/*
 * Bindable sender-address model. Each string property raises PropertyChanged only when its value
 * really changes, and IDataErrorInfo reports a postal-code rule to bound controls. The event is
 * backed by an explicit delegate field marked NonSerialized, so binary serialization skips the
 * attached handlers. Common reads and writes instances of this class as JSON files.
 */
using System;
using System.Linq;

using System.ComponentModel;

namespace JSON.GTA.Logistics.YWSJ
{
    /// <summary>
    /// 发送方地址信息
    /// </summary>
    public class SendAddressInfo : INotifyPropertyChanged, IDataErrorInfo
    {
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Delegate.Combine and Delegate.Remove return a new multicast delegate, so the field
            // is replaced rather than modified in place.
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value); }
        }
        /// <summary>
        /// Virtual so subclasses can react to changes. Nothing is raised while no handler is
        /// attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _sendpostCode;
        /// <summary>
        /// Setters do no validation or trimming; the postal-code rule lives only in the indexer
        /// below.
        /// </summary>
        public string SendPostCode
        {
            get { return _sendpostCode; }
            set
            {
                // Uses ordinal string inequality. Assigning the same text, or null over null,
                // raises nothing, but changing null to an empty string does raise.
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
        /// <summary>
        /// 发件人所在区
        /// </summary>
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
        /// <summary>
        /// 发件人所在省
        /// </summary>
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

        #region 实现IDataErrorInfo接口
        /// <summary>
        /// Joins the non-blank indexer messages for the listed properties, one per line. With only
        /// SendPostCode listed, the result is either empty or that single message.
        /// </summary>
        public string Error
        {
            get
            {
                string[] validationProperties = {
                                                     this["SendPostCode"]
                                             };
                return string.Join(Environment.NewLine, validationProperties.Where(x => !string.IsNullOrWhiteSpace(x)));
            }
        }

        /// <summary>
        /// Only SendPostCode is checked: a null, empty or whitespace code yields the error text.
        /// Any other column name, including null, yields an empty string, meaning valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName != null && columnName == "SendPostCode")
                {
                    if (string.IsNullOrWhiteSpace(SendPostCode))
                        return "邮编不能为空";
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
