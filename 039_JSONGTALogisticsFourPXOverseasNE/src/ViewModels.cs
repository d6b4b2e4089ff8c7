/*
 * Drives the 4PX overseas order-creation window. It wraps each incoming logistics order, and when
 * the CreateOrder window loads it fetches the warehouse list through ThreadProxy. The user then
 * picks a warehouse in WarehouseMap, the view model fetches that warehouse's logistics products,
 * and it maps each order's old shipping way onto one of them. The chain runs through property
 * setters: assigning Warehouse starts RefreshChannel, and assigning ChannelsScreen runs
 * MappingWays, so the steps happen in that order. Submit posts each order as an outbound request
 * built from the selected Warehouse and an optional SKU substitution file, and records the
 * tracking result or the error text on the order itself.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace JSON.GTA.Logistics.FourPXOverseasNEW
{
    class ViewModels : INotifyPropertyChanged
    {
        #region public village -- Property(IsWaiting WaitMessage)
        bool _isWaiting;
        string _waitMessage;

        public bool IsWaiting
        {
            set
            {
                // The event is raised only on a real change, so assigning the same value again
                // causes no binding update.
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
            get { return _isWaiting; }
        }

        public string WaitMessage
        {
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
            get { return _waitMessage; }
        }
        #endregion

        #region INotifyPropertyChange

        /// <summary>
        /// The handler delegate is kept out of serialization, so subscribed listeners are not
        /// serialized along with the view model.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Explicit accessors store subscriptions in the private delegate, which OnPropertyChanged
        /// invokes directly.
        /// </summary>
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

        /// <summary>
        /// The window that owns this view model. Its Loaded event starts the warehouse fetch, and
        /// its DialogResult is set to close it when loading fails.
        /// </summary>
        private CreateOrder createOrder;

        public ObservableCollection<FourPXOverseasNEWOrder> Orders { private set; get; }

        /// <summary>
        /// The original orders as passed in; MappingWays reads their old shipping ways from here.
        /// </summary>
        private ReadOnlyCollection<JSON.GTA.Logistics.LogisticsOrder2> Source;
        private JSON.GTA.API.Contract.ShopType ShopType;

        /// <summary>
        /// Creates one FourPXOverseasNEWOrder per source order, keeping their order. Subscribing to
        /// Loaded defers the warehouse fetch until the window has been shown, which WPF requires
        /// before the window can be the warehouse dialog's Owner.
        /// </summary>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<JSON.GTA.Logistics.LogisticsOrder2> datas, JSON.GTA.API.Contract.ShopType type)
        {
            this.createOrder = createOrder;
            this.Source = datas;
            this.ShopType = type;
            List<FourPXOverseasNEWOrder> orderList = new List<FourPXOverseasNEWOrder>();
            foreach (var item in datas)
                orderList.Add(new FourPXOverseasNEWOrder(item));
            this.Orders = new ObservableCollection<FourPXOverseasNEWOrder>(orderList);

            this.createOrder.Loaded += createOrder_Loaded;
        }

        void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            // Hands GetWareHouses to ThreadProxy.Execute, which delivers the returned array or the
            // thrown error to GetWareHousesCallback as a ThreadProxyCallbackResult.
            if (Helper.ValidationLogin())
            {
                JSON.GTA.Utilities.ThreadProxy.Execute(new Func<FourPXOverseasNEWWareHouse[]>(GetWareHouses), (ros) => GetWareHousesCallback(ros));
            }
        }

        /// <summary>
        /// Returns the warehouses parsed from the API, or null when login validation fails. An
        /// unsuccessful reply throws with the server's error_description, and the finally block
        /// clears the busy state on every path.
        /// </summary>
        private FourPXOverseasNEWWareHouse[] GetWareHouses()
        {
            if (Helper.ValidationLogin())
            {
                IsWaiting = true;
                WaitMessage = "正在初始化仓库……";
                try
                {
                    string getWarehouseList = Helper.GetPostData("com.basis.warehouse.getlist", "");
                    // Only the text before the first {"timestamp" marker, matched
                    // case-insensitively, is parsed; everything from that marker onward is dropped
                    // before JSON parsing.
                    JObject result = JObject.Parse(Regex.Split(getWarehouseList, "{\"timestamp\"", RegexOptions.IgnoreCase)[0]);
                    if (Helper.IsAskSuccess(result))
                    {
                        List<FourPXOverseasNEWWareHouse> list = new List<FourPXOverseasNEWWareHouse>();

                        // Each element of data supplies country, warehouse_code and
                        // warehouse_name_cn. An absent or empty data array gives an empty result
                        // rather than an error.
                        JArray warehouses = result.Value<JArray>("data");
                        if (warehouses != null && warehouses.Count > 0)
                            foreach (var w in warehouses)
                                list.Add(new FourPXOverseasNEWWareHouse(w.Value<string>("country"), w.Value<string>("warehouse_code"), w.Value<string>("warehouse_name_cn")));
                        return list.ToArray();
                    }
                    throw new Exception(result["error_description"].Value<string>());
                }
                catch (Exception ex)
                {
                    // The rethrown exception keeps only the message text, which is all the
                    // callback shows.
                    throw new Exception(ex.Message);
                }
                finally
                {
                    IsWaiting = false;
                    WaitMessage = string.Empty;
                }
            }
            return null;
        }

        /// <summary>
        /// A null result means login validation failed, so the order window is closed with a false
        /// result. Otherwise the user picks a warehouse, and assigning Warehouse starts the channel
        /// fetch through its setter.
        /// </summary>
        private void GetWareHousesCallback(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            IsWaiting = false;
            if (result.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                return;
            }
            FourPXOverseasNEWWareHouse[] chs = (FourPXOverseasNEWWareHouse[])result.Result;
            if (chs == null)
            {
                // DialogResult is set only while the window is still open.
                if (createOrder.IsOpen())
                    createOrder.DialogResult = false;
                return;
            }
            this.Warehouses = new ObservableCollection<FourPXOverseasNEWWareHouse>(chs);
            // WarehouseMap.ShowDialog returns null when the picker ends without a true result.
            this.Warehouse = JSON.GTA.Logistics.FourPXOverseasNEW.WarehouseMap.ShowDialog(new ReadOnlyCollection<FourPXOverseasNEWWareHouse>(Warehouses), createOrder);
        }
        
        /// <summary>
        /// Sets the busy state before dispatching, then fetches the logistics products for the
        /// given warehouse code through ThreadProxy; GetLogisticsWayCallback receives the list.
        /// </summary>
        public void RefreshChannel(string code)
        {
            WaitMessage = "正在初始化物流信息";
            IsWaiting = true;
            JSON.GTA.Utilities.ThreadProxy.Execute<string, List<FourPXOverseasNEWChannel>>(new Func<string, List<FourPXOverseasNEWChannel>>(GetLogisticsWays), code, new Action<JSON.GTA.Utilities.ThreadProxyCallbackResult>(GetLogisticsWayCallback));
        }

        private List<FourPXOverseasNEWChannel> GetLogisticsWays(string code)
        {
            if (Helper.ValidationLogin())
            {
                IsWaiting = true;
                WaitMessage = JSON.GTA.Lang.LoadingShippingWays;
                try
                {
                    // The warehouse code is sent as channel_type, together with the fixed
                    // transport_mode and country_code values.
                    var request = new
                    {
                        transport_mode = "F",
                        country_code = "end",
                        channel_type = code
                    };
                    string jsonResult = Helper.GetPostData("com.basis.logistics_product.getlist", Newtonsoft.Json.JsonConvert.SerializeObject(request));
                    // Unlike the warehouse reply, this reply is parsed whole, with no split at a
                    // timestamp marker.
                    JObject result = JObject.Parse(jsonResult);
                    var warehouses = new List<FourPXOverseasNEWChannel>();
                    if (Helper.IsAskSuccess(result))
                    {
                        JArray data = result.Value<JArray>("data");
                        // Each product becomes a channel built from its code, its Chinese name,
                        // and a display text joining both names, so Chinese "A" and English "B"
                        // give "A(B)".
                        if (data != null && data.Count > 0)
                            foreach (var d in data)
                                warehouses.Add(new FourPXOverseasNEWChannel(d.Value<string>("logistics_product_code"), d.Value<string>("logistics_product_name_cn"), string.Format("{0}({1})", d.Value<string>("logistics_product_name_cn"), d.Value<string>("logistics_product_name_en"))));
                    }
                    else
                    {
                        throw new Exception(Helper.GetErrorMessage(result));
                    }
                    return warehouses;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    IsWaiting = false;
                    WaitMessage = string.Empty;
                }
            }
            return null;
        }

        /// <summary>
        /// Any error closes the order window after showing the message, whereas the warehouse
        /// callback leaves the window open. A successful list is assigned to ChannelsScreen, which
        /// triggers MappingWays.
        /// </summary>
        private void GetLogisticsWayCallback(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                this.createOrder.DialogResult = false;
                return;
            }
            List<FourPXOverseasNEWChannel> ways = (List<FourPXOverseasNEWChannel>)result.Result;
            if (ways == null)
            {
                if (this.createOrder.IsOpen())
                    this.createOrder.DialogResult = false;
                return;
            }
            this.ChannelsScreen = new ObservableCollection<FourPXOverseasNEWChannel>(ways);
        }

        public void MappingWays()
        {
            #region 反射映射  
            // LogisticsHelper.Mapping pairs the distinct old shipping ways of the source orders
            // with the English names of the current channels. A null map leaves every order
            // unchanged.
            Dictionary<string, string> dic = new LogisticsHelper().Mapping(ShopType, Helper.Company, this.Source.Select(s => { return s.OldLogistics.ShippingWay; }).Distinct().ToArray(), this.ChannelsScreen.Select(c => { return c.Name_en; }).ToArray(), true);
            if (dic != null)
            {
                foreach (var order in this.Orders)
                {
                    // Each order's old shipping way must be a key of the map, and its mapped name
                    // must equal some channel's Name_en; otherwise the dictionary indexer or First
                    // throws.
                    order.Shipping_method = this.ChannelsScreen.First(p => p.Name_en == dic[order.Source.OldLogistics.ShippingWay]);
                }
            }
            #endregion
        }

        #region Channels :ObservableCollection<FourPXOverseasNEWChannel> (Property)
        private ObservableCollection<FourPXOverseasNEWChannel> channels;
        public ObservableCollection<FourPXOverseasNEWChannel> Channels
        {
            get
            {
                return channels;
            }
            set
            {
                if (this.channels != value)
                {
                    this.channels = value;
                    this.OnPropertyChanged("Channels");
                }
            }
        }
        #endregion

        #region ChannelsScreen :ObservableCollection<FourPXOverseasNEWChannel> (Property)
        private ObservableCollection<FourPXOverseasNEWChannel> channelsScreen;
        public ObservableCollection<FourPXOverseasNEWChannel> ChannelsScreen
        {
            get
            {
                return channelsScreen;
            }
            set
            {
                if (this.channelsScreen != value)
                {
                    this.channelsScreen = value;
                    this.OnPropertyChanged("ChannelsScreen");
                    // Mapping runs only after the new list is stored, because MappingWays reads
                    // ChannelsScreen. Each new channel list therefore re-maps every order's
                    // shipping method.
                    MappingWays();
                }
            }
        }
        #endregion

        #region _warehouses :ObservableCollection<FourPXOverseasNEWWareHouse> (Property)
        private ObservableCollection<FourPXOverseasNEWWareHouse> _warehouses;
        public ObservableCollection<FourPXOverseasNEWWareHouse> Warehouses
        {
            get
            {
                return _warehouses;
            }
            set
            {
                if (this._warehouses != value)
                {
                    this._warehouses = value;
                    this.OnPropertyChanged("Warehouses");
                }
            }
        }
        #endregion

        #region _warehouse :FourPXOverseasNEWWareHouse (Property)
        private FourPXOverseasNEWWareHouse _warehouse;
        public FourPXOverseasNEWWareHouse Warehouse
        {
            get
            {
                return _warehouse;
            }
            set
            {
                if (this._warehouse != value)
                {
                    this._warehouse = value;
                    this.OnPropertyChanged("Warehouse");
                    // Each change of warehouse reloads the channel list for the new warehouse's
                    // code.
                    this.RefreshChannel(this.Warehouse.Warehouse_code);
                }
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Brackets one submission with IsWaiting and returns whether it succeeded. Failures are
        /// reported through the order's ErrorMessage rather than thrown.
        /// </summary>
        internal bool Submit(FourPXOverseasNEWOrder order)
        {
            IsWaiting = true;
            bool submitted = submit(order);
            IsWaiting = false;
            return submitted;
        }

        /// <summary>
        /// Posts one outbound order. On success it stores the 4PX tracking and consignment numbers
        /// as the order's NewLogistics, together with the chosen shipping method's name and code,
        /// and marks the order submitted. On a failed reply, the top-level msg and each error_msg
        /// under errors are joined one per line into ErrorMessage. Any exception's message goes
        /// into ErrorMessage instead, and false is returned.
        /// </summary>
        private bool submit(FourPXOverseasNEWOrder order)
        {
            try
            {
                #region Submit PostData
                string result = Helper.GetPostData("fu.wms.outbound.create", CreateSubmitJsonString(order));
                JObject o = JObject.Parse(result);
                if (Helper.IsAskSuccess(o))
                {
                    // Both numbers are read from the top level of the reply object.
                    string trackingno = o.Value<string>("4px_tracking_no");
                    string consignmentno = o.Value<string>("consignment_no");

                    order.Source.NewLogistics = new JSON.GTA.Logistics.LogisticsResult2(trackingno, order.Shipping_method.Name, null, null, consignmentno, null, null, null, order.Shipping_method.Code);

                    order.IsSubmitted = true;
                    return true;
                }
                else
                {
                    var list = new List<string>();
                    list.Add(o["msg"].Value<string>());
                    if (o.Value<JArray>("errors").Any())
                    {
                        foreach (var item in o["errors"])
                        {
                            list.Add(item["error_msg"].Value<string>());
                        }
                    }
                    order.ErrorMessage = string.Join("\r\n", list);
                }
                #endregion
            }
            catch (Exception ex)
            {
                order.ErrorMessage = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Serializes the outbound request from the order and the currently selected Warehouse, so
        /// a warehouse must be chosen before submitting. Each product line carries the converted
        /// SKU, its quantity and the order-wide stock quality.
        /// </summary>
        private string CreateSubmitJsonString(FourPXOverseasNEWOrder order)
        {
            ArrayList al = new ArrayList();
            // The conversion list is loaded and applied to each SKU; this call also creates the
            // config directory as a side effect.
            List<ConversionList> conversionList = GetConversionList();
            foreach (var p in order.ContainProduct)
            {
                al.Add(new
                {
                    sku = SkuConversion(p.Sku, conversionList),
                    quantity = p.Quantity,
                    stock_quality = order.StockQuality
                });
            }

            // Street lines are joined with one space. The telephone is used only when it has at
            // least four characters, so "123" falls back to the mobile number while "5551234" is
            // sent as is.
            return Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                reference_no = order.Reference_no,
                warehouse_code = this.Warehouse.Warehouse_code,
                consignment_type = order.ConsignmentType,
                logistics_product = new
                {
                    code = order.Shipping_method.Code
                },
                tracking_no = order.TrackNum,
                receiver = new
                {
                    country_code = order.Consignee_countrycode,
                    state = order.Consignee_province,
                    city = order.Consignee_city,
                    post_code = order.Consignee_postcode,
                    address = order.Consignee_street1 + " " + order.Consignee_street2,
                    contact = order.Consignee_name,
                    phone = order.Consignee_telephone.Length < 4 ? order.Consignee_mobile : order.Consignee_telephone,
                    email = order.Consignee_email,
                    door_no = order.DoorNo
                },
                product = al
            });
        }

        /// <summary>
        /// 获得SKU待换值集合
        /// </summary>
        /// <returns></returns>
        public List<ConversionList> GetConversionList()
        {
            // Reads the per-company file named Company + "SkuCorresponding.txt" under
            // ExecPath/Logistics/Config, creating the folder if needed. A missing file yields an
            // empty list.
            List<ConversionList> lists = new List<ConversionList>();
            var path = Path.Combine(JSON.GTA.AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            var skuFileName = Path.Combine(path, Helper.Company.ToString() + "SkuCorresponding.txt");
            if (File.Exists(skuFileName))
            {
                var skus = File.ReadAllLines(skuFileName);
                if (skus != null && skus != null && skus.Length > 0)
                {
                    foreach (var sku in skus)
                    {
                        // Lines without an ASCII or full-width colon are skipped. Other lines
                        // split on either colon and keep the first two trimmed parts, so "A1 : B2"
                        // maps A1 to B2 and "A:B:C" maps A to B.
                        if (sku.Contains("：") || sku.Contains(":"))
                        {
                            ConversionList cl = new ConversionList(sku.Split(':', '：')[0].Trim(), sku.Split(':', '：')[1].Trim());
                            lists.Add(cl);
                        }
                    }
                }
            }
            return lists;
        }

        /// <summary>
        /// 获得SKU换值
        /// </summary>
        /// <param name="sku"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        private string SkuConversion(string sku, List<ConversionList> list)
        {
            // Substitution applies only for the FourPXOverseasNEW and FourPXOverseasShenZhen
            // companies. The first entry whose InitialValue matches the SKU exactly and
            // case-sensitively wins, so an earlier duplicate line shadows later ones. An unmatched
            // SKU is sent unchanged.
            if (Helper.Company == JSON.GTA.Logistics.LogisticsCompany.FourPXOverseasNEW || JSON.GTA.Logistics.LogisticsCompany.FourPXOverseasShenZhen == Helper.Company)
            {
                if (list.FirstOrDefault(o => o.InitialValue == sku) != null)
                {
                    return list.FirstOrDefault(o => o.InitialValue == sku).ConversionValue;
                }
            }
            return sku;
        }

        /// <summary>
        /// Submits every order in array order under one busy period. The returned value reflects
        /// only the last order, and an empty array returns false; each order's own failure stays in
        /// its ErrorMessage.
        /// </summary>
        internal bool Submit(FourPXOverseasNEWOrder[] orders)
        {
            bool submitted = false;
            IsWaiting = true;
            foreach (var item in orders)
            {
                submitted = submit(item);
            }
            IsWaiting = false;
            return submitted;
        }
        #endregion
    }

    /// <summary>
    /// 待换值键集合
    /// </summary>
    public class ConversionList
    {
        /// <summary>
        /// Holds one pair read from a config line: the SKU as it appears on the order, and the SKU
        /// to send in its place.
        /// </summary>
        public ConversionList(string initialValue, string conversionValue)
        {
            this.InitialValue = initialValue;
            this.ConversionValue = conversionValue;
        }
        /// <summary>
        /// 准备换值的值
        /// </summary>
        public string InitialValue { get; set; }
        /// <summary>
        /// 对应的换值
        /// </summary>
        public string ConversionValue { get; set; }
    }
}
