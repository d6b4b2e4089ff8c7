using System;
using System.Net;
using JSON.GTA.IM.Model;
using Ms.Lazada;
using JSON.GTA.Utilities;
using Ms.Lazada.API.Product;

namespace JSON.GTA.IM.API
{
    /// <summary>
    /// Api基类
    /// </summary>
    public abstract class ApiBase
    {
        /// <summary>
        /// 获取IM工具
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public LazadaIMTools GetImTools(ImShopInfo shop)
        {
            // The shop site text must match a CountryEnum name after upper-casing (e.g. "my"
            // becomes MY); otherwise Enum.Parse throws.
            return new Ms.Lazada.API.Product.LazadaIMTools(shop.AccessToken, (CountryEnum)Enum.Parse(typeof(CountryEnum), shop.ShopSite.ToUpper()));
        }
        /// <summary>
        /// 获取商品工具
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public LazadaTools GetProTools(ImShopInfo shop)
        {
            return new LazadaTools(shop.AccessToken, (CountryEnum)Enum.Parse(typeof(CountryEnum), shop.ShopSite.ToUpper()), true);
        }
        /// <summary>
        /// Lazada订单API
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public LazadaOrder GetOrderTools(ImShopInfo shop)
        {
            return new Ms.Lazada.LazadaOrder(shop.AccessToken, (CountryEnum)Enum.Parse(typeof(CountryEnum), shop.ShopSite.ToUpper()));
        }
        /// <summary>
        /// 转换图片
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static byte[] GetImageBy(string img)
        {
            Uri myUri;
            // The text is completed into a URI first; anything that still isn't an absolute URI
            // gives null rather than an exception.
            if (Uri.TryCreate(img.CompletionUri(), UriKind.Absolute, out myUri))
            {
                if (myUri.IsFile)
                {
                    // Local files are read from the completed URI's path, as the download uses the completed URI.
                    return System.IO.File.ReadAllBytes(myUri.LocalPath);
                }
                else
                {
                    using (WebClient client = new WebClient())
                    {
                        return client.DownloadData(myUri); //从指定网站下载数据
                    }
                }
            }
            else
            {
                return null;
            }
        }
    }
}
