/*
 * Static helpers shared by the plug-in. The Company property selects which stored credentials
 * LogisticsClientHelper returns, and ValidationLogin falls back to the login window when those
 * credentials are missing. GetToken posts the credentials as JSON to the host chosen by GetSubUri
 * and returns the token from the reply. The sign sent in that request is the second credential,
 * Base64-encoded and then percent-encoded by UrlEncode.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.IO;
using System.Text;

namespace JSON.GTA.Logistics.SYBERIX
{
    public static class Helper
    {
        public static string SaveUrl = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting");
        /// <summary>
        /// 获取承运商账号      
        /// </summary>
        /// <returns></returns>
        public static string[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Helper.Company);
        }

        /// <summary>
        /// 确认账号。
        /// 未登录时弹出登录窗口。
        /// </summary>
        /// <returns></returns>
        public static bool ValidationLogin()
        {
            // Accepts exactly two stored values with a non-blank first one. Anything else,
            // including null, opens the login window and returns its result.
            string[] details = GetCusPas();

            if (details != null && details.Length == 2 && !string.IsNullOrWhiteSpace(details[0]))
                return true;

            return LoginWindow.ShowWindow();
        }
        public static LogisticsCompany Company { get; set; }

        /// <summary>
        /// Encodes byte by byte: letters, digits and - _ . ! * ( ) pass through, a space becomes +,
        /// and every other byte becomes % followed by two uppercase hex digits, so "a+b" becomes
        /// "a%2Bb". The first pass only counts bytes. That lets a string needing no change be
        /// returned as is, and lets the second pass size its buffer exactly, with two extra bytes
        /// per escaped byte.
        /// </summary>
        private static string UrlEncode(string str, Encoding encoding)
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            byte[] bytes = encoding.GetBytes(str);

            int cSpaces = 0;
            int cUnsafe = 0;

            // Count them first.
            for (int i = 0; i < bytes.Length; i++)
            {
                char ch = (char)bytes[i];

                if (ch == ' ')
                    cSpaces++;
                else if (!IsUrlSafeChar(ch))
                    cUnsafe++;
            }

            // Nothing to expand?
            if (cSpaces == 0 && cUnsafe == 0)
            {
                return str;
            }

            // Expand not 'safe' characters into %XX, spaces to +s

            byte[] expandedBytes = new byte[bytes.Length + (cUnsafe * 2)];
            int pos = 0;

            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                char ch = (char)b;

                if (IsUrlSafeChar(ch))
                {
                    expandedBytes[pos++] = b;
                }
                else if (ch == ' ')
                {
                    expandedBytes[pos++] = (byte)'+';
                }
                else
                {
                    expandedBytes[pos++] = (byte)'%';
                    expandedBytes[pos++] = (byte)IntToHex((b >> 4) & 0xf);
                    expandedBytes[pos++] = (byte)IntToHex(b & 0x0f);
                }
            }

            return encoding.GetString(expandedBytes);
        }
        private static bool IsUrlSafeChar(char ch)
        {
            if (ch >= 'a' && ch <= 'z' || ch >= 'A' && ch <= 'Z' || ch >= '0' && ch <= '9')
                return true;

            switch (ch)
            {
                case '-':
                case '_':
                case '.':
                case '!':
                case '*':
                case '(':
                case ')':
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 转换字符表            
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        private static char IntToHex(int n)
        {
            // Maps 0-9 to the digit characters and 10-15 to A-F, so 11 gives B; callers pass only
            // values from 0 to 15.
            if (n <= 9)
                return (char)(n + 48);
            else
                return (char)(n - 10 + 65);
        }

        /// <summary>
        /// Base64 output can contain +, / and =, which UrlEncode turns into %2B, %2F and %3D.
        /// </summary>
        public static string Base64Urlencode(string json)
        {
             return UrlEncode(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)), Encoding.UTF8);
        }

        /// <summary>
        /// Reads the credentials (index 0 as name, index 1 as the secret to sign), builds the
        /// request body and posts it. A ret of "0" returns the data field. A non-zero ret throws
        /// with the reply's msg, but that exception, like any network or parsing failure, is caught
        /// inside, and the method returns null.
        /// </summary>
        public static string GetToken()
        {
            string[] cusPas = LogisticsClientHelper.Read(Helper.Company);
            string sign = Base64Urlencode(cusPas[1]);
            if (sign != null)
            {
                string strjson = TokenjsonDatas(sign, cusPas[0]);
                try
                {
                    string strHtml = string.Empty;
                    using (NewWebClient client = new NewWebClient( 10000))
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "application/json";
                        strHtml = Encoding.UTF8.GetString(client.UploadData(GetSubUri() + "default/api/get-token", "post", Encoding.UTF8.GetBytes(strjson)));
                    }
                    JObject resultJObject = JObject.Parse(strHtml);
                    var status = resultJObject["ret"].Value<string>().ToString();
                    if (status == "0")
                    {
                        return resultJObject["data"].Value<string>();
                    }
                    else 
                    {var msg = resultJObject["msg"].Value<string>();
                        throw new Exception(msg);
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                throw new Exception("账号错误");
            }
        }
        public static string TokenjsonDatas(string str, string name)
        {
            return JsonConvert.SerializeObject(new { name = name, sign = str, type = "" });
        }
        /// <summary>
        /// A non-empty host setting from appSettings wins over the sandbox and live defaults and is
        /// returned unchanged. It must therefore end with a slash, because GetToken appends the API
        /// path directly.
        /// </summary>
        public static string GetSubUri()
        {
            // appSettings "SYBERIX:Host" points the plug-in at another host.
            var host = System.Configuration.ConfigurationManager.AppSettings["SYBERIX:Host"];
            if (!string.IsNullOrEmpty(host))
            {
                return host;
            }
            if (LogisticsHelper.IsSandBox())
            {
                return @"http://sbx-zces.eminxing.com/";
            }
            else
            {
                return @"http://203.0.113.10:8010/";
            }
        }
    }
}
