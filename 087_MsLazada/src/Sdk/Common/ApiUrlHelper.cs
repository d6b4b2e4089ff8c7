using Ms.Lazada.Sdk.Config;
using System;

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
                    return "https://api.lazada.sg/rest";
                case CountryEnum.ID:
                    return "https://api.lazada.co.id/rest";
                case CountryEnum.VN:
                    return "https://api.lazada.vn/rest";
                case CountryEnum.PH:
                    return "https://api.lazada.com.ph/rest";
                case CountryEnum.TH:
                    return "https://api.lazada.co.th/rest";
                case CountryEnum.MY:
                    return "https://api.lazada.com.my/rest";
                default:
                    throw new Exception($"lazada暂不支持该站点{code}");
            }
        }
    }
}
