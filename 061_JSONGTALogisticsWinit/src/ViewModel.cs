/*
 * Drives the order-creation window for a batch of logistics orders. Construction wraps each
 * incoming order in a WinitOrder and waits for the window's Loaded event, which starts a chain:
 * after a login check the warehouse list is fetched through ThreadProxy, the user picks one in
 * WareHouseMap, and setting Warehouse fetches that warehouse's delivery channels, which
 * MappingWays assigns to each order. Submit then posts orders one at a time. Every request is a
 * JSON envelope from GetPostDataJsonStr signed by GetSign, so both must serialize data the same
 * way.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Web.Security;
using System.Windows;
namespace JSON.GTA.Logistics.Winit
{
    public class ViewModel : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        // Kept as an object, so that the model loads where the window's library does not.
        private object _owner;
        /// <summary>
        /// The orders as passed in. MappingWays reads their old shipping ways, and Orders holds one
        /// wrapper per entry, in the same order.
        /// </summary>
        private ReadOnlyCollection<LogisticsOrder2> Source;
        /// <summary>
        /// Platform of the orders. It is handed to each WinitOrder and to the channel mapping, and
        /// is sent as platformSource on submit.
        /// </summary>
        private ShopType ShopType;

        private ReadOnlyCollection<MyTypes> _channels;

        private bool _isWaiting;

        private string _waitMessage;

        private ReadOnlyCollection<MyTypes> _wareHouses;

        private MyTypes _warehouse;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public ObservableCollection<WinitOrder> Orders { get; set; }
        /// <summary>
        /// Subscribing to Loaded rather than fetching here means no network call happens until the
        /// window has loaded. The warehouse dialog later uses that window as its owner.
        /// </summary>
        public ViewModel(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, JSON.GTA.API.Contract.ShopType type)
        {
            _owner = createOrder;

            Source = datas;
            ShopType = type;

            var viewModels = new List<WinitOrder>();
            foreach (var data in datas)
            {
                viewModels.Add(new WinitOrder(data, ShopType));
            }

            Orders = new ObservableCollection<WinitOrder>(viewModels);

            createOrder.Loaded += _owner_Loaded;

        }

        /// <summary>
        /// Stops silently when Helper.ValidationLogin fails. Otherwise it shows the wait state and
        /// hands GetWarehouses to ThreadProxy, with GetWareHousesCallback as the continuation that
        /// receives either its list or its error.
        /// </summary>
        void _owner_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Helper.ValidationLogin())
                return;
            IsWaiting = true;
            WaitMessage = "正在获取仓库列表……";
            ThreadProxy.Execute<List<MyTypes>>(GetWarehouses, GetWareHousesCallback, null);
        }

        /// <summary>
        /// Posts an empty data object under the queryWarehouse action and turns each entry of the
        /// reply's data array into a MyTypes holding the warehouse name, ID and code. A code other
        /// than "0" throws with the service's msg, and a blank reply throws its own message. The
        /// catch rethrows every failure as a plain exception carrying only the message, which the
        /// callback displays.
        /// </summary>
        private List<MyTypes> GetWarehouses()
        {
            using (var httpManager = new System.Net.WebClient())
            {
                httpManager.Headers["Content-Type"] = "application/json";
                var wareHouses = new List<MyTypes>();
                try
                {
                    // An empty anonymous object serializes as {}, so the request's data field is
                    // {} and the signed segment is "data{}".
                    var post = new { };
                    var postdata = GetPostDataJsonStr(post, "queryWarehouse");

                    var jsonObj = System.Text.Encoding.UTF8.GetString(httpManager.UploadData(Helper.GetUrl(), System.Text.Encoding.UTF8.GetBytes(postdata)));

                    if (!string.IsNullOrWhiteSpace(jsonObj))
                    {
                        var jsonData = JObject.Parse(jsonObj);
                        if (jsonData.Value<string>("code").Equals("0"))
                        {
                            foreach (var row in jsonData.Value<JArray>("data"))
                            {
                                wareHouses.Add(new MyTypes()
                                {
                                    Name = row.Value<string>("warehouseName"),
                                    Value = row.Value<string>("warehouseID"),
                                    Code = row.Value<string>("warehouseCode")
                                });
                            }
                            return wareHouses;
                        }

                        throw new Exception(jsonData.Value<string>("msg"));

                    }
                    throw new Exception(("获取仓库为空，请联系客服"));
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs after GetWarehouses finishes. It clears the wait state, then either shows the error
        /// and stops, or publishes the list and opens the warehouse dialog. The dialog's choice is
        /// assigned to Warehouse, and that setter starts the channel fetch; a cancelled dialog
        /// returns null, which triggers nothing when no warehouse was set before.
        /// </summary>
        private void GetWareHousesCallback(ThreadProxyCallbackResult callbackResult)
        {
            IsWaiting = false;
            if (callbackResult.HasError)
            {
                ControlLibrary.MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                return;
            }

            var result = callbackResult.Result as List<MyTypes>;
            Warehouses = new ReadOnlyCollection<MyTypes>(result);

            Warehouse = WareHouseMap.ShowDialog(Warehouses, (CreateOrder)_owner);
        }

        //派送方式
        private void GetChannelMethod()
        {
            IsWaiting = true;
            WaitMessage = "正在获取物流渠道";
            ThreadProxy.Execute<List<MyTypes>>(GetChannels, GetChannelsCallback, null);
        }

        /// <summary>
        /// Uses the same request shape as GetWarehouses, with the chosen warehouse's ID as data
        /// under queryDeliveryWay. Each row becomes a MyTypes of delivery way name, delivery ID and
        /// product code, and that Code is what a submitted order sends as deliveryWay. Here the
        /// reply code is read as an integer.
        /// </summary>
        private List<MyTypes> GetChannels()
        {
            using (var httpManager = new System.Net.WebClient())
            {
                httpManager.Headers["Content-Type"] = "application/json";
                var channels = new List<MyTypes>();
                try
                {

                    var post = new { warehouseID = Warehouse.Value };
                    var postdata = GetPostDataJsonStr(post, "queryDeliveryWay");

                    var jsonObj = System.Text.Encoding.UTF8.GetString(httpManager.UploadData(Helper.GetUrl(), System.Text.Encoding.UTF8.GetBytes(postdata)));

                    if (!string.IsNullOrWhiteSpace(jsonObj))
                    {
                        var jsonData = JObject.Parse(jsonObj);
                        if (jsonData.Value<int>("code") == 0)
                        {
                            var rows = jsonData.Value<JArray>("data");
                            List<JArray> rowsList = new List<JArray>();

                            foreach (var row in rows)
                            {
                                channels.Add(new MyTypes()
                                {
                                    Name = row.Value<string>("deliveryWay"),
                                    Value = row.Value<string>("deliveryID"),
                                    Code = row.Value<string>("winitProductCode")
                                });
                                rowsList.Add(row.Value<JArray>("VASList"));
                            }
                            return channels;
                        }

                        throw new Exception(jsonData.Value<string>("msg"));

                    }
                    throw new Exception("当前仓库的派送方式为空，请联系客服");
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
        }
        /// <summary>
        /// Mirrors GetWareHousesCallback. On success it publishes Channels first and only then runs
        /// MappingWays, which reads both Channels and Source.
        /// </summary>
        private void GetChannelsCallback(ThreadProxyCallbackResult callbackResult)
        {
            this.IsWaiting = false;
            if (callbackResult.HasError)
            {
                ControlLibrary.MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                return;
            }
            var result = callbackResult.Result as List<MyTypes>;
            Channels = new ReadOnlyCollection<MyTypes>(result);
            MappingWays();
        }

        /// <summary>
        /// Asks LogisticsHelper to map the distinct old shipping ways of the source orders onto the
        /// channel names, then gives each order the first channel whose name equals the name mapped
        /// for its shipping way. For example, old ways "A", "A", "B" send only "A" and "B". An
        /// order whose mapped name matches no channel gets a null Channel. When Mapping returns
        /// null, the orders keep whatever channels they already had.
        /// </summary>
        public void MappingWays()
        {
           

            var maps = new LogisticsHelper().Mapping(ShopType, LogisticsCompany._wn_Conglomerate, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), Channels.Select(c => c.Name).ToArray(), true);
            if (maps != null)
            {
                foreach (var order in Orders)
                {
                    order.Channel = Channels.FirstOrDefault(p =>p.Name == maps[order.Source.OldLogistics.ShippingWay]);
                }
            }

        }

        public ReadOnlyCollection<MyTypes> Channels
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

        public ReadOnlyCollection<MyTypes> Warehouses
        {
            get
            {
                return _wareHouses;
            }
            set
            {
                if (_wareHouses != value)
                {
                    _wareHouses = value;
                    OnPropertyChanged("Warehouses");
                }
            }
        }

        /// <summary>
        /// Any different value, null included, raises the change notice and then starts a fresh
        /// channel fetch; assigning the same instance does nothing. Channels from the previous
        /// warehouse stay in place until that fetch's callback replaces them.
        /// </summary>
        public MyTypes Warehouse
        {
            get
            {
                return _warehouse;
            }
            set
            {
                if (_warehouse != value)
                {
                    _warehouse = value;
                    OnPropertyChanged("Warehouse");
                    GetChannelMethod();
                }
            }
        }
        private List<MyTypes> _batteryTypes;
        /// <summary>
        /// Caches the list reference from WinitOrder.BatteryTypes on the first read and returns
        /// that same list afterwards.
        /// </summary>
        public List<MyTypes> BatteryTypes
        {
            get
            {
                if (_batteryTypes == null)
                {
                    _batteryTypes = WinitOrder.BatteryTypes;
                }
                return _batteryTypes;
            }
        }


        /// <summary>
        /// Synchronous: the request runs on the calling thread, and IsWaiting is raised only for
        /// its duration. Returns submit's result for this one order.
        /// </summary>
        public bool Submit(WinitOrder order)
        {
            IsWaiting = true;
            var result = submit(order);
            IsWaiting = false;
            return result;
        }

        /// <summary>
        /// Returns true at once for an order already marked submitted, so repeated calls skip it.
        /// Otherwise the order's own validation text must be blank; if it is not, that text becomes
        /// the order's ErrorMessage and nothing is sent. On a "0" code the returned orderNo is
        /// stored as the new logistics result, together with the channel's name and code, and the
        /// order is marked submitted.
        /// </summary>
        private bool submit(WinitOrder order) 
        {
            if (order.IsSubmitted)//如果已经提交则返回true
            {
                return true;
            }
            var message = order.Error;

            if (string.IsNullOrWhiteSpace(message))
            {
                var postdata = GetPostDataJsonStr(GetPostDataJson(order), "wh.outbound.createSubmittedOrder");
                string msg = string.Empty; ;
                using (var httpManager = new System.Net.WebClient())
                {
                    httpManager.Headers["Content-Type"] = "application/json";
                    try
                    {
                        msg = System.Text.Encoding.UTF8.GetString(httpManager.UploadData(Helper.GetUrl(), "POST", System.Text.Encoding.UTF8.GetBytes(postdata)));

                        if (!string.IsNullOrWhiteSpace(msg))
                        {
                            var jsonData = JObject.Parse(msg);

                            if (jsonData.Value<string>("code").Equals("0"))
                            {
                                var data = jsonData.Value<JObject>("data");

                                var ordernum = data.Value<string>("orderNo"); 

                                order.Source.NewLogistics = new LogisticsResult2(ordernum, order.Channel.Name, default(double?), default(double?), ordernum, null, null, null, order.Channel.Code);

                                order.IsSubmitted = true;
                                return true;
                            }
                            else
                            {
                                // The code is read again here, this time as an integer, so a
                                // non-numeric code throws and lands in the catch, which stores the
                                // raw reply instead.
                                order.ErrorMessage = String.Format("Code:{0},Message:{1}", jsonData.Value<int>("code"), jsonData.Value<string>("msg"));
                                return false;
                            }
                        }
                        // A blank reply fails without setting ErrorMessage, leaving any earlier
                        // message on the order.
                        return false;
                    }
                    catch
                    {
                        // msg holds the raw reply, or stays empty when the request failed before
                        // any reply arrived.
                        order.ErrorMessage = msg;
                        return false;
                    }
                }
            }
            order.ErrorMessage = message;
            return false;
        }

        /// <summary>
        /// Wraps data in the request envelope. It carries the action name, the first account entry
        /// as app_key and a local-time timestamp in "yyyy-MM-dd HH:mm:ss" form. It also carries
        /// fixed format, language, platform and version values and the signature. Anonymous-type
        /// members serialize in declaration order, so the JSON keys come out as listed.
        /// </summary>
        private string GetPostDataJsonStr(object data, string method)
        {
            var auths = Helper.GetAccount();
            var timestramp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var sign = GetSign(data, method, timestramp, auths);

            var request = new
            {
                action = method,
                app_key = auths[0],
                data = data,
                format = "json",
                language = "zh_CN",
                platform = "SELLERERP",
                sign = sign,
                sign_method = "md5",
                timestamp = timestramp,
                version = "1.0"
            };
            return JsonConvert.SerializeObject(request);
        }

        /// <summary>
        /// Builds the text to hash by bracketing the signed key-value pairs with the third account
        /// entry. The order is: that entry, "action"+method, "app_key"+key, "data"+compact JSON of
        /// data, "formatjson", "platformSELLERERPsign_methodmd5", "timestamp"+time, "version1.0",
        /// then the entry again. For queryWarehouse the data part is "data{}". Keys run in
        /// alphabetical order, and language is left out. FormsAuthentication returns the MD5 digest
        /// as upper-case hex. Any change to the envelope's fixed values must be made here too.
        /// </summary>
        private string GetSign(object data, string method, string timestamp, string[] auths)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(auths[2]);
            sb.AppendFormat("action{0}", method);
            sb.AppendFormat("app_key{0}", auths[0]);
            sb.AppendFormat("data{0}", JsonConvert.SerializeObject(data));
            sb.Append("formatjson");
            sb.Append("platformSELLERERPsign_methodmd5");
            sb.AppendFormat("timestamp{0}", timestamp);
            sb.Append("version1.0");
            sb.Append(auths[2]);
            return FormsAuthentication.HashPasswordForStoringInConfigFile(sb.ToString(), "MD5");
        }


        /// <summary>
        /// Builds the outbound order body: one product entry per order line, plus the order's
        /// warehouse, channel, buyer and address fields. Serializing with NullValueHandling.Ignore
        /// and parsing the text back yields a JSON object without null members. Absent values such
        /// as a missing country or battery type are therefore dropped from both the request and the
        /// signature text.
        /// </summary>
        private object GetPostDataJson(WinitOrder order)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            foreach (var item in order.OrderProducts)
            {

                string SourceOrderCode = null;
                if (item.ItemId != null)
                {
                    // Keeps the part after the first dash of the reference number: "A-123" gives
                    // "123", and "A-123-4" also gives "123". Without a dash the whole reference is
                    // used. Item "987" on "A-123" then gets "987-123".
                    var orderid = order.RefNo.Contains("-") ? order.RefNo.Split('-')[1] : order.RefNo;
                    SourceOrderCode = item.ItemId + "-" + orderid;


                }

                var product = new
                {
                    productSku = item.SkuCode,
                    amount = item.DeclareQuantity,
                    productDesc = item.Specification,
                    SourceOrderCode = SourceOrderCode,
                    SourceOrderItemNo = item.ItemId

                };

                list.Add(product);

            }
            var data = new
            {
                deliveryWay = order.Channel.Code ,
                warehouseCode = Warehouse.Code,
                outboundOrderNo = order.RefNo,
                orderType = "N",
                platformSource = ShopType.ToString(),
                senderCode = order.SellerId,
                buyerBuyerID = order.BuyerId,
                buyerVAT = order.VAT,
                buyerCompany = order.Company,
                country = order.Country?.Code,
                city = order.Recipient_city,
                province = order.Recipient_province,
                contact = order.ShippName,
                postCode = order.Recipient_postcode,
                roomNo = order.DoorNo,
                address1 = order.Recipient_address1,
                address2 = order.Recipient_address2,
                telephone = order.Tel,
                email = order.Email,
                productList = list,
                batteryType = order.BatteryType?.Value,
                logisticsSupplierName = order.LogisticsSupplierName
            };
            var setting = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return JsonConvert.DeserializeObject(JsonConvert.SerializeObject(data, Formatting.Indented, setting));
        }

        /// <summary>
        /// Submits each order in turn through submit and returns the result of the last one only.
        /// An earlier order's outcome is carried by its own ErrorMessage and IsSubmitted, and an
        /// empty array returns false.
        /// </summary>
        public bool Submit(WinitOrder[] orders)
        {
            bool submitBool = false;
            IsWaiting = true;
            foreach (var order in orders)
            {
                 submitBool = submit(order);
               
            }
            IsWaiting = false;
            return submitBool;
        }

    }
}
