using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace GTA.Collect.SDK
{
    public class CollectHelper
    {
        /// <summary>
        /// Every reply is an envelope. When IsSuccess is true, Data is returned as text; otherwise
        /// the call throws with ErrorMessage. A missing IsSuccess reads as false.
        /// </summary>
        public static string Post<T>(T data, string url,string token=null,string userName=null)
        {
            var sendData = data;
            string jsonStr = JsonConvert.SerializeObject(sendData);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=UTF-8";
            // TokenClient.GetToken posts with no token, so no GtaToken header is sent for it.
            if (token != null)
                request.Headers.Add("GtaToken", token);
            string strSend = jsonStr;
            byte[] bs = Encoding.UTF8.GetBytes(strSend);
            // ContentLength counts UTF-8 bytes, not characters: "中" is one char but three bytes.
            request.ContentLength = bs.Length;       
            using (Stream reqStream = request.GetRequestStream())
            {
                reqStream.Write(bs, 0, bs.Length);
                reqStream.Close();
            }
            // GetResponse throws WebException on a non-success HTTP status, before any envelope is
            // read.
            HttpWebResponse myResponse = (HttpWebResponse)request.GetResponse();
            Stream ReceiveStream = myResponse.GetResponseStream();
            string strResult = "";
            string jsonString = "";
            StreamReader sr = new StreamReader(ReceiveStream, Encoding.UTF8);
            while ((strResult = sr.ReadLine()) != null)
            {
                jsonString = jsonString + strResult + "\r\n";
            }
            JObject data1 = JObject.Parse(jsonString);
            if (data1.Value<bool>("IsSuccess"))
            {
                // Data must be present whenever IsSuccess is true.
                return data1.Value<JToken>("Data").ToString();
            }
            else
            {
                throw new Exception(data1.Value<string>("ErrorMessage"));
            }
        }
    }
}
