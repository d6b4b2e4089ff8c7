/*
 * Wraps a LogisticsOrder2 as an editable, bindable order form. Reset copies the number, the old
 * tracking number, the receiver details, products, tax number and remark from the source, and
 * fills defaults for currency, count and size. Every property raises PropertyChanged only when its
 * value changes, and ErrorMessage also refreshes the computed HasErrorMessage. The IDataErrorInfo
 * members check channel, goods type, products, mobile and tracking number. Choosing an
 * OrderChannel immediately posts a PackageTypeList request using the first stored account and
 * replaces Packages with the returned titles.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace JSON.GTA.Logistics.WELVIRIO
{
    /// <summary>
    /// 订单信息
    /// </summary>
    public class Order : INotifyPropertyChanged, IDataErrorInfo
    {
        #region 数据属性通知处理
        /// <summary>
        /// NonSerialized keeps subscribed handlers out of binary serialization of the order.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Explicit accessors route subscriptions to the backing field that OnPropertyChanged
        /// invokes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// Raises the event only when at least one handler is attached; with none it does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Static lists shared by every Order, so a change to one of them is seen by all orders.
        /// GoodTypeS and IsRemoteAreaS hold Channel objects built from two strings, while
        /// Currentcys and Docs hold plain strings.
        /// </summary>
        public static readonly List<Channel> GoodTypeS = new List<Channel>()
        {
            new Channel("文件","0"),
            new Channel("包裹","1"),
            new Channel("防水袋","2"),
        };

        /// <summary>
        /// Reset never assigns IsRemoteArea, so it stays null until set from outside.
        /// </summary>
        public static readonly List<Channel> IsRemoteAreaS = new List<Channel>()
        {
            new Channel("不偏远","0"),
            new Channel("偏远城市","1"),
        };

        /// <summary>
        /// 币种
        /// </summary>
        public static readonly List<string> Currentcys = new List<string>()
        {
            "RMB","HKD","AUD","EUR","GBP","USD"
        };

        public static readonly List<string> Docs = new List<string>()
        {
            "Catalogue","CERTIFICATE","CONTRACT","CREDIT NOTE","IDENTITY DOCUMENT","INVOICE","JOURNAL","MAGAZINE","Office Document","PASSPORT"
        };


        /// <summary>
        /// 源绑
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// Throws ArgumentNullException for a null order, then runs Reset so the form starts from
        /// the source's values.
        /// </summary>
        public Order(LogisticsOrder2 order)
        {
            if (order == null)
                throw new ArgumentNullException("data");
            this.Source = order;
            Reset();
        }

        /// <summary>
        /// 初始化状态
        /// </summary>
        public void Reset()
        {
            // Source.OldLogistics and Source.Receiver are read without null checks, so both must
            // be set or Reset throws NullReferenceException.
            this.OrderNumber = Source.Number;
            // The tracking number starts from the order's previous logistics record; the indexer
            // accepts it blank, but otherwise only letters and digits.
            this.TrackingNumber = Source.OldLogistics.TrackingNumber;

            // Receiver fields are copied one to one, with Street, Street1 and Street2 filling the
            // three address lines; each assignment notifies bound fields.
            this.RecipientName = Source.Receiver.Name;
            this.RecipientAddress = Source.Receiver.Street;
            this.RecipientAddress1 = Source.Receiver.Street1;
            this.RecipientAddress2 = Source.Receiver.Street2;
            this.RecipientCity = Source.Receiver.City;
            this.RecipientProvince = Source.Receiver.Province;
            this.RecipientPostCode = Source.Receiver.Postcode;
            this.RecipientCountryCode = Source.Receiver.Country;
            this.RecipientTelephone = Source.Receiver.Tel;
            this.RecipientMobile = Source.Receiver.Mobile;
            this.RecipientEmail = Source.Receiver.Email;

            // USD is picked from Currentcys rather than written directly, so Currency becomes null
            // if USD is ever removed from that shared list.
            this.Currency = Currentcys.FirstOrDefault(s => s == "USD");
            this.GoodNumber = 1;
            // Products are copied only when there are some. With none, ContainProduct keeps its
            // earlier value (null on the first Reset), which the validator treats as no product
            // error.
            if (Source.Products != null && Source.Products.Count > 0)
            {
                // Each source product gets its own OrderProduct wrapper in a fresh collection.
                this.ContainProduct = new ObservableCollection<OrderProduct>(Source.Products.Select(p => new OrderProduct(p)).ToArray());
            }
            // Service, TaxPay, BateryType and GoodDesc are cleared. OrderChannel, GoodType,
            // IsRemoteArea, Package, Packages, Doc, Weight, RecipientHouseNo, ErrorMessage and
            // IsSubmitted are not touched, so a second Reset keeps what was set for them.
            Service = string.Empty;
            TaxPay = string.Empty;
            BateryType = string.Empty;
            GoodDesc = string.Empty;
            // The company name defaults to the receiver's name.
            this.RecipientCompany = Source.Receiver.Name;
            // ReceiverTaxNo comes from the order's DutyCpf, while the other tax fields and the
            // IOSS number are cleared.
            this.ReceiverTaxNo = Source.DutyCpf;
            this.SenderTaxType = "";
            this.SenderTaxNo = "";
            this.SenderIOSS = "";
            this.ReceiverTaxType = "";
            // 留言
            this.Memo = Source.Remark;
            // Each dimension starts at 1; Weight is not set here, so a new order starts at 0 and a
            // later Reset keeps the typed weight.
            this.Width = 1;
            this.Length = 1;
            this.Height = 1;
        }

        #region 属性更改处理
        /// <summary>
        /// Every setter below follows one pattern: compare with the stored value, store it, then
        /// raise PropertyChanged with the property's name, so assigning an equal value raises
        /// nothing.
        /// </summary>
        private string _orderNumber;
        /// <summary>
        /// 物流单号
        /// </summary>
        public string OrderNumber
        {
            get { return _orderNumber; }
            set
            {
                if (_orderNumber != value)
                {
                    _orderNumber = value;
                    OnPropertyChanged("OrderNumber");
                }
            }
        }

        private string _trackingNumber;
        /// <summary>
        /// 物流单号
        /// </summary>
        public string TrackingNumber
        {
            get { return _trackingNumber; }
            set
            {
                if (_trackingNumber != value)
                {
                    _trackingNumber = value;
                    OnPropertyChanged("TrackingNumber");
                }
            }
        }

        private Channel _orderChannel;
        public Channel OrderChannel
        {
            get { return _orderChannel; }
            // After the new channel is stored and announced, a non-null channel runs GetBuildLable
            // with its Code, a blocking HTTP request on the setter's thread that replaces
            // Packages. Any failure is thrown out of the setter after the change is already
            // applied, and assigning null leaves the previous Packages in place.
            set { if (_orderChannel != value) { _orderChannel = value; OnPropertyChanged("OrderChannel"); if (_orderChannel != null) GetBuildLable(_orderChannel.Code); }}
        }

        private ObservableCollection<OrderProduct> _containProduct;
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get { return _containProduct; }
            // Replacing the collection notifies; adding or removing products inside it does not
            // raise this event.
            set { if (_containProduct != value) { _containProduct = value; OnPropertyChanged("ContainProduct"); } }
        }

        private string _recipientAddress;
        /// <summary>
        /// 收件地址
        /// </summary>
        public string RecipientAddress
        {
            get { return _recipientAddress; }
            set
            {
                if (_recipientAddress != value)
                {
                    _recipientAddress = value;
                    OnPropertyChanged("RecipientAddress");
                }
            }
        }

        private string _recipientName;
        /// <summary>
        /// 收件人
        /// </summary>
        public string RecipientName
        {
            get { return _recipientName; }
            set
            {
                if (_recipientName != value)
                {
                    _recipientName = value;
                    OnPropertyChanged("RecipientName");
                }
            }
        }

        private string _recipientAddress1;
        /// <summary>
        /// 收件地址1
        /// </summary>
        public string RecipientAddress1
        {
            get { return _recipientAddress1; }
            set
            {
                if (_recipientAddress1 != value)
                {
                    _recipientAddress1 = value;
                    OnPropertyChanged("RecipientAddress1");
                }
            }
        }

        private string _recipientAddress2;
        /// <summary>
        /// 收件地址2
        /// </summary>
        public string RecipientAddress2
        {
            get { return _recipientAddress2; }
            set
            {
                if (_recipientAddress2 != value)
                {
                    _recipientAddress2 = value;
                    OnPropertyChanged("RecipientAddress2");
                }
            }
        }
   
        private string _recipientCity;
        /// <summary>
        /// 所在城市
        /// </summary>
        public string RecipientCity
        {
            get { return _recipientCity; }
            set
            {
                if (_recipientCity != value)
                {
                    _recipientCity = value;
                    OnPropertyChanged("RecipientCity");
                }
            }
        }

        private string _recipientProvince;
        /// <summary>
        /// 所在省份
        /// </summary>
        public string RecipientProvince
        {
            get { return _recipientProvince; }
            set
            {
                if (_recipientProvince != value)
                {
                    _recipientProvince = value;
                    OnPropertyChanged("RecipientProvince");
                }
            }
        }

        private string _recipientPostCode;
        /// <summary>
        /// 邮编
        /// </summary>
        public string RecipientPostCode
        {
            get { return _recipientPostCode; }
            set
            {
                if (_recipientPostCode != value)
                {
                    _recipientPostCode = value;
                    OnPropertyChanged("RecipientPostCode");
                }
            }
        }

        private Country2 _recipientCountryCode;
        /// <summary>
        /// 所在国家
        /// </summary>
        public Country2 RecipientCountryCode
        {
            get { return _recipientCountryCode; }
            set
            {
                if (_recipientCountryCode != value)
                {
                    _recipientCountryCode = value;
                    OnPropertyChanged("RecipientCountryCode");
                }
            }
        }

        private string _recipientTelephone;
        /// <summary>
        /// 电话
        /// </summary>
        public string RecipientTelephone
        {
            get { return _recipientTelephone; }
            set
            {
                if (_recipientTelephone != value)
                {
                    _recipientTelephone = value;
                    OnPropertyChanged("RecipientTelephone");
                }
            }
        }

        private string _recipientMobile;
        /// <summary>
        /// 收件人手机号
        /// </summary>
        public string RecipientMobile
        {
            get { return _recipientMobile; }
            set
            {
                if (_recipientMobile != value)
                {
                    _recipientMobile = value;
                    OnPropertyChanged("RecipientMobile");
                }
            }
        }

        private string _recipientEmail;
        /// <summary>
        /// 邮箱
        /// </summary>
        public string RecipientEmail
        {
            get { return _recipientEmail; }
            set
            {
                if (_recipientEmail != value)
                {
                    _recipientEmail = value;
                    OnPropertyChanged("RecipientEmail");
                }
            }
        }

        private string _receiverTaxType;
        /// <summary>
        /// 收件人税金类型
        /// </summary>
        public string ReceiverTaxType
        {
            get { return _receiverTaxType; }
            set
            {
                if (_receiverTaxType != value)
                {
                    _receiverTaxType = value;
                    OnPropertyChanged("ReceiverTaxType");
                }
            }
        }

        private string _receiverTaxNo;
        /// <summary>
        /// 收件人税金编号
        /// </summary>
        public string ReceiverTaxNo
        {
            get { return _receiverTaxNo; }
            set
            {
                if (_receiverTaxNo != value)
                {
                    _receiverTaxNo = value;
                    OnPropertyChanged("ReceiverTaxNo");
                }
            }
        }

        private string _senderTaxType;
        /// <summary>
        /// 寄件人税金类型
        /// </summary>
        public string SenderTaxType
        {
            get { return _senderTaxType; }
            set
            {
                if (_senderTaxType != value)
                {
                    _senderTaxType = value;
                    OnPropertyChanged("SenderTaxType");
                }
            }
        }

        private string _senderTaxNo;
        /// <summary>
        /// 寄件人税金编号
        /// </summary>
        public string SenderTaxNo
        {
            get { return _senderTaxNo; }
            set
            {
                if (_senderTaxNo != value)
                {
                    _senderTaxNo = value;
                    OnPropertyChanged("SenderTaxNo");
                }
            }
        }

        private string _senderIOSS;
        /// <summary>
        /// 寄件人进口产品销售商编号
        /// </summary>
        public string SenderIOSS
        {
            get { return _senderIOSS; }
            set
            {
                if (_senderIOSS != value)
                {
                    _senderIOSS = value;
                    OnPropertyChanged("SenderIOSS");
                }
            }
        }

        private string _recipientCompany;
        /// <summary>
        /// 收件人公司
        /// </summary>
        public string RecipientCompany
        {
            get { return _recipientCompany; }
            set
            {
                if (_recipientCompany != value)
                {
                    _recipientCompany = value;
                    OnPropertyChanged("RecipientCompany");
                }
            }
        }

        private string _recipientHouseNo;
        /// <summary>
        /// 收件人门牌号
        /// </summary>
        public string RecipientHouseNo
        {
            get { return _recipientHouseNo; }
            set
            {
                if (_recipientHouseNo != value)
                {
                    _recipientHouseNo = value;
                    OnPropertyChanged("RecipientHouseNo");
                }
            }
        }

        /// <summary>
        /// Reset leaves it null, so a new order fails GoodType validation until one is chosen.
        /// </summary>
        private Channel _goodType;
        /// <summary>
        /// 物品类型
        /// </summary>
        public Channel GoodType
        {
            get { return _goodType; }
            set
            {
                if (_goodType != value)
                {
                    _goodType = value;
                    OnPropertyChanged("GoodType");
                }
            }
        }

        private Channel _isRemoteArea;
        /// <summary>
        /// 是否偏远城市
        /// </summary>
        public Channel IsRemoteArea
        {
            get { return _isRemoteArea; }
            set
            {
                if (_isRemoteArea != value)
                {
                    _isRemoteArea = value;
                    OnPropertyChanged("IsRemoteArea");
                }
            }
        }

        private string _currency;
        /// <summary>
        /// 币种
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set
            {
                if (_currency != value)
                {
                    _currency = value;
                    OnPropertyChanged("Currency");
                }
            }
        }

        private int _goodNumber;
        /// <summary>
        /// 物品数量
        /// </summary>
        public int GoodNumber
        {
            get { return _goodNumber; }
            set
            {
                if (_goodNumber != value)
                {
                    _goodNumber = value;
                    OnPropertyChanged("GoodNumber");
                }
            }
        }

        private string _memo;
        /// <summary>
        /// 留言
        /// </summary>
        public string Memo
        {
            get { return _memo; }
            set
            {
                if (_memo != value)
                {
                    _memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }


        /// <summary>
        /// A single package string, separate from the Packages list that GetBuildLable fills; Reset
        /// does not clear it.
        /// </summary>
        private string _package;
        /// <summary>
        /// 包装
        /// </summary>
        public string Package
        {
            get { return _package; }
            set { if (_package != value) { _package = value; OnPropertyChanged("Package"); } }
        }

        /// <summary>
        /// Replaced as a whole by GetBuildLable whenever a non-null channel is chosen.
        /// </summary>
        private List<string> _packages;
        /// <summary>
        /// 包装
        /// </summary>
        public List<string> Packages
        {
            get { return _packages; }
            set { if (_packages != value) { _packages = value; OnPropertyChanged("Packages"); } }
        }

        private string _doc;
        /// <summary>
        /// 邮件类型
        /// </summary>
        public string Doc
        {
            get { return _doc; }
            set
            {
                if (_doc != value)
                {
                    _doc = value;
                    OnPropertyChanged("Doc");
                }
            }
        }

        private int _length;
        /// <summary>
        /// 长
        /// </summary>
        public int Length
        {
            get { return _length; }
            set
            {
                if (_length != value)
                {
                    _length = value;
                    OnPropertyChanged("Length");
                }
            }
        }

        private int _width;
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        private int _height;
        /// <summary>
        /// 高度
        /// </summary>
        public int Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        /// <summary>
        /// Compared with != on double, so only an exactly equal value skips the notification.
        /// </summary>
        private double _weight;
        /// <summary>
        /// 重量
        /// </summary>
        public double Weight
        {
            get { return _weight; }
            set
            {
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }

        private string _service;
        /// <summary>
        /// 增值服务
        /// </summary>
        public string Service
        {
            get { return _service; }
            set
            {
                if (_service != value)
                {
                    _service = value;
                    OnPropertyChanged("Service");
                }
            }
        }

        private string _taxPay;
        /// <summary>
        /// 税金支付方
        /// </summary>
        public string TaxPay
        {
            get { return _taxPay; }
            set
            {
                if (_taxPay != value)
                {
                    _taxPay = value;
                    OnPropertyChanged("TaxPay");
                }
            }
        }

        private string _bateryType = "";
        /// <summary>
        /// 含电情况
        /// </summary>
        public string BateryType
        {
            get { return _bateryType; }
            set
            {
                if (_bateryType != value)
                {
                    _bateryType = value;
                    OnPropertyChanged("BateryType");
                }
            }
        }

        private string _goodDesc;
        /// <summary>
        /// 描述
        /// </summary>
        public string GoodDesc
        {
            get { return _goodDesc; }
            set
            {
                if (_goodDesc != value)
                {
                    _goodDesc = value;
                    OnPropertyChanged("GoodDesc");
                }
            }
        }

        private string _errorMessage;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                    // HasErrorMessage has no setter and is computed from this value, so its
                    // notification is raised here as well for bindings to update.
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        /// <summary>
        /// Whitespace-only messages count as no error.
        /// </summary>
        public bool HasErrorMessage { get { return !string.IsNullOrWhiteSpace(this.ErrorMessage); } }

        /// <summary>
        /// Not changed by Reset, so re-reading the order from its source keeps the submitted flag.
        /// </summary>
        private bool _isSubmitted;
        /// <summary>
        /// 是否已提交
        /// </summary>
        public bool IsSubmitted
        {
            get { return _isSubmitted; }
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

        #region IDataErrorInfo
        /// <summary>
        /// Collects the indexer messages for a fixed list of column names, drops blank ones and
        /// joins the rest with Environment.NewLine. For example, with no channel and an empty
        /// mobile it returns the two messages on separate lines.
        /// </summary>
        public string Error
        {
            get
            {
                var errors = new[] {
                    this["OrderChannel"],
                    this["Remark"],
                    this["ContainProduct"],
                    this["GoodType"],
                    this["RecipientMobile"],
                    this["TrackingNumber"]
                };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Built on each lookup; the pattern accepts one or more ASCII letters or digits
                // and nothing else, so "AB12" passes and "AB-12" fails.
                var regex = new Regex(@"^[A-Za-z0-9]+$");
                // Column names not handled below fall to the default case and report no error.
                switch (columnName)
                {
                    case "OrderChannel":
                        if (this.OrderChannel == null)
                        {
                            return "物流方式不能为空";
                        }
                        break;
                    case "GoodType":
                        if (this.GoodType == null)
                        {
                            return "类型不能为空";
                        }
                        break;
                    case "ContainProduct":
                        // A null collection is not an error; products are validated only once a
                        // collection exists.
                        if (ContainProduct == null)
                        {
                            break;
                        }
                        // Each product's Error is joined with CRLF, so three products whose Error
                        // is empty give "\r\n\r\n", which the whitespace test treats as no error.
                        // Any real message is returned together with the blank separators around
                        // it.
                        var errorMsg = string.Join("\r\n", ContainProduct.Select(o => o.Error));
                        if (!string.IsNullOrWhiteSpace(errorMsg))
                        {
                            return errorMsg;
                        }
                        break;
                    case "RecipientMobile":
                        // Only null or empty fails; a whitespace-only number passes this check.
                        if (this.RecipientMobile == null || this.RecipientMobile == "")
                        {
                            return "手机不能为空";
                        }
                        break;
                    case "TrackingNumber":
                        // A blank tracking number is allowed; a filled one must match the regex.
                        if (!string.IsNullOrWhiteSpace(this.TrackingNumber) && !regex.IsMatch(this.TrackingNumber))
                        {
                            return Lang.InvalidTrackingNumberMessage;
                        }
                        break;
                    default: break;
                }
                // Valid columns and unknown names return an empty string, which IDataErrorInfo
                // treats as no error.
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// 获取渠道的打印标签
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        private List<string> GetBuildLable(string channel)
        {
            try
            {
                // The first account stored for Helper.Company supplies the user name and the
                // token. With no account, CusPwd is null and the next lines throw, which the catch
                // turns into a plain Exception.
                var CusPwd = new ObservableCollection<JSON.GTA.API.Contract.Entity.LogisticsAccount>(LogisticsClientHelper.GetAccountsClient(Helper.Company)).FirstOrDefault();
                // The request body is JSON built by concatenation, asking for page 1 for the given
                // channel code; the same string is both signed and sent, so the two must stay
                // identical.
                string reqbody = "{\"Page\":\"1\",\"WayCode\":\"" + channel + "\"}";
                // ValidKey is UserMd5 of that body and the account password, which serves as the
                // API token.
                var CusPwdMd5 = Helper.UserMd5(reqbody, CusPwd.AccountPassword);


                // The client is disposed when the using block ends, including on failure.
                using (var client = new NewWebClient(6000))
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // The form fields Action, UserName, ValidKey and ReqBody are posted to the
                    // PackageTypeList endpoint from Helper.GetUri, and the reply is read as UTF-8
                    // text.
                    var text = Encoding.UTF8.GetString(client.UploadData(Helper.GetUri("PackageTypeList"), Encoding.UTF8.GetBytes($"Action={"PackageTypeList"}&UserName={ CusPwd.AccountId}&ValidKey={ CusPwdMd5}&ReqBody={ reqbody}")));
                    var list = new List<string>();
                    JObject json = JObject.Parse(text);
                    // Only a msg of exactly "OK" counts as success; any other msg becomes the
                    // exception text.
                    if (json.Value<string>("msg").Equals("OK"))
                    {
                        // Each element of the PackageTypeList array contributes its Title, in
                        // reply order.
                        foreach (var jsonData in json["PackageTypeList"].Value<JArray>())
                        {
                            list.Add(jsonData.Value<string>("Title"));
                        }

                        // An OK reply with no titles falls back to five built-in package types, so
                        // the list handed to Packages is never empty.
                        if (list.Count == 0)
                        {
                            list.Add("Gift");
                            list.Add("CommercialSample");
                            list.Add("Document");
                            list.Add("Returned");
                            list.Add("Other");
                        }
                        // Packages is set before returning, and the returned list is the same
                        // object.
                        Packages = list;
                        return list;
                    }
                    throw new Exception(json.Value<string>("msg"));
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the API's own message, is rethrown as a plain Exception
                // carrying only the message; the original type and stack trace are dropped.
                throw new Exception(ex.Message);
            }

        }
    }
}
