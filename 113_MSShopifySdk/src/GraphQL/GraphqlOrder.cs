/*
 * Fetches the first localization extension of several orders in one GraphQL request.
 * GetLocalizationExtensionsValue writes one aliased order field per id into a single query and
 * posts it through the base class. Format then walks the returned data object, skipping orders
 * that come back null or have no extension. It tags each parsed node with its numeric order id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MS.Shopify.Sdk.GraphQL.Response.Orders;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MS.Shopify.Sdk.GraphQL
{
    /// <summary>
    /// 订单
    /// </summary>
    public class GraphqlOrder : GraphqlBase
    {
        public GraphqlOrder(string storeDomain, string accessToken = null) : base(storeDomain, accessToken)
        {
        }

        public LocalizationExtensionsResponse[] GetLocalizationExtensionsValue(long[] orderIds)
        {

            var queryStr = @"
  	        order(id: ""gid://shopify/Order/{orderId}"") {
    	        id
    	        localizationExtensions(first: 1) {
      	        edges {
        	        node {
          	        countryCode
                    purpose
                    title
                    value
        	        }
      	        }
    	        }
  	        }";

            var sb = new StringBuilder();
            sb.Append("{");
            for (int i = 0; i < orderIds.Length; i++)
            {
                sb.Append($"order{i + 1}: ");
                sb.AppendLine(queryStr.Replace("{orderId}", orderIds[i].ToString()));
            }
            sb.Append("}");
            return Format(Post(sb.ToString()));
        }

        private static LocalizationExtensionsResponse[] Format(string result)
        {
            var data = new List<LocalizationExtensionsResponse>();
            // Only the data member is read; a reply without a data member gives an empty array.
            var json = JObject.Parse(result)?.Value<JObject>("data");
            if (json != null)
            {
                foreach (var token in json.Values())
                {
                    if (token.Type == JTokenType.Null)
                    {
                        continue;
                    }
                    var str = token.Value<JObject>("localizationExtensions")?.Value<JArray>("edges")?.FirstOrDefault()?.Value<JObject>("node")?.ToString();
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        var orderId = token.Value<string>("id")?.Replace("gid://shopify/Order/", "");
                        var item = JsonConvert.DeserializeObject<LocalizationExtensionsResponse>(str);
                        item.OrderId = orderId;
                        data.Add(item);
                    }
                }
            }
            return data.ToArray();
        }

    }
}
