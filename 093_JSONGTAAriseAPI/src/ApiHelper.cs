/*
 * Static helpers for the Arise channel. They get an authorization code and URL through MemberTool,
 * check whether authorization succeeded, and list the seller's Arise shops through a Miravia
 * seller client. They also turn error responses into AliApiException, log request and response
 * pairs as JSON, and check that a shop has an access token. GetShops passes the SDK response
 * through HandleError before reading its body. LoginVerifyOnlineShops is static state shared by
 * every caller of LoginVerify in this class.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using MS.Qm.SDK;
using MS.Miravia.SDK.Api;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using MS.Miravia.SDK;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Impl;
using MS.Miravia.SDK.Interface;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Dtos.Request;

namespace JSON.GTA.Arise.API
{
    public static class ApiHelper
    {
        /// <summary>
        /// Added to AppContext.AccountId before each MemberTool call, so an account id of 42 is
        /// sent as 100000042.
        /// </summary>
        const int IdPuls = 100000000;
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Returns a one-entry dictionary that maps the authorization code to the authorization
        /// URL.
        /// </summary>
        public static Dictionary<string, string> GetShopAuthrize()
        {
            // A null response gives a null key, which is reported before use, because a
            // Dictionary does not accept a null key.
            var r = new MemberTool(string.Empty, false).GetAliAuthrize(AppContext.AccountId + IdPuls);
            var dts = new Dictionary<string, string>();
            var key = r?.Data?.AuthrizeCode;
            if (key == null)
            {
                throw new Exception("获取授权信息失败，请稍后重新操作");
            }
            dts[key] = r?.Data?.AuthrizeUrl;
            return dts;
        }

        /// <summary>
        /// Returns the account with its refresh and access tokens only when the response status is
        /// true and Authrized is true; any other outcome throws AliApiException with a fixed code.
        /// </summary>
        public static ThirdPartyAccount QueryAuthrizeStatus(string code)
        {
            var r = new MemberTool(string.Empty, false).QueryAliAuthrizeStatus(AppContext.AccountId + IdPuls, code);
            if (r.Status && r != null && r.Data?.Authrized == true)
            {
                return new ThirdPartyAccount(r?.Data?.AuthrizeAccount, r.Data.RefreshToken, r.Data.AccessToken);
            }
            throw new AliApiException("QueryAuthrizeStatus", "201908261532", "授权失败，未能获取到授权信息，请确认是否登陆授权页面，并同意授权！");
        }

        public static List<OnlineShop> GetShops(string accessToken)
        {
            IMiraviaSeller miraviaClient = new MiraviaSeller(new MiraviaAccountInfo
            {
                AccessToken = accessToken
            });
            var getlist = miraviaClient.Query();
            HandleError(getlist);

            var shops = new List<OnlineShop>();
            // Splits a channel such as "ARISE_ES" into group 1 "ARISE" and group 2 "ES". The site
            // text is parsed into ShopSite and falls back to UnKnown.
            Regex reg = new Regex(@"([^_]+)_([^_]+)");
            foreach (var item in getlist.Body.seller_relation_list)
            {
                var site = ShopSite.UnKnown;
                // A channel without an underscore does not match, so it skips the prefix test and
                // is still added with site UnKnown.
                if (reg.IsMatch(item.channel))
                {
                    site = reg.Match(item.channel).Groups[2].Value.ToEmun<ShopSite>(ShopSite.UnKnown);
                    if (reg.Match(item.channel).Groups[1].Value != "ARISE") continue;
                }
                shops.Add(new OnlineShop(0, ShopType.Arise, item.channel_seller_id.ToString())
                {
                    AccessToken = accessToken,
                    ShopSite = site,
                    Currency = item.channel_currency,
                    Nickname = item.channel_shop_name
                });
            }
            return shops;
        }

        /// <summary>
        /// Throws AliApiException with the response code and message when IsError reports failure;
        /// otherwise it returns and the caller can read the body.
        /// </summary>
        public static void HandleError<t>(MiraviaResponse<t> ariseResponse)
        {
            if (ariseResponse.IsError())
            {
                throw new AliApiException(ariseResponse.Code, ariseResponse.Message, ShopType.Arise);
            }
        }

        public static void LoggerInfo(string apiName, object request, object reponse)
        {
            // A null request or response adds nothing to the line, because string concatenation
            // treats null as empty.
            Logger.Info("Arise请求参数：" + apiName + " => " + request?.ToJsonData() + " ---> 奇门返回结果：" + reponse?.ToJsonData());
        }

        /// <summary>
        /// Only Arise shops get a channel name, built from the ShopSite enum name, so
        /// ShopSite.UnKnown gives "ARISE_UnKnown". Any other shop type gets an empty string.
        /// </summary>
        public static string GetChannel(OnlineShop CurrentShop)
        {
            var channeName = string.Empty;
            switch (CurrentShop.ShopType)
            {
                case ShopType.Arise:
                    {
                        return string.Format("ARISE_{0}", CurrentShop.ShopSite);
                    }
            }
            return channeName;
        }
        /// <summary>
        /// Ids of shops whose login event has already failed once; nothing here removes them.
        /// </summary>
        public static List<long> LoginVerifyOnlineShops = new List<long>();
        /// <summary>
        /// With a non-blank token it returns at once. With a blank token, a shop already listed
        /// fails straight away. Otherwise the login event is raised, and if it returns false the
        /// shop id is recorded and the call fails, so later calls skip the event.
        /// </summary>
        public static void LoginVerify(OnlineShop CurrentShop)
        {
            if (string.IsNullOrWhiteSpace(CurrentShop.AccessToken) && LoginVerifyOnlineShops.Contains(CurrentShop.ShopId))
            {
                throw new Exception($"网店末登录，请登录网店后重新操作");
            }
            if (string.IsNullOrWhiteSpace(CurrentShop.AccessToken) && !CurrentShop.RaiseLoginEvent(false))
            {
                if (!LoginVerifyOnlineShops.Contains(CurrentShop.ShopId))
                {
                    LoginVerifyOnlineShops.Add(CurrentShop.ShopId);
                }
                throw new Exception($"网店末登录，请登录网店后重新操作");
            }
        }
    }
}
