/*
 * Holds a sender's postcode, company, contact, phone numbers and address parts as bindable
 * properties. Each setter stores a new value and raises PropertyChanged with the property's name
 * only when the value differs, so bindings refresh only on real changes. IDataErrorInfo validation
 * covers only SendPostCode: the indexer returns a message when it is blank, and Error gathers the
 * non-empty messages. The class is marked Serializable, while its event is kept out of
 * serialization.
 */
using System;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Utilities;


namespace JSON.GTA.Logistics.FourPXNew
{
    [Serializable]
    public class SendAddressInfo : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// "field:" targets the delegate field that the compiler generates behind the event.
        /// Without it, serializing an instance would try to include every subscriber and would fail
        /// on any subscriber that is not serializable.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers the event is null and nothing is raised. The names passed in must
        /// match the property names exactly, or bound controls will not refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region 寄件人信息
        /// <summary>
        /// Starts as null, which the indexer treats as blank and reports as a missing postcode.
        /// </summary>
        private string _sendpostCode;
        public string SendPostCode
        {
            get { return _sendpostCode; }
            set
            {
                // String != compares contents, so assigning an equal string raises no
                // notification, while changing null to empty counts as a change.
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

        /// <summary>
        /// SendCounty, SendCountry, SendCity and SendProvince use the same store-then-notify
        /// pattern and are not checked by the indexer.
        /// </summary>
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
        #endregion

        #region IDataErrorInfo 成员
        /// <summary>
        /// 总体验证
        /// </summary>
        public string Error
        {
            get
            {
                // Only SendPostCode is listed here, so Error is either the postcode message or
                // empty. A column that the indexer checks but that is missing from this array is
                // never reported by Error.
                string[] s = new string[]{
                    this["SendPostCode"],
                };
                // Blank messages are dropped before joining. Two failing columns would give two
                // lines, and none gives an empty string.
                return string.Join(Environment.NewLine, s.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// 逐个验证
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // A postcode that is null, empty or whitespace only, such as "  ", yields the
                // message. Every other column name, known or not, returns empty, which means
                // valid.
                if (columnName == "SendPostCode")
                {
                    return string.IsNullOrWhiteSpace(SendPostCode) ? "请填写邮编！" : string.Empty;
                }
                return string.Empty;
            }
        }

        #endregion
    }
}
