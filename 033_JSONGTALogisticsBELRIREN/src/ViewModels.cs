/*
 * Backs the order-creation window. It wraps each LogisticsOrder2 in an Order and loads the stored
 * accounts, picking a default. Once the window raises Loaded, it fetches the carrier's product
 * channels and maps each order's old shipping way onto one of them. Submitting serializes an
 * order, together with the sender address built by RefreAddress, into a signed batchCreate
 * request; on success it writes a LogisticsResult2 back into the source order. IsWaiting and
 * WaitMessage drive the busy indicator around these remote calls. SenderAddress holds the sender
 * fields with change notification and exposes its required-field and length checks through
 * IDataErrorInfo.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics.Properties;
using JSON.GTA.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Collections.Concurrent;
using System.Windows.Controls;
using Microsoft.Win32;
using System.ComponentModel;
using JSON.GTA.ControlLibrary;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace JSON.GTA.Logistics.BELRIREN
{
    public class ViewModels : INotifyPropertyChanged
    {
        #region 远程状态

        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                // Like every setter in this file, it raises PropertyChanged only when the value
                // really changes, so assigning the same value again triggers no rebinding.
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

        #endregion

        #region 通知事件 PropertyChanged,OnPropertyChanged
        /// <summary>
        /// The event uses explicit add/remove over this field so that [NonSerialized], which only
        /// applies to fields, can keep the subscriber list out of serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is null while nothing is subscribed, so the check avoids invoking a
            // null handler.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// The owning window. The constructor subscribes to its Loaded event to start loading
        /// channels.
        /// </summary>
        private CreateOrder createOrder;
        /// <summary>
        /// Holds one Order per source row, in the same order as the data passed to the constructor.
        /// </summary>
        public ObservableCollection<Order> Orders { get; private set; }
        //数据源
        ReadOnlyCollection<LogisticsOrder2> Source;
        /// <summary>
        /// This field holds the shop type given to the constructor, and MappingWays passes it to
        /// the mapper.
        /// </summary>
        private ShopType ShopType;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="createOrder"></param>
        /// <param name="datas"></param>
        /// <param name="type"></param>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {

            Source = datas;
            ShopType = type;

            //获取默认账户，或某个账户
            Accounts = new ObservableCollection<LogisticsAccount>(LogisticsClientHelper.GetAccounts(Helper.Company));
            //如果存在账户则获取账户默认状态是直接选中否则为空
            if (Accounts != null && Accounts.Count != 0)
            {
                // Prefer the account flagged IsDefault.
                Account = Accounts.FirstOrDefault(t => t.IsDefault);
            }
            // 如果为空则选第一个账户
            if (Account == null && Accounts.IsEmptyAndGreaterThanZero())
            {
                Account = Accounts.FirstOrDefault();
            }
            this.createOrder = createOrder;
            //处理数据格式
            List<Order> orders = new List<Order>();
            // A null datas collection makes this loop throw, so callers must pass a collection,
            // even an empty one.
            foreach (var item in datas)
            {
                orders.Add(new Order(item));
            }
            Orders = new ObservableCollection<Order>(orders);

            // The channel request reads Account in LogisticsChannels, so Account has to be chosen
            // above, before Loaded can fire.
            this.createOrder.Loaded += createOrder_Loaded;


        }
        #region 渲染资源
        private List<MyType> _taxess;

        /// <summary>
        /// 关税选项,利用反馈参数
        /// </summary>
        public List<MyType> TaxessList
        {
            get
            {
                // The first read caches the reference to the static Order.Taxess list, and later
                // reads return that same list. The two getters below work the same way.
                if (_taxess == null)
                {
                    _taxess = Order.Taxess;
                }
                return _taxess;
            }
        }

        private List<MyType> _goodstypes;
        /// <summary>
        /// 货物类型选项，利用反馈参数
        /// </summary>
        public List<MyType> GoodstypesList
        {
            get
            {
                if (_goodstypes == null)
                {
                    _goodstypes = Order.Goodstypes;
                }
                return _goodstypes;
            }
        }

        private List<MyType> _predictions;
        /// <summary>
        /// 章子类型选项，利用反馈参数
        /// </summary>
        public List<MyType> PredictionsList
        {
            get
            {
                if (_predictions == null)
                {
                    _predictions = Order.Predictions;
                }
                return _predictions;
            }
        }

        private IList<Country2> _countrys;
        /// <summary>
        /// 国家选项
        /// </summary>
        public IList<Country2> Countrys
        {
            get
            {
                if (_countrys == null)
                {
                    // Country2Collection.Current is read once and cached for every later binding.
                    _countrys = Country2Collection.Current;
                }
                return _countrys;
            }
        }
        #endregion

        #region 账户列表管理
        private ObservableCollection<LogisticsAccount> _accounts;
        /// <summary>
        /// 账户列表
        /// </summary>
        public ObservableCollection<LogisticsAccount> Accounts
        {
            get { return _accounts; }
            set
            {
                if (_accounts != value)
                {
                    _accounts = value;
                    OnPropertyChanged("Accounts");
                }
            }
        }

        private LogisticsAccount _account;
        /// <summary>
        /// 当前账户
        /// </summary>
        public LogisticsAccount Account
        {
            get { return _account; }
            set
            {
                // Every signed request (LogisticsChannels, submit) reads AccountId and
                // AccountPassword from this property at call time, so changing it affects the next
                // request.
                if (_account != value)
                {
                    _account = value;
                    OnPropertyChanged("Account");
                }
            }
        }

        /// <summary>
        /// 删除该账户
        /// </summary>
        /// <param name="logisticsAccount"></param>
        /// <returns></returns>
        public LogisticsAccount Delete(LogisticsAccount logisticsAccount)
        {
            // Removes the stored account by SeqId and returns the same object. The Accounts
            // collection is not changed here.
            LogisticsClientHelper.DeleteAccount(logisticsAccount.SeqId);
            return logisticsAccount;
        }

        #endregion

        #region 获取渠道
        /// <summary>
        /// 获取渠道数据
        /// </summary>
        public ObservableCollection<Channel> OrderChannels
        {
            get { return _orderChannels; }
            set
            {
                if (_orderChannels != value)
                {
                    _orderChannels = value;
                    OnPropertyChanged("OrderChannels");
                }
            }
        }

        /// <summary>
        /// GetCallback assigns OrderChannels and this property the same collection instance, so
        /// right after loading, both expose one list.
        /// </summary>
        public ObservableCollection<Channel> OrderChannelsT
        {
            get { return _orderChannelsT; }
            set
            {
                if (_orderChannelsT != value)
                {
                    _orderChannelsT = value;
                    OnPropertyChanged("OrderChannelsT");
                }
            }
        }

        void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            // GetCallback clears the busy state again. LogisticsChannels runs through ThreadProxy
            // and hands its list or error to GetCallback.
            IsWaiting = true;
            WaitMessage = "正在获取渠道.....";
            ThreadProxy.Execute<List<Channel>>(LogisticsChannels, GetCallback);
        }

        private ObservableCollection<Channel> _orderChannels;
        private ObservableCollection<Channel> _orderChannelsT;
        public void MappingWays()
        {
            LogisticsHelper helper = new LogisticsHelper();
            // Mapping receives each distinct old shipping way, for example orders with ways A, A
            // and B yield [A, B], plus all channel names. The returned dictionary maps an old way
            // to a channel name. OrderChannels must already be set, which GetCallback does before
            // calling this method.
            var dics = helper.Mapping(ShopType, Helper.Company, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), OrderChannels.Select(c => c.Name).ToArray(), true);
            if (dics != null)
            {
                foreach (var item in Orders)
                {
                    // Each order's old shipping way must be a key in dics, and the mapped name
                    // must match a channel name. Otherwise the indexer or First throws.
                    item.OrderChannel = OrderChannels.First(p => p.Name == dics[item.Source.OldLogistics.ShippingWay]);
                }
            }
        }
        private void GetCallback(ThreadProxyCallbackResult result)
        {
            // The busy state is cleared before the error check so the indicator stops on failure
            // as well.
            IsWaiting = false;
            WaitMessage = string.Empty;

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            var channels = result.Result as List<Channel>;
            // MappingWays runs only after the channels are assigned, because it reads
            // OrderChannels.
            OrderChannels = OrderChannelsT = new ObservableCollection<Channel>(channels);
            MappingWays();
        }
        public static string GetMD5(byte[] data)
        {
            var md5 = MD5.Create();
            var hash = md5.ComputeHash(data);
            var result = "";
            for (int i = 0; i < hash.Length; i++)
            {
                // Appends two lowercase hex digits per byte, giving 32 characters for the 16-byte
                // MD5 hash, the same format as PrintLabels.GetMD5.
                result += hash[i].ToString("x2");
            }
            return result;
        }
        /// <summary>
        /// 获取渠道信息
        /// </summary>
        /// <returns></returns>
        private List<Channel> LogisticsChannels()
        {
            try
            {
                // When the login check fails, no request is sent and the method throws a message
                // asking for the authorization details.
                if (Helper.ValidationLogin(this))
                {
                    var responseText = string.Empty;
                    using (WebClient client = new WebClient())
                    {
                        client.Headers["Content-type"] = "application/json";
                        // The query carries the timestamp, the account id as custCode, and a sign
                        // equal to the MD5 hex of AccountId, AccountPassword and timestamp
                        // concatenated.
                        responseText = System.Text.Encoding.UTF8.GetString(client.DownloadData(string.Format("{0}/cs/api/queryProduct?t={1}&custCode={2}&sign={3}", Helper.GetSubUri(), BELRIRENLogistics.ToTimestamp(), Account.AccountId, GetMD5(Encoding.UTF8.GetBytes(Account.AccountId + Account.AccountPassword + BELRIRENLogistics.ToTimestamp().ToString())))));
                    }
                    var json = JObject.Parse(responseText);
                    if (json.Value<string>("code").Equals("200"))
                    {
                        var list = new List<Channel>();
                        // Builds one Channel per data element from prodName and prodCode, keeping
                        // the server's order. Submissions send the code, while mapping and the
                        // result use the name.
                        foreach (var item in json.Value<JArray>("data"))
                        {
                            list.Add(new Channel(item.Value<string>("prodName"), item.Value<string>("prodCode")));
                        }
                        return list;
                    }
                    else
                    {
                        // Any code other than "200" becomes an exception carrying the server's msg
                        // text, which GetCallback shows.
                        throw new Exception(string.Format("{0}", json.Value<string>("msg")));
                    }
                }
                else
                {
                    throw new Exception("麻烦填写授权信息");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// 提交到远程服务器，并做出反应及输出
        /// </summary>
        internal bool Submit(Order order)
        {
            // IsWaiting is set and cleared around the single call. An exception escaping submit
            // leaves it set.
            IsWaiting = true;
            bool result = submit(order);
            IsWaiting = false;
            return result;
        }
        private bool submit(Order order)
        {
            // An order already marked IsSubmitted is skipped and reports false, so repeated
            // submits never create it twice.
            if (!order.IsSubmitted)
            {
                // Order.Error holds the order's own validation text. Any non-empty value is copied
                // to ErrorMessage, and nothing is sent.
                string errorMessage = order.Error; ;//获取真正的错误
                if (string.IsNullOrWhiteSpace(errorMessage))
                {

                    // JsonDatas runs before the try, so its exceptions, such as a null address,
                    // reach the caller instead of ErrorMessage.
                    var json = JsonDatas(order);
                    try
                    {
                        var responseText = string.Empty;
                        using (var w = new NewWebClient(10000))
                        {
                            w.Headers[HttpRequestHeader.ContentType] = "application/json";
                            // UploadData without a method argument posts the body. The body is a
                            // JSON array holding this one order, and the URL is signed the same
                            // way as queryProduct.
                            responseText = System.Text.Encoding.UTF8.GetString(w.UploadData(string.Format("{0}/cs/api/batchCreate?t={1}&custCode={2}&sign={3}", Helper.GetSubUri(), BELRIRENLogistics.ToTimestamp(), Account.AccountId, GetMD5(Encoding.UTF8.GetBytes(Account.AccountId + Account.AccountPassword + BELRIRENLogistics.ToTimestamp().ToString()))), Encoding.UTF8.GetBytes(json)));
                        }
                        var response = JObject.Parse(responseText);
                        // A top-level code of "200" only means the batch was accepted. The
                        // per-order outcome is the first element of data.
                        if (response["code"].Value<string>().Equals("200"))
                        {
                            var jsonResult = response.Value<JArray>("data")[0].Value<JObject>();
                            // Json.NET turns a JSON boolean true into the string "True", so this
                            // matches either a boolean true or the text "True".
                            if (jsonResult.Value<string>("success") == "True")
                            {
                                double? productPrice = 0;
                                double? productWeight = 0;
                                // Adds each product's ProductPrice and ProductWeight once. For
                                // example, two products weighing 0.5 and 1.2 give a productWeight
                                // of 1.7.
                                foreach (var data in order.ContainProduct)
                                {
                                    productPrice += data.ProductPrice;
                                    productWeight += data.ProductWeight;
                                }
                                string logisCode = jsonResult.Value<string>("waybillCode");
                                string anxorderCode = jsonResult.Value<string>("anxOrderCode");

                                // The waybillCode becomes the tracking number, stored with the
                                // channel's display name, the totals and the anxOrderCode on the
                                // source order.
                                order.Source.NewLogistics = new LogisticsResult2(logisCode, order.OrderChannel.Name, productPrice, productWeight, anxorderCode, null, null, null);
                                // Marking the order submitted makes later Submit calls skip it,
                                // and clearing ErrorMessage removes any earlier failure text.
                                order.IsSubmitted = true;
                                order.ErrorMessage = string.Empty;
                                return true;
                            }
                            // An accepted batch whose entry is not successful keeps the entry's
                            // own message and falls through to return false.
                            order.ErrorMessage = jsonResult.Value<string>("message");
                        }
                        else
                        {
                            // Prefixes a fixed failure label to the server's msg.
                            order.ErrorMessage ="提交失败:"+ response["msg"].Value<string>();
                        }
                    }
                    catch (Exception ex)
                    {
                        // 物流接口问题
                        order.ErrorMessage = ex.Message;
                    }


                }
                else
                {
                    order.ErrorMessage = errorMessage;
                }
            }
            return false;
        }
        /// <summary>
        /// 处理json格式
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public string JsonDatas(Order order)
        {
            // Builds the batchCreate body: a JSON array holding exactly one order object, since
            // the API takes a list.
            List<object> jsonData = new List<object>();
            double totalPrice = 0;
            double totalWegiht = 0;
            ArrayList cargoItemsData = new ArrayList();
            foreach (var item in order.ContainProduct)
            {
                // pieceWeight totals the per-unit weights without quantity. Products of 0.5 ×2 and
                // 1.0 ×1 give a pieceWeight of 1.5.
                totalWegiht += item.ProductWeight;
                totalPrice += item.ProductPrice;
                var data = new
                {
                    cargoEnName = item.ProductNameEn,
                    cargoName = item.ProductNameCn,
                    cargoNum = item.ProductQuantity,
                    cargoWeight = item.ProductWeight * item.ProductQuantity,
                    cargoPrice = item.ProductPrice * item.ProductQuantity,
                    cargoCode = item.ProductHsCode,
                    currencyCode = "USD"
                };
                cargoItemsData.Add(data);
            }
            // Taxes, Prediction, Goodstype, RecipientCountryCode and OrderChannel must all be set
            // on the order, because their members are read directly.
            var orderData = new
            {
                customerOrderNumber = order.OrderNumber,
                prodCode = order.OrderChannel.Code,
                agentCode = "YOUR_AGENT_CODE",
                recipientName = order.RecipientName,
                recipientMobile = order.RecipientMobile,
                recipientTelephone = order.RecipientTelephone,
                customsPayType = order.Taxes.Value,//关税
                verifyData = order.Prediction.Name,
                goodsType = order.Goodstype.Name,
                pieceWeight = totalWegiht,
                recipientAddress = new
                {

                    countryCode = order.RecipientCountryCode.Code,
                    city = order.RecipientCity,
                    postCode = order.RecipientPostCode,
                    countryEn = order.RecipientCountryCode.NameEN,
                    streetEn1 = order.RecipientAddress1,
                    streetEn2 = order.RecipientAddress2,
                    provinceEn = order.RecipientProvince,
                    streetEn3 = ""
                },
                sendAddress = new
                {
                    countryEn = address.ShippertCountryCode,
                    countryCode = address.ShippertCountryCode,
                    provinceEn = address.ShippertProvince,
                    cityEn = address.ShippertCity,
                    streetEn1 = address.ShippertAddress,
                    streetEn2 = address.ShippertAddress,
                    postCode = address.ShippertPostCode
                },
                senderName = address.ShippertName,
                senderTelephone = address.ShippertTelephone,
                senderMobile = address.ShippertMobile,
                cargoItems = cargoItemsData
            };
            jsonData.Add(orderData);
            var jsonString = JsonConvert.SerializeObject(jsonData);
            return jsonString;
        }

        /// <summary>
        /// 提交到远程服务器，并做出反应及输出
        /// </summary>
        internal bool Submit(Order[] orders)
        {
            // Every order is attempted in sequence. The returned value reflects only the last
            // order, and an empty array returns false.
            bool result = false;
            IsWaiting = true;
            foreach (var item in orders)
            {
                // Each order's outcome is also recorded on the order itself through IsSubmitted
                // and ErrorMessage.
                result = submit(item);
            }
            IsWaiting = false;
            return result;
        }

        /// <summary>
        /// Stays null until RefreAddress runs, and JsonDatas reads it for the sender block.
        /// </summary>
        public SenderAddress address { get; private set; }
        public void RefreAddress()
        {
            var defAddress = LogisticsClientHelper.GetDefaultAddresser();
            // Always replaces the address with a new instance. Without a stored default sender,
            // every field stays null.
            address = new SenderAddress();
            if (defAddress != null)
            {
                // Copies Street, Zip and Country into the address, postcode and country-code
                // fields. ShippertCompany and ShippertHouseNo are not set here.
                address.ShippertAddress = defAddress.Street;
                address.ShippertCity = defAddress.City;
                address.ShippertName = defAddress.Name;
                address.ShippertTelephone =defAddress.Tel;
                address.ShippertMobile = defAddress.Mobile;
                address.ShippertPostCode = defAddress.Zip;
                address.ShippertProvince = defAddress.Province;
                address.ShippertCountryCode = defAddress.Country;
                address.ShippertEmail = defAddress.Email;
            }
        }
    }


    /// <summary>
    /// Sender address fields with change notification. The indexer validates one field by name, and
    /// Error combines the results.
    /// </summary>
    public class SenderAddress : INotifyPropertyChanged, IDataErrorInfo
    {

        #region 通知事件 PropertyChanged,OnPropertyChanged
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region 寄件人地址

        private string _shipperName;
        /// <summary>
        /// 寄件人名称
        /// </summary>
        public string ShippertName
        {
            get { return _shipperName; }
            set
            {
                if (_shipperName != value)
                {
                    _shipperName = value;
                    OnPropertyChanged("ShippertName");
                }
            }
        }

        private string _shipperCompany;
        /// <summary>
        /// 寄件人公司
        /// </summary>
        public string ShippertCompany
        {
            get { return _shipperCompany; }
            set
            {
                if (_shipperCompany != value)
                {
                    _shipperCompany = value;
                    OnPropertyChanged("ShippertCompany");
                }
            }
        }

        private string _shipperHouseNo;
        /// <summary>
        /// 寄件人门牌号
        /// </summary>
        public string ShippertHouseNo
        {
            get { return _shipperHouseNo; }
            set
            {
                if (_shipperHouseNo != value)
                {
                    _shipperHouseNo = value;
                    OnPropertyChanged("ShippertHouseNo");
                }
            }
        }

        private string _shipperAddress;
        /// <summary>
        /// 寄件人地址
        /// </summary>
        public string ShippertAddress
        {
            get { return _shipperAddress; }
            set
            {
                if (_shipperAddress != value)
                {
                    _shipperAddress = value;
                    OnPropertyChanged("ShippertAddress");
                }
            }
        }

        private string _shipperCity;
        /// <summary>
        /// 寄件人城市
        /// </summary>
        public string ShippertCity
        {
            get { return _shipperCity; }
            set
            {
                if (_shipperCity != value)
                {
                    _shipperCity = value;
                    OnPropertyChanged("ShippertCity");
                }
            }
        }

        private string _shipperProvince;
        /// <summary>
        /// 寄件人省份
        /// </summary>
        public string ShippertProvince
        {
            get { return _shipperProvince; }
            set
            {
                if (_shipperProvince != value)
                {
                    _shipperProvince = value;
                    OnPropertyChanged("ShippertProvince");
                }
            }
        }

        private string _shipperPostCode;
        /// <summary>
        /// 寄件人邮编
        /// </summary>
        public string ShippertPostCode
        {
            get { return _shipperPostCode; }
            set
            {
                if (_shipperPostCode != value)
                {
                    _shipperPostCode = value;
                    OnPropertyChanged("ShippertPostCode");
                }
            }
        }

        private string _shipperCountryCode;
        /// <summary>
        /// 寄件人国家代码
        /// </summary>
        public string ShippertCountryCode
        {
            get { return _shipperCountryCode; }
            set
            {
                if (_shipperCountryCode != value)
                {
                    _shipperCountryCode = value;
                    OnPropertyChanged("ShippertCountryCode");
                }
            }
        }

        private string _shipperTelephone;
        /// <summary>
        /// 寄件人电话
        /// </summary>
        public string ShippertTelephone
        {
            get { return _shipperTelephone; }
            set
            {
                if (_shipperTelephone != value)
                {
                    _shipperTelephone = value;
                    OnPropertyChanged("ShippertTelephone");
                }
            }
        }

        private string _shipperMobile;
        /// <summary>
        /// 寄件人手机
        /// </summary>
        public string ShippertMobile
        {
            get { return _shipperMobile; }
            set
            {
                if (_shipperMobile != value)
                {
                    _shipperMobile = value;
                    OnPropertyChanged("ShippertMobile");
                }
            }
        }

        private string _shipperEmail;
        /// <summary>
        /// 寄件人Email
        /// </summary>
        public string ShippertEmail
        {
            get { return _shipperEmail; }
            set
            {
                if (_shipperEmail != value)
                {
                    _shipperEmail = value;
                    OnPropertyChanged("ShippertEmail");
                }
            }
        }
        #endregion
        #region IDataErrorInfo 成员

        public string Error
        {
            get
            {
                // Checks eight fields. ShippertCompany, ShippertHouseNo and ShippertEmail are
                // never validated.
                List<string> errors = new List<string>();
                errors.Add(this["ShippertName"]);
                errors.Add(this["ShippertProvince"]);
                errors.Add(this["ShippertCity"]);
                errors.Add(this["ShippertAddress"]);
                errors.Add(this["ShippertTelephone"]);
                errors.Add(this["ShippertMobile"]);
                errors.Add(this["ShippertPostCode"]);
                errors.Add(this["ShippertCountryCode"]);
                // Joins the non-empty messages with newlines. For example, an empty city plus a
                // 40-character postcode yields two lines, and a valid address yields an empty
                // string.
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }


        public string this[string columnName]
        {
            get
            {
                // Unknown property names fall through to an empty string, meaning no error.
                switch (columnName)
                {
                    case "ShippertName":
                        // The name is optional and is limited only to 32 characters. The province,
                        // street, telephone and mobile checks below follow the same optional
                        // pattern.
                        if (!string.IsNullOrWhiteSpace(ShippertName) && ShippertName.Length > 32)
                        {
                            return "寄件人名称不能超过32个字符";
                        }
                        break;

                    case "ShippertProvince":
                        if (!string.IsNullOrWhiteSpace(ShippertProvince) && ShippertProvince.Length > 64)
                        {
                            return "寄件人省份不能超过64个字符";
                        }
                        break;

                    case "ShippertCity":
                        // The city is required: blank is rejected first, then anything over 64
                        // characters.
                        if (string.IsNullOrWhiteSpace(ShippertCity))
                        {
                            return "城市不能为空";
                        }
                        else if (ShippertCity.Length > 64)
                        {
                            return "寄件人城市不能超过64个字符";
                        }
                        break;

                    case "ShippertAddress":
                        if (!string.IsNullOrWhiteSpace(ShippertAddress) && ShippertAddress.Length > 512)
                        {
                            return "寄件人街道地址不能超过512个字符";
                        }
                        break;

                    case "ShippertTelephone":
                        if (!string.IsNullOrWhiteSpace(ShippertTelephone) && ShippertTelephone.Length > 64)
                        {
                            return "寄件人电话不能超过64个字符";
                        }
                        break;

                    case "ShippertMobile":
                        if (!string.IsNullOrWhiteSpace(ShippertMobile) && ShippertMobile.Length > 64)
                        {
                            return "寄件人手机不能超过64个字符";
                        }
                        break;

                    case "ShippertPostCode":
                        // The postcode is required and limited to 32 characters.
                        if (string.IsNullOrWhiteSpace(ShippertPostCode))
                        {
                            return "寄件人邮编不能为空";
                        }
                        else if (ShippertPostCode.Length > 32)
                        {
                            return "寄件人邮编不能超过32个字符";
                        }
                        break;
                    case "ShippertCountryCode":
                        // The country code is required and limited to 2 characters, so "US" passes
                        // and "USA" is rejected.
                        if (string.IsNullOrWhiteSpace(ShippertCountryCode))
                        {
                            return "国家编码不能为空";
                        }
                        else if (ShippertCountryCode.Length > 2)
                        {
                            return "国家编码不能超过2个字符";
                        }
                        break;
                }
                return string.Empty;
            }
        }
        #endregion
    }

}
