/*
 * Wraps the Shopify Admin REST API for one store: OAuth authorization and token exchange, product,
 * variant, image and collection calls, and publishing products. Each method builds a URL from the
 * store URL, the credentials and the API version, sends JSON through Http, and deserializes the
 * reply into a type derived from BeseResponse. The OAuth calls run in order: ShopAuthorize or
 * ShopAuthorizeErp makes a nonce and the authorize URL, and the code that comes back goes to
 * GetAccessToken or GetAccessTokenErp. List calls come in pairs: the request overload fetches the
 * first page and stores the next-page URL on the response, and the string overload fetches that
 * URL.
 */
using MS.Shopify.Sdk.DAL;
using MS.Shopify.Sdk.Model;
using MS.Shopify.Sdk.Request;
using MS.Shopify.Sdk.Response;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;

namespace MS.Shopify.Sdk
{
    /// <summary>
    /// shopify工具类
    /// </summary>
    public class ShopifyTools : ShopifyBase
    {
        /// <summary>
        /// Both constructors only pass their arguments to ShopifyBase, which supplies the store
        /// URL, credentials and API version used by every call below.
        /// </summary>
        public ShopifyTools(string storeDomain, string accessToken = null)
            : base(storeDomain, accessToken)
        {

        }

        public ShopifyTools(long shopId)
            : base(shopId)
        {
        }

        #region 不适用ERP使用的方法
        /// <summary>
        ///用户授权该店铺的token
        /// </summary>
        /// <returns></returns>
        public string ShopAuthorize()
        {
            // Scopes come from the ShopifyScopes app setting, or from the default list in
            // GetScopes when that setting is empty.
            string scopes = GetScopes();
            //分配一个随机数字符串给Shopify应用程序，用于安全检查，防止跨站点请求伪造攻击。
            string nonce = Guid.NewGuid().ToString().Replace("-", "").Trim();
            // Opens the authorize URL with the system's default handler, normally a browser, and
            // asks for a per-user grant. The nonce goes in state, so the caller must keep it and
            // compare it with the state that comes back.
            Process.Start(StoreDomainUrl + "/admin/oauth/authorize?client_id=" + ApiToken + "&scope=" + scopes + "&redirect_uri=" + RedirectUri + "&state=" + nonce + "&grant_options[]=per-user");
            // The nonce is the GUID's 32 hex digits with the dashes removed.
            return nonce;
        }
        /// <summary>
        /// 获取店铺信息
        /// </summary>
        /// <returns></returns>
        public string GetShopInfo(string token)
        {
            // Unlike the other calls, this one uses the fixed 2021-07 API path rather than
            // ApiVersion, and it sends the token passed in, not the stored one.
            return NetworkRequest.Get(StoreDomainUrl + "/admin/api/2021-07/shop.json", token);
        }
        #endregion
        #region 使用ERP使用的方法

        /// <summary>
        ///erp授权该店铺的token
        /// </summary>
        /// <returns></returns>
        public ShopAuthorizeErpRequest ShopAuthorizeErp()
        {
            // Builds the same authorize URL as ShopAuthorize, but it opens nothing and sends
            // grant_options[]=value instead of per-user.
            string scopes = GetScopes();
            //分配一个随机数字符串给Shopify应用程序，用于安全检查，防止跨站点请求伪造攻击。
            string nonce = Guid.NewGuid().ToString().Replace("-", "").Trim();
            string url = StoreDomainUrl + "/admin/oauth/authorize?client_id=" + ApiToken + "&scope=" + scopes + "&redirect_uri=" + RedirectUri + "&state=" + nonce + "&grant_options[]=value";
            // The caller gets the nonce and URL together so it can send the user to Url and later
            // check the returned state against Nonce.
            ShopAuthorizeErpRequest request = new ShopAuthorizeErpRequest() { Nonce = nonce, Url = url };
            return request;
        }
        #endregion

