/*
 * Shared plumbing for Lazada calls: it builds SDK clients from a shop's access token and country
 * prefix, recovers from expired tokens, maps Lazada error text to Chinese messages, loads images
 * and turns error responses into exceptions. Token recovery runs HandAuth, then
 * RefreshAccessToken, which first asks the backend login service for a newer token. Only when that
 * fails does it fall back to saveAccessInfo, which refreshes with Lazada through LoginAPI and
 * writes the result back to the backend. HandError and setError log each error code to the
 * error-help service and then throw; setError also records per-shop publish blocks in the static
 * keys map for the life of the process.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Exceptions;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using Ms.Lazada;
using Ms.Lazada.API.Product;
using Ms.Lazada.Model;
using Ms.Lazada.Model.Response;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace JSON.GTA.Lazada.API
{
    internal static class APIHelper
    {
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Lookup from raw Lazada error text to a Chinese message, filled lazily by GetErrorCn on
        /// its first call.
        /// </summary>
        private static Dictionary<string, string> _lazadaErrorDic = new Dictionary<string, string>();

        /// <summary>
        /// Serialises HandAuth so only one token refresh runs at a time.
        /// </summary>
        private static readonly object lockObject = new object();

        public static void LoggerInfo(string apiName, string dictParam, object reponse)
        {
            Logger.Info(string.Format("LAZADA请求参数：{0} => {1} ---> LAZADA返回结果：{2}", apiName, dictParam, reponse));
        }

        /// <summary>
        /// Builds a product SDK client; if the shop has no token, the login event must succeed
        /// first or UnauthorizedException is thrown.
        /// </summary>
        public static LazadaTools GetLazadaApi(OnlineShop currentShop)
        {
            if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
            {
                if(!currentShop.RaiseLoginEvent(false))
                    throw new UnauthorizedException();
            }

            // ShopIdentity must contain '_'; the text before the first '_' is the country code,
            // e.g. "SG_123" gives "SG", parsed with CountryEnum.MY passed as the fallback.
            var cn = currentShop.ShopIdentity.Substring(0, currentShop.ShopIdentity.IndexOf('_'));
            var country = cn.ToEmun<CountryEnum>(CountryEnum.MY);
            return new LazadaTools(currentShop.AccessToken, country, false);
        }
        /// <summary>
        /// Same token check and country parsing as GetLazadaApi, but returns the marketing SDK
        /// client.
        /// </summary>
        public static MarketingTools GetLazadaMarketingApi(OnlineShop currentShop)
        {
            if (string.IsNullOrWhiteSpace(currentShop.AccessToken))
            {
                if (!currentShop.RaiseLoginEvent(false))
                    throw new UnauthorizedException();
            }

            var cn = currentShop.ShopIdentity.Substring(0, currentShop.ShopIdentity.IndexOf('_'));
            var country = cn.ToEmun<CountryEnum>(CountryEnum.MY);
            return new MarketingTools(currentShop.AccessToken, country, false);
        }

        /// <summary>
        /// Returns true when the error was an expired token and it was recovered, false for any
        /// other message, and throws when neither refresh nor re-login works.
        /// </summary>
        public static bool HandAuth(OnlineShop shop, string errorCode, string message)
        {
            lock (lockObject)
            {
                // Only this exact Lazada text triggers recovery; other auth errors return false
                // and are left to the caller.
                if (message != null && message.Contains("The specified access token is invalid or expired"))
                {
                    lock (lockObject)
                    {
                        try
                        {
                            // Success here means the shop now holds a usable access token, so the
                            // caller can retry its request.
                            RefreshAccessToken(shop);
                            return true;
                        }
                        catch
                        {
                            // Any refresh failure falls back to an interactive login; if that is
                            // refused too, the caller gets an exception rather than false.
                            if (shop.RaiseLoginEvent(false))
                            {
                                return true;
                            }
                            else
                            {
                                throw new Exception("店铺授权信息无效，请重新授权店铺！");
                            }
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Prefers the token stored by the backend, since another client may have refreshed it
        /// already; it calls Lazada itself only when the backend has nothing newer.
        /// </summary>
        public static void RefreshAccessToken(OnlineShop online)
        {
            var info = ApiClient.GtaLoginClient(ApiClient.GetMemberInfo()).GetShopById(online.ShopId);
            if (info != null && !string.IsNullOrWhiteSpace(info.ShopAccessToken))
            {
                online.RefreshToken = info.ShopRefreshToken;
                // An identical token means the backend copy is the stale one, so a real refresh
                // through Lazada is needed.
                if (info.ShopAccessToken == online.AccessToken)
                {
                    saveAccessInfo(online);
                }
                else
                {
                    online.AccessToken = info.ShopAccessToken;
                }
            }
            else
            {
                // With no backend record or no stored token, the refresh goes straight to Lazada
                // using the shop's current refresh token.
                saveAccessInfo(online);
            }
        }
        /// <summary>
        /// Refreshes the token with Lazada, then saves both tokens to the backend as a Short
        /// update; the shop object changes only if the backend accepts the save.
        /// </summary>
        public static void saveAccessInfo(OnlineShop online)
        {
            // RefreshShopToken returns null for a blank refresh token or any failure, which lands
            // in the else branch and throws.
            var info = new LoginAPI().RefreshShopToken(online.RefreshToken);
            if (info != null && !string.IsNullOrWhiteSpace(info.AccessToken))
            {
                // If the backend rejects the update, the new tokens are dropped and the shop keeps
                // its old values without an error.
                if (ApiClient.GtaLoginClient(ApiClient.GetMemberInfo()).UpdateToken(new GtaUpdateTokenReq()
                {
                    AccessToken = info.AccessToken,
                    RefreshToken = info.RefreshToken,
                    ShopId = online.ShopId,
                    UpdateType = TokenUpdateType.Short
                }))
                {
                    online.RefreshToken = info.RefreshToken;
                    online.AccessToken = info.AccessToken;
                }
            }
            else
            {
                throw new ApiException("刷新授权失败！");
            }
        }
        /// <summary>
        /// 获得Lazada错误信息
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static string GetErrorCn(string msg)
        {
            // Blank input gets a generic retry message. Otherwise the lookup tries an exact key
            // match, then the first key contained in msg in dictionary order, then a rate-limit
            // check, and returns msg unchanged if nothing matches. For example, "E207: SKU not
            // exist (item 5)" misses the exact match but contains "E207: SKU not exist", so it
            // maps to the SKU-not-found text.
            if (string.IsNullOrWhiteSpace(msg))
            {
                return "接口异常请重试!";
            }
            if (_lazadaErrorDic == null || !_lazadaErrorDic.Any())
            {
                _lazadaErrorDic = new Dictionary<string, string>
                {
                    {"Seller sku is exist","SellerSku已存在"},
                    {"Seller SKU exists.","SellerSku已存在"},
                    {"SELLER_SKU_NOT_FOUND","填写的Sku有的不存在"},
                    {"E207: SKU not exist","填写的Sku有的不存在"},
                    {"IMAGE_DIMENSION_BELOW_LOWER_LIMIT-Image min height [330], min width[330].","图片最小宽度330,最小高度330"},
                    {"Seller SKU duplicates.","SellerSKU重复"},
                    {"Please review product price to ensure accuracy. For more info please refer to our product pricing guidelines","折扣价不能超过80%,价格必须在1-1500美元之间"},
                    {"SKU_PROMOTION_START_DATE_FORMAT_ERROR","促销时间填写有误"},
                    {"Invalid global salePrice", "多站点发布产品促销价必填,请重新填写!"},
                    {"The specified access token is invalid or expired","授权过期,请重新授权操作"},
                    {"size is mandatory, please select one at least, Value is required and can not be empty","商品规格中尺寸必填,请选择后发布"},
                    {"Can not edit product of locking","目前产品锁定状态,不能编辑!"},
                    {"To ensure stability of service, this API service is disabled, please get more information from Notice.","7月10日〜7月12日年中大促禁止发布编辑产品"},
                    {"E006: Unexpected internal error","目前仅支持马来西亚站点产品发布编辑可同时发布到其它站点,请检查当前店铺站点是否符合!"},
                    {"Sale price discount at Global should not be more than or equal to 50%. Currently, price is 16.00 CNY, and sale price is 8.00 CNY.","促销价应该高于售价的50%"},
                    {"E500: Create product failed","生产站点为菲律宾站点,需按菲律宾站点产品要求发布!"}
                };
            }
            if (_lazadaErrorDic.ContainsKey(msg))
            {
                return _lazadaErrorDic[msg];
            }
            else
            {
                // Substring matching lets Lazada messages carrying extra context still map; when
                // several keys match, the one enumerated first wins.
                foreach (var item in _lazadaErrorDic)
                {
                    if (msg.Contains(item.Key))
                    {
                        return item.Value;
                    }
                }
            }

            // Checked after the table, so a message containing both a table key and this text gets
            // the table's translation.
            if (msg.Contains("App access frequency exceeds the limit"))
            {
                return "当前开发者账号调用量已用完,请明天再试!";
            }
            return msg;
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static byte[] GetImageBy(string img)
        {
            // Only strings that give an absolute URI are loaded; anything else returns null. Note
            // that the completed URI, not the original string, is what gets read or downloaded.
            if(Uri.TryCreate(img.CompletionUri(),UriKind.Absolute, out var uri))
            {
                // File URIs are read from disk; every other scheme is downloaded, and I/O or
                // network exceptions from either path reach the caller.
                if (uri.IsFile)
                    return File.ReadAllBytes(uri.LocalPath);

                using (var client = new WebClient())
                {
                    return client.DownloadData(uri);
                }
            }
            return null;
        }


        /// <summary>
        /// Publish blocks per shop, keyed by ShopId; setError adds and updates entries and nothing
        /// here removes them.
        /// </summary>
        public static Dictionary<long,LazadaPublishIntercept> keys = new Dictionary<long, LazadaPublishIntercept>();
        /// <summary>
        /// 处理错误信息
        /// </summary>
        /// <param name="error"></param>
        public static void HandError(OnlineShop shop, string methodName, ErrorBase error, long categoryId = 0)
        {
            // A code of "0" means success and does nothing; any other code always ends in an
            // exception. Detailed errors go to setError, which always throws; otherwise the error
            // is logged and thrown as AliApiException. Logging failures are swallowed so they
            // never hide the API error.
            if (error.code != "0")
            {
                if (error.detail.IsEmptyAndGreaterThanZero())
                {
                    setError(shop, error.detail, methodName, categoryId);
                    return;
                }
                try
                {
                    ApiClient.GetGTAErrorHelpClient().SaveLazadaError(new LazadaErrorInfo()
                    {
                        ErrorCode = error.code ?? "none",
                        ErrorMessage = error.message ?? "none",
                        MethodName = methodName,
                        Version = AppContext.Version,
                    });
                }
                catch
                {

                }
                throw new AliApiException(ShopType.Lazada, methodName, error.code, error.message);

            }
        }

        /// <summary>
        /// Logs each detail, then matches it against known code and message pairs. Shop-wide blocks
        /// set DisabledPublish and DisabledReason, and a later match overwrites the earlier reason.
        /// Category blocks add categoryId to DisabledCategoryId once, keeping the first message.
        /// All collected messages are joined with CRLF into one plain Exception, so the
        /// AliApiException type of unmatched details is lost. For example, a C019 detail plus an
        /// unknown one yields the daily-limit text, a line break, then the unknown message.
        /// </summary>
        private static void setError(OnlineShop shop, Detail[] details, string methodName, long categoryId)
        {
            var errorList = new List<Exception>();
            if(!keys.TryGetValue(shop.ShopId,out var interecpt))
            {
                interecpt = new LazadaPublishIntercept();
                keys.Add(shop.ShopId, interecpt);
            }

            foreach (var detail in details)
            {
                try
                {
                    ApiClient.GetGTAErrorHelpClient().SaveLazadaError(new LazadaErrorInfo()
                    {
                        ErrorCode = detail.code ?? "none",
                        ErrorMessage = detail.message ?? "none",
                        MethodName = methodName,
                        Version = AppContext.Version,
                    });
                }
                catch { }

                // Codes are upper-cased before comparison, so matching is case-insensitive; the
                // C019 and E-code message checks stay case-sensitive.
                if (detail.code?.ToUpper() == "BIZ_CHECK_MANGROVE_RULE")
                {
                    if (detail.message?.Contains("C019:") ?? false)
                    {
                        interecpt.DisabledPublish = true;
                        interecpt.DisabledReason = "已达当日店铺发布产品上限，请去后台删除部分产品，重启助手后再发布产品";
                        errorList.Add(new Exception(interecpt.DisabledReason));
                        continue;
                    }
                }

                if (detail.code?.ToUpper() == "BIZ_CHECK_MANGROVE_RULE_QC")
                {
                    if (detail.message?.Contains("(E145486)") ?? false)
                    {
                        interecpt.DisabledPublish = true;
                        interecpt.DisabledReason = "发布失败，印尼站点禁止卖家发布产品，请与平台客服沟通，解禁后重启助手再发布产品";
                        errorList.Add(new Exception(interecpt.DisabledReason));
                        continue;
                    }
                }

                if (detail.code?.ToUpper() == "BIZ_CHECK_MANGROVE_RULE_QC")
                {
                    if (detail.message?.Contains("(E144779)") ?? false)
                    {
                        var message = "请联系平台，类目添加白名单后才允许上传产品，添加后重启助手再发布产品";
                        // categoryId defaults to 0 in HandError, so callers that omit it record
                        // these blocks under key 0.
                        if (!interecpt.DisabledCategoryId.ContainsKey(categoryId))
                        {
                            interecpt.DisabledCategoryId.Add(categoryId, message);
                        }
                        errorList.Add(new Exception(message));
                        continue;
                    }
                }

                // This branch tests only the message, so it matches whatever the detail's code is.
                if (detail.message?.ToUpper().Contains("CATEGORY_ID_INVALID") ?? false)
                {
                    var message = "上传产品的类目ID无效，请刷新类目后，重新选择类目";
                    if (!interecpt.DisabledCategoryId.ContainsKey(categoryId))
                    {
                        interecpt.DisabledCategoryId.Add(categoryId, message);
                    }
                    errorList.Add(new Exception(message));
                    continue;
                }

                if (detail.code?.ToUpper()== "CHK_CATEGORY_ID_NOT_LEAF_CATEGORY")
                {
                    if (detail.message?.ToUpper().Contains("PLEASE SELECT THE LAST LEVEL CATEGORY.") ?? false)
                    {
                        var message = "上传的类目ID不符合Lazada标准，请刷新类目后，重新选择类目";
                        if (!interecpt.DisabledCategoryId.ContainsKey(categoryId))
                        {
                            interecpt.DisabledCategoryId.Add(categoryId, message);
                        }
                        errorList.Add(new Exception(message));
                        continue;
                    }
                }
                
                if (detail.code?.ToUpper()== "BIZ_CHECK_SELLER_ACCOUNT_INACTIVE")
                {
                    if (detail.message?.ToUpper().Contains("BIZ_CHECK_SELLER_ACCOUNT_INACTIVE:SELLERACCOUNTISINACTIVE") ?? false)
                    {
                        interecpt.DisabledPublish = true;
                        interecpt.DisabledReason = "店铺账号未激活，请完成激活后重启助手再发布产品";
                        errorList.Add(new Exception(interecpt.DisabledReason));
                        continue;
                    }
                }

                if (detail.code?.ToUpper() == "BIZ_CHECK_CB_SELLER_NOT_VERIFIED")
                {
                    if (detail.message?.ToUpper().Contains("BIZ_CHECK_CB_SELLER_NOT_VERIFIED:CBSELLERISNOTVERIFIED") ?? false)
                    {
                        interecpt.DisabledPublish = true;
                        interecpt.DisabledReason = "店铺账号未认证，请完成认证后重启助手再发布产品";
                        errorList.Add(new Exception(interecpt.DisabledReason));
                        continue;
                    }
                }
                if (detail.code?.ToUpper()== "THD_IC_F_IC_DOMAIN_ACTOR_006")
                {
                    if (detail.message?.ToUpper().Contains("C023:SELLERISUNDERPUNISHMENTOFBLOCKINGEDIT,SERVERIP") ?? false)
                    {
                        interecpt.DisabledPublish = true;
                        interecpt.DisabledReason = "店铺账号被处罚，请处理完成后重启助手再发布产品";
                        errorList.Add(new Exception(interecpt.DisabledReason));
                        continue;
                    }
                }
                // Unmatched details keep Lazada's own code and message.
                errorList.Add(new AliApiException(ShopType.Lazada, methodName, detail.code, detail.message));
            }
            throw new Exception(string.Join("\r\n", errorList.Select(s => s.Message)));
        }
    }
}
