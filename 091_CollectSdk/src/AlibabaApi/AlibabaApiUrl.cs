/*
 * Builds Alibaba open API request URLs from protocol, version, namespace and API name, then
 * appends parameters, a timestamp, an access token and a signature. One UrlStringSign overload
 * signs with Helper.AppKey, Helper.AppSecret and a caller token through Url and UrlPath; the other
 * uses the union key, secret and token through unionUrl.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CollectSdk.AlibabaApi
{
    public class AlibabaApiUrl
    {
        public AlibabaApiUrl(string apiName, string protocol, string apiVersion, string apiNamespace)
        {
            ApiName = apiName;
            Protocol = protocol;
            ApiVersion = apiVersion;
            ApiNamespace = apiNamespace;
        }
        //https://{Host}/openapi/{protocol}/{apiVersion}/{apiNamespace}
        private string Protocol { get; set; }
        private string ApiVersion { get; set; }
        private string ApiNamespace { get; set; }
        //api名称
        private string ApiName { get; set; }
        /// <summary>
        /// Shared prefix of every URL here; for example protocol "param2", version "1" and
        /// namespace "ns" give Host/openapi/param2/1/ns.
        /// </summary>
        private string ApiConstant
        {
            get
            {
                return Helper.AlibabaHost + "/openapi/" + Protocol +"/" + ApiVersion +"/"+ ApiNamespace;
            }
        }
        public string Url
        {
            get
            {
                return ApiConstant + "/" + ApiName + "/" + Helper.AppKey;

            }
        }
        public string UrlString(string Url, Dictionary<string, string> param = null)
        {
            // Each pair is written as &key=value after the ?, so the result looks like
            // url?&a=1&b=2, and keys and values are not escaped.
            string urlstrimg = Url + "?";        
            if (param != null)
            {
                foreach (var item in param)
                {
                    urlstrimg += "&" + item.Key + "=" + item.Value;
                }
            }
           return urlstrimg;
        }

		public string UrlStringSign(string access_token, Dictionary<string, string> param)
		{
            param = param ?? new Dictionary<string, string>();
			// The JSON round trip copies the map, so the added keys never reach the caller's
			// dictionary; Add throws if the caller already supplied either key.
			var param1 = JsonConvert.DeserializeObject<Dictionary<string, string>>(JsonConvert.SerializeObject(param));
			param1.Add("_aop_timestamp", Helper.Timestamp());
			param1.Add("access_token", access_token);
			var urlstrimg = UrlString(this.Url, param1);
			// Signs the host-less path over every parameter, including timestamp and token; the
			// signature itself is appended last and is not part of the signed set.
			urlstrimg += "&_aop_signature=" + Helper.Sign(UrlPath, param1, Helper.AppSecret);
			return urlstrimg;
		}

		public string UrlStringSign(Dictionary<string, string> param )
		{
            param = param ?? new Dictionary<string, string>();
			var param1 = JsonConvert.DeserializeObject<Dictionary<string, string>>(JsonConvert.SerializeObject(param));
			param1.Add("_aop_timestamp", Helper.Timestamp());
			param1.Add("access_token", Helper.unionAccessToken);
			var urlstrimg = UrlString(this.unionUrl, param1);
            // Same path as UrlPath but ending in the union key, to match unionUrl.
            urlstrimg += "&_aop_signature=" + Helper.Sign(Protocol + "/" + ApiVersion + "/" + ApiNamespace + "/" + ApiName + "/" + Helper.unionAppKey, param1, Helper.unionAppSecret);
            return urlstrimg;
		}
        public string unionUrl
        {
            get
            {
                return ApiConstant + "/" + ApiName + "/" + Helper.unionAppKey;

            }
        }
        public string UrlPath
        {
            get{
                return Protocol + "/" + ApiVersion  + "/" + ApiNamespace + "/" + ApiName + "/" + Helper.AppKey;
                   
            }
        }
    }
}
