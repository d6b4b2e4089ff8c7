/*
 * Wraps one LogisticsOrder2 as an editable, bindable set of shipment fields. The constructor
 * stores the source order and calls reset, which copies receiver, tracking, note, reference, tax
 * and product data into properties. Every setter stores the new value and raises PropertyChanged
 * only when it differs, so calling reset again both discards edits and refreshes a bound view.
 * Validation goes through IDataErrorInfo, where only the receiver name is checked, while
 * ErrorMessage and its derived HasErrorMessage flag carry a message for the view. Source is the
 * one link back to the original order and stays fixed after construction.
 */
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Logistics.Etg56.Properties;
using JSON.GTA.Logistics.Etg56.Service;
using JSON.GTA.Utilities;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.Etg56
{
    /// 等通国际订单提交的信息
    /// 
    public class Etg56Order : INotifyPropertyChanged, IDataErrorInfo
    {
        private string refNo;

        /// <summary>收件人名字</summary>
        private string apname;
        /// <summary>收件人国家简码 </summary>
        private string apdestination;
        /// <summary>收件人地址 </summary>
        private string apaddress;

        /// <summary>快递单单号 </summary>
        private string aptracking;

        /// <summary>备注</summary>
        private string apnote;

        private string apTel;

        /// <summary>海关税号</summary>
        private string taxNumber;

        /// <summary>收件人电话</summary>
        private string _apTel2;

        /// <summary>邮编</summary>
        private string zipCode;

        /// <summary>市City</summary>
        private string city;

        /// <summary>省State</summary>
        private string province;

        /// <summary>地址2Street2</summary>
        private string address2;

        #region INotifyPropertyChanged

        /// <summary>When a property of current object changed, occurs</summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;

        ///// <summary>Occurs when property changed</summary>
        ///// <param name="propertyName">The property name which be changed</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The event carries the exact property name string, and bindings match on that name,
            // so renaming a property means changing the string passed by its setter too.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        ///// <summary>Initializes a new instance of the <see cref="Etg56Order"/> class.</summary>
        ///// <param name="data">The data.</param>
        public Etg56Order(LogisticsOrder2 data)
        {
            // A null order is rejected here because reset, called next, dereferences Source
            // straight away.
            if (data == null)
                throw new ArgumentNullException("data");

            Source = data;
            // reset fills every bound property from Source before the constructor returns, so
            // callers never see an empty order.
            this.reset();
        }
        /// <summary>
        /// The setter is private and only the constructor assigns it, so every later reset reads
        /// from the same order.
        /// </summary>
        public LogisticsOrder2 Source
        {
            get;
            private set;
        }


        /// <summary>
        /// 重置 或者丢弃该实体原来所做的修改
        /// </summary>
        public void reset()
        {
            // Copies values from Source again, overwriting any edits. Source.Receiver,
            // Source.OldLogistics and Source.CurrentShop are dereferenced without checks, so each
            // must be non-null. Receiver.Country may be null, and then Apdestination becomes null.
            Apname = Source.Receiver.Name;

            Apaddress = Source.Receiver.Street1;

            // The character range covers the common CJK ideographs, so a tracking number holding
            // any Chinese character is not taken as a tracking number.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"[一-龥]");
            // When the number is blank or contains such a character, Aptracking is left as it is,
            // so a repeated reset keeps its earlier value rather than clearing it. For example,
            // "LX123" is copied, but a value mixing Chinese text is skipped.
            if (!string.IsNullOrWhiteSpace(Source.OldLogistics.TrackingNumber) && !re.IsMatch(Source.OldLogistics.TrackingNumber))
            {
                Aptracking = Source.OldLogistics.TrackingNumber;
            }
            Apnote = Source.Remark;
            // ApTel prefers the mobile number and falls back to the landline, while ApTel2 always
            // holds the landline. Example: Mobile blank and Tel "12345" give ApTel = ApTel2 =
            // "12345".
            ApTel = Source.Receiver.Mobile;
            ApTel2 = Source.Receiver.Tel;
            if (string.IsNullOrWhiteSpace(ApTel))
                ApTel = Source.Receiver.Tel;

            ZipCode = Source.Receiver.Postcode;
            RefNo = Source.Number;
            City = Source.Receiver.City;
            Province = Source.Receiver.Province;
            Address2 = Source.Receiver.Street2;
            TaxNumber = Source.DutyCpf;
            Apdestination = Source.Receiver.Country?.Code;
            // Each product gets one OrderProduct. With a null or empty list ContainProduct is not
            // reassigned, so it stays null on first use or keeps the earlier collection on a later
            // reset.
            if (this.Source.Products != null && this.Source.Products.Count > 0)
            {
                this.ContainProduct = new ObservableCollection<OrderProduct>(this.Source.Products.Select<LogisticsProduct2, OrderProduct>(p => new OrderProduct(p)).ToArray<OrderProduct>());
            }
            // The shop's tax number is fetched for every order, even when the switch below does
            // not use it.
            var tax = SettingBLL.CreateInstance().GetTax(Source.CurrentShop.ShopId);
            // Picks the IOSS value by how the order is taxed: the order's own IossNum for
            // ByolPlatformVAT, the shop's tax number for IOSS and PredQuota, and an empty string
            // for NotTax. Any other value leaves IOSS unchanged.
            switch (Source.AlreadyTaxedType)
            {
                case EUOrderType.ByolPlatformVAT:
                    IOSS = Source.IossNum;
                    break;
                case EUOrderType.IOSS:
                    IOSS = tax;
                    break;
                case EUOrderType.PredQuota:
                    IOSS = tax;
                    break;
                case EUOrderType.NotTax:
                    IOSS = "";
                    break;
            }
        }

        public ObservableCollection<OrderProduct> ContainProduct
        {
            get
            {
                return this._containProduct;
            }
            set
            {
                // The comparison is by reference, so replacing the collection notifies. Adding or
                // removing items inside it is reported only by the ObservableCollection itself.
                if (this._containProduct != value)
                {
                    this._containProduct = value;
                    this.OnPropertyChanged("ContainProduct");
                }
            }
        }

        /// <summary>
        /// Filled by reset from the tax switch. A caller may overwrite it, and the next reset
        /// recomputes it.
        /// </summary>
        public string IOSS
        {
            get
            {
                return this._iOSS;
            }
            set
            {
                if (this._iOSS != value)
                {
                    this._iOSS = value;
                    this.OnPropertyChanged("IOSS");
                }
            }
        }

        /// <summary>
        /// reset never touches this flag, so an order marked as submitted stays marked after its
        /// fields are restored.
        /// </summary>
        public bool IsSubmitted
        {
            get
            {
                return this._isSubmitted;
            }
            set
            {
                if (this._isSubmitted != value)
                {
                    this._isSubmitted = value;
                    this.OnPropertyChanged("IsSubmitted");
                }
            }
        }

        #region IDataErrorInfo

        /// <summary>
        /// Joins the non-blank per-field messages with newlines. Only Apname is listed, so this is
        /// empty whenever a receiver name is present.
        /// </summary>
        public string Error
        {
            get
            {
                var errArry = new string[]{
                    this["Apname"]                  };

                return string.Join(Environment.NewLine, errArry.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns Resources.NotNull when Apname is blank, and an empty string for any other column
        /// name, which a binding treats as no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Apname":
                        if (string.IsNullOrWhiteSpace(Apname))
                            return Resources.NotNull;
                        break;
                    default:
                        return string.Empty;
                }
                return string.Empty;
            }
        }
        #endregion

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                // HasErrorMessage is computed from ErrorMessage and has no setter, so its change
                // is announced here together with ErrorMessage.
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        public bool HasErrorMessage
        {
            get
            {
                // Blank means null, empty or whitespace only, so a message of spaces counts as no
                // message.
                return !string.IsNullOrWhiteSpace(ErrorMessage);
            }
        }
        private string _errorMessage;

        /// <summary>收件人国家简码</summary>
        public string Apdestination
        {
            get
            {
                return this.apdestination;
            }
            set
            {
                // String inequality compares contents, so assigning an equal string raises no
                // event. The same holds for every string property below.
                if (this.apdestination != value)
                {
                    this.apdestination = value;
                    this.OnPropertyChanged("Apdestination");
                }
            }
        }

        public string Aptracking
        {
            get
            {
                return this.aptracking;
            }
            set
            {
                if (this.aptracking != value)
                {
                    this.aptracking = value;
                    this.OnPropertyChanged("Aptracking");
                }
            }
        }

        public string Apnote
        {
            get
            {
                return this.apnote;
            }
            set
            {
                if (this.apnote != value)
                {
                    this.apnote = value;
                    this.OnPropertyChanged("Apnote");
                }
            }
        }

        public string ApTel
        {
            get
            {
                return this.apTel;
            }
            set
            {
                if (this.apTel != value)
                {
                    this.apTel = value;
                    this.OnPropertyChanged("ApTel");
                }
            }
        }



        public string TaxNumber
        {
            get
            {
                return this.taxNumber;
            }
            set
            {
                if (this.taxNumber != value)
                {
                    this.taxNumber = value;
                    this.OnPropertyChanged("TaxNumber");
                }
            }
        }



        public string ZipCode
        {
            get
            {
                return this.zipCode;
            }
            set
            {
                if (this.zipCode != value)
                {
                    this.zipCode = value;
                    this.OnPropertyChanged("ZipCode");
                }
            }
        }

        public string ApTel2
        {
            get
            {
                return this._apTel2;
            }
            set
            {
                if (this._apTel2 != value)
                {
                    this._apTel2 = value;
                    this.OnPropertyChanged("ApTel2");
                }
            }
        }

        public string RefNo
        {
            get
            {
                return this.refNo;
            }
            set
            {
                if (this.refNo != value)
                {
                    this.refNo = value;
                    this.OnPropertyChanged("RefNo");
                }
            }
        }

        public string City
        {
            get
            {
                return this.city;
            }
            set
            {
                if (this.city != value)
                {
                    this.city = value;
                    this.OnPropertyChanged("City");
                }
            }
        }

        public string Province
        {
            get
            {
                return this.province;
            }
            set
            {
                if (this.province != value)
                {
                    this.province = value;
                    this.OnPropertyChanged("Province");
                }
            }
        }

        public string Address2
        {
            get
            {
                return this.address2;
            }
            set
            {
                if (this.address2 != value)
                {
                    this.address2 = value;
                    this.OnPropertyChanged("Address2");
                }
            }
        }



        /// <summary>
        /// This is the one field the IDataErrorInfo members check, so a view bound to it shows an
        /// error while it is blank.
        /// </summary>
        public string Apname
        {
            get
            {
                return this.apname;
            }
            set
            {
                if (this.apname != value)
                {
                    this.apname = value;
                    this.OnPropertyChanged("Apname");
                }
            }
        }

        public string Apaddress
        {
            get
            {
                return this.apaddress;
            }
            set
            {
                if (this.apaddress != value)
                {
                    this.apaddress = value;
                    this.OnPropertyChanged("Apaddress");
                }
            }
        }

        /// <summary>
        /// reset does not set this, so it starts at the field's default and keeps any chosen value
        /// across resets.
        /// </summary>
        public shipType Apmethod
        {
            get
            {
                return this.apmethod;
            }
            set
            {
                if (this.apmethod != value)
                {
                    this.apmethod = value;
                    this.OnPropertyChanged("Apmethod");
                }
            }
        }

        #region Properity
        private shipType apmethod;
        private ObservableCollection<OrderProduct> _containProduct;
        private string _iOSS;
        private bool _isSubmitted;


        #endregion
    }
}
