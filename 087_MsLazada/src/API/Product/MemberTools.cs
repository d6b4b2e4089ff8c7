/*
 * Handles shop authorization on the Lazada auth service. ShopAuthorize opens the authorization
 * page built from _authurl, _redirectUrl and _appkey; the code returned from that page is traded
 * at /auth/token/create for a ShopModel, and RefreshShopInfo trades a refresh token at
 * /auth/token/refresh. Both token calls sign their parameters like the other tools but are sent by
 * Get to the auth.lazada.com REST base instead of _apiUrl.
 */
using Newtonsoft.Json;
using System;

using System.Diagnostics;
using System.Web;
using Ms.Lazada.Sdk.Common;

namespace Ms.Lazada.API.Product
{
    /// <summary>
    /// 会员接口工具类
    /// </summary>
    public class MemberTools : LazadaToolBase
    {
        /// <summary>
        /// Calls the base's parameterless constructor, so no access token or country is supplied;
        /// the methods here do not use AccessToken.
        /// </summary>
        public MemberTools()
        {

        }

        /// <summary>
        /// 授权店铺
        /// </summary>
        public bool ShopAuthorize()
        {
            try
            {
                // _authurl is used as a format string: {0} takes the redirect URL and {1} the app
                // key. True means only that the URL was opened; the user's answer is not awaited.
                var url=string.Format(_authurl, _redirectUrl,_appkey);
                Process.Start(url);
                return true;
            }
            catch (Exception ex)
            {
                // The new exception keeps only the message; the original type and stack are lost.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取店铺信息
        /// </summary>
        /// <param name="code">授权码</param>
        /// <returns></returns>
        public ShopModel GetShopInfo(string code)
        {
            //创建请求结果对象。
            try
            {
               
                var url = "/auth/token/create";

                //公共参数
                var param = new Sdk.Model.Request.PublicParams();
                var par = connection.ToIDictionary(param);
                par.Add("code", code);
                par.Add("app_key", _appkey);
                // code and app_key are added before signing so the signature covers them; the
                // result is then added to the same dictionary under sign.
                param.sign= Common.SignTopRequest(par, null, _appSecret, par["sign_method"]?.ToString(), url);//加入签名

                par.Add("sign", param.sign);
                //通过方法加载json
                var result= JsonConvert.DeserializeObject<ShopModel>(connection.Get(ApiUrlHelper.GetUrl("https://auth.lazada.com/rest") + url, par));
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 刷新店铺信息
        /// </summary>
        /// <param name="refreshToken">刷新令牌</param>
        /// <returns></returns>
        public ShopModel RefreshShopInfo(string refreshToken)
        {
            //创建请求结果对象。
            try
            {

                var url = "/auth/token/refresh";

                //公共参数
                var param = new Sdk.Model.Request.PublicParams();
                var par = connection.ToIDictionary(param);
                // refresh_token replaces code; otherwise signing and sending match GetShopInfo.
                par.Add("refresh_token", refreshToken);
                par.Add("app_key", _appkey);
                param.sign = Common.SignTopRequest(par, null, _appSecret, par["sign_method"]?.ToString(), url);//加入签名

                par.Add("sign", param.sign);
                //通过方法加载json
                var result = JsonConvert.DeserializeObject<ShopModel>(connection.Get(ApiUrlHelper.GetUrl("https://auth.lazada.com/rest") + url, par));
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
