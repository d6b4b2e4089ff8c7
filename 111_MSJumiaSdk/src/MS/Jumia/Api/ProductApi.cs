using MS.Cdiscount.Sdk;
using MS.Cdiscount.Sdk.Enum;
using MS.Jumia.Sdk.Common;
using MS.Jumia.Sdk.Request;
using MS.Jumia.Sdk.Response;
using Newtonsoft.Json;

namespace MS.Jumia.Api
{
    /// <summary>
    /// Product, feed, brand and category client. Reads are signed GETs; writes POST an XML
    /// payload to the same signed address. An empty reply (no response at all) gives null.
    /// </summary>
    public class ProductApi : JumiaBase
    {
        public ProductApi(string userID, string apikey, CountryCodeEnum countryCode) : base(userID, apikey, countryCode)
        {
        }

        /// <summary>
        /// 获取在售商品
        /// </summary>
        public ResponseBase<GetProductsResponse> GetProducts(GetProductsRequest request)
        {
            return Get<GetProductsResponse, GetProductsRequest>("GetProducts", request);
        }

        /// <summary>
        /// 获取品牌
        /// </summary>
        public ResponseBase<GetBrandsResponse> GetBrands()
        {
            return Get<GetBrandsResponse, string>("GetBrands", null);
        }

        /// <summary>
        /// 获取类目树
        /// </summary>
        public ResponseBase<GetCategoryTreeResponse> GetCategoryTree()
        {
            return Get<GetCategoryTreeResponse, string>("GetCategoryTree", null);
        }

        /// <summary>
        /// 获取类目属性
        /// </summary>
        public ResponseBase<GetCategoryAttributesResponse> GetCategoryAttributes(GetCategoryAttributesRequest request)
        {
            return Get<GetCategoryAttributesResponse, GetCategoryAttributesRequest>("GetCategoryAttributes", request);
        }

        /// <summary>
        /// 获取Feed状态
        /// </summary>
        public ResponseBase<FeedStatusResponse> FeedStatus(FeedStatusRequest request)
        {
            return Get<FeedStatusResponse, FeedStatusRequest>("FeedStatus", request);
        }

        /// <summary>
        /// 商品创建. The reply only names the feed (Head.RequestId), so its status is read at once
        /// and returned; an error reply is handed on as it is.
        /// </summary>
        public ResponseBase<FeedStatusResponse> ProductCreate(ProductCreateRequest request)
        {
            return ToFeedStatus(Post<ProductCreateResponse>("ProductCreate", request));
        }

        /// <summary>
        /// 修改商品: the same payload and feed handling as ProductCreate.
        /// </summary>
        public ResponseBase<FeedStatusResponse> ProductUpdate(ProductCreateRequest request)
        {
            return ToFeedStatus(Post<ProductCreateResponse>("ProductUpdate", request));
        }

        /// <summary>
        /// 商品图片上传: replaces the images of one SKU with the given URLs.
        /// </summary>
        public ResponseBase<ProductImageResponse> ProductImage(string sellerSku, string[] images)
        {
            var body = new { Request = new { ProductImage = new { SellerSku = sellerSku, Images = new { Image = images } } } };
            return Post<ProductImageResponse>("Image", body);
        }

        private ResponseBase<TResponse> Get<TResponse, TModel>(string action, TModel model)
        {
            string result = HttpHelper.ClientGet(GetRequestUrl(action, model));
            return JsonConvert.DeserializeObject<ResponseBase<TResponse>>(result);
        }

        /// <summary>
        /// The body object is written as XML with its single top property (Request) as the root;
        /// null values are left out.
        /// </summary>
        private ResponseBase<TResponse> Post<TResponse>(string action, object body)
        {
            var json = JsonConvert.SerializeObject(body, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            var xml = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" + JsonConvert.DeserializeXmlNode(json).OuterXml;
            string result = HttpHelper.ClientPost(GetRequestUrl(action), xml);
            return JsonConvert.DeserializeObject<ResponseBase<TResponse>>(result);
        }

        private ResponseBase<FeedStatusResponse> ToFeedStatus(ResponseBase<ProductCreateResponse> response)
        {
            string feedId = response?.SuccessResponse?.Head?.RequestId;
            if (string.IsNullOrEmpty(feedId))
            {
                return response == null ? null : new ResponseBase<FeedStatusResponse> { ErrorResponse = response.ErrorResponse };
            }
            return FeedStatus(new FeedStatusRequest { FeedID = feedId });
        }
    }
}
