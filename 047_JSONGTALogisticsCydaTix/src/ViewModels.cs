/*
 * Drives the order-creation window: each source order is wrapped in an Order, shipping channels
 * are loaded, and orders are submitted. When the window loads, channels are fetched on a worker
 * thread through ThreadProxy; the callback then applies the user's hidden-channel list, maps each
 * order's old shipping way to a visible channel, and may open the customs code matching dialog.
 * Requests try each URL from Helper.GetDomainUrls in turn and stop at the first success. IsWaiting
 * and WaitMessage report long calls, and the batch-number choice and the customs-matching flag are
 * kept in small text files.
 */
namespace JSON.GTA.Logistics.CydaTix
{
    using JSON.GTA.BasicLibrary;
    using JSON.GTA.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using Entity;
    using Controls;
    using ControlLibrary;
    using BLL;
    using JSON.GTA.API.Contract;
    using Logistics;

    public class ViewModels : INotifyPropertyChanged
    {
        private CreateOrder _owner;
        private readonly LogisticsBLL _logisticsBLL;
        private NumberWays _numberWay;
        private List<MyType> _itemTypes = null;
        private List<MyType> _nlanguges = null;
        private List<MyType> _nPayWays = null;
        private IList<Country2> _countrys = null;
        private ObservableCollection<Order> _orders;
        private ReadOnlyCollection<MyType> _channels;
        private ReadOnlyCollection<LogisticsOrder2> Source { get; set; }
        private ShopType ShopType { get; set; }
        /// <summary>
        /// configUrl has to be set before ReadConfig runs, because ReadConfig reads from that path.
        /// </summary>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this._owner = createOrder;
            this.Source = datas;
            this.ShopType = type;
            List<Order> orders = new List<Order>();
            foreach (var item in datas)
            {
                Order order = new Order(item);
                orders.Add(order);
            }

            configUrl = System.IO.Path.Combine(JSON.GTA.Entity.OnlineShop.GetPlatformSettingPath(this.ShopType), "IsMatchingCustomsCode.txt");
            ReadConfig();
            this.Orders = new ObservableCollection<Order>(orders);
            this._logisticsBLL = LogisticsBLL.CreateCurrent();

            NumberWays @enum;
            // An empty or unknown stored value falls back to ReferenceNo.
            if (!Enum.TryParse(Helper.GetNumberWay(), out @enum))
            {
                @enum = NumberWays.ReferenceNo;
            }
            this._numberWay = @enum;
            // Channel loading waits for the window's Loaded event, so the dialog exists before any
            // prompt or DialogResult change.
            createOrder.Loaded += owner_Loaded;
        }

        /// <summary>
        /// The setter saves the enum name through Helper.SetNumberWay only when the value changes,
        /// and the constructor parses that name back at the next start.
        /// </summary>
        public NumberWays NumberWay
        {
            get { return _numberWay; }
            set
            {
                if (this._numberWay != value)
                {
                    this._numberWay = value;
                    this.OnPropertyChanged("NumberWay");
                    Helper.SetNumberWay(value.ToString());
                }
            }
        }

        /// <summary>
        /// Loaded once from Order.ItemTypes and cached on first read; the next three lists are
        /// cached the same way.
        /// </summary>
        public List<MyType> ItemTypes
        {
            get
            {
                if (this._itemTypes == null) this._itemTypes = Order.ItemTypes;
                return this._itemTypes;
            }
        }

        public List<MyType> NLanguagesList
        {
            get
            {
                if (this._nlanguges == null) this._nlanguges = Order.NLanguages;
                return this._nlanguges;
            }
        }

        public List<MyType> NPayWays
        {
            get
            {
                if (this._nPayWays == null) this._nPayWays = Order.NPayWays;
                return this._nPayWays;
            }
        }

        public IList<Country2> Countrys
        {
            get
            {
                if (this._countrys == null) this._countrys = Country2Collection.Current;
                return this._countrys;
            }
        }

        private void owner_Loaded(object sender, RoutedEventArgs e)
        {
            ThreadProxy.Execute<List<MyType>>(new Func<List<MyType>>(this.GetLogisticsWays), new Action<ThreadProxyCallbackResult>(this.GetLogisticsWayCallback), null);
        }


