/*
 * Holds a postal address with contact fields as change-notifying properties, using the
 * OnPropertyChanged inherited through VerifyObject<Address>. Country, Postcode, Phone, Mobile,
 * Email, TrademanageId and Fax carry StringValidation attributes, and Phone also names a custom
 * check, ValidationAddressPhoneAndMobile on Validation. Every notifying setter skips the
 * notification when the new value equals the stored one, and GetPhoneOrMobile picks one contact
 * number, preferring Phone.
 */
using System;
using System.ComponentModel.DataAnnotations;
using JSON.GTA.Utilities;
using JSON.GTA.Verification;
using Newtonsoft.Json;

namespace JSON.GTA.Entity.Warehouse
{
    public class Address : VerifyObject<Address>
    {
        #region verify

        private string _country;
        /// <summary>
        /// StringValidation receives a label, the numbers 1 and 48, and RegexKinds.IsNotChinese;
        /// Postcode uses the same form with 1 and 64.
        /// </summary>
        [StringValidation("国家简称", 1, 48, RegexKinds.IsNotChinese)]
        public string Country
        {
            get
            {
                return _country;
            }
            set
            {
                if (_country != value)
                {
                    _country = value;
                    OnPropertyChanged("Country");
                }
            }
        }

        /// <summary>
        /// CountryName, like Province, City, StreetAddress, Name and County, notifies on change but
        /// carries no validation attribute.
        /// </summary>
        private string _countryName;

        public string CountryName
        {
            get { return _countryName; }
            set
            {
                if (_countryName != value)
                {
                    _countryName = value;
                    OnPropertyChanged("CountryName");
                }
            }
        }

        private string _province;
        public string Province
        {
            get
            {
                return _province;
            }
            set
            {
                if (_province != value)
                {
                    _province = value;
                    OnPropertyChanged("Province");
                }
            }
        }

        private string _city;
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                if (_city != value)
                {
                    _city = value;
                    OnPropertyChanged("City");
                }
            }
        }

        private string _postcode;
        [StringValidation("邮政编码", 1, 64, RegexKinds.IsNotChinese)]
        public string Postcode
        {
            get
            {
                return _postcode;
            }
            set
            {
                if (_postcode != value)
                {
                    _postcode = value;
                    OnPropertyChanged("Postcode");
                }
            }
        }

        private string _streetAddress;
        public string StreetAddress
        {
            get
            {
                return _streetAddress;
            }
            set
            {
                if (_streetAddress != value)
                {
                    _streetAddress = value;
                    OnPropertyChanged("StreetAddress");
                }
            }
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private string _phone;
        /// <summary>
        /// Phone and Mobile both pass 0 as the first number to StringValidation, unlike Country and
        /// Postcode, which pass 1; Mobile also passes no RegexKinds argument.
        /// </summary>
        [StringValidation("电话", 0, 54, RegexKinds.IsNotChinese)]
        [CustomValidation(typeof(Validation), "ValidationAddressPhoneAndMobile")]
        public string Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                if (_phone != value)
                {
                    _phone = value;
                    OnPropertyChanged("Phone");
                }
            }
        }

        private string _mobile;

        [StringValidation("手机", 0, 30)]
        public string Mobile
        {
            get
            {
                return _mobile;
            }
            set
            {
                if (_mobile != value)
                {
                    _mobile = value;
                    // Raising a Phone notification here lets any handler or binding that re-reads
                    // or re-checks Phone do so when only Mobile changed; it fires before the
                    // Mobile notification.
                    OnPropertyChanged("Phone");
                    OnPropertyChanged("Mobile");                    
                }
            }
        }

        /// <summary>
        /// Returns Phone unless it is null, empty or whitespace only, and otherwise falls back to
        /// Mobile, which may itself be null or empty; for example, Phone "  " with Mobile set
        /// returns Mobile.
        /// </summary>
        public String GetPhoneOrMobile()
        {
            if (string.IsNullOrWhiteSpace(Phone))
            {
                return Mobile;
            }
            return Phone;
        }

        /// <summary>
        /// IsDefault and IsNeedToUpdate are plain auto-properties: assigning them raises no
        /// notification, and no validation attribute applies.
        /// </summary>
        public bool IsDefault { get; set; }
        public bool IsNeedToUpdate { get; set; }

        private string _email;
        [StringValidation("邮箱", 0, 64, RegexKinds.IsNotChinese)]
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    OnPropertyChanged("Email");
                }
            }
        }

        private string _trademanageId;
        [StringValidation("旺旺Id", 0, 32, RegexKinds.IsNotChinese)]
        public string TrademanageId
        {
            get
            {
                return _trademanageId;
            }
            set
            {
                if (_trademanageId != value)
                {
                    _trademanageId = value;
                    OnPropertyChanged("TrademanageId");
                }
            }
        }

        private string _fax;
        [StringValidation("传真", 0, 64, RegexKinds.IsNotChinese)]
        public string Fax
        {
            get
            {
                return _fax;
            }
            set
            {
                if (_fax != value)
                {
                    _fax = value;
                    OnPropertyChanged("Fax");
                }
            }
        }

        private string _county;
        public string County
        {
            get
            {
                return _county;
            }
            set
            {
                if (_county != value)
                {
                    _county = value;
                    OnPropertyChanged("County");
                }
            }
        }
        #endregion

        /// <summary>
        /// These five auto-properties sit outside the verify region, raise no change notification
        /// and carry no validation attributes.
        /// </summary>
        public long AddressId { get; set; }
        public string NewStreet { get; set; }
        public string NewStreetAddress { get; set; }
        public String Oaid { get; set; }
        public String PhoneCountry { get; set; }
    }
}
