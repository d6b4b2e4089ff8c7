/*
 * Reports login results to the Lazada DataMoat login endpoint and fetches a risk score for a
 * session token from its risk endpoint. Each call builds its own LazopClient from the REST base
 * returned by ApiUrlHelper.GetUrl and a literal app key and secret, so no state is shared between
 * calls. Each request carries a timestamp plus a fixed app name, user id and IP; only the ati
 * token and login outcome come from the caller. The body is parsed with JObject, and a gateway
 * error or a result whose success flag is not true becomes an exception, which the method's catch
 * then rewraps.
 */
using Lazop.Api;
using Lazop.Api.Util;
using Ms.Lazada.Model.DataMoat;
using Newtonsoft.Json.Linq;
using System;

namespace Ms.Lazada.API.DataMoat
{
    /// <summary>
    /// 用来提高买卖家数据安全的只有账户访问。 当您要处理用户登录请求时，您应该调用Datamoat登录deo进行安全检查。
    /// </summary>
    public class DataMoatApi
    {
        /// <summary>
        /// datamoat.api.login.add(释义: 新增Datamoat登录记录,用户Datamoat登录错误时上报)
        /// </summary>
        /// <returns></returns>
        public bool Login(LoginDto login)
        {
            try
            {
                var url = Sdk.Common.ApiUrlHelper.GetUrl("https://api.lazada.com/rest");

                var appKey = "YOUR_APP_KEY";
                var appSecret = "YOUR_APP_SECRET";
                //创建请求结果对象。
                ILazopClient client = new LazopClient(url, appKey, appSecret);
                LazopRequest request = new LazopRequest();
                //公共参数
                var param = new Sdk.Model.Request.PublicParams();

                request.SetApiName("/datamoat/login");
                // PublicParams is built only to read its timestamp field; no other public
                // parameter is copied into this request.
                request.AddApiParameter("time", param.timestamp);
                request.AddApiParameter("appName", "ERP IM");
                request.AddApiParameter("userId", "admin");
                request.AddApiParameter("tid", "seller@shop.example");
                request.AddApiParameter("userIp", "203.0.113.10");
                request.AddApiParameter("ati", login.ati);
                request.AddApiParameter("loginResult", login.IsSuccess ? "success" : "fail");
                request.AddApiParameter("loginMessage", login.LoginMessage);

                LazopResponse response = client.Execute(request);
                // The body is parsed before the error check so the error branch can read its
                // message field; a body that is not JSON makes Parse throw, and the catch below
                // rewraps that too.
                var jobj = JObject.Parse(response.Body);
                if (response.IsError())
                {
                    throw new Exception(jobj.Value<string>("message"));
                }
                else if (!(jobj["result"]?.Value<bool>("success") ?? false))
                {
                    // Success requires result.success to be true: a missing result object or
                    // success field counts as failure through the ?? false. A missing msg falls
                    // back to a fixed Chinese text.
                    throw new Exception(jobj["result"]?.Value<string>("msg") ?? "Lazada出现异常，请稍后重试...");
                }
                // Only reached when both checks pass; the method never returns false, so callers
                // learn of any failure only through the exception.
                return true;

            }
            catch (Exception ex)
            {
                // Every exception, including the two thrown above, is replaced by a new one with a
                // Chinese prefix and only the old Message; the inner exception and its stack are
                // not chained.
                throw new Exception("调用Lazada时候出现错误，" + ex.Message);
            }
        }

        /// <summary>
        /// 获取风险值
        /// </summary>
        /// <param name="risk"></param>
        /// <returns></returns>
        public ComputeRiskResult ComputeRisk(ComputeRiskDto risk)
        {
            try
            {
                var url = Sdk.Common.ApiUrlHelper.GetUrl("https://api.lazada.com/rest");
                var appKey = "YOUR_APP_KEY";
                var appSecret = "YOUR_APP_SECRET";
                //创建请求结果对象。
                ILazopClient client = new LazopClient(url, appKey, appSecret);
                LazopRequest request = new LazopRequest();
                //公共参数
                var param = new Sdk.Model.Request.PublicParams();

                request.SetApiName("/datamoat/compute_risk");
                request.AddApiParameter("time", param.timestamp);
                request.AddApiParameter("appName", "ERP IM");
                request.AddApiParameter("userId", "admin");
                request.AddApiParameter("userIp", "203.0.113.10");
                // Unlike Login, no tid, loginResult or loginMessage is sent; ati is the only value
                // taken from the caller.
                request.AddApiParameter("ati", risk.ati);

                LazopResponse response = client.Execute(request);
                var jobj = JObject.Parse(response.Body);
                if (response.IsError())
                {
                    throw new Exception(jobj.Value<string>("message"));
                }
                else if (!(jobj["result"]?.Value<bool>("success") ?? false))
                {
                    throw new Exception(jobj["result"]?.Value<string>("msg") ?? "Lazada出现异常，请稍后重试...");
                }
                else
                {
                    // Reached only after result.success was read as true, so result is an object
                    // here and its risk, riskDescription and riskType fields are copied out.
                    var result = jobj["result"];
                    return new ComputeRiskResult
                    {
                        risk = result?.Value<decimal>("risk") ?? 0,
                        riskDescription = result?.Value<string>("riskDescription"),
                        riskType = result?.Value<string>("riskType")
                    };
                }


            }
            catch (Exception ex)
            {
                throw new Exception("调用Lazada时出现错误，" + ex.Message);
            }
        }
    }
}
