/*
 * Wraps one LogisticsOrder2 as an editable, bindable order. The constructor stores the source and
 * calls Reset, which copies the number, old tracking number, receiver details and products into
 * properties. Those properties raise PropertyChanged only when a value actually changes.
 * IDataErrorInfo lets WPF bindings show validation: the indexer checks the logistics channel and
 * each product's own Error, and Error gathers the non-empty messages. ErrorMessage and IsSubmitted
 * carry per-order status that is set from outside this class.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.ZENMEREL
{
    /// <summary>
    /// 订单
    /// </summary>
    public class Order : INotifyPropertyChanged, IDataErrorInfo
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 原始数据
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// Backing fields; Reset fills only some of them, so OrderChannel, RecipientCompany,
        /// RecipientHouseNo and TaxId keep whatever callers assign.
        /// </summary>
        string _orderNumber, _trackingNumber;
        private Channel _orderChannel;
        private ObservableCollection<OrderProduct> _containProduct;
        string _recipientAddress, _recipientName, _recipientAddress1, _recipientAddress2, _recipientCity;
        string _recipientProvince, _recipientPostCode;
        private Country2 _recipientCountryCode;
        string _recipientTelephone, _recipientMobile, _recipientEmail;
        string _recipientCompany, _recipientHouseNo, _taxId;
        int _goodNumber;

        string _errorMessage;
        bool _isSubmitted;

        public Order(LogisticsOrder2 order)
        {
            if (order == null)
            {
                // A null order is refused here because Reset reads Source straight away.
                throw new ArgumentNullException("data");
            }
            this.Source = order;
            this.Reset();
        }

        /// <summary>
        /// Overwrites edits with the source values, so calling it again discards changes to those
        /// fields. It expects Source.OldLogistics and Source.Receiver to be non-null, and it always
        /// sets GoodNumber back to 1.
        /// </summary>
        public void Reset()
        {
            this.OrderNumber = this.Source.Number;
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
            this.GoodNumber = 1;
            // With no products, the existing ContainProduct is left untouched, which is null for a
            // freshly built order. Otherwise a new collection replaces it, with one OrderProduct
            // wrapper per source product in the same order.
            if(this.Source.Products !=null && this.Source.Products.Count>0)
            {
                this.ContainProduct = new ObservableCollection<OrderProduct>(
                    this.Source.Products.Select(p => new OrderProduct(p)).ToArray());
            }
        }

        #region Public Properties
        /// <summary>
        /// 客户订单号，订单唯一标识
        /// </summary>
        public string OrderNumber
        {
            get { return this._orderNumber; }
            // Each setter compares with the stored value first, so assigning the same value again
            // raises no PropertyChanged; strings compare by content.
            set { if (this._orderNumber != value) { this._orderNumber = value; this.OnPropertyChanged("OrderNumber"); } }
        }

        /// <summary>
        /// 运单号,物流商包裹唯一编码
        /// </summary>
        public string TrackingNumber
        {
            get { return this._trackingNumber; }
            set { if (this._trackingNumber != value) { this._trackingNumber = value; this.OnPropertyChanged("TrackingNumber"); } }
        }

        /// <summary>
        /// 订单的物流方式
        /// </summary>
        public Channel OrderChannel
        {
            get { return this._orderChannel; }
            set { if (this._orderChannel != value) { this._orderChannel = value; this.OnPropertyChanged("OrderChannel"); } }
        }

        /// <summary>
        /// 申报物品集合
        /// </summary>
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get { return this._containProduct; }
            // Only replacing the whole collection notifies; adding, removing or editing products
            // raises nothing on the order itself.
            set { if (this._containProduct != value) { this._containProduct = value; this.OnPropertyChanged("ContainProduct"); } }
        }

        public string RecipientAddress
        {
            get { return this._recipientAddress; }
            set { if (this._recipientAddress != value) { this._recipientAddress = value; this.OnPropertyChanged("RecipientAddress"); } }
        }

        public string RecipientName
        {
            get { return this._recipientName; }
            set { if (this._recipientName != value) { this._recipientName = value; this.OnPropertyChanged("RecipientName"); } }
        }

        public string RecipientAddress1
        {
            get { return this._recipientAddress1; }
            set { if (this._recipientAddress1 != value) { this._recipientAddress1 = value; this.OnPropertyChanged("RecipientAddress1"); } }
        }

        public string RecipientAddress2
        {
            get { return this._recipientAddress2; }
            set { if (this._recipientAddress2 != value) { this._recipientAddress2 = value; this.OnPropertyChanged("RecipientAddress2"); } }
        }

        public string RecipientCity
        {
            get { return this._recipientCity; }
            set { if (this._recipientCity != value) { this._recipientCity = value; this.OnPropertyChanged("RecipientCity"); } }
        }

        public string RecipientProvince
        {
            get { return this._recipientProvince; }
            set { if (this._recipientProvince != value) { this._recipientProvince = value; this.OnPropertyChanged("RecipientProvince"); } }
        }

        public string RecipientPostCode
        {
            get { return this._recipientPostCode; }
            set { if (this._recipientPostCode != value) { this._recipientPostCode = value; this.OnPropertyChanged("RecipientPostCode"); } }
        }

        public Country2 RecipientCountryCode
        {
            get { return this._recipientCountryCode; }
            set { if (this._recipientCountryCode != value) { this._recipientCountryCode = value; this.OnPropertyChanged("RecipientCountryCode"); } }
        }

        public string RecipientTelephone
        {
            get { return this._recipientTelephone; }
            set { if (this._recipientTelephone != value) { this._recipientTelephone = value; this.OnPropertyChanged("RecipientTelephone"); } }
        }

        public string RecipientMobile
        {
            get { return this._recipientMobile; }
            set { if (this._recipientMobile != value) { this._recipientMobile = value; this.OnPropertyChanged("RecipientMobile"); } }
        }

        public string RecipientEmail
        {
            get { return this._recipientEmail; }
            set { if (this._recipientEmail != value) { this._recipientEmail = value; this.OnPropertyChanged("RecipientEmail"); } }
        }

        public string RecipientCompany
        {
            get { return this._recipientCompany; }
            set { if (this._recipientCompany != value) { this._recipientCompany = value; this.OnPropertyChanged("RecipientCompany"); } }
        }

        public string RecipientHouseNo
        {
            get { return this._recipientHouseNo; }
            set { if (this._recipientHouseNo != value) { this._recipientHouseNo = value; this.OnPropertyChanged("RecipientHouseNo"); } }
        }

        public string TaxId
        {
            get { return this._taxId; }
            set { if (this._taxId != value) { this._taxId = value; this.OnPropertyChanged("TaxId"); } }
        }

        public int GoodNumber
        {
            get { return this._goodNumber; }
            set { if (this._goodNumber != value) { this._goodNumber = value; this.OnPropertyChanged("GoodNumber"); } }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                    // HasErrorMessage is derived from ErrorMessage and has no setter, so its
                    // change is announced here.
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        public bool HasErrorMessage
        {
            get
            {
                // Whitespace-only text counts as no error.
                return !string.IsNullOrWhiteSpace(ErrorMessage);
            }
        }

        /// <summary>
        /// 获取或设置一个值表明该订单是否更新过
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
                    _isSubmitted = value;
                    OnPropertyChanged("IsSubmitted");
                }
            }
        }
        #endregion

        #region Implement IDataErrorInfo
        public string Error
        {
            get
            {
                // Five names are queried, but the indexer only checks OrderChannel and
                // ContainProduct. The other three fall through to an empty string and are dropped
                // by the filter below.
                var message = new[]{
					this["OrderChannel"],
					this["Remark"],
					this["ContainProduct"],
					this["GoodType"],
					this["RecipientCompany"]
				};
                // Example: with no channel and valid products, the result is just the channel
                // message. With both problems, the two messages are joined by a newline.
                return string.Join(Environment.NewLine, message.Where((e => !string.IsNullOrWhiteSpace(e))));
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Unknown or unchecked column names return an empty string, which means valid.
                switch (columnName)
                {
                    case "OrderChannel":
                        if (this.OrderChannel == null)
                        {
                            return "物流方式不能为空";
                        }
                        break;
                    case "ContainProduct":
                        // Each product's Error is empty when valid, so two valid products join to
                        // a bare "\r\n"; that counts as whitespace and passes. If the first of two
                        // products lacks a Chinese name, the returned text is that product's
                        // message followed by a line break.
                        if (this.ContainProduct != null && !string.IsNullOrWhiteSpace(string.Join("\r\n", this.ContainProduct.Select(o => o.Error))))
                        {
                            return string.Join("\r\n", this.ContainProduct.Select(o => o.Error));
                        }
                        break;
                }

                return string.Empty;
            }
        }
        #endregion
    }
}
