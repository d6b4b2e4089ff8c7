/*
 * Thin pass-through for shop login and authorization lookups. Each method forwards its arguments
 * unchanged to a LoginAPIV2 owned by this object and returns that call's result, with no checks,
 * caching or conversion added here.
 */
using JSON.GTA.Entity;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.Entity;
using System.Collections.Generic;

namespace JSON.GTA.Shopee.BLL
{
    public class ShopeeLoginBLL
    {
        /// <summary>
        /// Created once per ShopeeLoginBLL in the constructor, so separate ShopeeLoginBLL objects
        /// share no state in this class.
        /// </summary>
        private readonly LoginAPIV2 _loginAPIV2;

        public ShopeeLoginBLL()
        {
            _loginAPIV2 = new LoginAPIV2();
        }

        /// <summary>
        /// 获取店铺信息
        /// </summary>
        /// <returns></returns>
        public ShopeeShopInfoV2 GetShopInfo(string code, long shopId)
        {
            return _loginAPIV2.GetShopInfo(code, shopId);
        }

        /// <summary>
        /// 当前的countrycode所对应Country的本位币币种，如果找不到就返回USD
        /// </summary>
        /// <param name="shopId">卖家id</param>
        /// <param name="access_token">账号token</param>
        /// <returns></returns>
        public string GetSellerCountryCurrency(long shopId, string access_token)
        {

            return _loginAPIV2.GetMerchantCurrency(shopId, access_token);


        }


        /// <summary>
        /// 根据正式授权码获取正式认证账户
        /// </summary>
        /// <param name="code"></param>
        /// <param name="IsUpdate">是否要更新代理配置文件,是否是在线更新，如果是则不需要更新</param>
        /// <param name="mainAccountId">主账号id</param>
        /// <returns></returns>
        public List<ShopeeShopInfoV2> GetShopInfoCN(string code, long mainAccountId, bool IsUpdate = false)
        {
            // IsUpdate defaults to false when omitted and is passed through exactly as given.
            return _loginAPIV2.GetShopInfoCN(code, mainAccountId, IsUpdate);
        }

        /// <summary>
        /// 根据主店账号登录后,获取子店铺id列表
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="access_token"></param>
        /// <returns></returns>
        public List<int> GetShopListByMerchant(OnlineShop shop, string access_token)
        {
            return _loginAPIV2.GetShopListByMerchant(shop, access_token);
        }
    }
}
