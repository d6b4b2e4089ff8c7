using MS.Shopee.Sdk.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Shared steps of the reply mappers: the error check the other mappers make, and copying
    /// snake_case reply fields onto the SDK's own property names.
    /// </summary>
    internal static class ReplyMapping
    {
        /// <summary>
        /// Returns the parsed reply and marks the response successful; on an empty reply, or an
        /// error or msg that does not say "success", fills the error fields and returns null.
        /// </summary>
        public static JObject Read(string data, ErrorBase response)
        {
            response.Success = false;
            if (string.IsNullOrWhiteSpace(data))
            {
                response.Msg = "Shopee 平台接口异常,请重试或联系平台客服!";
                return null;
            }
            var json = JObject.Parse(data);
            var msg = json.Value<string>("msg");
            var error = json.Value<string>("error");
            if ((!string.IsNullOrWhiteSpace(error) || !string.IsNullOrWhiteSpace(msg)) && (msg == null || !msg.Contains("success")))
            {
                response.ErrorCode = error;
                response.Msg = (msg ?? error).GetErrorCn();
                response.RequestId = json.Value<string>("request_id");
                return null;
            }
            response.Success = true;
            return json;
        }

        /// <summary>
        /// Copies the fields named in names ("reply_field:Property,...") from source onto the properties
        /// target has; a Unix time goes to a DateTime property as local time.
        /// </summary>
        public static T Fill<T>(T target, JToken source, string names)
        {
            var values = new JObject();
            foreach (var pair in names.Split(','))
            {
                var name = pair.Split(':');
                var value = source?[name[0]];
                if (value == null || value.Type == JTokenType.Null)
                {
                    continue;
                }
                var property = typeof(T).GetProperty(name[1]);
                if (property == null)
                {
                    continue;
                }
                values[name[1]] = property.PropertyType == typeof(DateTime) ? new JValue(value.Value<long>().GetDateTimeStampUnix()) : value;
            }
            JsonSerializer.CreateDefault().Populate(values.CreateReader(), target);
            return target;
        }

        public static T To<T>(JToken source, string names) where T : new()
        {
            return Fill(new T(), source, names);
        }

        /// <summary>
        /// Each entry of an array field, null when the reply lacks it.
        /// </summary>
        public static List<T> ToList<T>(JToken source, string field, string names) where T : new()
        {
            return (source?[field] as JArray)?.Select(p => To<T>(p, names)).ToList();
        }

        public const string Variation = "variation_id:VariationId,variation_sku:Sku,name:Name,price:Price,original_price:OriginalPrice,stock:Stock,status:Status,create_time:CreateTime,update_time:UpdateTime";

        const string Product = "item_id:ProductId,shopid:ShopId,item_sku:Sku,status:Status,name:Title,description:Detail,currency:Currency,has_variation:IsVariation,price:Price,stock:Stock,create_time:CreateTime,update_time:UpdateTime,weight:Weight,category_id:CategoryId,original_price:OriginalPrice,sales:Sales,views:Views,likes:Likes,package_length:PackageLength,package_width:PackageWidth,package_height:PackageHeight,days_to_ship:ShipToDays,rating_star:RatingStar,cmt_count:CmtCount,condition:ProductType,images:ImageUrls";

        /// <summary>
        /// Product fields of an item reply, with its variations, attributes, logistics and
        /// wholesale tiers; extra names cover what only one product type holds.
        /// </summary>
        public static T ToProduct<T>(JToken item, string extra) where T : new()
        {
            var product = To<T>(item, Product + extra);
            var lists = new JObject
            {
                ["VariationInfos"] = JToken.FromObject(ToList<VariationInfo>(item, "variations", Variation) ?? new List<VariationInfo>()),
                ["AttributeInfos"] = JToken.FromObject(ToList<AttributeInfo>(item, "attributes", "attribute_id:AttrId,attribute_name:AttrName,is_mandatory:IsMandatory,attribute_type:AttrType,attribute_value:AttrValue") ?? new List<AttributeInfo>()),
                ["LogisticsInfos"] = JToken.FromObject(ToList<LogisticsInfo>(item, "logistics", "logistic_id:LogisticsId,logistic_name:LogisticsName,enabled:IsEnabled,shipping_fee:ShippingFee,size_id:SizeId,is_free:IsFree,estimated_shipping_fee:EstimatedShippingFee") ?? new List<LogisticsInfo>()),
                ["WholesaleInfos"] = JToken.FromObject(ToList<WholesaleInfo>(item, "wholesales", "min:Min,max:Max,unit_price:Price") ?? new List<WholesaleInfo>())
            };
            JsonSerializer.CreateDefault().Populate(lists.CreateReader(), product);
            return product;
        }
    }
}
