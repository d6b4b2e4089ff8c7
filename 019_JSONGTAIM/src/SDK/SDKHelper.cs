/*
 * Posts an object as JSON to a server that answers with an IsSuccess, Data and ErrorMessage
 * envelope. On success it returns the Data part as JSON text, and on failure it throws with the
 * server's message. The request is synchronous.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace JSON.GTA.IM.SDK
{
    public class SDKHelper
    {
        public static string Post<T>(T data, string url, string token = null, string userName = null)
        {
            string result = JsonConvert.SerializeObject(data);
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=UTF-8";
            // Without a token, no GtaToken header is sent.
            if (token != null)
            {
                request.Headers.Add("GtaToken", token);
            }

            string content = result;
            byte[] payload = Encoding.UTF8.GetBytes(content);
            // The length counts UTF-8 bytes, not characters, so it matches the payload written
            // below.
            request.ContentLength = payload.Length;
            Stream writer = request.GetRequestStream();
            writer.Write(payload, 0, payload.Length);
            writer.Close();
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream s = response.GetResponseStream();

            string line = "";
            StringBuilder sb = new StringBuilder();
            StreamReader sRead = new StreamReader(s, Encoding.UTF8);
            while ((line = sRead.ReadLine()) != null)
            {
                // Lines are rejoined with CRLF, and line endings do not affect JSON parsing.
                sb.Append(line + "\r\n");
            }
            sRead.Close();
            response.Close();
            JObject resultJson = JObject.Parse(sb.ToString());
            // A missing IsSuccess reads as false, so it counts as a failure.
            if (resultJson.Value<bool>("IsSuccess"))
            {
                // Data comes back as JSON text, which callers can turn into objects, for example
                // with FromJSON<T>.
                return resultJson.Value<JToken>("Data").ToString();
            }
            else
            {
                throw new Exception(resultJson.Value<string>("ErrorMessage"));
            }
        }
    }
}
