/*
 * Client for a background message service, kept as one shared instance per process. Before its
 * first request it logs in with the account's name and password to get a bearer token and sync
 * intervals. It then polls the order and logistics message feeds and reads or writes SMS settings.
 * Each account's read positions, the last message Ids, are kept in a BackgroundSetting. The
 * constructor loads this from the stored list, and SaveSetting writes it back after every poll, so
 * the next poll resumes where the last one stopped. All requests go through GetWebClient, which
 * logs in when no token is held.
 */
using JSON.GTA.Ali.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace JSON.GTA.Ali.API.Qm
{
    public class BackgroundApi
    {
        /// <summary>
        /// Bearer token set by Login. It stays empty until the first request triggers a login.
        /// </summary>
        private string authorization;
        private static BackgroundApi instance;
        /// <summary>
        /// One lock object guards both creation of the instance and the login.
        /// </summary>
        private static readonly object _instance = new object();
        #region 设置参数
        /// <summary>
        /// Read positions for the current account only. The other accounts' entries stay in storage
        /// and are merged back by SaveSetting.
        /// </summary>
        private BackgroundSetting Setting;
        /// <summary>
        /// The three intervals come from the login reply and stay 0 until a request has caused a
        /// login.
        /// </summary>
        public int SyncOrderInterval;
        public int SyncProductInterval;
        public int SyncLogisticsInterval;
        #endregion
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static BackgroundApi EnsureInstance()
        {
            // The null test is made under the lock, so concurrent first calls still create only
            // one instance.
            lock (_instance)
            {
                if (instance != null)
                {
                    return instance;
                }
                instance = new BackgroundApi();
                return instance;
            }
        }

        JSON.GTA.Entity.SettingKeys settingKey = JSON.GTA.Entity.SettingKeys.BackgroundSetting;
        /// <summary>
        /// 构造 后台API 类
        /// </summary>
        private BackgroundApi()
        {
            // The stored setting is a JSON array with one BackgroundSetting per account. The entry
            // whose ShopId matches AppContext.AccountId is chosen.
            string data = BLL.SettingBLL.CreateInstance().GetSetting(settingKey);
            if (!string.IsNullOrWhiteSpace(data))
            {
                try
                {
                    // An unreadable stored value throws here. The exception is swallowed and the
                    // defaults below are used.
                    BackgroundSetting[] settings = LinqExtension.ToJsonData<BackgroundSetting[]>(data);
                    if (settings.FirstOrDefault(o => o.ShopId == AppContext.AccountId) != null)
                    {
                        Setting = settings.FirstOrDefault(o => o.ShopId == AppContext.AccountId);
                    }
                }
                catch (Exception) { }
            }
            if (Setting == null)
            {
                // Without a stored entry, both positions start at 1.
                Setting = new BackgroundSetting { ShopId = AppContext.AccountId, LogisticsMessageId = 1, OrderMessageId = 1 };//默认第一次消除记录所有ID
            }

        }
        public void SaveSetting()
        {
            // Read-modify-write: the stored list is reloaded, every other account's entry is kept,
            // and the current account's entry is replaced by Setting.
            List<BackgroundSetting> settings = new List<BackgroundSetting>();
            try
            {
                // If the stored value cannot be read, the catch leaves the list empty, and only
                // the current account's entry is saved.
                BackgroundSetting[] savedSettings = LinqExtension.ToJsonData<BackgroundSetting[]>(BLL.SettingBLL.CreateInstance().GetSetting(settingKey));
                if (savedSettings != null)
                {
                    foreach (var item in savedSettings)
                    {
                        if (item.ShopId != AppContext.AccountId)
                            settings.Add(item);
                    }
                }
            }
            catch (Exception) { }
            settings.Add(Setting);
            BLL.SettingBLL.CreateInstance().SaveSetting(settingKey, LinqExtension.ToJsonData(settings));
        }
        /// <summary>
        /// 获取URL路径
        /// </summary>
        /// <returns></returns>
        private string GetUrl()
        {
            // The BackgroundApi app setting overrides the built-in address. Paths are appended
            // directly, so the value needs a trailing slash.
            if (!string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["BackgroundApi"]))
            {
                return System.Configuration.ConfigurationManager.AppSettings["BackgroundApi"];
            }
            return "https://msg.orderhub.example/";
        }
        /// <summary>
        /// 登录请求获取授权码
        /// </summary>
        private void Login()
        {
            lock (_instance)
            {
                // Checked again under the lock, so a thread that waited here does not log in a
                // second time once another thread has set the token.
                if (string.IsNullOrWhiteSpace(authorization))
                {
                    var body = LinqExtension.ToJsonData(new { UserName = AppContext.AccountName, Password = AppContext.AccountPassword });
                    using (WebClient webClient = new WebClient())
                    {
                        webClient.Headers["Content-Type"] = "application/json";
                        // UploadData sends a POST with the JSON credentials.
                        var result = Encoding.UTF8.GetString(webClient.UploadData(GetUrl() + "api/UserLogin/Login", System.Text.Encoding.UTF8.GetBytes(body)));
                        JObject jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
                        // The token and the sync intervals are all read from the reply's Data
                        // object.
                        this.authorization = jResult["Data"].Value<string>("Token");
                        SyncOrderInterval = jResult["Data"].Value<int>("SyncOrderInterval");
                        SyncProductInterval = jResult["Data"].Value<int>("SyncProductInterval");
                        SyncLogisticsInterval = jResult["Data"].Value<int>("SyncLogisticsInterval");
                    }
                }
            }
        }

        /// <summary>
        /// Maps the service's numeric order status to AliOrderState. Any code not listed, such as 4
        /// or 7, throws.
        /// </summary>
        public Entity.AliOrderState SetConvert(int orderStatus)
        {
            switch (orderStatus)
            {
                case 1:
                    return AliOrderState.WAIT_BUYER_PAY;
                case 2:
                    return AliOrderState.TRADE_CLOSED;

                case 3:
                    return AliOrderState.WAIT_CONFIRM_GOODS_RECEIPT;

                case 5:
                    return AliOrderState.PLACE_ORDER_SUCCESS;

                case 6:
                    return AliOrderState.IN_CANCEL;

                case 8:
                    return AliOrderState.WAIT_CONFIRM_GOODS;

                case 10:
                    return AliOrderState.WAIT_BUYER_CONFIRM_GOODS;

                case 12:
                    return AliOrderState.FINISHED;
                default:
                    throw new Exception("异常");
            }
        }

        /// <summary>
        /// 获取订单后台信息
        /// </summary>
        public OrderBackground[] OrderGetMessage()
        {
            List<OrderBackground> messages = new List<OrderBackground>();
            string result;
            JArray batch;
            do
            {
                // Requests the messages that follow the stored order position for this account.
                result = GetWebClient(GetUrl() + "api/Order/GetMessage", LinqExtension.ToJsonData(new { Id = Setting.OrderMessageId }));
                ApiHelper.LoggerInfo("api/Order/GetMessage", Setting.OrderMessageId.ToString(), result);
                JObject jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
                batch = jResult.Value<JArray>("Data");
                // The loop ends when the batch fails the IsEmptyAndGreaterThanZero check.
                if (!batch.IsEmptyAndGreaterThanZero()) break;
                foreach (JToken item in batch)
                {
                    // A row that fails to convert, for example one whose status code SetConvert
                    // rejects, is dropped without stopping the batch.
                    try
                    {
                        messages.Add(new OrderBackground()
                        {
                            Id = item.Value<int>("Id"),
                            OrderID = item.Value<long>("OrderID"),
                            ShopIdentity = item.Value<string>("ShopIdentity"),
                            OrderStatus = SetConvert(item.Value<int>("orderStatus")),
                            CreateTime = item.Value<DateTime>("CreateTime"),
                            StatusUpdateTime = item.Value<DateTime>("StatusUpdateTime"),
                        });
                    }
                    catch (Exception)
                    {
                    }
                }
                // The position moves to the highest Id in the batch, including rows that were
                // skipped above.
                Setting.OrderMessageId = Math.Max(Setting.OrderMessageId, batch.Max(i => i.Value<int?>("Id") ?? 0));
            } while (batch.Count == 1000);//如果小于1000 不循环获取
            // The position is saved before filtering, so filtered-out and skipped messages are not
            // fetched again.
            SaveSetting();
            //排除待付款及已关闭订单，按订单去重取最近1个
            messages = messages.Where(o => o.OrderStatus != Entity.AliOrderState.WAIT_BUYER_PAY && o.OrderStatus != Entity.AliOrderState.TRADE_CLOSED).GroupBy(o => o.OrderID).Select(o => (o.FirstOrDefault(i => i.StatusUpdateTime == o.Max(u => u.StatusUpdateTime)))).ToList();
            return messages.ToArray();
        }
        /// <summary>
        /// 获取物流单后台信息
        /// </summary>
        public LogisticsBackground[] LogisticsGetMessage()
        {
            List<LogisticsBackground> messages = new List<LogisticsBackground>();
            string result;
            JArray batch;
            do
            {
                // Same paging scheme as the order feed, but the position is LogisticsMessageId.
                result = GetWebClient(GetUrl() + "api/Logistics/GetMessage", LinqExtension.ToJsonData(new { Id = Setting.LogisticsMessageId }));
                ApiHelper.LoggerInfo("api/Logistics/GetMessage", Setting.LogisticsMessageId.ToString(), result);
                JObject jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
                batch = jResult.Value<JArray>("Data");
                if (!batch.IsEmptyAndGreaterThanZero()) break;
                foreach (JToken item in batch)
                {
                    // There is no per-row catch here, so one unreadable row makes the whole call
                    // throw before the position is saved.
                    messages.Add(new LogisticsBackground()
                    {
                        Id = item.Value<int>("Id"),
                        ShopIdentity = item.Value<string>("ShopIdentity"),
                        LogisticsOrderCode = item.Value<string>("LogisticsOrderCode"),
                        OldMailNo = item.Value<string>("OldMailNo"),
                        NewMailNo = item.Value<string>("NewMailNo"),
                        CreateTime = item.Value<DateTime>("CreateTime"),
                    });
                }
                // The position becomes the highest Id among all messages collected so far in this
                // call.
                Setting.LogisticsMessageId = messages.Max(i => i.Id);
            } while (batch.Count == 1000);//如果小于1000 不循环获取
            // Every collected message is returned, with no filtering or de-duplication.
            SaveSetting();
            return messages.ToArray();
        }
        /// <summary>
        /// 获取短信设置
        /// </summary>
        /// <returns></returns>
        public SmsSetting GetSms()
        {
            // Sends an empty JSON object. A successful reply without Data yields SMS enabled with
            // BeforeHour 3.
            string result = GetWebClient(GetUrl() + "api/SmsSet/GetSmsConfig", LinqExtension.ToJsonData(new { }));
            JObject jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
            if (jResult.Value<bool>("IsSuccess"))
            {
                if (jResult.Value<JObject>("Data") != null)
                {
                    return new SmsSetting(jResult["Data"].Value<bool>("EnableSms"), jResult["Data"].Value<int>("BeforeHour"));
                }
                return new SmsSetting(true, 3);
            }
            // A failed reply raises a plain Exception whose message is the error code and message
            // joined by a colon.
            throw new Exception(jResult.Value<string>("ErrorCode") + ":" + jResult.Value<string>("ErrorMessage"));
        }
        /// <summary>
        /// 设置短信设置
        /// </summary>
        /// <param name="sms"></param>
        /// <returns></returns>
        public bool SetSms(SmsSetting sms)
        {
            // Only the two SmsSetting values are sent. Success gives true, and failure throws
            // rather than returning false.
            string result = GetWebClient(GetUrl() + "api/SmsSet/SetSmsConfig", LinqExtension.ToJsonData(new { EnableSms = sms.EnableSms, BeforeHour = sms.BeforeHour }));
            JObject jResult = Newtonsoft.Json.Linq.JObject.Parse(result);
            if (jResult.Value<bool>("IsSuccess"))
            {
                return true;
            }
            throw new Exception(jResult.Value<string>("ErrorCode") + ":" + jResult.Value<string>("ErrorMessage"));
        }

        /// <summary>
        /// 封装WebClient
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        private string GetWebClient(string url, string body = null)
        {
            // Logs in lazily. The token then remains in use for all later requests of this
            // instance.
            if (string.IsNullOrWhiteSpace(authorization))
            {
                Login();
            }
            using (WebClient webClient = new WebClient())
            {
                webClient.Headers["Content-Type"] = "application/json";
                webClient.Headers["authorization"] = "Bearer " + authorization;
                // Every caller here passes a body, since its bytes are sent as the POST content.
                return Encoding.UTF8.GetString(webClient.UploadData(url, System.Text.Encoding.UTF8.GetBytes(body)));
            }
        }
    }
}
