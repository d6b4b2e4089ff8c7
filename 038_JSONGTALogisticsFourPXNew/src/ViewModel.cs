/*
 * Backs a WPF dialog that sends shop orders to a logistics carrier's web API and writes the
 * carrier's reply back onto each order. The constructor wraps each incoming LogisticsOrder2 in an
 * Order, picks an account and reads the customs-code flag. When the owner window loads,
 * GetLogisticsWays runs through ThreadProxy, and its callback stores the channel list, hides
 * channels named in a text file, maps each order's old shipping way to a channel and, if the flag
 * is on, opens HS-code matching. Submit builds one JSON body per order, posts it, and records the
 * returned numbers or the errors on that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using System.Net;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// Raises change notifications through the explicit PropertyChanged accessor below, which is
    /// backed by the _propertyChanged field.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Owner window. Its Loaded event starts the channel download, and its DialogResult is set
        /// to false to close it when credentials are refused or no channels come back.
        /// </summary>
        private readonly CreateOrders _owner;

        private Order _selectedItem;
        private ObservableCollection<LogisticsAccount> _accounts;
        private LogisticsAccount _account;
        private List<Channel> _ordernos;
        private string _orderno;
        /// <summary>
        /// Channel codes read from or saved to the hidden-channel file; null until one of those has
        /// happened.
        /// </summary>
        private string[] logisticsService = null;
        private List<Channel> showChanels = null;

        /// <summary>
        /// NonSerialized keeps the subscribed handlers out of any serialized state of this object.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Order of steps matters: accounts are resolved before owner_Loaded can fetch channels,
        /// configUrl is set before ReadConfig reads it, and Orders is built before SelectedItem
        /// takes its first entry.
        /// </summary>
        public ViewModel(CreateOrders owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            _owner = owner;
            Source = datas;
            ShopType = type;
            Accounts = Helper.GetAccounts();
            if (Accounts != null && Accounts.Count != 0)
            {
                // The account flagged as default is preferred, with the first account as fallback,
                // so Account is set whenever the list has entries.
                Account = Accounts.FirstOrDefault(t => t.IsDefault == true);
                if (Account == null)
                {
                    Account = Accounts[0];
                }
            }
            else
            {
                // With no stored account the authorization window is shown; accounts are reloaded
                // only when it returns true, otherwise Account stays null.
                if (Authorization.ShowWindow(this))
                {
                    GetAccount();
                }
            }
            
            List<Order> lst = new List<Order>();
            foreach (var d in datas)
            {
                lst.Add(new Order(d));
            }
            Orders = new ObservableCollection<Order>(lst);
            // Per-platform text file holding True or False for the customs-code matching flag.
            configUrl = Path.Combine(OnlineShop.GetPlatformSettingPath(ShopType), "IsMatchingCustomsCode.txt");
            ReadConfig();
            // Defaults to code 2, which in submit stores the logistics channel number as the
            // consignment number and the carrier tracking number as the tracking number.
            Orderno = "2";

            // Channels are fetched only after the window has loaded.
            owner.Loaded += owner_Loaded;
            // The codes 0, 1 and 2 are the values submit compares Orderno against.
            Ordernos = new List<Channel> { new Channel("0", "4PX跟踪号"), new Channel("1", "直发委托单号"), new Channel("2", "物流渠道号码") };
            SelectedItem = Orders.FirstOrDefault();
        }

        /// <summary>
        /// Like the other properties here, the setter raises PropertyChanged only when the value
        /// changes: by reference for objects, by value for strings and bools.
        /// </summary>
        public Order SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// 获取账户
        /// </summary>
        public void GetAccount()
        {
            //获取账户
            Accounts = Helper.GetAccounts();
            // Same choice as in the constructor; a null or empty list leaves Account as it was.
            if (Accounts != null && Accounts.Count != 0)
            {
                Account = Accounts.FirstOrDefault(t => t.IsDefault == true);
                if (Account == null)
                {
                    Account = Accounts[0];
                }
            }
        }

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

        public LogisticsAccount Account
        {
            get { return _account; }
            set
            {
                if (_account != value)
                {
                    _account = value;
                    OnPropertyChanged("Account");
                }
            }
        }

        public List<Channel> Ordernos
        {
            get { return _ordernos; }
            set
            {
                if (_ordernos != value)
                {
                    _ordernos = value;
                    OnPropertyChanged("Ordernos");
                }
            }
        }

        public string Orderno
        {
            get { return _orderno; }
            set
            {
                if (_orderno != value)
                {
                    _orderno = value;
                    OnPropertyChanged("Orderno");
                }
            }
        }

        /// <summary>
        /// Setting this does not refilter the channels; callers run SetShowChannel afterwards.
        /// </summary>
        public string[] LogisticsService
        {
            get { return logisticsService; }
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
        /// 设置显示的渠道
        /// </summary>
        private void SetShowChannel(string[] ids)
        {
            // Null or empty ids show every channel; otherwise channels whose Code is in ids are
            // removed. Example: Channels A, B, C with ids {B} gives A, C.
            if (ids != null && ids.Length > 0)
            {
                // 过滤隐藏的渠道
                ShowChannels = new List<Channel>(Channels.Where(s => !ids.Contains(s.Code)).ToList());
            }
            else
            {
                // ShowChannels then refers to the same list object as Channels.
                ShowChannels = Channels;
            }
        }

        public List<Channel> ShowChannels
        {
            get { return showChanels; }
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
        /// 获取TXT文件中的信息
        /// </summary>
        private void GetShipWayHidden()
        {
            // Read errors are swallowed; the finally block still refilters with whatever
            // logisticsService holds, so a missing or unreadable file leaves every channel visible
            // on first load.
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
                SetShowChannel(logisticsService);
            }
        }

        /// <summary>
        /// 建立TXT文件
        /// </summary>
        private string FilePath()
        {
            // Only the directory is created here, not the file, so later writes do not fail for
            // lack of a folder.
            string path = LogisticsHelper.SettingPath;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return Path.Combine(path, "FourPXNewShipWayHidden.txt");
        }
        /// <summary>
        /// 保存已经隐藏的物流渠道
        /// </summary>
        public void SaveShipWayHidden(List<string> listShipWayIds)
        {
            // Writes one code per line, the layout GetShipWayHidden reads back, then refilters at
            // once so the view updates without reloading.
            File.WriteAllLines(FilePath(), listShipWayIds.ToArray());
            //显示已保存的物流渠道
            LogisticsService = listShipWayIds.ToArray();
            SetShowChannel(logisticsService);
        }
        

        private void owner_Loaded(object sender, RoutedEventArgs e)
        {
            // Checks the account store rather than Account; with no accounts the user is only
            // told, and no channels are loaded.
            if (Helper.GetAccounts().Count > 0)
                ThreadProxy.Execute(GetLogisticsWays, GetLogisticsWayCallback);
            else
                MessageBoxHelper.ShowMessage("账号为空请输入账号");
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Handles the outcome of GetLogisticsWays. An UnlicensedException offers to re-enter
        /// credentials and reruns the fetch with this same callback, so the cycle repeats until it
        /// succeeds or the user declines; declining or cancelling closes the dialog if it is still
        /// open. Other errors are only shown.
        /// </summary>
        private void GetLogisticsWayCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                if (result.Error is UnlicensedException)
                {
                    if (MessageBoxHelper.ConfirmYesNo("用户名或者密码错误，是否重新输入？"))
                    {
                        if (Authorization.ShowWindow(this))
                        {
                            ThreadProxy.Execute(GetLogisticsWays, GetLogisticsWayCallback);
                        }
                        else
                        {
                            if (_owner.IsOpen())
                            {
                                _owner.DialogResult = false;
                            }
                        }
                    }
                    else
                    {
                        if (_owner.IsOpen())
                        {
                            _owner.DialogResult = false;
                        }
                    }
                }
                else
                {
                    MessageBoxHelper.ShowDialogMessage(result.Error.Message, null);
                }
            }
            else
            {
                // On success the order matters: Channels is set before GetShipWayHidden filters it
                // into ShowChannels, MappingWays then reads ShowChannels, and customs-code
                // matching runs last.
                var channels = (Channel[])result.Result;
                if (channels == null)
                {
                    // A null channel array closes the dialog.
                    _owner.DialogResult = false;
                }
                else
                {
                    Channels = new List<Channel>(channels);
                    GetShipWayHidden();
                    MappingWays();
                    if (IsMatchingCustomsCode)
                    {
                        CustomsCodeMatching();
                    }
                }
            }
        }

        public ShopType ShopType { get; private set; }
        public ReadOnlyCollection<LogisticsOrder2> Source { get; private set; }
        public ObservableCollection<Order> Orders { get; private set; }

        private List<Channel> _channels;
        public List<Channel> Channels
        {
            get { return _channels; }
            private set
            {
                if (_channels != value)
                {
                    _channels = value;
                    OnPropertyChanged("Channels");
                }
            }
        }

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

        /// <summary>
        /// Runs on the ThreadProxy worker and sets the waiting state from there. On result 1 each
        /// data item becomes a Channel, with Name from logistics_product_name_cn and Code from
        /// logistics_product_code.
        /// </summary>
        private Channel[] GetLogisticsWays()
        {
            IsWaiting = true;
            WaitMessage = Lang.LoadingShippingWays;


            string postData = BuildDataForLogistics();
            try
            {
                // The token is refreshed before each API call, here and in submit.
                Helper.RefreshTokenAccount(Account, Accounts);
                var response = Helper.GetPostData("ds.xms.logistics_product.getlist", Account.AccountId, postData);

                var objResult = JObject.Parse(response);
                // A non-empty error_description is raised before the result field is read.
                string error = objResult["error_description"]?.ToString();
                if (!string.IsNullOrWhiteSpace(error))
                {
                    throw new Exception(error);
                }
                List<Channel> listChannel = new List<Channel>();
                // Result 0 builds the message from msg and the first errors entry; any other
                // result value joins errors and msg as strings.
                if (objResult["result"].Value<string>().Equals("1"))
                {
                    foreach (var item in objResult["data"].Value<JArray>())
                    {
                        Channel channels = new Channel();
                        channels.Name = item["logistics_product_name_cn"].Value<string>();
                        channels.Code = item["logistics_product_code"].Value<string>();
                        listChannel.Add(channels);
                    }
                    return listChannel.ToArray();
                }
                else if (objResult["result"].Value<string>().Equals("0"))
                {
                    throw new Exception(objResult["msg"].Value<string>() + "：" + objResult["errors"].Value<JArray>()[0]["error_msg"].Value<string>());
                }
                else
                {
                    throw new Exception(objResult["errors"].Value<string>() + "：" + objResult["msg"].Value<string>());
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the message; the
                // finally block clears the waiting state in every case.
                throw new Exception(ex.Message);
            }
            finally
            {
                IsWaiting = false;

                WaitMessage = string.Empty;
            }

        }

        private string BuildDataForLogistics()
        {
            // The channel-list request body is a serialized Check built with "1".
            Check check = new Check("1");
            return JsonConvert.SerializeObject(check);
        }

        /// <summary>
        /// Builds the create-order JSON: a Head carrying the order number, duty type, VAT and IOSS
        /// numbers and the chosen channel code, the sender taken from Address and the receiver from
        /// the order, and one Parcel holding all products. Address is assigned only by GetAddress,
        /// so that must run first.
        /// </summary>
        private string BuildDataForCreateOrder(Order order)
        {
            // The two receiver street lines are joined with no separator, and the sender country
            // is fixed to CN.
            Head head = new Head(order.Number, "BDS", order._ConfigurationData.DutyType.Code, order.VatNo, order.IossNo, new B(order.Channel.Code), new Additional_attribute(order._ConfigurationData.ChurchyardOperation.Code, order._ConfigurationData.OverseasOperation.Code), new ArrayList(), order.IsInsure, new Seller(Address.SendContact, Address.SendMobile, Address.SendTel, Address.SendPostCode, "CN", Address.SendProvince, Address.SendCity, Address.SendAddress, Address.SendCompany), new Receiver(order.Receiver.Name, order.Receiver.Phone, order.Receiver.Mobile, order.Receiver.Postcode, order.Receiver.Country, order.Receiver.State, order.Receiver.City, order.Receiver.Email, order.Receiver.Street1 + order.Receiver.Street2, order.Receiver.Company, order.Receiver.HouseNumber), new Logistics_options(order._ConfigurationData.DeliverType.Code));
            // Totals are quantity times the unit value, summed over products. Example: 2 items of
            // weight 0.3 and value 10 plus 1 item of weight 0.5 and value 4 give weight 1.1 and
            // value 24.
            double weight = 0;
            double productAllPrice = 0;
            //货物没有重量 计算每个单品重量的总和
            foreach (OrderProduct product in order.OrderProduct)
            {
                weight += product.Number * product.Weight;
                productAllPrice += product.Number * product.DeclaredValue;
            }
            // Weight is scaled by 1000 and truncated to int, so 1.1 becomes 1100. Currency comes
            // from the first product, so an order with no products throws here.
            Parcel oproduct = new Parcel((int)(weight * 1000), productAllPrice, order.OrderProduct[0].ProductCurrency, order._ConfigurationData.IncludeBattery.Code, new ArrayList(), new ArrayList());
            foreach (OrderProduct product in order.OrderProduct)
            {
                // Each product adds one Product and one Declare_product. NameCn fills both Product
                // name arguments, and the declared value and currency are passed twice.
                Product p = new Product(product.NameCn, product.NameCn, product.DeclaredValue, product.ProductCurrency, product.Number);
                oproduct.product_list.Add(p);
                Declare_product declare_product_info = new Declare_product(product.NameCn, product.NameEn, product.Number, product.DeclaredValue, product.ProductCurrency, product.DeclaredValue, product.ProductCurrency, product.Remarks, product.Hscode_export, product.Material, product.Uses);
                oproduct.declare_product_info.Add(declare_product_info);
            }
            head.parcel_list.Add(oproduct);
            return JsonConvert.SerializeObject(head);
        }

        public SendAddressInfo Address { get; private set; }

        /// <summary>
        /// Loads the current shop's default sender address; when none exists, Address is a fresh
        /// SendAddressInfo whose sender fields are left unset.
        /// </summary>
        public void GetAddress()
        {
            Addresser address = AddresserBLL.EnsureInstance().GetShopDefaultAddress(AppContext.CurrentShop);
            Address = new SendAddressInfo();
            if (address != null)
            {
                Address.SendCity = address.City;
                Address.SendAddress = address.Address;
                Address.SendContact = address.Name;
                Address.SendCountry = address.Country;
                Address.SendPostCode = address.Zip;
                Address.SendProvince = address.Province;
                Address.SendTel = address.Tel;
                Address.SendMobile = address.Mobile;
                Address.SendCompany = address.Company;
            }
        }

        /// <summary>
        /// Writes the element only when the value has non-whitespace text, so blank fields are left
        /// out.
        /// </summary>
        private void WriteElement(XmlWriter writer, string name, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                writer.WriteElementString(name, value);
            }
        }

        /// <summary>
        /// Wraps one submission in the waiting flag.
        /// </summary>
        public bool Submit(Order order)
        {
            IsWaiting = true;
            var result = submit(order);
            IsWaiting = false;
            return result;
        }

        /// <summary>
        /// Orders already submitted are skipped, and orders whose Error text is non-empty get that
        /// text as ErrorMessage and are not sent. Returns true only when the API reports result 1.
        /// </summary>
        private bool submit(Order order)
        {
            if (!order.IsSubmitted)
            {
                var message = order.Error;
                if (string.IsNullOrWhiteSpace(message))
                {
                    try
                    {
                        //认证
                        Helper.RefreshTokenAccount(Account, Accounts);

                        //下单

                        var postData = BuildDataForCreateOrder(order);

                        var response = Helper.GetPostData("ds.xms.order.create", Account.AccountId, postData);
                        try
                        {
                            var objResult = JObject.Parse(response);

                            if (objResult["result"].Value<string>().Equals("1"))
                            {
                                string consignmentNo = string.Empty;
                                string trackingNo = string.Empty;
                                string channel_no = objResult["data"]["logistics_channel_no"].Value<string>();
                                string _4px_no = objResult["data"]["4px_tracking_no"].Value<string>();

                                // Orderno picks which returned number becomes the consignment
                                // number: 1 uses ds_consignment_no with no tracking number, 2 uses
                                // the channel number with the carrier number as tracking, and 0
                                // swaps those two. Any other value leaves both numbers empty.
                                if (Orderno.Equals("1"))
                                {
                                    consignmentNo = objResult["data"]["ds_consignment_no"].Value<string>();
                                }
                                //物流渠道号码
                                else if (Orderno.Equals("2"))
                                {
                                    consignmentNo = channel_no;
                                    trackingNo = _4px_no;
                                }
                                //4px跟踪号
                                else if (Orderno.Equals("0"))
                                {
                                    consignmentNo = _4px_no;
                                    trackingNo = channel_no;
                                }
                                // Stores the chosen numbers and the channel name on the source
                                // order, and marks the order submitted so it is not sent again.
                                order.Source.NewLogistics = new LogisticsResult2(consignmentNo, order.Channel.Name, null, null, trackingNo, null);

                                order.IsSubmitted = true;
                                order.ErrorMessage = "提交成功";
                                return true;
                            }
                            else
                            {
                                // Each error becomes "code：message". The empty customer code error
                                // gets an extra note saying the account has to be bound on the
                                // logistics side, and the lines are joined with CRLF.
                                List<string> jr = new List<string>();
                                foreach (var item in objResult["errors"].Value<JArray>())
                                {
                                    if (item["error_msg"].Value<string>().Equals("Customer code can not be empty"))
                                    {
                                        jr.Add(item["error_code"].Value<string>()
                                            + "：" + item["error_msg"].Value<string>() + "(需要找物流那边绑定一下帐号" + ")");
                                    }
                                    else
                                    {
                                        jr.Add(item["error_code"].Value<string>()
                                             + "：" + item["error_msg"].Value<string>());
                                    }
                                }
                                order.ErrorMessage = Helper.GerError(string.Join("\r\n", jr), order);
                            }
                        }
                        catch (Exception) 
                        {
                            // If parsing fails or a field is missing, the raw response text is
                            // shown instead.
                            order.ErrorMessage = Helper.GerError(response, order);
                        }
                    }
                    catch (WebException ex) when (ex.Response == null)
                    {
                        // A timeout or a refused connection brings no response; the exception's
                        // own message is shown.
                        order.ErrorMessage = Helper.GerError(ex.Message, order);
                        MessageBoxHelper.ShowMessage(order.ErrorMessage);
                    }
                    catch (WebException ex)
                    {
                        // An HTTP error reply is read in full and its error_description shown.
                        // Both WebException branches also pop up a message box, which API-level
                        // errors above do not.
                        string response;
                        using (var sr = new StreamReader(ex.Response.GetResponseStream()))
                        {
                            response = sr.ReadToEnd();
                        }
                        var objResult = JObject.Parse(response);
                        String responses = objResult["error_description"].Value<string>();
                        order.ErrorMessage = Helper.GerError(responses, order);
                        MessageBoxHelper.ShowMessage(order.ErrorMessage);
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
        /// Submits each order in turn and returns true if any one was submitted; each failure stays
        /// recorded in that order's ErrorMessage.
        /// </summary>
        internal bool Submit(Order[] orders)
        {
            bool allSuccessed = false;
            IsWaiting = true;
            foreach (var order in orders)
            {
                if (submit(order))
                {
                    allSuccessed = true;
                }
            }
            IsWaiting = false;
            return allSuccessed;
        }

        /// <summary>
        /// 渠道映射
        /// </summary>
        internal void MappingWays()
        {
            // When the ShowChannels check passes, the distinct old shipping ways are mapped to
            // visible channel names through LogisticsHelper.Mapping; otherwise the user is told
            // the channel list is empty.
            if (ShowChannels.IsEmptyAndGreaterThanZero())
            {
                var maps = new LogisticsHelper().Mapping(ShopType, LogisticsCompany.FourPX, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), ShowChannels.Select(c => c.Name).ToArray(), true);
                if (maps != null)
                {
                    foreach (var order in Orders)
                    {
                        // Each order gets the visible channel whose Name matches the name mapped
                        // for its old shipping way; First throws when no visible channel has that
                        // name.
                        order.Channel = ShowChannels.First(p => p.Name == maps[order.Source.OldLogistics.ShippingWay]);
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("渠道为空");
            }
        }

        /// <summary>
        /// Collects NameCn of every product in all orders, removes duplicates and opens the HS-code
        /// dialog. On a true result the flag is reloaded, and each product's Hscode_export becomes
        /// the code chosen for its name.
        /// </summary>
        public void CustomsCodeMatching()
        {
            List<string> products = new List<string>();
            foreach (Order item in Orders)
            {

                products.AddRange(item.OrderProduct.Select(o => o.NameCn));
            }
            JSON.GTA.ControlLibrary.CustomsCodeMatching customsCodeMatching = new JSON.GTA.ControlLibrary.CustomsCodeMatching(products.Distinct().ToArray(), ShopType);

            if (customsCodeMatching.ShowDialog() == true)
            {
                // Re-reads the flag file after the dialog closes, so any value written meanwhile
                // is picked up.
                ReadConfig();
                JSON.GTA.ControlLibrary.CustomsCodeMatching.CustomsCodeMatchingViewModels viewModel = customsCodeMatching.DataContext as JSON.GTA.ControlLibrary.CustomsCodeMatching.CustomsCodeMatchingViewModels;
                if (viewModel.Data.IsEmptyAndGreaterThanZero())
                {
                    foreach (Order cosignment in Orders)
                    {
                        foreach (OrderProduct containProduct in cosignment.OrderProduct)
                        {
                            // Products with no matching entry are also overwritten, here with
                            // null.
                            containProduct.Hscode_export = viewModel.Data.FirstOrDefault(o => o.ProductNameCn == containProduct?.NameCn)?.SelectedHsCodeData?.Value;
                        }
                    }
                }
            }
        }

        public bool IsMatchingCustomsCode { get; set; }

        string configUrl;

        /// <summary>
        /// A missing file turns matching on. Text that does not parse as a bool leaves the flag
        /// unchanged, and read errors are ignored. Example: a file holding "False" sets
        /// IsMatchingCustomsCode to false.
        /// </summary>
        public void ReadConfig()
        {
            try
            {
                if (!File.Exists(configUrl))
                {
                    IsMatchingCustomsCode = true;
                }
                else
                {
                    Boolean result;
                    if (Boolean.TryParse(File.ReadAllText(configUrl), out result))
                    {
                        IsMatchingCustomsCode = result;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Writes True or False to the file ReadConfig parses, and write errors are ignored. With
        /// the default argument false, matching is off from the next read on.
        /// </summary>
        public void WriteConfig(bool isRemind = false)
        {
            try
            {
                File.WriteAllText(configUrl, isRemind.ToString());
            }
            catch (Exception)
            {

            }
        }
    }
}
