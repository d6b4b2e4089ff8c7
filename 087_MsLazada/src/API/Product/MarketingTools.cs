/*
 * Wraps the Lazada flexi-combo promotion endpoints through the inherited connection, credentials
 * and API base. Every method follows one pattern: turn a new PublicParams into a dictionary, add
 * access_token and app_key, merge the request's non-null fields, sign the whole dictionary with
 * Common.SignTopRequest using the app secret, the sign_method entry and the endpoint path, then
 * add the signature and send it to _apiUrl plus that path, deserializing the JSON reply into the
 * method's response type. The details and both list calls use Get; the others use Post. List
 * fields are turned into one JSON string each and skipped in the merge so they are not added
 * twice.
 */
using Newtonsoft.Json;

using System.Linq;
using Ms.Lazada.Sdk.Common;
using Ms.Lazada.Sdk.Model.FlexicomboResponse;

namespace Ms.Lazada.API.Product
{
    /// <summary>
    /// 营销工具
    /// </summary>
    public class MarketingTools : LazadaToolBase
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="accessToken">基名口令</param>
        /// <param name="countryCode">国家代码</param>
        /// <param name="isIm">是否是IM系统</param>
        public MarketingTools(string accessToken, CountryEnum countryCode, bool isIm = false)
            : base(accessToken, countryCode, isIm)
        {
        }

        /// <summary>
        /// 开始灵活组合促销
        /// 重要说明：此变化将在2019年6月底起一周改变。在此之前所有产品都有效。之后的一段时间不再工作。
        /// 建议在2019年6月底之前为将来的促销活动创建新产品的促销活动。
        /// </summary>
        /// <param name="request">促销id，status为active</param>
        /// <returns>灵活组合促销</returns>
        public ResponseBase ActivateFlexiCombo(Ms.Lazada.Sdk.Model.FlexicomboRequest.ActivateFlexiComboRequest request)
        {
            //创建请求结果对象。
            var url = "/promotion/flexicombo/activate";

            //公共参数
            var dicParam = connection.ToIDictionary(new Sdk.Model.Request.PublicParams());
            //添加access_token进公共
            dicParam.Add("access_token", AccessToken);
            // Everything sent must be added before the sign line, which is handed the dictionary
            // as filled so far; only sign itself is added after it.
            dicParam.Add("app_key", _appkey);
            // The request object is converted to key/value pairs the same way as the public
            // parameters.
            var dicBusiness = connection.ToIDictionary(request);
            foreach (var dic in dicBusiness)
            {
                // Null values are dropped, so optional fields left unset are not sent.
                // IDictionary.Add throws ArgumentException on a key already present, so a request
                // field sharing a name with a public parameter, access_token or app_key fails
                // here.
                if (dic.Value != null) dicParam.Add(dic.Key, dic.Value);
            }
            // The indexer needs a sign_method entry from PublicParams and throws
            // KeyNotFoundException without one; the ?. guards only a null value. The endpoint
            // path, not the full URL, goes into the signature.
            dicParam.Add("sign", Common.SignTopRequest(dicParam, null, _appSecret, dicParam["sign_method"]?.ToString(), url));//加入签名

            //通过方法加载json
            return JsonConvert.DeserializeObject<ResponseBase>(connection.Post(_apiUrl + url, dicParam));
        }

        /// <summary>
        /// 添加新促销活动的SKU
        /// 重要说明：此变化将在2019年6月底起一周改变。在此之前所有产品都有效。之后的一段时间不再工作。
        /// 建议在2019年6月底之前为将来的促销活动创建新产品的促销活动。
        /// </summary>
        /// <param name="request">灵活的促销id，sku_ids列表，promotion_price列表，package_quantity</param>
        /// <returns>添加sku</returns>
        public AddFlexiComboProductsResponse AddFlexiComboProducts(Ms.Lazada.Sdk.Model.FlexicomboRequest.AddFlexiComboProductsRequest request)
        {
            //创建请求结果对象。
            var url = "/promotion/flexicombo/products/add";

            //公共参数
            var dicParam = connection.ToIDictionary(new Sdk.Model.Request.PublicParams());
            //添加access_token进公共
            dicParam.Add("access_token", AccessToken);
            dicParam.Add("app_key", _appkey);
            // sku_ids is sent as one JSON array string: a list holding 11 and 12 becomes the text
            // [11,12] (with quotes if the items are strings). A null or empty list sends no
            // sku_ids at all.
            if (request.sku_ids != null && request.sku_ids.Any())
                dicParam.Add("sku_ids", JsonConvert.SerializeObject(request.sku_ids));

            var dicBusiness = connection.ToIDictionary(request);
            foreach (var dic in dicBusiness)
            {
                // sku_ids is skipped because it was already added as JSON; adding it again would
                // hit the duplicate-key check in Add. An empty list is skipped too, so it is never
                // sent.
                if (dic.Value != null && dic.Key != "sku_ids") dicParam.Add(dic.Key, dic.Value);
            }
            // The signature now covers the JSON form of sku_ids, the same text that is posted.
            dicParam.Add("sign", Common.SignTopRequest(dicParam, null, _appSecret, dicParam["sign_method"]?.ToString(), url));//加入签名

            //通过方法加载json
            return JsonConvert.DeserializeObject<AddFlexiComboProductsResponse>(connection.Post(_apiUrl + url, dicParam));
        }

