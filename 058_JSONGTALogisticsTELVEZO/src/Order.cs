/*
 * Editable, bindable view of one LogisticsOrder2 for TELVEZO: the constructor keeps the source
 * order and Reset copies its number, tracking number and receiver fields into change-notifying
 * properties, sets order defaults and wraps each source product in an OrderProduct. Every setter
 * raises PropertyChanged only when the value differs, so bindings refresh without redundant
 * events. Validation through IDataErrorInfo requires a shipping channel and folds in each
 * product's own Error text, so one product without a SKU makes the whole order report an error.
 * ErrorMessage and IsSubmitted carry the per-order outcome for the UI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.TELVEZO
{
    public class Order : INotifyPropertyChanged, IDataErrorInfo
    {
        #region    "变量"

        string _orderNumber;    //单号
        string refNo;   //参考号
        /// <summary>
        /// 内件类型标识
        /// 0: 不需要
        /// 1: 需要
        /// </summary>
         Channel contentIndicator;

        string _currency;   //货币
        int _insuranceValue;    //保价金额
        string remarks; //备注
        string _trackingNumber; //跟踪号
        Channel _orderChannel;
        /// <summary>
        /// Stays null until Reset finds at least one source product.
        /// </summary>
        ObservableCollection<OrderProduct> _containProduct;
        /// <summary>
        /// Holds the receiver's Street, kept apart from the Street1 and Street2 lines.
        /// </summary>
        string _recipientAddress;
        #endregion

        #region
        string _recipientName;    //收件人姓名
        string _recipientAddress1;    //地址
        string _recipientAddress2;    //地址
        string _recipientCity;    //收件人城市
        string _recipientProvince;    //收件人省份
        string _recipientPostCode;    //邮编
        string _recipientCountryCode;    //收件人国家代码
        string _recipientTelephone;   //收件人电话
        string _recipientMobile;    //收件人手机号码
        string _recipientEmail;   //收件人Email地址
        string _recipientCompany;   //收件公司
        /// <summary>
        /// RecipientCompany and RecipientHouseNo are never filled by Reset, so they start null and
        /// keep whatever the user types.
        /// </summary>
        string _recipientHouseNo;   //门牌号
        /// <summary>
        /// Neither _errorMessage nor _isSubmitted is touched by Reset, so resetting an order keeps
        /// its last submission outcome.
        /// </summary>
        string _errorMessage;
        bool _isSubmitted;
        #endregion

        #region "PROPERTYCHANGED 事件处理"
        /// <summary>
        /// 属性值已经被修改触发的事件
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 当属性修改后的事件
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raised only when at least one handler is attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        } 
        #endregion

        /// <summary>
        /// Reset reads from Source on every call; the shown code assigns it only in the
        /// constructor.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        public Order(LogisticsOrder2 order)
        {
            if (order == null)
            {
                // A null order throws before Source is set, so Reset never runs against null.
                throw new ArgumentNullException("data");
            }

            this.Source = order;

            // Running Reset here means a new Order already mirrors its source.
            this.Reset();
        }

        /// <summary>
        /// Shared by every Order; Reset takes the first entry, code 0, as the default content
        /// indicator.
        /// </summary>
        public static List<Channel> ContentIndicators = new List<Channel> { new Channel(0, "不需要"), new Channel(1, "需要") };

        /// <summary>
        /// Overwrites the copied fields and defaults from Source, discarding user edits to them;
        /// RecipientCompany, RecipientHouseNo, Remarks, OrderChannel, ErrorMessage and IsSubmitted
        /// are left as they are. Source.Receiver and Source.OldLogistics are dereferenced directly,
        /// so both must be non-null or a NullReferenceException is thrown. Country code becomes
        /// null when the receiver has no Country.
        /// </summary>
        public void Reset()
        {
            //单号
            this.OrderNumber = this.Source.Number;
            //跟踪号
            this.TrackingNumber = this.Source.OldLogistics.TrackingNumber;

            //收件人姓名
            this.RecipientName = this.Source.Receiver.Name;
            //收件人地址
            this.RecipientAddress = this.Source.Receiver.Street;
            //收件人地址1
            this.RecipientAddress1 = this.Source.Receiver.Street1;
            //收件人地址2
            this.RecipientAddress2 = this.Source.Receiver.Street2;
            //收件人城市
            this.RecipientCity = this.Source.Receiver.City;
            //收件人省份
            this.RecipientProvince = this.Source.Receiver.Province;
            //收件人邮编
            this.RecipientPostCode = this.Source.Receiver.Postcode;
            //收件人国家二字码
            this.RecipientCountryCode = this.Source.Receiver.Country == null ? null : this.Source.Receiver.Country.Code;
            //收件人电话
            this.RecipientTelephone = this.Source.Receiver.Tel;
            //收件人手机号码
            this.RecipientMobile = this.Source.Receiver.Mobile;
            //收件人Email地址
            this.RecipientEmail = this.Source.Receiver.Email;

            //以下是订单信息
            //内件类型标识
            this.ContentIndicator = ContentIndicators.FirstOrDefault();

            //保价金额
            this.InsuranceValue = 0;
            //货币代码
            this.Currency = "USD";
            //报关产品

            if (this.Source.Products != null && this.Source.Products.Count > 0)
            {
                // Products are only replaced when the source has at least one; with none,
                // ContainProduct keeps its previous collection, which is null after the first
                // Reset. The wrappers are copied into a new collection, so later changes to
                // Source.Products do not appear here.
                this.ContainProduct = new ObservableCollection<OrderProduct>(this.Source.Products.Select(p => new OrderProduct(p)).ToArray());
            }

            //客户参考号
            this.RefNo = this.Source.Number;
        }

        #region 参考号
        /// <summary>
        /// 单号(自定义)
        /// </summary>
        public string OrderNumber
        {
            get
            {
                return _orderNumber;
            }
            set
            {
                // Same pattern in every setter of this class: assignment and PropertyChanged
                // happen only when the new value differs, so assigning the current value again
                // raises nothing.
                if (_orderNumber != value)
                {
                    _orderNumber = value;
                    OnPropertyChanged("OrderNumber");
                }
            }
        }
        /// <summary>
        /// 参考号
        /// </summary>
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
                    OnPropertyChanged("RefNo");
                }
            }
        }

        /// <summary>
        /// 内件类型标识
        /// 0: 不需要
        /// 1: 需要
        /// </summary>
        public Channel ContentIndicator
        {
            get
            {
                return this.contentIndicator;
            }
            set
            {
                if (this.contentIndicator != value)
                {
                    this.contentIndicator = value;
                    OnPropertyChanged("ContentIndicator");
                }
            }
        }

        /// <summary>
        /// 货币代码
        /// </summary>
        public string Currency
        {
            get
            {
                return _currency;
            }
            set
            {
                if (_currency != value)
                {
                    _currency = value;
                    OnPropertyChanged("Currency");
                }
            }
        }

        /// <summary>
        /// 保价金额
        /// </summary>
        public int InsuranceValue
        {
            get
            {
                return _insuranceValue;
            }
            set
            {
                if (_insuranceValue != value)
                {
                    _insuranceValue = value;
                    OnPropertyChanged("InsuranceValue");
                }
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks
        {
            get
            {
                return this.remarks;
            }
            set
            {
                if (this.remarks != value)
                {
                    this.remarks = value;
                    OnPropertyChanged("Remarks");
                }
            }
        }
        #endregion


        #region "物流信息"
        /// <summary>
        /// 物流跟踪号
        /// </summary>
        public string TrackingNumber
        {
            get
            {
                return _trackingNumber;
            }
            set
            {
                if (_trackingNumber != value)
                {
                    _trackingNumber = value;
                    OnPropertyChanged("TrackingNumber");
                }
            }
        }


        /// <summary>
        /// 物流方式
        /// </summary>
        public Channel OrderChannel
        {
            get
            {
                return _orderChannel;
            }
            set
            {
                if (_orderChannel != value)
                {
                    _orderChannel = value;
                    OnPropertyChanged("OrderChannel");
                }
            }
        }

        public ObservableCollection<OrderProduct> ContainProduct
        {
            get
            {
                return _containProduct;
            }
            set
            {
                // Only replacing the whole collection raises ContainProduct; adding, removing or
                // editing products inside it raises nothing on the Order itself.
                if (_containProduct != value)
                {
                    _containProduct = value;
                    OnPropertyChanged("ContainProduct");
                }
            }
        } 
        #endregion

        #region "收件人信息"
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
                if (_recipientAddress != value)
                {
                    _recipientAddress = value;
                    OnPropertyChanged("RecipientAddress");
                }
            }
        }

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
                if (_recipientName != value)
                {
                    _recipientName = value;
                    OnPropertyChanged("RecipientName");
                }
            }
        }

        /// <summary>
        /// 收件人地址1
        /// </summary>
        public string RecipientAddress1
        {
            get
            {
                return _recipientAddress1;
            }
            set
            {
                if (_recipientAddress1 != value)
                {
                    _recipientAddress1 = value;
                    OnPropertyChanged("RecipientAddress1");
                }
            }
        }

        /// <summary>
        /// 收件人地址2
        /// </summary>
        public string RecipientAddress2
        {
            get
            {
                return _recipientAddress2;
            }
            set
            {
                if (_recipientAddress2 != value)
                {
                    _recipientAddress2 = value;
                    OnPropertyChanged("RecipientAddress2");
                }
            }
        }

        /// <summary>
        /// 收件人城市
        /// </summary>
        public string RecipientCity
        {
            get
            {
                return _recipientCity;
            }
            set
            {
                if (_recipientCity != value)
                {
                    _recipientCity = value;
                    OnPropertyChanged("RecipientCity");
                }
            }
        }

        /// <summary>
        /// 收件人省份
        /// </summary>
        public string RecipientProvince
        {
            get
            {
                return _recipientProvince;
            }
            set
            {
                if (_recipientProvince != value)
                {
                    _recipientProvince = value;
                    OnPropertyChanged("RecipientProvince");
                }
            }
        }

        /// <summary>
        /// 邮编
        /// </summary>
        public string RecipientPostCode
        {
            get
            {
                return _recipientPostCode;
            }
            set
            {
                if (_recipientPostCode != value)
                {
                    _recipientPostCode = value;
                    OnPropertyChanged("RecipientPostCode");
                }
            }
        }

        /// <summary>
        /// 收件人国家代码
        /// </summary>
        public string RecipientCountryCode
        {
            get
            {
                return _recipientCountryCode;
            }
            set
            {
                if (_recipientCountryCode != value)
                {
                    _recipientCountryCode = value;
                    OnPropertyChanged("RecipientCountryCode");
                }
            }
        }

        /// <summary>
        /// 收件人电话
        /// </summary>
        public string RecipientTelephone
        {
            get
            {
                return _recipientTelephone;
            }
            set
            {
                if (_recipientTelephone != value)
                {
                    _recipientTelephone = value;
                    OnPropertyChanged("RecipientTelephone");
                }
            }
        }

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
                if (_recipientMobile != value)
                {
                    _recipientMobile = value;
                    OnPropertyChanged("RecipientMobile");
                }
            }
        }

        /// <summary>
        /// 收件人Email地址
        /// </summary>
        public string RecipientEmail
        {
            get
            {
                return _recipientEmail;
            }
            set
            {
                if (_recipientEmail != value)
                {
                    _recipientEmail = value;
                    OnPropertyChanged("RecipientEmail");
                }
            }
        }

        /// <summary>
        /// 收件公司
        /// </summary>
        public string RecipientCompany
        {
            get
            {
                return _recipientCompany;
            }
            set
            {
                if (_recipientCompany != value)
                {
                    _recipientCompany = value;
                    OnPropertyChanged("RecipientCompany");
                }
            }
        }

        /// <summary>
        /// 门牌号
        /// </summary>
        public string RecipientHouseNo
        {
            get
            {
                return _recipientHouseNo;
            }
            set
            {
                if (_recipientHouseNo != value)
                {
                    _recipientHouseNo = value;
                    OnPropertyChanged("RecipientHouseNo");
                }
            }
        } 
        #endregion

        #region 订单状态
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
                    // HasErrorMessage is computed from ErrorMessage, so it is announced here too;
                    // without this, bindings to it would not refresh.
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        public bool HasErrorMessage
        {
            get
            {
                // Whitespace-only text counts as no error, so ErrorMessage " " gives false.
                return !String.IsNullOrWhiteSpace(this.ErrorMessage);
            }
        }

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

        #region IDataErrorInfo Members

        public string Error
        {
            get
            {
                // Collects the messages for OrderChannel, Remark and ContainProduct; "Remark" has
                // no case in the indexer, so it always yields an empty string.
                string[] errors = new[] { this["OrderChannel"], this["Remark"], this["ContainProduct"] };

                // Blank entries are dropped before joining with Environment.NewLine, so a valid
                // order gives an empty string, while a missing channel plus one product without
                // SKU gives two lines.
                return String.Join(Environment.NewLine, errors.Where(e => !String.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "OrderChannel":
                        // Only a null OrderChannel fails; Reset never sets one, so a fresh Order
                        // reports this error until a channel is chosen.
                        if (this.OrderChannel == null)
                        {
                            return "物流方式不能为空";
                        }
                        break;
                    case "ContainProduct":
                        // Each product contributes its Error joined by "\r\n"; with two valid
                        // products the join is "\r\n", which counts as whitespace, so no error is
                        // reported. A null collection also passes.
                        if (this.ContainProduct != null && !string.IsNullOrWhiteSpace(string.Join("\r\n", this.ContainProduct.Select(o => o.Error))))
                        {
                            // The full join is returned, so blank entries from valid products stay
                            // in place: products invalid, valid, invalid give
                            // "Sku不能为空\r\n\r\nSku不能为空".
                            return string.Join("\r\n", this.ContainProduct.Select(o => o.Error));
                        }
                        break;
                }

                // Any other column, including every recipient field, is reported valid with an
                // empty string.
                return string.Empty;
            }
        }

        #endregion
    }
}