        /// <summary>
        /// 获取配置范围
        /// </summary>
        /// <returns></returns>
        static string GetScopes(string key= "ShopifyScopes")
        {
            // An app setting that is missing or empty falls back to the default list below, so the
            // method never returns null.
            var scopes = ConfigurationManager.AppSettings.Get(key);
            if (string.IsNullOrEmpty(scopes))
            {
                // Default: read and write access to products and orders.
                scopes = "write_products,read_products,write_orders,read_orders";
            }

            return scopes;
        }

        /// <summary>
        /// 确认用户是否授权
        /// </summary>
        /// <param name="nonce"></param>
        /// <returns></returns>
        public bool ConfirmShopAuthorize(string authorizationCode,string nonce)
        {
            // The signed message puts StoreDomain in the shop field and takes one timestamp, while
            // the URL below takes a second timestamp; if the two calls fall in different seconds,
            // the signed timestamp and the sent timestamp differ.
            string message = Common.GetAuthorization(string.Format("code={0}&shop={1}&state={2}&timestamp={3}", new object[]
			{
				authorizationCode,
				StoreDomain,
				nonce,
				Common.GetDateTimeStampUnix()
            }));
            // Opens the redirect URI with code, the signed value as hmac, timestamp, state and
            // shop, as though the authorization callback had been received.
            Process.Start(string.Format("{0}?code={1}&hmac={2}&timestamp={3}&state={4}&shop={5}", new object[]
			{
              RedirectUri,
				authorizationCode,
				message,
				Common.GetDateTimeStampUnix(),
				nonce,
                 StoreDomain
            }));
            // Returns true in every case that gets this far; a failure in signing or in
            // Process.Start comes out as an exception.
            return true;

        }

        /// <summary>
        /// 获取对应Code的token
        /// </summary>
        /// <param name="authorizationCode"></param>
        public ShopInfo GetAccessToken(string authorizationCode)
        {
            // Exchanges the authorization code for a token. client_id takes ApiToken and
            // client_secret takes ApiKey, all as query parameters, with a null body. If the reply
            // body deserializes to null, the next line throws NullReferenceException.
            ShopInfo responses = JsonConvert.DeserializeObject<ShopInfo>(Http.DownloadPost(StoreDomainUrl + "/admin/oauth/access_token.json?client_id=" + ApiToken + "&client_secret=" + ApiKey + "&code=" + authorizationCode, null));
            // A reply with an error is returned as it is, so no token is stored.
            if (!string.IsNullOrWhiteSpace(responses.error))
            {
                return responses;
            }
            // The token is cached only when UpdateShopInfo returns true for this reply.
            if (UpdateShopInfo(responses))
            {
                // The cached entry is JSON holding the store domain and the new token.
                string tokenJson = JsonConvert.SerializeObject(new ShopifyShopDAL
                {
                    DomainUrl = StoreDomain,
                    Token = responses.access_token
                });
                // dics is keyed by the associated user's id; a second authorization by the same
                // user replaces the earlier entry instead of throwing on Add.
                if (dics.ContainsKey(responses.associated_user.id))
                {
                    dics[responses.associated_user.id] = tokenJson;
                }
                else
                {
                    dics.Add(responses.associated_user.id, tokenJson);
                }
            }
            return responses;
        }


