/*
 * Holds the same authorization, shop listing, error, logging, channel and login-check helpers as
 * ApiHelper, but with its own logger and its own static LoginVerifyOnlineShops list.
 * ProductImageAPI calls LoginVerify from this class, so this list is the one that records its
 * shops. GetShopAuthrize returns a code with its URL. QueryAuthrizeStatus takes a code and returns
 * the account and tokens once the response reports authorization.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Impl;
using MS.Miravia.SDK.Interface;
using MS.Qm.SDK;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Arise.API
{
    public class SdkAriseLogin
    {
        public static ILog Logger = LogProvider.GetCurrentClassLogger();
        /// <summary>
        /// Offset added to AppContext.AccountId for both MemberTool calls, so account 7 is sent as
        /// 100000007.
        /// </summary>
        const int IdPuls = 100000000;

        public static Dictionary<string, string> GetShopAuthrize()
        {
            var r = new MemberTool(string.Empty, false).GetAliAuthrize(AppContext.AccountId + IdPuls);
            var dts = new Dictionary<string, string>();
            var key = r?.Data?.AuthrizeCode;
            // A null AuthrizeCode is reported before use, because a Dictionary does not accept a null key.
            if (key == null)
            {
                throw new Exception($"获取授权信息失败，请稍后重新操作");
            }
            dts[key] = r?.Data?.AuthrizeUrl;
            return dts;
        }

        public static ThirdPartyAccount QueryAuthrizeStatus(string code)
        {
            var r = new MemberTool(string.Empty, false).QueryAliAuthrizeStatus(AppContext.AccountId + IdPuls, code);
            // Succeeds only when Status and Authrized are both true; anything else throws
            // AliApiException with a fixed code.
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
            // For "ARISE_ES", group 1 is "ARISE" and group 2 is "ES". Channels with other prefixes
            // are skipped, while a channel with no underscore is kept with site UnKnown.
            Regex reg = new Regex(@"([^_]+)_([^_]+)");
            foreach (var item in getlist.Body.seller_relation_list)
            {
                var site = ShopSite.UnKnown;
                if (reg.IsMatch(item.channel))
                {
                    // Site text that does not parse falls back to ShopSite.UnKnown.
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
        /// Turns an error response into AliApiException with its code and message; a successful
        /// response passes through without effect.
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
            // A null request or response contributes nothing, since concatenating null gives empty
            // text.
            Logger.Info("Arise请求参数：" + apiName + " => " + request?.ToJsonData() + " ---> 奇门返回结果：" + reponse?.ToJsonData());
        }

        public static string GetChannel(OnlineShop CurrentShop)
        {
            var channeName = string.Empty;
            switch (CurrentShop.ShopType)
            {
                case ShopType.Arise:
                    {
                        // The ShopSite enum name is appended, so UnKnown gives "ARISE_UnKnown";
                        // other shop types fall through to an empty string.
                        return string.Format("ARISE_{0}", CurrentShop.ShopSite);
                    }
            }
            return channeName;
        }
        /// <summary>
        /// Shared by all callers of this class. Once an id is added it stays, so later blank-token
        /// checks for that shop fail without raising the login event again.
        /// </summary>
        public static List<long> LoginVerifyOnlineShops = new List<long>();
        public static void LoginVerify(OnlineShop CurrentShop)
        {
            if (string.IsNullOrWhiteSpace(CurrentShop.AccessToken) && LoginVerifyOnlineShops.Contains(CurrentShop.ShopId))
            {
                throw new Exception($"网店末登录，请登录网店后重新操作");
            }
            // The login event runs only for a blank token on a shop not yet listed. If the event
            // returns true, the call returns without checking the token again.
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
