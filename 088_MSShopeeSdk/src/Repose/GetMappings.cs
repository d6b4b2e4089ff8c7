/*
 * Turns the raw reply text of several shop, logistics and item calls into the SDK's response
 * objects. Each extension method first passes the text to ReplyMapping.Read, which sets Success
 * and the error fields and returns the parsed object only for a successful reply. Mapping then
 * runs only on that object. Fields are copied through Fill, To and ToList by
 * "reply_field:Property" lists, so a reply field that is missing or null leaves its property at
 * the default value.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    public static class GetShopInfoMapping
    {
        /// <summary>
        /// Maps the /shop/get reply.
        /// </summary>
        public static GetShopInfoResponse ShopInfoMapping(this string data)
        {
            var response = new GetShopInfoResponse();
            // Read sets Success to false before anything else. A response returned unmapped
            // therefore reports failure, with Msg already set, and for platform errors ErrorCode
            // and RequestId as well.
            var json = ReplyMapping.Read(data, response);
            if (json != null)
            {
                // Top-level fields go straight onto the response itself. A pair such as
                // "shop_id:ShopId" copies shop_id to ShopId, and a property typed DateTime takes
                // the reply's Unix seconds as local time.
                ReplyMapping.Fill(response, json, "shop_id:ShopId,shop_name:ShopName,country:CountryCode,shop_description:ShopDescription,videos:Videos,images:Images,disable_make_offer:DisableMakeOffer,enable_display_unitno:EnableDisplayUnitno,item_limit:ItemLimit,status:Status,installment_status:InstallmentStatus,is_cb:IsCb,non_pre_order_dts:NonPreOrderDts,auth_time:AuthTime,expire_time:ExpireTime");
                // SipAShops stays null, not empty, when the reply has no sip_a_shops array.
                response.SipAShops = ReplyMapping.ToList<SipShop>(json, "sip_a_shops", "a_shopid:AShopId,country:Country");
            }
            return response;
        }
    }
}

namespace MS.Shopee.Sdk.Repose.Logistics
{
    public static class GetLogisticsMapping
    {
        /// <summary>
        /// Maps the /logistics/channel/get reply into the shop's channels and their limits.
        /// </summary>
        public static GetLogisticsResponse LogisticsMapping(this string data)
        {
            var response = new GetLogisticsResponse();
            var json = ReplyMapping.Read(data, response);
            if (json != null)
            {
                response.LogisticsInfos = new List<LogisticsInfos>();
                // A missing logistics array gives an empty LogisticsInfos list, unlike the ToList
                // fields, which are null when absent.
                foreach (var item in json["logistics"] ?? new JArray())
                {
                    var info = ReplyMapping.To<LogisticsInfos>(item, "logistic_id:LogisticsId,logistic_name:LogisticName,has_cod:IsCod,enabled:IsEnabled,fee_type:FeeType");
                    info.Sizes = ReplyMapping.ToList<SizeInfo>(item, "sizes", "size_id:SizeId,name:Name,default_price:DefaultPrice");
                    // When weight_limits or item_max_dimension is absent, Fill gets a null source
                    // and skips every pair. The object is still created with default values rather
                    // than left null.
                    info.WeightLimits = ReplyMapping.To<WeightInfo>(item["weight_limits"], "item_max_weight:MaxWeight,item_min_weight:MinWeight");
                    info.ItemMaxDimension = ReplyMapping.To<Dimension>(item["item_max_dimension"], "height:Height,width:Width,length:Length,unit:Unit");
                    response.LogisticsInfos.Add(info);
                }
            }
            return response;
        }
    }
}

namespace MS.Shopee.Sdk.Repose.Get
{
    public static class GetProductDetailInfoMapping
    {
        /// <summary>
        /// Maps the /item/get reply.
        /// </summary>
        public static GetProductDetailInfoResponse DetailMapping(this string data)
        {
            var response = new GetProductDetailInfoResponse();
            var json = ReplyMapping.Read(data, response);
            if (json != null)
            {
                // The extra names start with a comma because ToProduct appends them to its shared
                // product field list. ToProduct also fills the variation, attribute, logistics and
                // wholesale lists, and each is empty rather than null when the item lacks it.
                response.ProductInfo = ReplyMapping.ToProduct<ProductDetail>(json["item"], ",size_chart:SizeChart,discount_id:DiscountId");
                response.Warning = json.Value<string>("warning");
            }
            return response;
        }
    }

    public static class GetProductListInfoMapping
    {
        /// <summary>
        /// Maps one page of the /items/get reply.
        /// </summary>
        public static GetProductListInfoResponse ListMapping(this string data)
        {
            var response = new GetProductListInfoResponse();
            var json = ReplyMapping.Read(data, response);
            if (json != null)
            {
                response.ProductInfo = new List<ProductInfo>();
                foreach (var item in json["items"] ?? new JArray())
                {
                    var product = ReplyMapping.To<ProductInfo>(item, "item_id:ProductId,shopid:ShopId,update_time:UpdaeTime,status:Status,item_sku:Sku,is_2tier_item:IsTwotierItem");
                    product.Variations = ReplyMapping.ToList<Variation>(item, "variations", "variation_sku:VariationSku,variation_id:VariationId");
                    response.ProductInfo.Add(product);
                }
                // The paging fields more and total are read from the top level of the reply, after
                // the items. A reply without them leaves their defaults.
                ReplyMapping.Fill(response, json, "more:More,total:Total");
            }
            return response;
        }
    }

    public static class GetVariationsMapping
    {
        /// <summary>
        /// Maps the /item/tier_var/get reply: the tier menus and each variation's place in them.
        /// </summary>
        public static GetVariationsResponse TwoVariationsMapping(this string data)
        {
            var response = new GetVariationsResponse();
            var json = ReplyMapping.Read(data, response);
            if (json != null)
            {
                // item_id is read from the top level of the reply, not from inside the variations.
                response.ProductId = json.Value<long>("item_id");
                response.TierVariationInfos = ReplyMapping.ToList<TierVariationInfo>(json, "tier_variation", "name:Name,options:Options");
                response.VariationInfos = ReplyMapping.ToList<VariationInfoNew>(json, "variations", "variation_id:VariationId,tier_index:TierIndex");
            }
            return response;
        }
    }

    public static class GetAttributesMapping
    {
        /// <summary>
        /// Maps the /item/attributes/get reply.
        /// </summary>
        public static GetAttributesResponse AttributesMapping(this string data)
        {
            var response = new GetAttributesResponse();
            var json = ReplyMapping.Read(data, response);
            if (json != null)
            {
                response.Attributeses = new List<Attributes>();
                foreach (var item in json["attributes"] ?? new JArray())
                {
                    var attribute = ReplyMapping.To<Attributes>(item, "attribute_id:AttrId,attribute_name:AttrName,is_mandatory:IsRequired,attribute_type:AttrType,input_type:InputType,options:Options,format_type:FormatType,unit_list:UnitList");
                    // Each attribute's values array, when present, becomes AttrValueInfos. An
                    // attribute without one leaves AttrValueInfos null.
                    attribute.AttrValueInfos = ReplyMapping.ToList<AttrValueInfo>(item, "values", "original_value:OriginalValue,translate_value:TranslateValue");
                    response.Attributeses.Add(attribute);
                }
            }
            return response;
        }
    }

    public static class GetCategoriesMapping
    {
        /// <summary>
        /// Maps the /item/categories/get reply.
        /// </summary>
        public static GetCategoriesResponse CategoriesMapping(this string data)
        {
            var response = new GetCategoriesResponse();
            var json = ReplyMapping.Read(data, response);
            if (json != null)
            {
                // CategorieseInfos is null when the reply has no categories array. A failed reply
                // also leaves it null, with Success false.
                response.CategorieseInfos = ReplyMapping.ToList<Categories>(json, "categories", "category_id:CategoryId,category_name:CategoryName,has_children:IsChildren,parent_id:ParentId");
            }
            return response;
        }
    }
}
