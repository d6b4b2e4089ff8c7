/*
 * Holds one sender address as ten string properties that a view can bind to and edit. Each setter
 * raises PropertyChanged only when the value actually changes. Validation follows the
 * IDataErrorInfo pattern: the indexer checks one named rule, and Error gathers the three rules
 * into one text. Only the contact name, the street address and the pair of telephone and mobile
 * are checked. Postcode, company, county, country, city and province accept any value, including
 * null.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.ImlYc
{
    public class SendAddressInfo : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Backs the explicit PropertyChanged accessors below; NonSerialized marks the handler list
        /// to be skipped when the object is serialized.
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
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Every setter calls this with nameof, so renaming a property keeps the event name in step
        /// with it.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string SendPostCode
        {
            get { return _sendpostCode; }
            set
            {
                // string != compares contents, so assigning an equal string raises no event, while
                // going from null to an empty string does count as a change.
                if (_sendpostCode != value)
                {
                    _sendpostCode = value;
                    OnPropertyChanged(nameof(SendPostCode));
                }
            }
        }
        public string SendCompany
        {
            get { return _sendCompany; }
            set
            {
                if (_sendCompany != value)
                {
                    _sendCompany = value;
                    OnPropertyChanged(nameof(SendCompany));
                }
            }
        }
        public string SendContact
        {
            get { return _sendContact; }
            set
            {
                if (_sendContact != value)
                {
                    _sendContact = value;
                    OnPropertyChanged(nameof(SendContact));
                }
            }
        }
        public string SendTel
        {
            get { return _sendTel; }
            set
            {
                if (_sendTel != value)
                {
                    _sendTel = value;
                    OnPropertyChanged(nameof(SendTel));
                }
            }
        }
        public string SendMobile
        {
            get { return _sendMobile; }
            set
            {
                if (_sendMobile != value)
                {
                    _sendMobile = value;
                    OnPropertyChanged(nameof(SendMobile));
                }
            }
        }
        /// <summary>
        /// True when at least one of the two numbers has a non-whitespace character; for example
        /// SendMobile "  " with SendTel null gives false. It has no setter and no change event of
        /// its own, and the indexer checks it under the name TelOrMobile.
        /// </summary>
        public bool TelOrMobile { get { return !string.IsNullOrWhiteSpace(SendMobile) || !string.IsNullOrWhiteSpace(SendTel); } }
        public string SendAddress
        {
            get { return _sendAddress; }
            set
            {
                if (_sendAddress != value)
                {
                    _sendAddress = value;
                    OnPropertyChanged(nameof(SendAddress));
                }
            }
        }
        public string SendCounty
        {
            get { return _sendCounty; }
            set
            {
                if (_sendCounty != value)
                {
                    _sendCounty = value;
                    OnPropertyChanged(nameof(SendCounty));
                }
            }
        }
        public string SendCountry
        {
            get { return _sendCountry; }
            set
            {
                if (_sendCountry != value)
                {
                    _sendCountry = value;
                    OnPropertyChanged(nameof(SendCountry));
                }
            }
        }
        public string SendCity
        {
            get { return _sendCity; }
            set
            {
                if (_sendCity != value)
                {
                    _sendCity = value;
                    OnPropertyChanged(nameof(SendCity));
                }
            }
        }
        public string SendProvince
        {
            get { return _sendProvince; }
            set
            {
                if (_sendProvince != value)
                {
                    _sendProvince = value;
                    OnPropertyChanged(nameof(SendProvince));
                }
            }
        }

        public string Error
        {
            get {
                // The rules are asked in a fixed order (contact, address, then phone), so messages
                // appear in that order. Blank results are dropped, so a fully valid address yields
                // an empty string, not null.
                var errors = new string[] { this[nameof(SendContact)], this[nameof(SendAddress)], this[nameof(TelOrMobile)] };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns the message of a failing rule, or an empty string when the rule passes or the
        /// name is not one of the three checked, such as SendPostCode.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(SendContact):
                        if (string.IsNullOrWhiteSpace(this.SendContact))
                            return "发件人姓名不能为空";
                        break;
                    case nameof(SendAddress):
                        if (string.IsNullOrWhiteSpace(this.SendAddress))
                            return "发件人地址不能为空";
                        break;
                    case nameof(TelOrMobile):
                        if (!this.TelOrMobile)
                            return "电话和手机必须填写一个！";
                        break;
                }
                return string.Empty;
            }
        }
    }
}
