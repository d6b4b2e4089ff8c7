/*
 * Builds authenticated SDK clients for Choice shops and the values they need. The Create methods
 * and GetQmApi share one rule: a shop without an access token is marked unauthorized, and a login
 * is attempted while retryCount is above zero. The method then calls itself again or throws
 * UnauthorizedException. GetShops turns the seller relations of an access token into OnlineShop
 * objects whose ShopIdentity is cn-channelSellerId, and GetShopCn, GetChannelSellerId and
 * GetChannel read these parts back. GetShopAuthrize yields a code that QueryAuthrizeStatus later
 * checks, and HandleError and LoggerInfo serve the image calls.
 */
using JSON.GTA.Ali.API;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Impl;
using MS.Miravia.SDK.Interface;
using MS.Qm.Sdk;
using MS.Qm.SDK.Common;
using MS.Qm.SDK;
using QimenCloud.Api;
using System.Collections.Generic;
using QmSdk = MS.Qm.Sdk.QimenTools;

namespace JSON.GTA.Choice.API
{
    /// <summary>
    /// AE奇门SDK
    /// </summary>
    public class SdkAriseLogin
    {
        /// <summary>
        /// 线上环境要+1亿
        /// </summary>
        private const int IdPuls = 100000000;//线上环境奇门+1亿

        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// 建立对接服务 图片接口
        /// </summary> 
        public static MiraviaImage CreateMiraviaImage(OnlineShop CurrentShop, int retryCount = 0)
        {
            // retryCount defaults to 0, so by default a missing token throws at once without a
            // login. Example: with retryCount 1 and a successful login, the call repeats with 0,
            // and if the token is still blank it throws.
            if (string.IsNullOrWhiteSpace(CurrentShop.AccessToken))
            {
                CurrentShop.Authrized = false;
                if (retryCount > 0 && AliShopBLL.Current.Login(CurrentShop))
                {
                    return CreateMiraviaImage(CurrentShop, retryCount - 1);
                }
                else
                {
                    throw new UnauthorizedException();
                }
            }
            var arise = new MiraviaImage(new MiraviaAccountInfo
            {
                AccessToken = CurrentShop.AccessToken
            });
            return arise;
        }

        public static AliChoiceProduct CreateAliChoiceProduct(OnlineShop CurrentShop, int retryCount = 0)
        {
            // Same token check and retry rule as CreateMiraviaImage, returning a product client.
            if (string.IsNullOrWhiteSpace(CurrentShop.AccessToken))
            {
                CurrentShop.Authrized = false;
                if (retryCount > 0 && AliShopBLL.Current.Login(CurrentShop))
                {
                    return CreateAliChoiceProduct(CurrentShop, retryCount - 1);
                }
                else
                {
                    throw new UnauthorizedException();
                }
            }
            var arise = new AliChoiceProduct(new MiraviaAccountInfo
            {
                AccessToken = CurrentShop.AccessToken
            });
            return arise;
        }

        public static AliChoiceWarehouseProduct CreateAliChoiceWarehouse(OnlineShop CurrentShop, int retryCount = 0)
        {
            // Same token check and retry rule as CreateMiraviaImage, returning a warehouse product
            // client.
            if (string.IsNullOrWhiteSpace(CurrentShop.AccessToken))
            {
                CurrentShop.Authrized = false;
                if (retryCount > 0 && AliShopBLL.Current.Login(CurrentShop))
                {
                    return CreateAliChoiceWarehouse(CurrentShop, retryCount - 1);
                }
                else
                {
                    throw new UnauthorizedException();
                }
            }
            var arise = new AliChoiceWarehouseProduct(new MiraviaAccountInfo
            {
                AccessToken = CurrentShop.AccessToken
            });
            return arise;
        }

        public static IAliChoiceOrder CreateAliChoiceOrder(OnlineShop CurrentShop, int retryCount = 0)
        {
            // Same token check and retry rule as CreateMiraviaImage, returning an order client
            // typed as IAliChoiceOrder.
            if (string.IsNullOrWhiteSpace(CurrentShop.AccessToken))
            {
                CurrentShop.Authrized = false;
                if (retryCount > 0 && AliShopBLL.Current.Login(CurrentShop))
                {
                    return CreateAliChoiceOrder(CurrentShop, retryCount - 1);
                }
                else
                {
                    throw new UnauthorizedException();
                }
            }
            var arise = new AliChoiceOrder(new MiraviaAccountInfo
            {
                AccessToken = CurrentShop.AccessToken
            });
            return arise;
        }