        /// <summary>
        /// 创建灵活组合促销
        /// 重要说明：此变化将在2019年6月底起一周改变。在此之前所有产品都有效。之后的一段时间不再工作。
        /// 建议在2019年6月底之前为将来的促销活动创建新产品的促销活动。
        /// </summary>
        /// <param name="request">start，end，promotion_name，criteria_type，criteria_value，discount_type，discount_value，related_skus，gift_skus，sample_skus</param>
        /// <returns>创建灵活组合促销</returns>
        public CreateFlexiComboResponse CreateFlexiCombo(Ms.Lazada.Sdk.Model.FlexicomboRequest.CreateFlexiComboRequest request)
        {
            //创建请求结果对象。
            var url = "/promotion/flexicombo/create";

            //公共参数
            var dicParam = connection.ToIDictionary(new Sdk.Model.Request.PublicParams());
            //添加access_token进公共
            dicParam.Add("access_token", AccessToken);
            dicParam.Add("app_key", _appkey);
            // gift_skus, sample_skus, criteria_value and discount_value are each serialized to one
            // JSON string, and only when they hold at least one item.
            if (request.gift_skus != null && request.gift_skus.Any()) dicParam.Add("gift_skus", JsonConvert.SerializeObject(request.gift_skus));
            if (request.sample_skus != null && request.sample_skus.Any()) dicParam.Add("sample_skus", JsonConvert.SerializeObject(request.sample_skus));
            if (request.criteria_value != null && request.criteria_value.Any()) dicParam.Add("criteria_value", JsonConvert.SerializeObject(request.criteria_value));
            if (request.discount_value != null && request.discount_value.Any()) dicParam.Add("discount_value", JsonConvert.SerializeObject(request.discount_value));

            // Any other field is added as the raw value the conversion produced, whatever its
            // type.
            var dicBusiness = connection.ToIDictionary(request);
            foreach (var dic in dicBusiness)
            {
                // The excluded keys must match the four JSON-encoded lists above exactly; a list
                // key added there but not here would reach Add twice and throw.
                if (dic.Value != null && dic.Key != "sample_skus" && dic.Key != "criteria_value" && dic.Key != "gift_skus" && dic.Key != "discount_value") dicParam.Add(dic.Key, dic.Value);
            }
            // The signature covers the JSON strings, so the server can check them in the form they
            // are sent.
            dicParam.Add("sign", Common.SignTopRequest(dicParam, null, _appSecret, dicParam["sign_method"]?.ToString(), url));//加入签名

            //通过方法加载json
            return JsonConvert.DeserializeObject<CreateFlexiComboResponse>(connection.Post(_apiUrl + url, dicParam));
        }

