using Ms.Lazada.Sdk;
using Ms.Lazada.Sdk.Common;

namespace Ms.Lazada.API.Product
{
    /// <summary>
    /// Lazada工具类基类
    /// </summary>
    public class LazadaToolBase
    {
        #region 参数配置
        /// <summary>
        /// The endpoint of this instance's country, set by the constructor.
        /// </summary>
        public string _apiUrl { get; set; }
        /// <summary>
        /// {0} takes the redirect URI and {1} the client id; force_auth=true is part of the fixed
        /// template.
        /// </summary>
        public static string _authurl = "https://auth.lazada.com/oauth/authorize?response_type=code&force_auth=true&redirect_uri={0}&client_id={1}";
        public static string _redirectUrl = "http://www.shop.example/Login/apilogin.aspx";
        /// <summary>
        /// These are per-instance fields that start from the initializers; the constructors can
        /// overwrite them.
        /// </summary>
        public string _appkey = "YOUR_APP_KEY";
        public string _appSecret = "YOUR_APP_SECRET";
        public string AccessToken { get; set; }
        public CountryEnum CountryCode { get; set; }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public LazadaToolBase()
        {
            _appkey = "YOUR_APP_KEY";
            _appSecret = "YOUR_APP_SECRET";
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="accessToken">AccessToken</param>
        /// <param name="countryCode">国家站</param>
        /// <param name="isIM">是否使用IM应用</param>
        public LazadaToolBase(string accessToken, CountryEnum countryCode, bool isIM = false)
        {
            AccessToken = accessToken;
            CountryCode = countryCode;
            // With isIM the IM app key and secret replace the defaults; the API URL is set either
            // way.
            if (isIM)
            {
                _appkey = "YOUR_IM_APP_KEY";
                _appSecret = "YOUR_IM_APP_SECRET";
            }
            // This sets this instance's own endpoint.
            _apiUrl = GetApiUrl(countryCode);
        }


        /// <summary>
        /// 获取国家地址
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetApiUrl(CountryEnum code)
        {
            // The country-to-URL lookup lives in ApiUrlHelper.
            return ApiUrlHelper.GetApiUrl(code);
        }
    }
}
