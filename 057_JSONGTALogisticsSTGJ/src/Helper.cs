/*
 * Shared state and request plumbing for the logistics web API. Company is static and is set by
 * STGJLogistics, and the userToken for it is read through LogisticsClientHelper. RequestClient
 * signs each JSON body with Md5Convert, adds the token and timestamp headers, and sends it to
 * GetSubUri plus the interface name, decoding the reply as UTF-8.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using JSON.GTA.ControlLibrary;
using System.IO;
using JSON.GTA.Entity;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.STGJ
{
    public static class Helper
    {
        public const string apiKey = "YOUR_API_KEY";
        public const string apiSecret = "YOUR_API_SECRET";
        public const string erpCompanyCode = "SELLERA";
        public static LogisticsCompany Company { get; set; }
        public static String[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Company);
        }

        public static bool ValidationLogin()
        {
            var cp = GetCusPas();

            // A login counts as usable only when exactly one stored entry exists and it is not
            // blank; anything else, including null, opens the login dialog and returns whether it
            // closed with OK.
            if (cp != null && cp.Length == 1 && !String.IsNullOrWhiteSpace(cp[0])) return true;

            return LoginWindow.ShowWindow();
        }


        public static string RequestClient(string InterfaceName, string Json)
        {
            string[] cpws = LogisticsClientHelper.Read(Company);
            using (NewWebClient client = new NewWebClient(10000))
            {

                // The same timestamp string goes into both the signature and the timeStamp header,
                // so the receiver can rebuild the hash from what it was sent.
                string TimeStamp = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                client.Headers["Content-Type"] = "application/json;charset=UTF-8";
                client.Headers["apiKey"] = apiKey;
                client.Headers["signature"] = Md5Convert(Json + apiKey + apiSecret + TimeStamp);
                client.Headers["userToken"] = cpws[0];
                client.Headers["timeStamp"] = TimeStamp;
                client.Headers["erpCompanyCode"] = erpCompanyCode;
                client.Headers["version"] = "1.0";
                return Encoding.UTF8.GetString(client.UploadData(string.Format("{0}{1}", Helper.GetSubUri(), InterfaceName), Encoding.UTF8.GetBytes(Json)));
            }
        }
        /// <summary>
        /// Returns lowercase hex with two characters per byte, so a 16-byte MD5 hash gives 32
        /// characters; a byte of 10 becomes "0a".
        /// </summary>
        public static string Md5Convert(string ConvertString)
        {
            string strText = ConvertString;
            string ret = "";
            byte[] x = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strText));
            for (int i = 0; i < x.Length; i++)
            {
                ret += x[i].ToString("x2");
            }
            return ret;
        }

        /// <summary>
        /// A configured host wins over the sandbox switch; the interface name is appended with no
        /// separator, so every base value must end with a slash.
        /// </summary>
        public static String GetSubUri()
        {
            // appSettings "STGJ:Host" points the plug-in at another host.
            var host = System.Configuration.ConfigurationManager.AppSettings["STGJ:Host"];
            if (!string.IsNullOrEmpty(host))
            {
                return host;
            }
            if (LogisticsHelper.IsSandBox())
            {
                return "https://siptest.stosolution.com/api/";
            }

            return "https://gns.api.stosolution.com/";
        }
    }
}
