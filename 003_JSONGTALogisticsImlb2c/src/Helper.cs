/*
 * Sends requests to the logistics web service of whichever company is held in the static Company
 * property. GetPostData wraps a service name and optional JSON parameters in a SOAP envelope
 * together with the stored credentials, posts it to the address chosen by GetSubUri and returns
 * the text content of the XML reply. The credential pair from LogisticsClientHelper is read again
 * for each request, and ValidationLogin opens the login dialog when that pair is incomplete.
 * IsAskSuccess and GetErrorMessage interpret the JSON that callers parse from the reply text.
 * Company is static and shared, so callers must set it before every call; that way the request,
 * the credentials and the endpoint all belong to the same company.
 */
using JSON.GTA.Logistics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace JSON.GTA.Logistics.Imlb2c
{
    public static class Helper
    {
        /// <summary>
        /// Shared by every caller in the process; it selects both the credential slot and the
        /// endpoint, so it has to hold the intended company before any other member here runs.
        /// </summary>
        public static LogisticsCompany Company { get; set; }

        /// <summary>
        /// 生成数据请求方式
        /// </summary>
        /// <param name="method">请求方法</param>
        /// <param name="content">请求数据</param>
        /// <returns></returns>
        private static string CreatePostData(string method, string content = null)
        {
            // Builds the whole request in memory: an envelope, a body and a callService element
            // whose children carry the parameters, the credentials and the service name.
            using (StringWriter sw = new StringWriter())
            {
                XmlWriter writer = XmlWriter.Create(sw);
                // Written as a processing instruction so the declaration states utf-8, the
                // encoding GetPostData uses when it turns this string into request bytes.
                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                writer.WriteStartElement("SOAP-ENV", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                // Declaring the ns1 prefix on the envelope lets the callService element below use
                // that prefix while passing no namespace of its own.
                writer.WriteAttributeString("xmlns", "ns1", null, "http://www.example.org/Ec/");
                writer.WriteStartElement("SOAP-ENV", "Body", null);
                writer.WriteStartElement("ns1", "callService", null);
                // The stored pair is read on every request, so values saved by the login dialog
                // apply to the next call; a null array, or one with fewer than two entries, makes
                // the indexing below throw.
                string[] codes = LogisticsClientHelper.Read(Company);
                // paramsJson is left out entirely when there is no content, so services called
                // without arguments receive only the credentials and the service name.
                if (!string.IsNullOrWhiteSpace(content))
                {
                    CreateXmlElement(writer, "paramsJson", content);
                }
                CreateXmlElement(writer, "appToken", codes[1]);
                CreateXmlElement(writer, "appKey", codes[0]);
                CreateXmlElement(writer, "service", method);
                writer.WriteEndElement(); // ns1:callService
                writer.WriteEndElement(); // SOAP-ENV:Body
                writer.WriteEndElement(); // SOAP-ENV:Envelope
                // The writer buffers its output, so it is flushed and closed before the
                // StringWriter is read; otherwise the returned string could be cut short.
                writer.Flush();
                writer.Close();

                return sw.ToString();
            }
        }

        private static void CreateXmlElement(XmlWriter writer, string name, string value)
        {
            writer.WriteElementString(name, value);
        }

        /// <summary>
        /// 获取访问数据返回值
        /// </summary>
        /// <param name="method">数据方法</param>
        /// <param name="content">数据信息</param>
        /// <returns></returns>
        public static string GetPostData(string method, string content = null)
        {
            // Posts the envelope synchronously and returns the text of the reply document, which
            // callers parse as JSON; a network failure surfaces as the WebClient's own exception.
            using (WebClient web = new WebClient())
            {
                string postData = CreatePostData(method, content);
                web.Headers["Content-Type"] = "text/xml; charset=utf-8";
                // The request is encoded and the reply decoded as UTF-8, matching the content-type
                // header and the declaration written in CreatePostData.
                string backStr = Encoding.UTF8.GetString(web.UploadData(GetSubUri(), Encoding.UTF8.GetBytes(postData)));
                if (string.IsNullOrWhiteSpace(backStr))
                {
                    // A blank reply becomes an exception that names the company, so the caller can
                    // see which service returned nothing.
                    throw new Exception(string.Format("返回为空,请联系{0}", Company));
                }
                XmlDocument doc = new XmlDocument();
                // External resolution is switched off before loading, so the parser does not fetch
                // anything the reply refers to.
                doc.XmlResolver = null;
                doc.LoadXml(backStr);
                // InnerText joins every text node of the envelope; when the reply holds one
                // response element, this yields that element's JSON payload.
                return doc.InnerText;
            }
        }

        /// <summary>
        /// 读取账户密码
        /// </summary>
        /// <returns></returns>
        public static string[] GetCusPas()
        {
            // Returns the pair exactly as stored for the current company, with no checks;
            // ValidationLogin does the checking.
            return LogisticsClientHelper.Read(Company);
        }

        /// <summary>
        /// 验证登陆
        /// </summary>
        /// <returns></returns>
        public static bool ValidationLogin()
        {
            // Credentials count as present only when exactly two non-blank entries are stored;
            // otherwise the login dialog decides, and false means the user did not confirm it.
            string[] codes = GetCusPas();
            if (codes == null || codes.Length != 2 || string.IsNullOrWhiteSpace(codes[0]) || string.IsNullOrWhiteSpace(codes[1]))
            {
                return LoginWindow.ShowWindow();
            }
            return true;
        }

        /// <summary>
        /// 判断结果是否成功
        /// </summary>
        /// <param name="jo"></param>
        /// <returns></returns>
        public static bool IsAskSuccess(JObject jo)
        {
            // A response counts as successful only when its ask field compares equal to Success.
            return jo.Value<string>("ask").CompareTo("Success") == 0;
        }

        /// <summary>
        /// 取消息
        /// </summary>
        /// <param name="jo"></param>
        /// <returns></returns>
        public static string GetErrorMessage(JObject jo)
        {
            // Prefers errCode and errMessage from a nested Error object. It falls back to the
            // top-level err_code and message when both are blank, or when Error is absent so the
            // lookups throw. Example: {"Error":{"errCode":"10001","errMessage":"x"}} gives
            // "code:10001,message:x".
            try
            {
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
        /// 对应的物流链接
        /// </summary>
        /// <returns></returns>
        public static string GetSubUri()
        {
            // appSettings "Imlb2c:<company>" (the full service address) points a company at another host.
            var address = System.Configuration.ConfigurationManager.AppSettings["Imlb2c:" + Company];
            // A missing or empty setting falls through to the built-in table below. The key uses
            // the enum name, so for Gss it is "Imlb2c:Gss".
            if (!string.IsNullOrEmpty(address))
            {
                return address;
            }
            // Two companies switch between a sandbox address and a production address depending on
            // LogisticsHelper.IsSandBox(); an unlisted company yields an empty string rather than
            // an exception.
            switch (Company)
            {
                case LogisticsCompany.Gss:
                    return "http://tdhd.yunwms.com/default/svc/web-service";
                case LogisticsCompany.LoloPlus:
                    return "http://47.91.146.208/default/svc/web-service";
                case LogisticsCompany.MitchellAndEllen:
                    return "http://tfs906.oms.yunwms.com/default/svc/web-service ";
                case LogisticsCompany.HolzStudio:
                    return "http://47.75.174.57/default/svc/web-service";
                case LogisticsCompany.Imlb2c:
                    return "http://api.imlb2c.com/default/svc/web-service";
                case LogisticsCompany.BaiKeXiang:
                    return "http://oms.qianxiangbox.com/default/svc/web-service";
                case LogisticsCompany.LeKang:
                    return "http://oms.brcbconnect.com/default/svc/web-service";
                case LogisticsCompany.TH:
                    if (LogisticsHelper.IsSandBox())
                        return "http://106.3.224.246:6280/default/svc/web-service";
                    return "http://cpws.ems.com.cn/default/svc/web-service";
                case LogisticsCompany.ANDYGLOIsRelaxing:
                    return "http://120.77.101.251/default/svc/web-service";
                case LogisticsCompany.Delicacies_www_user:
                    return "http://47.56.64.198/default/svc/web-service";
                case LogisticsCompany.RUECOMX:
                    return "http://oms.ruecom.cn/default/svc/web-service";
                case LogisticsCompany.OH:
                    return "http://47.57.191.212/default/svc/web-service";
                case LogisticsCompany.MIKU:
                    if (LogisticsHelper.IsSandBox())
                        return "https://sbx-oms.eminxing.com/default/svc/web-service";
                    return "https://oms.goodcang.net/default/svc/web-service";
                default:
                    return string.Empty;
            }
        }
    }
}
