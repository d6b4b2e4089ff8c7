using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;
using MS.Shopyy.Sdk;

namespace JSON.GTA.Shopyy.API
{
    public class ApiHelper
    {
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        /// <summary>
        ///     Shopees the logger information.
        /// </summary>
        /// <param name="apiName">动作名.</param>
        /// <param name="dictParam">请求参数.</param>
        /// <param name="reponse">返回结果.</param>
        public static void LoggerInfo(string apiName, string dictParam, object reponse)
        {
            Logger.Info($"Shopyy请求参数：{apiName} => {dictParam} ---> Shopyy返回结果：{reponse}");
        }

        private static readonly object _loginLock = new object();


        /// <summary>
        ///     Gets the shopee API.
        /// </summary>
        /// <param name="currentShop">The current shop.</param>
        /// <returns>The Shopee API.</returns>
        public static ShopyyTools GetShopyyApi(OnlineShop currentShop)
        {
            // The lock covers the token check, so two threads asking for the same shop do not both
            // raise a login.
            lock (_loginLock)
            {
                if (string.IsNullOrWhiteSpace(currentShop.AccessToken) || string.IsNullOrWhiteSpace(currentShop.RefreshToken)
                    )
                {
                    // Passing false to RaiseLoginEvent; if no login succeeds, the client is never
                    // built.
                    if (!currentShop.RaiseLoginEvent(false))
                    {
                        throw new JSON.GTA.Exceptions.UnauthorizedException();
                    }
                }
                // The client is built from the shop's current tokens, so renewed tokens are used
                // at once.
                return new ShopyyTools(currentShop.ShopIdentity, currentShop.AccessToken, currentShop.RefreshToken);
            }
        }
        /// <summary>
        /// 获取Unix时间截
        /// </summary>
        public long GetTimestamp(DateTime dateTime)
        {
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return (long)(dateTime - dt).TotalSeconds;
        }


        /// <summary>
        ///     Gets the date time.
        /// </summary>
        /// <param name="timestamp">The timestamp.</param>
        public static DateTime? GetDateTime(string timestamp)
        {
            // Empty, whitespace and "0" mean no date; any other non-numeric text makes long.Parse
            // throw.
            if (string.IsNullOrWhiteSpace(timestamp) || timestamp=="0")
                return null;
            // The result is converted to local time, so it is local time, not UTC.
            var utcTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return utcTime.AddSeconds(long.Parse(timestamp)).ToLocalTime();
        }

        private static Dictionary<string, string> errorMsgs = new Dictionary<string, string>();

        public static string ErrorCn(string msg)
        {
            // The table is filled lazily on first call.
            if (!errorMsgs.Any())
                errorMsgs = new Dictionary<string, string>
                {
                    {"codeno_already_exists", "产品商家编码重复,请修改重新提交!"}
                   
                };
            return errorMsgs.Keys.Any(t => t == msg) ? errorMsgs[msg] : msg;
        }
    }
}
