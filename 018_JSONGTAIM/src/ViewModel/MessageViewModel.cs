/*
 * Runs a Lazada chat screen: the constructor loads shops, sessions and quick replies on a
 * background thread, then pulls orders for each Lazada shop and starts a polling loop that merges
 * server sessions into Datas every 10 seconds. updateSession is the single merge path for both
 * startup and polling; it refreshes unread totals on ShopTypes and raises Filter through the UI
 * dispatcher. Selection properties cascade: SelectSessionId resolves SelectSession, which marks
 * the session read and loads its products and orders, while SelectShopType rebuilds the shop and
 * site lists that feed Filter. Static RelayCommands receive a message content and reach the owning
 * view model through its OwnerViewModel.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.IM.BLL;
using JSON.GTA.IM.Model;
using JSON.GTA.IM.View;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace JSON.GTA.IM.ViewModel
{
    /// <summary>
    /// Every property setter below compares the new value with the backing field and calls
    /// OnPropertyChanged only when they differ, so assigning the same reference or value raises no
    /// notification and runs no side effects.
    /// </summary>
    public class MessageViewModel : ViewModelBase
    {
        /// <summary>
        /// 获取Lazada平台业务对象实例
        /// </summary>
        LazadaIMBLL _lazada;

        /// <summary>
        /// Indicates the <see cref="ShopTypes" /> property.
        /// </summary>
        List<PlatformInfo> _shopTypes;

        /// <summary>
        /// Indicates the <see cref="ProductIsWait" /> property.
        /// </summary>
        bool _productIsWait;

        /// <summary>
        /// Indicates the <see cref="Products" /> property.
        /// </summary>
        ObservableCollection<ProductInfo> _products;

        /// <summary>
        /// Indicates the <see cref="OrderIsWait" /> property.
        /// </summary>
        bool _orderIsWait;

        /// <summary>
        /// Indicates the <see cref="Orders" /> property.
        /// </summary>
        ReadOnlyCollection<OrderInfo> _orders;

        /// <summary>
        /// Indicates the <see cref="Datas" /> property.
        /// </summary>
        ObservableCollection<SessionInfo> _datas;

        /// <summary>
        /// Indicates the <see cref="EmojiIsOpen" /> property.
        /// </summary>
        bool _emojiIsOpen;

        /// <summary>
        /// Indicates the <see cref="SelectSite" /> property.
        /// </summary>
        string _selectSite;

        /// <summary>
        /// Indicates the <see cref="SelectReadStatus" /> property.
        /// </summary>
        int _selectReadStatus;

        /// <summary>
        /// Indicates the <see cref="SelectShop" /> property.
        /// </summary>
        ImShopInfo _selectShop;

        /// <summary>
        /// Indicates the <see cref="SelectSession" /> property.
        /// </summary>
        SessionInfo _selectSession;

        /// <summary>
        /// Indicates the <see cref="SelectSessionId" /> property.
        /// </summary>
        string _selectSessionId;

        /// <summary>
        /// Indicates the <see cref="ShopSites" /> property.
        /// </summary>
        ObservableCollection<string> _shopSites;

        /// <summary>
        /// 选择的语言
        /// </summary>
        LanguagesEnum _selectTranlang = LanguagesEnum.zh;

        /// <summary>
        /// Stays null when the selected platform has no shops; otherwise its first entry is a
        /// placeholder with ShopId -1.
        /// </summary>
        ObservableCollection<ImShopInfo> _filterShops;

        /// <summary>
        /// Set through the field initializer rather than the setter, so setShopFilter does not run
        /// here; it first runs on RefreshShopFilter or a user change.
        /// </summary>
        ShopType _selectShopType = ShopType.Lazada;

        /// <summary>
        /// setShopFilter sets this to true when the selected platform has no shops and back to
        /// false when it has some.
        /// </summary>
        bool _isShowAddShop = false;

        /// <summary>
        /// Order matters: ShopBLL and _lazada must exist before init runs on the background thread,
        /// and the polling loop starts only after init has finished.
        /// </summary>
        public MessageViewModel()
        {
            ShopBLL = ShopBLL.CreateInstance();
            // Rebuilds the site and shop lists whenever ShopBLL raises RefreshShopFilter.
            ShopBLL.RefreshShopFilter += ShopBLL_RefreshShopFilter;
            MsgSetterBLL = MessageSetterBLL.MsgSetterBLL;
            _lazada = new LazadaIMBLL();
            // UpdatePlatformUnReadCount looks up the Lazada entry with FirstOrDefault and writes
            // to it directly, so this list must keep exactly that entry or the lookup yields null
            // and throws.
            this.ShopTypes = new List<PlatformInfo>()
            {
                new PlatformInfo() { ShopType = ShopType.Lazada,UnreadCount=0 }
            };

            // Any exception while reading or converting the stored language is swallowed, leaving
            // the zh default; a value that differs from zh passes through the setter and is saved
            // back.
            try
            {
                SelectTranLang = SettingBLL.CreateInstance().GetSetting(SettingKeys.ImGlobalTranLang).ToEmun(LanguagesEnum.zh);
            }
            catch { }

            IsWait = true;

            WaitMessage = "正在加载数据，请稍后...";
            // init runs in the first delegate; the second receives its outcome, so an exception
            // from init arrives as result.Error instead of being thrown.
            ThreadProxy.Execute(()=> init(), result =>
            {
                IsWait = false;
                WaitMessage = string.Empty;

                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }

                // The notice appears only while the ImIsFirstDislay setting is blank; it is then
                // saved as "1" on every run, so it is shown at most once.
                if(String.IsNullOrWhiteSpace(SettingBLL.CreateInstance().GetSetting(SettingKeys.ImIsFirstDislay)))
                {
                    MessageBoxHelper.ShowDialogWindowForClose("提示", "LAZADA消息中心由于平台审核原因需要10-15天时间，暂时不能查看<br/>完整买家名称，请各位用户谅解！！！", null);
                }
                SettingBLL.CreateInstance().SaveSetting(SettingKeys.ImIsFirstDislay, "1");

                #region 主动拉取订单
                // Pulls orders for each Lazada shop on another thread; the return values are
                // discarded.
                ThreadProxy.Execute(() =>
                {
                    foreach (var item in ShopBLL.ShopInfos)
                    {
                        if (item.ShopPlatform == ShopType.Lazada)
                        {
                            _lazada.GetOrderInfos(item);
                        }
                    }
                });
                #endregion

                // Auto loops forever and never returns, so this call ties up its thread for as
                // long as the program runs.
                ThreadProxy.Execute(() => Auto());
            });
        }

        private void ShopBLL_RefreshShopFilter(object sender, EventArgs e)
        {
            setShopFilter();
        }

        /// <summary>
        /// 获取或设置店铺业务对象
        /// </summary>
        public ShopBLL ShopBLL { get; private set; }

        /// <summary>
        /// 获取或设置常用语业务对象
        /// </summary>
        public MessageSetterBLL MsgSetterBLL { get; private set; }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void init()
        {
            // Shops are loaded first because later lookups by ShopId in ShopBLL.ShopInfos (order
            // pull, Send, UploadImage, product loading) need them.
            ShopBLL.GetShops();

            var sessions = _lazada.GetLocalMessage();
            // Local sessions are shown first; the server result is then merged into this
            // collection instead of replacing it.
            Datas = new ObservableCollection<SessionInfo>(sessions);

            var serverSessions = _lazada.GetMessage();
            if (serverSessions.IsEmptyAndGreaterThanZero())
            {
                updateSession(serverSessions);
            }

            // Going through SelectSessionId drives the SelectSession setter, which marks the first
            // session read and loads its products and orders; an empty Datas gives null and no
            // session is selected.
            SelectSessionId = Datas.FirstOrDefault()?.SessionId;

            //加载常用语
            MsgSetterBLL.GetList();
        }

        /// <summary>
        /// Sleeps before each fetch, so the first poll happens 10 seconds after the loop starts; an
        /// exception is shown in a message box and the loop keeps running.
        /// </summary>
        private void Auto()
        {
            while (true)
            {
                try
                {
                    System.Threading.Thread.Sleep(10000);
                    var sessions = _lazada.GetMessage();
                    if (sessions.IsEmptyAndGreaterThanZero())
                    {
                        updateSession(sessions);
                    }
                }
                catch (Exception ex)
                {
                    MessageBoxHelper.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// 更新会话数据
        /// </summary>
        /// <param name="sessions"></param>
        private void updateSession(List<SessionInfo> sessions)
        {
            // Matches server sessions to local ones by SessionId: known sessions are updated in
            // place and unknown ones are appended.
            foreach (var sess in sessions)
            {
                var session = Datas.FirstOrDefaultForThread(s => s.SessionId == sess.SessionId);
                if (session != null)
                {
                    foreach (var msg in sess.Messages)
                    {
                        // A server message replaces or adds a local one by MessageId unless the
                        // local copy is already in recall status. Example: local "a" recalled,
                        // local "b" normal, server sends "a", "b" and "c": "a" is skipped, "b" is
                        // replaced, "c" is inserted.
                        var c = session.Messages.FirstOrDefaultForThread(s => s.MessageId == msg.MessageId);
                        if (c == null || c.Status != MessageStatus.recall)
                            session.Messages.InsertOrReplaceForThread(msg, (x, y) => x.MessageId == y.MessageId);
                    }
                    // Wraps the same messages in a fresh collection so anything that watches the
                    // Messages property itself, rather than the collection, sees a new reference.
                    session.Messages = new ObservableCollection<MessageInfo>(session.Messages);

                    // Session metadata is taken from the server unconditionally, overwriting local
                    // values.
                    session.UnreadCount = sess.UnreadCount;
                    session.SelfPosition = sess.SelfPosition;
                    session.LastMessageTime = sess.LastMessageTime;
                    session.LastMessageId = sess.LastMessageId;
                    session.Summary = sess.Summary;
                    session.ToPosition = sess.ToPosition;
                    session.Tags = sess.Tags;
                    session.HeadUrl = sess.HeadUrl;
                    session.Title = sess.Title;

                    // When the merged session is the one on screen and has unread messages, it is
                    // marked read at once on this thread, so its unread count is reset straight
                    // away.
                    var id = SelectSession?.SessionId;
                    if (!string.IsNullOrWhiteSpace(id) && id == session.SessionId)
                    {
                        if (session.UnreadCount > 0)
                        {
                            setReadSession(session);
                        }
                    }
                }
                else
                {
                    // New sessions are appended, so existing order in Datas is kept and newcomers
                    // go at the end.
                    Datas.AddForThread(sess);
                }
            }

            // Runs on a background thread (init or Auto), so Filter is raised through the UI
            // dispatcher; Invoke blocks until the handlers finish.
            UpdatePlatformUnReadCount();
            Application.Current.Dispatcher.Invoke(() => Filter?.Invoke(null, null));
        }

        private void UpdatePlatformUnReadCount()
        {
            // Totals unread counts across all sessions, e.g. sessions with 2, 0 and 5 unread give
            // 7.
            ShopTypes.FirstOrDefault(s => s.ShopType == ShopType.Lazada).UnreadCount = Datas.Sum(s => s.UnreadCount);
        }

        /// <summary>
        /// 获取Lazad的表情列表
        /// </summary>
        public List<LazadaEmojiInfo> LazadaEmojis
        {
            get
            {
                // Returns the shared static list, so every caller sees the same instances.
                return LazadaEmojiInfo.EmojiInfos;
            }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="ShopTypes" /> property.
        /// </summary>
        public List<PlatformInfo> ShopTypes
        {
            get { return _shopTypes; }
            set
            {
                if (_shopTypes != value)
                {
                    _shopTypes = value;
                    OnPropertyChanged("ShopTypes");
                }
            }
        }

        /// <summary>
        /// 获取翻译语言范围
        /// </summary>
        public LanguagesEnum[] TranslateLangs
        {
            get
            {
                // Builds a new array on each get; the entries are the languages offered for
                // translation.
                return new LanguagesEnum[]
                {
                    LanguagesEnum.zh,
                    LanguagesEnum.en,
                    LanguagesEnum.ms,
                    LanguagesEnum.tl,
                    LanguagesEnum.th,
                    LanguagesEnum.id,
                    LanguagesEnum.vi
                };
            }
        }

        /// <summary>
        /// 获取或设置选择谷歌翻译语言
        /// </summary>
        public LanguagesEnum SelectTranLang
        {
            get { return _selectTranlang; }
            set
            {
                if (_selectTranlang != value)
                {
                    // Each change is also written to the ImGlobalTranLang setting, so the choice
                    // is kept across runs.
                    _selectTranlang = value;
                    OnPropertyChanged("SelectTranLang");

                    //保存为全局设置
                    SettingBLL.CreateInstance().SaveSetting(SettingKeys.ImGlobalTranLang, value.ToString());

                }
            }
        }

        /// <summary>
        /// (产品)等待ViewModel操作完成。
        /// </summary>
        public bool ProductIsWait
        {
            get { return _productIsWait; }
            set
            {
                if (_productIsWait != value)
                {
                    _productIsWait = value;
                    OnPropertyChanged("ProductIsWait");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="Products" /> property.
        /// </summary>
        public ObservableCollection<ProductInfo> Products
        {
            get { return _products; }
            set
            {
                if (_products != value)
                {
                    _products = value;
                    OnPropertyChanged("Products");
                }
            }
        }

        /// <summary>
        /// [订单]等待ViewModel操作完成。
        /// </summary>
        public bool OrderIsWait
        {
            get { return _orderIsWait; }
            set
            {
                if (_orderIsWait != value)
                {
                    _orderIsWait = value;
                    OnPropertyChanged("OrderIsWait");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="Orders" /> property.
        /// </summary>
        public ReadOnlyCollection<OrderInfo> Orders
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

        /// <summary>
        /// Gets or sets the value of the <see cref="Datas" /> property.
        /// </summary>
        public ObservableCollection<SessionInfo> Datas
        {
            get { return _datas; }
            set
            {
                if (_datas != value)
                {
                    _datas = value;
                    OnPropertyChanged("Datas");
                }
            }
        }

        /// <summary>
        /// [全局]表情是否已选择。
        /// </summary>
        public bool EmojiIsOpen
        {
            get { return _emojiIsOpen; }
            set
            {
                if (_emojiIsOpen != value)
                {
                    _emojiIsOpen = value;
                    OnPropertyChanged("EmojiIsOpen");
                }
            }
        }

        /// <summary>
        /// 选择店铺类型
        /// </summary>
        public ShopType SelectShopType
        {
            get { return _selectShopType; }
            set
            {
                if (_selectShopType != value)
                {
                    _selectShopType = value;
                    OnPropertyChanged("SelectShopType");

                    // Changing the platform rebuilds the site and shop lists, which in turn can
                    // raise Filter through SelectShop and SelectSite.
                    setShopFilter();
                }
            }
        }

        /// <summary>
        /// 选择的站点
        /// </summary>
        public string SelectSite
        {
            get { return _selectSite; }
            set
            {
                if (_selectSite != value)
                {
                    _selectSite = value;
                    OnPropertyChanged("SelectSite");

                    // Filter is raised with null sender and arguments, on whatever thread assigned
                    // the property; SelectReadStatus and SelectShop do the same.
                    Filter?.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// 选择的读取状态
        /// </summary>
        public int SelectReadStatus
        {
            get { return _selectReadStatus; }
            set
            {
                if (_selectReadStatus != value)
                {
                    _selectReadStatus = value;
                    OnPropertyChanged("SelectReadStatus");

                    Filter?.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// 选择的店铺
        /// </summary>
        public ImShopInfo SelectShop
        {
            get { return _selectShop; }
            set
            {
                if (_selectShop != value)
                {
                    _selectShop = value;
                    OnPropertyChanged("SelectShop");

                    Filter?.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// 选择会话
        /// </summary>
        public SessionInfo SelectSession
        {
            get { return _selectSession; }
            set
            {
                if (_selectSession != value)
                {
                    _selectSession = value;
                    OnPropertyChanged("SelectSession");

                    // Clearing the selection skips all loading, leaving the previous products and
                    // orders in place.
                    if (value != null)
                    {
                        // Marks the session read on a background thread, then starts the first
                        // product page (offset 0) and the buyer's orders, each of which shows its
                        // own wait flag.
                        ThreadProxy.Execute<SessionInfo, bool>(setReadSession, value);

                        GetProducts(value.ShopId, 0);
                        GetOrders(value.ShopId, value.BuyerId);
                    }
                }
            }
        }

        /// <summary>
        /// 选择会话ID
        /// </summary>
        public string SelectSessionId
        {
            get { return _selectSessionId; }
            set
            {
                if (_selectSessionId != value)
                {
                    _selectSessionId = value;
                    OnPropertyChanged("SelectSessionId");

                    if (string.IsNullOrWhiteSpace(value))
                    {
                        SelectSession = null;
                    }
                    else
                    {
                        // An id that is not in Datas yields a null SelectSession, which clears the
                        // selection.
                        SelectSession = Datas.FirstOrDefaultForThread(s => s.SessionId == value);
                    }
                }
            }
        }

        /// <summary>
        /// [全局]店铺站点选择项
        /// </summary>
        public ObservableCollection<string> ShopSites
        {
            get { return _shopSites; }
            set
            {
                if (_shopSites != value)
                {
                    _shopSites = value;
                    OnPropertyChanged("ShopSites");
                }
            }
        }

        /// <summary>
        /// 当前筛选的店铺
        /// </summary>
        public ObservableCollection<ImShopInfo> FilterShops
        {
            get { return _filterShops; }
            set
            {
                if (_filterShops != value)
                {
                    _filterShops = value;
                    OnPropertyChanged("FilterShops");
                }
            }
        }

        /// <summary>
        /// Bound to whether the add-shop prompt is shown; see setShopFilter for when it changes.
        /// </summary>
        public bool IsShowAddShop
        {
            get { return _isShowAddShop; }
            set
            {
                if (_isShowAddShop != value)
                {
                    _isShowAddShop = value;
                    OnPropertyChanged("IsShowAddShop");
                }
            }
        }

        /// <summary>
        /// Subscribers re-filter the session list; it is raised from the SelectSite,
        /// SelectReadStatus and SelectShop setters and after every session merge.
        /// </summary>
        public event EventHandler Filter;

        /// <summary>
        /// Builds the filter lists for the selected platform. Example: shops at sites "A", "A", "B"
        /// give sites ["全部站点", "A", "B"] and shops [placeholder with ShopId -1, then all three
        /// shops].
        /// </summary>
        private void setShopFilter()
        {
            var shops = ShopBLL.ShopInfos.Where(s => s.ShopPlatform == SelectShopType);
            if (shops.IsEmptyAndGreaterThanZero())
            {
                var sites = shops.Select(s => s.ShopSite).Distinct().ToList();
                sites.Insert(0, "全部站点");
                ShopSites = new ObservableCollection<string>(sites);

                FilterShops = new ObservableCollection<ImShopInfo>();
                FilterShops.AddForThread(new ImShopInfo() { ShopName = "全部店铺", ShopPlatform = SelectShopType, ShopId = -1 });
                FilterShops.AddRangeForThread(shops);

                // Selects the two placeholders; each setter raises Filter only if its value
                // changed, so this yields zero to two Filter events.
                SelectShop = FilterShops.First();
                SelectSite = ShopSites.First();

                IsShowAddShop = false;
            }
            else
            {
                // With no shops both lists become null and the add-shop prompt is shown instead.
                ShopSites = null;
                FilterShops = null;

                IsShowAddShop = true;
            }
        }

        /// <summary>
        /// 设置已读
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        private bool setReadSession(SessionInfo session)
        {
            // Calls the Lazada service and then recounts platform unread totals, whatever the
            // result.
            bool marked = _lazada.SetReadSession(session);
            UpdatePlatformUnReadCount();
            return marked;
        }

        /// <summary>
        /// 保存会话会话已读数量
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="unreadCount"></param>
        public void SaveRead(string sessionId, int unreadCount)
        {
            // Stores the given unread count for the session and refreshes the platform total from
            // Datas.
            _lazada.UpdateSessionReadCount(sessionId, unreadCount);

            UpdatePlatformUnReadCount();
        }

        /// <summary>
        /// Uploads the image for the shop of the selected session and returns what the Lazada
        /// service returns; exceptions pass straight to the caller, and with no session a message
        /// box is shown and null is returned.
        /// </summary>
        public string UploadImage(string imgUrl)
        {
            if (SelectSession != null)
            {
                try
                {
                    var shop = ShopBLL.ShopInfos.FirstOrDefault(s => s.ShopId == SelectSession.ShopId);
                    return _lazada.UploadImage(shop, imgUrl);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择一个会话！");
            }
            return null;
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="session"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool Send(SessionInfo session, SendMessage message)
        {
            // Returns true only when a session is given and the send yields a non-blank message
            // id; then a local copy of the message is appended to the session so it appears
            // without waiting for the next poll.
            if (session != null)
            {
                // The message is stamped with the session id before sending, changing the caller's
                // object.
                message.SessionId = session.SessionId;

                try
                {
                    var shop = ShopBLL.ShopInfos.FirstOrDefault(s => s.ShopId == session.ShopId);
                    string messageId = _lazada.Send(shop, message);
                    if (!string.IsNullOrWhiteSpace(messageId))
                    {
                        // The local copy uses the local clock for SendTime and marks it as sent
                        // from seller to buyer.
                        MessageInfo msg = new MessageInfo { TemplateId = message.TemplateId, FromAccountType = AccountType.seller, SendTime = DateTime.Now, SessionId = session.SessionId, MessageId = messageId, ToAccountType = AccountType.buyer, ShopId = shop.ShopId };

                        // Templates without a case here leave Content unassigned on the local
                        // copy.
                        switch (msg.TemplateId)
                        {
                            case MessageTemplate.Txt:
                                msg.Content = new MessageForContent { Txt = message.Txt, SendTime = DateTime.Now, SendType = AccountType.seller, MessageId = msg.MessageId, SessionId = msg.SessionId, ShopId = msg.ShopId };
                                break;
                            case MessageTemplate.Img:
                                msg.Content = new MessageForImg { ImgUrl = message.ImgUrl, SendTime = DateTime.Now, SendType = AccountType.seller, MessageId = msg.MessageId, SessionId = msg.SessionId, ShopId = msg.ShopId };
                                break;
                            case MessageTemplate.Emoji:
                                // The small emoji image is found by matching the text against
                                // LazadaEmojis; no match gives a null url.
                                msg.Content = new MessageForEmoji { Txt = message.Txt, SmallImgUrl = LazadaEmojis.FirstOrDefault(s => s.txt == message.Txt)?.smallImgUrl, SendTime = DateTime.Now, SendType = AccountType.seller, MessageId = msg.MessageId, SessionId = msg.SessionId, ShopId = msg.ShopId };
                                break;
                            case MessageTemplate.Item:
                                msg.Content = new MessageForItem { ItemId = message.ItemId, Title = message.Txt, IconUrl = message.ImgUrl, SendTime = DateTime.Now, SendType = AccountType.seller, MessageId = msg.MessageId, SessionId = msg.SessionId, ShopId = msg.ShopId };
                                break;
                            case MessageTemplate.Order:
                                msg.Content = new MessageForOrder { OrderId = message.OrderId, IconUrl = message.ImgUrl, SendTime = DateTime.Now, SendType = AccountType.seller, MessageId = msg.MessageId, SessionId = msg.SessionId, ShopId = msg.ShopId };
                                break;
                            case MessageTemplate.Follow:
                                // Unlike the other contents, the follow content gets no ShopId.
                                msg.Content = new MessageForFollow { SendTime = DateTime.Now, SendType = AccountType.seller, MessageId = msg.MessageId, SessionId = msg.SessionId };
                                break;
                        }
                        session.Messages.AddForThread(msg);
                        // Same fresh-collection step as in updateSession, so watchers of the
                        // Messages property see the new message.
                        session.Messages = new ObservableCollection<MessageInfo>(session.Messages);
                        return true;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择一个会话！");
            }
            return false;
        }

        /// <summary>
        /// 实现分页
        /// </summary>
        /// <param name="shopId">店铺ID</param>
        /// <param name="offset">偏移量</param>
        public void GetProducts(int shopId, int offset)
        {
            // Offset 0 replaces Products with the first page; any other offset appends the page to
            // the existing list. On error the list is reset to empty and the message box names
            // product loading.
            ProductIsWait = true;
            ThreadProxy.Execute(() =>
            {
                var shop = ShopBLL.ShopInfos.FirstOrDefault(s => s.ShopId == shopId);
                var products = _lazada.GetProductInfos(shop, offset);
                if (offset == 0)
                {
                    Products = new ObservableCollection<ProductInfo>(products);
                }
                else
                {
                    Products.AddRangeForThread(products);
                }
            }, result =>
            {
                ProductIsWait = false;

                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage("产品加载失败：" + result.Error.Message);

                    Products = new ObservableCollection<ProductInfo>();
                }
            });
        }

        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="buyerId"></param>
        public void GetOrders(int shopId, string buyerId)
        {
            // Replaces Orders with the buyer's orders for the shop; on error an empty read-only
            // list is set and the message box names order loading.
            OrderIsWait = true;
            ThreadProxy.Execute(() =>
            {
                var orders = _lazada.GetOrdersByBuyerId(shopId, buyerId);

                Orders = new ReadOnlyCollection<OrderInfo>(orders);
            }, result =>
            {
                OrderIsWait = false;

                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage("订单加载失败：" + result.Error.Message);

                    Orders = new ReadOnlyCollection<OrderInfo>(new List<OrderInfo>());
                }
            });
        }

        /// <summary>
        /// 保存客户分值等信息
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="sessionId"></param>
        /// <param name="rank"></param>
        public void SaveRank(int shopId, string sessionId, MsgRank? rank)
        {
            // Passes the rank, which may be null, straight to the Lazada service for that shop and
            // session.
            _lazada.SaveRank(shopId, sessionId, rank);
        }

        /// <summary>
        /// 转发
        /// </summary>
        public static readonly RelayCommand Relay = new RelayCommand(RelayExecuted, RelayCanExecuted);
        
        /// <summary>
        /// Always returns true, so the command is never disabled.
        /// </summary>
        private static bool RelayCanExecuted(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Opens a modal MessageRelay window for the message, passing the view model that owns it;
        /// nothing happens when the owner is not a MessageViewModel.
        /// </summary>
        private static void RelayExecuted(object parameter)
        {
            if (parameter != null)
            {
                MessageContent msg = parameter as MessageContent;
                MessageViewModel viewModel = msg.OwnerViewModel as MessageViewModel;
                if (viewModel != null)
                {
                    MessageRelay window = new MessageRelay(viewModel, msg);
                    window.ShowDialog();
                }
            }
        }

        public static readonly RelayCommand Copy = new RelayCommand(CopyExecuted, CopyCanExecuted);

        private static bool CopyCanExecuted(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Copies the text of a text message to the clipboard.
        /// </summary>
        private static void CopyExecuted(object parameter)
        {
            if (parameter != null)
            {
                MessageForContent content = parameter as MessageForContent;
                ClipboardUtility.SetText(content.Txt);
            }
        }
        

        public static readonly RelayCommand Favorites = new RelayCommand(FavoritesExecuted, FavoritesCanExecuted);
       
        private static bool FavoritesCanExecuted(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Saves the message as a favorite using the currently selected session's title and shop,
        /// then reports success or failure in a message box.
        /// </summary>
        private static void FavoritesExecuted(object parameter)
        {
            if (parameter != null)
            {
                MessageContent msg = parameter as MessageContent;

                MessageViewModel viewModel = msg.OwnerViewModel as MessageViewModel;
                if (viewModel != null)
                {
                    ThreadProxy.Execute<bool>(() =>
                    {
                        FavoritesModel favModel = new FavoritesModel
                        {
                            MessageType = msg.Type,
                            SendTime = msg.SendTime,
                            SessionName = viewModel.SelectSession.Title,
                            ShopId = viewModel.SelectSession.ShopId
                        };
                        // Only text and image messages add their content; other types are saved
                        // with just type, time, session name and shop.
                        switch (msg.Type)
                        {
                            case MessageTemplate.Txt:
                                {
                                    favModel.Txt = ((MessageForContent)msg).Txt;
                                    break;
                                }
                            case MessageTemplate.Img:
                                {
                                    MessageForImg imgMsg = (MessageForImg)msg;
                                    favModel.ImgUrl = imgMsg.ImgUrl;
                                    // Width and Height are converted with ToInt32 before being
                                    // stored on the model.
                                    favModel.Width = imgMsg.Width.ToInt32();
                                    favModel.Height = imgMsg.Height.ToInt32();
                                    break;
                                }
                        }
                        // The model is stored as JSON in a Favorites template whose name is a new
                        // GUID string, so saved entries never share a name.
                        return ApiClient.GetGtaTemplateInfoClient().Save(new GtaTemplateInfo { TemContext = JsonConvert.SerializeObject(favModel), Name = Guid.NewGuid().ToString(), TemType = TemplateType.Favorites });
                    }, result =>
                    {
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.Message);
                        }
                        else
                        {
                            // A null or non-bool result counts as failure.
                            if (result.Result as bool? ?? false)
                            {
                                MessageBoxHelper.ShowMessage("收藏成功");
                            }
                            else
                            {
                                MessageBoxHelper.ShowMessage("收藏失败");
                            }
                        }
                    });
                }
            }
        }
        

        public static readonly RelayCommand Recall = new RelayCommand(RecallExecuted, RecallCanExecuted);
       
        /// <summary>
        /// Allowed only for a MessageContent sent by the seller less than two minutes ago; a
        /// message sent 90 seconds ago passes, one sent exactly 120 seconds ago does not, since the
        /// comparison is strict.
        /// </summary>
        private static bool RecallCanExecuted(object parameter)
        {
            if (parameter != null)
            {
                MessageContent model = parameter as MessageContent;
                if (model != null && model.SendType == AccountType.seller)//暂只考虑Lazada平台并且是卖家发送的消息才可以撤回
                {
                    if (model.SendTime.AddMinutes(2) > DateTime.Now)//撤回时间在2分钟内
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Hands the message and the currently selected session to the owning view model's
        /// MessageRecall.
        /// </summary>
        private static void RecallExecuted(object parameter)
        {
            if (parameter != null)
            {
                MessageContent message = parameter as MessageContent;

                MessageViewModel viewModel = message.OwnerViewModel as MessageViewModel;
                if (viewModel != null)
                {
                    viewModel.MessageRecall(message, viewModel.SelectSession);
                }
            }
        }

        /// <summary>
        /// Recalls the message on a background thread for the shop that matches the message's
        /// ShopId; a success message is shown only when the recall returns true, and a false result
        /// shows nothing.
        /// </summary>
        private void MessageRecall(MessageContent message, SessionInfo session)
        {
            ThreadProxy.Execute<bool>(() =>
            {
                var shop = ShopBLL.ShopInfos.FirstOrDefault(s => s.ShopId == message.ShopId);
                bool recalled = _lazada.MessageRecall(shop, message.MessageId, message.SessionId);
                if (recalled)
                {
                    // Marks the message content itself as recalled so it can be displayed that
                    // way.
                    message.MessageStatus = MessageStatus.recall;

                    // Only text messages get a local system notice holding the old text; recalled
                    // images and other types add no notice.
                    if(message is MessageForContent)
                    {
                        MessageForSystem sysMsg = new MessageForSystem { recallContent = new Recall { oldMsgTxt = ((MessageForContent)message).Txt }, SendTime = DateTime.Now, SessionId = session.SessionId, txt = "你撤回了一条消息，请", IsLocal = true };
                        session.Messages.AddForThread(new MessageInfo { TemplateId = MessageTemplate.SysMsg, SendTime = DateTime.Now, SessionId = session.SessionId, Content = sysMsg });
                        // Same fresh-collection step as in Send, so the added notice shows up
                        // through the Messages property.
                        session.Messages = new ObservableCollection<MessageInfo>(session.Messages);
                    } 
                }
                return recalled;
            }, result =>
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    if (result.Result as bool? ?? false)
                    {
                        MessageBoxHelper.ShowMessage("撤回成功！");
                    }
                }
            });
        }
    }
}
