/*
 * Sign-in state and helpers for the carrier's OAuth token endpoint: the client id and secret, the
 * server base address, the cached Account and the token refresh. ValidationLogin looks for an
 * account in memory, then in the saved tokens, then by showing the login window, which stores its
 * result in Account. Account is a static field, so a refresh made by ViewModels replaces it for
 * every window of the plug-in.
 */
using System;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;

using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    public static class Helper
    {
        public const string Client_Id = "YOUR_CLIENT_ID";

        public const string Redirect_Uri = "http://client.example/Login/apilogin.aspx";

        public static Account Account = null;

        public static string SupplierId = null;


        public static string GetAccreditUrl()
        {
            return "http://wms.007ex.com/";
        }

        /// <summary>
        /// appSettings "WangJiOverseas:Host" (ending in "/") points the plug-in at another host.
        /// </summary>
        private static string GetServerUrl()
        {
            return System.Configuration.ConfigurationManager.AppSettings["WangJiOverseas:Host"] ?? "https://api.007ex.com/";
        }
        /// <summary>
        /// Read once when the class is first used, so a changed setting applies only once the
        /// process starts again.
        /// </summary>
        public static readonly string ServerUrl = GetServerUrl();

        public static string GetClientSecret()
        {
            if (LogisticsHelper.IsSandBox())
            {
                return "YOUR_SANDBOX_CLIENT_SECRET";
            }
            return "YOUR_CLIENT_SECRET";
        }
        /// <summary>
        /// The sandbox check runs once, at type initialization; switching it later does not change
        /// the secret held here.
        /// </summary>
        public static readonly string Client_Secret = GetClientSecret();

        /// <summary>
        /// Serializes an anonymous object, so the JSON keys are the variable names, e.g. 1, 20, 0
        /// gives {"data":{"pageNo":1,"pageSize":20,"Count":0}}.
        /// </summary>
        public static string GetPageJsonStr(int pageNo, int pageSize, int Count)
        {
            var data = new
            {
                data = new
                {
                    pageNo,
                    pageSize,
                    Count
                }
            };

            return Newtonsoft.Json.JsonConvert.SerializeObject(data);
        }

        public static Account GetAccount()
        {
            // The saved tokens are two strings, refresh token first and access token second, the
            // order LoginWindow and ViewModels write them in; any other count yields null.
            var tokens = LogisticsClientHelper.Read(LogisticsCompany.Wangji_Overseas);
            if (tokens != null && tokens.Length == 2)
            {
                return new Account(tokens[0], tokens[1]);
            }
            return null;
        }

        /// <summary>
        /// The carrier's create-order request is in no file: no method, address or field of it is known.
        /// </summary>
        public static void CreateOrder(WangJiOverseasOrder order)
        {
            throw new NotSupportedException("WangJiOverseas 的创建运单接口(地址与字段)不在任何文件中，无法提交运单");
        }

        /// <summary>
        /// A new access token for the account's refresh token: the refresh_token grant at the sign-in address,
        /// with the client's id and secret; the reply is read as the password grant's.
        /// </summary>
        public static Account RefreshToken(Account account)
        {
            RequestHelper.CreateSecurityProtocol();
            using (var webClient = new WebClient())
            {
                webClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                // Only the refresh token is escaped, so characters such as & or = in it cannot
                // split the form fields.
                var data = string.Format("client_id={0}&client_secret={1}&grant_type=refresh_token&refresh_token={2}", Client_Id, Client_Secret, Uri.EscapeDataString(account.RefreshToken));
                var reply = JObject.Parse(Encoding.UTF8.GetString(webClient.UploadData(ServerUrl + "oauth/token", Encoding.UTF8.GetBytes(data))));
                var token = reply.Value<string>("access_token");
                if (string.IsNullOrEmpty(token))
                    throw new InvalidRefreshException();
                // If the reply carries no new refresh token, the old one is kept.
                return new Account(reply.Value<string>("refresh_token") ?? account.RefreshToken, token);
            }
        }

        /// <summary>
        /// 验证是否还是已经登录
        /// </summary>
        /// <returns></returns>
        public static bool ValidationLogin()
        {
            if (Account != null)
            {
                return true;
            }

            // Caches the saved account, so later calls return at once.
            Account = GetAccount();

            if (Account != null)
            {
                return true;
            }
            // The login window sets Account itself when sign-in succeeds.
            return LoginWindow.ShowWindow();
        }
    }
}
