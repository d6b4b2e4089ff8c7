/*
 * Wraps one LogisticsOrder2 as a bindable, editable order form model. The constructor keeps the
 * source order and calls reset, which copies receiver, product and tax data into change-notifying
 * properties and applies fixed default codes. Every setter raises PropertyChanged only when the
 * new value differs from the stored one, so bound views refresh on real edits. IDataErrorInfo
 * validation covers Apname alone, and ErrorMessage with HasErrorMessage carries a separate message
 * for the form to show.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.BLL;
using JSON.GTA.Entity;

namespace JSON.GTA.Logistics.QFH {
    /// <summary>
    /// Edits land in this object's own fields; nothing here writes back into Source.
    /// </summary>
    public class QFHOrder : INotifyPropertyChanged, IDataErrorInfo {
        /// <summary>
        /// Serializers that honor NonSerialized skip the subscriber list held in this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Subscriptions go to the _propertyChanged field, which OnPropertyChanged invokes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                _propertyChanged += value;
            }
            remove {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName) {
            // With no subscribers, raising a change does nothing.
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Set once by the constructor and read by reset each time fields are refilled.
        /// </summary>
        public LogisticsOrder2 Source {
            get;
            private set;
        }

        public QFHOrder(LogisticsOrder2 data) {
            // A null order is refused here, since reset reads through Source at once.
            if (data == null) {
                throw new ArgumentNullException("data");
            }

            this.Source = data;

            this.reset();
        }

        /// <summary>
        /// Refills every field from Source and drops any edits the user made. Receiver and
        /// OldLogistics are read without null checks, so each must be set.
        /// </summary>
        public void reset() {
            this.Apname = this.Source.Receiver.Name;
            // Apaddress and Address2 are blanked first and filled from Street1 and Street2 further
            // down, so listeners may briefly see them empty.
            this.Apaddress = "";
            this.Address2 = "";
            this.Apaddress = this.Source.Receiver.Street1;
            this.Aptracking = this.Source.OldLogistics.TrackingNumber;
            this.Apnote = this.Source.Remark;
            // ApTel prefers Mobile unless it is blank or four characters or fewer; e.g. Mobile
            // "123", Tel "5551234" gives ApTel "5551234".
            this.ApTel = string.IsNullOrWhiteSpace(Source.Receiver.Mobile) || Source.Receiver.Mobile.Length <= 4 ? Source.Receiver.Tel : Source.Receiver.Mobile;
            // ApMobile applies the opposite preference, Tel before Mobile, so in the example above
            // both fields end up "5551234".
            this.ApMobile = string.IsNullOrWhiteSpace(Source.Receiver.Tel) || Source.Receiver.Tel.Length <= 4 ? Source.Receiver.Mobile : Source.Receiver.Tel;
            this.ZipCode = this.Source.Receiver.Postcode;
            this.RefNo = this.Source.Number;
            this.City = this.Source.Receiver.City;
            this.Province = this.Source.Receiver.Province;
            this.Address2 = this.Source.Receiver.Street2;
            // A missing country gives a null destination rather than an exception.
            this.Apdestination = this.Source.Receiver.Country == null ? null : this.Source.Receiver.Country.Code;
            this.CpfId = Source.DutyCpf;
            // With null or empty Products the current ContainProduct is left as is, so after
            // construction it stays null.
            if (Source.Products != null && Source.Products.Count > 0) {
                ContainProduct = new ObservableCollection<OrderProduct>(this.Source.Products.Select<LogisticsProduct2, OrderProduct>(p => new OrderProduct(p)).ToArray<OrderProduct>());
            }
          
            // These fixed codes overwrite any user choice on every reset.
            Currency = "USD";
            PracelType = "1";
            ItemType = "0";
            Charged = "1";
            IsTaxed = "0";
            // Reads the shop's tax setting through CurrentShop, which must be set; the lookup runs
            // even when the case below does not use it.
            string taxInfo = SettingBLL.CreateInstance().GetTax(Source.CurrentShop.ShopId);
            // IOSS orders use their own IossNum, both DDP types use the shop setting, None clears
            // the field, and any other value keeps the previous IossVatId.
            switch (Source.AlreadyTaxedType) {
              
                case EUOrderType.IOSS: {
                    this.IossVatId = Source.IossNum;
                }
                    break;
                case EUOrderType.DDP_Without_IOSS: {
                    this.IossVatId = taxInfo;
                }
                    break;
                case EUOrderType.DDP_With_IOSS: {
                    this.IossVatId = taxInfo;
                }
                    break;
                case EUOrderType.None: {
                    this.IossVatId = "";
                }
                    break;
                
            }
        }
     
        private string _charged;
        /// <summary>
        /// Like every property below, the setter compares with != (ordinal for strings, reference
        /// for objects) and notifies only on a real change.
        /// </summary>
        public string Charged {
            get {
                return this._charged;
            }
            set {
                if (this._charged != value) {
                    this._charged = value;
                    OnPropertyChanged("Charged");
                }
            }
        }

        private string _itemType;
        public string ItemType {
            get {
                return this._itemType;
            }
            set {
                if (this._itemType != value) {
                    this._itemType = value;
                    OnPropertyChanged("ItemType");
                }
            }
        }

        private string _pracelType;
        public string PracelType {
            get {
                return this._pracelType;
            }
            set {
                if (this._pracelType != value) {
                    this._pracelType = value;
                    OnPropertyChanged("PracelType");
                }
            }
        }

        private string _isTaxed;
        public string IsTaxed {
            get {
                return this._isTaxed;
            }
            set {
                if (this._isTaxed != value) {
                    this._isTaxed = value;
                    OnPropertyChanged("IsTaxed");
                }
            }
        }

        private string _currency;
        public string Currency {
            get {
                return this._currency;
            }
            set {
                if (this._currency != value) {
                    this._currency = value;
                    OnPropertyChanged("Currency");
                }
            }
        }

        private string _cpfId;
        public string CpfId {
            get {
                return this._cpfId;
            }
            set {
                if (this._cpfId != value) {
                    this._cpfId = value;
                    OnPropertyChanged("CpfId");
                }
            }
        }

        private string _iossVatId;
        public string IossVatId {
            get {
                return this._iossVatId;
            }
            set {
                if (this._iossVatId != value) {
                    this._iossVatId = value;
                    OnPropertyChanged("IossVatId");
                }
            }
        }

        private ObservableCollection<OrderProduct> _containProduct;
        /// <summary>
        /// Notifies only when the collection instance is replaced; adding or removing items is
        /// reported by the collection's own events.
        /// </summary>
        public ObservableCollection<OrderProduct> ContainProduct {
            get {
                return this._containProduct;
            }
            set {
                if (this._containProduct != value) {
                    this._containProduct = value;
                    OnPropertyChanged("ContainProduct");
                }
            }
        }

        private bool _isSubmitted;
        public bool IsSubmitted {
            get {
                return this._isSubmitted;
            }
            set {
                if (this._isSubmitted != value) {
                    this._isSubmitted = value;
                    OnPropertyChanged("IsSubmitted");
                }
            }
        }
        private MyTypes apmethod;

        /// <summary>
        /// MyTypes does not override equality, so a new instance with the same Name and Value still
        /// counts as a change and notifies.
        /// </summary>
        public MyTypes Apmethod {
            get { return apmethod; }
            set {
                if (this.apmethod != value) {
                    apmethod = value;
                    OnPropertyChanged("Apmethod");
                }
            }
        }

        private string apname;

        public string Apname {
            get {
                return this.apname;
            }
            set {
                if (this.apname != value) {
                    this.apname = value;
                    OnPropertyChanged("Apname");
                }
            }
        }

        private string apaddress;

        public string Apaddress {
            get {
                return this.apaddress;
            }
            set {
                if (this.apaddress != value) {
                    this.apaddress = value;
                    OnPropertyChanged("Apaddress");
                }
            }
        }

        private string apdestination;

        public string Apdestination {
            get {
                return this.apdestination;
            }
            set {
                if (this.apdestination != value) {
                    this.apdestination = value;
                    OnPropertyChanged("Apdestination");
                }
            }
        }

        private string aptracking;

        public string Aptracking {
            get {
                return this.aptracking;
            }
            set {
                if (this.aptracking != value) {
                    this.aptracking = value;
                    OnPropertyChanged("Aptracking");
                }
            }
        }

        private string apnote;

        public string Apnote {
            get {
                return this.apnote;
            }
            set {
                if (this.apnote != value) {
                    this.apnote = value;
                    OnPropertyChanged("Apnote");
                }
            }
        }

        private string apTel;

        public string ApTel {
            get {
                return this.apTel;
            }
            set {
                if (this.apTel != value) {
                    this.apTel = value;
                    OnPropertyChanged("ApTel");
                }
            }
        }

        private string _apMobile;
        public string ApMobile {
            get {
                return this._apMobile;
            }
            set {
                if (this._apMobile != value) {
                    this._apMobile = value;
                    OnPropertyChanged("ApMobile");
                }
            }
        }

        private string zipCode;

        public string ZipCode {
            get {
                return this.zipCode;
            }
            set {
                if (this.zipCode != value) {
                    this.zipCode = value;
                    OnPropertyChanged("ZipCode");
                }
            }
        }

        private string refNo;

        public string RefNo {
            get {
                return this.refNo;
            }
            set {
                if (this.refNo != value) {
                    this.refNo = value;
                    OnPropertyChanged("RefNo");
                }
            }
        }

        private string passportNumber;

        /// <summary>
        /// Not filled by reset, so it starts null and keeps whatever the form sets.
        /// </summary>
        public string PassportNumber {
            get {
                return this.passportNumber;
            }
            set {
                if (this.passportNumber != value) {
                    this.passportNumber = value;
                    OnPropertyChanged("PassportNumber");
                }
            }
        }

        private string city;

        public string City {
            get {
                return this.city;
            }
            set {
                if (this.city != value) {
                    this.city = value;
                    OnPropertyChanged("City");
                }
            }
        }

        private string province;

        public string Province {
            get {
                return this.province;
            }
            set {
                if (this.province != value) {
                    this.province = value;
                    OnPropertyChanged("Province");
                }
            }
        }

        private string address2;

        public string Address2 {
            get {
                return this.address2;
            }
            set {
                if (this.address2 != value) {
                    this.address2 = value;
                    OnPropertyChanged("Address2");
                }
            }
        }

        private string _email;
        /// <summary>
        /// Like PassportNumber, not filled by reset and starts null.
        /// </summary>
        public string Email {
            get {
                return this._email;
            }
            set {
                if (this._email != value) {
                    this._email = value;
                    OnPropertyChanged("Email");
                }
            }
        }


        /// <summary>
        /// Joins the messages of the listed properties, skipping blanks; with only Apname listed it
        /// is either empty or the NotNull resource text.
        /// </summary>
        public string Error {
            get {
                string[] propertyNames = new[] { "Apname" };
                return string.Join(Environment.NewLine, propertyNames.Select(p => this[p]).Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns the NotNull resource text when Apname is null, empty or whitespace; every other
        /// column and a filled Apname give an empty string, which counts as no error.
        /// </summary>
        public string this[string columnName] {
            get {
                if (columnName == "Apname" && string.IsNullOrWhiteSpace(this.Apname)) {
                    // Required validation for Apname
                    return Properties.Resources.NotNull;
                }
                return string.Empty;
            }
           
         
        }

        private string _errorMessage;
        public string ErrorMessage {
            get {
                return this._errorMessage;
            }
            set {
                if (this._errorMessage != value) {
                    this._errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                    // HasErrorMessage is computed from ErrorMessage and has no setter, so its
                    // change is announced here as well.
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        public bool HasErrorMessage {
            get {
                // True only when ErrorMessage holds non-whitespace text.
                return !string.IsNullOrWhiteSpace(this.ErrorMessage);
            }
        }
    }
}