        /// <summary>
        /// 获取对应Code的token
        /// </summary>
        /// <param name="authorizationCode"></param>
        public ShopInfo GetAccessTokenErp(string authorizationCode)
        {
            // Same token exchange as GetAccessToken, but it neither checks error nor caches
            // anything; it returns early only when no access_token came back.
            ShopInfo responses = JsonConvert.DeserializeObject<ShopInfo>(Http.DownloadPost(StoreDomainUrl + "/admin/oauth/access_token.json?client_id=" + ApiToken + "&client_secret=" + ApiKey + "&code=" + authorizationCode, null));
            if (string.IsNullOrWhiteSpace(responses.access_token))
            {
                return responses;
            }
            // The new token is used at once to read the shop record, and its raw JSON is logged.
            string shopResult = GetShopInfo(responses.access_token);
            Log.WriteSuccessLog("2021-07/shop.json", "***", shopResult);
            NewShopInfo responsesShop = JsonConvert.DeserializeObject<NewShopInfo>(shopResult);
            // associated_user is replaced by a new object that holds the shop's id, not a user id.
            // If the shop reply has no shop, the id stays 0.
            responses.associated_user = new ShopInfo.Associated_User();
            if (responsesShop.shop!=null)
            {
                responses.associated_user.id = responsesShop.shop.id;
            }
            return responses;
        }
        #region 产品
        /// <summary>
        /// 得到产品数量的信息
        /// </summary>
        /// <returns></returns>
        public ProductsListResponse GetProductInfoList(ProductsListRequest data)
        {
            // Builds the URL as base + "?" + "&name=value" pairs, then turns "?&" into "?".
            // Example: limit 50 and title "a b" give ".../products.json?limit=50&title=a%20b".
            // With no filters set, the URL ends in a bare "?".
            string url = StoreDomainUrl + "/admin/api/" + ApiVersion + "/products.json";
            if (data!=null)
            {
                url += "?";
                if (!string.IsNullOrWhiteSpace(data.ids))
                {
                    // Text filters are URL encoded; ids and limit are appended as given.
                    url += "&ids=" + data.ids;
                }
                // A limit of 0 or less is left out, so the API's own page size applies.
                if (data.limit>0)
                {
                    url += "&limit=" + data.limit;
                }
                if (!string.IsNullOrWhiteSpace(data.product_type))
                {
                    url += "&product_type=" + Uri.EscapeDataString(data.product_type);
                }
                if (!string.IsNullOrWhiteSpace(data.title))
                {
                    url += "&title=" + Uri.EscapeDataString(data.title);
                }
                if (!string.IsNullOrWhiteSpace(data.vendor))
                {
                    url += "&vendor=" + Uri.EscapeDataString(data.vendor);
                }
                string responseHeaders;

                // Http.DownloadGet also returns the response headers; the pagination link is read
                // from them below.
                var respons = JsonConvert.DeserializeObject<ProductsListResponse>(Http.DownloadGet(url?.Replace("?&","?"), out responseHeaders));
                if (!string.IsNullOrWhiteSpace(responseHeaders))
                {
                    string[] curUrl = responseHeaders.Split(',').FirstOrDefault(f => f.Contains("next"))?.Split(';');
                    // Only an entry that splits into exactly two parts is used. Otherwise
                    // ProductUrl stays null and IsNext stays false, which tells the caller that
                    // this is the last page.
                    if (curUrl!=null && curUrl.Length==2)
                    {
                        // The URL between the angle brackets becomes ProductUrl, and the other
                        // overload takes it as is to fetch the next page.
                        respons.ProductUrl = curUrl[0].Replace(">","").Replace("<","");
                        respons.IsNext = curUrl[1].Contains("next");
                    }
                }
                return respons;

            }
            // A null request is refused here, so the first page always needs a
            // ProductsListRequest, even an empty one.
            throw new Exception("请求数据异常,不能为空!");
        }
        /// <summary>
        /// 得到产品数量的信息
        /// </summary>
        /// <returns></returns>
        public ProductsListResponse GetProductInfoList(string productUrl)
        {
            // Takes the ProductUrl stored by the previous call. The URL already carries its own
            // paging parameters, so nothing is added to it; the same header parsing then sets the
            // URL and flag for the following page.
            if (!string.IsNullOrWhiteSpace(productUrl))
            {
                string responseHeaders;
                var respons = JsonConvert.DeserializeObject<ProductsListResponse>(Http.DownloadGet(productUrl,out responseHeaders));
                if (!string.IsNullOrWhiteSpace(responseHeaders))
                {
                    string[] curUrl = responseHeaders.Split(',').FirstOrDefault(f => f.Contains("next"))?.Split(';');
                    if (curUrl != null && curUrl.Length == 2)
                    {
                        respons.ProductUrl = curUrl[0].Replace(">", "").Replace("<", "");
                        respons.IsNext = curUrl[1].Contains("next");
                    }
                }
                return respons;

            }
            throw new Exception("请求数据异常,不能为空!");
        }
        /// <summary>
        /// 得到单个产品的信息
        /// </summary>
        /// <returns></returns>
        public SingleProductResponse GetSingleProduct(long productId)
        {

            // Fetches one product by id; errors in the reply show up through Errors and IsSuccess,
            // not as exceptions.
            SingleProductResponse responses = JsonConvert.DeserializeObject<SingleProductResponse>(Http.DownloadGet(string.Format("{0}/admin/api/{1}/products/{2}.json", StoreDomainUrl, ApiVersion, productId)));
            return responses;
        }

