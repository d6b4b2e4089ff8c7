/*
 * Backs a WPF dialog that posts a batch of shop orders to a logistics web service as URL-encoded
 * XML and records the tracking numbers that come back. The nested ViewModel wraps each
 * LogisticsOrder2 in a FenrozaOrder and selects a logistics account. When the window raises
 * Loaded, it fetches the service's channel list, drops the ids listed in a hidden-channel file,
 * and maps each order's old shipping way to a visible channel. Click handlers check the login and
 * the sender address, then pass one order or the whole list to the view model through ThreadProxy.
 * Each order is posted as its own request and is either marked submitted or given an error
 * message. The code-behind also offers bulk edits of product fields and account handling, and it
 * closes with a true result once no orders remain.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Logistics.VelmeTor.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.VelmeTor
{
    public partial class CreateOrders
    {
        /// <summary>
        /// Holds everything the window binds to: orders, accounts, channels, waiting state and
        /// sender address. It also makes every network call. Setters that raise PropertyChanged
        /// compare by reference or value first, so assigning the current value sends no
        /// notification.
        /// </summary>
        public class ViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// The window that owns this view model. The constructor uses it only to subscribe to
            /// its Loaded event, which starts the channel fetch.
            /// </summary>
            private readonly CreateOrders _owner;
            // 下单账号
            private ObservableCollection<LogisticsAccount> _accounts;
            /// <summary>
            /// The selected account. Its AccountPassword and AccountId are written as authtoken and
            /// clientid in both the channel request and the order request.
            /// </summary>
            private LogisticsAccount _account;
            private ObservableCollection<FenrozaType> _itemsTypes;
            private CurrencyCode[] _ccyCodes;
            /// <summary>
            /// Channel ids the user chose to hide. They are read from or written to the settings
            /// file, and SetShowChannel filters Channels against them.
            /// </summary>
            private string[] logisticsService;
            /// <summary>
            /// Backing field for ShowChannels, the filtered view of Channels that mapping and the
            /// channel menu read from.
            /// </summary>
            private ObservableCollection<FenrozaChannel> showChanels;
            /// <summary>
            /// Filled on first read of PrePaymentOfVats and then reused for the life of the view
            /// model.
            /// </summary>
            private List<FenrozaType> _prePaymentOfVats;

            /// <summary>
            /// 物流账号
            /// </summary>
            public ObservableCollection<LogisticsAccount> Accounts
            {
                get { return _accounts; }
                set
                {
                    // Reference comparison: assigning a different collection notifies. Items added
                    // to or removed from the same collection are reported only by
                    // ObservableCollection's own CollectionChanged.
                    if (_accounts != value)
                    {
                        _accounts = value;
                        OnPropertyChanged("Accounts");
                    }
                }
            }

            /// <summary>
            /// 物流账号
            /// </summary>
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

            /// <summary>
            /// Deletes the account through LogisticsClientHelper using its SeqId and returns the
            /// same instance. It does not remove the account from Accounts, so the caller has to do
            /// that.
            /// </summary>
            public LogisticsAccount Delete(LogisticsAccount logisticsAccount)
            {
                LogisticsClientHelper.DeleteAccount(logisticsAccount.SeqId);
                return logisticsAccount;
            }

            /// <summary>
            /// 获取支持的货币代码的枚举
            /// </summary>
            public CurrencyCode[] CcyCodes
            {
                get
                {
                    // The full CurrencyCode enum is turned into an array once and cached, so later
                    // reads return the same array instance.
                    if (_ccyCodes == null)
                    {
                        _ccyCodes = Enum.GetValues(typeof(CurrencyCode)).Cast<CurrencyCode>().ToArray();
                    }
                    return _ccyCodes;
                }
            }

            public ObservableCollection<FenrozaType> ItemsTypes
            {
                get { return _itemsTypes; }
                // This setter raises no PropertyChanged. The constructor sets it before the window
                // assigns DataContext, so bindings still read the filled list.
                set
                {
                    _itemsTypes = value;
                }
            }

            /// <summary>
            /// 获取物品类型列表
            /// </summary>
            public ObservableCollection<FenrozaType> GetItemsTypes()
            {
                // Builds a fixed list of display-name/code pairs. Order matters: the constructor
                // gives every order ItemsTypes[0] as its default, and ItemsType_Click finds
                // entries by their code string in Value. Each call creates new instances.
                List<FenrozaType> types = new List<FenrozaType>();
                types.Add(new FenrozaType("普货", "100"));
                types.Add(new FenrozaType("无线通信产品-不带电", "101"));
                types.Add(new FenrozaType("液体", "102"));
                types.Add(new FenrozaType("充电宝", "103"));
                types.Add(new FenrozaType("指尖陀螺", "104"));
                types.Add(new FenrozaType("成人用品", "105"));
                types.Add(new FenrozaType("无线通信产品-PI966", "1966"));
                types.Add(new FenrozaType("无线通信产品-PI967", "1967"));
                types.Add(new FenrozaType("无线通信产品-PI970", "1970"));
                types.Add(new FenrozaType("锂离子纯电池-可充电-PI965", "965"));
                types.Add(new FenrozaType("锂离子配套电池-可充电-PI966", "966"));
                types.Add(new FenrozaType("锂金属纯电池-不可充电-PI968", "968"));
                types.Add(new FenrozaType("锂金属配套电池-不可充电-PI969", "969"));
                types.Add(new FenrozaType("锂金属内置电池-不可充电-PI970", "970"));
                types.Add(new FenrozaType("锂离子内置电池-可充电-PI967", "967"));
                types.Add(new FenrozaType("无线通信产品-PI965", "1965"));
                types.Add(new FenrozaType("无线通信产品-PI968", "1968"));
                types.Add(new FenrozaType("无线通信产品-PI969", "1969"));
                return new ObservableCollection<FenrozaType>(types);
            }

            /// <summary>
            /// Hidden channel ids as an array. The setter compares array references, so assigning a
            /// new array always notifies, even if it holds the same ids.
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
            /// Fixed at construction. It selects the account list, the login checks, the service
            /// URL from Helper.GetUrl, and which tax elements BuildDataForCreateOrder writes.
            /// </summary>
            public LogisticsCompany Company { get; private set; }

            /// <summary>
            /// Makes ShowChannels the channels whose Id is not in ids. Example: Channels with ids
            /// A, B and C and ids {"B"} give a new collection holding A and C. A null or empty ids
            /// makes ShowChannels the same instance as Channels.
            /// </summary>
            private void SetShowChannel(string[] ids)
            {
                if (ids != null && ids.Length > 0)
                {
                    // Ids are matched with exact, case-sensitive string comparison against each
                    // channel's Id. ToList copies the filtered channels into a new
                    // ObservableCollection.
                    ShowChannels = new ObservableCollection<FenrozaChannel>(Channels.Where(s => !ids.Contains(s.Id)).ToList());
                    return;
                }
                // No filter: ShowChannels is the very collection held by Channels, not a copy.
                ShowChannels = Channels;
            }

            public ObservableCollection<FenrozaChannel> ShowChannels
            {
                get => showChanels;
                set
                {
                    if (showChanels != value)
                    {
                        showChanels = value;
                        OnPropertyChanged("ShowChannels");
                    }
                }
            }
            public List<FenrozaType> PrePaymentOfVats {
                // Lazily fills the VAT prepayment choices once from FenrozaOrder.PrePaymentOfVats,
                // so every row's tariff ComboBox shares the same instances and SelectedItem can
                // match by reference.
                get
                {
                    if (_prePaymentOfVats == null)
                    {
                        _prePaymentOfVats = FenrozaOrder.PrePaymentOfVats;
                    }
                    return _prePaymentOfVats;
                }
            }

            ///<summary>获取不显示的物流方式</summary>
            private void GetShipWayHidden()
            {
                // Any read error is swallowed. The finally block still rebuilds ShowChannels, so
                // the channel list shows up even when the hidden-id file cannot be read.
                try
                {
                    // FilePath is evaluated twice here, and each call creates the settings
                    // directory if it is missing.
                    if (File.Exists(FilePath()))
                    {
                        //不显示的物流方式
                        LogisticsService = File.ReadAllLines(FilePath(), Encoding.UTF8);
                    }
                }
                catch { }
                finally
                {
                    // Uses whatever logisticsService holds by now. With no file on the first load
                    // it is null, so every channel stays visible.
                    SetShowChannel(logisticsService);
                }
            }

            /// <summary>
            /// Returns the fixed hidden-channel file name under LogisticsHelper.SettingPath. The
            /// directory is created on demand so later reads and writes do not fail on a missing
            /// folder.
            /// </summary>
            private string FilePath()
            {
                string directory = LogisticsHelper.SettingPath;
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                return Path.Combine(directory, "YanWenShipWayHidden.txt");
            }

            /// <summary>
            /// Saves one channel id per line, then updates LogisticsService and reapplies the
            /// filter. If the write throws, the in-memory state is left unchanged. An empty list
            /// writes an empty file and shows every channel.
            /// </summary>
            public void SaveShipWayHidden(List<string> listShipWayIds)
            {
                File.WriteAllLines(FilePath(), listShipWayIds.ToArray());
                LogisticsService = listShipWayIds.ToArray();
                SetShowChannel(logisticsService);
            }
            

            /// <summary>
            /// Building the order list and choosing the account happen here, and the channel fetch
            /// is deferred to the window's Loaded event. Company is assigned first because the
            /// account lookup depends on it.
            /// </summary>
            public ViewModel(CreateOrders owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
            {
                Company = company;
                _owner = owner;
                Source = datas;
                ShopType = type;
                // ItemsTypes must be filled before the orders are created, since each order takes
                // ItemsTypes[0] as its default item type.
                ItemsTypes = GetItemsTypes();
                var orders = new List<FenrozaOrder>();
                foreach (var order in datas)
                {
                    // Each FenrozaOrder wraps one LogisticsOrder2, and Orders keeps the same order
                    // as Source. MappingWays later reaches back to the wrapped source through
                    // order.Source.
                    orders.Add(new FenrozaOrder(order) { ItemsType = ItemsTypes[0] });
                }
                Orders = new ObservableCollection<FenrozaOrder>(orders);
                // The account list comes from Helper.GetAccountLDO for this Company.
                Accounts = Helper.GetAccountLDO(Company);
                if (Accounts != null && Accounts.Count != 0)
                {
                    // The first account flagged IsDefault is preferred. CusAndkey_SelectionChanged
                    // keeps that flag on exactly the selected account.
                    Account = Accounts.FirstOrDefault(t => t.IsDefault);
                }
                // When no default was found and IsEmptyAndGreaterThanZero holds for Accounts, the
                // first account is used. Otherwise Account stays null and requests send blank
                // credentials, which WriteElement leaves out.
                if (Account == null && Accounts.IsEmptyAndGreaterThanZero())
                {
                    Account = Accounts.FirstOrDefault();
                }
                _owner.Loaded += owner_Loaded;
            }

            void owner_Loaded(object sender, RoutedEventArgs e)
            {
                // Runs getLogisticsWays through ThreadProxy and hands the outcome, result or
                // error, to getLogisticsWayCallback.
                ThreadProxy.Execute(getLogisticsWays, getLogisticsWayCallback);
            }

            /// <summary>
            /// Handles the channel fetch result. Errors are either retried or shown. Channels and
            /// the visible and mapped channels change only when a non-null array arrives.
            /// </summary>
            void getLogisticsWayCallback(ThreadProxyCallbackResult callbackResult)
            {
                if (callbackResult.HasError)
                {
                    // A WebException whose message contains "500" clears the stored login for this
                    // Company and runs the same fetch again with this same callback.
                    if (callbackResult.Error is System.Net.WebException && callbackResult.Error.Message.IndexOf("500") != -1)
                    {
                        Helper.ClearLogin(Company);
                        ThreadProxy.Execute(getLogisticsWays, getLogisticsWayCallback);
                        return;
                    }
                    //如果连接报错，则提示并返回
                    MessageBoxHelper.ShowDialogMessage(callbackResult.Error.Message, null);
                    return;
                }
                // The result is null when Helper.VerifyLogin failed inside getLogisticsWays. In
                // that case Channels is left as it was.
                var channels = (FenrozaChannel[])callbackResult.Result;
                if (channels != null)
                {
                    // The order matters: Channels must exist before GetShipWayHidden builds
                    // ShowChannels from it, and MappingWays reads ShowChannels.
                    Channels = new ObservableCollection<FenrozaChannel>(channels);
                    GetShipWayHidden();
                    MappingWays();
                }
            }

            /// <summary>
            /// Posts a getChannel request with the account credentials and returns one
            /// FenrozaChannel per channelid found in the XML reply. It returns null when the login
            /// check fails and an empty array for a blank reply.
            /// </summary>
            private FenrozaChannel[] getLogisticsWays()
            {
                // The waiting state is set inside the fetch itself. The finally block below clears
                // it whether the fetch returns or throws.
                IsWaiting = true;
                WaitMessage = Lang.LoadingShippingWays;
                try
                {
                    // Helper.VerifyLogin decides whether the request is sent at all. When it
                    // returns false the method falls through and returns null.
                    if (Helper.VerifyLogin(this, Company))
                    {
                        using (var webclient = new System.Net.WebClient())
                        {
                            string result = null;
                            var sb = new StringBuilder();
                            using (var writer = XmlWriter.Create(sb))
                            {
                                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                                // With no account, both values are empty strings. WriteElement
                                // skips blank values, so the root element ends up with no
                                // children.
                                if (Account != null)
                                {
                                    writer.WriteStartElement("CreateAndPreAlertOrderService");
                                    WriteElement(writer, "authtoken", Account.AccountPassword);
                                    WriteElement(writer, "clientid", Account.AccountId);
                                    writer.WriteEndElement();
                                }
                                else
                                {
                                    writer.WriteStartElement("CreateAndPreAlertOrderService");
                                    WriteElement(writer, "authtoken", "");
                                    WriteElement(writer, "clientid", "");
                                    writer.WriteEndElement();
                                }
                            }
                            // The request body is form-encoded, not raw XML, so the content type
                            // says form data.
                            webclient.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                            // The XML is posted URL-encoded as the form field "xml". The URL
                            // returned by Helper.GetUrl is expected to end where "action=" can
                            // follow directly.
                            result =Encoding.UTF8.GetString(webclient.UploadData(string.Format("{0}action=getChannel", Helper.GetUrl(Company)), "POST", Encoding.UTF8.GetBytes(string.Format("xml={0}", System.Web.HttpUtility.UrlEncode(sb.ToString())))));
                            var channels = new List<FenrozaChannel>();
                            // A blank or whitespace reply gives an empty channel array, not an
                            // error.
                            if (!string.IsNullOrWhiteSpace(result))
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.LoadXml(result);
                                // GetElementsByTagName finds Channel elements at any depth in the
                                // reply.
                                var nodes = doc.GetElementsByTagName("Channel");
                                if (nodes != null && nodes.Count > 0)
                                {
                                    foreach (XmlNode node in nodes)
                                    {
                                        //设置基本信息
                                        XmlNodeList lstid = node.SelectNodes("channelid");
                                        XmlNodeList lstname = node.SelectNodes("channelname");
                                        // The i-th channelid is paired with the i-th channelname
                                        // inside the same Channel node, so one Channel node can
                                        // produce several channels.
                                        for (int i = 0; i < lstid.Count; i++)
                                        {
                                            FenrozaChannel channel = new FenrozaChannel();
                                            channel.Id = lstid[i].InnerText;
                                            channel.Name = lstname[i].InnerText;
                                            channels.Add(channel);
                                        }
                                    }
                                }
                                else
                                {
                                    // A reply with no Channel elements is treated as a failure,
                                    // and its Ack text becomes the message. The catch below
                                    // rethrows it.
                                    throw new Exception(doc.GetElementInnerText("Ack"));
                                }
                            }
                            return channels.ToArray();
                        }
                    }
                    return null;
                }
                catch (Exception e)
                {
                    // Any failure, including web and XML parse errors, is rethrown as a plain
                    // Exception that carries only the original message.
                    throw new Exception(e.Message);
                }
                finally
                {
                    // The finally block resets the waiting flag and message even when the request
                    // throws.
                    IsWaiting = false;
                    WaitMessage = string.Empty;
                }
            }

            #region INotifyPropertyChanged Members

            /// <summary>
            /// The explicit add and remove accessors keep subscribers in this field, and
            /// NonSerialized keeps them out of any serialized form.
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
            /// <summary>
            /// Raises PropertyChanged with the given property name, provided at least one handler
            /// is attached.
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion

            #region 属性
            /// <summary>
            /// The shop type of the incoming orders. MappingWays passes it to
            /// LogisticsHelper.Mapping.
            /// </summary>
            public ShopType ShopType { get; private set; }
            /// <summary>
            /// The original orders. MappingWays reads their old shipping ways, and a successful
            /// submit writes NewLogistics onto the matching source order.
            /// </summary>
            public ReadOnlyCollection<LogisticsOrder2> Source { get; private set; }
            /// <summary>
            /// The editable orders shown in the grid. Window handlers remove rows from this
            /// collection, and it is never replaced.
            /// </summary>
            public ObservableCollection<FenrozaOrder> Orders { get; private set; }
            /// <summary>
            /// The full channel list from the last successful fetch. It is null until then, and
            /// MappingWays_Click checks for that.
            /// </summary>
            public ObservableCollection<FenrozaChannel> Channels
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
            private ObservableCollection<FenrozaChannel> _channels;

            #endregion


            #region 等待状态
            /// <summary>
            /// Set while the channel fetch or a submission runs. Both single and batch Submit turn
            /// it on before work starts and off after it ends.
            /// </summary>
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
            /// <summary>
            /// Holds a loading text only during the channel fetch. Submission leaves it empty.
            /// </summary>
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
            private bool _isWaiting;
            private string _waitMessage;

            #endregion

            #region 提交方法

            /// <summary>
            /// Serializes one order into the CreateAndPreAlertOrderService XML expected by
            /// addYBCorder: credentials, one request with receiver and sender fields, a tax section
            /// chosen by Company, and one DeclareInvoice per product. Blank values are left out
            /// entirely.
            /// </summary>
            private string BuildDataForCreateOrder(FenrozaOrder order)
            {
                var sb = new StringBuilder();
                using (var writer = XmlWriter.Create(sb))
                {
                    writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                    // Unlike the channel request, the root element is opened before the account
                    // check, so it is present either way.
                    writer.WriteStartElement("CreateAndPreAlertOrderService");
                    if (Account != null)
                    {
                        // Credentials are trimmed before sending, so stray spaces in the saved
                        // account do not reach the service.
                        WriteElement(writer, "authtoken", Account.AccountPassword.Trim());
                        WriteElement(writer, "clientid", Account.AccountId.Trim());
                    }
                    else
                    {
                        WriteElement(writer, "authtoken", "");
                        WriteElement(writer, "clientid", "");
                    }
                    
                    // Only one CreateAndPreAlertOrderRequest goes into the array, since each order
                    // is posted in its own call.
                    writer.WriteStartElement("CreateAndPreAlertOrderRequestArray");
                    {
                        writer.WriteStartElement("CreateAndPreAlertOrderRequest");
                        //单号
                        WriteElement(writer, "billid", order.TrackNumber);
                        //交易号
                        WriteElement(writer, "refernumb", order.Number);
                        // order.Channel must be set by now. It comes from MappingWays,
                        // Otypes_Click or the row's own selection.
                        WriteElement(writer, "channelid", order.Channel.Id);
                        WriteElement(writer, "recname", order.Receiver.Name);
                        WriteElement(writer, "recaddr", order.Receiver.Street);
                        WriteElement(writer, "recaddr1", order.Receiver.Street1);
                        WriteElement(writer, "recaddr2", order.Receiver.Street2);
                        WriteElement(writer, "rectel", order.Receiver.Phone);
                        WriteElement(writer, "recmobile", order.Receiver.Mobile);
                        //收货公司
                        WriteElement(writer, "reccorp", order.Receiver.CompanyName);
                        WriteElement(writer, "recprovince", order.Receiver.State);
                        WriteElement(writer, "reccity", order.Receiver.City);
                        WriteElement(writer, "recpost", order.Receiver.Postcode);
                        WriteElement(writer, "recemail", order.Receiver.Email);
                        WriteElement(writer, "country", order.Receiver.Country?.Code);
                        // Falls back to the sender's name only when the company is null.
                        // RefreAddress never copies a company, so after it runs sendercorp carries
                        // ShippertName. An empty-string company would make WriteElement drop the
                        // element instead.
                        WriteElement(writer, "sendercorp", address?.ShippertCompany == null ? address?.ShippertName: address?.ShippertCompany);
                        WriteElement(writer, "sendername", address?.ShippertName);
                        WriteElement(writer, "senderaddr", address?.ShippertAddress);
                        WriteElement(writer, "senderpost", address?.ShippertPostCode);
                        WriteElement(writer, "sendercity", address?.ShippertCity);
                        WriteElement(writer, "senderprovince", address?.ShippertProvince);
                        WriteElement(writer, "sendercountry", address?.ShippertCountryCode);
                        WriteElement(writer, "senderemail", address?.ShippertEmail);
                        WriteElement(writer, "sendertel", address?.ShippertTelephone);
                        // A missing weight is sent as "0.01". Otherwise the weight is written with
                        // at most three decimals: 1.23456 becomes "1.235" and 2.0 becomes "2".
                        WriteElement(writer, "weight", order.Weight == null? "0.01": order.Weight.Value.ToString("0.###"));
                        WriteElement(writer, "taxnumber", order.Receiver.Taxnumber);
                        // WainJerSpring gets the item-type code as ptypeid, the VAT number as ioss
                        // and the receiver email as buyeremail. Every other company gets vatnumber
                        // and the prepayment value as TariffType.
                        if (Company == LogisticsCompany.WainJerSpring)
                        {
                            WriteElement(writer, "ptypeid", order.ItemsType?.Value);
                            WriteElement(writer, "ioss", order.Receiver.Vatnumber);
                            WriteElement(writer, "buyeremail", order.Receiver.Email);
                        }
                        else
                        {
                            WriteElement(writer, "vatnumber", order.Receiver.Vatnumber);
                            WriteElement(writer, "TariffType", order.Receiver.PrePaymentOfVat.Value);
                        }
                        // Holds one DeclareInvoice per product in order.ContainProduct.
                        writer.WriteStartElement("DeclareInvoiceArray");
                        foreach (var detail in order.ContainProduct)
                        {
                            writer.WriteStartElement("DeclareInvoice");
                            WriteElement(writer, "itemcont", detail.NameCn);
                            WriteElement(writer, "itemcustoms", detail.NameEn);
                            WriteElement(writer, "itemphnote", detail.PeihuoInfo);
                            // itemvalue is the line total, per-unit declared value times count:
                            // 2.5 × 4 gives "10". A null DeclaredValue makes the product null,
                            // whose ToString is empty, so the element is skipped.
                            WriteElement(writer, "itemvalue", ((detail.DeclaredValue * detail.Count)).ToString());
                            //数量
                            WriteElement(writer, "itemnum", detail.Count.ToString());
                            WriteElement(writer, "itemprodno", detail.HsCode);
                            WriteElement(writer, "itemphnote", detail.Remark);
                            // The unit price is written with at most three decimals in the same
                            // way as the weight.
                            WriteElement(writer, "itemsbprice", detail.UnitPrice.ToString("0.###"));
                            WriteElement(writer, "itemweight1", detail.Weight.ToString());
                            // Image URLs are sent only while Helper.IsUpload is true. Otherwise
                            // the empty string makes WriteElement skip the element.
                            WriteElement(writer, "itemimgurl", Helper.IsUpload ? detail.ImageUrl : string.Empty);
                            WriteElement(writer, "itemsku", detail.Sku);
                            // Every item of the order carries the order's CcyCode, so all products
                            // of one order share one currency.
                            WriteElement(writer, "itemunit", order.CcyCode.ToString());
                            // This closes DeclareInvoice. The calls below close
                            // DeclareInvoiceArray, the request, the request array and the root, in
                            // that order.
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    // Flushing before Close makes sure the StringBuilder holds the complete
                    // document when it is read after the using block.
                    writer.Flush();
                    writer.Close();
                }
                return sb.ToString();
            }
            /// <summary>
            /// Writes the element only when the value has visible text. Null, "" and whitespace
            /// produce no element, while "0" is written.
            /// </summary>
            private void WriteElement(XmlWriter writer, string name, string value)
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    writer.WriteElementString(name, value);
                }
            }
            /// <summary>
            /// Wraps one submission in the waiting flag. submit catches its own exceptions, so the
            /// flag is reset on every path.
            /// </summary>
            public bool Submit(FenrozaOrder order)
            {
                IsWaiting = true;
                var result = submit(order);
                IsWaiting = false;
                return result;
            }

            /// <summary>
            /// Posts one order and returns true only when the service acknowledges success. Every
            /// other outcome stores text in order.ErrorMessage and returns false.
            /// </summary>
            private bool submit(FenrozaOrder order)
            {
                // Orders already submitted are skipped and count as not submitted. This keeps a
                // second click from creating the shipment twice.
                if (!order.IsSubmitted)
                {
                    // The order's own validation text, taken from order.Error. A non-blank value
                    // stops the request and becomes the error message.
                    var error = order.Error;
                    if (string.IsNullOrWhiteSpace(error))
                    {
                        try
                        {
                            using (var webclient = new System.Net.WebClient())
                            {
                                string result = null;
                                string data = BuildDataForCreateOrder(order);
                                webclient.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                                // The payload is URL-encoded, so characters such as & and + in
                                // names or addresses arrive intact.
                                result =Encoding.UTF8.GetString(webclient.UploadData(string.Format("{0}action=addYBCorder", Helper.GetUrl(Company)), "POST", Encoding.UTF8.GetBytes(string.Format("xml={0}", System.Web.HttpUtility.UrlEncode(data)))));
                                // "<br>" tags are removed before parsing so XmlDocument.LoadXml
                                // does not reject them.
                                result = result.Replace("<br>", "");
                                if (!string.IsNullOrWhiteSpace(result))
                                {
                                    XmlDocument doc = new XmlDocument();
                                    doc.LoadXml(result);
                                    // Success is decided by whether the Ack text contains "成功".
                                    // Any other Ack is handled as a failure.
                                    if (doc.GetElementInnerText("Ack").Contains("成功"))
                                    {
                                        var trackNumber = doc.GetElementInnerText("billid");
                                        var reference = doc.GetElementInnerText("corpbillid");
                                        // The stored total adds the per-unit declared values
                                        // multiplied by count, matching the itemvalue totals that
                                        // were sent. Null values make the sum null.
                                        double? sum = 0;
                                        foreach (var product in order.ContainProduct)
                                        {
                                            sum += product.DeclaredValue * product.Count;
                                        }
                                        // The tracking number, channel name, declared total and
                                        // service reference are stored on the source order.
                                        // IsSubmitted then marks the row so it is skipped later
                                        // and can be removed.
                                        order.Source.NewLogistics = new LogisticsResult2(trackNumber, order.Channel.Name, sum, 0, reference, null, null, null);
                                        order.IsSubmitted = true;
                                        order.ErrorMessage = string.Empty;
                                        return true;
                                    }
                                    else
                                    {
                                        // Builds "Ack Error", or "Ack Error(DefineMessage)" when
                                        // DefineMessage is present. For example, Ack "A", Error
                                        // "E" and DefineMessage "D" give "A E(D)".
                                        order.ErrorMessage = doc.GetElementInnerText("Ack");
                                        var msg = doc.GetElementInnerText("DefineMessage");
                                        if (string.IsNullOrWhiteSpace(msg))
                                        {
                                            order.ErrorMessage += string.Format(" {0}", doc.GetElementInnerText("Error"));
                                        }
                                        else
                                        {
                                            order.ErrorMessage += string.Format(" {0}({1})", doc.GetElementInnerText("Error"), msg);
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty reply after the "<br>" removal is turned into an
                                    // error, which the catch below stores on the order.
                                    throw new Exception("提交订单出现未知错误！");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Network, XML and build errors all end up as the order's message, so
                            // one failing order does not stop a batch.
                            order.ErrorMessage = e.Message;
                        }

                    }
                    else
                    {
                        // The validation text is shown without any request being sent.
                        order.ErrorMessage = error;
                    }
                }
                return false;
            }
            /// <summary>
            /// Submits each order in turn and returns true when at least one succeeded. The waiting
            /// flag spans the whole batch, and failures do not stop the loop.
            /// </summary>
            internal bool Submit(FenrozaOrder[] orders)
            {
                var isAnySubmit = false;
                IsWaiting = true;
                foreach (var order in orders)
                {
                    if (submit(order))
                    {
                        isAnySubmit = true;
                    }
                }
                IsWaiting = false;
                return isAnySubmit;
            }
            #endregion

            /// <summary>
            /// Asks LogisticsHelper.Mapping to map each distinct old shipping way to the name of a
            /// visible channel. Each order then gets the first ShowChannels entry with the mapped
            /// name. ShowChannels must already be built.
            /// </summary>
            internal void MappingWays()
            {
                try
                {
                    // Passes the shop type, company, distinct old shipping-way names and visible
                    // channel names. With repeated old ways such as {"X", "X", "Y"}, only "X" and
                    // "Y" are sent.
                    var map = new LogisticsHelper().Mapping(ShopType, Company, Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), ShowChannels.Select(c => c.Name).ToArray(), true);
                    if (map != null)
                    {
                        foreach (var order in Orders)
                        {
                            // A missing map key or a name absent from ShowChannels throws here.
                            // The catch below rethrows it as a plain Exception with the same
                            // message.
                            order.Channel = ShowChannels.First(p => p.Name == map[order.Source.OldLogistics.ShippingWay]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }

            /// <summary>
            /// 寄件人信息
            /// </summary>
            public SenderAddress address { get; private set; }

            /// <summary>
            /// Replaces address with a new SenderAddress, so address is never null afterwards. The
            /// fields are copied from LogisticsClientHelper's default sender when one exists, and
            /// ShippertCompany and ShippertHouseNo stay unset. With no default sender, every field
            /// is null.
            /// </summary>
            public void RefreAddress()
            {
                var address = LogisticsClientHelper.GetDefaultAddresser();
                this.address = new SenderAddress();
                if (address != null)
                {
                    this.address.ShippertAddress = address.Street;
                    this.address.ShippertCity = address.City;
                    this.address.ShippertName = address.Name;
                    this.address.ShippertTelephone = address.Tel;
                    this.address.ShippertMobile = address.Mobile;
                    this.address.ShippertPostCode = address.Zip;
                    this.address.ShippertProvince = address.Province;
                    this.address.ShippertCountryCode = address.Country;
                    this.address.ShippertEmail = address.Email;
                }
            }

            /// <summary>
            /// 寄件人信息
            /// </summary>
            public class SenderAddress : INotifyPropertyChanged, IDataErrorInfo
            {
                /// <summary>
                /// As in the view model, subscribers live in a NonSerialized field behind explicit
                /// add and remove accessors.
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
                    {
                        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                    }
                }

                /// <summary>寄件人名称</summary>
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

                /// <summary>寄件人公司</summary>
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

                /// <summary>门牌号</summary>
                public string ShippertHouseNo
                {
                    // No validation rule checks ShippertHouseNo and Error leaves it out, so it
                    // never blocks submission.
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

                /// <summary>街道</summary>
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

                /// <summary>市(区)</summary>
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

                /// <summary>省(区)</summary>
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
 
                /// <summary>邮编</summary>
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

                /// <summary>所在国代码</summary>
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

                /// <summary>电话</summary>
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

                /// <summary>手机</summary>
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

                /// <summary>邮箱</summary>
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

                /// <summary>
                /// Shared backing fields for the notifying properties above. Each setter raises
                /// PropertyChanged only when the value actually changes.
                /// </summary>
                private string _shipperName, _shipperCompany, _shipperHouseNo, _shipperAddress, _shipperCity,
                    _shipperProvince, _shipperPostCode, _shipperCountryCode, _shipperTelephone, _shipperMobile, _shipperEmail;

                /// <summary>地址验证错误</summary>
                public string Error
                {
                    // Collects the indexer's messages for the eight validated fields, leaving out
                    // company, house number and email. Blank messages are dropped and the rest are
                    // joined with newlines. GetAddress treats a blank result as a valid address.
                    get
                    {
                        var errs = new List<string>();
                        errs.Add(this["ShippertName"]);
                        errs.Add(this["ShippertProvince"]);
                        errs.Add(this["ShippertCity"]);
                        errs.Add(this["ShippertAddress"]);
                        errs.Add(this["ShippertTelephone"]);
                        errs.Add(this["ShippertMobile"]);
                        errs.Add(this["ShippertPostCode"]);
                        errs.Add(this["ShippertCountryCode"]);
                        return string.Join(Environment.NewLine, errs.Where(e => !string.IsNullOrWhiteSpace(e)));
                    }
                }
                #region IDataErrorInfo 成员

                /// <summary>
                /// IDataErrorInfo rule per property name. City, post code and country code are
                /// required. The other fields are optional but have length limits. Any property
                /// without a rule returns an empty string.
                /// </summary>
                public string this[string columnName]
                {
                    get
                    {
                        switch (columnName)
                        {
                            case "ShippertName":
                                // The name may be empty. When it has text, it may be at most 32
                                // characters, so 33 characters fail.
                                if (!string.IsNullOrWhiteSpace(this.ShippertName) && this.ShippertName.Length > 32)
                                {
                                    return "寄件人名称不能超过32个字符";
                                }
                                break;
                            case "ShippertProvince":
                                if (!string.IsNullOrWhiteSpace(this.ShippertProvince) && this.ShippertProvince.Length > 64)
                                {
                                    return "寄件人省份不能超过64个字符";
                                }
                                break;
                            case "ShippertCity":
                                // City must have text and at most 64 characters. A null city from
                                // a missing default sender fails here.
                                if (string.IsNullOrWhiteSpace(this.ShippertCity))
                                {
                                    return "城市不能为空";
                                }
                                else if (this.ShippertCity.Length > 64)
                                {
                                    return "寄件人城市不能超过64个字符";
                                }
                                break;
                            case "ShippertAddress":
                                if (!string.IsNullOrWhiteSpace(this.ShippertAddress) && this.ShippertAddress.Length > 512)
                                {
                                    return "寄件人街道地址不能超过512个字符";
                                }
                                break;
                            case "ShippertTelephone":
                                if (!string.IsNullOrWhiteSpace(this.ShippertTelephone) && this.ShippertTelephone.Length > 64)
                                {
                                    return "寄件人电话不能超过64个字符";
                                }
                                break;
                            case "ShippertMobile":
                                if (!string.IsNullOrWhiteSpace(this.ShippertMobile) && this.ShippertMobile.Length > 64)
                                {
                                    return "寄件人手机不能超过64个字符";
                                }
                                break;
                            case "ShippertPostCode":
                                // The post code must have text and at most 32 characters.
                                if (string.IsNullOrWhiteSpace(this.ShippertPostCode))
                                {
                                    return "寄件人邮编不能为空";
                                }
                                if (this.ShippertPostCode.Length > 32)
                                {
                                    return "寄件人邮编不能超过32个字符";
                                }
                                break;
                            case "ShippertCountryCode":
                                // The country code must have text and at most two characters: "CN"
                                // passes and "CHN" fails.
                                if (string.IsNullOrWhiteSpace(this.ShippertCountryCode))
                                {
                                    return "国家编码不能为空";
                                }
                                if (this.ShippertCountryCode.Length > 2)
                                {
                                    return "国家编码不能超过2个字符";
                                }
                                break;
                        }
                        // Reached when the property has no rule or passes its checks. An empty
                        // string means no error.
                        return string.Empty;
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// The single view model, created in the constructor and also set as DataContext.
        /// </summary>
        private readonly ViewModel _viewModel;
        /// <summary>下单公司</summary>
        private LogisticsCompany Company;

        /// <summary>
        /// The title is set before InitializeComponent. The IsUpload checkbox is restored from the
        /// saved setting before the view model exists. DataContext is assigned last, so bindings
        /// see a fully built view model.
        /// </summary>
        public CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            Title = string.Format("提交到{0}", company.GetDisplayName());
            InitializeComponent();
            Company = company;
            if (File.Exists(Helper.path))
            {
                // bool.Parse accepts only "True" or "False" in any letter case. Any other saved
                // text throws a FormatException out of the constructor.
                IsUpload.IsChecked = bool.Parse(Helper.GetReadLine());
            }
            // Passing this lets the view model subscribe to Loaded, which starts the channel
            // fetch.
            DataContext = _viewModel = new ViewModel(this, datas, type, company);
        }

        /// <summary>
        /// Shows the dialog modally and returns true only when it closed with DialogResult true,
        /// which happens once every order has been removed after submission. A window closed any
        /// other way yields false.
        /// </summary>
        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            if (Application.Current.IsUIThread())
            {
                return (bool)new CreateOrders(datas, type, company).ShowDialog();
            }
            // Calls from another thread are marshalled to the dispatcher, which runs this same
            // method on the UI thread and returns its result.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, ShopType, LogisticsCompany, bool>(ShowDialog), datas, type, company);
        }

        //立即提交、重置、移除
        #region 订单列表
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            // Short-circuit order: the login check comes first, then sender address validation,
            // which may open the address editor, and only then the confirmation prompt.
            if (Helper.VerifyLogin(_viewModel, Company) && GetAddress() && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                // Each row's submit button carries its FenrozaOrder in Tag.
                var order = (FenrozaOrder)((Button)sender).Tag;
                // The single-order Submit runs through ThreadProxy, and SubmitCallback receives
                // its bool result.
                ThreadProxy.Execute(_viewModel.Submit, order, SubmitCallback);
            }
        }
        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            // Reset runs on the row's order only after confirmation.
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                ((FenrozaOrder)((Button)sender).Tag).Reset();
            }
        }
        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var order = (FenrozaOrder)((Button)sender).Tag;
                // The row is removed only from Orders. Source is left unchanged.
                _viewModel.Orders.Remove(order);
            }
        }
        #endregion

        /// <summary>点击查询运费</summary>
        private void QueryFreight_Click(object sender, RoutedEventArgs e)
        {
            // The freight query gets the full Channels list, hidden channels included.
            QueryFreight.ShowDialogView(this, _viewModel.Channels,_viewModel.Company);
        }

        /// <summary>重新智能匹配物流方式</summary>
        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            // Channels is null until a fetch succeeds, so remapping asks the user to reopen the
            // window.
            if (_viewModel.Channels != null)
            {
                _viewModel.MappingWays();
            }
            else
            {
                MessageBoxHelper.ShowDialogMessage("当前没有获取到物流渠道，请重新进入界面获取");
            }
        }
        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                // Every order is reset first, then channels are assigned again by mapping.
                foreach (var order in _viewModel.Orders)
                {
                    order.Reset();
                }
                _viewModel.MappingWays();
            }
        }
        private void RemoveSubmited_Click(object sender, RoutedEventArgs e)
        {
            removeSubmited();
        }
        private void RemoveInputted_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveInputted))
            {
                // Orders with any non-blank TrackNumber are removed. The query is copied to an
                // array first because removing from Orders while enumerating it would throw.
                var removings = _viewModel.Orders.Where(o => !string.IsNullOrWhiteSpace(o.TrackNumber)).ToArray();
                foreach (var order in removings)
                {
                    _viewModel.Orders.Remove(order);
                }
            }
        }
        /// <summary>移除所有已提交订单</summary>
        private void removeSubmited()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                // Takes a snapshot of the submitted orders before removing them, for the same
                // enumeration reason.
                var removings = _viewModel.Orders.Where(o => o.IsSubmitted).ToArray();
                foreach (var order in removings)
                {
                    _viewModel.Orders.Remove(order);
                }
                if (_viewModel.Orders.Count == 0)
                {
                    // With no orders left, setting DialogResult closes the window with true.
                    // OnClosing then skips its close prompt because DialogResult is no longer
                    // null.
                    DialogResult = true;
                }
            }
        }

        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.VerifyLogin(_viewModel, Company) && GetAddress() && MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                // Orders is copied to an array so that rows removed during the batch do not affect
                // the loop.
                ThreadProxy.Execute(_viewModel.Submit, _viewModel.Orders.ToArray(), SubmitCallback);
            }
        }

        private void SubmitCallback(ThreadProxyCallbackResult result)
        {
            // The callback does nothing when the window is no longer open. When at least one order
            // succeeded, it offers to remove the submitted rows.
            if (IsOpen())
            {
                if ((bool)result.Result)
                {
                    removeSubmited();
                }
            }
        }

        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            // Closing goes through OnClosing, which asks for confirmation while DialogResult is
            // still null.
            Close();
        }

        /// <summary>点击编辑物流账号</summary>
        private void EditHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The account is taken from the hyperlink's CommandParameter and opened in LoginWindow
            // for editing.
            var account = (LogisticsAccount)((Hyperlink)e.Source).CommandParameter;
            LoginWindow.Login(_viewModel, Company,account);
        }

        /// <summary>换用物流账号登录</summary>
        private void CusAndkey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marks only the selected account as default, matching by SeqId, and saves all
            // accounts. The next dialog then preselects it in the constructor.
            if (_viewModel.Account != null)
            {
                foreach (LogisticsAccount l in _viewModel.Accounts)
                {
                    if (_viewModel.Account.SeqId == l.SeqId)
                    {
                        l.IsDefault = true;
                    }
                    else
                    {
                        l.IsDefault = false;
                    }
                }
                Helper.SaveLogistiAccountsClient(_viewModel.Accounts.ToArray());
            }
        }

        /// <summary>物流账号删除</summary>
        private void DeleteHyperlink_Click(object sender, RoutedEventArgs e)
        {
            var account = (LogisticsAccount)((Hyperlink)e.Source).CommandParameter;
            // The last remaining account cannot be deleted.
            if (_viewModel.Accounts.Count() == 1)
            {
                MessageBoxHelper.ShowMessage("最少为一个账号");
                return;
            }
            else
            {
                // The account leaves the bound list only when Helper.DeleteAccountClient reports
                // success.
                var isSuccess = Helper.DeleteAccountClient(account.SeqId);
                if (isSuccess)
                {
                    _viewModel.Accounts.Remove(account);
                    MessageBoxHelper.ShowMessage("删除成功");
                }
            }
        }


        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // The base handler runs first. The prompt appears only when no DialogResult has been
            // set, and declining it cancels the close.
            if (DialogResult == null && !MessageBoxHelper.Confirm(Confirms.CloseWindow))
            {
                e.Cancel = true;
            }
        }

        /// <summary>点击渠道列表中的物流方式</summary>
        private void Otypes_Click(object sender, RoutedEventArgs e)
        {
            var item = (MenuItem)sender;
            var token = item.Tag.ToString();
            foreach (var order in _viewModel.Orders)
            {
                // The menu item's Tag holds a channel id, and it is applied to every order. An id
                // not present in ShowChannels sets each order's channel to null.
                order.Channel = _viewModel.ShowChannels.FirstOrDefault(s => s.Id == token);
            }
        }

        /// <summary>点击物品类型列表中的物物品类型</summary>
        private void ItemsType_Click(object sender, RoutedEventArgs e)
        {
            var item = (MenuItem)sender;
            var token = item.Tag.ToString();
            foreach (var order in _viewModel.Orders)
            {
                // The Tag holds an item-type code, which is matched against Value in ItemsTypes
                // and applied to every order.
                order.ItemsType = _viewModel.ItemsTypes.FirstOrDefault(s => s.Value == token);
            }
        }

        /// <summary>设置数量</summary>
        private void SetQuantity_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens with 1 prefilled. On confirmation, every product of every order
            // gets that count.
            int value = 1;
            if (InputDialog.ShowInputDialog(Properties.Resources.InputQuantity, ref value))
            {
                foreach (var order in _viewModel.Orders)
                {
                    foreach (var pro in order.ContainProduct)
                    {
                        pro.Count = value;
                    }
                }
            }
        }

        /// <summary>批量设置中文名称</summary>
        private void SetDeclareNameCn_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag chooses the mode: "Replace" sets one typed name on every
            // product, and any other tag runs find-and-replace over each existing name.
            var tag = (e.OriginalSource as MenuItem).Tag;
            if (tag.ToString() == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.InputDeclareNameCn, ref value))
                {
                    foreach (var order in _viewModel.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.NameCn = value;
                        }
                    }
                }
            }
            else
            {
                // FindAndReplace is modal and owned by this window. Its Executed transforms each
                // product name only after the user confirms.
                FindAndReplace findAndReplace = new FindAndReplace();
                findAndReplace.Owner = this;
                if (findAndReplace.ShowDialog() == true)
                {
                    foreach (var order in _viewModel.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.NameCn = findAndReplace.Executed(product.NameCn);
                        }
                    }
                }
                findAndReplace = null;
            }
        }

        /// <summary>批量设置英文名称</summary>
        private void SetDeclareNameEn_Click(object sender, RoutedEventArgs e)
        {
            // Same two modes as the Chinese-name handler, applied to NameEn.
            var tag = (e.OriginalSource as MenuItem).Tag;
            if (tag.ToString() == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.InputDeclareNameCn, ref value))
                {
                    foreach (var order in _viewModel.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.NameEn = value;
                        }
                    }
                }
            }
            else
            {
                FindAndReplace findAndReplace = new FindAndReplace();
                findAndReplace.Owner = this;
                if (findAndReplace.ShowDialog() == true)
                {
                    foreach (var order in _viewModel.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.NameEn = findAndReplace.Executed(product.NameEn);
                        }
                    }
                }
                findAndReplace = null;
            }
        }

        /// <summary>批量清空Emai</summary>
        private void ClearEmail_Click(object sender, RoutedEventArgs e)
        {
            foreach (var order in _viewModel.Orders)
            {
                // An empty email makes WriteElement leave out recemail, and buyeremail for
                // WainJerSpring, from the next request.
                order.Receiver.Email = "";
            }
        }

        /// <summary>批量设置申报价值</summary>
        private void SetDeclareValue_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens with 20 prefilled as the declared value for every product.
            double value = 20;
            if (InputDialog.ShowInputDialog(Properties.Resources.InputDeclaredValue, ref value))
            {
                foreach (var order in _viewModel.Orders)
                {
                    foreach (var pro in order.ContainProduct)
                    {
                        pro.DeclaredValue = value;
                    }
                }
            }
        }

        /// <summary>批量设置Hscode</summary>
        private void SetHsCode_Click(object sender, RoutedEventArgs e)
        {
            // An empty HS code means itemprodno is left out of later requests.
            string value = string.Empty;
            if (InputDialog.ShowInputDialog(Properties.Resources.InputHsCode, ref value))
            {
                foreach (var order in _viewModel.Orders)
                {
                    foreach (var pro in order.ContainProduct)
                    {
                        pro.HsCode = value;
                    }
                }
            }
        }

        /// <summary>批量设置申报币种</summary>
        private void SetDeclaredCurrency_Click(object sender, RoutedEventArgs e)
        {
            // The currency code comes from the clicked menu item's DataContext. The confirmation
            // prompt guards the bulk change.
            var  token= (e.OriginalSource as MenuItem).DataContext as string;
            if (MessageBoxHelper.Confirm(Properties.Resources.InputDeclaredCurrency))
            {
                foreach (var order in _viewModel.Orders)
                {
                    foreach (var pro in order.ContainProduct)
                    {
                        pro.Unit = token;
                    }
                }
            }
        }

        /// <summary>切换账号</summary>
        private void ChangeAccount_Click(object sender, RoutedEventArgs e)
        {
            // Passing null as the account opens LoginWindow without a preset account.
            LoginWindow.Login(_viewModel,Company,null);
        }

        /// <summary>保存是否上传图片</summary>
        private void IsUpload_Click(object sender, RoutedEventArgs e)
        {
            // Saves the checkbox state as text. Nullable bool gives "True", "False", or an empty
            // string when it is null.
            Helper.Writes(IsUpload.IsChecked.ToString());
        }

        /// <summary>
        /// Clears the picking info and SKU of every product in every order.
        /// </summary>
        private void Empty_Click(object sender, RoutedEventArgs e)
        {
            foreach (var order in _viewModel.Orders)
            {
                foreach (var pro in order.ContainProduct)
                {
                    pro.PeihuoInfo = string.Empty;
                    pro.Sku = string.Empty;
                }
            }
        }

        /// <summary>批量设置配货信息</summary>
        private void DeclarePeihuo_Click(object sender, RoutedEventArgs e)
        {
            // Tag chooses the mode: "Replace" types one value, "Sku" copies each product's SKU,
            // "Property" copies its SKU properties, and anything else runs find-and-replace.
            var item = (MenuItem)e.OriginalSource;
            var tag = item.Tag;
            if (tag.ToString() == "Replace")
            {
                string value = string.Empty;
                if (InputDialog.ShowInputDialog("统一设置配货信息：", ref value))
                {
                    foreach (var order in _viewModel.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.PeihuoInfo = value;
                        }
                    }
                }
            }
            else if (tag.ToString() == "Sku")
            {
                // Each product's picking info becomes its own SKU, so the values differ per
                // product.
                foreach (var order in _viewModel.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.PeihuoInfo = product.Sku;
                    }
                }
            }
            else if (tag.ToString() == "Property")
            {
                foreach (var order in _viewModel.Orders)
                {
                    foreach (var product in order.ContainProduct)
                    {
                        product.PeihuoInfo = product.SkuProperties;
                    }
                }
            }
            else
            {
                // Find-and-replace applies to the current picking info of every product once the
                // dialog is confirmed.
                FindAndReplace findAndReplace = new FindAndReplace();
                findAndReplace.Owner = this;
                if (findAndReplace.ShowDialog() == true)
                {
                    foreach (var order in _viewModel.Orders)
                    {
                        foreach (var product in order.ContainProduct)
                        {
                            product.PeihuoInfo = findAndReplace.Executed(product.PeihuoInfo);
                        }
                    }
                }
                findAndReplace = null;
            }
        }

        #region 物品重量
        // 添加，减少，乘，除，替换
        //设置单件重量：重量设置为
        //添加单件重量：重量添加为
        //减少单件重量：重量减少为
        //乘单件重量：重量乘为
        //除单件重量：重量除为
        private string Converter(string type)
        {
            // Maps an operation token to the title inserted into the input prompt. An unknown
            // token returns null, which string.Format inserts as empty text.
            switch (type)
            {
                case "Add":
                    return Properties.Resources.AddTitle;
                case "Subtract":
                    return Properties.Resources.SubtractTitle;
                case "Multiply":
                    return Properties.Resources.MultiplyTitle;
                case "Divide":
                    return Properties.Resources.DivideTitle;
                case "Replace":
                    return Properties.Resources.ReplaceTitle;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Applies the operation and rounds to disits decimal places, two by default, using
        /// Math.Round's default round-half-to-even. Example: Add 1.234 and 0.5 gives 1.73.
        /// "Replace" returns value, and an unknown token returns source unchanged.
        /// </summary>
        private double Calc(double source, double value, string type, int disits = 2)
        {
            switch (type)
            {
                case "Add":
                    return Math.Round(source + value, disits);
                case "Subtract":
                    return Math.Round(source - value, disits);
                case "Multiply":
                    return Math.Round(source * value, disits);
                case "Divide":
                    // Dividing doubles by zero never throws, so a divisor of zero keeps the
                    // source value rather than giving Infinity or NaN.
                    try
                    {
                        return value == 0 ? source : Math.Round(source / value, disits);
                    } 
                    catch
                    {
                        return source;
                    }
                case "Replace":
                    return value;
                default:
                    break;
            }
            return source;
        }

        /// <summary>
        /// Integer version without rounding. Division truncates, so 7 divided by 2 gives 3.
        /// Dividing by zero throws DivideByZeroException, which is caught and returns source.
        /// </summary>
        private int Calc(int source, int value, string type)
        {
            switch (type)
            {
                case "Add":
                    return source + value;
                case "Subtract":
                    return source - value;
                case "Multiply":
                    return source * value;
                case "Divide":
                    try
                    {
                        return source / value;
                    }
                    catch
                    {
                        return source;
                    }
                case "Replace":
                    return value;
                default:
                    break;
            }
            return source;
        }

        /// <summary>
        /// Tag names the operation, and one entered number changes the weight of every product in
        /// every order.
        /// </summary>
        private void WeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            var token = (e.OriginalSource as MenuItem).Tag as string;
            double value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.InputWeight, Converter(token)), ref value))
            {
                foreach (var order in _viewModel.Orders)
                {
                    foreach (var pro in order.ContainProduct)
                    {
                        // Only existing weights go through Calc. Example: 0.5 with Multiply 2
                        // becomes 1.
                        if (pro.Weight.HasValue)
                        {
                            pro.Weight = Calc(pro.Weight.Value, value, token);
                        }
                        else
                        {
                            // A missing weight takes the entered number directly, whatever the
                            // operation: null with Add 0.3 becomes 0.3.
                            pro.Weight = value;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>批量设置申报金额</summary>
        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            // Same operation menu as for weight, applied to each product's declared value.
            var token = (e.OriginalSource as MenuItem).Tag as string;
            double value = 0;
            if (InputDialog.ShowInputDialog(string.Format(Properties.Resources.InputDeclaredValue, Converter(token)), ref value))
            {
                foreach (var order in _viewModel.Orders)
                {
                    foreach (var pro in order.ContainProduct)
                    {
                        // A missing value is treated as 0 first, so null with Add 5 gives 5, and
                        // null with Multiply gives 0.
                        if (!pro.DeclaredValue.HasValue)
                        {
                            pro.DeclaredValue = 0;
                        }
                        // Dividing by zero keeps the existing value unchanged, with no rounding
                        // applied.
                        pro.DeclaredValue = Calc(pro.DeclaredValue.Value, value, token);
                    }
                }
            }
        }
        #region 寄件人信息
        /// <summary>
        /// Opens the sender editor. The validation result is ignored here.
        /// </summary>
        private void SenderAddress_Click(object sender, RoutedEventArgs e)
        {
            ConfigAddress();
        }
        /// <summary>
        /// Shows SenderSetter modally, then reloads and checks the address, so edits are picked up
        /// immediately.
        /// </summary>
        private bool ConfigAddress()
        {
            SenderSetter.ShowDialog(this);
            return GetAddress();
        }
        /// <summary>
        /// Reloads the default sender and returns true when Error is blank. Otherwise it offers the
        /// editor and checks again after each edit, repeating until the address passes or the user
        /// declines. Declining returns false and cancels the submit.
        /// </summary>
        private bool GetAddress()
        {
            _viewModel.RefreAddress();
            var err = _viewModel.address.Error;
            if (string.IsNullOrWhiteSpace(err))
            {
                return true;
            }
            // Calls back into ConfigAddress, so the user is asked again after each failed edit.
            return MessageBoxHelper.ConfirmYesNo(string.Format("寄件人地址有误，是否现在编辑？"), this) && ConfigAddress();
        }
        #endregion
    }
}
