/*
 * Turns Shopee authorization into token and shop records and keeps those tokens usable. An
 * authorization code is exchanged for an access and refresh token pair, per shop or per merchant
 * account. Shop or merchant details are then fetched with that token and packed into
 * ShopeeShopInfoV2 along with the tokens. Other methods refresh a stored shop's tokens by its
 * StoreType, list the shop ids under a merchant, and test whether a stored token still works. Each
 * call builds its own ShopeeTools or ShopeeMerchant client, so the class keeps no state between
 * calls.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using MS.Shopee.Sdk2;
using MS.Shopee.Sdk2.ERP;
using MS.Shopee.Sdk2.ResponseModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace JSON.GTA.Shopee.API
{
    public class LoginAPIV2 : ICheckToken
    {
        /// <summary>
        /// Exchanges a shop authorization code for tokens; the client gets an empty access token
        /// because only the code and shop id are needed here.
        /// </summary>
        private GetAccessTokenResponse GetAccessToken(string code,long shopId)
        {
            ShopeeTools shopeeTools = new ShopeeTools(shopId, "", false);
            var result = shopeeTools.GetAccessToken(code);
            return result;
        }
        /// <summary>
        /// Merchant-level code exchange; shop id 0 is given to the client since the call is keyed
        /// by mainAccountId instead.
        /// </summary>
        private GetAccessTokenByCNResponse GetAccessTokenCN(string code,long mainAccountId)
        {
            ShopeeTools shopeeTools = new ShopeeTools(0, "", false);
            var result = shopeeTools.GetAccessTokenByCN(code, mainAccountId);
            return result;
        }
        public ShopeeShopInfoV2 GetShopInfo(OnlineShop shop)
        {
            // A missing or unparsable shop identity becomes 0 through GetValueOrDefault.
            return GetShopInfo(shop.ShopIdentity.ToInt64().GetValueOrDefault(), shop.AccessToken, shop.RefreshToken, shop.StoreType);
        }
        private ShopeeShopInfoV2 GetShopInfo(long shopId,string access_token,string refresh_token,StoreType storetype)
        {
            // Any failure in the shop info call propagates to the caller. The tokens and store
            // type passed in are echoed back unchanged, with only CountryCode and ShopName taken
            // from the response.
            ShopeeTools shopeeTools = new ShopeeTools(shopId, access_token, false);
            var _GetShopInfoResponse = shopeeTools.GetShopInfo();
            ShopeeShopInfoV2 model = new ShopeeShopInfoV2()
            {
                AccessToken = access_token,
                RefreshToken = refresh_token,
                ShopId = shopId,
                CountryCode = _GetShopInfoResponse.region,
                ShopName = _GetShopInfoResponse.shop_name,
                Storetype = storetype,
            };
            return model;
        }
        public string GetMerchantCurrency(long shopId,string access_token)
        {
            // shopId is passed as both the shop id and the merchant id of the client.
            var api = new ShopeeMerchant(shopId, access_token, shopId);
            var result = api.GetMerchantInfo();
            return result.response.merchant_currency;
        }
        private ShopeeShopInfoV2 GetShopInfoCN(long shopId,string access_token,long mainAccountId,string refresh_token,StoreType storetype)
        {
            // Builds a CN merchant record: name and currency come from merchant info, CountryCode
            // stays unset, and mainAccountId is not read.
            var api = new ShopeeMerchant(shopId, access_token, shopId);
            var result = api.GetMerchantInfo();
            
            ShopeeShopInfoV2 model = new ShopeeShopInfoV2()
            {
                AccessToken = access_token,
                RefreshToken = refresh_token,
                ShopId = shopId,
                ShopName = result.response.merchant_name,
                Storetype = storetype,
                MerchantCurrency = result.response.merchant_currency
            };
            return model;
        }
        public List<ShopeeShopInfoV2> GetShopInfoCN(string code, long mainAccountId,bool IsUpdate)
        {
            // One code exchange yields a single token pair that every record built below shares.
            var _GetAccessTokenResponse = GetAccessTokenCN(code, mainAccountId);
            // Throws only when the call failed and also carries a non-blank message; a failure
            // with a blank message falls through to the id lists.
            if (!_GetAccessTokenResponse.IsSuccess && !string.IsNullOrWhiteSpace(_GetAccessTokenResponse.message))
            {
                throw new Exception(_GetAccessTokenResponse.error + ":" + _GetAccessTokenResponse.message);
            }
            List<ShopeeShopInfoV2> _shoplist = new List<ShopeeShopInfoV2>();
            // With IsUpdate set, records are built straight from the token response with no
            // per-shop calls, so ShopName, CountryCode and MerchantCurrency remain unset.
            if (IsUpdate)
            {
                // Ids in merchant_id_list become StoreType.CN records and ids in shop_id_list
                // become CN_SUB records, each list read only when IsEmptyAndGreaterThanZero holds.
                if (_GetAccessTokenResponse.merchant_id_list.IsEmptyAndGreaterThanZero())
                {
                    foreach (var shop in _GetAccessTokenResponse.merchant_id_list)
                    {
                        _shoplist.Add(new ShopeeShopInfoV2()
                        {
                            AccessToken = _GetAccessTokenResponse.access_token,
                            RefreshToken = _GetAccessTokenResponse.refresh_token,
                            ShopId = shop,
                            Storetype = StoreType.CN,
                        });
                    }
                }
                if (_GetAccessTokenResponse.shop_id_list.IsEmptyAndGreaterThanZero())
                {
                    foreach (var shop in _GetAccessTokenResponse.shop_id_list)
                    {
                        _shoplist.Add(new ShopeeShopInfoV2()
                        {
                            AccessToken = _GetAccessTokenResponse.access_token,
                            RefreshToken = _GetAccessTokenResponse.refresh_token,
                            ShopId = shop,
                            Storetype = StoreType.CN_SUB,
                        });
                    }
                }
            }
            else
            {
                // Without IsUpdate, every id costs one API call, merchant ids through merchant
                // info and shop ids through shop info. The first call that throws discards the
                // whole list.
                if (_GetAccessTokenResponse.merchant_id_list.IsEmptyAndGreaterThanZero())
                {
                    foreach (var shop in _GetAccessTokenResponse.merchant_id_list)
                    {
                        _shoplist.Add(GetShopInfoCN(shop, _GetAccessTokenResponse.access_token, mainAccountId, _GetAccessTokenResponse.refresh_token, StoreType.CN));
                    }
                }
                if (_GetAccessTokenResponse.shop_id_list.IsEmptyAndGreaterThanZero())
                {
                    foreach (var shop in _GetAccessTokenResponse.shop_id_list)
                    {
                        _shoplist.Add(GetShopInfo(shop, _GetAccessTokenResponse.access_token, _GetAccessTokenResponse.refresh_token, StoreType.CN_SUB));
                    }
                }
            }
            
            return _shoplist;
        }

        public ShopeeShopInfoV2 GetShopInfo(string code,long shopId)
        {
            // The token response is not checked for errors here; a failed exchange shows up only
            // if the shop info call then fails.
            var _GetAccessTokenResponse = GetAccessToken(code, shopId);
            return GetShopInfo(shopId, _GetAccessTokenResponse.access_token, _GetAccessTokenResponse.refresh_token, StoreType.Normal);
        }
        /// <summary>
        /// 刷新access_token
        /// </summary>
        /// <param name="onlineShop"></param>
        /// <returns></returns>
        public ShopeeShopInfoV2 RefreshAccessToken(OnlineShop onlineShop)
        {
            ShopeeShopInfoV2 _result = null;
            // Store types other than the three handled leave _result null.
            switch (onlineShop.StoreType)
            {
                case JSON.GTA.API.Contract.StoreType.Normal:
                    _result = RefreshAccessToken(onlineShop.ShopIdentity.ToInt64().GetValueOrDefault(), onlineShop.RefreshToken);
                    break;
                case JSON.GTA.API.Contract.StoreType.CN:
                    // For a CN merchant the shop identity also serves as the merchant id of the
                    // refresh.
                    _result = RefreshAccessTokenByCN(onlineShop.ShopIdentity.ToInt64().GetValueOrDefault(), onlineShop.RefreshToken, onlineShop.ShopIdentity.ToInt64().GetValueOrDefault());
                    break;
                case JSON.GTA.API.Contract.StoreType.CN_SUB:
                    // For a CN_SUB shop the refresh is sent with merchant id 0.
                    _result = RefreshAccessTokenByCN(onlineShop.ShopIdentity.ToInt64().GetValueOrDefault(), onlineShop.RefreshToken, 0);
                    break;
            }
            return _result;
        }
        private ShopeeShopInfoV2 RefreshAccessToken(long shopId, string refreshAcessToken)
        {
            ShopeeTools tools = new ShopeeTools(shopId, "", false);
            var result = tools.RefreshAccessToken(refreshAcessToken);
            // The returned record holds only the new tokens and the shop id; Storetype, name and
            // region are not filled.
            return new ShopeeShopInfoV2()
            {
                AccessToken = result.access_token,
                RefreshToken = result.refresh_token,
                ShopId = shopId,
            };
        }
        private ShopeeShopInfoV2 RefreshAccessTokenByCN(long shopId, string refreshAcessToken,long merchant_id)
        {
            ShopeeTools tools = new ShopeeTools(shopId, "", false);
            var result = tools.RefreshAccessTokenByCN(refreshAcessToken, merchant_id);
            return new ShopeeShopInfoV2()
            {
                AccessToken = result.access_token,
                RefreshToken = result.refresh_token,
                ShopId = shopId,
            };
        }
        /// <summary>
        /// 获取切中切的shopid和人民币的merchatid
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public List<int> GetShopListByMerchant(OnlineShop shop,string accessToken)
        {
            // The shop identity is used as the merchant id and as the client's shop id.
            long merchant = shop.ShopIdentity.ToInt64().GetValueOrDefault();
            // Counts auth failures, so only one retry follows saveAccessInfo.
            var index = 0;
            BaseResponseModel<GetShopListByMerchantRep> result;
            while (true)
            {
                // Always asks for page 1 with size 100, so only that page is read; the client is
                // rebuilt from shop.AccessToken on every pass.
                result = new ShopeeMerchant(merchant, shop.AccessToken, merchant).GetShopListByMerchant(1, 100);
                var _error = result.response?.error?.ToLower();
                var _beerror = result.response?.message?.ToLower();
                // Either a non-blank error or a non-blank message counts as failure; both are
                // lowercased before the comparisons below.
                if (!string.IsNullOrWhiteSpace(_error) || !string.IsNullOrWhiteSpace(_beerror))
                {
                    // An error_auth with one of the listed messages calls ApiHelper.saveAccessInfo
                    // and repeats the request once; a second such failure throws. Any other error
                    // throws at once.
                    if (_error == "error_auth" && (_beerror == "invalid access_token." || _beerror == "Invalid access_token." || _beerror == "your access to shop has expired." || _beerror == "your refresh_token expired." || _beerror == "invalid refresh_token." || _beerror == "partner and shop has no linked."))
                    {
                        ApiHelper.saveAccessInfo(shop);
                        if (index != 0)
                        {
                            throw new Exception(_error + ":" + _beerror);
                        }
                        index++;
                    }
                    else
                    {
                        throw new Exception(_error + ":" + _beerror);
                    }
                }
                else
                {
                    break;
                }
            }
            // Flattens the page into ids: each main shop_id, then its sip_affi_shops ids. Example:
            // shop 10 with affiliates 11 and 12, then shop 20, gives [10, 11, 12, 20].
            List<int> _list = new List<int>();
            if (result.response.shop_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var mainShop in result.response.shop_list)
                {
                    _list.Add(mainShop.shop_id);
                    if (mainShop.sip_affi_shops.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var shopInfo in mainShop.sip_affi_shops)
                        {
                            _list.Add(shopInfo.affi_shop_id);
                        }
                    }
                }
            }
            return _list;
        }
        #region ICheckToken 成员
        public bool CheckTokenIsExpiration(OnlineShop shop)
        {
            try
            {
                // GetShopInfo either builds a new model or throws, so this returns true whenever
                // the call succeeds and false on any exception.
                var model = GetShopInfo(shop.ShopIdentity.ToInt64().GetValueOrDefault(), shop.AccessToken, shop.RefreshToken, shop.StoreType);
                return model != null;
            }
            catch
            {
            }
            return false;
        }
        #endregion
    }
}