        /// <summary>
        /// 创建产品
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public CreateProductResponse CreateProduct(CreateProductRequest data)
        {
            // The whole request object is serialized as the POST body, and the reply is read as a
            // CreateProductResponse.
            var postContent = JsonConvert.SerializeObject(data);

            var responses = JsonConvert.DeserializeObject<CreateProductResponse>(Http.DownloadPost(StoreDomainUrl + "/admin/api/"+ApiVersion+"/products.json", postContent));
            return responses;
        }

        /// <summary>
        /// 编辑产品
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public EditProductResponse EditProduct(EditProductRequest data)
        {
            // The product id for the URL comes from data.product.id, so both objects must be
            // present before the URL is built.
            if (data==null || data.product==null)
            {
                throw new Exception("产品Id不能为空!");
            }

            // The same serialized object that supplies the id in the URL is sent as the PUT body.
            var responses = JsonConvert.DeserializeObject<EditProductResponse>(Http.DownloadPut(string.Format("{0}/admin/api/{1}/products/{2}.json", StoreDomainUrl, ApiVersion, data.product.id), JsonConvert.SerializeObject(data)));
            return responses;
        }

        /// <summary>
        /// 添加产品和变体图片
        /// </summary>
        /// <param name="data"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public ProductAndVariantImagetResponse ProductAndVariantImage(ProductAndVariantImageRequest data, long productId)
        {
            // Adds images under the product whose id is passed separately from the request body.
            string RequestUrl = string.Format("{0}/admin/api/{1}/products/{2}/images.json", StoreDomainUrl, ApiVersion, productId);
            var postContent = JsonConvert.SerializeObject(data);
            return JsonConvert.DeserializeObject<ProductAndVariantImagetResponse>(Http.DownloadPost(RequestUrl, postContent));
        }

        /// <summary>
        /// 更新产品和变体图片
        /// </summary>
        /// <param name="data"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public UpdateProductAndVariantImageResponse UpdateProductAndVariantImage(UpdateProductAndVariantImageRequest data, long productId)
        {
            // The image id comes from data.image.id. When data or image is null, the id formats as
            // empty and the path becomes "images/.json".
            string RequestUrl = string.Format("{0}/admin/api/{1}/products/{2}/images/{3}.json", StoreDomainUrl, ApiVersion, productId, data?.image?.id);
            var postContent = JsonConvert.SerializeObject(data);
            return JsonConvert.DeserializeObject<UpdateProductAndVariantImageResponse>(Http.DownloadPut(RequestUrl, postContent));
        }

        /// <summary>
        /// 添加产品变体
        /// </summary>
        /// <returns></returns>
        public CreateProductVariantResponse CreateProductVariant(CreateProductVariantRequest data, long productId)
        {
            // New variants are posted under their product's path, with productId taken from the
            // argument, not from the body.
            string RequestUrl = string.Format("{0}/admin/api/{1}/products/{2}/variants.json", StoreDomainUrl, ApiVersion, productId);
            var postContent = JsonConvert.SerializeObject(data);
            // The request model cannot use namespace as a property name; Metafields already
            // writes namespace2 as "namespace", and any "namespace2" left in the body is replaced,
            // including any inside values.
            return JsonConvert.DeserializeObject<CreateProductVariantResponse>(Http.DownloadPost(RequestUrl, postContent?.Replace("namespace2", "namespace")));
        }

