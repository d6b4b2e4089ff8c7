/*
 * Holds the customs and parcel settings for a shipment, raises a change notification whenever a
 * property really changes, and checks its fields by name for bound views. Each setter stores the
 * value and then calls OnPropertyChanged, and the indexer reads the current properties whenever it
 * is asked. DeclareSource ties the other fields together: a value of "1" makes an identity number
 * required and format-checked, and any other value clears IdType. Error runs the indexer for a
 * fixed set of names and joins whatever messages come back.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
    public class Information : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The attribute leaves the subscriber list out of runtime serialization, so handlers are
        /// not carried along with the object's data.
        /// </summary>
        [field: NonSerialized()]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// The accessors are written out so that the handlers sit in the explicit field above,
        /// which is the one OnPropertyChanged invokes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        /// <summary>
        /// With no subscribers the field is null, and the check skips the call instead of throwing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null) this._propertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private string _whCode;
        /// <summary>
        /// 揽收机构（邮政机构编码）
        /// </summary>
        public string WhCode
        {
            get { return this._whCode; }
            set
            {
                // Strings are compared by value with ordinal equality, so assigning an identical
                // string raises no notification.
                if (this._whCode != value)
                {
                    this._whCode = value;
                    this.OnPropertyChanged("WhCode");
                }
            }
        }

        /// <summary>
        /// It starts as "2", the 企业申报 code in SharingInformationViewModels, so an identity number
        /// is not required by default.
        /// </summary>
        private string _declareSource = "2";
        /// <summary>
        /// 报关来源
        /// </summary>
        public string DeclareSource
        {
            get { return this._declareSource; }
            set
            {
                if (this._declareSource != value)
                {
                    this._declareSource = value;
                    this.OnPropertyChanged("DeclareSource");
                    // IdNo is also announced because its validation result depends on
                    // DeclareSource, and a bound view only asks the indexer again for a property
                    // it hears about.
                    this.OnPropertyChanged("IdNo");
                    if (!this._declareSource.Equals("1"))//当进行企业申报或者个人复核的时候,将证件类型清除
                    {
                        // Going through the IdType setter raises IdType's own notification; a
                        // change from null to the empty string counts as a change.
                        this.IdType = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// It starts as "1", the 物品 code in the DeclareTypes list.
        /// </summary>
        private string _declareType = "1";
        /// <summary>
        /// 申报类型
        /// </summary>
        public string DeclareType
        {
            get { return this._declareType; }
            set
            {
                if (this._declareType != value)
                {
                    this._declareType = value;
                    this.OnPropertyChanged("DeclareType");
                }
            }
        }

        /// <summary>
        /// It starts as null, so the Forecastshut check reports an error until a value is set.
        /// </summary>
        private string _forecastshut;
        /// <summary>
        /// 是否有报关预报
        /// </summary>
        public string Forecastshut
        {
            get { return this._forecastshut; }
            set
            {
                if (this._forecastshut != value)
                {
                    this._forecastshut = value;
                    this.OnPropertyChanged("Forecastshut");
                }
            }

        }


        /// <summary>
        /// It starts as "2", the 否 code in the MailSigns list, and that already passes the
        /// non-empty check.
        /// </summary>
        private string _mailSign = "2";
        /// <summary>
        /// 是否有9610 邮件标识
        /// </summary>
        public string MailSign
        {
            get { return this._mailSign; }
            set
            {
                if (this._mailSign != value)
                {
                    this._mailSign = value;
                    this.OnPropertyChanged("MailSign");
                }
            }
        }

        /// <summary>
        /// The indexer has no case for BatteryFlag, so any value, including null, passes
        /// validation.
        /// </summary>
        private string _batteryFlag;
        /// <summary>
        /// 电池标识
        /// </summary>
        public string BatteryFlag
        {
            get { return this._batteryFlag; }
            set
            {
                if (this._batteryFlag != value)
                {
                    this._batteryFlag = value;
                    this.OnPropertyChanged("BatteryFlag");
                }
            }
        }

        private string _idNo;
        /// <summary>
        /// 身份证
        /// </summary>
        public string IdNo
        {
            get
            {
                return this._idNo;
            }
            set
            {
                if (this._idNo != value)
                {
                    this._idNo = value;
                    this.OnPropertyChanged("IdNo");
                }
            }
        }


        /// <summary>
        /// 身份证件类型
        /// </summary>
        private string _idType;
        /// <summary>
        /// 身份证件类型
        /// </summary>
        public string IdType
        {
            get
            {
                return this._idType;
            }
            set
            {
                if (this._idType != value)
                {
                    this._idType = value;
                    this.OnPropertyChanged("IdType");
                }
            }
        }


        #region IDataErrorInfo
        /// <summary>
        /// Example: with WhCode blank and every other checked value valid, the result is only the
        /// WhCode message; with no errors it is the empty string.
        /// </summary>
        public string Error
        {
            get
            {
                // A name with no case in the indexer's switch falls through and yields the empty
                // string, which the filter below then drops.
                var errors = new string[] { this["WhCode" ], this["OrderChannel"], this["Forecastshut"],this["MailSign"], this["IdNo"] };
                return string.Join(System.Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// The indexer returns a message for the first failing check on the named property, or the
        /// empty string when that property passes or has no case.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "WhCode":
                        if (string.IsNullOrWhiteSpace(this.WhCode))
                            return "揽收机构编号不能为空";
                        break;
                    case "Forecastshut":
                        if (string.IsNullOrWhiteSpace(this.Forecastshut))
                            return "报关信息不能为空";
                        break;
                    case "MailSign":
                        if (string.IsNullOrWhiteSpace(this.MailSign))
                            return "9610 标识不能为空";
                        break;
                    case "IdNo":
                        // Example: DeclareSource "2" with IdNo empty passes, while DeclareSource
                        // "1" with IdNo empty returns this message.
                        if ((this.DeclareSource == "1" ) && string.IsNullOrWhiteSpace(this.IdNo))
                            return "当为个人申报时,需填写身份证号码";
                        // Accepts exactly 15 digits, or 17 digits followed by a digit or X/x as the
                        // check character. The empty check above comes first, so IsMatch
                        // never receives null.
                        if (this.DeclareSource == "1" && !new Regex("(^\\d{17}[\\dXx]$)|(^\\d{15}$)").IsMatch(this.IdNo))
                            return "身份证号码格式错误";
                        break;
                }
                return string.Empty;
            }
        }
        #endregion


    }
}
