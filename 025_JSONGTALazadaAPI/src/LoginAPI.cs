/*
 * Wraps the Lazada SDK's member calls for shop authorisation, exchanging an auth code or refresh
 * token for shop tokens and checking whether a shop's token still works. GetShopInfo and
 * RefreshShopToken both map the SDK response, including per-country seller records, into
 * LazadaShopInfo. CheckTokenIsExpiration probes the token with a seller lookup and falls back to
 * setToken, which uses RefreshShopToken and updates the shop in place.
 */
using JSON.GTA.BasicLibrary;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using Ms.Lazada.API.Product;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Lazada.API
{
    public class LoginAPI : ICheckToken
    {
        public bool ShopAuthorize()
        {
            try
            {
                MemberTools toll = new MemberTools();
                return toll.ShopAuthorize();
            }
            catch (Exception ex)
            {
                // Rethrowing with only the message drops the original exception type and stack
                // trace.
                throw new Exception(ex.Message);
            }
        }

        public LazadaShopInfo GetShopInfo(string code)
        {
            try
            {
                MemberTools toll = new MemberTools();

                var shopInfo = toll.GetShopInfo(code);

                // The anonymous object leaves out access_token and refresh_token, and the code is
                // masked, so credentials never reach the log.
                APIHelper.LoggerInfo("GetShopInfo", "code:***", Newtonsoft.Json.JsonConvert.SerializeObject(shopInfo == null ? null : new
                {
                    shopInfo.code,
                    shopInfo.account,
                    shopInfo.account_platform,
                    shopInfo.country,
                    shopInfo.expires_in,
                    shopInfo.refresh_expires_in,
                    shopInfo.request_id,
                    shopInfo.country_user_info
                }));

                List<LazadaShopInfo.CountryUserInfo> userInfo = new List<LazadaShopInfo.CountryUserInfo>();
                // A missing or empty country_user_info gives an empty CountryUserInfos array,
                // never null.
                if (shopInfo.country_user_info != null && shopInfo.country_user_info.Any())
                {
                    foreach (var item in shopInfo.country_user_info)
                    {
                        userInfo.Add(new LazadaShopInfo.CountryUserInfo
                        {
                            Country = item.country,
                            SellerId = item.seller_id,
                            ShortCode = item.short_code,
                            UserId = item.user_id
                        });
                    }
                }

                return new LazadaShopInfo()
                {
                    AccessToken = shopInfo.access_token,
                    Account = shopInfo.account,
                    AccountPlatform = shopInfo.account_platform,
                    Code = shopInfo.code,
                    Country = shopInfo.country,
                    ExpiresIn = shopInfo.expires_in,
                    RefreshToken = shopInfo.refresh_token,
                    RefreshExpiresIn = shopInfo.refresh_expires_in,
                    RequestId = shopInfo.request_id,
                    CountryUserInfos = userInfo.ToArray()
                };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns null for a blank refresh token and for any failure inside, so callers must check
        /// for null instead of catching.
        /// </summary>
        public LazadaShopInfo RefreshShopToken(string refreshToken)
        {
            if (string.IsNullOrWhiteSpace(refreshToken))
            {
                return null;
            }
            try
            {
                MemberTools toll = new MemberTools();
                var shopInfo = toll.RefreshShopInfo(refreshToken);
                APIHelper.LoggerInfo("RefreshShopInfo", "refreshToken:***", Newtonsoft.Json.JsonConvert.SerializeObject(shopInfo == null ? null : new
                {
                    shopInfo.code,
                    shopInfo.account,
                    shopInfo.account_platform,
                    shopInfo.country,
                    shopInfo.expires_in,
                    shopInfo.refresh_expires_in,
                    shopInfo.request_id,
                    shopInfo.country_user_info
                }));
                List<LazadaShopInfo.CountryUserInfo> userInfo = new List<LazadaShopInfo.CountryUserInfo>();
                if (shopInfo.country_user_info != null && shopInfo.country_user_info.Any())
                {
                    foreach (var item in shopInfo.country_user_info)
                    {
                        userInfo.Add(new LazadaShopInfo.CountryUserInfo
                        {
                            Country = item.country,
                            SellerId = item.seller_id,
                            ShortCode = item.short_code,
                            UserId = item.user_id
                        });
                    }
                }
                return new LazadaShopInfo()
                {
                    AccessToken = shopInfo.access_token,
                    Account = shopInfo.account,
                    AccountPlatform = shopInfo.account_platform,
                    Code = shopInfo.code,
                    Country = shopInfo.country,
                    ExpiresIn = shopInfo.expires_in,
                    RefreshToken = shopInfo.refresh_token,
                    RefreshExpiresIn = shopInfo.refresh_expires_in,
                    RequestId = shopInfo.request_id,
                    CountryUserInfos = userInfo.ToArray()
                };
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Returns true when the seller lookup succeeds with the current token; otherwise,
        /// including when the lookup throws, it reports whether a refresh worked.
        /// </summary>
        public bool CheckTokenIsExpiration(OnlineShop shop)
        {
            try
            {
                // The country is the ShopIdentity prefix before the first '_', parsed with
                // CountryEnum.MY as the fallback, as in APIHelper.
                var seller = new Ms.Lazada.Sdk.API.Shop.LazadaSeller(shop.AccessToken, shop.ShopIdentity.Substring(0, shop.ShopIdentity.IndexOf('_')).ToEmun<Ms.Lazada.CountryEnum>(Ms.Lazada.CountryEnum.MY)).GetSeller();
                if (seller != null && seller.IsSuccess)
                    return true;
                else
                    return setToken(shop);
            }
            catch
            {
                return setToken(shop);

            }
        }

        /// <summary>
        /// Updates the shop's tokens in place only when Lazada returns a non-empty access token;
        /// any failure returns false and leaves the shop unchanged.
        /// </summary>
        private bool setToken(OnlineShop shop)
        {
            try
            {
                var newToken = RefreshShopToken(shop.RefreshToken);
                if (newToken != null && !string.IsNullOrEmpty(newToken.AccessToken))
                {
                    shop.AccessToken = newToken.AccessToken;
                    shop.RefreshToken = newToken.RefreshToken;
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

    }
}
