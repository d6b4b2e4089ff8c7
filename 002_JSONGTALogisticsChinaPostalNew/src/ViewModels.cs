/*
 * Prepares a batch of shipping orders and submits them to a logistics service, one request per
 * order. The constructor loads the saved accounts and shows a login dialog if there are none. It
 * builds one Order from each LogisticsOrder2 it is given and reads a customs-code-matching flag
 * from a text file. When the CreateOrder window raises Loaded, the channel list is fetched through
 * ThreadProxy. The callback fills OrderChannels, maps each order's old shipping way to a channel
 * and, if the flag is on, opens the customs-code dialog. Submitting checks an order, sends a JSON
 * payload whose shape depends on the channel's business type code, and on success stores the
 * waybill number and totals back on the source order.
 */
namespace JSON.GTA.Logistics.ChinaPostalNew
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.BLL;
    using JSON.GTA.ControlLibrary;
    using static JSON.GTA.ControlLibrary.CustomsCodeMatching;
    using JSON.GTA.Entity;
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

    public class ViewModels : INotifyPropertyChanged
    {
        #region fields

        private bool _isWaiting;

        private string _waitMessage;

        /// <summary>
        /// The handler list lives in an explicit field so that [NonSerialized] can be applied to
        /// it; the PropertyChanged event declared below adds handlers to and removes them from this
        /// field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// The window whose Loaded event starts channel loading; the constructor subscribes to it.
        /// </summary>
        private CreateOrder createOrder;

        /// <summary>
        /// The orders exactly as passed in. MappingWays reads each one's old shipping way from
        /// here, and a successful submit writes NewLogistics back onto them through Order.Source.
        /// </summary>
        private ReadOnlyCollection<LogisticsOrder2> Source;

        /// <summary>
        /// Chooses the platform settings folder for the flag file. It is also passed to the
        /// shipping-way mapping and to the customs-code dialog.
        /// </summary>
        private ShopType ShopType;

        private ObservableCollection<Account> _accounts;

        private Account _account;

        private ObservableCollection<Channel> _orderChannels;

        /// <summary>
        /// Full path of the text file holding the customs-code-matching flag. The constructor sets
        /// it before ReadConfig first runs.
        /// </summary>
        private string configUrl;
        #endregion fields

        #region properties

        /// <summary>
        /// Bound busy flag. It is set to true while channels load and while orders are submitted,
        /// and set back to false afterwards.
        /// </summary>
        public bool IsWaiting
        {
            get
            {
                return this._isWaiting;
            }
            set
            {
                // The comparison means PropertyChanged is raised only on a real change, so
                // assigning the same value twice notifies once.
                if (_isWaiting != value)
                {
                    this._isWaiting = value;
                    this.OnPropertyChanged("IsWaiting");
                }
            }
        }

        public string WaitMessage
        {
            get
            {
                return this._waitMessage;
            }
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }
        #endregion properties

        #region events

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }

            remove
            {
                this._propertyChanged -= value;
            }
        }
        #endregion events

        #region methods

        /// <summary>
        /// Raises PropertyChanged with the given name, and does nothing when no handler is
        /// attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion methods

        #region PropertyChanged

        /// <summary>
        /// Filled once in the constructor, with one entry per source order and in the same order.
        /// </summary>
        public ObservableCollection<Order> Orders { get; private set; }

        public ObservableCollection<Account> Accounts
        {
            get
            {
                return _accounts;
            }
            set
            {
                // Notifies only when a different collection instance is assigned. Items added to
                // the existing collection rely on ObservableCollection's own change events.
                if (_accounts != value)
                {
                    _accounts = value;
                    OnPropertyChanged("Accounts");
                }
            }
        }

        /// <summary>
        /// The account used to request channels and to submit orders. Assigning a different
        /// non-null account also records its Id as the default through SettingBLL under
        /// IsDefaultTemp. Assigning null notifies but stores nothing.
        /// </summary>
        public Account Account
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
                    if (value != null)
                    {
                        SettingBLL.CreateInstance().SetIsDefault(DefaultSettingType.IsDefaultTemp, value.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Runs in this order: load accounts, choose the account, build orders, read the flag file,
        /// then wait for the window's Loaded event. The Order objects are built before the flag is
        /// read, but Orders is only assigned after it.
        /// </summary>
        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            Source = datas;
            ShopType = type;
            List<Account> accounts = Helper.GetAccounts();
            // A null or empty result from Helper.GetAccounts still yields an empty collection, so
            // Accounts is never null after this point.
            if (accounts != null && accounts.Any())
            {
                Accounts = new ObservableCollection<Account>(accounts);
            }
            else
            {
                Accounts = new ObservableCollection<Account>();
            }
            if (Accounts != null && Accounts.Count != 0)
            {
                // Picks the first account marked IsSelected. If none is marked, Account stays
                // null, and channel loading later fails with the request for authorization
                // details.
                Account = Accounts.FirstOrDefault(t => t.IsSelected);
            }
            else
            {
                // With no saved accounts, the login dialog is shown with this view model. A
                // selection is made only if the dialog returns true and Accounts has entries
                // afterwards.
                if (LoginWindow.Login(this) && Accounts != null && Accounts.Count != 0)
                {
                    Account = Accounts.FirstOrDefault(t => t.IsSelected);
                }
            }

            this.createOrder = createOrder;
            List<Order> orders = new List<Order>();
            foreach (var item in datas)
            {
                orders.Add(new Order(item));
            }
            // The flag file sits in the platform's settings folder, so each shop type keeps its
            // own setting.
            configUrl = Path.Combine(OnlineShop.GetPlatformSettingPath(ShopType), "IsMatchingCustomsCode.txt");
            ReadConfig();
            this.Orders = new ObservableCollection<Order>(orders);
            // Channel loading is deferred until the window has loaded, because it shows wait state
            // and may open dialogs.
            this.createOrder.Loaded += createOrder_Loaded;
        }

        /// <summary>
        /// This list and the three option lists below are taken from the first order only. They are
        /// null when there are no orders.
        /// </summary>
        public List<Channel> BatteryFlags
        {
            get
            {
                return this.Orders.FirstOrDefault()?.BatteryFlags;
            }
        }

        public List<Channel> Declways
        {
            get
            {
                return this.Orders.FirstOrDefault()?.Declways;
            }
        }

        public List<Channel> Tariffs
        {
            get
            {
                return this.Orders.FirstOrDefault()?.Tariffs;
            }
        }

        public List<Channel> PrepaymentOfVats
        {
            get
            {
                return this.Orders.FirstOrDefault()?.PrepaymentOfVats;
            }
        }

        /// <summary>
        /// Sender address used in every payload. It stays null until RefreAddress finds a default
        /// address, and submit refuses orders while it is null.
        /// </summary>
        public Addresser address { get; private set; }

        /// <summary>
        /// Replaced as a whole by the loading callback; MappingWays and the dialogs read the
        /// channels from it.
        /// </summary>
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

        /// <summary>
        /// Shows the wait message and runs AccessToLogisticsChannels through ThreadProxy.
        /// GetWareHousesCallback then receives either the channel list or the error.
        /// </summary>
        void createOrder_Loaded(object sender, RoutedEventArgs e)
        {
            IsWaiting = true;
            WaitMessage = "正在加载物流渠道......";
            ThreadProxy.Execute<List<Channel>>(() =>
            {
                return AccessToLogisticsChannels();
            },
                GetWareHousesCallback);
        }

        /// <summary>
        /// Requires a selected account. It parses the response of Helper.GetPostData() as JSON and
        /// reads its "data" array; each entry's businessName and businessCode become one Channel.
        /// Exceptions are rethrown so that the callback reports them.
        /// </summary>
        private List<Channel> AccessToLogisticsChannels()
        {
            try
            {
                if (Account != null)
                {
                    var getresult = Helper.GetPostData();
                    JObject response = JObject.Parse(getresult);
                    var jarray = response["data"].Value<JArray>();
                    List<Channel> channels = new List<Channel>();
                    List<Channel> countryChannels = Helper.GetCountries();
                    foreach (var item in jarray)
                    {
                        // The business type comes from the Helper.GetCountries entry whose
                        // ChannelCode equals businessCode. With no match, both type fields are
                        // null, and JsonDatas later returns an empty payload for that channel.
                        var country = countryChannels.FirstOrDefault(s => s.ChannelCode == item["businessCode"].Value<string>());
                        channels.Add(new Channel(item["businessName"].Value<string>(), item["businessCode"].Value<string>(), country?.BusinessType, country?.BusinessTypeCode));
                    }
                    return channels;
                }
                else
                {
                    // Without an account, this message reaches the callback as its error and is
                    // shown to the user.
                    throw new Exception("麻烦填写授权信息");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends the distinct old shipping ways and all channel names to LogisticsHelper.Mapping,
        /// then looks up each order's way in the result to choose its channel. It needs
        /// OrderChannels to be filled first. First throws if no channel carries the mapped name.
        /// For example, two orders both shipped by way "X" send "X" once, and both receive the same
        /// channel.
        /// </summary>
        public void MappingWays()
        {
            LogisticsHelper helper = new LogisticsHelper();
            var mappings = helper.Mapping(ShopType, Helper.Company, this.Source.Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(), this.OrderChannels.Select(c => c.ChannelCn).ToArray(), true);
            // A null mapping result leaves every order's channel unchanged.
            if (mappings != null)
            {
                foreach (var item in this.Orders)
                {
                    item.OrderChannel = this.OrderChannels.First(p => p.ChannelCn == mappings[item.Source.OldLogistics.ShippingWay]);
                }
            }
        }

        /// <summary>
        /// Collects the Chinese product names of all orders without duplicates and opens the
        /// matching dialog for them. After OK it re-reads the flag file, so a change made in the
        /// dialog affects later loads, and copies the chosen codes onto the products.
        /// </summary>
        public void CustomsCodeMatching()
        {
            List<string> productLists = new List<string>();
            foreach (var item in Orders)
            {
                productLists.AddRange(item.ContainProduct.Select(o => o.ProductNameCn));
            }
            CustomsCodeMatching win = new CustomsCodeMatching(productLists.Distinct().ToArray(), ShopType);
            if (win.ShowDialog() == true)
            {
                ReadConfig();
                CustomsCodeMatchingViewModels viewmodels = win.DataContext as CustomsCodeMatchingViewModels;
                // Codes are copied only when the dialog's Data passes IsEmptyAndGreaterThanZero.
                if (viewmodels.Data.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in Orders)
                    {
                        foreach (var containProduct in item.ContainProduct)
                        {
                            // Each product takes the selected code of the dialog row with the same
                            // Chinese name. A product with no matching row, or a row with no
                            // selection, gets null, which overwrites any earlier code.
                            containProduct.ProductHsCode = viewmodels.Data.FirstOrDefault(o => o.ProductNameCn == containProduct?.ProductNameCn)?.SelectedHsCodeData?.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When true, the customs-code dialog opens automatically after channel loading, whether
        /// that loading succeeded or failed.
        /// </summary>
        public Boolean IsMatchingCustomsCode { get; set; }

        /// <summary>
        /// A missing file enables matching. A file holding text such as "False" sets the flag to
        /// false. Content that does not parse, or any read error, leaves the current value
        /// unchanged, which is false if this is the first read.
        /// </summary>
        public void ReadConfig()
        {
            try
            {
                if (!File.Exists(configUrl))
                {
                    this.IsMatchingCustomsCode = true;
                }
                else
                {
                    bool isEnabled = false;
                    if (Boolean.TryParse(File.ReadAllText(configUrl), out isEnabled))
                    {
                        this.IsMatchingCustomsCode = isEnabled;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes bool.ToString() output ("True" or "False"), which ReadConfig parses back. Calling
        /// it with no argument stores false, which turns the automatic dialog off. Write errors are
        /// ignored.
        /// </summary>
        public void WriteConfig(Boolean isRemind = false)
        {
            try
            {
                File.WriteAllText(configUrl, isRemind.ToString());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the wait state first. On error, the customs dialog (if enabled) opens before the
        /// error message is shown. On success the channels are stored before MappingWays runs,
        /// because mapping reads OrderChannels.
        /// </summary>
        private void GetWareHousesCallback(ThreadProxyCallbackResult obj)
        {
            this.IsWaiting = false;
            this.WaitMessage = string.Empty;
            if (obj.HasError)
            {
                if (IsMatchingCustomsCode)
                {
                    CustomsCodeMatching();
                }
                MessageBoxHelper.ShowMessage(obj.Error.Message);
            }
            else
            {
                var result = obj.Result as List<Channel>;
                OrderChannels = new ObservableCollection<Channel>(result);
                MappingWays();
                if (IsMatchingCustomsCode)
                {
                    CustomsCodeMatching();
                }
            }
        }

        /// <summary>
        /// Wraps one submission in the busy flag and returns whether that order was accepted.
        /// </summary>
        internal bool Submit(Order order)
        {
            this.IsWaiting = true;
            bool success = this.submit(order);
            this.IsWaiting = false;
            return success;
        }

        /// <summary>
        /// Orders already submitted return false and are left untouched. Checks run in this order:
        /// the order's own Error, a missing sender address, the address's Error, then the first
        /// product Error. Only when all of these are blank is the request sent.
        /// </summary>
        private bool submit(Order order)
        {
            if (!order.IsSubmitted)
            {
                // The order's error is captured before the address check, so a missing address
                // takes priority in the message shown to the user.
                string error = order.Error;
                if (address == null)
                {
                    order.ErrorMessage = "发件人地址不能为空";
                    return false;
                }
                string addressError = address?.Error;
                if (string.IsNullOrWhiteSpace(error) && string.IsNullOrWhiteSpace(addressError))
                {
                    // Products are checked only when the order and the address are both clean, and
                    // the first non-blank product error wins.
                    foreach (var item in order.ContainProduct)
                    {
                        if (!string.IsNullOrWhiteSpace(item.Error))
                        {
                            error = item.Error;
                            break;
                        }
                    }
                }

                if (string.IsNullOrWhiteSpace(error) && string.IsNullOrWhiteSpace(addressError))
                {
                    try
                    {
                        // Every "&" is stripped from the whole JSON text, including names and
                        // addresses, before posting with the account and the channel code. The
                        // reply is parsed as JSON.
                        var json = JsonDatas(order).Replace("&", "");
                        JObject response = JObject.Parse(Helper.GetPostData(json, Account, order.OrderChannel.ChannelCode));
                        if (response["success"].Value<bool>())
                        {
                            // Unit price and unit weight are multiplied by quantity, as in the
                            // request. These totals go into the stored logistics result.
                            double? OrderPrice = 0; double? OderWeight = 0;
                            // These totals use unscaled weight, unlike the payload. For example,
                            // two units at price 3.5 and weight 0.2 give a price of 7 and a weight
                            // of 0.4.
                            foreach (var item in order.ContainProduct)
                            {
                                OrderPrice += item.ProductPrice * item.ProductQuantity;
                                OderWeight += item.ProductWeight * item.ProductQuantity;
                            }
                            var postNo = string.Empty;
                            postNo = response["waybillNo"].Value<string>();
                            // The waybill number and channel name go onto the source order.
                            // IsSubmitted makes later calls skip this order.
                            order.Source.NewLogistics = new LogisticsResult2(postNo, order.OrderChannel.ChannelCn, OrderPrice, OderWeight);
                            order.IsSubmitted = true;
                            order.ErrorMessage = string.Empty;
                            return true;
                        }
                        else
                        {
                            // The failure reply is shown as "reason:msg", and the order stays open
                            // for another attempt.
                            order.ErrorMessage = string.Format("{0}:{1}", response["reason"].Value<string>(), response["msg"].Value<string>());
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from building, posting or parsing become the order's message; the
                        // order stays unsubmitted and can be retried.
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
        /// Builds the product lines and totals, then five payload shapes, and returns the one
        /// chosen by the channel's BusinessTypeCode. All five objects are built before the switch,
        /// so Account, address and OrderChannel must all be non-null for any type.
        /// </summary>
        public string JsonDatas(Order order)
        {
            double weight = 0;
            double OrderRPice = 0;
            double Orderqut = 0;
            ArrayList datas = new ArrayList();
            int lineIndex = 0;
            foreach (var item in order.ContainProduct)
            {
                // Weight is scaled by 1000 per unit and multiplied by quantity: 0.25 with quantity
                // 2 adds 500. Price adds unit price times quantity, and Orderqut counts units.
                weight += item.ProductWeight * 1000 * item.ProductQuantity;
                OrderRPice += item.ProductPrice * item.ProductQuantity;
                Orderqut += item.ProductQuantity;
                // PID uses the order number plus the line index. A number longer than 15
                // characters keeps only its characters from index 14 on, so a 16-character number
                // ending in "OP" gives "OP0" for the first line, and "A123" gives "A1230".
                // productSku always uses the full number. A product URL longer than 150 characters
                // is sent as an empty string.
                var pdata = new
                {
                    PID = order.OrderNumber.Length > 15 ? order.OrderNumber.Substring(14) + lineIndex : order.OrderNumber + lineIndex,
                    productWeight = item.ProductWeight * 1000,
                    UnitCode = "USD",
                    ProductPrice = item.ProductPrice,
                    ProductTotalPrice = item.ProductPrice * item.ProductQuantity,
                    productNun = item.ProductQuantity,
                    productSku = order.OrderNumber + lineIndex,
                    productNameEn = item.ProductNameEn,
                    productCnName = item.ProductNameCn,
                    productEnName = item.ProductNameEn,
                    productInterName = item.ProductNameEn,
                    productUrl = item.ProuctUrl?.Length > 150 ? "" : item.ProuctUrl,
                    quantityUnit = "个",
                    Country = "CN",
                    hsCode = item.ProductHsCode,
                    goodsName = item.ProductNameCn


                };
                // The same product list object is placed in every payload shape.
                datas.Add(pdata);
                lineIndex++;
            }
            // Business type "0". packNumber carries the scaled weight, and orderPrice and
            // totalPrice carry the summed price.
            var change = new
            {
                orderCreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                userName = this.Account.Name,
                token = "YOUR_API_TOKEN",
                warehouseCode = this.Account.WhCode,
                orderSn = order.OrderNumber,
                businessCode = order.OrderChannel.ChannelCode,
                packNumber = weight,
                orderPrice = OrderRPice,
                totalPrice = OrderRPice,
                printDatatype = "2",
                printVersion = "1",
                UnitName = "USD",
                freight = 0,
                isInsurance = "2",
                taxNumber = order.TaxId,
                staxNumber = order.StaxId,
                prepaymentOfVat = order.PrepaymentOfVat,
                batteryFlag = order.BatteryFlag,
                sender = new
                {
                    countryName = address.Name,
                    senderName = address.Name,
                    zipcode = address.Zip,
                    telphone = address.Tel,
                    mobile = address.Mobile,
                    Mail = address.Email,
                    Country = address.Country,
                    Province = address.Province,
                    City = address.City,
                    address = address.Address,
                    Suburb = address.City,
                    SendAddress = address.Address
                },
                receive = new
                {
                    Reciever = order.RecipientName,
                    ReceiverCompany = order.RecipientName,
                    email = order.RecipientEmail,
                    zipcode = order.RecipientPostCode,
                    Phone = order.RecipientTelephone,
                    Mobile = order.RecipientMobile,
                    Country = order.RecipientCountryCode,
                    Province = order.RecipientProvince,
                    City = order.RecipientCity,
                    Suburb = order.RecipientCity,
                    address = order.RecipientAddress,
                    ReceiverAddress = order.RecipientAddress
                },
                productDetail = datas
            };

            // Type "2" payload: packNumber carries the total unit count instead of weight, with
            // one package whose weight fields carry the scaled weight. The recipient email is not
            // included. It uses platformId 3, dataId 1 and dataType 2.
            var changes = new
            {
                orderCreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                userName = this.Account.Name,
                token = "YOUR_API_TOKEN",
                warehouseCode = this.Account.WhCode,
                orderSn = order.OrderNumber,
                businessCode = order.OrderChannel.ChannelCode,
                packNumber = Orderqut,
                packageNumber = 1,
                packageActualWeight = weight,
                packageWeight = weight,
                orderPrice = OrderRPice,
                UnitName = "USD",
                freight = 0,
                isInsurance = "2",
                taxNumber = order.TaxId,
                staxNumber = order.StaxId,
                batteryFlag = order.BatteryFlag,
                platformId = 3,
                dataId = 1,
                dataType = 2,
                sender = new
                {
                    countryName = address.Name,
                    senderName = address.Name,
                    zipcode = address.Zip,
                    telphone = address.Tel,
                    mobile = address.Mobile,
                    Mail = address.Email,
                    Country = address.Country,
                    Province = address.Province,
                    City = address.City,
                    address = address.Address,
                    Suburb = address.City,
                    SendAddress = address.Address
                },
                receive = new
                {
                    Reciever = order.RecipientName,
                    ReceiverCompany = order.RecipientName,
                    zipcode = order.RecipientPostCode,
                    Phone = order.RecipientTelephone,
                    Mobile = order.RecipientMobile,
                    Country = order.RecipientCountryCode,
                    Province = order.RecipientProvince,
                    City = order.RecipientCity,
                    Suburb = order.RecipientCity,
                    address = order.RecipientAddress,
                    ReceiverAddress = order.RecipientAddress
                },
                productDetail = datas
            };
            // Type "1" payload: like type "2", plus updateTime, numeric print fields, platformNo
            // from Printcode and platformTariff. packageVolume is length times width times height,
            // so 10×20×5 gives 1000. The products are nested in the single volumeList entry rather
            // than at the top level.
            var uschange = new
            {
                orderCreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                updateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                userName = this.Account.Name,
                token = "YOUR_API_TOKEN",
                warehouseCode = this.Account.WhCode,
                orderSn = order.OrderNumber,
                businessCode = order.OrderChannel.ChannelCode,
                packNumber = Orderqut,
                packageNumber = 1,
                packageActualWeight = weight,
                packageVolume = order.Length * order.Width * order.Height,
                packageWeight = weight,
                orderPrice = OrderRPice,
                UnitName = "USD",
                freight = 0,
                isInsurance = "2",
                taxNumber = order.TaxId,
                staxNumber = order.StaxId,
                batteryFlag = order.BatteryFlag,
                platformId = 3,
                dataId = 1,
                dataType = 2,
                platformNo = order.Printcode,
                platformTariff = order.Tariff,
                printDatatype = 2,
                printVersion = 1,
                sender = new
                {
                    countryName = address.Name,
                    senderName = address.Name,
                    zipcode = address.Zip,
                    telphone = address.Tel,
                    mobile = address.Mobile,
                    Mail = address.Email,
                    Country = address.Country,
                    Province = address.Province,
                    City = address.City,
                    address = address.Address,
                    Suburb = address.City,
                    SendAddress = address.Address
                },
                receive = new
                {
                    Reciever = order.RecipientName,
                    ReceiverCompany = order.RecipientName,
                    zipcode = order.RecipientPostCode,
                    Phone = order.RecipientTelephone,
                    Mobile = order.RecipientMobile,
                    Country = order.RecipientCountryCode,
                    Province = order.RecipientProvince,
                    City = order.RecipientCity,
                    Suburb = order.RecipientCity,
                    address = order.RecipientAddress,
                    ReceiverAddress = order.RecipientAddress
                },
                volumeList = new ArrayList {
                    new
                    {
                        // The one box entry repeats the order's dimensions and remark, with the
                        // scaled weight and a boxed quantity of 1.
                        packageLong = order.Length,
                        packageWide = order.Width,
                        packageHigh = order.Height,
                        packageActualWeight = weight,
                        packageRemarks = order.Remark,
                        boxedQuantity = 1,
                        packageNumber = 1,
                        productDetail = datas
                        }
                    }
            };
            // Type "4" payload: packNumber and packActual both carry the scaled weight, platformId
            // is 0 and dataType comes from order.Declway. Products sit at the top level, alongside
            // a one-box volumeList that holds no products.
            var packagechange = new
            {
                orderCreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                userName = this.Account.Name,
                token = "YOUR_API_TOKEN",
                warehouseCode = this.Account.WhCode,
                orderSn = order.OrderNumber,
                businessCode = order.OrderChannel.ChannelCode,
                packNumber = weight,
                packActual = weight,
                orderPrice = OrderRPice,
                UnitName = "USD",
                freight = 0,
                isInsurance = "2",
                taxNumber = order.TaxId,
                staxNumber = order.StaxId,
                batteryFlag = order.BatteryFlag,
                platformId = 0,
                dataType = order.Declway,
                sender = new
                {
                    countryName = address.Name,
                    senderName = address.Name,
                    zipcode = address.Zip,
                    telphone = address.Tel,
                    mobile = address.Mobile,
                    Mail = address.Email,
                    Country = address.Country,
                    Province = address.Province,
                    City = address.City,
                    address = address.Address,
                    Suburb = address.City,
                    SendAddress = address.Address
                },
                receive = new
                {
                    Reciever = order.RecipientName,
                    ReceiverCompany = order.RecipientName,
                    zipcode = order.RecipientPostCode,
                    Phone = order.RecipientTelephone,
                    Mobile = order.RecipientMobile,
                    Country = order.RecipientCountryCode,
                    Province = order.RecipientProvince,
                    City = order.RecipientCity,
                    Suburb = order.RecipientCity,
                    address = order.RecipientAddress,
                    ReceiverAddress = order.RecipientAddress
                },
                productDetail = datas,
                volumeList = new ArrayList {
                    new
                    {
                        packageLong = order.Length,
                        packageWide = order.Width,
                        packageHigh = order.Height,
                        packageActualWeight = weight,
                        packageRemarks = order.Remark,
                        boxedQuantity = 1,
                        packageNumber = 1
                        }
                    }
            };
            // Type "3" payload: the same fields as type "4" but without volumeList.
            var czchange = new
            {
                orderCreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                userName = this.Account.Name,
                token = "YOUR_API_TOKEN",
                warehouseCode = this.Account.WhCode,
                orderSn = order.OrderNumber,
                businessCode = order.OrderChannel.ChannelCode,
                packNumber = weight,
                packActual = weight,
                orderPrice = OrderRPice,
                UnitName = "USD",
                freight = 0,
                isInsurance = "2",
                taxNumber = order.TaxId,
                staxNumber = order.StaxId,
                batteryFlag = order.BatteryFlag,
                platformId = 0,
                dataType = order.Declway,
                sender = new
                {
                    countryName = address.Name,
                    senderName = address.Name,
                    zipcode = address.Zip,
                    telphone = address.Tel,
                    mobile = address.Mobile,
                    Mail = address.Email,
                    Country = address.Country,
                    Province = address.Province,
                    City = address.City,
                    address = address.Address,
                    Suburb = address.City,
                    SendAddress = address.Address
                },
                receive = new
                {
                    Reciever = order.RecipientName,
                    ReceiverCompany = order.RecipientName,
                    zipcode = order.RecipientPostCode,
                    Phone = order.RecipientTelephone,
                    Mobile = order.RecipientMobile,
                    Country = order.RecipientCountryCode,
                    Province = order.RecipientProvince,
                    City = order.RecipientCity,
                    Suburb = order.RecipientCity,
                    address = order.RecipientAddress,
                    ReceiverAddress = order.RecipientAddress
                },
                productDetail = datas
            };
            // Any other code, including null when no country entry matched the channel, yields an
            // empty string.
            switch (order.OrderChannel.BusinessTypeCode)
            {
                case "0":
                    return JsonConvert.SerializeObject(change);
                case "1":
                    return JsonConvert.SerializeObject(uschange);
                case "2":
                    return JsonConvert.SerializeObject(changes);
                case "3":
                    return JsonConvert.SerializeObject(czchange);
                case "4":
                    return JsonConvert.SerializeObject(packagechange);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Loads the default sender address of AppContext.CurrentShop. A null result keeps the
        /// previous address, so this method never clears one that was already set.
        /// </summary>
        public void RefreAddress()
        {
            var address = AddresserBLL.EnsureInstance().GetShopDefaultAddress(JSON.GTA.AppContext.CurrentShop);
            if (address != null)
            {
                // The local variable shadows the property, so this.address is needed to assign the
                // property.
                this.address = address;
            }
        }
        #region 子窗体要求

        /// <summary>
        /// Submits each order in turn under one busy flag. The result is only the last order's
        /// outcome, and an empty array returns false. Failures of earlier orders show only in their
        /// ErrorMessage.
        /// </summary>
        internal bool Submit(Order[] orders)
        {
            bool submitted = false;
            this.IsWaiting = true;
            foreach (var item in orders)
            {
                submitted = submit(item);
            }
            this.IsWaiting = false;
            return submitted;
        }
        #endregion
        #endregion PropertyChanged
    }
}