        /// <summary>
        /// 奇门API
        /// </summary>
        public static QmSdk GetQmApi(OnlineShop currentShop, int retryCount = 1)
        {
            // Unlike the Create methods, retryCount defaults to 1 here, so one login is attempted
            // before UnauthorizedException is thrown.
            if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
            {
                currentShop.Authrized = false;
                if (retryCount > 0 && AliShopBLL.Current.Login(currentShop))
                {
                    return GetQmApi(currentShop, retryCount - 1);
                }
                throw new UnauthorizedException();
            }
            // The client is built from the shop's cn part and the application account's id, name
            // and password; the shop token is only checked above.
            return new QmSdk(GetShopCn(currentShop), new UserInfo(AppContext.AccountId, AppContext.AccountName, AppContext.AccountPassword), false);
        }
        /// <summary>
        /// 根据AccessToken获取店铺列表
        /// </summary> 
        public static List<OnlineShop> GetShops(string accessToken, string cn)
        {
            var api = new MiraviaSeller(new MiraviaAccountInfo { AccessToken = accessToken });
            var response = (api as IMiraviaSeller).Query();
            List<OnlineShop> result = new();
            // Splits a channel such as AE_GLOBAL into AE and GLOBAL.
            System.Text.RegularExpressions.Regex regex = new("([^_]+)_([^_]+)");
            foreach (var item in response.Body.seller_relation_list)
            {
                //业务化处理
                if (item.business_type == "ONE_STOP_SERVICE")
                {
                    // Only ONE_STOP_SERVICE relations become shops. Example: AE_GLOBAL gives
                    // Global, AE_XX gives XX parsed by ToEmun with UnKnown as fallback, a matching
                    // channel with another prefix is skipped, and a channel without an underscore
                    // keeps UnKnown and is still added.
                    var ae = ShopSite.UnKnown;
                    if (regex.IsMatch(item.channel))
                    {
                        if (regex.Match(item.channel).Groups[2].Value == "GLOBAL")
                        {
                            ae = ShopSite.Global;
                        }
                        else
                        {
                            ae = regex.Match(item.channel).Groups[2].Value.ToEmun(ShopSite.UnKnown);
                        }
                        if (regex.Match(item.channel).Groups[1].Value != "AE") continue;//只需要aerise业务
                    }
                    // ShopIdentity takes the form cn-channelSellerId that GetShopCn and
                    // GetChannelSellerId split; the id argument is 0.
                    result.Add(new OnlineShop(0, ShopType.Choice, cn + "-" + item.channel_seller_id)
                    {
                        AccessToken = accessToken,
                        ShopSite = ae,
                        Currency = item.channel_currency,
                        Nickname = item.channel_shop_name
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// 获取授权url
        /// </summary> 
        public static Dictionary<string, string> GetShopAuthrize()
        {
            // The reply's authorization code and URL are returned as a single dictionary entry.
            AuthrizeInfo result = new MemberTool(string.Empty, false).GetAliAuthrize(AppContext.AccountId + IdPuls);
            Dictionary<string, string> dict = new();
            string code = result?.Data?.AuthrizeCode;
            // The authorization code is the key and the URL the value; a missing code is reported
            // before use, because a Dictionary does not accept a null key.
            if (code == null)
            {
                throw new System.Exception("获取授权信息失败，请稍后重新操作");
            }
            dict[code] = result?.Data?.AuthrizeUrl;
            return dict;
        }

        public static ThirdPartyAccount QueryAuthrizeStatus(string code)
        {
            EnterpriseShopInfo result = new MemberTool(string.Empty, false).QueryAliAuthrizeStatus(AppContext.AccountId + IdPuls, code);
            // Succeeds only when the call status and the Authrized flag are both true; any other
            // outcome, including an account not yet authorized, throws with a fixed code.
            if (result.Status && result?.Data?.Authrized == true)
            {
                return new ThirdPartyAccount(result?.Data?.AuthrizeAccount, result.Data.RefreshToken, result.Data.AccessToken);
            }
            throw new AliApiException("QueryAuthrizeStatus", "201908261532", "授权失败，未能获取到授权信息，请确认是否登陆授权页面，并同意授权！");
        }

        /// <summary>
        /// api返回数据异常处理
        /// </summary>
        public static void HandleError<t>(MiraviaResponse<t> ariseResponse)
        {
            if (ariseResponse.IsError())
            {
                // The message is compared in lower case; on the one-second rate-limit ban the
                // thread waits one second before throwing, so a caller that retries after the
                // exception starts once the ban is over.
                if (ariseResponse.Message.ToLower().Contains("api access frequency exceeds the limit. this ban will last 1 seconds"))
                {
                    System.Threading.Thread.Sleep(1000);
                }
                // Every error reply throws here; a non-error reply returns with no effect.
                throw new AliApiException(ariseResponse.Code, ariseResponse.Message, ShopType.Choice);
            }
        }

        public static void LoggerInfo(string apiName, object request, object reponse)
        {
            // Both objects are serialized with ToJsonData; a null request or reply adds nothing to
            // the line.
            Logger.Info("Choice请求参数：" + apiName + " => " + request?.ToJsonData() + " ---> 奇门返回结果：" + reponse?.ToJsonData());
        }

        public static string GetShopCn(OnlineShop CurrentShop)
        {
            // Example: abc-123 gives abc; an identity without a hyphen is returned whole. The
            // class [^_] also matches hyphens, so in a-b-c the last hyphen splits it, giving a-b.
            System.Text.RegularExpressions.Regex regex = new("([^_]+)-([^_]+)");
            if (regex.IsMatch(CurrentShop.ShopIdentity))
            {
                return regex.Match(CurrentShop.ShopIdentity).Groups[1].Value;
            }
            return CurrentShop.ShopIdentity;
        }
        public static long GetChannelSellerId(OnlineShop CurrentShop)
        {
            System.Text.RegularExpressions.Regex regex = new("([^_]+)-([^_]+)");
            if (regex.IsMatch(CurrentShop.ShopIdentity))
            {
                // Example: abc-123 gives 123, and a-b-c gives c; an identity without a hyphen is
                // converted whole.
                return regex.Match(CurrentShop.ShopIdentity).Groups[2].Value.ToInt64(0L);
            }
            return CurrentShop.ShopIdentity.ToInt64(0L);
        }

        public static string GetChannel(OnlineShop CurrentShop)
        {
            string result = string.Empty;
            // Only Choice shops get a channel such as AE_GLOBAL; every other shop type gets an empty
            // string.
            switch (CurrentShop.ShopType)
            {
                case ShopType.Choice:
                    // Mirrors the channel parsing in GetShops, so a site read from AE_GLOBAL or
                    // AE_XX maps back to the same channel text.
                    result = "AE_" + (CurrentShop.ShopSite == ShopSite.Global ? "GLOBAL" : CurrentShop.ShopSite.ToString());
                    break;
            }
            return result;
        }

    }
}
