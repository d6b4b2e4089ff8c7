/*
 * Performs every server call in the SDK. It serializes the payload to JSON, POSTs it with an
 * optional GtaToken header, reads the whole reply, and unwraps an envelope of IsSuccess, Data and
 * ErrorMessage. Callers receive Data as text and parse it themselves.
 */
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
        public static string Post<T>(T data, string url,string token=null,string userName=null)
        {
            string jsonStr = JsonConvert.SerializeObject(data);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=UTF-8";
            // The header is omitted when token is null, as in TokenClient's login call.
            if (token != null)
                request.Headers.Add("GtaToken", token);
            byte[] payload = Encoding.UTF8.GetBytes(jsonStr);
            request.ContentLength = payload.Length;       
            using (Stream reqStream = request.GetRequestStream())
            {
                reqStream.Write(payload, 0, payload.Length);
                reqStream.Close();
            }
            HttpWebResponse myResponse = (HttpWebResponse)request.GetResponse();
            Stream ReceiveStream = myResponse.GetResponseStream();
            string line = "";
            string jsonString = "";
            StreamReader sr = new StreamReader(ReceiveStream, Encoding.UTF8);
            while ((line = sr.ReadLine()) != null)
            {
                // Lines are rejoined with CR LF, and JObject.Parse ignores that whitespace.
                jsonString = jsonString + line + "\r\n";
            }
            JObject envelope = JObject.Parse(jsonString);
            if (envelope.Value<bool>("IsSuccess"))
            {
                // Data becomes text here: strings unquoted, true as True, and objects or arrays as
                // indented JSON. This is the input that FromJSON, bool.Parse and int.Parse expect.
                return envelope.Value<JToken>("Data").ToString();
            }
            else
            {
                // A false IsSuccess becomes a plain Exception that carries the server's
                // ErrorMessage.
                throw new Exception(envelope.Value<string>("ErrorMessage"));
            }
        }
    }
}
