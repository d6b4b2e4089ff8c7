/*
 * A bindable, editable view of one LogisticsOrder2. The constructor keeps the source order and
 * calls Reset, which copies the receiver fields, duty number, remark and product list into
 * change-notifying properties. Each setter raises PropertyChanged only when the new value differs
 * from the stored one. Edits therefore stay in this object and never flow back into Source.
 * Validation goes through IDataErrorInfo: the indexer checks the channel, the remark and every
 * product's own Error, and Error joins those results. The shipper fields, channel, order remark,
 * recipient company and house number, error message and submitted flag are not filled by Reset and
 * must be set elsewhere.
 */
using JSON.GTA.API.Contract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.RENLALOR
{
    public class Order : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The handler field is explicit so it can carry NonSerialized, which keeps subscribers out
        /// of any serialization of the order.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Delegate.Combine and Remove both accept null, so the first subscription and the last
        /// removal need no special case.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value); }
        }

        /// <summary>
        /// Raises the event synchronously on the calling thread; nothing happens when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Assigned only in the constructor; Reset re-reads from it, so it acts as the unchanged
        /// original.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        public Order(LogisticsOrder2 order)
        {
            // Checked before Reset, which dereferences Source.
            if (order == null)
                throw new ArgumentNullException("data");
            Source = order;
            // During construction nobody has subscribed yet, so the notifications raised by Reset
            // reach no one.
            Reset();
        }

        /// <summary>
        /// Discards edits to the mapped properties and copies them from Source again, raising
        /// PropertyChanged for each value that differs. Source.OldLogistics and Source.Receiver are
        /// dereferenced directly, so both must be non-null. Properties not listed here keep their
        /// current values.
        /// </summary>
        public void Reset()
        {
            OrderNumber = Source.Number;
            TrackingNumber = Source.OldLogistics.TrackingNumber;
            RecipientName = Source.Receiver.Name;
            RecipientAddress = Source.Receiver.Street;
            RecipientAddress1 = Source.Receiver.Street1;
            RecipientAddress2 = Source.Receiver.Street2;
            RecipientCity = Source.Receiver.City;
            RecipientProvince = Source.Receiver.Province;
            RecipientPostCode = Source.Receiver.Postcode;
            RecipientCountryCode = Source.Receiver.Country;
            RecipientTelephone = Source.Receiver.Tel;
            RecipientMobile = Source.Receiver.Mobile;
            RecipientEmail = Source.Receiver.Email;

            CpjCnpj = Source.DutyCpf;
            // A blank or whitespace-only source remark becomes "NO", so the Remark rule in the
            // indexer passes right after Reset unless the remark is cleared later.
            Remark = string.IsNullOrWhiteSpace(Source.Remark) ? "NO" : Source.Remark;
            // With a null or empty product list ContainProduct is left untouched: null for a fresh
            // order, or the previous collection on a later Reset.
            if (Source.Products != null && Source.Products.Count > 0)
                ContainProduct = new ObservableCollection<OrderProduct>((from p in Source.Products select new OrderProduct(p)).ToArray());

        }

        #region Property

        #region OrderNumber

        private string _orderNumber;
        public string OrderNumber
        {
            get
            {
                return _orderNumber;
            }
            set
            {
                // Strings compare by value, so assigning the same text again raises no
                // notification; every setter below follows this pattern.
                if (this._orderNumber != value)
                {
                    this._orderNumber = value;

                    OnPropertyChanged("OrderNumber");
                }

            }
        }

        #endregion

        #region TrackingNumber

        private string _trackingNumber;
        public string TrackingNumber
        {
            get
            {
                return _trackingNumber;
            }
            set
            {
                if (this._trackingNumber != value)
                {
                    this._trackingNumber = value;

                    OnPropertyChanged("TrackingNumber");

                }

            }
        }

        #endregion


        #region OrderChannel

        /// <summary>
        /// Not set by Reset; the indexer reports it as required, so Error stays non-empty until a
        /// channel is assigned.
        /// </summary>
        private Channel _orderChannel;
        public Channel OrderChannel
        {
            get
            {
                return _orderChannel;
            }
            set
            {
                if (this._orderChannel != value)
                {
                    this._orderChannel = value;

                    OnPropertyChanged("OrderChannel");
                }

            }
        }

        #endregion


        #region ContainProduct

        /// <summary>
        /// Notifies only when the whole collection is replaced; adding or removing items is
        /// reported by the collection itself.
        /// </summary>
        private ObservableCollection<OrderProduct> _containProduct;
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get
            {
                return _containProduct;
            }
            set
            {
                if (this._containProduct != value)
                {
                    this._containProduct = value;

                    OnPropertyChanged("ContainProduct");
                }

            }
        }

        #endregion


        #region Remark

        /// <summary>
        /// Filled by Reset from Source.Remark with a "NO" fallback, and required non-blank by the
        /// indexer.
        /// </summary>
        private string _remark;
        public string Remark
        {
            get
            {
                return _remark;
            }
            set
            {
                if (this._remark != value)
                {
                    this._remark = value;

                    OnPropertyChanged("Remark");
                }

            }
        }

        #endregion

        #region CpjCnpj

        /// <summary>
        /// Filled by Reset from Source.DutyCpf.
        /// </summary>
        private string _cpjCnpj;
        /// <summary>
        ///     CPF/CNPJ
        /// </summary>
        public string CpjCnpj
        {
            get
            {
                return _cpjCnpj;
            }
            set
            {
                if (this._cpjCnpj != value)
                {
                    this._cpjCnpj = value;

                    OnPropertyChanged("CpjCnpj");
                }

            }
        }

        #endregion

        #region OrderRemark

        /// <summary>
        /// Separate from Remark: not filled by Reset and not validated.
        /// </summary>
        private string _orderRemark;
        public string OrderRemark
        {
            get
            {
                return _orderRemark;
            }
            set
            {
                if (this._orderRemark != value)
                {
                    this._orderRemark = value;

                    OnPropertyChanged("OrderRemark");
                }

            }
        }

        #endregion


        #region RecipientAddress

        /// <summary>
        /// Filled by Reset from Source.Receiver.Street; Address1 and Address2 below take Street1
        /// and Street2.
        /// </summary>
        private string _recipientAddress;
        /// <summary>
        ///     详细地址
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

                    OnPropertyChanged("RecipientAddress");
                }

            }
        }

        #endregion

        #region RecipientName

        private string _recipientName;
        /// <summary>
        ///     收件人姓名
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

                    OnPropertyChanged("RecipientName");

                }

            }
        }

        #endregion

        #region RecipientAddress1

        private string _recipientAddress1;
        /// <summary>
        ///     地址一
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

                    OnPropertyChanged("RecipientAddress1");
                }

            }
        }

        #endregion

        #region RecipientAddress2

        private string _recipientAddress2;
        /// <summary>
        ///     地址二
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

                    OnPropertyChanged("RecipientAddress2");
                }

            }
        }

        #endregion

        #region RecipientCity

        private string _recipientCity;
        /// <summary>
        ///     收件人城市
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

                    OnPropertyChanged("RecipientCity");
                }

            }
        }

        #endregion

        #region RecipientProvince

        private string _recipientProvince;
        /// <summary>
        ///     收件人省份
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

                    OnPropertyChanged("RecipientProvince");
                }

            }
        }

        #endregion

        #region RecipientPostCode

        private string _recipientPostCode;
        /// <summary>
        ///     收件人邮编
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

                    OnPropertyChanged("RecipientPostCode");
                }

            }
        }

        #endregion

        #region RecipientCountryCode

        /// <summary>
        /// Holds a Country2 value taken from Source.Receiver.Country, not a string.
        /// </summary>
        private Country2 _recipientCountryCode;
        /// <summary>
        ///     收件人国家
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

                    OnPropertyChanged("RecipientCountryCode");
                }

            }
        }

        #endregion

        #region RecipientTelephone

        private string _recipientTelephone;
        /// <summary>
        ///     收件人电话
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

                    OnPropertyChanged("RecipientTelephone");

                }

            }
        }

        #endregion

        #region RecipientMobile

        private string _recipientMobile;
        /// <summary>
        ///     收件人手机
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

                    OnPropertyChanged("RecipientMobile");
                }

            }
        }

        #endregion

        #region RecipientEmail

        private string _recipientEmail;
        /// <summary>
        ///     收件人邮箱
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

                    OnPropertyChanged("RecipientEmail");
                }

            }
        }

        #endregion

        #region RecipientCompany

        /// <summary>
        /// Neither RecipientCompany nor RecipientHouseNo below is filled by Reset.
        /// </summary>
        private string _recipientCompany;
        /// <summary>
        ///     收件公司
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

                    OnPropertyChanged("RecipientCompany");
                }

            }
        }

        #endregion

        #region RecipientHouseNo

        private string _recipientHouseNo;
        /// <summary>
        ///     门牌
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

                    OnPropertyChanged("RecipientHouseNo");
                }

            }
        }

        #endregion

        #region ShippertName

        /// <summary>
        /// The shipper group uses _shipper field names but Shippert property names. Notifications
        /// must carry the property name, because bindings subscribe by that name.
        /// </summary>
        private string _shipperName;
        /// <summary>
        ///     发件人姓名
        /// </summary>
        public string ShippertName
        {
            get
            {
                return _shipperName;
            }
            set
            {
                if (this._shipperName != value)
                {
                    this._shipperName = value;

                    // Passing the field name here instead of "ShippertName" would leave bound
                    // controls stale.
                    OnPropertyChanged("ShippertName");

                }

            }
        }

        #endregion

        #region ShippertCompany

        private string _shipperCompany;
        public string ShippertCompany
        {
            get
            {
                return _shipperCompany;
            }
            set
            {
                if (this._shipperCompany != value)
                {
                    this._shipperCompany = value;

                    OnPropertyChanged("ShippertCompany");
                }

            }
        }

        #endregion

        #region ShippertHouseNo

        private string _shipperHouseNo;
        public string ShippertHouseNo
        {
            get
            {
                return _shipperHouseNo;
            }
            set
            {
                if (this._shipperHouseNo != value)
                {
                    this._shipperHouseNo = value;

                    OnPropertyChanged("ShippertHouseNo");
                }

            }
        }

        #endregion

        #region ShippertAddress1

        private string _shipperAddress1;
        public string ShippertAddress1
        {
            get
            {
                return _shipperAddress1;
            }
            set
            {
                if (this._shipperAddress1 != value)
                {
                    this._shipperAddress1 = value;

                    OnPropertyChanged("ShippertAddress1");
                }

            }
        }

        #endregion

        #region ShippertAddress2

        private string _shipperAddress2;
        public string ShippertAddress2
        {
            get
            {
                return _shipperAddress2;
            }
            set
            {
                if (this._shipperAddress2 != value)
                {
                    this._shipperAddress2 = value;

                    OnPropertyChanged("ShippertAddress2");
                }

            }
        }

        #endregion

        #region ShippertCity

        private string _shipperCity;
        public string ShippertCity
        {
            get
            {
                return _shipperCity;
            }
            set
            {
                if (this._shipperCity != value)
                {
                    this._shipperCity = value;

                    OnPropertyChanged("ShippertCity");
                }

            }
        }

        #endregion

        #region ShippertProvince

        private string _shipperProvince;
        public string ShippertProvince
        {
            get
            {
                return _shipperProvince;
            }
            set
            {
                if (this._shipperProvince != value)
                {
                    this._shipperProvince = value;

                    OnPropertyChanged("ShippertProvince");
                }

            }
        }

        #endregion

        #region ShippertPostCode

        private string _shipperPostCode;
        public string ShippertPostCode
        {
            get
            {
                return _shipperPostCode;
            }
            set
            {
                if (this._shipperPostCode != value)
                {
                    this._shipperPostCode = value;

                    OnPropertyChanged("ShippertPostCode");
                }

            }
        }

        #endregion

        #region ShippertCountryCode

        private string _shipperCountryCode;
        public string ShippertCountryCode
        {
            get
            {
                return _shipperCountryCode;
            }
            set
            {
                if (this._shipperCountryCode != value)
                {
                    this._shipperCountryCode = value;

                    OnPropertyChanged("ShippertCountryCode");

                }

            }
        }

        #endregion

        #region ShippertTelephone

        private string _shipperTelephone;
        public string ShippertTelephone
        {
            get
            {
                return _shipperTelephone;
            }
            set
            {
                if (this._shipperTelephone != value)
                {
                    this._shipperTelephone = value;

                    OnPropertyChanged("ShippertTelephone");
                }

            }
        }

        #endregion

        #region ShippertMobile

        private string _shipperMobile;
        public string ShippertMobile
        {
            get
            {
                return _shipperMobile;
            }
            set
            {
                if (this._shipperMobile != value)
                {
                    this._shipperMobile = value;

                    OnPropertyChanged("ShippertMobile");
                }

            }
        }

        #endregion

        #region ShippertEmail

        private string _shipperEmail;
        public string ShippertEmail
        {
            get
            {
                return _shipperEmail;
            }
            set
            {
                if (this._shipperEmail != value)
                {
                    this._shipperEmail = value;

                    OnPropertyChanged("ShippertEmail");
                }

            }
        }

        #endregion


        #region ErrorMessage

        /// <summary>
        /// Free text for an error reported outside IDataErrorInfo; Reset never clears it.
        /// </summary>
        private string _errorMessage;
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                if (this._errorMessage != value)
                {
                    this._errorMessage = value;

                    OnPropertyChanged("ErrorMessage");
                    // HasErrorMessage is computed and has no setter of its own, so this setter
                    // also raises its notification; without it, bound controls would not refresh.
                    OnPropertyChanged("HasErrorMessage");
                }

            }
        }

        #endregion

        #region HasErrorMessage

        /// <summary>
        ///     是否有系统错误信息
        /// </summary>
        public bool HasErrorMessage
        {
            get
            {
                // An error message made only of whitespace counts as no error.
                return !string.IsNullOrWhiteSpace(this.ErrorMessage);
            }
        }

        #endregion

        #region IsSubmitted

        /// <summary>
        /// Not set by Reset, so it survives a reset of the order.
        /// </summary>
        private bool _isSubmitted;
        public bool IsSubmitted
        {
            get
            {
                return _isSubmitted;
            }
            set
            {
                if (this._isSubmitted != value)
                {
                    this._isSubmitted = value;

                    OnPropertyChanged("IsSubmitted");
                }

            }
        }

        #endregion


        #endregion
        #region IDataErrorInfo Members

        /// <summary>
        /// Joins the non-blank results of the three checks with newlines. For example, a null
        /// channel with remark "NO" and valid products yields only the channel message.
        /// </summary>
        public string Error
        {
            get
            {
                var results = new[] { this["OrderChannel"], this["Remark"], this["ContainProduct"] };
                return string.Join(Environment.NewLine, results.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Per-property validation called by binding. Unknown names and valid values return an
        /// empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "OrderChannel":
                        if (this.OrderChannel == null)
                            return "物流方式不能为空";
                        break;
                    case "Remark":
                        if (string.IsNullOrWhiteSpace(this.Remark))
                            return "打包要求不能为空";
                        break;
                    case "ContainProduct":
                        // Joins every product's Error with "\r\n". Two valid products give "" +
                        // "\r\n" + "" = "\r\n", which is whitespace, so nothing is reported. If
                        // the second of two products lacks a SKU, the result is "\r\nSku不能为空",
                        // with the blank first line kept.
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
