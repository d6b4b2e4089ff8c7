using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.NORDANIX
{
    /// <summary>
    /// The carrier's account (app key, app secret and company id), its addresses (appSettings "NORDANIX:Host",
    /// "NORDANIX:TokenUri", "NORDANIX:PrintUri"; the code names none), the token it hands out and the way
    /// each request is signed.
    /// </summary>
    public static class Helper
    {
        public static LogisticsCompany Company
        {
            get { return LogisticsCompany.NORDANIX; }
        }

        static string Setting(string name)
        {
            var value = ConfigurationManager.AppSettings["NORDANIX:" + name];
            if (string.IsNullOrWhiteSpace(value))
                throw new Exception(string.Format("未配置NORDANIX的服务地址(NORDANIX:{0})", name));
            return value;
        }

        /// <summary>
        /// The service root the order paths are added to (no ending "/").
        /// </summary>
        public static string GetSubUri()
        {
            return Setting("Host");
        }

        /// <summary>
        /// True when the app key, secret and company id are saved; otherwise the account window decides.
        /// </summary>
        public static bool ValidationLogin()
        {
            var account = LogisticsClientHelper.Read(Company);
            if (account != null && account.Length == 3 && account.All(a => !string.IsNullOrWhiteSpace(a)))
                return true;
            return ShowLoginWindow();
        }

        /// <summary>
        /// The account window, opened apart so that a saved account is checked without loading the window.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static bool ShowLoginWindow()
        {
            return LoginWindow.ShowWindow();
        }

        /// <summary>
        /// Asks the token address for the account's company id and token: [coid, token].
        /// </summary>
        public static string[] GetToten(string appKey, string appSecret)
        {
            using (var wc = new WebClient())
            {
                wc.Headers["Content-Type"] = "application/json";
                var body = JObject.Parse(Encoding.UTF8.GetString(wc.DownloadData(Setting("TokenUri") + "?appKey=" + appKey + "&appSecret=" + appSecret))).Value<JObject>("body");
                if (!body.Value<bool>("ack"))
                    throw new Exception("账号错误");
                return new[] { body["coid"].Value<string>(), body["token"].Value<string>() };
            }
        }

        /// <summary>
        /// Milliseconds since 1970 in UTC, independent of the machine's time zone.
        /// </summary>
        public static string GetTimeStamp()
        {
            return ((DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1).Ticks) / 10000).ToString();
        }

        /// <summary>
        /// The token header: Base64 of the nonce, timestamp and token, with a, c, x and M written as -, #, ^ and $.
        /// </summary>
        public static string camouflageToken(string timestamp, string token)
        {
            var s = "{\"nonce\":\"slnkda\",\"timestamp\":" + timestamp + ",\"token\":\"" + token + "\"}";
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).Replace("a", "-").Replace("c", "#").Replace("x", "^").Replace("M", "$");
        }

        /// <summary>
        /// The sign header: upper-case MD5 of the Base64 of the parameters joined key=value by "&amp;" in key
        /// order, followed by the app secret.
        /// </summary>
        public static string genSign(Dictionary<string, string> parameters, string appSecret)
        {
            var s = string.Join("&", parameters.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
            var hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(s)) + appSecret));
            return string.Concat(hash.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// The label address of the carrier's orders (their ids joined by ","), asked for with the print type
        /// appSettings "NORDANIX:PrintType" gives (empty when unset).
        /// </summary>
        public static string GetLabelUrl(IEnumerable<string> orderIds)
        {
            var account = LogisticsClientHelper.Read(Company);
            var token = GetToten(account[0], account[1])[1];
            var timestamp = GetTimeStamp();
            var parameters = new Dictionary<string, string>
            {
                { "coid", account[2] },
                { "orderId", string.Join(",", orderIds) },
                { "printType", ConfigurationManager.AppSettings["NORDANIX:PrintType"] ?? string.Empty }
            };
            var signed = new Dictionary<string, string>(parameters) { { "nonce", "slnkda" }, { "timestamp", timestamp }, { "token", token }, { "version", "1.0" } };
            using (var wc = new WebClient())
            {
                wc.Headers["Content-Type"] = "application/x-www-form-urlencoded";
                wc.Headers["token"] = camouflageToken(timestamp, token);
                wc.Headers["sign"] = genSign(signed, account[1]);
                wc.Headers["version"] = "1.0";
                var body = string.Join("&", parameters.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
                var result = JObject.Parse(Encoding.UTF8.GetString(wc.UploadData(Setting("PrintUri"), Encoding.UTF8.GetBytes(body))));
                if (result.Value<string>("result_code") != "0")
                    throw new Exception(result.Value<string>("result_code") + ":" + result.Value<string>("message"));
                return result["body"].Value<string>("labelUrl");
            }
        }
    }
}
