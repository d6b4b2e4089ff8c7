/*
 * Wraps the SDK's ShopeeTools for two shop-level calls: building an authorization URL and passing
 * it to WebUtility.OpenUrl, and fetching a shop's profile, which is logged raw and then copied
 * field by field into the local ShopeeShopInfo entity.
 */
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using MS.Shopee.Sdk;
using Newtonsoft.Json;
using System;

namespace JSON.GTA.Shopee.API
{
    public class LoginAPI
    {
        /// <summary>
        /// 授权
        /// </summary>
        public bool ShopAuthorize()
        {
            try
            {
                // Authorization uses shop id 0, which GetShopInfo rejects.
                string authUrl = new ShopeeTools(0).ShopAuthorize();
                WebUtility.OpenUrl(authUrl);
                // True only means the URL was built and opened without throwing.
                return true;
            }
            catch (Exception e)
            {
                // Callers get a base Exception with the message text only.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 获取店铺信息
        /// </summary>
        public ShopeeShopInfo GetShopInfo(long shopId)
        {
            try
            {
                // Only exactly zero is rejected, before any SDK call. Negative ids pass through.
                if (shopId == 0)
                {
                    throw new Exception(string.Format("店铺Id有误【{0}】!", shopId));
                }
                var response = new ShopeeTools(shopId).GetShopInfo();
                // Logs the whole serialized response, including fields not copied below.
                API.ApiHelper.LoggerInfo("GetShopInfo", $"shopId:{shopId}", JsonConvert.SerializeObject(response));
                var shop = new ShopeeShopInfo
                {
                    CountryCode = response.CountryCode,
                    DisableMakeOffer = response.DisableMakeOffer,
                    EnableDisplayUnitno = response.EnableDisplayUnitno,
                    Images = response.Images,
                    ItemLimit = response.ItemLimit,
                    ShopDescription = response.ShopDescription,
                    ShopId = response.ShopId,
                    ShopName = response.ShopName,
                    Videos = response.Videos
                };

                return shop;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}
