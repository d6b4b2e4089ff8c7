using Ms.Lazada.Sdk.Config;
using System;
using System.Configuration;

namespace Ms.Lazada.Sdk.Common
{
    public class ApiUrlHelper
    {
        /// <summary>
        /// 根据站点获取站点api地址
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetApiUrl(CountryEnum code)
        {
            // Throws for any country without a listed address.
            switch (code)
            {
                case CountryEnum.SG:
                    return GetUrl("https://api.lazada.sg/rest");
                case CountryEnum.ID:
                    return GetUrl("https://api.lazada.co.id/rest");
                case CountryEnum.VN:
                    return GetUrl("https://api.lazada.vn/rest");
                case CountryEnum.PH:
                    return GetUrl("https://api.lazada.com.ph/rest");
                case CountryEnum.TH:
                    return GetUrl("https://api.lazada.co.th/rest");
                case CountryEnum.MY:
                    return GetUrl("https://api.lazada.com.my/rest");
                default:
                    throw new Exception($"lazada暂不支持该站点{code}");
            }
        }

        /// <summary>
        /// The setting Lazada:Host (e.g. http://127.0.0.1:18087), read once like the other
        /// Lazada settings.
        /// </summary>
        private static readonly string Host = ConfigurationManager.AppSettings["Lazada:Host"];

        /// <summary>
        /// When Lazada:Host is given, it takes the place of the scheme and host of a Lazada
        /// address; the path stays.
        /// </summary>
        public static string GetUrl(string url)
        {
            return string.IsNullOrWhiteSpace(Host) ? url : Host.TrimEnd('/') + new Uri(url).AbsolutePath;
        }
    }
}
