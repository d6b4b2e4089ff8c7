/*
 * Base class for Shopify Admin GraphQL clients. The constructor fixes the endpoint URL and token
 * once, and subclasses send query bodies through Post, which can also deserialize the JSON reply
 * with Newtonsoft.
 */
using System.Configuration;
using Newtonsoft.Json;

namespace MS.Shopify.Sdk.GraphQL
{
    public class GraphqlBase
    {
        protected readonly string _storeDomain;
        protected readonly string _accessToken;
        protected readonly string _storeApiUrl;

        public GraphqlBase(string storeDomain, string accessToken)
        {
            _storeDomain = storeDomain;
            _accessToken = accessToken;
            var apiVersion = GetAppSetting("ApiVersion", "2022-07");
            _storeApiUrl = GetAppSetting("ShopifyHost", "https://" + _storeDomain) + "/admin/api/" + apiVersion + "/graphql.json";
        }

        public static string GetAppSetting(string key, string defValue)
        {
            return string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings[key]) ? defValue : ConfigurationManager.AppSettings[key];
        }

        protected TResponse Post<TResponse>(string body)
        {
            return JsonConvert.DeserializeObject<TResponse>(Post(body));
        }

        protected string Post(string body)
        {
            return GraphqlRequest.Request(_storeApiUrl, _accessToken, body);
        }
    }
}
