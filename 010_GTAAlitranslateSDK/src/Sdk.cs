/*
 * Talks to a recharge and translate web service through synchronous HttpWebRequest calls. Each
 * method builds its address from a caller-supplied base, sends the token in an "auth" header
 * (login excepted), reads the whole reply as UTF-8 text line by line, then returns that text or
 * parses it. LoginGetToken yields the token the other methods need. Translate is the single
 * generic JSON POST behind every TranslateApi call, and the remaining methods serve RechargeApi.
 * The class holds no fields, and no method catches exceptions, so a failed connection or a
 * non-success status surfaces as the WebException that GetResponse throws.
 */
using GTA.AliTranslate.Models;
using GTA.AliTranslate.Models.Enums;
using GTA.AliTranslate.SdkModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace GTA.Alitranslate.SDK
{
    public class AliTranslateApi
    {
        /// <summary>
        /// Posts the credentials as JSON to url plus "api/Token/Login" and returns the "Token"
        /// field; a body without that field throws a NullReferenceException.
        /// </summary>
        public string LoginGetToken(string username, string password, string url)
        {
            LoginRequest request = new LoginRequest() { UserName = username, Password = password };
            string JsonString = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            // As for the translate calls, this path has no leading slash, so url must end with "/".
            string strURL = url+ "api/Token/Login";
            System.Net.HttpWebRequest webRequest;
            webRequest = (System.Net.HttpWebRequest)WebRequest.Create(strURL);
            webRequest.Method = "POST";
            webRequest.ContentType = "application/json;charset=UTF-8";
            string paraUrlCoded = JsonString;
            byte[] payload;
            payload = System.Text.Encoding.UTF8.GetBytes(paraUrlCoded);
            // ContentLength is the UTF-8 byte count, not the character count, so a password with
            // multi-byte characters is still sent in full; it has to be set before
            // GetRequestStream is called.
            webRequest.ContentLength = payload.Length;
            Stream writer = webRequest.GetRequestStream();
            writer.Write(payload, 0, payload.Length);
            // The request stream is closed before GetResponse, so the body is complete before the
            // method waits for the reply.
            writer.Close();
            System.Net.HttpWebResponse response;
            response = (System.Net.HttpWebResponse)webRequest.GetResponse();
            System.IO.Stream responseStream;
            responseStream = response.GetResponseStream();
            string line = "";
            string strValue = "";
            StreamReader Reader = new StreamReader(responseStream, Encoding.UTF8);
            // Each line gets "\r\n" appended, so the text always ends in a line break; a one-line
            // body {"Token":"x"} becomes {"Token":"x"} plus CRLF, and the JSON parsers here ignore
            // that trailing white space.
            while ((line = Reader.ReadLine()) != null)
            {
                strValue += line + "\r\n";
            }
            Reader.Close();
            response.Close();
            // JObject.Parse needs a JSON object and throws on an array or a plain value; the key
            // lookup that follows is case-sensitive, so a "token" key would not match.
            var result = Newtonsoft.Json.Linq.JObject.Parse(strValue);
            return result["Token"].ToString();
        }

        /// <summary>
        /// Unlike the other methods, url here is the full endpoint, not a base, and the reply is
        /// returned as raw text so that each caller picks the type to parse it into. A string or
        /// number argument is serialized as a bare JSON value: 42 gives the body 42, and abc gives
        /// "abc" with quotes.
        /// </summary>
        public string Translate<T>(T data, string url,string token,string version)
        {
            string JsonString = Newtonsoft.Json.JsonConvert.SerializeObject(data);
             System.Net.HttpWebRequest webRequest;
            webRequest = (System.Net.HttpWebRequest)WebRequest.Create(url);

            webRequest.Method = "POST";
            webRequest.ContentType = "application/json;charset=UTF-8";
            webRequest.Headers.Add("auth",token);
            // Besides the token, the version string goes out as a "version" header; this is the
            // only method that sends one.
            webRequest.Headers.Add("version", version);
            string paraUrlCoded = JsonString;
            byte[] payload;
            payload = System.Text.Encoding.UTF8.GetBytes(paraUrlCoded);
            webRequest.ContentLength = payload.Length;
            Stream writer = webRequest.GetRequestStream();
            writer.Write(payload, 0, payload.Length);
            writer.Close();
            System.Net.HttpWebResponse response;
            response = (System.Net.HttpWebResponse)webRequest.GetResponse();
            System.IO.Stream responseStream;
            responseStream = response.GetResponseStream();
            string line = "";
            string strValue = "";
            StreamReader Reader = new StreamReader(responseStream, Encoding.UTF8);
            while ((line = Reader.ReadLine()) != null)
            {
                strValue += line + "\r\n";
            }
            Reader.Close();
            response.Close();
            return strValue;
        }
        /// <summary>
        /// 充值余额
        /// </summary>
        /// <param name="data">充值参数</param>
        /// <returns></returns>
        public bool Recharge(RechargeRecordModel data, string url, string token)
        {
            string JsonString = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            // This path starts with "/", unlike the login and translate paths, so the base must
            // not end with "/" here; the three read methods below follow the same rule.
            string strURL = url + "/api/Recharge";
            System.Net.HttpWebRequest request;
            request = (System.Net.HttpWebRequest)WebRequest.Create(strURL);
            request.Method = "POST";
            request.ContentType = "application/json;charset=UTF-8";
            request.Headers.Add("auth", token);
            string paraUrlCoded = JsonString;
            byte[] payload;
            payload = System.Text.Encoding.UTF8.GetBytes(paraUrlCoded);
            request.ContentLength = payload.Length;
            Stream writer = request.GetRequestStream();
            writer.Write(payload, 0, payload.Length);
            writer.Close();
            System.Net.HttpWebResponse response;
            response = (System.Net.HttpWebResponse)request.GetResponse();
            System.IO.Stream responseStream;
            responseStream = response.GetResponseStream();
            string line = "";
            string strValue = "";
            StreamReader Reader = new StreamReader(responseStream, Encoding.UTF8);
            while ((line = Reader.ReadLine()) != null)
            {
                strValue += line + "\r\n";
            }
            Reader.Close();
            response.Close();
            // Convert.ToBoolean accepts "True" or "false" in any letter case, and treats the
            // appended CRLF as trailing white space; any other reply, such as a JSON object,
            // throws FormatException.
            return Convert.ToBoolean(strValue);
        }
        /// <summary>
        /// 获取余额
        /// </summary>
        /// <returns></returns>
        public UserDepositModel ReadData(string url, string token)
        {
            string strURL = url + "/api/Recharge/SelectDeposit";
            System.Net.HttpWebRequest request;
            request = (System.Net.HttpWebRequest)WebRequest.Create(strURL);
            request.Method = "Get";
            request.ContentType = "application/json;charset=UTF-8";
            request.Headers.Add("auth", token);
            System.Net.HttpWebResponse response;
            response = (System.Net.HttpWebResponse)request.GetResponse();
            System.IO.Stream responseStream;
            responseStream = response.GetResponseStream();
            string line = "";
            string strValue = "";
            StreamReader Reader = new StreamReader(responseStream, Encoding.UTF8);
            while ((line = Reader.ReadLine()) != null)
            {
                strValue += line + "\r\n";
            }
            Reader.Close();
            response.Close();
            // This reply is read by JavaScriptSerializer, not Newtonsoft, and it throws on
            // malformed JSON instead of returning null as FromJSON would.
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Deserialize<UserDepositModel>(strValue);
        }
        /// <summary>
        /// 获取总金额
        /// </summary>
        /// <param name="url"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public List<SummaryModel> SelectAllDetails(string url, string token)
        {
            string strURL = url + "/api/Recharge/SelectAllDetails";
            System.Net.HttpWebRequest request;
            request = (System.Net.HttpWebRequest)WebRequest.Create(strURL);
            request.Method = "Get";
            request.ContentType = "application/json;charset=UTF-8";
            request.Headers.Add("auth", token);
            System.Net.HttpWebResponse response;
            response = (System.Net.HttpWebResponse)request.GetResponse();
            System.IO.Stream responseStream;
            responseStream = response.GetResponseStream();
            string line = "";
            string strValue = "";
            StreamReader Reader = new StreamReader(responseStream, Encoding.UTF8);
            while ((line = Reader.ReadLine()) != null)
            {
                strValue += line + "\r\n";
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // A reply of [] gives an empty list; as in ReadData, malformed JSON throws rather than
            // yielding null.
            var details = serializer.Deserialize<List<SummaryModel>>(strValue);
            Reader.Close();
            response.Close();
            return details;
        }
        /// <summary>
        /// 根据当前月获取金额明细
        /// </summary>
        /// <param name="url"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public List<SummaryModel> SelectEveryDayDetails(string url,string token, TranslateEnum translateEnum, DateTime time)
        {
            // The query is built by plain concatenation. The enum contributes its member name
            // through ToString, and time is formatted by DateTime.ToString under the current
            // culture, so the same instant can produce different text, and a different query, on
            // machines with different regional settings.
            string strURL = url + "/api/Recharge/SelectEveryDayDetails?translateEnum=" + translateEnum + "&&time=" + time;
            System.Net.HttpWebRequest request;
            request = (System.Net.HttpWebRequest)WebRequest.Create(strURL);
            request.Method = "Get";
            request.ContentType = "application/json;charset=UTF-8";
            request.Headers.Add("auth", token);
            System.Net.HttpWebResponse response;
            response = (System.Net.HttpWebResponse)request.GetResponse();
            System.IO.Stream responseStream;
            responseStream = response.GetResponseStream();
            string line = "";
            string strValue = "";
            StreamReader Reader = new StreamReader(responseStream, Encoding.UTF8);
            while ((line = Reader.ReadLine()) != null)
            {
                strValue += line + "\r\n";
            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            var details = serializer.Deserialize<List<SummaryModel>>(strValue);
            Reader.Close();
            response.Close();
            return details;
        }
    }

    /// <summary>
    /// Body of the login POST; Newtonsoft writes the property names as they are, giving the keys
    /// "UserName" and "Password".
    /// </summary>
    public class LoginRequest
    {
        /// <summary>
        /// 登陆账户
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 登陆密码
        /// </summary>
        public string Password { get; set; }
    }
}
