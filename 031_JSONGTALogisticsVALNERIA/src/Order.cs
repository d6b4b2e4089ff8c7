/*
 * Wraps a LogisticsOrder2 as an editable, bindable order. The constructor stores the source and
 * calls Reset, which copies the order number, tracking number, recipient fields and products into
 * change-notifying properties. Each setter stores the new value and raises PropertyChanged only
 * when it differs, so bindings refresh without redundant events. Products become OrderProduct
 * items in an ObservableCollection, and validation flows upward through IDataErrorInfo: the
 * order's ContainProduct check gathers each product's Error text, and Error joins the checks.
 * Edits stay on the wrapper until Reset copies the mapped fields from Source again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Logistics.VALNERIA
{
    public class Order : INotifyPropertyChanged, IDataErrorInfo
    {
        #region constructors

        /// <summary>
        /// Source must be set before Reset runs, because Reset reads every value from it. Rejecting
        /// a null order here means Reset never dereferences a null Source.
        /// </summary>
        public Order(LogisticsOrder2 order)
        {
            if (order == null)
            {
                throw new ArgumentNullException("data");
            }

            this.Source = order;
            this.Reset();
        }
        #endregion

        #region property changed

        /// <summary>
        /// Handlers live in a private delegate field marked NonSerialized, so formatters that honor
        /// that attribute skip the subscribers.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// The handler is copied to a local first. If the last subscriber is removed between the
        /// null check and the call, the invocation still uses the non-null copy.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = _propertyChanged;

            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Only the constructor assigns Source, so Reset always restores from the same wrapped
        /// order.
        /// </summary>
        public LogisticsOrder2 Source
        {
            get;
            private set;
        }

        /// <summary>
        /// Values are copied through the public setters, so each field that actually changes raises
        /// its own PropertyChanged. ExtraService, RecipientCompany, RecipientHouseNo, ErrorMessage
        /// and IsSubmitted are not touched here and keep whatever value they had.
        /// </summary>
        public void Reset()
        {
            this.OrderNumber = this.Source.Number;
            // Source.OldLogistics and Source.Receiver must be non-null. Otherwise this line or the
            // next throws NullReferenceException.
            this.TrackingNumber = this.Source.OldLogistics.TrackingNumber;
            this.RecipientName = this.Source.Receiver.Name;
            this.RecipientAddress = this.Source.Receiver.Street;
            this.RecipientAddress1 = this.Source.Receiver.Street1;
            this.RecipientAddress2 = this.Source.Receiver.Street2;
            this.RecipientCity = this.Source.Receiver.City;
            this.RecipientProvince = this.Source.Receiver.Province;
            this.RecipientPostCode = this.Source.Receiver.Postcode;
            this.RecipientCountryCode = this.Source.Receiver.Country;
            this.RecipientTelephone = this.Source.Receiver.Tel;
            this.RecipientMobile = this.Source.Receiver.Mobile;
            this.RecipientEmail = this.Source.Receiver.Email;
            // Tariff is cleared rather than read from the source, so every Reset discards an
            // entered tariff.
            this.Tariff = "";
            // When the source has no products (a null or empty list), ContainProduct is left as it
            // was. That is null on first construction, or the previous collection on a later
            // Reset.
            if (Source.Products != null && Source.Products.Count > 0)
            {
                // Each LogisticsProduct2 becomes a new OrderProduct, in source order. Edits made
                // through the UI therefore change the wrappers, not Source.Products.
                this.ContainProduct = new ObservableCollection<OrderProduct>(this.Source.Products.Select(p => new OrderProduct(p)).ToArray());
            }

        }
        /// <summary>
        /// 运单号
        /// </summary>
        private string _orderNumber;
        /// <summary>
        /// 运单号
        /// </summary>
        public string OrderNumber
        {
            get
            {
                return this._orderNumber;
            }
            set
            {
                // The != comparison on strings is by value, so assigning an equal string raises no
                // event.
                if (this._orderNumber != value)
                {
                    this._orderNumber = value;
                    this.OnPropertyChanged("OrderNumber");
                }
            }
        }

        /// <summary>
        /// 跟踪号
        /// </summary>
        private string _trackingNumber;
        /// <summary>
        /// 跟踪号
        /// </summary>
        public string TrackingNumber
        {
            get
            {
                return this._trackingNumber;
            }
            set
            {
                if (this._trackingNumber != value)
                {
                    this._trackingNumber = value;
                    this.OnPropertyChanged("TrackingNumber");
                }
            }
        }

        /// <summary>
        /// 拒收处理物流渠道
        /// </summary>
        private Channel _extraService;
        /// <summary>
        /// 拒收处理物流渠道
        /// </summary>
        public Channel ExtraService
        {
            get
            {
                return this._extraService;
            }
            set
            {
                if (this._extraService != value)
                {
                    this._extraService = value;
                    this.OnPropertyChanged("ExtraService");
                }
            }
        }
        /// <summary>
        /// 产品清单
        /// </summary>
        private ObservableCollection<OrderProduct> _containProduct;
        /// <summary>
        /// 产品清单
        /// </summary>
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get
            {
                return this._containProduct;
            }
            set
            {
                // Collections compare by reference here. Replacing the collection raises
                // ContainProduct, but adding or removing items does not; those changes are
                // reported only by the collection's own CollectionChanged.
                if (this._containProduct != value)
                {
                    this._containProduct = value;
                    this.OnPropertyChanged("ContainProduct");
                }
            }
        }
        /// <summary>
        /// 关税编码
        /// </summary>
        private string _tariff;
        /// <summary>
        /// 关税编码
        /// </summary>
        public string Tariff
        {
            get
            {
                return this._tariff;
            }
            set
            {
                if (this._tariff != value)
                {
                    this._tariff = value;
                    this.OnPropertyChanged("Tariff");
                }
            }
        }

        /// <summary>
        /// 收件人地址
        /// </summary>
        private string _recipientAddress;
        /// <summary>
        /// 收件人地址
        /// </summary>
        public string RecipientAddress
        {
            get
            {
                return _recipientAddress;
            }
            set
            {
                if (this._recipientAddress != value)
                {
                    this._recipientAddress = value;
                    this.OnPropertyChanged("RecipientAddress");
                }
            }
        }

        /// <summary>
        /// 收件人姓名
        /// </summary>
        private string _recipientName;
        /// <summary>
        /// 收件人姓名
        /// </summary>
        public string RecipientName
        {
            get
            {
                return _recipientName;
            }
            set
            {
                if (this._recipientName != value)
                {
                    this._recipientName = value;
                    this.OnPropertyChanged("RecipientName");
                }
            }
        }

        /// <summary>
        /// 收件人住址一
        /// </summary>
        private string _recipientAddress1;
        /// <summary>
        /// 收件人住址一
        /// </summary>
        public string RecipientAddress1
        {
            get
            {
                return _recipientAddress1;
            }
            set
            {
                if (this._recipientAddress1 != value)
                {
                    this._recipientAddress1 = value;
                    this.OnPropertyChanged("RecipientAddress1");
                }
            }
        }

        /// <summary>
        /// 收件人住址二
        /// </summary>
        private string _recipientAddress2;
        /// <summary>
        /// 收件人住址二
        /// </summary>
        public string RecipientAddress2
        {
            get
            {
                return _recipientAddress2;
            }
            set
            {
                if (this._recipientAddress2 != value)
                {
                    this._recipientAddress2 = value;
                    this.OnPropertyChanged("RecipientAddress2");
                }
            }
        }

        /// <summary>
        /// 收件城市
        /// </summary>
        private string _recipientCity;
        /// <summary>
        /// 收件城市
        /// </summary>
        public string RecipientCity
        {
            get
            {
                return _recipientCity;
            }
            set
            {
                if (this._recipientCity != value)
                {
                    this._recipientCity = value;
                    this.OnPropertyChanged("RecipientCity");
                }
            }
        }

        /// <summary>
        /// 收件人省/州
        /// </summary>
        private string _recipientProvince;
        /// <summary>
        /// 收件人省/州
        /// </summary>
        public string RecipientProvince
        {
            get
            {
                return _recipientProvince;
            }
            set
            {
                if (this._recipientProvince != value)
                {
                    this._recipientProvince = value;
                    this.OnPropertyChanged("RecipientProvince");
                }
            }
        }

        /// <summary>
        /// 收件人邮编
        /// </summary>
        private string _recipientPostCode;
        /// <summary>
        /// 收件人邮编
        /// </summary>
        public string RecipientPostCode
        {
            get
            {
                return _recipientPostCode;
            }
            set
            {
                if (this._recipientPostCode != value)
                {
                    this._recipientPostCode = value;
                    this.OnPropertyChanged("RecipientPostCode");
                }
            }
        }

        /// <summary>
        /// 收件国家简称
        /// </summary>
        private Country2 _recipientCountryCode;
        /// <summary>
        /// 收件国家简称
        /// </summary>
        public Country2 RecipientCountryCode
        {
            get
            {
                return _recipientCountryCode;
            }
            set
            {
                if (this._recipientCountryCode != value)
                {
                    this._recipientCountryCode = value;
                    this.OnPropertyChanged("RecipientCountryCode");
                }
            }
        }

        /// <summary>
        /// 收件人固定电话
        /// </summary>
        private string _recipientTelephone;
        /// <summary>
        /// 收件人固定电话
        /// </summary>
        public string RecipientTelephone
        {
            get
            {
                return _recipientTelephone;
            }
            set
            {
                if (this._recipientTelephone != value)
                {
                    this._recipientTelephone = value;
                    this.OnPropertyChanged("RecipientTelephone");
                }
            }
        }

        /// <summary>
        /// 收件人手机号码
        /// </summary>
        private string _recipientMobile;
        /// <summary>
        /// 收件人手机号码
        /// </summary>
        public string RecipientMobile
        {
            get
            {
                return _recipientMobile;
            }
            set
            {
                if (this._recipientMobile != value)
                {
                    this._recipientMobile = value;
                    this.OnPropertyChanged("RecipientMobile");
                }
            }
        }

        /// <summary>
        /// 收件人邮件地址
        /// </summary>
        private string _recipientEmail;
        /// <summary>
        /// 收件人邮件地址
        /// </summary>
        public string RecipientEmail
        {
            get
            {
                return _recipientEmail;
            }
            set
            {
                if (this._recipientEmail != value)
                {
                    this._recipientEmail = value;
                    this.OnPropertyChanged("RecipientEmail");
                }
            }
        }

        /// <summary>
        /// 收件人单位
        /// </summary>
        private string _recipientCompany;
        /// <summary>
        /// 收件人单位
        /// </summary>
        public string RecipientCompany
        {
            get
            {
                return _recipientCompany;
            }
            set
            {
                if (this._recipientCompany != value)
                {
                    this._recipientCompany = value;
                    this.OnPropertyChanged("RecipientCompany");
                }
            }
        }

        /// <summary>
        /// 门牌号码
        /// </summary>
        private string _recipientHouseNo;
        /// <summary>
        /// 门牌号码
        /// </summary>
        public string RecipientHouseNo
        {
            get
            {
                return _recipientHouseNo;
            }
            set
            {
                if (this._recipientHouseNo != value)
                {
                    this._recipientHouseNo = value;
                    this.OnPropertyChanged("RecipientHouseNo");
                }
            }
        }
		/// <summary>
        /// 错误信息
        /// </summary>
        private string _errorMessage;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this._errorMessage;
            }
            // HasErrorMessage has no setter or field of its own, so this setter must announce it
            // as well. Without the second notification, bindings on HasErrorMessage would not
            // refresh.
            set
            {
                if (this._errorMessage != value)
                {
                    this._errorMessage = value;
                    this.OnPropertyChanged("ErrorMessage");
                    this.OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        /// <summary>
        /// 是否有错误信息
        /// </summary>
        public bool HasErrorMessage
        {
            get
            {
                // Whitespace-only text counts as no error: for example, " " gives false.
                return !string.IsNullOrWhiteSpace(this.ErrorMessage);
            }
        }

        /// <summary>
        /// 是否已提交
        /// </summary>
        private bool _isSubmitted;

        /// <summary>
        /// 是否已提交
        /// </summary>
        public bool IsSubmitted
        {
            get
            {
                return _isSubmitted;
            }
            set
            {
                if (_isSubmitted != value)
                {
                    this._isSubmitted = value;
                    this.OnPropertyChanged("IsSubmitted");
                }
            }
        }

        /// <summary>
        /// Calls the indexer for each listed name and joins the non-blank results with
        /// Environment.NewLine. The "Remark" lookup falls to the indexer's default branch and
        /// yields an empty string, so only the ContainProduct result can appear.
        /// </summary>
        public string Error
        {
            get
            {
                var errors = new[] {
                this["Remark"],//备注
                this["ContainProduct"],

            };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Per-property validation for IDataErrorInfo. Any name other than ContainProduct returns
        /// an empty string, meaning no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {

                    case "ContainProduct":
                        // A product with no error contributes an empty string, so the joined text
                        // can consist of separators only. Two valid products give "\r\n", which is
                        // whitespace and counts as no error. One product missing its SKU plus one
                        // valid product give the SKU message followed by "\r\n", which is
                        // returned.
                        if (this.ContainProduct != null && !string.IsNullOrWhiteSpace(string.Join("\r\n", this.ContainProduct.Select(o => o.Error))))
                            return string.Join("\r\n", this.ContainProduct.Select(o => o.Error));
                        // A null ContainProduct, or a set of all-valid products, breaks out and
                        // reaches the final empty-string return.
                        break;
                    default:
                        return string.Empty;
                }

                return string.Empty;
            }
        }
    }
}