        /// <summary>
        /// 停止组合促销
        /// 重要说明：此变化将在2019年6月底起一周改变。在此之前所有产品都有效。之后的一段时间不再工作。
        /// 建议在2019年6月底之前为将来的促销活动创建新产品的促销活动。
        /// </summary>
        /// <param name="request">灵活的促销id， status in active</param>
        /// <returns>停止促销</returns>
        public ResponseBase DeactivateFlexiCombo(Ms.Lazada.Sdk.Model.FlexicomboRequest.DeactivateFlexiComboRequest request)
        {
            //创建请求结果对象。
            var url = "/promotion/flexicombo/deactivate";

            //公共参数
            var dicParam = connection.ToIDictionary(new Sdk.Model.Request.PublicParams());
            //添加access_token进公共
            dicParam.Add("access_token", AccessToken);
            dicParam.Add("app_key", _appkey);
            // Same shape as ActivateFlexiCombo: no field needs JSON encoding, so every non-null
            // request field is merged as is.
            var dicBusiness = connection.ToIDictionary(request);
            foreach (var dic in dicBusiness)
            {
                // Only the fields the caller set are sent.
                if (dic.Value != null) dicParam.Add(dic.Key, dic.Value);
            }
            dicParam.Add("sign", Common.SignTopRequest(dicParam, null, _appSecret, dicParam["sign_method"]?.ToString(), url));//加入签名

            //通过方法加载json
            return JsonConvert.DeserializeObject<ResponseBase>(connection.Post(_apiUrl + url, dicParam));
        }

        /// <summary>
        /// 删除新的促销活动的SKU
        /// </summary>
        /// <param name="request">灵活的促销id，sku_ids列表，promotion_price列表，package_quantity</param>
        /// <returns>删除sku</returns>
        public ResponseBase DeleteFlexiComboProducts(Ms.Lazada.Sdk.Model.FlexicomboRequest.DeleteFlexiComboProductsRequest request)
        {
            //创建请求结果对象。
            var url = "/promotion/flexicombo/products/delete";

            //公共参数
            var dicParam = connection.ToIDictionary(new Sdk.Model.Request.PublicParams());
            //添加access_token进公共
            dicParam.Add("access_token", AccessToken);
            dicParam.Add("app_key", _appkey);
            // Same sku_ids handling as AddFlexiComboProducts: one JSON array string, or nothing
            // when the list is null or empty.
            if (request.sku_ids != null && request.sku_ids.Any())
                dicParam.Add("sku_ids", JsonConvert.SerializeObject(request.sku_ids));

            var dicBusiness = connection.ToIDictionary(request);
            foreach (var dic in dicBusiness)
            {
                // Skipping sku_ids here keeps it from being added a second time in raw form.
                if (dic.Value != null && dic.Key != "sku_ids") dicParam.Add(dic.Key, dic.Value);
            }
            dicParam.Add("sign", Common.SignTopRequest(dicParam, null, _appSecret, dicParam["sign_method"]?.ToString(), url));//加入签名

            //通过方法加载json
            return JsonConvert.DeserializeObject<ResponseBase>(connection.Post(_apiUrl + url, dicParam));
        }

        /// <summary>
        /// 详细灵活的组合促销
        /// </summary>
        /// <param name="request">灵活的促销</param>
        /// <returns>灵活组合促销详细信息</returns>
        public GetFlexiComboDetailsResponse GetFlexiComboDetails(Ms.Lazada.Sdk.Model.FlexicomboRequest.GetFlexiComboDetailsRequest request)
        {
            //创建请求结果对象。
            var url = "/promotion/flexicombo/details";

            //公共参数
            var dicParam = connection.ToIDictionary(new Sdk.Model.Request.PublicParams());
            //添加access_token进公共
            dicParam.Add("access_token", AccessToken);
            dicParam.Add("app_key", _appkey);
            var dicBusiness = connection.ToIDictionary(request);
            foreach (var dic in dicBusiness)
            {
                // Signed exactly like the Post calls; only the transport differs, since this
                // dictionary is sent through connection.Get.
                if (dic.Value != null) dicParam.Add(dic.Key, dic.Value);
            }
            dicParam.Add("sign", Common.SignTopRequest(dicParam, null, _appSecret, dicParam["sign_method"]?.ToString(), url));//加入签名

            //通过方法加载json
            return JsonConvert.DeserializeObject<GetFlexiComboDetailsResponse>(connection.Get(_apiUrl + url, dicParam));
        }

