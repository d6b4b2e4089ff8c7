using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee
{
    /// <summary>
    /// The shops of a Shopee authorisation, as the controller's AddV2 and Login take them: from the answer of Shopee's
    /// authorisation page that the account server keeps (a shop's code and shop_id, or a global merchant's code and
    /// main_account_id), each with its tokens, site and name.
    /// </summary>
    public static class AuthorizedShops
    {
        private static readonly ShopeeLoginBLL _loginBLL = new ShopeeLoginBLL();

        public static List<OnlineShop> Read(string authorizeIdentity, StoreType storeType)
        {
            var answer = HttpUtility.ParseQueryString(authorizeIdentity ?? string.Empty);
            string code = answer["code"];
            if (string.IsNullOrWhiteSpace(code))
            {
                throw new ArgumentException("授权失败，请按授权流程完成授权");
            }
            var infos = new List<ShopeeShopInfoV2>();
            if (storeType == StoreType.CN)
            {
                infos.AddRange(_loginBLL.GetShopInfoCN(code, answer["main_account_id"].ToInt64().GetValueOrDefault()) ?? new List<ShopeeShopInfoV2>());
            }
            else
            {
                infos.Add(_loginBLL.GetShopInfo(code, answer["shop_id"].ToInt64().GetValueOrDefault()));
            }
            var shops = infos.Where(i => i != null && !string.IsNullOrWhiteSpace(i.AccessToken)).Select(ToShop).ToList();
            if (shops.Count == 0)
            {
                throw new ArgumentException("授权失败，请按授权流程完成授权");
            }
            return shops;
        }

        private static OnlineShop ToShop(ShopeeShopInfoV2 info)
        {
            return new OnlineShop(0, ShopType.Shopee, info.ShopId.ToString())
            {
                ShopName = info.ShopName,
                Nickname = info.ShopName,
                AccessToken = info.AccessToken,
                RefreshToken = info.RefreshToken,
                StoreType = info.Storetype,
                ShopSite = info.CountryCode.ToEmun<ShopSite>(),
                Currency = info.MerchantCurrency,
                Authrized = true
            };
        }
    }
}
