/*
 * Pulls Lazada chat messages from the server in pages, resolves each sender's seller id to a local
 * shop, merges repeated records of the same message, groups them into sessions fetched from the
 * Lazada API, and stores the sessions and a high-water message id locally. The static MaxId is
 * that high-water mark, so all instances share one cursor: the constructor loads it from storage,
 * and GetMessage reads it as the start of each request, then advances and saves it after a poll.
 * The other methods pass read state, sending, upload, recall, rank and order calls to the API or
 * the local store. GetProductInfos keeps a product cache for each shop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.IM.Model;
using JSON.GTA.IM.API;
using JSON.GTA.IM.DAL;
using JSON.GTA.API.Contract;
using JSON.GTA.IM.BLL;
using JSON.GTA.BLL.Base;

namespace JSON.GTA.IM.BLL
{
    public class LazadaIMBLL : BLLBase
    {
        private LazadaApi _lazadaapi;
        private LazadaImDAL _lazadaimdal;
        private ShopBLL _shopBLL;
        /// <summary>
        /// Shared by every instance; it stays zero until GetId finds a stored Lazada value or a
        /// poll saves one.
        /// </summary>
        public static long MaxId { get; private set; }
        public LazadaIMBLL()
        {
            _lazadaapi = new LazadaApi();
            _lazadaimdal = new LazadaImDAL();
            _shopBLL = ShopBLL.CreateInstance();
            // Runs during construction so MaxId holds the stored cursor before the first
            // GetMessage poll.
            GetId();
        }
        public void GetId()
        {
            List<MaxRecodeId> maxIds = _lazadaimdal.GetMaxID();
            if (maxIds.IsEmptyAndGreaterThanZero())
            {
                // Takes the first stored record whose PlatformType is Lazada; when there is none,
                // or the list fails the IsEmptyAndGreaterThanZero check, MaxId keeps its current
                // value.
                var maxId = maxIds.FirstOrDefault(s => s.PlatformType == ShopType.Lazada)?.MaxId;
                if (maxId.HasValue)
                {
                    LazadaIMBLL.MaxId = maxId.Value;
                }
            }
        }
        /// <summary>
        /// 获取本地会话和消息
        /// </summary>
        /// <returns></returns>
        public List<SessionInfo> GetLocalMessage()
        {
            // Only shops in ShopBLL's cache with the Lazada platform contribute ids, so sessions
            // of other platforms or of uncached shops are not loaded.
            var containShops = _shopBLL.ShopInfos.Where(s => s.ShopPlatform == ShopType.Lazada);
            return _lazadaimdal.GetSessionInfos(containShops.Select(s => s.ShopId).ToList());
        }

        /// <summary>
        /// 获取远程数据
        /// </summary>
        /// <returns></returns>
        public List<SessionInfo> GetMessage()
        {
            // Seller ids that could not be matched to a shop; they are kept so the remote shop
            // lookup runs at most once per seller in this poll.
            List<string> noContainShopIds = new List<string>();
            List<MessageInfo> msgs = new List<MessageInfo>();
            // count is replaced by the page count of the server's TotalCount after the first
            // call, which sets how many times the loop requests.
            int count = 1;
            for (int i = 1; i <= count; i++)
            {
                // Every pass requests page i from MaxId, which does not change inside the loop.
                QueryInfo query = new QueryInfo() { StartId = MaxId, CurrentPage = i };
                PageList<LazadaMessage> list = ApiClient.GetIMessageClient().GetMessageList(query);
                if (i == 1)
                {
                    // Ceiling division: with TotalCount 45 and a PageSize of 20, (45 + 19) / 20 =
                    // 3 pages, while a TotalCount of 0 gives 0 and ends the loop after this first
                    // pass.
                    count = (list.TotalCount + query.PageSize - 1) / query.PageSize;
                }

                if (list.Data.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in list.Data)
                    {

                        // Looks in the cached shop list by ShopIdentity first, and asks ShopBLL
                        // for the shop by seller id only on a miss and only for a seller not
                        // already marked missing.
                        var shop = _shopBLL.ShopInfos.FirstOrDefault(s => s.ShopIdentity == item.sellerId);
                        if (shop == null && !noContainShopIds.Contains(item.sellerId))
                        {
                            shop = _shopBLL.GetShopByShopId(item.sellerId, ShopType.Lazada);
                        }
                        // Messages of sellers with no matching shop are left out of msgs, so they
                        // neither form sessions nor raise MaxId.
                        if (shop == null)
                        {
                            noContainShopIds.Add(item.sellerId);
                            continue;
                        }

                        MessageInfo msg = new MessageInfo()
                        {
                            Id = item.id,
                            AutoReply = item.autoReply,
                            FromAccountId = item.fromAccountId,
                            FromAccountType = (AccountType)item.fromAccountType,

                            MessageId = item.messageId,
                            ProcessMsg = item.processMsg,
                            SendTime = item.sendTime.ToDateTime(),
                            SessionId = item.sessionId,
                            ShopId = shop.ShopId,
                            SiteId = item.siteId,
                            Status = (MessageStatus)item.status,
                            TemplateId = (MessageTemplate)item.templateId,
                            ToAccountId = item.toAccountId,
                            ToAccountType = (AccountType)item.toAccountType,
                            Type = (MessageType)item.type,

                        };
                        // Content is built after the other fields so it can reuse the converted
                        // FromAccountType, SendTime and Status and the resolved ShopId.
                        msg.Content = MessageContent.CreateInstance(item.content, (MessageTemplate)item.templateId, msg.FromAccountType, msg.SendTime, msg.Status, msg.MessageId, msg.SessionId, msg.ShopId);
                        // The feed can carry several records for one MessageId; the first one seen
                        // is kept, and later ones can only update its Status and Content.
                        MessageInfo fr = msgs.FirstOrDefault(s => s.MessageId == msg.MessageId);
                        if (fr == null)
                        {
                            msgs.Add(msg);
                        }
                        else
                        {
                            // A recalled status is final and an equal status changes nothing, so
                            // such later records are ignored; otherwise, for example when a recall
                            // record follows an earlier one, the kept message takes the newer
                            // status and content.
                            if (fr.Status == MessageStatus.recall || fr.Status == msg.Status)
                            {
                                continue;
                            }
                            else
                            {
                                fr.Status = msg.Status;
                                fr.Content = msg.Content;
                            }
                        }
                    }
                }
            }
            if (msgs.Any())
            {
                // Maps each session id to the ShopId of its first collected message, so each
                // session is fetched only once, with that shop.
                Dictionary<string, int> iIds = msgs.GroupBy(s => s.SessionId).ToDictionary(x => x.Key, x => x.FirstOrDefault().ShopId);
                List<SessionInfo> sessions = new List<SessionInfo>();
                foreach (var item in iIds)
                {
                    // Finds the full shop info by ShopId in the cache; the session details come
                    // from the Lazada API, not from the message feed.
                    var session = _lazadaapi.GetSessionInfo(_shopBLL.ShopInfos.FirstOrDefault(s => s.ShopId == item.Value), item.Key);
                    if (session == null)
                    {
                        // A session that cannot be fetched is skipped; later sessions are still
                        // saved, yet MaxId still moves past its messages below.
                        continue;
                    }
                    // Messages are attached oldest first by SendTime, whatever order the pages
                    // returned them in.
                    var ms = msgs.Where(s => s.SessionId == item.Key).OrderBy(s => s.SendTime);

                    session.Messages = new System.Collections.ObjectModel.ObservableCollection<MessageInfo>(ms);
                    sessions.Add(session);
                }
                // Sessions are saved before the cursor moves. MaxId then becomes the largest Id
                // among all collected messages: ids 101, 105 and 103 give 105, which the next poll
                // sends as StartId.
                _lazadaimdal.SaveSession(sessions);
                LazadaIMBLL.MaxId = msgs.Max(s => s.Id);
                _lazadaimdal.SaveMaxID(new MaxRecodeId { PlatformType = ShopType.Lazada, MaxId = MaxId });
                // The alert plays only when the fetched sessions report unread messages and the
                // MessageSetterBLL singleton has tones turned on; any failure loading or playing
                // the sound is swallowed, so the sessions are still returned.
                if (sessions.Sum(s => s.UnreadCount) > 0)
                {
                    //播放提示音
                    if (MessageSetterBLL.MsgSetterBLL.IsPayTones)
                    {
                        try
                        {
                            System.Media.SoundPlayer player = new System.Media.SoundPlayer();
                            // The wav file is looked up in the application's executable folder.
                            player.SoundLocation = System.IO.Path.Combine(AppUtility.ExecPath, "9478.wav");
                            player.Play();
                        }

                        catch
                        { }
                    }
                }
                return sessions;
            }
            // Null, not an empty list, means the poll collected no messages, so callers must check
            // for it.
            return null;
        }
        /// <summary>
        /// 会话未读数至0
        /// </summary>
        /// <param name="sessionInfo"></param>
        /// <returns></returns>
        public bool SetReadSession(SessionInfo sessionInfo)
        {
            // A session already at zero unread makes no API call and returns false.
            if (sessionInfo.UnreadCount > 0)
            {
                var shop = _shopBLL.ShopInfos.FirstOrDefault(s => s.ShopId == sessionInfo.ShopId);
                // The API gets the session's LastMessageId as the read point. Only on success is
                // the count set to zero in memory and in the local store, so a failed call leaves
                // both unchanged.
                bool isSuccess = _lazadaapi.SetReadSession(shop, sessionInfo.SessionId, sessionInfo.LastMessageId);
                if (isSuccess)
                {
                    sessionInfo.UnreadCount = 0;
                    _lazadaimdal.UpdateSessionReadCount(sessionInfo.SessionId, 0);

                }
                return isSuccess;
            }
            return false;
        }
        /// <summary>
        /// 消息发送
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public string Send(ImShopInfo shop, SendMessage message)
        {
            return _lazadaapi.SendMessage(shop, message);
        }
        /// <summary>
        /// 上传图片
        /// </summary>
        /// <returns></returns>
        public string UploadImage(ImShopInfo shop, string imgUrl)
        {
            return _lazadaapi.UploadImage(shop, imgUrl);
        }
        /// <summary>
        /// 消息撤回
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="messageId"></param>
        /// <returns></returns>
        public bool MessageRecall(ImShopInfo shop, string messageId, string sessionId)
        {
            // The API receives sessionId before messageId, the reverse of this method's parameter
            // order.
            return _lazadaapi.MessageRecall(shop, sessionId, messageId);
        }

        /// <summary>
        /// Cached product pages, keyed by ShopId; each list grows as later pages are appended.
        /// </summary>
        public Dictionary<int, List<ProductInfo>> productDict = new Dictionary<int, List<ProductInfo>>();
        /// <summary>
        /// Lets only one caller at a time use productDict, so two concurrent callers cannot both
        /// fetch and append the same page.
        /// </summary>
        private readonly object productDictLock = new object();
        /// <summary>
        /// 获取商品信息
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public List<ProductInfo> GetProductInfos(ImShopInfo shop, int offset)
        {
            lock (productDictLock)
            {
                List<ProductInfo> list;
                if (productDict.TryGetValue(shop.ShopId, out list))
                {
                    // An offset equal to the cached count asks for the next page: it is fetched
                    // from that offset, appended to the cache, and only the new items are
                    // returned. For example, with 20 products cached, offset 20 fetches from 20,
                    // while offset 0 or 10 returns the whole cached list without an API call.
                    if (offset == list.Count)
                    {
                        var result = _lazadaapi.GetProductList(shop, offset);
                        if (result.IsEmptyAndGreaterThanZero())
                        { list.AddRange(result); }
                        return result;
                    }
                    return list;
                }
                else
                {
                    var result = _lazadaapi.GetProductList(shop, offset);
                    // The first fetch for a shop stores the returned list object itself as the
                    // cache entry.
                    productDict.Add(shop.ShopId, result);
                    return result;
                }
            }
        }
        /// <summary>
        /// 会话级别
        /// </summary>
        /// <param name="rank"></param>
        public void SaveRank(int shopId, string sessionId, MsgRank? rank)
        {
            _lazadaimdal.SaveMsgRank(sessionId, shopId, rank);
        }

        /// <summary>
        /// 会话更新
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="unreadCount"></param>
        public void UpdateSessionReadCount(string sessionId, int unreadCount)
        {
            _lazadaimdal.UpdateSessionReadCount(sessionId, unreadCount);
        }
        /// <summary>
        /// 共用订单
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        public void GetOrderInfos(ImShopInfo shop, DateTime? startTime = null, DateTime? endTime = null)
        {
            // The startTime argument is always replaced by the shop's stored update time, and a
            // null stored time falls back to 160 days before now.
            startTime = _lazadaimdal.GetShopUpdateTime(shop.ShopId);
            long count = 0;
            int i = 0;
            int lmit = 100;
            if (startTime == null)
            {
                startTime = DateTime.Now.AddDays(-160);
            }
            if (endTime == null)
            {
                endTime = DateTime.Now;
            }
            // Requests 100 orders at a time: pass i asks for offset i * 100, so the third pass
            // starts at 200. The loop stops once the count reported through the out parameter is
            // below 100.
            while (true)
            {
                var list = _lazadaapi.GetOrderInfos(shop, startTime, endTime, i * lmit, lmit, out count);
                if (list.IsEmptyAndGreaterThanZero())
                {
                    _lazadaimdal.SaveOrderInfo(list);
                }
                if (count < lmit)
                {
                    break;
                }
                i++;
            }
            // Stores endTime as the shop's new update time, so the next call starts where this one
            // ended.
            if (endTime != null)
            {
                _lazadaimdal.SaveShopUpdateTime(shop.ShopId, endTime.Value);
            }
        }
        /// <summary>
        /// 通过买家id获取订单id列表
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="buyerId"></param>
        /// <returns></returns>
        public List<OrderInfo> GetOrdersByBuyerId(int shopId, string buyerId)
        {
            return _lazadaimdal.GetOrdersByBuyerId(shopId, buyerId);
        }
    }
}
