/*
 * Static helpers for the TELVEZO plug-in: they return the token saved for the current Company,
 * open the login dialog when none is stored, send signed JSON POST requests to the platform, and
 * load or save sender, pickup and return addresses as JSON files. Company is shared state that
 * every credential and address call keys on, so it must be set before any of them run.
 * RequestClient takes its base address from GetSubUri and its signature from Md5Convert.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.TELVEZO
{
    public static class Helper
    {
        #region "接口调用的秘钥"

        /// <summary>
        /// 请求接口的秘钥
        /// </summary>
        public const string apiKey = "YOUR_API_KEY";
        /// <summary>
        /// 接口调用的秘钥
        /// </summary>
        public const string apiSecret = "YOUR_API_SECRET";

        #endregion

        #region "查询参数信息"
        /// <summary>
        /// 当前平台
        /// </summary>
        public static LogisticsCompany Company { get; set; }

        /// <summary>
        /// 获取已经保存的接口身份参数
        /// </summary>
        /// <returns></returns>
        public static string[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Company);
        } 
        #endregion

        /// <summary>
        /// The service's create-order request is in no file: no method or field of it is known.
        /// </summary>
        public static void CreateOrder(Order order)
        {
            throw new NotSupportedException("TELVEZO 的创建运单接口(方法与字段)不在任何文件中，无法提交运单");
        }

        /// <summary>
        /// 登陆验证
        /// </summary>
        /// <returns></returns>
        public static bool ValidationLogin()
        {
            string[] strPC = GetCusPas();
            // Only an array of exactly one non-blank entry counts as logged in; null, empty or
            // longer arrays open the dialog instead, and confirming that dialog saves the token
            // and returns true.
            if (strPC != null && strPC.Length == 1 && !string.IsNullOrWhiteSpace(strPC[0]))
            {
                return true;
            }

            return LoginWindow.ShowWindow();
        }

       #region "POST调用物流平台接口"
        /// <summary>
        /// POST调用物流平台接口
        /// </summary>
        /// <param name="InterfaceName">调用的接口名称</param>
        /// <param name="Json">参数（Json）</param>
        /// <returns>出参数（Json）</returns>
        public static string RequestClient(string InterfaceName, string Json)
        {
            string[] strPC = LogisticsClientHelper.Read(Helper.Company);
            using (var wc = new NewWebClient(10000))
            {
                //时间戳
                string currentDateTime = DateTimeOffset.UtcNow.ToString("yyyy-MM-ddTHH:mm:sszzz").Remove(22, 1);

                // currentDateTime is UTC formatted as yyyy-MM-ddTHH:mm:sszzz, where the offset
                // "+00:00" fills indexes 19 to 24; Remove(22, 1) drops the colon at index 22, so
                // the value ends in "+0000". The same string feeds both the signature and the
                // timeStamp header, so the two always match.
                wc.Headers["Content-Type"] = "application/json;charset=UTF-8";
                wc.Headers["apiKey"] = apiKey;
                //加密参数+key+秘钥+时间戳
                var signature = Md5Convert(Json + apiKey + apiSecret + currentDateTime);
                // The signature is the lowercase MD5 hex of the body, apiKey, apiSecret and the
                // timestamp concatenated without separators, so any change to the body after this
                // line would no longer match it.
                wc.Headers["signature"] = signature;
                // strPC[0] is the token LoginWindow saved; a null or empty array from Read throws
                // here.
                wc.Headers["userToken"] = strPC[0];
                wc.Headers["timeStamp"] = currentDateTime;

                // InterfaceName is appended straight to the GetSubUri base, which therefore has to
                // end in "/"; the reply bytes are decoded as UTF-8 and returned unparsed.
                var result = System.Text.Encoding.UTF8.GetString(wc.UploadData(
                    string.Format("{0}{1}", GetSubUri(), InterfaceName), "POST",
                    System.Text.Encoding.UTF8.GetBytes(Json)));
                return result;
            }
        } 
        #endregion

        #region MD5加密
        //MD5加密
        public static string Md5Convert(string ConvertString)
        {
            string str = ConvertString;
            string sign = string.Empty;

            byte[] output = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            for (int i = 0; i < output.Length; i++)
            {
                // Each of the 16 hash bytes becomes two lowercase hex digits, so the result is
                // always 32 characters; for example byte 10 becomes "0a".
                sign += output[i].ToString("x2");
            }
            return sign;
        }
        #endregion

        #region "添加和取得本地地址"
        /// <summary>
        /// Each address file sits in this folder under a name made of Company and a fixed suffix,
        /// so every platform keeps its own set.
        /// </summary>
        public static string SaveUrl = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting");

        public static SendAddressInfo ReadAddess(string Identity)
        {
            // Only "sender", "pickup" and "return" map to a file; any other Identity returns null
            // without reading anything.
            switch (Identity)
            {
                case "sender"://发件人
                    return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl + "\\" + Company.ToString() + "ShipperAddess.json",SerializeType.Json);	
                case "pickup"://揽件地址
                    return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl + "\\" + Company.ToString() + "PickupAddress.json",SerializeType.Json);	
                case "return"://退件地址
                    return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl + "\\" + Company.ToString() + "ReturnAddress.json",SerializeType.Json);	
            }

            return null;
        }

        public static bool WriteAddess(SendAddressInfo info, string Type)
        {
            try
            {
                switch (Type)
                {
                    case "sender"://发件人
                        SerializeHelper.Serialize(info, SaveUrl + "\\" + Company.ToString() + "ShipperAddess.json",SerializeType.Json);	
                        break;
                    case "pickup"://揽件地址
                        SerializeHelper.Serialize(info, SaveUrl + "\\" + Company.ToString() + "PickupAddress.json",SerializeType.Json);	
                        break;
                    case "return"://退件地址
                        SerializeHelper.Serialize(info, SaveUrl + "\\" + Company.ToString() + "ReturnAddress.json",SerializeType.Json);	
                        break;
                }
                // An unrecognised Type writes nothing yet still returns true.
                return true;
            }
            catch (Exception ex)
            {
                // Serialisation failures come back as a plain Exception carrying only the original
                // message, so callers lose the original type and stack trace.
                throw new Exception(ex.Message);
            }
        } 
        #endregion

        /// <summary>
        /// 获取当前请求的平台地址
        /// </summary>
        /// <returns></returns>
        public static string GetSubUri()
        {
            // appSettings "TELVEZO:Host" (ending in "/") points the plug-in at another host.
            var host = System.Configuration.ConfigurationManager.AppSettings["TELVEZO:Host"];
            if (!string.IsNullOrEmpty(host))
            {
                return host;
            }
            // Without the setting, LogisticsHelper.IsSandBox picks between the sandbox and
            // production bases.
            if (LogisticsHelper.IsSandBox())
            {
                //沙箱环境
                return "http://oms.sandbox.stosolution.com:8815/woms/";
            }
            else
            {
                //正式环境
                return "https://api.stosolution.com/woms/";
            }
        }
    }
}
