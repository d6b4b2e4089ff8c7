/*
 * Collects the plug-in's shared service plumbing. It builds the SOAP client in code and forwards
 * each request, with the stored token and key, to the client's ServiceEntrance method. It also
 * serializes request objects to JSON and reads and writes the sender address file. ExecMethod
 * creates a new client on each call, and ValidationLogin turns to the login window whenever the
 * stored pair is absent or incomplete.
 */
using JSON.GTA.API.Contract;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using JSON.GTA.Logistics.HY_express.Service;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Management.Instrumentation;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.HY_express
{
    public static class Helper
    {
        //文件保存地址
        public static string SaveUrl = Path.Combine(AppUtility.ExecPath, "Logistics\\Setting", "HY_expressShipperAddess.json");

        /// <summary>
        /// The binding is configured entirely in code. Buffer and message limits are raised to
        /// int.MaxValue so that large replies fit in the buffered transfer.
        /// </summary>
        public static PublicServiceSoapClient Create()
        {
            // appSettings "HYExpress:Host" points the plug-in at another service address.
            var address = System.Configuration.ConfigurationManager.AppSettings["HYExpress:Host"] ?? "https://order.hy-express.com/webservice/PublicService.asmx";
            BasicHttpBinding httpBinding = new BasicHttpBinding();

            httpBinding.AllowCookies = false;
            httpBinding.BypassProxyOnLocal = false;
            httpBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            httpBinding.MaxBufferSize = int.MaxValue;
            httpBinding.MaxBufferPoolSize = int.MaxValue;
            httpBinding.MaxReceivedMessageSize = int.MaxValue;
            httpBinding.MessageEncoding = WSMessageEncoding.Text;
            httpBinding.TextEncoding = Encoding.UTF8;
            httpBinding.TransferMode = TransferMode.Buffered;
            httpBinding.UseDefaultWebProxy = true;
            httpBinding.ReaderQuotas = new XmlDictionaryReaderQuotas()
            {
                MaxDepth = 32,
                MaxStringContentLength = int.MaxValue,
                MaxArrayLength = 16384,
                MaxBytesPerRead = 4096,
                MaxNameTableCharCount = 16384
            };
            httpBinding.Security = new BasicHttpSecurity()
            {
                Mode = address.StartsWith("https:") ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None,
                Transport = new HttpTransportSecurity()
                {
                    ClientCredentialType = HttpClientCredentialType.None,
                    ProxyCredentialType = HttpProxyCredentialType.None,
                    Realm = ""
                }
            };

            return new PublicServiceSoapClient(
                httpBinding,
                new EndpointAddress(address));
        }

        public static string ExecMethod(string appToken, string appKey, string serviceMethod, string paramsJson)
        {
            // All operations go through the single ServiceEntrance call, and the result is the raw
            // JSON reply string.
            return Create().ServiceEntrance(appToken, appKey, serviceMethod, paramsJson);
        }

        public static string[] GetCusPas()
        {
            // Returns whatever LogisticsClientHelper stored for this carrier; LoginWindow saves it
            // as token first, key second.
            return LogisticsClientHelper.Read(LogisticsCompany.HYExpress);
        }

        public static bool ValidationLogin()
        {
            var data = GetCusPas();
            // Requires exactly two non-blank entries. Otherwise the login dialog decides the
            // result, which is true only if the user saves.
            if (data != null && data.Length == 2 && !string.IsNullOrWhiteSpace(data[0]) && !string.IsNullOrWhiteSpace(data[1]))
            {
                return true;
            }
            else
            {
                return LoginWindow.ShowWindow();
            }
        }

        public static string ObjectToJson<T>(T value)
        {
            // DataContractJsonSerializer writes T's members in its own JSON format, and the
            // resulting bytes are decoded as UTF-8 text.
            var jsonSerializer = new DataContractJsonSerializer(typeof(T));
            using (var ms = new MemoryStream())
            {
                jsonSerializer.WriteObject(ms, value);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static byte[] DecodeBase64(string code)
        {
            return Convert.FromBase64String(code);
        }

        /// <summary>
        /// 读取发件人地址
        /// </summary>
        public static SendAddressInfo ReadAddess()
        {
            return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl, SerializeType.Json);
        }

        /// <summary>
        /// 写入发件人地址
        /// </summary>
        public static bool WriteAddess(SendAddressInfo info)
        {
            try
            {
                SerializeHelper.Serialize(info, SaveUrl, SerializeType.Json);
                return true;
            }
            catch (Exception ex)
            {
                // A failed write surfaces as a plain Exception carrying only the original message;
                // true is returned only when the write succeeded.
                throw new Exception(ex.Message);
            }
        }
    }

    public class MyType
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
