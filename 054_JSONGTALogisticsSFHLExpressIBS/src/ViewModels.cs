/*
 * Turns shop orders into courier shipment requests and records each result back on its source
 * order. The constructor wraps every incoming LogisticsOrder2 in an SFOrder, restores the last
 * chosen label type from a one-line config file, and loads sender address and certificate data
 * from two XML files. On submit, CreateXmlData builds the order request and Helper.Create posts it
 * inside a SOAP envelope, with the request Base64-encoded and signed by an MD5 digest. submit then
 * parses the nested response, writes the tracking number and the summed amount and weight onto the
 * order, and marks it submitted. Every request reads the saved account lines through
 * LogisticsClientHelper, and ValidationLogin checks that the first two of those lines are present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Net;
using System.Xml;
using JSON.GTA.Utilities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics.SFHLExpressIBS.Properties;
using System.Security;
using System.ServiceModel;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.SFHLExpressIBS
{
    /// <summary>
    /// View model for the order list: exposes the orders, cached option lists for pickers, a busy
    /// flag and the submit entry points, and raises PropertyChanged for MyType, IsWaiting and
    /// WaitMessage.
    /// </summary>
    public class ViewModels : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for MyType; it starts null, so the constructor's first assignment counts
        /// as a change whenever a matching entry is found, and the config file is written back.
        /// </summary>
        private MyTypes myType;

        /// <summary>
        /// Wraps each source order, restores the last label type, then loads the sender address and
        /// certificates; an empty datas collection gives an empty Orders list.
        /// </summary>
        public ViewModels(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            Type = type;

            List<SFOrder> list = new List<SFOrder>();
            foreach (var item in datas)
            {
                list.Add(new SFOrder(item));
            }
            Orders = new ObservableCollection<SFOrder>(list);
            // The config file holds one line, the Value of the chosen MyTypes entry; Read returns
            // null when the file is missing or unreadable.
            string[] lastConfig = Helper.Read("SFCRuServerConfig");
            if (lastConfig == null || lastConfig.Length != 1)
            {
                // Any other line count falls back to the entry whose Value is "0"; if there is no
                // such entry, MyType stays null.
                MyType = MyTypes.FirstOrDefault(s => s.Value == "0");
            }
            else
            {
                // Parsing and re-printing the number normalises the text, so a saved line "02"
                // matches the entry whose Value is "2".
                int lastIndex = int.Parse(lastConfig[0]);
                this.MyType = MyTypes.FirstOrDefault(s => s.Value == lastIndex.ToString());
            }
            // Both loads fall back to new objects, so Sender and Sender1 are non-null once
            // construction ends.
            LoadPickupAddress();
            LoadPickupAddress1();
        }

        #region Prop

        /// <summary>
        /// submit checks Sender's Error text and writes Sender into the j_ sender fields; Sender1
        /// supplies the Korean clearance certificate fields.
        /// </summary>
        public SendAddressInfo Sender { get; private set; }
        public SendCertificateInformation Sender1 { get; private set; }

        /// <summary>
        /// The Save methods write to the same paths the Load methods read, both under
        /// AppUtility.DataPath.
        /// </summary>
        public string GetSendFileName()
        {
            return Path.Combine(AppUtility.DataPath, "SFSendAddress.xml");
        }
        public string GetSendFileName1()
        {
            return Path.Combine(AppUtility.DataPath, "SFSendCertificates.xml");
        }
        /// <summary>
        /// A missing, unreadable or malformed file, or one that deserializes to null, gives a fresh
        /// empty object instead of an exception, so the form simply starts blank.
        /// </summary>
        public void LoadPickupAddress()
        {
            try { this.Sender = SerializeHelper.Deserialize<SendAddressInfo>(GetSendFileName(), SerializeType.XmlSerializer) ?? new SendAddressInfo(); }
            catch { this.Sender = new SendAddressInfo(); }
        }
        public void LoadPickupAddress1()
        {
            try { this.Sender1 = SerializeHelper.Deserialize<SendCertificateInformation>(GetSendFileName1(), SerializeType.XmlSerializer) ?? new SendCertificateInformation(); }
            catch { this.Sender1 = new SendCertificateInformation(); }
        }

        /// <summary>
        /// Returns SFOrder's static list, so this picker and each order's Type draw from the same
        /// entry objects.
        /// </summary>
        public List<MyTypes> MyTypes => SFOrder.MyTypes;

        /// <summary>
        /// A new value notifies the view and at once rewrites the config file with the entry's
        /// Value; assigning the same object again neither notifies nor writes.
        /// </summary>
        public MyTypes MyType
        {
            get => myType;
            set
            {
                if (myType != value)
                {
                    myType = value;
                    this.OnPropertyChanged(nameof(MyType));
                    Helper.Save("SFCRuServerConfig", value.Value);
                }
            }
        }
        /// <summary>
        /// Overwrites the file with the current Sender; serializer exceptions are not caught here.
        /// </summary>
        public void SavePickupAddress()
        {
            SerializeHelper.Serialize(this.Sender, GetSendFileName(), SerializeType.XmlSerializer);
        }
        public void SavePickupAddress1()
        {
            SerializeHelper.Serialize(this.Sender1, GetSendFileName1(), SerializeType.XmlSerializer);
        }
        #endregion

        #region Property Changed
        /// <summary>
        /// The handler lives in an explicit field so it can carry NonSerialized, which keeps
        /// subscribers out of any serialized copy of this object.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Called only by the notifying setters, which pass the property name the view binds to.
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
        /// Submit sets this true before a submission and false after it, so the view can show a
        /// busy state.
        /// </summary>
        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        private string _waitMessage;
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        public ObservableCollection<SFOrder> Orders { get; private set; }

        /// <summary>
        /// Each enum-list property builds its array on first read and caches it; Enum.GetValues
        /// returns members sorted by underlying value, and that is the order the picker shows.
        /// </summary>
        private ExpressType[] _expressTypes;
        /// <summary>
        /// 业务类型
        /// </summary>
        public ExpressType[] ExpressTypes
        {
            get
            {
                if (_expressTypes == null)
                {
                    _expressTypes = Enum.GetValues(typeof(ExpressType)).Cast<ExpressType>().ToArray();
                }
                return _expressTypes;
            }
        }

        //支付方式
        private PayMethod[] _payMethods;
        public PayMethod[] PayMethods
        {
            get
            {
                if (_payMethods == null)
                {
                    _payMethods = Enum.GetValues(typeof(PayMethod)).Cast<PayMethod>().ToArray();
                }
                return _payMethods;
            }
        }

        /// <summary>
        /// 关税支付方式
        /// </summary>
        private TaxPayMethod[] _taxPayMethods;
        public TaxPayMethod[] TaxPayMethods
        {
            get
            {
                if (_taxPayMethods == null)
                {
                    _taxPayMethods = Enum.GetValues(typeof(TaxPayMethod)).Cast<TaxPayMethod>().ToArray();
                }
                return _taxPayMethods;
            }
        }
        public ShopType Type { get; private set; }

        private IEnumerable<CurrencyCode> _currencys;
        public IEnumerable<CurrencyCode> Currencys
        {
            get
            {
                if (_currencys == null)
                {
                    _currencys = Enum.GetValues(typeof(CurrencyCode)).Cast<CurrencyCode>().ToArray();
                }
                return _currencys;
            }
        }

        private IEnumerable<UnitCode> _units;
        public IEnumerable<UnitCode> Units
        {
            get
            {
                if (_units == null)
                {
                    _units = Enum.GetValues(typeof(UnitCode)).Cast<UnitCode>().ToArray();
                }
                return _units;
            }
        }
        /// <summary>
        /// Pairs a localized label with the code it stands for, "Y" or "N"; the array is built once
        /// on first read.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> _needReturnTracking;
        public IEnumerable<KeyValuePair<string, string>> NeedReturnTracking
        {
            get
            {
                return _needReturnTracking ?? (_needReturnTracking = new KeyValuePair<string, string>[]
                {
                    new KeyValuePair<string,string>(Resources.NeedTitle,"Y"),
                    new KeyValuePair<string,string>(Resources.NoNeedTitle,"N")
                });
            }
        }

        /// <summary>
        /// Built the same way as NeedReturnTracking: the key is the localized Yes or No text that
        /// is shown, and the value is the string passed on when that option is chosen.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> _isBats;
        public IEnumerable<KeyValuePair<string, string>> IsBats
        {
            get
            {
                return _isBats ?? (_isBats = new KeyValuePair<string, string>[]
                {
                    new KeyValuePair<string,string>(Resources.Yes,"{{isbat}}"),
                    new KeyValuePair<string,string>(Resources.No,"1")
                });
            }
        }

        #region Methods
        /// <summary>
        /// 创建XML字符串
        /// </summary>
        private string CreateXmlData(SFOrder order, SendAddressInfo address, SendCertificateInformation certificates)
        {

            // These are the saved account lines: the first is placed in Head, and the third feeds
            // the custid attribute further down.
            string[] hlConfig = LogisticsClientHelper.Read(LogisticsCompany.顺丰国际ibs);
            //生成xml
            MemoryStream data = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            // UTF8Encoding(false) writes no byte order mark, so the string decoded at the end does
            // not begin with a U+FEFF character ahead of the XML declaration.
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            using (var writer = XmlWriter.Create(data, settings))
            {
                // Attributes must be written before any child element of the same element;
                // XmlWriter throws InvalidOperationException if service or lang came after Head.
                writer.WriteStartElement("Request");
                CreateArrtibuteString(writer, "service", "apiOrderService");
                CreateArrtibuteString(writer, "lang", "zh-CN");
                // If the account file is missing or has the wrong number of lines, Head falls back
                // to a lone comma.
                if (hlConfig != null && hlConfig.Length >= 2 && hlConfig.Length <= 3)
                {
                    writer.WriteElementString("Head", hlConfig[0]);
                }
                else
                {
                    writer.WriteElementString("Head", ",");
                }

                writer.WriteStartElement("Body");
                writer.WriteStartElement("Order");
                // Every attribute goes through CreateArrtibuteString, so null or blank order and
                // sender values are left out of the request rather than sent empty.
                CreateArrtibuteString(writer, "reference_no1", order.OrderID);								// 客户原单号                  
                CreateArrtibuteString(writer, "express_type", ((int)order.ExpressType).ToString());					// 业务类型
                CreateArrtibuteString(writer, "parcel_quantity", "1");							// 设置包裹数量
                CreateArrtibuteString(writer, "currency", order.DeclaredCurrency.ToString());								// 币种
                CreateArrtibuteString(writer, "j_address", address.SendAddress);										// 寄件人地址
                CreateArrtibuteString(writer, "j_city", address.SendCity);												// 寄件人城市
                CreateArrtibuteString(writer, "j_company", address.SendCompany);											// 寄件人公司名称
                CreateArrtibuteString(writer, "j_contact", address.SendContact);	// 寄件人姓名
                CreateArrtibuteString(writer, "j_country", address.SendCountry);										// 寄件地址所在国家
                CreateArrtibuteString(writer, "j_county", address.SendCounty);											// 寄件地址的镇区
                CreateArrtibuteString(writer, "j_mobile", address.SendMobile);												// 寄件人电话                        
                CreateArrtibuteString(writer, "j_post_code", address.SendPostCode);										// 寄件人邮编
                CreateArrtibuteString(writer, "j_province", address.SendProvince);										// 寄件地址的省             
                CreateArrtibuteString(writer, "j_tel", address.SendTel);													// 寄件人电话               

                CreateArrtibuteString(writer, "d_company", order.Company);											//(个人件不需）收件人公司名称             
                // Korean destinations get a clearance certificate. A personal shipment (blank
                // Company) uses CUC, else BirthDate; a company shipment uses CCUC, else BrNo. If
                // neither value is present, a message box is shown and the request is still built
                // without certificate attributes.
                if (order.Country == "KR")
                {
                    if (string.IsNullOrWhiteSpace(order.Company))
                    {
                        if (!string.IsNullOrEmpty(certificates.CUC))
                        {
                            CreateArrtibuteString(writer, "order_cert_type", "CUC");
                            CreateArrtibuteString(writer, "order_cert_no", certificates.CUC);
                        }
                        else if (!string.IsNullOrEmpty(certificates.BirthDate))
                        {
                            CreateArrtibuteString(writer, "order_cert_type", "BIRTHDATE");
                            CreateArrtibuteString(writer, "order_cert_no", certificates.BirthDate);
                        }
                        else
                            MessageBoxHelper.ShowMessage("目的地为韩国的个人件,需要提供清关编码或出生日期才能下单");
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(certificates.CCUC))
                        {
                            CreateArrtibuteString(writer, "order_cert_type", "CCUC");
                            CreateArrtibuteString(writer, "order_cert_no", certificates.CCUC);
                        }
                        else if (!string.IsNullOrEmpty(certificates.BrNo))
                        {
                            CreateArrtibuteString(writer, "order_cert_type", "BRNO");
                            CreateArrtibuteString(writer, "order_cert_no", certificates.BrNo);
                        }
                        else
                            MessageBoxHelper.ShowMessage("目的地为韩国的公司件,需要提供公司清关编码或公司注册号才能下单");
                    }
                }

                CreateArrtibuteString(writer, "d_contact", order.Contact);	// 收件人姓                      
                // The d_address value below has carriage returns and line feeds removed, so a
                // multi-line address is sent as a single line; Address must not be null for
                // Replace to run.
                CreateArrtibuteString(writer, "d_country", order.Country);													// 收件人所在国家

                //收件人详细地址	
                CreateArrtibuteString(writer, "d_address", order.Address.Replace("\n", "").Replace("\r", ""));
                CreateArrtibuteString(writer, "d_email", order.Email);
                CreateArrtibuteString(writer, "d_tel", order.Tel);												// 收件人电话                    
                CreateArrtibuteString(writer, "d_post_code", order.ReceiverPostCode);                         // 收件人邮编                                                
                CreateArrtibuteString(writer, "d_city", order.City);											//收件人城市
                CreateArrtibuteString(writer, "d_mobile", order.Mobile);	//收件人手机        
                CreateArrtibuteString(writer, "total_value", order.DeclaredValue.ToString());					// 订单申报总价值
                // Enums are sent as their underlying integers, so renumbering PayMethod,
                // TaxPayMethod or ExpressType changes what the service receives.
                CreateArrtibuteString(writer, "pay_method", ((int)order.PayMethod).ToString());				// 支付方式
                CreateArrtibuteString(writer, "tax_pay_type", ((int)order.TaxPayMethod).ToString());			// 关税支付方式
                CreateArrtibuteString(writer, "ddp_remark", order.Remark);                       // DDP清关样本的含义
                // order.Type is a MyTypes entry, and its Value string is sent as the print size.
                CreateArrtibuteString(writer, "printSize", order.Type.Value);                  //订单标签打印规格
                CreateArrtibuteString(writer, "is_gen_bill_no", "1");
                CreateArrtibuteString(writer, "d_province", order.Province);
                // The same total weight is sent under two attribute names.
                CreateArrtibuteString(writer, "cargo_total_weight", order.TotalWeight.ToString());
                CreateArrtibuteString(writer, "realweightqty", order.TotalWeight.ToString());
                CreateArrtibuteString(writer, "custid", hlConfig[2]);

                // Writes one Cargo element per product, after all of the Order attributes;
                // goods_code is a fixed literal, and source_area repeats the sender's country for
                // every item.
                foreach (var item in order.ContainProduct)
                {
                    writer.WriteStartElement("Cargo");
                    CreateArrtibuteString(writer, "goods_code", "JAL01031");
                    CreateArrtibuteString(writer, "currency", item.Currency.ToString());														// 物品币种
                    CreateArrtibuteString(writer, "name", item.Name);		// 物品名称
                    CreateArrtibuteString(writer, "count", item.Count.ToString());															// 物品总数量					
                    CreateArrtibuteString(writer, "source_area", address.SendCountry);												// 物品来自地区
                    // Unit is sent as its display name, not its numeric value.
                    CreateArrtibuteString(writer, "unit", item.Unit.GetDisplayName());							// 单位
                    CreateArrtibuteString(writer, "weight", item.Weight.ToString());														// 物品重量
                    CreateArrtibuteString(writer, "amount", item.Amount.ToString());	// 物品总申报价值
                    writer.WriteEndElement();
                }
                // These three calls close Order, Body and Request, in that order.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // The using block has to end before ToArray so that the writer flushes its buffered
            // output into the stream.
            return Encoding.UTF8.GetString(data.ToArray());
        }

        /// <summary>
        /// Central attribute filter: a null or whitespace-only value produces no attribute at all.
        /// </summary>
        private void CreateArrtibuteString(XmlWriter writer, string name, string value)
        {
            if (!String.IsNullOrWhiteSpace(value))
            {
                writer.WriteAttributeString(name, value);
            }
        }

        /// <summary>
        /// Builds an OrderConfirmService request for an order id and tracking number, with the
        /// weight in a nested OrderConfirmOption element; blank arguments drop their attributes.
        /// </summary>
        private string CreateXmlConfirmData(string orderID, string tracking, string weight)
        {
            //生成xml
            MemoryStream data = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            using (var writer = XmlWriter.Create(data, settings))
            {
                writer.WriteStartElement("Request");
                CreateArrtibuteString(writer, "service", "OrderConfirmService");
                CreateArrtibuteString(writer, "lang", "zh-CN");
                // The confirmation head joins the first two lines of the saved account with a comma.
                string[] hlConfig = LogisticsClientHelper.Read(LogisticsCompany.顺丰国际ibs);
                if (hlConfig != null && hlConfig.Length >= 2 && hlConfig.Length <= 3)
                {
                    writer.WriteElementString("Head", hlConfig[0] + "," + hlConfig[1]);
                }
                else
                {
                    writer.WriteElementString("Head", ",");
                }

                writer.WriteStartElement("Body");
                writer.WriteStartElement("OrderConfirm");
                CreateArrtibuteString(writer, "orderid", orderID);
                CreateArrtibuteString(writer, "mailno", tracking);
                CreateArrtibuteString(writer, "dealtype", "1");

                writer.WriteStartElement("OrderConfirmOption");
                CreateArrtibuteString(writer, "weight", weight);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return Encoding.UTF8.GetString(data.ToArray());
        }

        /// <summary>
        /// Wraps one submission in the busy flag and returns submit's result.
        /// </summary>
        public bool Submit(SFOrder order)
        {
            IsWaiting = true;
            var result = submit(order);
            IsWaiting = false;
            return result;
        }
        /// <summary>
        /// Submits the orders in turn, but the returned flag belongs to the last order only: an
        /// empty array gives false, and an earlier failure shows only in that order's ErrorMessage.
        /// </summary>
        public bool Submit(SFOrder[] orders)
        {
            bool result = false;
            IsWaiting = true;
            foreach (var item in orders)
            {
                result = submit(item);
            }
            IsWaiting = false;
            return result;
        }

        /// <summary>
        /// 32位MD5加密
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static string Md5(string strText)
        {
            // Hashes the UTF-8 bytes and prints each of the 16 hash bytes as two lowercase hex
            // digits, giving 32 characters.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            byte[] hashValue = md5.ComputeHash(Encoding.UTF8.GetBytes(strText));
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < hashValue.Length; i++)
            {
                stringBuilder.Append(hashValue[i].ToString("x2"));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Base64 加密
        /// </summary>
        /// <param name="str">需加密字符</param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static string BAse64(String str, Boolean mode)
        {
            // true encodes UTF-8 text and false decodes it; for example, "abc" encodes to "YWJj".
            // Any exception's message is returned in place of a result, so a caller receives it as
            // ordinary text.
            try
            {
                if (mode)
                {
                    return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
                }
                else
                {
                    return Encoding.UTF8.GetString(Convert.FromBase64String(str));
                }
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Submits one order. Orders already marked submitted are skipped and return false, and so
        /// does any failure; only a reply containing OK returns true.
        /// </summary>
        bool submit(SFOrder order)
        {
            if (!order.IsSubmitted)
            {
                var orderError = order.Error;
                // The request is attempted only when both the order's and the sender's validation
                // texts are blank.
                var senderError = Sender.Error;
                if (String.IsNullOrWhiteSpace(orderError) && String.IsNullOrWhiteSpace(senderError))
                {
                    try
                    {
                        // Helper.Create signs and posts the request and returns the raw SOAP
                        // response text.
                        string xml = Helper.Create(CreateXmlData(order, this.Sender, Sender1));
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);
                        XmlDocument childdoc = new XmlDocument();
                        // The outer envelope's text content is itself an XML document, so it is
                        // parsed a second time to reach the service's reply.
                        childdoc.LoadXml(doc.InnerText);
                        // Success is judged by "OK" appearing anywhere in the inner reply's text.
                        if (childdoc.InnerText.Contains("OK"))
                        {
                            string tracking = String.Empty;
                            string HAWB = string.Empty;

                            var xmlNodeRespom = childdoc.GetElementsByTagName("OrderResponse");
                            if (xmlNodeRespom.Count > 0)
                            {
                                var nodes = xmlNodeRespom[0];
                                //查找node
                                string No = string.Empty;
                                // Walks the OrderResponse children and takes the text of the first
                                // next sibling named mailNo; tracking and HAWB both get that
                                // value, and both stay empty when no OrderResponse exists.
                                foreach (XmlElement child in nodes.ChildNodes)
                                {
                                    if (child.NextSibling.Name == "mailNo")
                                    {
                                        No = child.NextSibling.InnerText;
                                        break;
                                    }

                                }
                                tracking = No;
                                HAWB = No;
                            }


                            double amount = 0;
                            double weight = 0;

                            // Totals are per-unit values times count. For example, two products
                            // with Amount 5 and Weight 0.3, and counts 2 and 1, give amount 15 and
                            // weight 0.9.
                            foreach (var item in order.ContainProduct)
                            {
                                amount += item.Amount * item.Count;
                                weight += item.Weight * item.Count;
                            }
                            // Records the result on the wrapped LogisticsOrder2; the express
                            // type's name fills the carrier field.
                            order.Source.NewLogistics = new LogisticsResult2(
                                tracking, // 物流跟踪号
                                order.ExpressType.ToString(), // 物流公司 
                                amount,//金额
                                weight,//重量
                                string.Empty,
                                HAWB);
                            order.ErrorMessage = string.Empty;
                            order.IsSubmitted = true;
                            return true;
                        }
                        // On a reply without OK, the ERROR element's text becomes the message
                        // shown for the order.
                        order.ErrorMessage = childdoc.GetElementInnerText("ERROR");
                        order.IsSubmitted = false;
                    }
                    catch (Exception ex)
                    {
                        // Network, parsing and service faults end up here; IsSubmitted keeps its
                        // previous value.
                        order.ErrorMessage = ex.Message;
                    }
                }
                else
                {
                    // When both validation texts are present, they are joined on separate lines.
                    bool oError = !String.IsNullOrWhiteSpace(orderError);
                    bool sError = !String.IsNullOrWhiteSpace(senderError);
                    if (oError && sError)
                    {
                        order.ErrorMessage = string.Join(Environment.NewLine, orderError, senderError);
                    }
                    else if (oError)
                    {
                        order.ErrorMessage = orderError;
                    }
                    else if (sError)
                    {
                        order.ErrorMessage = senderError;
                    }

                }

            }
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Shared helpers for the local config files, the login check and the signed SOAP call.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Accepts a saved account of two or three lines whose first two are non-blank; otherwise
        /// it opens the login window and returns that window's result.
        /// </summary>
        public static bool ValidationLogin()
        {
            string[] hlConfig = LogisticsClientHelper.Read(LogisticsCompany.顺丰国际ibs);
            if (hlConfig != null && hlConfig.Length >= 2 && hlConfig.Length <= 3
                && !String.IsNullOrWhiteSpace(hlConfig[0]) && !String.IsNullOrWhiteSpace(hlConfig[1]))
                return true;
            return ShowLoginWindow();
        }

        /// <summary>
        /// The login dialog, opened apart so that a saved account is checked without loading the window.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static bool ShowLoginWindow()
        {
            return LoginWindow.ShowWindow();
        }

        /// <summary>
        /// The order service's address: appSettings "SFHLExpressIBS:Host" (scheme and host, ending in "/")
        /// in place of the SF host.
        /// </summary>
        public static string GetServiceUri()
        {
            // A missing or blank setting falls back to the built-in host; the service path is
            // appended unchanged.
            var host = System.Configuration.ConfigurationManager.AppSettings["SFHLExpressIBS:Host"];
            return (string.IsNullOrWhiteSpace(host) ? "https://osms.sf-express.com/" : host) + "osms/services/OrderWebService?wsdl";
        }

        /// <summary>
        /// Returns the file's lines, or null for any failure including a missing file, so callers
        /// test for null instead of catching.
        /// </summary>
        public static string[] Read(string name)
        {
            try
            {
                return System.IO.File.ReadAllLines(GetConfigFile(name));
            }
            catch { return null; }
        }

        /// <summary>
        /// Each argument becomes one line and the file is replaced; the MyType setter saves a
        /// single line this way.
        /// </summary>
        public static void Save(string name, params string[] datas)
        {
            System.IO.File.WriteAllLines(GetConfigFile(name), datas);
        }

        private static string GetConfigFile(string name)
        {
            // For example, "SFCRuServerConfig" maps to Logistics/Config/SFCRuServerConfig.config
            // under the executable path.
            return Path.Combine(GetConfigPath(), name.ToString() + ".config");
        }

        private static string GetConfigPath()
        {
            // The folder is created on demand, so the first Save works even when it does not exist
            // yet.
            string path = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            return path;
        }



        /// <summary>
        /// 32位MD5加密
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static string Md5(string strText)
        {
            // Produces the same 32-character lowercase hex digest as ViewModels.Md5; Create uses
            // this copy.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            byte[] hashValue = md5.ComputeHash(Encoding.UTF8.GetBytes(strText));
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < hashValue.Length; i++)
            {
                stringBuilder.Append(hashValue[i].ToString("x2"));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Base64 加密
        /// </summary>
        /// <param name="str">需加密字符</param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static string BAse64(String str, Boolean mode)
        {
            try
            {
                if (mode)
                {
                    // Base64FormattingOptions.None inserts no line breaks however long the input
                    // is, so the payload stays on one line inside the data element.
                    return Convert.ToBase64String(Encoding.UTF8.GetBytes(str), Base64FormattingOptions.None);
                }
                else
                {
                    return Encoding.UTF8.GetString(Convert.FromBase64String(str));
                }
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// The first account line is the customer code and the second is the signing key; a missing
        /// account file makes these reads throw, and submit catches the exception.
        /// </summary>
        internal static string Create(string xml)
        {
            string[] hlConfig = LogisticsClientHelper.Read(LogisticsCompany.顺丰国际ibs);
            string key = hlConfig[1];
            string customerCode = hlConfig[0].ToString();
            // Base64 lets the request sit inside the envelope without XML escaping; customerCode
            // is inserted as it stands.
            string data = Helper.BAse64(xml, true);
            // The signature is the MD5 of the request XML followed by the key, as 32 hex
            // characters, then Base64-encoded into 44 characters.
            string validateStr = Helper.BAse64(Helper.Md5(xml + key), true);
            string soapXml = string.Empty;
            StringBuilder variable = new StringBuilder();
            variable.Append(@"<?xml version=""1.0"" encoding=""utf - 8""?>");
            variable.Append(@"<s:Envelope xmlns:s=""http://schemas.xmlsoap.org/soap/envelope/""> <s:Body> <sfexpressService xmlns=""http://impl.server.order.services.wbs.osms.sf.com/"" xmlns:i=""http://www.w3.org/2001/XMLSchema-instance"">");
            variable.AppendFormat(@"<data xmlns="""">{0}</data>", data);
            variable.AppendFormat(@"<validateStr xmlns="""">{0}</validateStr>", validateStr);
            variable.AppendFormat(@"<customerCode xmlns="""">{0}</customerCode>", customerCode);
            variable.Append(@"</sfexpressService></s:Body></s:Envelope>");
            soapXml = variable.ToString();
            string result = String.Empty;

            // UploadData sends the envelope as UTF-8 bytes in a POST; a failed call throws
            // WebException, which submit stores as the order's error.
            using (WebClient wc = new WebClient())
            {
                result = Encoding.UTF8.GetString(wc.UploadData(GetServiceUri(), Encoding.UTF8.GetBytes(soapXml)));
            }
            return result;
        }
    }
}