        /// <summary>
        ///更新产品变体
        /// </summary>
        /// <returns></returns>
        public UpdateProductVariantResponse UpdateProductVariant(UpdateProductVariantRequest data)
        {
            // Variant updates use the top-level variants path, so only data.variant.id is needed,
            // not the product id.
            string RequestUrl = string.Format("{0}/admin/api/{1}/variants/{2}.json", StoreDomainUrl, ApiVersion, data?.variant?.id);
            var postContent = JsonConvert.SerializeObject(data);
            return JsonConvert.DeserializeObject<UpdateProductVariantResponse>(Http.DownloadPut(RequestUrl, postContent));
        }

        /// <summary>
        /// 删除产品变体
        /// </summary>
        /// <returns></returns>
        public bool DeleteProductVariant(long productId, long variantId)
        {
            string RequestUrl = string.Format("{0}/admin/api/{1}/products/{2}/variants/{3}.json", StoreDomainUrl, ApiVersion, productId, variantId);
            // DELETE is sent with no body.
            string text = Http.DownloadDelete(RequestUrl, null);
            // Success is judged by the reply being exactly "{}". Any other text, including the
            // same JSON with whitespace, returns false.
            if (text == "{}")
            {
                return true;
            }
            return false;
        }
        #endregion
        #region 产品系列
        /// <summary>
        /// 获取产品系列集
        /// </summary>
        /// <returns></returns>
        public CollectsResponse GetCollectsList(CollectsRequest data)
        {
            // Inside this try, every exception, including a failed request or a null data
            // argument, is rethrown as a plain Exception that carries only the original message.
            try
            {
                string url = StoreDomainUrl + "/admin/api/" + ApiVersion + "/collects.json";
                if (data!=null)
                {
                    // The same "?" then "&pairs" scheme as GetProductInfoList. since_id and fields
                    // are added without URL encoding.
                    url += "?";
                    if (data.limit>0)
                    {
                        url += "&limit=" + data.limit;
                    }
                    if (!string.IsNullOrWhiteSpace(data.since_id))
                    {
                        url += "&since_id=" + data.since_id;
                    }
                    if (!string.IsNullOrWhiteSpace(data.fields))
                    {
                        url += "&fields=" + data.fields;
                    }
                    string responseHeaders;
                    var respons = JsonConvert.DeserializeObject<CollectsResponse>(Http.DownloadGet(url?.Replace("?&", "?"), out responseHeaders));
                    if (!string.IsNullOrWhiteSpace(responseHeaders))
                    {
                        string[] curUrl = responseHeaders.Split(',').FirstOrDefault(f => f.Contains("next"))?.Split(';');
                        if (curUrl != null && curUrl.Length == 2)
                        {
                            respons.CollectUrl = curUrl[0].Replace(">", "").Replace("<", "");
                            respons.IsNext = curUrl[1].Contains("next");
                        }
                    }
                    return respons;


                }
                // Reached only when data is null. The empty-message exception is caught below and
                // rethrown, still with an empty message.
                throw new Exception("");
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        /// <summary>
        ///  获取产品系列集
        /// </summary>
        /// <returns></returns>
        public CollectsResponse GetCollectsList(string collectUrl)
        {
            // Fetches the next collects page from the CollectUrl of the previous response and
            // parses the header again for the page after it.
            if (!string.IsNullOrWhiteSpace(collectUrl))
            {
                string responseHeaders;
                var respons = JsonConvert.DeserializeObject<CollectsResponse>(Http.DownloadGet(collectUrl, out responseHeaders));
                if (!string.IsNullOrWhiteSpace(responseHeaders))
                {
                    string[] curUrl = responseHeaders.Split(',').FirstOrDefault(f => f.Contains("next"))?.Split(';');
                    if (curUrl != null && curUrl.Length == 2)
                    {
                        respons.CollectUrl = curUrl[0].Replace(">", "").Replace("<", "");
                        respons.IsNext = curUrl[1].Contains("next");
                    }
                }
                return respons;

            }
            throw new Exception("请求数据异常,不能为空!");
        }
        /// <summary>
        /// 获取自定义集合
        /// </summary>
        /// <returns></returns>
        public GetCustomCollectsListResponse GetCustomCollectsList(CollectsRequest data)
        {
            // Lists custom collections. Only limit is read from the CollectsRequest; since_id and
            // fields are ignored here.
            try
            {
                string url = StoreDomainUrl + "/admin/api/" + ApiVersion + "/custom_collections.json";
                if (data!=null)
                {
                    url += "?";

                    // Example: limit 10 gives ".../custom_collections.json?limit=10" after "?&" is
                    // replaced.
                    if (data.limit>0)
                    {
                        url += "&limit=" + data.limit;
                    }

                    string responseHeaders;
                    var respons = JsonConvert.DeserializeObject<GetCustomCollectsListResponse>(Http.DownloadGet(url?.Replace("?&", "?"), out responseHeaders));
                    if (!string.IsNullOrWhiteSpace(responseHeaders))
                    {
                        string[] curUrl = responseHeaders.Split(',').FirstOrDefault(f => f.Contains("next"))?.Split(';');
                        if (curUrl != null && curUrl.Length == 2)
                        {
                            respons.CollectUrl = curUrl[0].Replace(">", "").Replace("<", "");
                            respons.IsNext = curUrl[1].Contains("next");
                        }
                    }
                    return respons;

                }
                // A null request ends here and comes out of the catch as an Exception with an
                // empty message.
                throw new Exception("");
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        ///  获取产品系列集
        /// </summary>
        /// <returns></returns>
        public GetCustomCollectsListResponse GetCustomCollectsList(string collectUrl)
        {
            // Follows the CollectUrl of a previous GetCustomCollectsList page; an empty or blank
            // URL throws instead.
            if (!string.IsNullOrWhiteSpace(collectUrl))
            {
                string responseHeaders;
                var respons = JsonConvert.DeserializeObject<GetCustomCollectsListResponse>(Http.DownloadGet(collectUrl, out responseHeaders));
                if (!string.IsNullOrWhiteSpace(responseHeaders))
                {
                    string[] curUrl = responseHeaders.Split(',').FirstOrDefault(f => f.Contains("next"))?.Split(';');
                    if (curUrl != null && curUrl.Length == 2)
                    {
                        respons.CollectUrl = curUrl[0].Replace(">", "").Replace("<", "");
                        respons.IsNext = curUrl[1].Contains("next");
                    }
                }
                return respons;

            }
            throw new Exception("请求数据异常,不能为空!");
        }

        /// <summary>
        /// 得到单个自定义系列的信息
        /// </summary>
        /// <returns></returns>
        public GetSingleCollectsListResponse GetSingleCollectsList(long collectId)
        {
            try
            {
                // Reads one custom collection by id. Exceptions are rethrown as a plain Exception
                // with only their message.
                GetSingleCollectsListResponse responses = JsonConvert.DeserializeObject<GetSingleCollectsListResponse>(Http.DownloadGet(string.Format("{0}/admin/api/{1}/custom_collections/{2}.json", StoreDomainUrl, ApiVersion, collectId)));
                return responses;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// 添加集合里的产品商品
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public AddCollectsProductResponse AddCollectsProduct(AddCollectsProductRequest data)
        {
            try
            {
                var postContent = JsonConvert.SerializeObject(data);

                // A collect links one product to one custom collection; the serialized request is
                // posted to collects.json.
                var responses = JsonConvert.DeserializeObject<AddCollectsProductResponse>(Http.DownloadPost(StoreDomainUrl + "/admin/api/" + ApiVersion + "/collects.json", postContent));
                return responses;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        #endregion
        #region 订阅管理

        /// <summary>
        /// 商品是否上架
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="published">是否上架</param>
        /// <returns></returns>
        public EditProductResponse ShelvesOnlineProduct(long productId,bool published)
        {
            // Targets the same endpoint as EditProduct, but sends only the fields below.
            string reurl = string.Format("{0}/admin/api/{1}/products/{2}.json", StoreDomainUrl, ApiVersion, productId);
            //自定义的json格式
            var body = new
            {
                product = new
                {
                    id = productId,
                    published = published
                }
            };
            // Serializes to {"product":{"id":<productId>,"published":true|false}}, so no other
            // product field is sent with the PUT.
            var postContent = JsonConvert.SerializeObject(body);

            // The reply has the same shape as an edit, so it is read as an EditProductResponse.
            return JsonConvert.DeserializeObject<EditProductResponse>(Http.DownloadPut(reurl,postContent));
        }
        #endregion
    }
}

namespace MS.Shopify.Sdk.Response
{
    #region 产品系列
    /// <summary>
    /// One page of collects. IsNext and CollectUrl do not come from the JSON body; ShopifyTools
    /// sets them from the response headers after deserializing.
    /// </summary>
    public class CollectsResponse : BeseResponse
    {
        public Collect[] collects { get; set; }

        /// <summary>
        /// True only when the response headers held a next link in the expected two-part form.
        /// </summary>
        public bool IsNext { get; set; }

        /// <summary>
        /// Next-page URL for the string overloads of GetCollectsList and GetCustomCollectsList;
        /// null on the last page.
        /// </summary>
        public string CollectUrl { get; set; }

        /// <summary>
        /// One product-to-collection link; its property names match the API's JSON keys, so
        /// Newtonsoft fills them without attributes.
        /// </summary>
        public class Collect
        {
            /// <summary>
            /// Required. The unique numeric identifier for the collect.
            /// </summary>
            public long id { get; set; }
            /// <summary>
            /// The unique numeric identifier for the custom collection.
            /// Required. The unique numeric identifier for the collection.
            /// </summary>
            public long collection_id { get; set; }
            /// <summary>
            /// 产品id
            /// Required. The unique numeric identifier for the product.
            /// </summary>
            public long product_id { get; set; }
            ///// <summary>
            ///// True or false for whether the product is considered if 
            ///// its associated custom collection can be featured on the 
            ///// storefront or not. This does not apply to smart collections.
            /////</summary>
            public bool featured { get; set; }
            ///// <summary>
            ///// The date and time (ISO 8601 format) when the collect was created.
            ///// </summary>
            public DateTime created_at { get; set; }
            ///// <summary>
            ///// The date and time (ISO 8601 format) when the collect was last modified.
            ///// </summary>
            public DateTime updated_at { get; set; }
            ///// <summary>
            ///// The position of the associated product within the custom collection. 
            ///// Products are displayed in their associated custom collection by 
            ///// descending sort-order. ( 对应集合中产品的位置由大到小排序显示)
            ///// </summary>
            public int position { get; set; }
            /// <summary>
            /// A substring of product's title attribute. 产品标题属性的子字符串
            /// </summary>
            public string sort_value { get; set; }

        }
    }
    #endregion

    #region 产品系列/添加一个产品
    /// <summary>
    /// Reply to AddCollectsProduct, wrapping the single collect that was created.
    /// </summary>
    public class AddCollectsProductResponse : BeseResponse
    {
        public Collect collect { get; set; }

        public class Collect
        {
            /// <summary>
            /// Required. The unique numeric identifier for the collect.
            /// </summary>
            public long id { get; set; }
            /// <summary>
            /// 集合id
            /// </summary>
            public long collection_id { get; set; }
            /// <summary>
            /// 产品id
            /// </summary>
            public long product_id { get; set; }
            /// <summary>
            /// True or false for whether the product is considered if 
            /// its associated custom collection can be featured on the 
            /// storefront or not. This does not apply to smart collections.
            ///</summary>
            public bool featured { get; set; }
            /// <summary>
            /// The date and time (ISO 8601 format) when the collect was created.
            /// </summary>
            public DateTime created_at { get; set; }
            /// <summary>
            /// 更新时间
            /// </summary>
            public DateTime updated_at { get; set; }
            /// <summary>
            /// 产品在自定义产品系列的位置
            /// The position of the associated product within the custom collection.
            /// </summary>
            public int position { get; set; }
            /// <summary>
            ///  A substring of product's title attribute.
            /// </summary>
            public string sort_value { get; set; }
        }

    }
    #endregion
}
