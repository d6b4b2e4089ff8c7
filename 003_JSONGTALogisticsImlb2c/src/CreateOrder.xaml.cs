/*
 * Backs the order-creation window for the Imlb2c logistics service. It wraps each incoming
 * LogisticsOrder2 in an Imlb2cOrder. Once the window loads and login validates, it fetches
 * warehouses on a worker thread, lets the user pick one, then fetches shipping methods and filters
 * them by that warehouse's code. Each time the filtered channel list is replaced, the shops' old
 * shipping ways are mapped onto the new channels. Submitting an order first queries stock for its
 * SKUs in the chosen warehouse, posts createorder only when every returned entry is sellable, and
 * writes the result or error back onto the order.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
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
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.Imlb2c
{
    /// <summary>
    /// View model for the CreateOrder window; IsWaiting and WaitMessage drive its busy indicator
    /// and are changed both by the worker-thread fetches and by Submit.
    /// </summary>
    class ViewModels : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds one Imlb2cOrder per source order, in the order of the collection passed to the
        /// constructor; this collection instance is created once and never replaced.
        /// </summary>
        public ObservableCollection<Imlb2cOrder> Orders { get; private set; }

        private bool _isWaiting;
        public bool IsWaiting { get { return _isWaiting; } set { if (_isWaiting != value) { _isWaiting = value; OnPropertyChanged("IsWaiting"); } } }
        private string _waitMessage;
        public string WaitMessage { get { return _waitMessage; } set { if (_waitMessage != value) { _waitMessage = value; OnPropertyChanged("WaitMessage"); } } }
        /// <summary>
        /// The explicit add/remove accessors exist so this backing delegate can carry
        /// NonSerialized, which keeps subscribed handlers out of a serialized form of the object.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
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
        CreateOrder createOrder;
        /// <summary>
        /// Holds the original orders; MappingWays reads their old shipping ways, and each
        /// Imlb2cOrder keeps its own Source reference so results can be written back to it.
        /// </summary>
        ReadOnlyCollection<LogisticsOrder2> Source { get; set; }
        ShopType ShopType;
        /// <summary>
        /// Only wires things up: network loading starts later, from the window's Loaded event, so
        /// no request is made while the window is being constructed.
        /// </summary>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.createOrder = createOrder;
            Source = datas;
            ShopType = type;
            var orderLst = new List<Imlb2cOrder>();
            foreach (var order in datas)
            {
                orderLst.Add(new Imlb2cOrder(order));
            }
            // The customs-matching flag file lives in the shop type's settings folder, and its
            // path must be set before ReadConfig reads it.
            configUrl = System.IO.Path.Combine(OnlineShop.GetPlatformSettingPath(ShopType), "IsMatchingCustomsCode.txt");
            ReadConfig();
            Orders = new ObservableCollection<Imlb2cOrder>(orderLst);
            this.createOrder.Loaded += createOrder_Loaded;
        }
        void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            // Login is checked here and again inside the worker methods; when it fails here,
            // nothing is loaded and the window stays open.
            if (Helper.ValidationLogin())
                UtilitiesWarehouses();
        }
        public void UtilitiesWarehouses()
        {
            // GetWareHouses runs off the UI thread; its return value or exception arrives in
            // GetWareHousesCallback.
            ThreadProxy.Execute<Imlb2cWareHouse[]>(GetWareHouses, GetWareHousesCallback);
        }
        /// <summary>
        /// Returns null when login is invalid, which the callback treats as the signal to close the
        /// window; an empty array means the service answered with no warehouses.
        /// </summary>
        Imlb2cWareHouse[] GetWareHouses()
        {
            if (Helper.ValidationLogin())
            {
                IsWaiting = true;
                WaitMessage = "正在初始化仓库……";
                try
                {
                    JObject jObject = JObject.Parse(Helper.GetPostData("getWarehouse", null));
                    if (Helper.IsAskSuccess(jObject))
                    {
                        List<Imlb2cWareHouse> warehouses = new List<Imlb2cWareHouse>();
                        var data = jObject.Value<JArray>("data");
                        if (data != null && data.Count > 0)
                        {
                            foreach (JToken jToken in data)
                            {
                                // Each data element must carry warehouse_id, warehouse_code and
                                // warehouse_name; warehouse_code later filters channels and goes
                                // into every request.
                                warehouses.Add(new Imlb2cWareHouse(jToken.Value<long>("warehouse_id"), jToken.Value<string>("warehouse_code"), jToken.Value<string>("warehouse_name")));
                            }
                        }
                        return warehouses.ToArray();
                    }
                    else
                    {
                        var result = jObject.Value<JObject>("Error");
                        // Error code 50001 gets a fixed authorization message; any other failure
                        // uses the service's own message.
                        if (result.Value<string>("errCode").CompareTo("50001") == 0)
                            throw new Exception("授权账号错误,请检查重新输入！");
                        else
                            throw new Exception(Helper.GetErrorMessage(jObject));
                    }
                }
                catch (Exception ex)
                {
                    // Rethrows with only the message, so the callback's dialog shows the text
                    // without the original exception type.
                    throw new Exception(ex.Message);
                }
                finally
                {
                    // Runs even on failure, so the busy indicator is cleared on every path.
                    IsWaiting = false;
                    WaitMessage = string.Empty;
                }
            }
            return null;
        }
        /// <summary>
        /// A null result closes the window if it is still open. Otherwise the user picks a
        /// warehouse, and only then are shipping methods requested.
        /// </summary>
        void GetWareHousesCallback(ThreadProxyCallbackResult result)
        {
            IsWaiting = false;
            if (result.HasError)
            {
                ControlLibrary.MessageBoxHelper.ShowDialogMessage(result.Error.Message);
            }
            else
            {
                var warehouses = result.Result as Imlb2cWareHouse[];
                if (warehouses == null)
                {
                    if (createOrder.IsOpen())
                        createOrder.DialogResult = false;
                }
                else
                {
                    Warehouses = new ObservableCollection<Imlb2cWareHouse>(warehouses);
                    // On the first load Channels is still null, so the Warehouse setter only
                    // stores the value; filtering happens in GetLogisticsWayCallback once channels
                    // arrive.
                    Warehouse = WarehouseMap.ShowDialog(new ReadOnlyCollection<Imlb2cWareHouse>(Warehouses), ShopType, Helper.Company, createOrder);
                    WaitMessage = "正在初始化物流信息";
                    IsWaiting = true;
                    // Chained here rather than started in parallel, because channel filtering
                    // needs the chosen warehouse.
                    ThreadProxy.Execute<List<Imlb2cChannel>>(GetLogisticsWays, GetLogisticsWayCallback);
                }
            }
        }

        /// <summary>
        /// Works like GetWareHouses: returns null when login fails, and otherwise returns the
        /// parsed channel list or throws with the service's message.
        /// </summary>
        List<Imlb2cChannel> GetLogisticsWays()
        {
            if (Helper.ValidationLogin())
            {
                IsWaiting = true;
                WaitMessage = JSON.GTA.Lang.LoadingShippingWays;
                try
                {
                    JObject jObject = JObject.Parse(Helper.GetPostData("getShippingMethod", null));
                    if (Helper.IsAskSuccess(jObject))
                    {
                        List<Imlb2cChannel> channels = new List<Imlb2cChannel>();
                        var data = jObject.Value<JArray>("data");
                        if (data != null && data.Count > 0)
                        {
                            foreach (JToken jToken in data)
                            {
                                // Each channel keeps the warehouse_code it belongs to, which is
                                // the only link used to filter channels by warehouse.
                                channels.Add(new Imlb2cChannel(jToken.Value<string>("code"), jToken.Value<string>("name"), jToken.Value<string>("name_en"), jToken.Value<string>("warehouse_code")));
                            }
                        }
                        return channels;
                    }
                    else
                    {
                        throw new Exception(Helper.GetErrorMessage(jObject));
                    }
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
        /// Unlike the warehouse callback, an error here closes the window, because orders cannot
        /// get a shipping method without channels.
        /// </summary>
        void GetLogisticsWayCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                ControlLibrary.MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                createOrder.DialogResult = false;
            }
            else
            {
                var channels = result.Result as List<Imlb2cChannel>;
                if (channels == null)
                {
                    if (createOrder.IsOpen())
                        createOrder.DialogResult = false;
                }
                else
                {
                    Channels = new ObservableCollection<Imlb2cChannel>(channels);
                    if (Warehouse != null)
                    {
                        // Assigning ChannelsScreen runs MappingWays through its setter, so orders
                        // get mapped channels as soon as the filtered list exists.
                        ChannelsScreen = new ObservableCollection<Imlb2cChannel>(from o in Channels where o.Warehouse_code == Warehouse.Warehouse_code select o);
                    }
                    else
                    {
                        // With no warehouse chosen, this compares against null and so keeps every
                        // channel whose Warehouse_code is not null.
                        ChannelsScreen = new ObservableCollection<Imlb2cChannel>(from o in Channels where o.Warehouse_code != Warehouse?.Warehouse_code select o);
                    }
                    // Matching is offered only after channels load and only while the flag allows
                    // it; a missing flag file counts as allowed.
                    if (IsMatchingCustomsCode)
                    {
                        CustomsCodeMatching();
                    }
                }
            }
        }
        /// <summary>
        /// Asks LogisticsHelper for a map from each distinct old shipping way to a channel name in
        /// ChannelsScreen, then sets every order's Shipping_method to the channel with that name.
        /// For example, if "ePacket" maps to "Standard", every order whose source used ePacket gets
        /// the Standard channel. A null result leaves the current choices untouched. The map is
        /// indexed by each order's old way, and the name must match a ChannelsScreen entry because
        /// First is used.
        /// </summary>
        public void MappingWays()
        {
            var logisticsHelper = new LogisticsHelper();
            var result = logisticsHelper.Mapping(ShopType, Helper.Company, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), ChannelsScreen.Select(c => c.Name).ToArray(), true);
            if (result != null)
            {
                foreach (Imlb2cOrder order in Orders)
                {
                    order.Shipping_method = ChannelsScreen.First(p => p.Name == result[order.Source.OldLogistics.ShippingWay]);
                }
            }
        }
        public ObservableCollection<Imlb2cChannel> Channels
        {
            get { return channels; }
            set { if (channels != value) { channels = value; OnPropertyChanged("Channels"); } }
        }
        /// <summary>
        /// Holds the channels narrowed to the selected warehouse; this is the list the orders'
        /// shipping methods come from.
        /// </summary>
        public ObservableCollection<Imlb2cChannel> ChannelsScreen
        {
            get { return channelsScreen; }
            set
            {
                if (channelsScreen != value)
                {
                    channelsScreen = value;
                    OnPropertyChanged("ChannelsScreen");
                    // Every replacement, whether from the channel callback or from a warehouse
                    // change, remaps the shipping methods of all orders.
                    MappingWays();
                }
            }
        }

        public ObservableCollection<Imlb2cWareHouse> Warehouses
        {
            get { return _warehouses; }
            set { if (_warehouses != value) { _warehouses = value; OnPropertyChanged("Warehouses"); } }
        }
        public Imlb2cWareHouse Warehouse
        {
            get { return _warehouse; }
            // Changing the warehouse re-filters the loaded channels by its code, which in turn
            // remaps the orders through ChannelsScreen; before channels load, only the value is
            // stored.
            set { if (_warehouse != value) { _warehouse = value; OnPropertyChanged("Warehouse"); if (Channels != null && Channels.Count > 0) { ChannelsScreen = new ObservableCollection<Imlb2cChannel>(from o in Channels where o.Warehouse_code == Warehouse.Warehouse_code select o); } } }
        }

        /// <summary>
        /// Exposes the option dictionaries from Imlb2cOrder for binding; the keys of the selected
        /// entries are sent as same_name_id, same_address_id and is_insurance.
        /// </summary>
        public Dictionary<int, string> Verifys
        {
            get
            {
                return Imlb2cOrder.Verifys;
            }
        }

        public Dictionary<int, string> ForceVerifys
        {
            get
            {
                return Imlb2cOrder.ForceVerifys;
            }
        }

        public Dictionary<int, string> Insurances
        {
            get
            {
                return Imlb2cOrder.Insurances;
            }
        }
        private ObservableCollection<Imlb2cChannel> channels;
        private ObservableCollection<Imlb2cChannel> channelsScreen;
        private ObservableCollection<Imlb2cWareHouse> _warehouses;
        private Imlb2cWareHouse _warehouse;

        /// <summary>
        /// 提交数据
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        internal bool Submit(Imlb2cOrder order)
        {
            // Runs on the calling thread, so IsWaiting brackets a blocking call; submit catches
            // its own exceptions, so IsWaiting is always reset.
            IsWaiting = true;
            var result = submit(order);
            IsWaiting = false;
            return result;
        }

        /// <summary>
        /// Sends two requests in sequence: a stock query for the order's SKUs, then createorder
        /// only when every returned entry is sellable. Returns true only on a successful create;
        /// every other path leaves a message in order.ErrorMessage and returns false.
        /// </summary>
        private bool submit(Imlb2cOrder order)
        {
            try
            {
                double declaredValue;
                JObject jObject = JObject.Parse(Helper.GetPostData("getProductInventory", GetProductJson(order.ContainProduct)));
                // A failed query or a count of zero is reported with the service's message plus an
                // SKU error suffix.
                if (Helper.IsAskSuccess(jObject) && jObject.Value<int>("count") > 0)
                {
                    // Every returned entry must have a sellable count above zero for the whole
                    // order to go ahead.
                    if (jObject.Value<JArray>("data").All(t => t.Value<int>("sellable") > 0))
                    {

                        // declaredValue comes back from CreateSubmitJsonString as the sum of each
                        // unit's declared value times its quantity.
                        JObject createResult = JObject.Parse(Helper.GetPostData("createorder", CreateSubmitJsonString(order, out declaredValue)));
                        if (Helper.IsAskSuccess(createResult))
                        {
                            var orderCode = createResult.Value<string>("order_code");
                            var trackingNo = createResult.Value<string>("tracking_no");
                            // Stores the service's tracking number and order code, plus the chosen
                            // channel's name and code, on the source order.
                            order.Source.NewLogistics = new LogisticsResult2(trackingNo, order.Shipping_method.Name, declaredValue, null, orderCode, null, null, null, order.Shipping_method.Code);
                            order.IsSubmitted = true;
                            return true;
                        }
                        else
                        {
                            order.ErrorMessage = Helper.GetErrorMessage(createResult);
                        }
                    }
                    else
                    {
                        List<string> orderSkus = order.ContainProduct.Select(o => o.Sku.Trim()).ToList();
                        foreach (JToken jToken in jObject.Value<JArray>("data"))
                        {
                            string sku = jToken.Value<string>("product_sku");
                            if (orderSkus.FirstOrDefault(o => o == sku) == null)
                            {
                                orderSkus.Remove(orderSkus.FirstOrDefault(o => o == sku));
                            }
                        }
                        // Builds one stock-shortage line for each SKU left in orderSkus, joined
                        // with CRLF.
                        order.ErrorMessage = string.Join("\r\n", from o in orderSkus select "商家编码为" + o + "库存不足");
                    }
                }
                else
                {
                    order.ErrorMessage = Helper.GetErrorMessage(jObject) + "SKU错误";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a missing warehouse while the request is
                // built, becomes the order's message instead of propagating.
                order.ErrorMessage = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Builds the stock-query body: count is the number of products, page is always 1, then
        /// come the trimmed and possibly converted SKUs and the selected warehouse code. Three
        /// products give count 3 and a three-element product_sku_arr.
        /// </summary>
        private string GetProductJson(ObservableCollection<OrderProduct> containProduct)
        {
            var list = GetConversionList();
            // The ArrayList is filled after the anonymous object is built; its reference is fixed,
            // but its contents are not.
            var data = new
            {
                count = containProduct.Count,
                page = 1,
                product_sku_arr = new ArrayList(),
                warehouse_code = Warehouse.Warehouse_code
            };
            foreach (var item in containProduct)
            {
                data.product_sku_arr.Add(SkuConversion(item.Sku.Trim(), list));
            }
            return JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// 创建新提交的json字符串
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        private string CreateSubmitJsonString(Imlb2cOrder order, out double declareValue)
        {
            var product_arr = new ArrayList();
            declareValue = 0;
            var platform = GetPlatform(order.ShopType);
            var list = GetConversionList();
            foreach (var item in order.ContainProduct)
            {
                // Adds up the order's total declared value: two units at 3.5 plus one unit at 4
                // gives 11.
                declareValue += item.DeclareValue * item.Quantity;
                // Only when Helper.Company casts to 308 are the declared unit price and HsCode
                // sent for each product; EBAY orders in that case also carry ItemId and
                // TransactionId.
                if ((int)Helper.Company == 308)
                {
                    if (platform.Contains("EBAY"))
                    {
                        product_arr.Add(new
                        {
                            product_sku = SkuConversion(item.Sku, list),
                            quantity = item.Quantity,
                            unit_price_customs_declare = item.DeclareValue,
                            unit_price_labels = item.HsCode,
                            ItemId = item.ItemId,
                            TransactionId = item.TransactionId
                        });
                    }
                    else
                    {
                        product_arr.Add(new
                        {
                            product_sku = SkuConversion(item.Sku, list),
                            quantity = item.Quantity,
                            unit_price_customs_declare = item.DeclareValue,
                            unit_price_labels = item.HsCode
                        });
                    }
                }
                else
                {
                    // For every other company, each product line carries only the converted SKU
                    // and the quantity.
                    product_arr.Add(new
                    {
                        product_sku = SkuConversion(item.Sku, list),
                        quantity = item.Quantity
                    });
                }

            }
            // platform_order_code and buyer_id both take Reference_no, and shop_name and
            // seller_code both take the shop identity. tel falls back to Consignee_telephone when
            // the mobile is null or shorter than four characters, so a mobile of "123" sends the
            // telephone instead. id_number is sent only when Helper.Company's text is YCBXHWC.
            var jsonData = new
            {
                platform_order_code = order.Reference_no,
                platform = platform,
                buyer_id = order.Reference_no,
                shop_name = order.Source.CurrentShop.ShopIdentity,
                seller_code = order.Source.CurrentShop.ShopIdentity,
                shipping_way = order.Shipping_method.Code,
                warehouse_code = Warehouse.Warehouse_code,
                country = order.Consignee_countrycode,
                province = order.Consignee_province,
                city = order.Consignee_city,
                street_line1 = order.Consignee_street1,
                street_line2 = order.Consignee_street2,
                street_line3 = "",
                id_number = Helper.Company.ToString() == "YCBXHWC" ? order.Consignee_certificate : string.Empty,
                zip_code = order.Consignee_postcode,
                door_no = order.DoorNo,
                person_name = order.Consignee_name,
                tel = (order.Consignee_mobile?.Length ?? 0) < 4 ? order.Consignee_telephone : order.Consignee_mobile,
                email = order.Consignee_email,
                remark = order.Remark,
                same_name_id = order.Verify.Key,
                same_address_id = order.ForceVerify.Key,
                product_arr = product_arr,
                is_insurance = order.Insurance.Key,
                insurance_price = order.InsuranceValue,
            };
            return JsonConvert.SerializeObject(jsonData);
        }

        /// <summary>
        /// Maps the shop type to the platform name sent in the request, which is also tested for
        /// EBAY when product lines are built; any unlisted type sends ORTHER, spelled as written.
        /// </summary>
        private string GetPlatform(ShopType type)
        {
            switch (type)
            {
                case ShopType.Ali:
                    return "ALIEXPRESS";
                case ShopType.Ebay:
                    return "EBAY";
                case ShopType.DHGate:
                    return "DHGATE";
                case ShopType.Wish:
                    return "WISH";
                default:
                    return "ORTHER";

            }
        }

        /// <summary>
        /// Reads SKU renames from the file &lt;exec
        /// path&gt;/Logistics/Config/&lt;Company&gt;SkuCorresponding.txt and creates the folder if
        /// it is absent. Each line with an ASCII or full-width colon splits into a trimmed source
        /// and target, so "A-01 : B-01" maps A-01 to B-01. Text after a second colon is dropped,
        /// and lines without a colon are skipped. A missing file gives an empty list, and the file
        /// is read again on every call.
        /// </summary>
        public List<ConversionList> GetConversionList()
        {
            List<ConversionList> sources = new List<ConversionList>();
            var configPath = System.IO.Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(configPath))
            {
                Directory.CreateDirectory(configPath);
            }
            string Url = System.IO.Path.Combine(configPath, Helper.Company + "SkuCorresponding.txt");
            if (File.Exists(Url))
            {
                string[] texts = File.ReadAllLines(Url);
                if (texts != null && texts != null && texts.Length > 0)
                {
                    foreach (var item in texts)
                    {
                        if (item.Contains("：") || item.Contains(":"))
                        {
                            ConversionList model = new ConversionList(item.Split(new char[] { ':', '：' })[0].Trim(), item.Split(new char[] { ':', '：' })[1].Trim());
                            sources.Add(model);
                        }
                    }
                }
            }
            return sources;
        }

        /// <summary>
        /// The rename list is used only when Helper.Company casts to 162 or 148. The first entry
        /// whose source equals the SKU exactly wins, and an unmatched SKU passes through unchanged.
        /// </summary>
        private string SkuConversion(string sku, List<ConversionList> list)
        {
            if ((int)Helper.Company == 162 || (int)Helper.Company == 148)
            {
                if (list.FirstOrDefault(o => o.InitialValue == sku) != null)
                    return list.FirstOrDefault(o => o.InitialValue == sku).ConversionValue;
            }
            return sku;
        }

        /// <summary>
        /// 提交多条数据
        /// </summary>
        /// <param name="orders"></param>
        /// <returns></returns>
        internal bool Submit(Imlb2cOrder[] orders)
        {
            // Orders are submitted one at a time on the calling thread, and each outcome stays on
            // its order as IsSubmitted or ErrorMessage. The returned value reflects only the last
            // order, and it is false for an empty array.
            var result = false;
            IsWaiting = true;
            foreach (var order in orders)
            {
                result = submit(order);
            }
            IsWaiting = false;
            return result;
        }

        /// <summary>
        /// 海关编码匹配
        /// </summary>
        public void CustomsCodeMatching()
        {
            // Collects each distinct Chinese customs title across all products, and the matching
            // dialog lets the user pick HS codes for them.
            var list = new List<string>();
            foreach (var item in Orders)
            {
                list.AddRange(item.ContainProduct.Select(o => o.CustomsTitleCn));
            }
            var customsCodeMatching = new JSON.GTA.ControlLibrary.CustomsCodeMatching(list.Distinct().ToArray(), ShopType);
            if (customsCodeMatching.ShowDialog() == true)
            {
                // Re-reads the flag file after the dialog returns true, so IsMatchingCustomsCode
                // follows the file's current contents.
                ReadConfig();
                var context = customsCodeMatching.DataContext as JSON.GTA.ControlLibrary.CustomsCodeMatching.CustomsCodeMatchingViewModels;
                if (context.Data.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in Orders)
                    {
                        foreach (var containProduct in item.ContainProduct)
                        {
                            // Each product takes the HS code chosen for its customs title; a
                            // product with no matching entry or no selection gets null, which
                            // replaces any earlier value.
                            containProduct.HsCode = context.Data.FirstOrDefault(o => o.ProductNameCn == containProduct?.CustomsTitleCn)?.SelectedHsCodeData?.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 是否提示海关匹配
        /// </summary>
        public bool IsMatchingCustomsCode { get; set; }

        /// <summary>
        /// Holds the path of the flag file; the constructor sets it before the first ReadConfig.
        /// </summary>
        string configUrl;

        /// <summary>
        /// 读取HOHS是否提示
        /// </summary>
        public void ReadConfig()
        {
            // A missing file means matching is offered; contents that fail to parse, or a read
            // error, leave the current value unchanged, and exceptions are swallowed.
            try
            {
                if (!File.Exists(configUrl))
                {
                    IsMatchingCustomsCode = true;
                    return;
                }
                var value = File.ReadAllText(configUrl);
                if (bool.TryParse(value, out bool isRemind))
                {
                    IsMatchingCustomsCode = isRemind;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 购买HOHS后不再提示时
        /// </summary>
        /// <param name="isRemind"></param>
        public void WriteConfig(bool isRemind = false)
        {
            try
            {
                // Writes "True" or "False", the text ReadConfig parses back; the default false
                // turns the prompt off, and write failures are ignored.
                File.WriteAllText(configUrl, isRemind.ToString());
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Holds one SKU rename pair read from the company's conversion file.
    /// </summary>
    public class ConversionList
    {
        public ConversionList(string initialValue, string conversionValue)
        {
            InitialValue = initialValue;
            ConversionValue = conversionValue;
        }

        public string InitialValue { get; set; }

        public string ConversionValue { get; set; }
    }
}
