/*
 * Holds a sender's name, province, city, street address, phone and postcode, raises change
 * notifications, and validates each of them through IDataErrorInfo. Only the city and the postcode
 * are required. The other four fields may be left blank and are checked only against a maximum
 * length once they hold text. Error runs all six checks in a fixed order and joins the failures,
 * one message per line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
    public class SenderAddress : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The attribute keeps the subscriber list out of runtime serialization of the object.
        /// </summary>
        [field: NonSerialized()]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        /// <summary>
        /// When nothing is subscribed, the null check avoids a NullReferenceException.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null) this._propertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// MyProperty has no case in the indexer and is not listed in Error, so any integer passes
        /// validation.
        /// </summary>
        private int _myVar;

        public int MyProperty
        {
            get { return this._myVar; }
            set
            {
                if (this._myVar != value)
                {
                    this._myVar = value;
                    this.OnPropertyChanged("MyProperty");
                }
            }
        }

        /// <summary>
        /// The indexer limits Sname to 32 characters once it is non-blank.
        /// </summary>
        private string _sname;
        /// <summary>
        /// 寄件人名称
        /// </summary>
        public string Sname
        {
            get { return this._sname; }
            set
            {
                if (this._sname != value)
                {
                    this._sname = value;
                    this.OnPropertyChanged("Sname");
                }
            }
        }

        private string _sprovince;
        /// <summary>
        /// 寄件人省份
        /// </summary>
        public string Sprovince
        {
            get { return this._sprovince; }
            set
            {
                if (this._sprovince != value)
                {
                    this._sprovince = value;
                    this.OnPropertyChanged("Sprovince");
                }
            }
        }

        private string _scity;
        /// <summary>
        /// 寄件人城市
        /// </summary>
        public string Scity
        {
            get { return this._scity; }
            set
            {
                if (this._scity != value)
                {
                    this._scity = value;
                    this.OnPropertyChanged("Scity");
                }
            }
        }

        private string _saddress;
        /// <summary>
        /// 寄件人街道地址
        /// </summary>
        public string Saddress
        {
            get { return this._saddress; }
            set
            {
                if (this._saddress != value)
                {
                    this._saddress = value;
                    this.OnPropertyChanged("Saddress");
                }
            }
        }

        private string _sphone;
        /// <summary>
        /// 寄件人电话
        /// </summary>
        public string Sphone
        {
            get { return this._sphone; }
            set
            {
                if (this._sphone != value)
                {
                    this._sphone = value;
                    this.OnPropertyChanged("Sphone");
                }
            }
        }

        private string _spostcode;
        /// <summary>
        /// 寄件人邮编
        /// </summary>
        public string Spostcode
        {
            get { return this._spostcode; }
            set
            {
                if (this._spostcode != value)
                {
                    this._spostcode = value;
                    this.OnPropertyChanged("Spostcode");
                }
            }
        }
        #region IDataErrorInfo
        /// <summary>
        /// The messages come out in the order the names are added, so the name problems are listed
        /// first and the postcode problems last; the result is empty when all six checks pass.
        /// </summary>
        public string Error
        {
            get
            {
                var errors = new List<string>();
                errors.Add(this["Sname"]);
                errors.Add(this["Sprovince"]);
                errors.Add(this["Scity"]);
                errors.Add(this["Saddress"]);
                errors.Add(this["Sphone"]);
                errors.Add(this["Spostcode"]);
                return string.Join(System.Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Lengths count UTF-16 characters, so a name of 32 Chinese characters is still
                // within the 32 limit.
                switch (columnName)
                {
                    case "Sname":
                        // Example: a blank or null Sname passes, and a 33-character Sname fails
                        // this check.
                        if (!string.IsNullOrWhiteSpace(this.Sname) && this.Sname.Length > 32)
                            return "寄件人名称不能超过32个字符";
                        break;
                    case "Sprovince":
                        if (!string.IsNullOrWhiteSpace(this.Sprovince) && this.Sprovince.Length > 64)
                            return "寄件人省份不能超过64个字符";
                        break;
                    case "Scity":
                        // City is required: null, empty or whitespace-only values fail here before
                        // any length check runs.
                        if (string.IsNullOrWhiteSpace(this.Scity))
                            return "寄件人城市不能为空";
                        // This line is reached only with a non-blank value, so Length is never
                        // read on null.
                        if (this.Scity.Length > 64)
                            return "寄件人城市不能超过64个字符";
                        break;
                    case "Saddress":
                        if (!string.IsNullOrWhiteSpace(this.Saddress) && this.Saddress.Length > 512)
                            return "寄件人街道地址不能超过512个字符";
                        break;
                    case "Sphone":
                        if (!string.IsNullOrWhiteSpace(this.Sphone) && this.Sphone.Length > 64)
                            return "寄件人电话不能超过64个字符";
                        break;
                    case "Spostcode":
                        // Postcode is also required and is checked the same way as the city: blank
                        // first, then at most 32 characters.
                        if (string.IsNullOrWhiteSpace(this.Spostcode))
                            return "寄件人邮编不能为空";
                        if (this.Spostcode.Length > 32)
                            return "寄件人邮编不能超过32个字符";
                        break;
                    // Unknown names, MyProperty among them, fall through to the empty string,
                    // which means valid.
                    default:
                        break;
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
