using System;
using System.Configuration;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Partner settings of the v1 partner API, shared by ShopeeTools, ShopeeBase and the classes on
    /// them. The partner id, key and redirect come from V2.ShopeeConfig, so the signatures made by
    /// ERPHttp and Http use the same key; AppSettings ShopeeApiUrl overrides the v1 host.
    /// </summary>
    public class ShopeeToolBase
    {
        protected long _shopId;

        protected static string _apiUrl = !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["ShopeeApiUrl"]) ? ConfigurationManager.AppSettings["ShopeeApiUrl"] : "https://partner.shopeemobile.com/api/v1";
        protected static long _partnerId = V2.ShopeeConfig.Instance.PartnerId;
        protected static string _key = V2.ShopeeConfig.Instance.Key;
        protected static string _redirectUrl = V2.ShopeeConfig.Instance.RedirectUri;
        protected static string _serviceUrl = "http://img.shopsite.example/Image/Index?id={0}";

        public ShopeeToolBase(long shopId)
        {
            _shopId = shopId;
        }

        protected static string GetUrl(string path)
        {
            return _apiUrl + path;
        }
    }
}
