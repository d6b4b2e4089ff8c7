/*
 * Connects an account to the Ali seller platform and reads shop data back from it. GetShopAuthrize
 * and QueryAuthrizeStatus work as a pair: the first gets an authorization code and URL from the
 * member tool, and the second takes that code and returns a ThirdPartyAccount once the user has
 * agreed. Both authorization calls shift AppContext.AccountId by IdPuls. GetShops turns an access
 * token into OnlineShop entries through the Miravia seller query. GetSellerProfile and
 * GetProductCountryCurrency call Qimen through a QimenTools built from the AppContext account
 * credentials.
 */
using MS.Miravia.SDK.Dtos;
using Newtonsoft.Json.Linq;
using QimenCloud.Api.scene6h9hgk3463.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Exceptions;
using JSON.GTA.Entity;
using MS.Qm.Sdk;
using MS.Qm.SDK.Common;
using MS.Miravia.SDK.Impl;
using MS.Miravia.SDK.Interface;
using MS.Miravia.SDK.Seller;
using System.Text.RegularExpressions;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.Ali.API
{
    public class SdkAliLogin
    {
        /// <summary>
        /// The offset is added to the account id before it reaches the member tool, e.g. AccountId
        /// 5 becomes 100000005 and AccountId -3 becomes 99999997.
        /// </summary>
        private const int IdPuls = 100000000;//特殊处理Id为负数的情况

        /// <summary>
        /// Returns a one-entry dictionary that maps the authorization code to the URL the user must
        /// open; QueryAuthrizeStatus needs that code afterwards.
        /// </summary>
        public static Dictionary<string, string> GetShopAuthrize()
        {
            var result = new MS.Qm.SDK.MemberTool(string.Empty).GetAliAuthrize(AppContext.AccountId + IdPuls);
            // The code is the key, so a missing result or Data leaves a null key, and the
            // collection initializer's Add then throws ArgumentNullException.
            return new Dictionary<string, string>
            {
                { result?.Data?.AuthrizeCode, result?.Data?.AuthrizeUrl }
            };
        }

        /// <summary>
        /// 获取当前授权的状态
        /// </summary>
        /// <param name="code">成功标识</param>
        /// <returns>授权账号</returns>
        public static ThirdPartyAccount QueryAuthrizeStatus(string code)
        {
            // The id must be shifted by the same IdPuls offset as in GetShopAuthrize so the status
            // query finds the request that was opened there.
            var result = new MS.Qm.SDK.MemberTool(string.Empty).QueryAliAuthrizeStatus(AppContext.AccountId + IdPuls, code);
            if (result != null && result.Status) 
            {
                // A successful call whose Data is missing or not yet authorized falls through to
                // the exception below, the same as a failed call.
                if (result.Data?.Authrized == true)
                    return new ThirdPartyAccount(result?.Data?.AuthrizeAccount, result.Data.RefreshToken, result.Data.AccessToken);
            }
            throw new AliApiException("QueryAuthrizeStatus", "201908261532", "授权失败，未能获取到授权信息，请确认是否登陆授权页面，并同意授权！");
        }

        public static JSON.GTA.Ali.Entity.MerchantProfileInfo GetSellerProfile(string shopIdentity)
        {
            try
            {
                var req = new AliexpressMerchantProfileGetRequest();
                // The final false argument is passed the same way to every QimenTools built in
                // this class.
                var qm = new QimenTools(shopIdentity, new UserInfo(AppContext.AccountId, AppContext.AccountName, AppContext.AccountPassword), false);
                var rsp = qm.MerchantProfileGet(req);
                ApiHelper.LoggerInfo(req.GetApiName(), req.GetParameters(), rsp);
                try
                {
                    // Errors the response reports are raised here, before the profile is read.
                    ApiHelper.HandleError(rsp);

                    // A response with no error but no profile still fails, with the API name and
                    // the response's sub-code and sub-message.
                    if (rsp.Profile == null)
                        throw new AliApiException(req.GetApiName(), rsp.SubCode, rsp.SubMessage);

                    return new JSON.GTA.Ali.Entity.MerchantProfileInfo
                    {
                        AuthStoreProductNumber = rsp.Profile.AuthStoreProductNumber,
                        Country = rsp.Profile.Country,
                        LimitStoreProductNumber = rsp.Profile.LimitStoreProductNumber,
                        OnlineStoreProductNumber = rsp.Profile.OnlineStoreProductNumber,
                        QuotationCurrency = rsp.Profile.QuotationCurrency,
                        SellerId = rsp.Profile.SellerId
                    };
                }
                catch (Exception ex)
                {
                    // Rewrapping keeps only the message, so callers get a plain Exception even
                    // when the cause was an AliApiException.
                    throw new Exception(ex.Message);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // Rethrowing with throw; keeps the stack trace of the exception raised just above.
                throw;
            }
        }

        /// <summary>
        /// 获取商品的货币类型
        /// </summary>
        /// <returns>货币</returns>
        public static string GetProductCountryCurrency(string shopIdentity, OnlineShop Shop)
        {
            try
            {
                //    获取商品标识: aliexpress.postproduct.findProductInfoListQuery
                string[] tagList = new string[] { "onSelling", "offline", "auditing", "editingRequired", "service_delete" };
                // Product states are tried in array order, and the first state that yields a
                // product decides the currency; a shop with only offline products answers on the
                // second request.
                for (int i = 0; i < tagList.Length; i++)
                {
                    var tempReq = new AliexpressPostproductFindproductinfolistqueryRequest
                    {
                        Id = shopIdentity,
                        AeopAEProductListQuery_ = new AliexpressPostproductFindproductinfolistqueryRequest.AeopAeProductListQueryDomain
                        {
                            CurrentPage = 1,
                            GroupId = null,
                            PageSize = 1,
                            ProductStatusType = tagList[i]
                        }
                    };
                    // Each request asks for page 1 with one item, which is enough to get a single
                    // product id whose details carry the currency.
                    var tempRsp = new QimenTools(shopIdentity, new UserInfo(AppContext.AccountId, AppContext.AccountName, AppContext.AccountPassword), false).PostproductFindproductinfolistquery(tempReq);
                    if (tempRsp.Result.AeopAEProductDisplayDTOList.IsEmptyAndGreaterThanZero())
                    {
                        var req = new AliexpressOfferProductQueryRequest
                        {
                            Id = shopIdentity,
                            ProductId = tempRsp.Result.AeopAEProductDisplayDTOList.FirstOrDefault().ProductId
                        };
                        var rsp = new QimenTools(shopIdentity, new UserInfo(AppContext.AccountId, AppContext.AccountName, AppContext.AccountPassword), false).OfferProductQuery(req);
                        // The currency code comes from the detail query on that one product, not
                        // from the list response.
                        return rsp.Result.CurrencyCode;
                    }
                }

                // Null means no state returned a product; the catch below also returns null for
                // any failure, so callers can't tell the two apart.
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取授权shop对象集合
        /// </summary>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        public static List<JSON.GTA.Entity.OnlineShop> GetShops(string accessToken, string cn)
        {
            MiraviaAccountInfo auth = new MiraviaAccountInfo()
            {
                AccessToken = accessToken
            };

            // The seller query uses only the access token and no AppContext credentials.
            IMiraviaSeller seller = new MS.Miravia.SDK.Impl.MiraviaSeller(auth);
            var result = seller.Query();

            List<JSON.GTA.Entity.OnlineShop> shops = new List<JSON.GTA.Entity.OnlineShop>();
            // Unanchored, so it matches the first two underscore-free segments: "AE_US" gives
            // group 1 "AE" and group 2 "US"; "A_B_C" matches on "A_B".
            var matchAE = new Regex(@"([^_]+)_([^_]+)");//匹配AE_US格式数据
            if (result.Body.seller_relation_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var relation in result.Body.seller_relation_list)
                {
                    // As soon as any relation is not ONE_STOP_SERVICE, the method returns an empty
                    // list, and shops collected earlier in the loop are dropped.
                    if (relation.business_type != "ONE_STOP_SERVICE")
                        return new List<JSON.GTA.Entity.OnlineShop>();
                    else
                    {
                        ShopSite site = ShopSite.Default;
                        // A channel with no underscore keeps ShopSite.Default and is still added
                        // as a shop.
                        if (matchAE.IsMatch(relation.channel))
                        {
                            // "GLOBAL" is mapped by hand to ALIGLOBAL; other suffixes are parsed
                            // by name, with Default as the fallback for names that don't match.
                            if (matchAE.Match(relation.channel).Groups[2].Value == "GLOBAL")
                                site = ShopSite.ALIGLOBAL;
                            else
                                site = ConvertExt.ToEmun<ShopSite>(matchAE.Match(relation.channel).Groups[2].Value, ShopSite.Default);

                            // Only channels whose prefix is "AE" are kept, e.g. "AE_FR" is added
                            // and "XX_FR" is skipped.
                            if (matchAE.Match(relation.channel).Groups[1].Value != "AE")
                                continue;
                        }
                        // The shop is built with id 0 and a name of cn, a dash and the channel
                        // seller id, e.g. cn "ali" and seller id "123" give "ali-123".
                        shops.Add(new JSON.GTA.Entity.OnlineShop(0, ShopType.AliInternational, cn + "-" + relation.channel_seller_id)
                        {
                            AccessToken = accessToken,
                            ShopSite = site,
                            Currency = relation.channel_currency,
                            Nickname = relation.channel_shop_name
                        });
                    }

                }
            }
            return shops;
        }
    }
}