        /// <summary>
        /// 灵活的组合促销清单
        /// </summary>
        /// <param name="request">start，end，offset，limit</param>
        /// <returns>灵活的组合促销清单</returns>
        public ListFlexiComboResponse ListFlexiCombo(Ms.Lazada.Sdk.Model.FlexicomboRequest.ListFlexiComboRequest request)
        {
            //创建请求结果对象。
            var url = "/promotion/flexicombo/list";

            //公共参数
            var dicParam = connection.ToIDictionary(new Sdk.Model.Request.PublicParams());
            //添加access_token进公共
            dicParam.Add("access_token", AccessToken);
            // Listing promotions is a read, so like the details call this request goes through
            // Get.
            dicParam.Add("app_key", _appkey);
            var dicBusiness = connection.ToIDictionary(request);
            foreach (var dic in dicBusiness)
            {
                // Null request fields are left out, so only the paging or filter values the caller
                // set are sent.
                if (dic.Value != null) dicParam.Add(dic.Key, dic.Value);
            }
            dicParam.Add("sign", Common.SignTopRequest(dicParam, null, _appSecret, dicParam["sign_method"]?.ToString(), url));//加入签名

            //通过方法加载json
            return JsonConvert.DeserializeObject<ListFlexiComboResponse>(connection.Get(_apiUrl + url, dicParam));
        }

        /// <summary>
        /// 获取新促销的所有SKU
        /// </summary>
        /// <param name="request">sku过滤器，筛选产品，渠道，搜索产品</param>
        /// <returns>灵活性组合促销产品清单</returns>
        public ListFlexiComboProductsResponse ListFlexiComboProducts(Ms.Lazada.Sdk.Model.FlexicomboRequest.ListFlexiComboProductsRequest request)
        {
            //创建请求结果对象。
            var url = "/promotion/flexicombo/products/list";

            //公共参数
            var dicParam = connection.ToIDictionary(new Sdk.Model.Request.PublicParams());
            //添加access_token进公共
            dicParam.Add("access_token", AccessToken);
            dicParam.Add("app_key", _appkey);
            // The product filter fields are merged without any JSON encoding and sent through Get.
            var dicBusiness = connection.ToIDictionary(request);
            foreach (var dic in dicBusiness)
            {
                if (dic.Value != null) dicParam.Add(dic.Key, dic.Value);
            }
            dicParam.Add("sign", Common.SignTopRequest(dicParam, null, _appSecret, dicParam["sign_method"]?.ToString(), url));//加入签名

            //通过方法加载json
            return JsonConvert.DeserializeObject<ListFlexiComboProductsResponse>(connection.Get(_apiUrl + url, dicParam));
        }

        /// <summary>
        /// 更新灵活的组合促销
        /// </summary>
        /// <param name="request">参数promotion_price，stock，start，end，promotion_name，criteria_type，criteria_value，discount_type，discount_value，related_skus，gift_skus，sample_skus</param>
        /// <returns>更新灵活的组合促销请求</returns>
        public ResponseBase UpdateFlexiCombo(Ms.Lazada.Sdk.Model.FlexicomboRequest.UpdateFlexiComboRequest request)
        {
            //创建请求结果对象。
            var url = "/promotion/flexicombo/update";

            //公共参数
            var dicParam = connection.ToIDictionary(new Sdk.Model.Request.PublicParams());
            //添加access_token进公共
            dicParam.Add("access_token", AccessToken);
            dicParam.Add("app_key", _appkey);
            // Same four-list JSON encoding as CreateFlexiCombo; a new list field needs a line here
            // and an entry in the exclusion check below.
            if (request.gift_skus != null && request.gift_skus.Any()) dicParam.Add("gift_skus", JsonConvert.SerializeObject(request.gift_skus));
            if (request.sample_skus != null && request.sample_skus.Any()) dicParam.Add("sample_skus", JsonConvert.SerializeObject(request.sample_skus));
            if (request.criteria_value != null && request.criteria_value.Any()) dicParam.Add("criteria_value", JsonConvert.SerializeObject(request.criteria_value));
            if (request.discount_value != null && request.discount_value.Any()) dicParam.Add("discount_value", JsonConvert.SerializeObject(request.discount_value));
            var dicBusiness = connection.ToIDictionary(request);
            foreach (var dic in dicBusiness)
            {
                // Must name the same four keys as the encoding lines above, or a list would be
                // added twice and Add would throw.
                if (dic.Value != null && dic.Key != "sample_skus" && dic.Key != "criteria_value" && dic.Key != "gift_skus" && dic.Key != "discount_value") dicParam.Add(dic.Key, dic.Value);
            }
            // Signed after all fields are in place, then posted to the update path.
            dicParam.Add("sign", Common.SignTopRequest(dicParam, null, _appSecret, dicParam["sign_method"]?.ToString(), url));//加入签名

            //通过方法加载json
            return JsonConvert.DeserializeObject<ResponseBase>(connection.Post(_apiUrl + url, dicParam));
        }
    }
}
