/*
 * View model behind the CreateOrder window, wrapping each LogisticsOrder2 in an Order and sending
 * orders to the ZenmerelErpInterface endpoints. The constructor picks an account and hooks the
 * window's Loaded event. That event fetches shipping channels on a background thread, and
 * GetCallback then loads the saved hidden-channel codes into ShowChannels before MappingWays
 * assigns each order a channel from its old shipping way. Submit posts orders one at a time and
 * writes the returned order code into each source order. Every request is signed with Account and
 * a single timestamp fixed at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JSON.GTA.API.Contract.Entity;
using System.IO;
using SenderAddress = JSON.GTA.Logistics.SYBERIX.ViewModels.SenderAddress;

namespace JSON.GTA.Logistics.ZENMEREL
{
    /// <summary>
    /// Exposes the orders, accounts and channel lists as change-notifying properties, so the bound
    /// window refreshes whenever a setter stores a new value.
    /// </summary>
    public class ViewModels : System.ComponentModel.INotifyPropertyChanged
    {
        public ObservableCollection<Order> Orders { get; private set; }

        private CreateOrder createOrder;

        /// <summary>
        /// Unix milliseconds taken once in the constructor; every token and timestamp field sent by
        /// this instance reuses this value.
        /// </summary>
        private string currenttimemillis;

        private IList<Country2> _countrys;

        private bool _isWaiting;

        #region WaitProperty

        public bool IsWaiting
        {
            get
            {
                return _isWaiting;
            }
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
            get
            {
                return _waitMessage;
            }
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

        /// <summary>
        /// The original orders, kept so MappingWays can read each order's old shipping way.
        /// </summary>
        readonly ReadOnlyCollection<LogisticsOrder2> Source;

        /// <summary>
        /// Passed to LogisticsHelper.Mapping in MappingWays.
        /// </summary>
        ShopType ShopType;

        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            var sinceEpoch = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            currenttimemillis = ((long)sinceEpoch.TotalMilliseconds).ToString();


            this.Source = datas;
            this.createOrder = createOrder;
            List<Order> orders = new List<Order>();
            foreach (var item in datas)
            {
                orders.Add(new Order(item));
            }
            this.Orders = new ObservableCollection<Order>(orders);
            // The default-flagged account is preferred; if none is flagged, the first account is
            // used.
            this.Accounts = Helper.GetAccountLDO();
            if (this.Accounts != null && this.Accounts.Count != 0)
            {
                this.Account = this.Accounts.FirstOrDefault(t => t.IsDefault);
            }
            if (this.Account == null && this.Accounts.IsEmptyAndGreaterThanZero())
            {
                this.Account = this.Accounts.FirstOrDefault();
            }
            // The channel request is deferred until the window has loaded, and it runs on a
            // background thread.
            createOrder.Loaded += createOrder_Loaded;
        }

        /// <summary>
        /// Filled from Country2Collection.Current on the first read and cached for every later
        /// read.
        /// </summary>
        public IList<Country2> Countrys
        {
            get
            {
                if (_countrys == null)
                {
                    _countrys = Country2Collection.Current;
                }
                return _countrys;
            }
        }

        #region Accounts Property

        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        private ObservableCollection<API.Contract.Entity.LogisticsAccount> _accounts;

        public ObservableCollection<API.Contract.Entity.LogisticsAccount> Accounts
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

        private JSON.GTA.API.Contract.Entity.LogisticsAccount _account;

        public JSON.GTA.API.Contract.Entity.LogisticsAccount Account
        {
            get
            {
                return _account;
            }
            set
            {
                if (_account != value)
                {
                    _account = value;
                    OnPropertyChanged("Account");
                }
            }
        }

        /// <summary>
        /// 删除当前用户信息
        /// </summary>
        /// <param name="logisticsAccount">用户信息</param>
        /// <returns>删除的当前用户信息</returns>
        public JSON.GTA.API.Contract.Entity.LogisticsAccount Delete(
            JSON.GTA.API.Contract.Entity.LogisticsAccount logisticsAccount)
        {
            LogisticsClientHelper.DeleteAccount(logisticsAccount.SeqId);
            return logisticsAccount;
        }
        #endregion

        private ObservableCollection<WarehouseChannel> _warehouseChannels;

        public ObservableCollection<WarehouseChannel> WarehouseChannels
        {
            get
            {
                return _warehouseChannels;
            }
            set
            {
                if (_warehouseChannels != value)
                {
                    _warehouseChannels = value;
                    OnPropertyChanged("WarehouseChannels");
                }
            }
        }

        private ReadOnlyCollection<Channel> _channels;

        public ReadOnlyCollection<Channel> Channels
        {
            get
            {
                return _channels;
            }
            set
            {
                if (_channels != value)
                {
                    _channels = value;
                    OnPropertyChanged("Channels");
                }
            }
        }

        private ObservableCollection<Channel> _orderChannels;

        public ObservableCollection<Channel> OrderChannels
        {
            get
            {
                return _orderChannels;
            }
            set
            {
                if (_orderChannels != value)
                {
                    _orderChannels = value;
                    OnPropertyChanged("OrderChannels");
                }
            }
        }

        private ObservableCollection<Channel> _orderChannelsT;

        /// <summary>
        ///运输方式
        /// </summary>
        public ObservableCollection<Channel> OrderChannelsT
        {
            get
            {
                return _orderChannelsT;
            }
            set
            {
                if (_orderChannelsT != value)
                {
                    _orderChannelsT = value;
                    OnPropertyChanged("OrderChannelsT");
                }
            }
        }

        private void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            this.IsWaiting = true;
            this.WaitMessage = "正在获取渠道......";
            JSON.GTA.Utilities.ThreadProxy.Execute(LogisticsChannels, GetCallback);
        }

        /// <summary>
        /// The distinct old shipping ways, together with the names of the currently shown channels,
        /// go to LogisticsHelper.Mapping. The result is indexed by shipping way to get a channel
        /// name, and that name is then looked up in the full Channels list. First throws if no
        /// channel carries the mapped name. ShowChannels must already be set, which GetCallback
        /// ensures.
        /// </summary>
        public void MappingWays()
        {
            var result = new LogisticsHelper().Mapping(ShopType, Helper.Company,
               this.Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), this.ShowChannels.Select(c => c.Name).ToArray(), true);
            if (result != null)
            {
                foreach (var item in Orders)
                {
                    item.OrderChannel = Channels.First(p => p.Name == result[item.Source.OldLogistics.ShippingWay]);
                }
            }
        }

        /// <summary>
        /// Runs after LogisticsChannels finishes. A null result closes the window with a false
        /// dialog result. Otherwise the order of steps matters: Channels must be set before
        /// GetShipWayHidden filters it, and ShowChannels must exist before MappingWays reads it.
        /// </summary>
        private void GetCallback(Utilities.ThreadProxyCallbackResult callbackResult)
        {
            this.IsWaiting = false;
            this.WaitMessage = string.Empty;
            if (callbackResult.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
            }
            else
            {
                List<Channel> result = callbackResult.Result as List<Channel>;
                if (result == null)
                {
                    createOrder.DialogResult = false;
                }
                else
                {
                    Channels = new ReadOnlyCollection<Channel>(result);
                    GetShipWayHidden();
                    MappingWays();
                }
            }
        }


        /// <summary>
        /// 获取国家
        /// </summary>
        private IList<Country2> country1()
        {
            try
            {
                // When Helper.ValidationLogin rejects this view model, no request is sent and a
                // prompt message is thrown instead.
                if (Helper.ValidationLogin(this))
                {
                    //使用POST需要传递的参数
                    String appToken = Helper.UserMd5(Account.AccountId, Account.AccountPassword, currenttimemillis);
                    String jsonParam = string.Format("appId={0}&appToken={1}&timestamp={2}",
                        Account.AccountId, appToken, currenttimemillis);

                    #region
                    string Results = string.Empty;
                    using (System.Net.WebClient client = new System.Net.WebClient())
                    {
                        client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded; charset=utf-8";
                        Results = System.Text.Encoding.UTF8.GetString(client.UploadData(Helper.GetUri("ZenmerelErpInterface/erp/getCountry.do"), System.Text.Encoding.UTF8.GetBytes(jsonParam)));
                    }
                    #endregion

                    var jsonLines = JObject.Parse(Results);

                    if (jsonLines["success"].Value<string>().Equals("true"))
                    {
                        List<Country2> items = new List<Country2>();
                        var jsondata = jsonLines["data"].Value<JArray>();

                        foreach (var item in jsondata)
                        {
                            items.Add(
                                new Country2(
                                    item.Value<string>("CountryCode"),
                                    "",
                                    item.Value<string>("CName"),
                                    item.Value<string>("EName")
                                    )
                                );
                        }
                        return items;
                    }
                    else
                    {
                        throw new Exception(jsonLines["errorMsg"].Value<string>());
                    }

                }
                else
                {
                    throw new Exception("麻烦填写授权信息");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// ZenmerelErpInterface/erp/getShippingMethod.do
        /// 获取物流渠道
        /// </summary>
        private List<Channel> LogisticsChannels()
        {
            try
            {
                if (Helper.ValidationLogin(this))
                {
                    String appToken = Helper.UserMd5(Account.AccountId, Account.AccountPassword, currenttimemillis);
                    String jsonParam = string.Format("appId={0}&appToken={1}&timestamp={2}",
                        Account.AccountId, appToken, currenttimemillis);
                    #region
                    string Results = string.Empty;
                    using (System.Net.WebClient client = new System.Net.WebClient())
                    {
                        client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded; charset=utf-8";
                        Results = System.Text.Encoding.UTF8.GetString(client.UploadData(Helper.GetUri("ZenmerelErpInterface/erp/getShippingMethod.do"), System.Text.Encoding.UTF8.GetBytes(jsonParam)));
                    }
                    #endregion

                    var jsonLines = JObject.Parse(Results);
                    if (jsonLines["success"].Value<string>().Equals("true"))
                    {
                        List<Channel> items = new List<Channel>();
                        var jsondata = jsonLines["data"].Value<JArray>();
                        foreach (var item in jsondata)
                        {
                            items.Add(
                                new Channel(item.Value<string>("productsName"),
                                    item.Value<string>("productsCode")));
                        }
                        return items;
                    }
                    else
                    {
                        throw new Exception(jsonLines["errorMsg"].Value<string>());
                    }
                }
                else
                {
                    throw new Exception("麻烦填写授权信息");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// This runs synchronously on the caller's thread; IsWaiting is true only for the duration
        /// of the post. The result is true only when this order was accepted in this call.
        /// </summary>
        internal bool Submit(Order order)
        {
            this.IsWaiting = true;
            var canClose = submit(order);
            this.IsWaiting = false;
            return canClose;
        }

        /// <summary>
        ///  批量下单
        /// </summary>
        private bool submit(Order order)
        {
            if (!order.IsSubmitted)
            {
                string ErrorMessage = order.Error;
                if (string.IsNullOrWhiteSpace(ErrorMessage))
                {
                    try
                    {
                        string Results = string.Empty;

                        String appToken = Helper.UserMd5(Account.AccountId, Account.AccountPassword,
                            currenttimemillis);
                        string jsonData = JsonDatas(order);
                        // The single order is wrapped in a JSON array and percent-encoded with
                        // Uri.EscapeDataString. Characters such as & and = in the JSON would
                        // otherwise split the form body.
                        String jsonParam = string.Format("appId={0}&appToken={1}&timestamp={2}&json=[{3}]",
                            Account.AccountId, appToken, currenttimemillis, Uri.EscapeDataString(jsonData));

                        #region 上传数据
                        using (System.Net.WebClient client = new System.Net.WebClient())
                        {
                            client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded; charset=utf-8";
                            Results = System.Text.Encoding.UTF8.GetString(client.UploadData(Helper.GetUri("ZenmerelErpInterface/erp/batchInsertOrder.do"), System.Text.Encoding.UTF8.GetBytes(jsonParam)));
                        }
                        #endregion

                        var json = JObject.Parse(Results);
                        var jsondata = json["data"].Value<JArray>();

                        // The outer success flag is compared as the string "true". Each item's
                        // success field is also read as a string here.
                        if (json["success"].Value<string>().Equals("true") && jsondata.Any())
                        {
                            foreach (var item in jsondata)
                            {
                                if (item.Value<string>("success").Equals("true"))
                                {

                                    // These totals add each product's unit price and unit weight
                                    // multiplied by quantity, matching JsonDatas.
                                    double? totalp = 0;
                                    double? totalw = 0;
                                    foreach (OrderProduct op in order.ContainProduct)
                                    {
                                        totalp = totalp + op.ProductPrice * op.ProductQuantity;
                                        totalw = totalw + op.ProductWeight * op.ProductQuantity;
                                    }

                                    string oc = item["orderCode"].Value<string>();
                                    // Stores the server's order code, the channel name and the two
                                    // totals on the source order. For example, two units at 3.5
                                    // plus one unit at 4 give a total price of 11. The remaining
                                    // four values are left null.
                                    order.Source.NewLogistics = new LogisticsResult2(oc, order.OrderChannel.Name, totalp, totalw, null, null, null, null);
                                    order.IsSubmitted = true;
                                    order.ErrorMessage = string.Empty;
                                    return true;
                                }

                                // A rejected item records its Msg and the loop moves on to any
                                // next item. If no item succeeds, the method falls through to
                                // return false.
                                order.ErrorMessage = item["Msg"].Value<string>();

                            }
                        }
                        else
                        {
                            order.ErrorMessage = json["errorMsg"].Value<string>();
                        }
                    }
                    catch (Exception ex)
                    {
                        order.ErrorMessage = ex.Message;
                    }
                }
                else
                {
                    order.ErrorMessage = ErrorMessage;
                }
            }
            return false;
        }

        /// <summary>
        /// 组装json数据
        /// </summary>
        public string JsonDatas(Order order)
        {
            double totalPrice = 0;
            double totalWeight = 0;
            ArrayList productLines = new ArrayList();
            foreach (var item in order.ContainProduct)
            {
                //品名计算
                totalWeight = totalWeight + item.ProductWeight * item.ProductQuantity;
                totalPrice = totalPrice + item.ProductPrice * item.ProductQuantity;

                var line = new
                {
                    ProductNameEn = item.ProductNameEn,
                    ProductNameCn = item.ProductNameCn,
                    ProductQuantity = item.ProductQuantity,
                    PackageUnit = "PCE",
                    ProductPrice = item.ProductPrice,
                    ProductWeight = item.ProductWeight,
                    TotalPrice = item.ProductPrice * item.ProductQuantity,
                    TotalWeight = item.ProductWeight * item.ProductQuantity,
                    MerchantCode = item.MerchantCode//商家sku .
                };
                productLines.Add(line);
            }

            var data = JsonConvert.SerializeObject(
             new
             {
                 orderCode = order.OrderNumber,//订单号
                 orderCountryCode = order.RecipientCountryCode.Code,//国家缩写
                 taxId = order.TaxId,//VAT税号
                 orderWeight = totalWeight,//订单包裹重量
                 goodsNumber = order.GoodNumber,//订单商品数量
                 recipientState = order.RecipientProvince,//订单收件人城市
                 recipientFullName = order.RecipientName,//订单收件人全名(数字或者英文或者数字组合，不能为中文)
                 recipientAddress = order.RecipientCity,//订单收件人收件市区
                 recipientPhone = order.RecipientTelephone,//订单收件人电话
                 recipientPostalCode = order.RecipientPostCode,//订单收件人邮编
                 recipientMobile = order.RecipientMobile,//订单收件人手机
                 recipientStreet = order.RecipientAddress1,//订单收件人地址1（噢特）
                 recipientCounty = order.RecipientAddress2,//订单收件人地址2（顺丰）
                 orderShippingMethod = order.OrderChannel.Code,//物流方式（物流产品代码值）
                 currencyCode = Account.Extend1,//订单所属币种
                 erpCustomerFlag = Account.Extend2,//客供客户标识
                 productLine = productLines
             });
            return data;
        }

        /// <summary>
        /// 批量订单
        /// </summary>
        internal bool Submit(Order[] orders)
        {
            bool result = false;
            this.IsWaiting = true;
            foreach (var order in orders)
            {
                result = submit(order);
            }
            this.IsWaiting = false;
            return result;
        }


        /// <summary>
        /// Set only by RefreAddress. The private setter raises no property-change notification.
        /// </summary>
        public SenderAddress address { get; private set; }
        /// <summary>
        /// Always replaces address with a new SenderAddress. If there is no default sender, every
        /// field is left at its default value.
        /// </summary>
        public void RefreAddress()
        {
            var item = LogisticsClientHelper.GetDefaultAddresser();
            this.address = new SenderAddress();
            if (item != null)
            {
                this.address.ShippertAddress = item.Street;
                this.address.ShippertCity = item.City;
                this.address.ShippertName = item.Name;
                this.address.ShippertTelephone = item.Tel;
                this.address.ShippertMobile = item.Mobile;
                this.address.ShippertPostCode = item.Zip;
                this.address.ShippertProvince = item.Province;
                this.address.ShippertCountryCode = item.Country;
                this.address.ShippertEmail = item.Email;
            }
        }

        /// <summary>
        /// Channel codes that SetShowChannel removes from the shown list. They are loaded from, and
        /// saved to, the file returned by FilePath.
        /// </summary>
        private string[] logisticsService;

        /// <summary>
        /// 选中的渠道
        /// </summary>
        public string[] LogisticsService
        {
            get
            {
                return logisticsService;
            }
            set
            {
                if (logisticsService != value)
                {
                    logisticsService = value;
                    OnPropertyChanged("LogisticsService");
                }
            }
        }

        /// <summary>
        /// Creates the settings folder when it is missing. The file name is the company value
        /// followed by WenShipWayHidden.txt. An empty SettingPath leaves just that file name, which
        /// is resolved against the current directory.
        /// </summary>
        static string FilePath()
        {
            string baseDocument = LogisticsHelper.SettingPath;

            if (!string.IsNullOrEmpty(baseDocument) && !Directory.Exists(baseDocument))
            {
                Directory.CreateDirectory(baseDocument);
            }
            return Path.Combine(baseDocument, Helper.Company.ToString() + "WenShipWayHidden.txt");
        }


        /// <summary>
        /// Writes one channel code per line, replacing the file. The in-memory list and
        /// ShowChannels are then updated to match, but order channels are not re-mapped here.
        /// </summary>
        public void SaveShipWayHidden(List<string> listShipWayIds)
        {
            File.WriteAllLines(FilePath(), listShipWayIds.ToArray());
            this.LogisticsService = listShipWayIds.ToArray();
            this.SetShowChannel(LogisticsService);
        }
        private ReadOnlyCollection<Channel> showChanels;

        /// <summary>
        /// 获取显示渠道
        /// </summary>
        public ReadOnlyCollection<Channel> ShowChannels
        {
            get
            {
                return showChanels;
            }
            set
            {
                if (showChanels != value)
                {
                    showChanels = value;
                    OnPropertyChanged("ShowChannels");
                }
            }
        }

        /// <summary>
        /// Channels must already be loaded before this runs. With a non-empty list, every channel
        /// whose Code appears in ids is dropped. With a null or empty list, ShowChannels is simply
        /// the same Channels instance.
        /// </summary>
        void SetShowChannel(string[] ids)
        {
            if (ids != null && ids.Length != 0)
            {
                ShowChannels = new ReadOnlyCollection<Channel>(Channels.Where(s => !ids.Contains(s.Code)).ToList());
            }
            else
            {
                ShowChannels = Channels;
            }
        }

        /// <summary>
        /// A read failure is swallowed, and LogisticsService keeps whatever value it had. The
        /// finally block still rebuilds ShowChannels, so MappingWays always finds a list to use.
        /// </summary>
        void GetShipWayHidden()
        {
            try
            {
                if (File.Exists(FilePath()))
                {
                    LogisticsService = File.ReadAllLines(FilePath(), Encoding.UTF8);
                }
            }
            catch
            {
            }
            finally
            {
                this.SetShowChannel(LogisticsService);
            }
        }

    }
}