        /// <summary>
        /// Runs when the fetch finishes. An UnlicensedException offers to re-enter the account and
        /// retries the fetch if the dialog is accepted; declining closes the window if it is open.
        /// Any other error shows its message and closes the window. A null result, from a failed
        /// login or empty lists from every host, closes the window at once.
        /// </summary>
        private void GetLogisticsWayCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                if (result.Error is UnlicensedException)
                {
                    if (MessageBoxHelper.Confirm("你输入的客户Id或授权码不正确，是否重新输入？"))
                    {
                        InputClientAccount input = new InputClientAccount();
                        bool? dialogResult = input.ShowDialog();
                        if (dialogResult == true)
                        {
                            ThreadProxy.Execute<List<MyType>>(new Func<List<MyType>>(this.GetLogisticsWays), new Action<ThreadProxyCallbackResult>(this.GetLogisticsWayCallback), null);
                        }
                        else if (this._owner.IsOpen())
                        {
                            this._owner.DialogResult = false;
                        }
                    }
                    else if (this._owner.IsOpen())
                    {
                        this._owner.DialogResult = false;
                    }
                }
                else
                {
                    MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                    if (this._owner.IsOpen()) this._owner.DialogResult = false;
                }
            }
            else
            {
                var datas = result.Result as List<MyType>;
                if (datas == null)
                {
                    this._owner.DialogResult = false;
                    return;
                }
                this.Channels = new ReadOnlyCollection<MyType>(datas);
                // Must run before MappingWays, since the mapping uses ShowChannels, which
                // SetShowChannel sets here.
                GetShipWayHidden();
                this.MappingWays();
                if (IsMatchingCustomsCode)
                {
                    CustomsCodeMatching();
                }
            }
        }

        /// <summary>
        /// Maps the distinct old shipping ways to names of visible channels, then gives each order
        /// the channel with that name. Channels.First throws if a mapped name is not in Channels.
        /// </summary>
        public void MappingWays()
        {
            var result = new JSON.GTA.Logistics.LogisticsHelper().Mapping(ShopType, LogisticsCompany.华磊, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), ShowChannels.Select(c => c.Name).ToArray(), true);

            if (result != null)
            {
                foreach (var order in Orders)
                {
                    order.EMSKIND = Channels.First(p => p.Name == result[order.Source.OldLogistics.ShippingWay]);
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. Hosts are tried in order: the first non-empty list is
        /// returned, errors from earlier hosts are ignored, and an error from the last host is
        /// rethrown to the callback. If every host returns an empty list, or login validation
        /// fails, the result is null.
        /// </summary>
        private List<MyType> GetLogisticsWays()
        {
            if (Helper.ValidationLogin())
            {
                this.IsWaiting = true;
                this.WaitMessage = Lang.LoadingShippingWays;
                try
                {
                    List<string> uris = Helper.GetDomainUrls("doApp");
                    int index = 0;
                    foreach (var uri in uris)
                    {
                        try
                        {
                            List<MyType> types = this._logisticsBLL.GetLogisticsWays(uri, Helper.GetClientAccount());
                            if (types.Count() != 0) return types;
                        }
                        catch (Exception ex)
                        {
                            if (index == uris.Count - 1) throw ex;
                        }
                        index++;
                    }

                }
                finally
                {
                    // Reset in finally so the wait indicator clears even when the last host
                    // throws.
                    this.IsWaiting = false;
                    this.WaitMessage = string.Empty;
                }
            }

            return null;
        }

        public ObservableCollection<Order> Orders
        {
            get { return _orders; }
            set
            {
                if (_orders != value)
                {
                    _orders = value;
                    OnPropertyChanged("Orders");
                }
            }
        }

        public ReadOnlyCollection<MyType> Channels
        {
            get { return _channels; }
            set
            {
                if (_channels != value)
                {
                    _channels = value;
                    OnPropertyChanged("Channels");
                }
            }
        }
        private string[] logisticsService;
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
        /// 隐藏物流文件路径
        /// </summary>
        /// <returns></returns>
        private string FilePath()
        {
            string wayPath = LogisticsHelper.SettingPath;
            if (!Directory.Exists(wayPath))
            {
                Directory.CreateDirectory(wayPath);
            }

            return Path.Combine(wayPath, Helper.Company.ToString() + "WenShipWayHidden.txt");
        }
        /// <summary>
        /// 保存物流隐藏物流方式
        /// </summary>
        /// <param name="listShipWayIds"></param>
        public void SaveShipWayHidden(List<string> listShipWayIds)
        {
            File.WriteAllLines(FilePath(), listShipWayIds.ToArray());
            LogisticsService = listShipWayIds.ToArray();
            SetShowChannel(logisticsService);
        }

        private ReadOnlyCollection<MyType> showChanels;
        /// <summary>
        /// 显示物流方式
        /// </summary>
        public ReadOnlyCollection<MyType> ShowChannels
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

        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Explicit add and remove over a field marked NonSerialized, so handlers are left out if
        /// the object is serialized.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(this._propertyChanged, value); }
            remove { this._propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(this._propertyChanged, value); }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null) this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Hides channels whose Value is in ids; for example channels A, B and C with ids [B] leave
        /// A and C. A null or empty list shows every channel.
        /// </summary>
        private void SetShowChannel(string[] ids)
        {
            if (ids != null && ids.Length != 0)
            {
                ShowChannels = new ReadOnlyCollection<MyType>(Channels.Where(s => !ids.Contains(s.Value)).ToList());
            }
            else
            {
                ShowChannels = Channels;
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

        #region 隐藏物流方式方法
        /// <summary>
        /// A missing or unreadable file leaves LogisticsService as it was; the finally block still
        /// recomputes ShowChannels.
        /// </summary>
        private void GetShipWayHidden()
        {
            try
            {
                if (File.Exists(FilePath()))
                {
                    LogisticsService = File.ReadAllLines(FilePath(), System.Text.Encoding.UTF8);
                }
            }
            catch { }
            finally
            {
                SetShowChannel(logisticsService);

            }
        }
        #endregion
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
        /// An order is sent only when its own Error is blank and at least one product has a blank
        /// Error; otherwise it gets a required-fields message. Already submitted orders and failed
        /// logins return false without a message. Hosts are tried in order until one accepts, and a
        /// failure is shown only for the last host.
        /// </summary>
        private bool submit(Order order)
        {
            bool b = false;
            foreach (var item in order.ContainProducts)
            {
                if (string.IsNullOrWhiteSpace(item.Error))
                {
                    b = true;
                    break;
                }
            }
            if (string.IsNullOrWhiteSpace(order.Error) && b)
            {
                if (Helper.ValidationLogin() && !order.IsSubmitted)
                {
                    var uris = Helper.GetDomainUrls("doApp");
                    int index = 0;
                    foreach (var uri in uris)
                    {
                        try
                        {
                            // The batch-number choice is passed as its enum name.
                            string lpx = this._numberWay.ToString();
                            if (this._logisticsBLL.SubmitOrder(order, uri, Helper.GetClientAccount(), lpx) == true)
                            {
                                return true;
                            }
                            else if(index ==uris.Count-1)
                            {
                                MessageBoxHelper.ShowMessage(order.ErrorMessage);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (index == uris.Count - 1)
                            {
                                MessageBoxHelper.ShowMessage(ex.Message + order.ErrorMessage);
                            }
                        }
                        index++;
                    }
                }
            }
            else
            {
                order.ErrorMessage = "有必填字段未输入，请输入后再提交！";
            }
            return false;
        }

        /// <summary>
        /// WaitMessage is left set after the call; only IsWaiting is reset.
        /// </summary>
        public bool Submit(Order order)
        {
            this.IsWaiting = true;
            this.WaitMessage = Lang.SubmittingOrder;
            bool b = submit(order);
            this.IsWaiting = false;
            return b;
        }

        /// <summary>
        /// Writes the element only when the value is not blank, so empty fields are left out of the
        /// XML.
        /// </summary>
        private void WriteElement(System.Xml.XmlWriter writer, string name, string value)
        {
            if (!String.IsNullOrWhiteSpace(value))
            {
                writer.WriteElementString(name, value);
            }
        }

        /// <summary>
        /// Every order is submitted, but only the last order's result is returned; an empty array
        /// gives false.
        /// </summary>
        internal bool Submit(Order[] orders)
        {
            bool re = false;
            this.IsWaiting = true;
            this.WaitMessage = Lang.SubmittingOrder;
            foreach (var order in orders)
            {
                re = submit(order);
            }
            this.IsWaiting = false;
            return re;
        }

        /// <summary>
        /// Collects the distinct Chinese declaration names of every product for the matching
        /// dialog. When the dialog is accepted, each product's HsCode is replaced by the selected
        /// code for its name, or set to null when no entry or selection matches.
        /// </summary>
        public void CustomsCodeMatching()
        {
            List<string> ProductNameCnList = new List<string>();
            foreach (var item in Orders)
            {
                ProductNameCnList.AddRange(item.ContainProducts.Select(o => o.DeclareNameCn));
            }
            JSON.GTA.ControlLibrary.CustomsCodeMatching CustomsCodeMatching = new JSON.GTA.ControlLibrary.CustomsCodeMatching(ProductNameCnList.Distinct().ToArray(), ShopType);
            if (CustomsCodeMatching.ShowDialog() == true)
            {
                // Reloads IsMatchingCustomsCode from the config file after the dialog closes.
                ReadConfig();
                JSON.GTA.ControlLibrary.CustomsCodeMatching.CustomsCodeMatchingViewModels viewModels = CustomsCodeMatching.DataContext as JSON.GTA.ControlLibrary.CustomsCodeMatching.CustomsCodeMatchingViewModels;
                if (viewModels.Data.IsEmptyAndGreaterThanZero())
                {
                    foreach (Order order in Orders)
                    {
                        foreach (OrderProduct containProduct in order.ContainProducts)
                        {
                            containProduct.HsCode = viewModels.Data.FirstOrDefault(o => o.ProductNameCn == containProduct?.DeclareNameCn)?.SelectedHsCodeData?.Value;
                        }
                    }
                }
            }


        }

        public bool IsMatchingCustomsCode { get; set; }
        string configUrl;
        /// <summary>
        /// A missing file turns matching on; text that is not true or false leaves the current
        /// value, and read errors are ignored.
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
                    if (bool.TryParse(File.ReadAllText(configUrl), out bool mark))
                    {
                        IsMatchingCustomsCode = mark;
                    }
                };
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Stores isRemind as True or False text, which ReadConfig parses; write errors are
        /// ignored.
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
