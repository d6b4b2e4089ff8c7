/*
 * Drives an order-creation window for one shop type. It wraps each incoming logistics order in an
 * Order, loads the carrier's shipping channels once the window has loaded, and maps each order's
 * old shipping way onto one of them; it may then open a dialog that fills in HS codes. Submitting
 * turns an Order plus SenderAddress into JSON for createOrder and, on Success, stores the returned
 * codes on the source order. GetAddress must run before any submit. A text file in the platform
 * settings folder decides whether the HS code dialog opens.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Logistics.ImlYc.Properties;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Logistics.ImlYc
{
    public class ViewModels : INotifyPropertyChanged
    {
        private bool _isWaiting;
        private string _waitMessage;
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private CreateOrder createOrder;
        /// <summary>
        /// The original orders; MappingWays takes their distinct old shipping ways from here, while
        /// Orders holds the wrapped copies that get submitted.
        /// </summary>
        private ReadOnlyCollection<LogisticsOrder2> Source;
        private ShopType ShopType;
        private ObservableCollection<Channel> _orderChannels;
        /// <summary>
        /// Full path of IsMatchingCustomsCode.txt in the shop type's platform setting folder, set
        /// once in the constructor and shared by ReadConfig and WriteConfig.
        /// </summary>
        private string configUrl;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged(nameof(IsWaiting));
                }
            }
        }
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged(nameof(WaitMessage));
                }
            }
        }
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
        public ObservableCollection<Order> Orders { get; private set; }
        /// <summary>
        /// Orders keeps the order of datas, one Order per LogisticsOrder2. ReadConfig runs here so
        /// IsMatchingCustomsCode is already set when channels arrive, and channel loading waits for
        /// the window's Loaded event.
        /// </summary>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            ShopType = type;
            Source = datas;
            this.createOrder = createOrder;
            List<Order> orders = new List<Order>();
            foreach (var logisticsOrder in datas)
            {
                orders.Add(new Order(logisticsOrder));
            }
            Orders = new ObservableCollection<Order>(orders);
            configUrl = Path.Combine(OnlineShop.GetPlatformSettingPath(this.ShopType), "IsMatchingCustomsCode.txt");
            ReadConfig();
            this.createOrder.Loaded += createOrder_Loaded;
        }

        public ObservableCollection<Channel> OrderChannels
        {
            get { return _orderChannels; }
            set
            {
                if (_orderChannels != value)
                {
                    _orderChannels = value;
                    OnPropertyChanged(nameof(OrderChannels));
                }
            }
        }

        /// <summary>
        /// Turns on the waiting indicator and hands AccessToLogisticsChannels to ThreadProxy with
        /// GetWareHousesCallback as the follow-up, which turns the indicator off again.
        /// </summary>
        private void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            IsWaiting = true;
            WaitMessage = "正在加载物流渠道......";
            ThreadProxy.Execute<List<Channel>>(AccessToLogisticsChannels, GetWareHousesCallback, null);
        }

        /// <summary>
        /// 获取物流渠道
        /// </summary>
        /// <returns></returns>
        private List<Channel> AccessToLogisticsChannels()
        {
            try
            {
                if (Helper.ValidationLogin())
                {
                    //进行Post请求数据
                    JObject logisticsChannelsResultJobj = JObject.Parse(Helper.GetPostData("getShippingMethod", null));

                    //当ask返回的成功时储存数据
                    if (logisticsChannelsResultJobj["ask"].Value<string>().Equals("Success"))
                    {
                        List<Channel> lchs = new List<Channel>();
                        JArray resultChannelsJobj;
                        // The channel list sits under "Data" for IMLLOCA and under "data" for
                        // every other company; JObject lookups are case-sensitive, so the two keys
                        // are not interchangeable.
                        if (Helper.Company == LogisticsCompany.IMLLOCA)
                        {
                            resultChannelsJobj = logisticsChannelsResultJobj["Data"].Value<JArray>();
                        }
                        else
                        {
                            resultChannelsJobj = logisticsChannelsResultJobj["data"].Value<JArray>();
                        }
                        foreach (JToken channelData in resultChannelsJobj)
                        {
                            // Each array entry must carry cn_name, en_name and code, passed to
                            // Channel in that order.
                            Channel lch = new Channel(channelData["cn_name"].Value<string>(), channelData["en_name"].Value<string>(), channelData["code"].Value<string>());
                            lchs.Add(lch);

                        }
                        return lchs;
                    }
                    else
                    {
                        // A reply whose ask is not Success becomes an exception with
                        // Helper.GetErrorMessage's text, so a failed reply never comes back as a
                        // list.
                        throw new Exception(Helper.GetErrorMessage(logisticsChannelsResultJobj));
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

        public void MappingWays()
        {
            // Mapping receives the distinct old shipping ways and the Chinese channel names. If it
            // returns a dictionary, each order gets the channel whose ChannelCn equals the value
            // mapped from its own old shipping way: two orders shipped by "A" with dic["A"] naming
            // channel B both get B. A null dictionary leaves every OrderChannel untouched.
            Dictionary<string, string> dic = new LogisticsHelper().Mapping(this.ShopType, Helper.Company, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), OrderChannels.Select(c => c.ChannelCn).ToArray(), true);
            if (dic != null)
            {
                foreach (var order in Orders)
                {
                    order.OrderChannel = OrderChannels.First(p => p.ChannelCn == dic[order.Source.OldLogistics.ShippingWay]);
                }
            }
        }

        private void GetWareHousesCallback(ThreadProxyCallbackResult result)
        {
            // The waiting state is cleared before either branch, so the indicator goes off after a
            // failure as well as a success.
            IsWaiting = false;
            WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                List<Channel> channels = result.Result as List<Channel>;
                // OrderChannels must be set before MappingWays, which reads it both to build the
                // name list and to find the chosen channel.
                OrderChannels = new ObservableCollection<Channel>(channels);
                MappingWays();               
                //检查配置文件中是否匹配海关编码，如果为true则弹出海关编码匹配窗口
                if (IsMatchingCustomsCode)
                {
                    CustomsCodeMatching();
                }
            }
        }

        internal bool Submit(Order order)
        {
            // IsWaiting brackets a synchronous call, so the flag is true only while submit runs on
            // the calling thread.
            IsWaiting = true;
            bool submitted = submit(order);
            IsWaiting = false;
            return submitted;
        }

        private bool submit(Order order)
        {
            // An order already marked IsSubmitted is skipped and reports false, so a second submit
            // never sends it again.
            if (!order.IsSubmitted)
            {
                // Any non-blank validation text from order.Error is copied to ErrorMessage, and no
                // request is sent.
                string error = order.Error;
                if (string.IsNullOrWhiteSpace(error))
                {
                    string jsonString = JsonDatas(order);
                    try
                    {
                        // Any exception raised inside this try block, from parsing or from a
                        // missing key, is stored as the order's ErrorMessage by the catch below.
                        JObject resultJObj = JObject.Parse(Helper.GetPostData("createOrder", jsonString));
                        if (resultJObj["ask"].Value<string>().Equals("Success"))
                        {
                            // These sums multiply price and weight by quantity, matching the
                            // orderWeight that JsonDatas sends.
                            double? sumProductPrice = 0;
                            double? sumProductWeight = 0;
                            foreach (var item in order.ContainProduct)
                            {
                                // For a product priced 2.5 with quantity 4 and weight 0.3, this
                                // adds 10 to the price sum and 1.2 to the weight sum.
                                sumProductPrice += item.ProductPrice * item.ProductQuantity;
                                sumProductWeight += item.ProductWeight * item.ProductQuantity;
                            }
                            string orderCode = string.Empty;
                            orderCode = resultJObj["order_code"].Value<string>();
                            string jbNumber = resultJObj["shipping_method_no"].Value<string>();
                            // The returned order_code and shipping_method_no are stored with the
                            // channel's Chinese name and both sums. The order is then marked
                            // submitted and its earlier error text cleared.
                            order.Source.NewLogistics = new LogisticsResult2(orderCode, order.OrderChannel.ChannelCn, sumProductPrice, sumProductWeight, jbNumber);
                            order.IsSubmitted = true;
                            order.ErrorMessage = string.Empty;
                            return true;
                        }
                        else
                        {
                            // A non-Success reply is read as an Error object with errMessage; that
                            // text is shown on the order, and false is returned below.
                            JObject errorJobj = resultJObj["Error"].Value<JObject>();
                            order.ErrorMessage = errorJobj["errMessage"].Value<string>();
                        }
                    }
                    catch (Exception ex)
                    {
                        order.ErrorMessage = ex.Message;
                    }

                }
                else
                {
                    order.ErrorMessage = error;
                }
            }
            return false;
        }

        /// <summary>
        /// 创建订单所需恶Json数据
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public string JsonDatas(Order order)
        {
            // orderWeight is the sum of weight times quantity over all products: 0.3 × 2 plus 0.5
            // × 1 gives 1.1. Each item entry carries its unit weight and price, with the quantity
            // sent separately.
            double sumProductweight = 0;
            ArrayList mp = new ArrayList();
            foreach (OrderProduct op in order.ContainProduct)
            {
                sumProductweight += op.ProductWeight * op.ProductQuantity;
                var data = new { productNameEn = op.ProductNameEn, productNameCn = op.ProductNameCn, productNum = op.ProductQuantity, productWeight = op.ProductWeight, productPrice = op.ProductPrice, productHsCode = op.ProductHsCode, productUrl = op.ProuctUrl, merchantCode = op.MerchantCode };
                mp.Add(data);
            }
            // Receiver areaCode takes RecipientTelephone and tel takes RecipientMobile; the
            // sender's pair follows the same split with SendTel and SendMobile.
            var collectionData = new
            {
                orderType = order.OrderChannel.ChannelCode,
                customerNumber = order.OrderNumber,
                orderWeight = sumProductweight,
                destinationCountry = order.RecipientCountryCode,
                insuranceType = order.Insurance,
                packageQuantity = order.OrderPieces,
                receiver = new
                {
                    name = order.RecipientName,
                    address1 = order.RecipientAddress1,
                    address2 = order.RecipientAddress2,
                    city = order.RecipientCity,
                    province = order.RecipientProvince,
                    postCode = order.RecipientPostCode,
                    areaCode = order.RecipientTelephone,
                    tel = order.RecipientMobile,
                    email = order.RecipientEmail,
                    taxNumber = order.Taxno,
                },
                sender = new
                {
                    country = SenderAddress.SendCountry,
                    province = SenderAddress.SendProvince,
                    city = SenderAddress.SendCity,
                    address = SenderAddress.SendAddress,
                    postCode = SenderAddress.SendPostCode,
                    name = SenderAddress.SendContact,
                    areaCode = SenderAddress.SendTel,
                    tel = SenderAddress.SendMobile
                },
                item = mp
            };
            return JsonConvert.SerializeObject(collectionData);
        }

        /// <summary>
        /// Null until GetAddress runs, and JsonDatas reads it, so GetAddress must be called before
        /// submitting.
        /// </summary>
        public SendAddressInfo SenderAddress { get; private set; }

        public void GetAddress()
        {
            // Each call replaces SenderAddress with a new object, and no PropertyChanged is raised
            // for it. When the shop has no default address, every field stays null, which fails
            // the contact, address and phone rules.
            var defaultAddress = AddresserBLL.EnsureInstance().GetShopDefaultAddress(AppContext.CurrentShop);
            SenderAddress = new SendAddressInfo();
            if (defaultAddress != null)
            {
                SenderAddress.SendCity = defaultAddress.City;
                SenderAddress.SendAddress = defaultAddress.Address;
                SenderAddress.SendContact = defaultAddress.Name;
                SenderAddress.SendCountry = defaultAddress.Country;
                SenderAddress.SendPostCode = defaultAddress.Zip;
                SenderAddress.SendProvince = defaultAddress.Province;
                SenderAddress.SendTel = defaultAddress.Tel;
                SenderAddress.SendMobile = defaultAddress.Mobile;
            }
        }

        internal bool Submit(Order[] orders)
        {
            // isSubmit is overwritten for each order, so the return value is the last order's
            // result, and false for an empty array. Each order keeps its own outcome in
            // IsSubmitted and ErrorMessage.
            bool isSubmit = false;
            IsWaiting = true;
            foreach (var item in orders)
            {
                isSubmit = submit(item);
            }
            IsWaiting = false;
            return isSubmit;
        }
        /// <summary>
        /// 弹出海关编码匹配页面，确认后将匹配的海关编码写入订单产品
        /// </summary>
        public void CustomsCodeMatching()
        {
            // Chinese product names from all orders are pooled and deduplicated, so a name shared
            // by several products appears once in the dialog.
            List<string> productNameCns = new List<string>();
            foreach (var item in Orders)
            {
                productNameCns.AddRange(item.ContainProduct.Select(o => o.ProductNameCn));
            }
            CustomsCodeMatching customsCodeMatching = new CustomsCodeMatching(productNameCns.Distinct().ToArray(), this.ShopType);
            if (customsCodeMatching.ShowDialog() == true)
            {
                // After the dialog is confirmed, the setting is read from the file again.
                ReadConfig();
                CustomsCodeMatching.CustomsCodeMatchingViewModels customsCodeMatchingViewModels = customsCodeMatching.DataContext as CustomsCodeMatching.CustomsCodeMatchingViewModels;
                if (customsCodeMatchingViewModels.Data.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in Orders)
                    {
                        foreach (var containProduct in item.ContainProduct)
                        {
                            // Every product is overwritten. One whose Chinese name has no row in
                            // Data, or whose row has no selected code, ends with a null
                            // ProductHsCode.
                            containProduct.ProductHsCode = customsCodeMatchingViewModels.Data.FirstOrDefault(o => o.ProductNameCn == containProduct?.ProductNameCn)?.SelectedHsCodeData?.Value;
                        }
                    }
                }
            }

        }

        public bool IsMatchingCustomsCode { get; set; }
        public void ReadConfig()
        {
            try
            {
                // A missing file means the dialog should open. WriteConfig stores bool.ToString
                // ("True" or "False"), which bool.TryParse reads back regardless of case. Text
                // that does not parse, or a read error, leaves the current value, which is false
                // on the constructor's first call.
                if (!File.Exists(configUrl))
                {
                    IsMatchingCustomsCode = true;
                }
                else
                {
                    bool result;
                    if (bool.TryParse(File.ReadAllText(configUrl), out result))
                    {
                        IsMatchingCustomsCode = result;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Stores isRemind as the flag ReadConfig loads; writing false keeps the HS code dialog
        /// closed for view models created afterwards, and a failed write is ignored.
        /// </summary>
        public void WriteConfig(bool isRemind = false)
        {
            try
            {
                File.WriteAllText(configUrl, isRemind.ToString());
            }
            catch (Exception ex)
            {
            }
        }
    }

}
