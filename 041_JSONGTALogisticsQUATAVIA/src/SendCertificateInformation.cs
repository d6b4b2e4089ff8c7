/*
 * Holds identity and business-registration fields tied to one order number for binding in a form:
 * ID card number, passport number, credit codes, birth date, business-licence number and
 * J_shippercode. Each setter stores a new value and raises PropertyChanged only when it differs
 * from the old one. IDataErrorInfo is implemented through an indexer, whose results Error
 * aggregates.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace JSON.GTA.Logistics.QUATAVIA
{
    public class SendCertificateInformation:INotifyPropertyChanged,IDataErrorInfo
    {
        #region INotifyPropertyChanged Members

        /// <summary>
        /// NonSerialized may only mark fields, so the event uses explicit accessors over this
        /// field, keeping subscribers out of binary serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// The field, not the event, is invoked because an event with custom accessors cannot be
        /// raised directly. Nothing happens when no one has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// 身份证号码
        /// </summary>
        private string _iD;
        public string ID
        {
            get { return _iD; }
            set
            {
                // Strings compare by content, so setting the same text again raises no event.
                if (_iD != value)
                {
                    _iD = value;
                    OnPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// 护照号码
        /// </summary>
        private string _passPort;
        public string PassPort
        {
            get { return _passPort; }
            set
            {
                if (_passPort != value)
                {
                    _passPort = value;
                    OnPropertyChanged("PassPort");
                }
            }
        }
        
        /// <summary>
        /// 社会信用码
        /// </summary>
        private string  _cUC;
        public string  CUC
        {
          get { return  _cUC; }
          set
          {
              if ( _cUC != value)
            {
              _cUC = value;
              OnPropertyChanged("CUC");
           }
          } 
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        private string  _birthDate;
        /// <summary>
        /// The birth date is kept as free text; no format is checked here.
        /// </summary>
        public string  BirthDate
        {
          get { return  _birthDate; }
          set
          {
              if ( _birthDate != value)
            {
              _birthDate = value;
              OnPropertyChanged("BirthDate");
           }
          } 
        }

        /// <summary>
        /// 发件人社会信用码
        /// </summary>
        private string  _cCUC;
        public string  CCUC
        {
          get { return  _cCUC; }
          set
          {
              if ( _cCUC != value)
            {
              _cCUC = value;
              OnPropertyChanged("CCUC");
           }
          } 
        }
        /// <summary>
        /// 营业执照注册号
        /// </summary>
        private string  _brNo;
        public string  BrNo
        {
          get { return  _brNo; }
          set
          {
              if ( _brNo != value)
            {
              _brNo = value;
              OnPropertyChanged("BrNo");
           }
          } 
        }
        /// <summary>
        /// 订单号
        /// </summary>
        private string  _number;
        public string  Number
        {
          get { return  _number; }
          set
          {
              if ( _number != value)
            {
              _number = value;
              OnPropertyChanged("Number");
           }
          } 
        }

        /// <summary>
        /// 用是保存买家实名认证信息时用到
        /// </summary>
        private string j_shippercode;

        /// <summary>
        /// The change is raised under the name J_shippercode, matching the property name that a
        /// binding uses.
        /// </summary>
        public string J_shippercode
        {
            get { return j_shippercode; }
            set
            {
                if (j_shippercode != value)
                {
                    j_shippercode = value;
                    OnPropertyChanged("J_shippercode");
                }
            }
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// Collects the indexer's message for ID and joins any non-blank ones with new lines,
        /// giving an empty string when there are none.
        /// </summary>
        public string Error
        {
            get
            {
                string[] props = new string[] { this["ID"] };
                return string.Join(Environment.NewLine, props.Where(e => !string.IsNullOrWhiteSpace(e)).ToArray());
            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    // Every column, ID included, reaches the final return, so no property is
                    // reported invalid.
                    case "ID":
                        break;
                }
                return string.Empty;
            }
        }
        #endregion

    }
}
