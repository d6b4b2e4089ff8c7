/*
 * Holds the orders, saved accounts and carrier products for the order window, and sends the order
 * requests over HTTP. The constructor reads two settings files (the default channel type and the
 * hidden product ids) and picks an account. Once the window loads, it fetches the products on a
 * worker thread; the callback stores them, raises Channels and maps each order's old shipping way
 * to a product. Every request builds its client through NewClient, which reads the current
 * account's token, so a missing account or token fails before anything is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.YDQQ
{
    /// <summary>
    /// The order window's model: the orders, the saved accounts, the carrier's products (channels)
    /// and the order requests.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged
    {
        private readonly ShopType _shopType;
        private ObservableCollection<YWType> _accounts;
        private YWType _account;
        /// <summary>
        /// Starts empty so Channels gives an empty list until the products arrive.
        /// </summary>
        private List<YwChannel> _channels = new List<YwChannel>();
        /// <summary>
        /// Hidden product ids; Channels filters _channels against them on every read.
        /// </summary>
        private string[] _logisticsService;

        /// <param name="owner">The order window; the products load once it is shown.</param>
        public ViewModel(object owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            _shopType = type;
            Orders = new ObservableCollection<YwOrder>(datas.Select(d => new YwOrder(d)));
            // The channel type last chosen for a whole batch is the default of every order.
            var channelType = ReadSetting("YDQQChannelType");
            // A missing file gives null and blank text is ignored, so in both cases the orders
            // keep their own channel type.
            if (!string.IsNullOrWhiteSpace(channelType))
            {
                foreach (var order in Orders)
                {
                    order.ChannelT = channelType;
                }
            }
            Accounts = Helper.GetAccounts();
            // The first account marked open wins, else the first saved one; with no accounts
            // Account stays null and CurrentAccount throws on the first request.
            Account = Accounts.FirstOrDefault(a => a.IsOpen) ?? Accounts.FirstOrDefault();
            var hidden = ReadSetting("YDQQShipWayHidden");
            // Ids are comma-separated and empty entries are dropped, so "a,,b" yields two ids and
            // a missing file yields none.
            _logisticsService = hidden == null ? new string[0] : hidden.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // With no owner the products are never fetched and Channels stays empty.
            if (owner != null)
            {
                LoadChannelsOnShow(owner);
            }
        }

        /// <summary>
        /// The owner must be a CreateOrders window or the cast throws; the fetch starts on each
        /// Loaded event, on a worker thread, and GetChannelsCallback takes the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void LoadChannelsOnShow(object owner)
        {
            ((CreateOrders)owner).Loaded += (s, e) => ThreadProxy.Execute<List<YwChannel>>(GetChannels, GetChannelsCallback);
        }

        public ObservableCollection<YwOrder> Orders { get; private set; }

        public ObservableCollection<YWType> Accounts
        {
            get { return _accounts; }
            set { _accounts = value; OnPropertyChanged("Accounts"); }
        }

        /// <summary>The account whose ticket the requests send.</summary>
        public YWType Account
        {
            get { return _account; }
            set { _account = value; OnPropertyChanged("Account"); }
        }

        /// <summary>The carrier's products less the hidden ones.</summary>
        public IList<YwChannel> Channels
        {
            // Builds a new filtered list on every read, so code that compares items reads it once,
            // as MappingWays does.
            get { return _channels.Where(c => !_logisticsService.Contains(c.Id)).ToList(); }
        }

        /// <summary>The ids of the hidden products.</summary>
        public string[] LogisticsService
        {
            get { return _logisticsService; }
        }

        /// <summary>
        /// The carrier's products: basicData/getAllProduct.json with the account's ticket.
        /// </summary>
        internal List<YwChannel> GetChannels()
        {
            using (var client = NewClient())
            {
                // The ticket goes in the JSON body here and, through NewClient, in the request
                // header too.
                var reply = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(Helper.GetServiceUri() + "basicData/getAllProduct.json",
                    Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { ticket = Ticket() })))));
                // Any code other than "0" becomes an exception carrying the service's msg, which
                // reaches the callback as an error.
                if (reply.Value<string>("code") != "0")
                {
                    throw new Exception(reply.Value<string>("msg"));
                }
                // Each productList entry's productCode becomes Id and its productName becomes
                // Name.
                return reply["content"]["productList"].Select(p => new YwChannel { Id = p.Value<string>("productCode"), Name = p.Value<string>("productName") }).ToList();
            }
        }

        void GetChannelsCallback(ThreadProxyCallbackResult result)
        {
            // On error the message is shown and the product list keeps its previous value.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            _channels = (List<YwChannel>)result.Result;
            OnPropertyChanged("Channels");
            // Mapping runs after the new list is stored, so orders get products from the visible
            // list just loaded.
            MappingWays();
        }

        public void MappingWays()
        {
            var channels = Channels;
            // Each distinct old shipping way is sent once, with the visible product names; the
            // result maps a shipping way to a product name.
            var maps = new LogisticsHelper().Mapping(_shopType, LogisticsCompany.YDQQ, Orders.Select(o => o.Source.OldLogistics.ShippingWay).Distinct().ToArray(), channels.Select(c => c.Name).ToArray(), true);
            // A null map leaves every order's channel as it was.
            if (maps == null)
            {
                return;
            }
            foreach (var order in Orders)
            {
                string name;
                // Orders whose shipping way has no entry keep their channel; a mapped name that
                // matches no visible product sets Channel to null.
                if (maps.TryGetValue(order.Source.OldLogistics.ShippingWay, out name))
                {
                    order.Channel = channels.FirstOrDefault(c => c.Name == name);
                }
            }
        }

        /// <summary>Hides the products with these ids from now on.</summary>
        public void SaveShipWayHidden(List<string> ids)
        {
            // The new ids replace the old set entirely, and raising Channels makes bound lists
            // drop the hidden products at once.
            _logisticsService = ids.ToArray();
            SaveSetting("YDQQShipWayHidden", string.Join(",", ids));
            OnPropertyChanged("Channels");
        }

        /// <summary>Keeps the channel type just given to the whole batch as the next window's default.</summary>
        public void Cshadas(string channelType)
        {
            // Overwrites the settings file that the constructor reads.
            SaveSetting("YDQQChannelType", channelType);
        }

        public bool Submit(YwOrder[] orders)
        {
            bool any = false;
            // Orders already submitted are skipped, so sending the batch again only resends the
            // failed ones.
            foreach (var order in orders.Where(o => !o.IsSubmitted))
            {
                // The compound |= always calls Submit, so a success does not stop later orders;
                // the result is true when at least one order went through.
                any |= Submit(order);
            }
            return any;
        }

        /// <summary>
        /// Sends one order: a packet to order/createOrder.json, an express order to
        /// order/express/createOrder.json. The carrier's tracking number goes back to the host, and
        /// its own number, with the account after a dash, is kept for the label.
        /// </summary>
        public bool Submit(YwOrder order)
        {
            // A non-empty text from the order's "Channel" entry stops the send and becomes the
            // order's error; no request is made.
            var error = order["Channel"];
            if (!string.IsNullOrEmpty(error))
            {
                order.ErrorMessage = error;
                return false;
            }
            try
            {
                // Only the channel type "EXPRESS" picks the express endpoint and body; any other
                // value, null included, sends a packet.
                var express = order.ChannelT == "EXPRESS";
                using (var client = NewClient())
                {
                    var reply = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(
                        Helper.GetServiceUri() + (express ? "order/express/createOrder.json" : "order/createOrder.json"),
                        Encoding.UTF8.GetBytes(express ? ExpressData(order) : PacketData(order)))));
                    if (reply.Value<string>("code") != "0")
                    {
                        order.ErrorMessage = reply.Value<string>("msg");
                        return false;
                    }
                    var content = reply["content"];
                    // Weight is the sum of weight times quantity, e.g. 0.2 × 3 plus 0.5 × 1 gives
                    // 1.1. The label number is trackNumber, a dash and the account name, e.g. "A1"
                    // with account "main" gives "A1-main".
                    order.Source.NewLogistics = new LogisticsResult2(content.Value<string>("frtTrackNumber"), order.Channel.Name, null,
                        order.OrderProduct.Sum(p => p.Weight * p.Quantity), content.Value<string>("trackNumber") + "-" + CurrentAccount().AccountName);
                    order.ErrorMessage = string.Empty;
                    // Marking the order submitted keeps the batch Submit from sending it again.
                    order.IsSubmitted = true;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Failures while building the client or sending, a missing token included, end up
                // as the order's error instead of reaching the caller.
                order.ErrorMessage = ex.Message;
                return false;
            }
        }

        string PacketData(YwOrder order)
        {
            var declareList = new ArrayList();
            foreach (var item in order.OrderProduct)
            {
                // Every declared line carries the order's battery flag.
                declareList.Add(new { code = item.HsCode, price = item.DeclaredValue, quantity = item.Quantity, sku = item.Sku, productName = item.NameCn, productNameEn = item.NameEn, weight = item.Weight, isPowerBattery = order.IsElectricity });
            }
            var receiver = order.Receiver;
            // The two street lines are joined by a space and trimmed, so Street1 "A" with an empty
            // Street2 gives "A". The total weight is the sum of weight times quantity.
            return JsonConvert.SerializeObject(new
            {
                address = (receiver.Street1 + " " + receiver.Street2).Trim(),
                state = receiver.State,
                countryCode = receiver.Country,
                city = receiver.City,
                trackingNumber = order.Epcode,
                zipCode = receiver.Postcode,
                username = receiver.Name,
                orderCode = order.Number,
                productCode = order.Channel.Id,
                remark = order.Memo,
                declareList = declareList,
                mobile = receiver.Phone,
                totalWeight = order.OrderProduct.Sum(p => p.Weight * p.Quantity)
            });
        }

        string ExpressData(YwOrder order)
        {
            var receiver = order.Receiver;
            var declareList = new ArrayList();
            foreach (var item in order.OrderProduct)
            {
                declareList.Add(new { skuCode = item.Sku, hsCode = item.HsCode, export = item.NameCn, enDesc = item.NameEn, num = item.Quantity, currency = "USD", price = item.DeclaredValue, weight = item.Weight, isPowerBattery = order.IsElectricity });
            }
            // All goods go in one box with id "1" that weighs the sum of weight times quantity;
            // totalNum sums the quantities, and prices are declared in USD.
            return JsonConvert.SerializeObject(new
            {
                order = new
                {
                    orderCode = order.Number,
                    productCode = order.Channel.Id,
                    totalNum = order.OrderProduct.Sum(p => p.Quantity),
                    countryCode = receiver.Country,
                    state = receiver.State,
                    city = receiver.City,
                    address = receiver.Street1,
                    address2 = receiver.Street2,
                    consignee = receiver.Name,
                    phone = receiver.Phone,
                    zipCode = receiver.Postcode,
                    memo = order.Memo
                },
                boxList = new[] { new { outerBoxId = "1", weight = order.OrderProduct.Sum(p => p.Weight * p.Quantity) } },
                declareList = declareList
            });
        }

        YWType CurrentAccount()
        {
            // Falls back to the first open account when none is chosen. The token must be
            // non-blank or this throws, and every request reaches this check first through
            // NewClient or Ticket.
            var account = Account ?? Accounts.FirstOrDefault(a => a.IsOpen);
            if (account == null || string.IsNullOrWhiteSpace(account.AccountToken))
            {
                throw new Exception("请填写账号");
            }
            return account;
        }

        string Ticket()
        {
            return CurrentAccount().AccountToken.Trim();
        }

        WebClient NewClient()
        {
            var client = new WebClient();
            client.Headers[HttpRequestHeader.ContentType] = "application/json";
            client.Headers[HttpRequestHeader.Accept] = "application/json";
            // Reading the ticket here makes client creation throw when no usable account exists.
            client.Headers["ticket"] = Ticket();
            return client;
        }

        static string ReadSetting(string name)
        {
            var file = Path.Combine(LogisticsHelper.SettingPath, name + ".txt");
            // A missing file reads as null, which callers treat as no setting.
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        static void SaveSetting(string name, string value)
        {
            // Overwrites the whole file; File.WriteAllText throws if the settings folder does not
            // exist.
            File.WriteAllText(Path.Combine(LogisticsHelper.SettingPath, name + ".txt"), value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
