/*
 * Drives the order-creation window. The constructor wraps each LogisticsOrder2 in an Order and,
 * when the CreateOrder window loads, fetches the channel list on a worker thread. GetCallback
 * publishes the channels and calls MappingWays, which picks each order's channel from its old
 * shipping way. Submitting runs submit on the calling thread: it validates through Order.Error and
 * sends the JSON from JsonDatas. On success it writes NewLogistics back to the source order;
 * otherwise it cancels the order number and records the message. RefreAddress must have supplied
 * the sender address before JsonDatas runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;

using System.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Runtime.ExceptionServices;


namespace JSON.GTA.Logistics.STGJ
{
    public class ViewModels : INotifyPropertyChanged
    {
        #region 变量
        private bool _isWaiting;
        private string _waitMessage;

        #endregion

        #region 引用
        /// <summary>
        /// 渠道转换
        /// </summary>
        public void MappingWays()
     {
            // Asks LogisticsHelper to map each distinct old shipping way of the source orders to
            // one of the loaded channel names. A null result leaves every order's channel
            // unchanged. OrderChannels must already be loaded, which is why GetCallback calls
            // this.
            var maps = new LogisticsHelper().Mapping(ShopType, Helper.Company, Source.Select(s=>s.OldLogistics.ShippingWay).Distinct().ToArray(), this.OrderChannels.Select(c => c.Name).ToArray(), true);
            if (maps != null)
            {
                foreach (var order in this.Orders)
                {
                    // Takes the mapped name for this order's old shipping way and picks the first
                    // channel with exactly that name. First throws InvalidOperationException when
                    // no loaded channel has the name.
                    order.OrderChannel = this.OrderChannels.First(p => p.Name == maps[order.Source.OldLogistics.ShippingWay]);
                }
            }
        }
        #endregion

        #region 公开
        private CreateOrder createOrder;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set 
            { 
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    this.OnPropertyChanged("IsWaiting");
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
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }
        /// <summary>
        /// Built once in the constructor, in the same order as Source. The setter is private, so
        /// the collection instance is not replaced.
        /// </summary>
        public ObservableCollection<Order> Orders { get; private set; }
        
       readonly ReadOnlyCollection<LogisticsOrder2> Source;
       readonly ShopType ShopType;
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            Source = datas;
            ShopType = type;
            this.createOrder = createOrder;
            List<Order> items = new System.Collections.Generic.List<Order>();
            foreach (var order in datas)
            {
                items.Add(new Order(order));
                
            }
            Orders = new System.Collections.ObjectModel.ObservableCollection<Order>(items);
            // The channel request waits until the window has loaded and runs through ThreadProxy.
            // GetCallback clears IsWaiting and WaitMessage again.
            this.createOrder.Loaded += (s, e) => {
                IsWaiting = true;
                WaitMessage = "正在加载渠道......";
                ThreadProxy.Execute<List<Channel>>(LogisticsChannels, GetCallback);
            };
        }
        IList<Country2> _countrys;
        /// <summary>
        /// Loaded from Country2Collection.Current on the first read and cached, so later reads
        /// return the same list.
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

        private ObservableCollection<Channel> _orderChannels;

        public ObservableCollection<Channel> OrderChannels
        {
            get { return _orderChannels; }
            set
            {
                if (_orderChannels != value)
                {
                    _orderChannels = value;
                    this.OnPropertyChanged("OrderChannels");
                }
            }
        }

        private ObservableCollection<Channel> _orderChannelsT;

        public ObservableCollection<Channel> OrderChannelsT
        {
            get { return _orderChannelsT; }
            set
            {
                if (_orderChannelsT != value)
                {
                    _orderChannelsT = value;
                    this.OnPropertyChanged("OrderChannelsT");
                }
            }
        }
        void GetCallback(ThreadProxyCallbackResult result)
        {
            this.IsWaiting = false;
            this.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            var channels = result.Result as List<Channel>;
            // Both properties receive the same collection instance, so a change to its items shows
            // in both.
            this.OrderChannels = this.OrderChannelsT = new ObservableCollection<Channel>(channels);
           
            this.MappingWays();

        }
        /// <summary>
        /// 获取可用的渠道
        /// </summary>
        /// <returns></returns>

        List<Channel> LogisticsChannels()
        {
            try
            {
                // When Helper.ValidationLogin fails, the method throws the authorisation prompt
                // without sending any request.
                if (Helper.ValidationLogin())
                {
                    var reqbody = Helper.RequestClient("getTransportWayList", "{}");


                    var channels = new List<Channel>();

                    var jObj = JObject.Parse(reqbody);

                    // A reply counts as success only when code is "0" and message is blank. Each
                    // data item then becomes a Channel from channelName and channelCode;
                    // MappingWays matches on its Name, and JsonDatas sends its Code as channel.
                    // Any other reply throws code:message, and GetCallback shows result.Error when
                    // the worker failed.
                    if (jObj.Value<string>("code").Equals("0") && string.IsNullOrWhiteSpace(jObj.Value<string>("message")))
                    {
                        foreach (var item in jObj.Value<JArray>("data"))
                        {
                            channels.Add(new Channel(item.Value<string>("channelName"), item.Value<string>("channelCode")));

                        }

                        return channels;
                    }
                    else
                    {
                        throw new Exception(jObj.Value<string>("code") + ":" + jObj.Value<string>("message"));
                    }

                }
                throw new Exception("麻烦填写授权信息");
            }
            catch (Exception ep)
            {
                throw ep;
            }



        }



        /// <summary>
        /// 同步上传指定的子订单
        /// </summary>
        internal bool Submit(Order order)
        {

            // Runs synchronously on the calling thread, with IsWaiting raised before the single
            // send and lowered after it.
            this.IsWaiting = true;
            var result = submit(order);
            this.IsWaiting = false;
            return result;
        }

        private bool submit(Order order)
        {
            // Orders already submitted are skipped and return false. An order that fails
            // Order.Error gets that message as its ErrorMessage and is not sent.
            if (order.IsSubmitted == false)
            {
                var message = order.Error;
                if (string.IsNullOrWhiteSpace(message))
                {
                    var jsonData = JsonDatas(order);


                    try
                    {
                        // Any exception from the request, the parsing or the result handling
                        // inside this try becomes the order's ErrorMessage, and the method returns
                        // false.
                        var jsonResult = JObject.Parse(Helper.RequestClient("createOrder", jsonData));

                        if (jsonResult["code"].Value<string>().Equals("0"))
                        {
                            // Price is summed per product line and not multiplied by quantity;
                            // weight is multiplied by quantity. For example, 2 units priced at 5.0
                            // count as 5.0.
                            var opTotal = new Nullable<double>(0);

                            var weight = new Nullable<double>(0);
                            foreach (var item in order.ContainProduct)
                            {
                                opTotal = opTotal + item.ProductPrice;
                                weight = weight + item.ProductWeight * item.ProductQuantity;
                            }
                            // The server's trackingNo is passed as both the first and the fifth
                            // argument of LogisticsResult2, together with the channel name and the
                            // two totals. For weight, one line of 0.5 with quantity 3 adds 1.5.
                            var trackingNumber = jsonResult["data"].Value<string>("trackingNo");
                            order.Source.NewLogistics = new LogisticsResult2(trackingNumber,
                                order.OrderChannel.Name, opTotal, weight, trackingNumber, null, null,
                              null);
                            order.IsSubmitted = true;
                            order.ErrorMessage = string.Empty;
                            return true;
                        }
                        else
                        {
                            // For a rejected order, a cancelOrder request is sent for the same
                            // order number and its reply is ignored. The stored message tells the
                            // user to rebuild the package number before submitting again.
                            var orderDestroy = "{\"orderNo\":\"" + order.OrderNumber + "\"}";

                            var reqbody = Helper.RequestClient("cancelOrder", orderDestroy);

                            order.ErrorMessage = string.Format("{0}:{1}\r\n如需再提交请重建包裹号..", jsonResult["code"].Value<string>(), jsonResult.Value<string>("message"));

                        }
                    }

                    catch (Exception ep)
                    {
                        order.ErrorMessage = ep.Message;
                    }

                }
                else
                {
                    order.ErrorMessage = message;
                }

            }
            return false;
        }

        /// <summary>
        /// Serialises the order into the createOrder request. The sender fields come from address,
        /// so RefreAddress must have set it first, and OrderChannel and RecipientCountryCode must
        /// be non-null. Currency and specifications are fixed values for every line.
        /// </summary>
        public string JsonDatas(Order order)
        {
            double weights = 0;
            int quantity = 0;
            var productsData = new System.Collections.ArrayList();
            foreach (var item in order.ContainProduct)
            {
                // The quantity total is computed but never sent.
                weights += item.ProductWeight * item.ProductQuantity;
                quantity += item.ProductQuantity;
                // totalWeight sums weight times quantity, so lines of 0.5 × 3 and 1.0 × 1 give
                // 2.5. Each line's own weight and price are sent unchanged.
                var pd = new { enName = item.ProductNameEn, sku = item.MerchantCode, name = item.ProductNameCn, quantity = item.ProductQuantity, specifications = "无", weight = item.ProductWeight, price = item.ProductPrice, currency = "USD", hsCode = item.ProductHsCode };
                productsData.Add(pd);
            }
            return JsonConvert.SerializeObject(new
            {
                orderNo = order.OrderNumber,
                trackNo = order.TrackingNumber,
                channel = order.OrderChannel.Code,
                sender =
                new
                {
                    compname = address.Name,
                    address = address.Address,
                    prv = address.Province,
                    city = address.City,
                    country = address.Country,
                    zipcode = address.Zip,
                    phone = address.Tel,
                    email = address.Email
                },
                pkgType = order.PackageType,
                totalWeight = weights,
                containsSpecialPackage = order.ContainBettery,
                receiver = new { name = order.RecipientName, country = order.RecipientCountryCode.Code, prv = order.RecipientProvince, city = order.RecipientCity, address = order.RecipientAddress, phone = order.RecipientTelephone, zipcode = order.RecipientPostCode },
                products = productsData

            });


           
        }


        /// <summary>
        /// Returns only the last order's result, so earlier failures are hidden by a later
        /// success.
        /// </summary>
        internal bool Submit(Order[] orders)
        {

            // Orders are sent one after another on the calling thread, and a failing order does
            // not stop the ones that follow.
            bool submitted = false;
            this.IsWaiting = true;
            foreach (var order in orders)
            {
                submitted = submit(order);

            }

            this.IsWaiting = false;
            return submitted;
        }
        #endregion

        #region INotifyPropertyChanged 成员

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public Addresser address { get; private set; }
        /// <summary>
        /// Replaces address with the default sender from LogisticsClientHelper. A null result keeps
        /// the previous address, which stays null if none was ever loaded.
        /// </summary>
        public void RefreAddress()
        {
            var addresser = LogisticsClientHelper.GetDefaultAddresser();
            if (addresser != null)
            {
                address = addresser;
            }
        }
    }
}
