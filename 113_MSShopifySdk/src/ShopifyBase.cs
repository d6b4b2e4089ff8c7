using MS.Shopify.Sdk.DAL;
using MS.Shopify.Sdk.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace MS.Shopify.Sdk 
{
    public class ShopifyBase
    {
        /// <summary>
        /// This cache holds each shop's credential JSON by id for the life of the process; it is
        /// never cleared; GetInfo reads and writes it under a lock on itself.
        /// </summary>
        public static Dictionary<long, string> dics = new Dictionary<long, string>();

        /// <summary>
        /// StoreDomain and AccessToken are per thread: the static request helpers read the shop the
        /// last instance on the same thread set.
        /// </summary>
        [ThreadStatic]
        public static string StoreDomain;

        public static string ApiKey = "YOUR_API_KEY";

        public static string ApiToken = "YOUR_API_TOKEN";

        public static string RedirectUri = !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["ShopifyUrl"]) ? ConfigurationManager.AppSettings["ShopifyUrl"] : "http://www.shop-portal.example/Login/apilogin.aspx";

        [ThreadStatic]
        public static string AccessToken;

        public static string StoreDomainUrl
        {
            get { return ShopifySuper.GetAppSetting("ShopifyHost", "https://" + StoreDomain); }
        }

        public const string Version = "/admin/api/2019-04/";

        public static string SaveShopInfoUrl = ShopifySuper.GetAppSetting("ShopifyMemberUrl", ConfigurationManager.AppSettings["IsDebug"] == "true"?"http://203.0.113.85:8008": "https://erp2-member.shop-portal.example");
        public static string ApiVersion = "2023-04";

        /// <summary>
        /// This constructor sets the domain and token for the calls made on this thread.
        /// </summary>
        public ShopifyBase(string storeDomain, string accessToken = null)
        {
            StoreDomain = storeDomain;
            AccessToken = accessToken;
        }

        public ShopifyBase(long shopId)
        {
            GetInfo(shopId);
        }

        public void GetInfo(long id)
        {
            // A cached shop skips the member-service call, so credentials updated there are not
            // seen until restart.
            string cached;
            bool found;
            lock (dics) { found = dics.TryGetValue(id, out cached); }
            if (found)
            {
                var data = JsonConvert.DeserializeObject<ShopifyShopDAL>(cached);
                StoreDomain = data.DomainUrl;
                AccessToken = data.Token;
            }
            else
            {
                StoreDomain = null;
                AccessToken = null;
                var url = SaveShopInfoUrl + "/Api/Member/SearchAuthrzeInfo";
                var parms = JsonConvert.SerializeObject(new { enterpriseId = id, platformType = "Shopify" });
                var resultStr = HttpHelper.HttpPost(url, parms);

                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    var result = JsonConvert.DeserializeObject<ShopInfoDAL>(resultStr);
                    if (result != null)
                    {
                        // If no token comes back, nothing is cached and the domain and token stay
                        // empty, so no earlier shop's are used.
                        if (result.Data?.AccessToken != null)
                        {
                            var data = JsonConvert.DeserializeObject<ShopifyShopDAL>(result.Data?.AccessToken);

                            if (data != null)
                            {
                                StoreDomain = data.DomainUrl;
                                AccessToken = data.Token;
                            }
                            // The entry is stored under a lock; a later fetch of the same id overwrites it.
                            lock (dics) { dics[id] = result.Data?.AccessToken; }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 帐号授权，数据传输到Member后台
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static bool UpdateShopInfo(ShopInfo info)
        {
            var url = SaveShopInfoUrl + "/Api/Member/SetAuthrizeInfo";

            var data = new DAL.Data
            {
                AccessToken = JsonConvert.SerializeObject(new ShopifyShopDAL
                {
                    Token = info.access_token,
                    DomainUrl = StoreDomain,
                }),
                AuthrizeAccount = info.associated_user.id.ToString(),
                AuthStateCode = string.Empty,
                AuthrizeCode = string.Empty,
                Authrized = true,
                EnterpriseId = 1,
                PlatformType = "Shopify",
                ShopAccount = info.associated_user.id.ToString(),
                LastUpdatedTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
            var resultStr = HttpHelper.HttpPost(url, JsonConvert.SerializeObject(data));
            if (!string.IsNullOrWhiteSpace(resultStr))
            {
                var result = JsonConvert.DeserializeObject<MemberInfoDAL>(resultStr);

                if (result != null)
                {
                    return result.Data;
                }
            }

            return false;
        }
    }
}
