/*
 * Wraps a list of LogisticsOrder2 records as editable OrderInfo rows for the TELBEDEX carrier,
 * fills in each row's delivery method and delivery place, and sends the orders to the carrier's
 * HTTP JSON API. When the owner window raises Loaded, MappingMethods gives each order a method
 * through LogisticsHelper. GetPlaceId then calls the delivery_city endpoint once per distinct city
 * key, and its dictionary is stored in Helper.PlaceDic by GetPalceIdCallback. MappingWays, on the
 * UI thread, filters each order's places by its method and preselects the first one. SubmitSingle
 * needs both Method and OrderCityClass to be set, so it depends on that chain having completed;
 * IsWaitting and WaitMessage raise PropertyChanged to report progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO.Compression;
using System.Web.Security;
using System.Globalization;

namespace JSON.GTA.Logistics.TELBEDEX
{
    /// <summary>
    /// Holds the order rows, the lookup tables for payment and delivery method, and the busy state;
    /// all network calls go through WebClient with JSON bodies parsed by Newtonsoft.
    /// </summary>
    class ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The window whose Loaded event starts the method mapping and place lookup; it is kept
        /// only for that subscription.
        /// </summary>
        private LogisticsOrders _owner;
        /// <summary>
        /// Builds one OrderInfo per source record, in source order, and does no network work
        /// itself; the lookups wait until the owner is loaded, so Items and the tables are ready
        /// before any handler reads them.
        /// </summary>
        public ViewModel(LogisticsOrders owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            _owner = owner;
            ShopType = type;
            Source = datas;
            // Payment labels mapped to the numeric codes that GetOrderJsonStr sends as
            // fact_payment, 1 for cash and 2 for prepaid.
            PayTypeDic = new Dictionary<string, int>() { { "预付", 2 }, { "现金", 1 } };
            // Each Map pairs a method name with a value string; the name decides
            // shipping_method_delivery_group in the order JSON, and the value is matched against
            // place DeliveryId in MappingWays and stored in the logistics result.
            MethodDic = new List<Map>() { new Map("俄罗斯邮政", "3"), new Map("快递", "14"), new Map("自提", "2") };
            var list = new List<OrderInfo>();
            foreach (var data in datas)
            {
                list.Add(new OrderInfo(data));
            }

            Items = new ObservableCollection<OrderInfo>(list);

            Remove = new RelayCommand<OrderInfo>(RemoveExecuted) { };
            Reset = new RelayCommand<OrderInfo>(ResetExecuted) { };
            // The handler is attached here, so nothing is looked up if the owner never raises
            // Loaded.
            _owner.Loaded += _owner_Loaded;
        }
        public Dictionary<string, int> PayTypeDic
        {
            get;
            set;
        }
        public List<Map> MethodDic { get; set; }
        /// <summary>
        /// Places are fetched only when MappingMethods succeeded; otherwise orders keep no Method
        /// and the lookup is not started.
        /// </summary>
        void _owner_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MappingMethods())
            {
                GetCitysite();
            }
        }

        /// <summary>
        /// 获取城市列表
        /// </summary>
        public void GetCitysite()
        {
            // When Helper.Verification returns false, no wait indicator is shown and no request is
            // made.
            if (Helper.Verification())
            {
                IsWaitting = true;
                WaitMessage = "正在获取城市信息……";
                // GetPlaceId's return value, or the exception it raised, reaches
                // GetPalceIdCallback as a ThreadProxyCallbackResult, which clears the wait state.
                ThreadProxy.Execute(() => GetPlaceId(), GetPalceIdCallback);
            }
        }

        /// <summary>
        /// 匹配配送方式
        /// </summary>
        /// <returns>匹配成功返回True，否则返回False</returns>
        public bool MappingMethods()
        {
            // Mapping receives the distinct receiver cities and the three method names; a non-null
            // result is indexed by receiver city and yields a method name, which must be one of
            // the MethodDic names or First throws.
            var result = new LogisticsHelper().Mapping(ShopType, LogisticsCompany.TELBEDEX, Source.Select(s => s.Receiver.City).Distinct().ToArray(), MethodDic.Select(c => c.Name).ToArray(), true);
            if (result != null)
            {
                foreach (var order in Items)
                {
                    // The key here is the source record's receiver city, not OrderInfo.City, which
                    // MappingWays may overwrite later.
                    order.Method = MethodDic.First(p => p.Name == result[order.Source.Receiver.City]);
                }
                return true;
            }
            return false;
        }

        #region 城市信息
        /// <summary>
        /// 获取城市地址分布信息
        /// </summary>
        /// <returns>城市对应的配送点列表</returns>
        private Dictionary<string, List<Place>> GetPlaceId()
        {
            // Keys are upper-case city names; a city appears only if the carrier returned at least
            // one place for it.
            Dictionary<string, List<Place>> dic = new Dictionary<string, List<Place>>();
            foreach (OrderInfo info in Items)
            {
                //初始化RU俄文城市词典（英文字母全部大写），通过俄文地址获取城市信息
                string RustCNCity = string.Empty;
                // Orders in the three listed federal cities are keyed by State, all others by
                // City; for example State "moscow" with any City gives the key "MOSCOW".
                switch (info.State.ToUpper())
                {

                    case "MOSCOW":
                        RustCNCity = info.State.ToUpper();
                        break;
                    case "SAINT PETERSBURG":
                        RustCNCity = info.State.ToUpper();
                        break;
                    case "SEVASTOPOL":
                        RustCNCity = info.State.ToUpper();
                        break;
                    default:
                        RustCNCity = info.City.ToUpper();
                        break;
                }

                // A key already filled is not queried again, but a key whose query returned
                // nothing is queried again for each later order with that key.
                if (!dic.ContainsKey(RustCNCity))
                {
                    // Only keys present in Helper.LableRuCityDic are queried, using the name it
                    // maps to; other cities get no entry, and MappingWays then skips their orders.
                    if (Helper.LableRuCityDic.ContainsKey(RustCNCity))
                    {
                        // The first element of the stored TELBEDEX account data is the token that
                        // is formatted into the base URI.
                        string acctoken = LogisticsClientHelper.Read(LogisticsCompany.TELBEDEX)[0];
                        //通过俄文地址获取配送点ID
                        string ruCity = string.Empty;
                        if (Helper.LableRuCityDic.TryGetValue(RustCNCity, out ruCity))
                        {
                            // A null or empty result leaves the key out of the dictionary rather
                            // than storing an empty list.
                            List<Place> result = delivery_city(ruCity, acctoken);
                            if (result != null && result.Count > 0)
                            {
                                dic.Add(RustCNCity, result);
                            }
                        }
                    }
                }
            }

            return dic;
        }

        /// <summary>
        /// 获取城市配送点
        /// </summary>
        /// <param name="cityRu">配送城市俄文名称</param>
        /// <returns>配送城市的配送点</returns>
        private List<Place> delivery_city(string cityRu, string accToken)
        {
            // Returns null when success is false or data is empty; otherwise a list that can still
            // be empty if no delivery_types entry parses into a place.
            using (WebClient jsonclient = new WebClient())
            {
                //获取配送点
                List<Place> listdelivery = new List<Place>();
                jsonclient.Headers["Content-Type"] = "application/json";
                // The token is placed into Helper.FourPXSeasUri through string.Format, then the
                // endpoint path and the city name are appended.
                string url = string.Format(Helper.FourPXSeasUri, accToken) + "/delivery_city?name=" + cityRu;
                // Nothing here catches: a network or JSON error ends GetPlaceId for all cities and
                // reaches GetPalceIdCallback as result.HasError.
                string str = Encoding.UTF8.GetString(jsonclient.DownloadData(url));
                if (str != null)
                {
                    var response = JObject.Parse(str);
                    if (response.Value<bool>("success"))
                    {
                        var datas = response.Value<JArray>("data");
                        if (datas == null || datas.Count < 1)
                        {
                            return null;
                        }
                        foreach (var data in datas)
                        {
                            // The kladr value of this data entry becomes CityId on every place
                            // built from it and is sent later as delivery_city_id.
                            string cityid = data.Value<string>("kladr");//城市ID
                            JObject values = new JObject();
                            // If delivery_types is missing, values becomes null; if it is not an
                            // object, the read throws, values keeps the empty object and the entry
                            // is skipped by the check below.
                            try
                            {
                                values = data.Value<JObject>("delivery_types");
                            }
                            catch (Exception)
                            {

                            }
                            if (values == null || values.Count < 1)
                            {
                                continue;
                            }
                            // Each child of delivery_types yields at most one place; its text is
                            // parsed from the first "{" on, and text without "{" makes Substring
                            // throw, which the catch turns into a skip.
                            foreach (var value in values.Children())
                            {
                                string placeText = ApiHelper.ToValue(value, null);
                                if (string.IsNullOrWhiteSpace(placeText))
                                {
                                    continue;
                                }
                                try
                                {
                                    //配送点详细信息
                                    JObject json = JObject.Parse(placeText.Substring(placeText.IndexOf("{")));
                                    Place place = new Place();
                                    // A missing or non-numeric delivery_id or place_id throws
                                    // here, and the catch drops only this place while the loop
                                    // goes on.
                                    place.DeliveryId = json.Value<int>("delivery_id");
                                    string dataString = json.Value<string>("delivery_date");
                                    if (!string.IsNullOrWhiteSpace(dataString))
                                    {
                                        string[] Dates = dataString.Split('.');
                                        if (Dates.Length == 3)
                                        {
                                            // delivery_date arrives as day.month.year and its
                                            // parts are reordered to month.day.year before
                                            // DateTime.Parse with the invariant culture, which reads them month first. A
                                            // string it rejects throws, and the catch below drops
                                            // this place.
                                            dataString = string.Format("{0}.{1}.{2}", Dates[1], Dates[0], Dates[2]);
                                            place.DeliveryDate = DateTime.Parse(dataString, CultureInfo.InvariantCulture);
                                        }
                                    }
                                    place.PlaceID = json.Value<int>("place_id");
                                    place.PlaceName = json.Value<string>("name");
                                    place.Address = json.Value<string>("address");
                                    place.Schedule = json.Value<string>("schedule");
                                    place.CityId = cityid;
                                    listdelivery.Add(place);
                                }
                                catch
                                {
                                    continue;
                                }
                            }
                        }
                        // Reached only when success is true, so an empty list here means data
                        // existed but no place parsed.
                        return listdelivery;
                    }
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// 获取地区城市地区等级列表回调
        /// </summary>
        /// <param name="result"></param>
        private void GetPalceIdCallback(ThreadProxyCallbackResult result)
        {
            // The wait flag is cleared before the error check, so the indicator ends on both
            // paths.
            IsWaitting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // The whole dictionary is replaced; if the result is not a dictionary of that type,
            // `as` yields null and MappingWays then fails, with its catch showing the exception
            // message.
            Helper.PlaceDic = result.Result as Dictionary<string, List<Place>>;
            MappingWays();
        }

        /// <summary>
        /// Sets order properties, so it runs only on the UI thread; from any other thread it
        /// re-invokes itself through the dispatcher and waits for that call.
        /// </summary>
        internal void MappingWays()
        {
            try
            {

                if (ApplicationExt.IsUIThread(Application.Current))
                {
                    Dictionary<string, List<Place>> dic = new Dictionary<string, List<Place>>();
                    List<string> RuCNCitylist = new List<string> { "MOSCOW", "SAINT PETERSBURG", "SEVASTOPOL" };

                    // Distinct city values keep their original case; the upper-case form is used
                    // only for the PlaceDic lookup.
                    var citys = Items.Select(m => RuCNCitylist.Contains(m.State.ToUpper()) ? m.State : m.City).Distinct().ToList();
                    foreach (var item in citys)
                    {
                        string matchCity = item.ToUpper();//Items对应的英文城市

                        // Takes the first order whose City or State equals the value; if that
                        // order has no Method, the method returns before any order in the loop
                        // below receives places.
                        string method = Items.Where(t => t.City == item || t.State == item).First().Method?.Value;
                        if (method == null)
                        {
                            return;
                        }
                        // Match is a substring test on the method value, not equality: with value
                        // "14", places with DeliveryId 1, 4 or 14 all pass. A city that got no
                        // places from the carrier has no key and is skipped.
                        List<Place> cityPlaces;
                        if (!Helper.PlaceDic.TryGetValue(matchCity, out cityPlaces))
                        {
                            continue;
                        }
                        var datas = cityPlaces.Where(t => method.Contains(t.DeliveryId.ToString()));
                        if (datas != null && datas.Count() >= 1)
                        {
                            dic.Add(item, datas.ToList());
                        }
                    }
                    // Assigns places per order; an order with no dictionary entry or no matching
                    // place keeps whatever OrderCitys and OrderCityClass it had.
                    foreach (var order in Items)
                    {
                        string cityKey = string.Empty;
                        // For the three federal cities, City is overwritten with State so that the
                        // shown city and the lookup key agree.
                        switch (order.State.ToUpper())
                        {

                            case "MOSCOW":
                                cityKey = order.State.ToUpper();
                                order.City = order.State;
                                break;
                            case "SAINT PETERSBURG":
                                cityKey = order.State.ToUpper();
                                order.City = order.State;
                                break;
                            case "SEVASTOPOL":
                                cityKey = order.State.ToUpper();
                                order.City = order.State;
                                break;
                            default:
                                cityKey = order.City.ToUpper();
                                break;
                        }

                        List<Place> orderPlaces;
                        if (!Helper.PlaceDic.TryGetValue(cityKey, out orderPlaces))
                        {
                            continue;
                        }
                        var result = orderPlaces.Where(t => order.Method.Value.Contains(t.DeliveryId.ToString()));
                        if (result != null && result.Count() >= 1)
                        {
                            order.OrderCitys = new List<Place>(result);
                            if (order.OrderCitys != null && order.OrderCitys.Count > 0)
                            {
                                // The first matching place becomes the default selection;
                                // GetOrderJsonStr and SubmitSingle read its date, city id, place
                                // id and display text.
                                order.OrderCityClass = order.OrderCitys[0];
                            }
                        }


                    }
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(MappingWays));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the mapping, including one from the dispatcher call, is shown
                // as a dialog instead of propagating.
                MessageBoxHelper.ShowDialogMessage(ex.Message);
            }
        }

        #endregion

        public RelayCommand<OrderInfo> Reset { get; private set; }
        /// <summary>
        /// Calls info.Reset only after the user confirms.
        /// </summary>
        protected void ResetExecuted(OrderInfo info)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                info.Reset();
            }
        }

        public ObservableCollection<OrderInfo> Items { get; private set; }
        public ShopType ShopType { get; private set; }
        public ReadOnlyCollection<LogisticsOrder2> Source { get; private set; }

        /// <summary>
        /// 提交Orders后台
        /// </summary>
        /// <param name="orders">订单列表</param>
        /// <returns>成功返回True，失败返回False</returns>
        public bool Submit(OrderInfo[] orders)
        {
            // Submits every order in turn, even after a failure, and returns true if at least one
            // succeeded; an empty array returns false. Per-order failures are left in each order's
            // ErrorMessage.
            IsWaitting = true;
            bool boolresult = false;
            string template = "正在提交订单{0}/{1}……";
            int count = orders.Length;
            int i = 1;
            foreach (var order in orders)
            {
                // With three orders the message reads 1/3, then 2/3, then 3/3, because i is
                // incremented after it is formatted.
                WaitMessage = string.Format(template, i++, count);
                if (SubmitSingle(order))
                {
                    boolresult = true;
                }
            }
            return boolresult;
        }

        /// <summary>
        /// 提交单个订单
        /// </summary>
        /// <param name="order">订单</param>
        /// <returns>成功返回True，失败返回False</returns>
        public bool SubmitSingle(OrderInfo order)
        {
            // Returns false without touching ErrorMessage when Helper.Verification fails; any
            // other failure is recorded on the order.
            if (order == null)
            {
                throw new ArgumentNullException("order");
            }
            if (Helper.Verification())
            {
                try
                {
                    // Clears the previous message first; local validation errors on the order,
                    // then on each declaration line, are checked before any request, and the first
                    // one found is reported.
                    order.ErrorMessage = string.Empty;
                    if (!string.IsNullOrWhiteSpace(order.Error))
                    {
                        order.ErrorMessage = order.Error;
                        return false;
                    }
                    foreach (var invoice in order.DeclareInvoices)
                    {
                        if (!string.IsNullOrWhiteSpace(invoice.Error))
                        {
                            order.ErrorMessage = invoice.Error;
                            return false;
                        }
                    }

                    string result = null;
                    string[] accData = LogisticsClientHelper.Read(LogisticsCompany.TELBEDEX);
                    using (WebClient client = new WebClient())
                    {
                        try
                        {
                            var jsonData = GetOrderJsonStr(order);
                            client.Headers["Content-Type"] = "application/json";

                            // The order JSON is sent by PUT to the /order endpoint; a transport or
                            // serialization error is stored and result stays null, so the method
                            // falls through to return false.
                            result = Encoding.UTF8.GetString(client.UploadData(string.Format(Helper.FourPXSeasUri, accData[0]) + "/order", "PUT", Encoding.UTF8.GetBytes(jsonData)));
                        }
                        catch (Exception ex)
                        {
                            order.ErrorMessage = ex.Message;
                        }
                        if (result != null)
                        {
                            JObject response = JObject.Parse(result);
                            if (response.Value<bool>("success"))
                            {
                                // On success the carrier's order_id and doc_id are kept for the
                                // logistics result.
                                string orderId = response.Value<string>("order_id");
                                string docId = response.Value<string>("doc_id");
                                // Sum of Price times Quantity of each declaration line: lines priced
                                // 100 and 50 with quantities 2 and 1 give 250.
                                double? totalMoney = 0;
                                foreach (var item in order.DeclareInvoices)
                                {
                                    totalMoney += item.Price * item.Quantity;
                                }
                                // Records the carrier order id, the chosen place's display text,
                                // the declared total, the weight, the doc id and the method value
                                // on the source record, then marks the row as submitted.
                                order.Source.NewLogistics = new LogisticsResult2(orderId, order.OrderCityClass.Display.ToString(), totalMoney, (double)order.Weight, docId, null, null, null, order.Method.Value);
                                order.IsSubmitted = true;
                                return true;
                            }
                            else
                            {
                                // For code 106 the "object" field is put before the comment, so
                                // object "A" and comment "B" give "AB"; the text is translated
                                // from Russian to Chinese before it is shown.
                                int code = response.Value<int>("code");
                                string message = "";
                                if (code == 106)
                                {
                                    message += response.Value<object>("object");
                                }
                                message += response.Value<string>("comment");
                                order.ErrorMessage = new TranslatorBLL().Translate(message, LanguagesEnum.ru, LanguagesEnum.zh, null);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Appends, so a message already set by the inner catch stays in front of this
                    // one.
                    order.ErrorMessage += ex.Message;
                }
            }
            return false;
        }

        /// <summary>
        /// 新生单转运单
        /// </summary>
        /// <param name="order">订单</param>
        /// <returns>成功返回True，失败返回False</returns>
        private bool TransferBill(OrderInfo order, string[] datas)
        {
            // Sends the waybill JSON by PUT to the /waybill endpoint with the token from datas[0];
            // returns true only when success is true, and otherwise leaves the translated carrier
            // message or exception text in ErrorMessage.
            using (WebClient client = new WebClient())
            {
                try
                {
                    var jsonData = GetwaybillJsonStr(order);
                    client.Headers["Content-Type"] = "application/json";

                    string result = Encoding.UTF8.GetString(client.UploadData(string.Format(Helper.FourPXSeasUri, datas[0]) + "/waybill", "PUT", Encoding.UTF8.GetBytes(jsonData)));
                    if (result != null)
                    {
                        //返回数据格式化
                        JObject response = JObject.Parse(result);
                        if (response.Value<bool>("success"))
                        {
                            string docId = response.Value<string>("doc_id");
                            return true;
                        }
                        else
                        {
                            // Builds the error text the same way as SubmitSingle: the code 106
                            // object, then the comment, translated from Russian to Chinese.
                            int code = response.Value<int>("code");
                            string message = "";
                            if (code == 106)
                            {
                                message += response.Value<object>("object");
                            }
                            message += response.Value<string>("comment");
                            order.ErrorMessage = new TranslatorBLL().Translate(message, LanguagesEnum.ru, LanguagesEnum.zh, null);
                        }
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    order.ErrorMessage = ex.Message;
                    return false;
                }
            }
        }

        /// <summary>
        /// 新生单转运单字符串
        /// </summary>
        /// <param name="order">订单</param>
        /// <returns>运单字符串</returns>
        private string GetwaybillJsonStr(OrderInfo order)
        {
            // Reads the first declaration line for the description, so the order must have at
            // least one line; shipping_date is the local time now in day.month.year hour:minute
            // form.
            var root = new
            {
                info = new
                {
                    description = order.DeclareInvoices[0].Comment,//货物备注
                    shipping_date = DateTime.Now.ToString("dd.MM.yyyy HH:mm"),//发货日期及时间
                },
                items = new ArrayList(),
            };
            foreach (var c in order.DeclareInvoices)
            {
                // Amounts per line: with Price 100, Nds 20 and Quantity 2, unit_cost_amount_six is
                // 120, line_price 200, line_price_amount_six 240 and nds_amount_six_price 40.
                var item = new
                {
                    item_id = c.ItemId,
                    name = c.Name,
                    nds_amount_six = c.Nds,//消费税
                    unit_cost = c.Price,//零售单价
                    unit_cost_amount_six = c.Price + c.Nds,//含税零售单价
                    quantity = c.Quantity,
                    shipping_date = "",//发货日期
                    line_price = c.Price * c.Quantity,//成本总额
                    line_price_amount_six = (c.Price + c.Nds) * c.Quantity,//含税总额
                    nds_amount_six_price = c.Nds * c.Quantity,
                    country_of_origin = c.Comment,//生产国家
                    description = c.Comment,//商品备注
                };
                root.items.Add(item);
            }
            return JsonConvert.SerializeObject(root);
        }

        /// <summary>
        /// 新生单创建语句
        /// </summary>
        /// <param name="order">订单数据</param>
        /// <returns>新生单创建语句</returns>
        private string GetOrderJsonStr(OrderInfo order)
        {
            // Exactly three space-separated name parts go to first, last and father name in that
            // order; any other count puts the full name in all three, so "A B" is sent as "A B"
            // three times.
            string[] nameStrings = order.FullName.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);//收件人名称
            string firstName = string.Empty;
            string lastName = string.Empty;
            string fatherName = string.Empty;
            if (nameStrings.Length == 3)
            {
                firstName = nameStrings[0];
                lastName = nameStrings[1];
                fatherName = nameStrings[2];
            }
            else
            {
                string fullName = order.FullName;
                fatherName = fullName;
                lastName = fullName;
                firstName = fullName;
            }
            // shipping_method_delivery_group is 2 for self-pickup, 3 for Russian Post and 1 for
            // every other method name; OrderCityClass must already be set by MappingWays, and its
            // date is written back in day.month.year form.
            var root = new
            {
                general = new
                {
                    item_id = order.OrderNo,                                             //订单号，必填，订单不能相同
                    shipping_method_delivery_group = order.Method.Name == "自提" ? 2 : order.Method.Name == "俄罗斯邮政" ? 3 : 1,   //配送组     1.快递   2.自提   3.邮政
                    fact_payment = order.Pay,                                            //付款方式 1.现金 2.预付
                    delivery_date = order.OrderCityClass.DeliveryDate.ToString("dd.MM.yyyy"),        //配送日期
                    supplier_fee = 0,
                    weight = order.Weight,
                    delivery_city_id = order.OrderCityClass.CityId,
                    delivery_id = order.OrderCityClass.PlaceID,
                    rfq = string.Empty,                                                          //犹豫取不到ID有出库码自提点不需要传值
                    address_comment = string.Empty,                                              //配送点评论，可以为空
                    postal_code = order.PostalCode,
                    address_street = order.Street,
                    address_house = order.Building1,
                },
                shipping_address = new
                {
                    client_information = order.OrderNo,
                    firstname = firstName,                                              //收件人名称按照字段
                    lastname = lastName,
                    fathername = fatherName,
                    phone = order.Phone,
                    mobile = order.Mobile,                                                 //手机
                    email = order.Email,                                                   //email
                    company = order.Company,                                               //公司
                },
                    items = new ArrayList(),
            };
            // Each declaration line becomes one item with its id, name, tax, unit price, comment
            // and quantity; no line totals are sent in this body.
            foreach (var c in order.DeclareInvoices)
            {
                var item = new
                {
                    item_id = c.ItemId,
                    name = c.Name,
                    nds_amount_six = c.Nds,
                    unit_cost = c.Price,
                    description = c.Comment,
                    park_comment = "",
                    quantity = c.Quantity,                                          //数量
                };
                root.items.Add(item);
            }
            return JsonConvert.SerializeObject(root);
        }
        /// <summary>
        /// Builds the same body as GetOrderJsonStr, except that client_information is the current
        /// shop id and an auth block is added whose api_key is the MD5 of the timestamp sent with
        /// it.
        /// </summary>
        private string GetOrderJsonStrTELBEDEX(OrderInfo order)
        {
            string[] nameStrings = order.FullName.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);//收件人名称
            string firstName = string.Empty;
            string lastName = string.Empty;
            string fatherName = string.Empty;
            if (nameStrings.Length == 3)
            {
                firstName = nameStrings[0];
                lastName = nameStrings[1];
                fatherName = nameStrings[2];
            }
            else
            {
                string fullName = order.FullName;
                fatherName = fullName;
                lastName = fullName;
                firstName = fullName;
            }
            // The timestamp is the local time as yyyyMMddHHmmss, and the same string is both
            // hashed and sent, so the two always correspond.
            string time = DateTime.Now.ToString("yyyyMMddHHmmss");
            var root = new
            {
                general = new
                {
                    item_id = order.OrderNo,                                             //订单号，必填，订单不能相同
                    shipping_method_delivery_group = order.Method.Name == "自提" ? 2 : order.Method.Name == "俄罗斯邮政" ? 3 : 1,   //配送组     1.快递   2.自提   3.邮政
                    fact_payment = order.Pay,                                            //付款方式 1.现金 2.预付
                    delivery_date = order.OrderCityClass.DeliveryDate.ToString("dd.MM.yyyy"),        //配送日期
                    supplier_fee = 0,
                    weight = order.Weight,
                    delivery_city_id = order.OrderCityClass.CityId,
                    delivery_id = order.OrderCityClass.PlaceID,
                    rfq = string.Empty,                                                          //犹豫取不到ID有出库码自提点不需要传值
                    address_comment = string.Empty,                                              //配送点评论，可以为空
                    postal_code = order.PostalCode,
                    address_street = order.Street,
                    address_house = order.Building1,
                },
                shipping_address = new
                {
                    client_information = JSON.GTA.AppContext.CurrentShop.ShopId,
                    firstname = firstName,                                              //收件人名称按照字段
                    lastname = lastName,
                    fathername = fatherName,
                    phone = order.Phone,
                    mobile = order.Mobile,                                                 //手机
                    email = order.Email,                                                   //email
                    company = order.Company,                                               //公司
                },
                items = new ArrayList(),
                auth = new
                {
                    api_key = GetMd5(time),
                    api_id = "<API_ID>",
                    user_id = "<USER_ID>",
                    timestamp = time,                                                          //当前时间戳
                    api_language = "QUSE",
                }
            };
            foreach (var c in order.DeclareInvoices)
            {
                var item = new
                {
                    item_id = c.ItemId,
                    name = c.Name,
                    nds_amount_six = c.Nds,
                    unit_cost = c.Price,
                    description = c.Comment,
                    park_comment = "",
                    quantity = c.Quantity,                                          //数量
                };
                root.items.Add(item);
            }
            return JsonConvert.SerializeObject(root);
        }
        private string GetMd5(string source)
        {
            // HashPasswordForStoringInConfigFile with "md5" returns the digest as upper-case
            // hexadecimal.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(source, "md5");
        }

        #region 废弃
        public RelayCommand<OrderInfo> Remove { get; private set; }
        /// <summary>
        /// Removes the row from Items only after confirmation; the Source collection keeps the
        /// record.
        /// </summary>
        protected void RemoveExecuted(OrderInfo info)
        {
            if (MessageBoxHelper.Confirm("确定移除该包裹"))
            {
                Items.Remove(info);
            }
        }
        #endregion

        #region INPC
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _waitMessage;
        /// <summary>
        /// Progress text for the busy indicator; setting the same value again raises no
        /// notification.
        /// </summary>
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

        private bool _isWaitting;
        /// <summary>
        /// Busy flag set by GetCitysite and Submit and cleared by GetPalceIdCallback; the event is
        /// raised only when the value changes.
        /// </summary>
        public bool IsWaitting
        {
            get
            {
                return _isWaitting;
            }
            set
            {
                if (_isWaitting != value)
                {
                    _isWaitting = value;
                    OnPropertyChanged("IsWaitting");
                }
            }
        }
        #endregion
    }
}
