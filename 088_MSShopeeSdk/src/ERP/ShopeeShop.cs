/*
 * Builds the legacy partner authorization link and fetches shop details through the base class's
 * Post. A failed or missing reply becomes an exception.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MS.Shopee.Sdk.ERP
{
    public class ShopeeShop : ShopeeBase
    {
        public ShopeeShop(long shopId):base(shopId)
        { }

        public static string ShopAuthorize()
        {
            var url = V2.ShopeeConfig.Instance.RedirectUri;

            // The token hashes Key and the redirect URL joined with no separator. The loop below
            // turns the 32-byte digest into 64 lowercase hex characters.
            var step1 = V2.ShopeeConfig.Instance.Key + url;
            StringBuilder token = new StringBuilder();
            using (SHA256 sha256 = new SHA256Managed())
            {
                var hashResult = sha256.ComputeHash(Encoding.UTF8.GetBytes(step1));
                for (int i = 0; i < hashResult.Length; i++)
                {
                    token.Append(hashResult[i].ToString("x2")); //16进制转换
                }
            };

            //授权
            return GetUrl("/shop/auth_partner") + $"?id={V2.ShopeeConfig.Instance.PartnerId}&token={token.ToString()}&redirect={url}";
        }

        public GetShopInfoResponse GetShopInfo()
        {

            var resp = GetShopInfoMapping.ShopInfoMapping(base.Post("/shop/get", null, true));

            // A null reply also throws; resp?.Msg then adds nothing after the message prefix.
            if (resp == null || !resp.Success)
            {
                throw new Exception("获取店铺信息失败 " + resp?.Msg);
            }

            return resp;
        }

    }
}
