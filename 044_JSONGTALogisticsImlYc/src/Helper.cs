/*
 * Talks to the carrier's SOAP web service. CreatePostData wraps a service name and optional JSON
 * parameters, together with the saved app token and key, into a callService envelope. GetPostData
 * posts that envelope to the address configured for the current Company and returns the answer's
 * text; callers parse it and check it with IsAskSuccess and GetErrorMessage. The static Company is
 * shared by every call and must be set before any of them. ValidationLogin should run first, since
 * building the envelope indexes the two saved login values directly.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.ImlYc
{
    /// <summary>
    /// The carrier's web service (a SOAP callService envelope carrying the method name, the JSON
    /// parameters and the saved app token and key), the saved login and the answer's error text.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Shared by every method here; it selects both the saved login and the configured service
        /// address.
        /// </summary>
        public static LogisticsCompany Company { get; set; }

        private static string CreatePostData(string method, string content = null)
        {
            using (StringWriter sw = new StringWriter())
            {
                XmlWriter writer = XmlWriter.Create(sw);
                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                writer.WriteStartElement("SOAP-ENV", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                // Declares the ns1 prefix on the envelope so the callService element below can use
                // it.
                writer.WriteAttributeString("xmlns", "ns1", null, "http://www.example.org/Ec/");
                writer.WriteStartElement("SOAP-ENV", "Body", null);
                writer.WriteStartElement("ns1", "callService", null);
                string[] codes = GetCusPas();
                // Blank or null parameters leave the paramsJson element out of the envelope
                // entirely.
                if (!string.IsNullOrWhiteSpace(content))
                {
                    writer.WriteElementString("paramsJson", content);
                }
                // The login window saves the app token first and the app key second.
                writer.WriteElementString("appToken", codes[0]);
                writer.WriteElementString("appKey", codes[1]);
                writer.WriteElementString("service", method);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                // The writer is closed before the StringWriter is read, so all buffered output is
                // in the returned string.
                writer.Close();
                return sw.ToString();
            }
        }

        /// <summary>
        /// Calls the service's method and returns the answer's text (the JSON result).
        /// </summary>
        public static string GetPostData(string method, string content = null)
        {
            using (WebClient web = new WebClient())
            {
                string postData = CreatePostData(method, content);
                web.Headers["Content-Type"] = "text/xml; charset=utf-8";
                // Both the request and the answer are handled as UTF-8 bytes.
                string backStr = Encoding.UTF8.GetString(web.UploadData(GetSubUri(), Encoding.UTF8.GetBytes(postData)));
                if (string.IsNullOrWhiteSpace(backStr))
                {
                    throw new Exception(string.Format("返回为空,请联系{0}", Company));
                }
                XmlDocument doc = new XmlDocument();
                // With no resolver, the parser fetches no external DTDs or entities that the
                // answer names.
                doc.XmlResolver = null;
                doc.LoadXml(backStr);
                // InnerText joins the text of every node, so the envelope tags drop away and only
                // the body's text is left.
                return doc.InnerText;
            }
        }

        /// <summary>
        /// The saved app token and app key.
        /// </summary>
        public static string[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Company);
        }

        public static bool ValidationLogin()
        {
            string[] codes = GetCusPas();
            // Anything other than exactly two non-blank values opens the login window, and its
            // answer becomes the result.
            if (codes == null || codes.Length != 2 || string.IsNullOrWhiteSpace(codes[0]) || string.IsNullOrWhiteSpace(codes[1]))
            {
                return LoginWindow.ShowWindow();
            }
            return true;
        }

        public static bool IsAskSuccess(JObject jo)
        {
            // Case-sensitive, so only the exact text Success counts; the answer must carry an ask
            // value.
            return jo.Value<string>("ask").CompareTo("Success") == 0;
        }

        public static string GetErrorMessage(JObject jo)
        {
            try
            {
                // When the Error object is missing, reading from it throws, and the catch falls
                // back to the top-level err_code and message as well. Example: Error with errCode
                // 100 and errMessage x gives code:100,message:x.
                JObject error = jo.Value<JObject>("Error");
                string errMessage = error.Value<string>("errMessage");
                string errCode = error.Value<string>("errCode");
                if (string.IsNullOrWhiteSpace(errMessage) && string.IsNullOrWhiteSpace(errCode))
                {
                    return string.Format("code:{0},message:{1}", jo.Value<string>("err_code"), jo.Value<string>("message"));
                }
                return string.Format("code:{0},message:{1}", errCode, errMessage);
            }
            catch (Exception)
            {
                return string.Format("code:{0},message:{1}", jo.Value<string>("err_code"), jo.Value<string>("message"));
            }
        }

        /// <summary>
        /// The company's web-service address, appSettings "ImlYc:&lt;company&gt;"; the code names none.
        /// </summary>
        public static string GetSubUri()
        {
            var uri = ConfigurationManager.AppSettings["ImlYc:" + Company];
            if (string.IsNullOrWhiteSpace(uri))
                throw new Exception(string.Format("未配置{0}的服务地址(ImlYc:{0})", Company));
            return uri;
        }
    }
}
