/*
 * Wraps a distribution HTTP API. The constructor reads two base addresses and joins them with
 * fixed endpoint paths and client_id, and each public method then makes one call: authorization,
 * categories, products, orders or logistics. Each request body is a JSON object signed with
 * HMAC-SHA1 over the endpoint's path and query plus the body text. The body is built either by
 * filling a JSON template through GenPostData or by serializing an anonymous object and inserting
 * _aop_signature after its first property. Responses come back as strings from
 * RequestHelper.CreatePostHttpResponse and are read with Json.NET token lookups into entity
 * objects. Methods that post AppContext.ProductToken's access token catch UnauthorizedException,
 * call RefreshToken once to replace that shared token, and then repeat themselves with isRefresh
 * set.
 */
namespace JSON.GTA.Distributor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using global::JSON.GTA.Entity;
    using global::JSON.GTA.Exceptions;
    using global::JSON.GTA.Utilities;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    // The using of System above would otherwise make AppContext the framework's System.AppContext.
    using AppContext = global::JSON.GTA.AppContext;

    /// <summary>
    /// Every endpoint field is completed once in the constructor, so an instance's addresses are
    /// fixed from then on; only _aop_timestamp changes between calls.
    /// </summary>
    public class FindProducts
    {
        /// <summary>
        /// Property name under which the uppercase hex signature is added to request bodies and URL
        /// queries; the dictionary overload of GetSignature skips this key and GenPostData removes
        /// it before signing, so a signature never signs itself.
        /// </summary>
        internal const string AopSignatureKey = "_aop_signature";

        /// <summary>
        /// Key for the tick-count timestamp in templates, parameter dictionaries and query strings.
        /// </summary>
        internal const string Aop_timestamp = "_aop_timestamp";

        /// <summary>
        /// Key paired with redirect_url in the authorization-code URL and in the token request.
        /// </summary>
        internal const string redirect_uri = "redirect_uri";

        /// <summary>
        /// Key under which GetAccessToken sends the caller's authorization code, replacing the code
        /// value in the jsonData template.
        /// </summary>
        internal const string Aop_code = "code";

        /// <summary>
        /// Appended to every apiPath endpoint in the constructor and sent as client_id in the
        /// authorization calls and URL signatures.
        /// </summary>
        internal const string client_id = "YOUR_CLIENT_ID";

        /// <summary>
        /// Used in two roles: its UTF-8 bytes are the HMAC-SHA1 key in both GetSignature overloads,
        /// and it is sent as client_secret in the token and refresh requests.
        /// </summary>
        internal const string APIKey = "YOUR_API_KEY";

        /// <summary>
        /// Base address for all /api/v1 endpoints. If the settings file exists but is empty it
        /// stays empty, and the endpoint strings then have no scheme or host when new Uri reads
        /// them later.
        /// </summary>
        private string apiPath = "";

        /// <summary>
        /// Base address for the browser pages: the authorization page, the product and agreement
        /// detail pages, and the payment page.
        /// </summary>
        private string codePath = "";

        #region API
        /// <summary>
        /// 获取授权码 Url
        /// </summary>
        private string getCode_Url = "/Auth/Index";
      

        /// <summary>
        /// Sent as redirect_uri both in the authorization-code URL and in the access-token request
        /// body.
        /// </summary>
        private string redirect_url = "http://www.shop.example/Login/apilogin.aspx";

        /// <summary>
        /// 获取AccessToken Url
        /// </summary>
        private string GetToken_Url = "/api/v1/Auth/GetAccessToken/";

        /// <summary>
        /// Template for the token request body. GenPostData keeps grant_type, need_refresh_token
        /// and appid from it, overwrites client_secret, redirect_uri and code with the call's
        /// values, and adds client_id and _aop_timestamp.
        /// </summary>
        private string jsonData = "{\"grant_type\": \"authorization_code\",\"need_refresh_token\": true,\"appid\": \"string\",\"client_secret\": \"\",\"redirect_uri\": \"string\",\"code\": \"YOUR_AUTH_CODE\"}";


        /// <summary>
        /// 刷新TocketUrl
        /// </summary>
        private string RefreshTokenUrl = "/api/v1/Auth/RefreshToken/";

        /// <summary>
        /// Only grant_type comes from this template; RefreshToken adds the timestamp,
        /// refresh_token, client_secret and client_id.
        /// </summary>
        private string refreshTokenJsonData = "{\"grant_type\":\"refresh_token\"}";


        /// <summary>
        /// GetCategoryUrl
        /// </summary>
        private string getCategoryUrl = "/api/v1/Category/CategoryList/";

        /// <summary>
        /// CategoryList replaces both keys, so the final order of the two properties comes from
        /// GenPostData's remove-and-insert steps.
        /// </summary>
        private string categoryJsonData = "{\"categoryId\":\"\",\"_aop_timestamp\":\"\"}";


        /// <summary>
        /// GetProductListApiUrl
        /// </summary>
        private string GetProductUrl = "/api/v1/Product/GetProductList/";
        /// <summary>
        /// GetProductList replaces pageNumber and _aop_timestamp and adds ProductName, pagesize and
        /// Code.
        /// </summary>
        private string getProductJsonData = "{\"pageNumber\":\"\",\"_aop_timestamp\":\"\"}";

        /// <summary>
        /// GetProductList ApiUrl
        /// </summary>
        private string GetProductModelUrl = "/api/v1/Product/GetProducts/";
        /// <summary>
        /// ExceptionType is sent as written here; GetProductModelList adds productIds, access_token
        /// and the timestamp.
        /// </summary>
        private string getProductModelJsonData = "{\"ExceptionType\":\"access_token\",\"_aop_timestamp\":\"\"}";

        /// <summary>
        /// ProductValidateUrl
        /// </summary>
        private string validateProduct = "/api/v1/Product/ValidateProduct/";

        /// <summary>
        /// 添加USTAProduct Url
        /// </summary>
        private string AddDistributorProductUrl = "/api/v1/Product/AddDistributorProduct/";
        #endregion

        private string addOrderUrl = "/api/v1/Order/AddSO/";

        /// <summary>
        /// The two logistics endpoints get a query string appended on each call, and that query
        /// then becomes part of the signed PathAndQuery.
        /// </summary>
        private string findLogistics = "/api/v1/Order/GetLogisticsInfo/";

        private string findLogisticsByDRP = "/api/v1/Order/GetLogisticsInfoByOrderNo/";

        /// <summary>
        /// Tick count in 100-nanosecond units. The authorization, category and product-list methods
        /// set it from DateTime.UtcNow and the two web-link builders set it from DateTime.Now, each
        /// just before use.
        /// </summary>
        private long _aop_timestamp;
        #region 构造函数
        public FindProducts()
        {

            // Must run first, because each endpoint below is rebuilt from apiPath or codePath.
            // Each line reassigns its field in place; for example, getCategoryUrl becomes apiPath,
            // then /api/v1/Category/CategoryList/, then client_id.
            this.GetConfig();
            // The authorization page sits under codePath and, unlike the API endpoints, gets no
            // client_id suffix; GetCodeUrl passes client_id in the query instead.
            getCode_Url = codePath + getCode_Url;
            AddDistributorProductUrl = apiPath + AddDistributorProductUrl + client_id;
            RefreshTokenUrl = apiPath + RefreshTokenUrl + client_id;
            GetProductUrl = apiPath + GetProductUrl + client_id;
            GetProductModelUrl = apiPath + GetProductModelUrl + client_id;
            getCategoryUrl = apiPath + getCategoryUrl + client_id;
            GetToken_Url = apiPath + GetToken_Url + client_id;
            addOrderUrl = apiPath + addOrderUrl + client_id;
            findLogistics = apiPath + findLogistics + client_id;
            findLogisticsByDRP = apiPath + findLogisticsByDRP + client_id;
            validateProduct = apiPath + validateProduct + client_id;
            // Every method that reads this field sets it again first, so this value is not sent.
            _aop_timestamp = DateTime.UtcNow.Ticks;
        }

        /// <summary>
        /// Reads DRPAPI.txt from the settings folder, taking the first line as apiPath and the
        /// second as codePath. A missing file selects the built-in defaults, and any exception,
        /// including a failed read, is swallowed and leaves whatever was already assigned.
        /// </summary>
        private void GetConfig()
        {
            try
            {
                string path = System.IO.Path.Combine(AppUtility.SettingsPath, "DRPAPI.txt");
                if (File.Exists(path))
                {
                    var content = System.IO.File.ReadAllText(path);
                    // An empty file skips both assignments, leaving apiPath and codePath as empty
                    // strings.
                    if (!string.IsNullOrEmpty(content))
                    {
                        // Splits on CRLF only and drops blank lines. A file with a single
                        // non-empty line throws on lines[1] and is swallowed, so apiPath is set and
                        // codePath stays "".
                        var lines = content.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        apiPath = lines[0];
                        codePath = lines[1];
                    }
                }
                else
                {
                    // Defaults are used only when the file does not exist; they are not used when
                    // the file exists but holds too few lines.
                    apiPath = "http://api.distribution.example";
                    codePath = "http://drp.distribution.example";
                }
            }
            catch
            {
            }
        }
        #endregion
        #region 获取授权码

        /// <summary>
        /// Builds the signed browser URL for the authorization page. The signature input is the
        /// path with its full query string, followed by the dictionary pairs sorted as key+value
        /// strings; for example, state contributes statejson.
        /// </summary>
        public string GetCodeUrl()
        {
            // A fresh timestamp per call means two links built a moment apart carry different
            // timestamps and therefore different signatures.
            _aop_timestamp = DateTime.UtcNow.Ticks;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("client_id", client_id);
            parameters.Add(redirect_uri, redirect_url);
            parameters.Add("state","json");
            parameters.Add(Aop_timestamp, _aop_timestamp.ToString());
            // Values are written into the query without URL escaping, and this exact text is what
            // Uri splits and the signature covers.
            var url = string.Format(this.getCode_Url + "?client_id={0}&redirect_uri={1}&state=json&_aop_timestamp={2}", client_id, redirect_url, _aop_timestamp);
            // Uri is used only to take PathAndQuery, so the scheme and host are left out of the
            // signed text.
            var uri = new Uri(url);
            var signature = GetSignature(uri.PathAndQuery,parameters);
            // The signature is appended after signing, so it is not part of the query it covers.
            return string.Format(url + "&_aop_signature={0}",signature);
        }


        /// <summary>
        /// 获取授权
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetAccessToken(string code, out Entity.Distributor model)
        {
            model = new Entity.Distributor();
            _aop_timestamp = DateTime.UtcNow.Ticks;
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("client_id", client_id);
            parameters.Add(Aop_code, code);
            parameters.Add("client_secret", APIKey);
            parameters.Add(redirect_uri, redirect_url);
            parameters.Add(Aop_timestamp, _aop_timestamp.ToString());
            // GenPostData merges these values into jsonData and signs the merged body with the
            // token endpoint's path.
            string json = GenPostData(jsonData, this.GetToken_Url, parameters);

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                try
                {
                    // The response must parse as a JSON object; token fields missing from it come
                    // back as null rather than throwing.
                    JObject jsonObject = JsonConvert.DeserializeObject<JObject>(RequestHelper.CreatePostHttpResponse(this.GetToken_Url, stream));
                    model.Access_token = jsonObject.Value<string>("access_token");
                    model.Refresh_token = jsonObject.Value<string>("refresh_token");
                    // The user name is read from the response key User_Nmae exactly as spelled
                    // there.
                    model.DRPUserName = jsonObject.Value<string>("User_Nmae");
                    model.LocalId = AppContext.AccountLocalId;
                    // An empty string means success; failures leave only through exceptions.
                    return string.Empty;
                }
                catch (Exception ex)
                {
                    // An UnauthorizedException from the request becomes a DRPException with code
                    // 401 that asks for a correct authorization code; any other exception is
                    // thrown again.
                    if (ex is UnauthorizedException)
                    {
                        throw new DRPException(false, "401", "请输入正确的授权码");
                    }
                    else
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// 刷新Token
        /// </summary>
        public bool RefreshToken()
        {
            // With no stored refresh token there is nothing to send, so the method returns false
            // without a request, and the retrying callers then raise their own 401 error.
            if (string.IsNullOrWhiteSpace(AppContext.ProductToken.Refresh_token))
            {
                return false;
            }
            _aop_timestamp = DateTime.UtcNow.Ticks;
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add(Aop_timestamp, _aop_timestamp.ToString());
            parameters.Add("refresh_token", AppContext.ProductToken.Refresh_token);
            parameters.Add("client_secret", APIKey);
            parameters.Add("client_id", client_id);
            // The body is signed against RefreshTokenUrl's path, which must be the same URL the
            // request is posted to.
            string json = GenPostData(this.refreshTokenJsonData, this.RefreshTokenUrl, parameters);

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                try
                {
                    JObject jsonObject = JsonConvert.DeserializeObject<JObject>(RequestHelper.CreatePostHttpResponse(this.RefreshTokenUrl, stream));
                    // The new tokens replace AppContext.ProductToken. The retrying callers read
                    // this shared token again when they rebuild their request, so the repeat
                    // carries the new access token.
                    AppContext.SetProductToken(new Entity.Distributor
                    {
                        Access_token = jsonObject.Value<string>("access_token"),
                        Refresh_token = jsonObject.Value<string>("refresh_token"),
                        LocalId = AppContext.AccountLocalId
                    });
                    return true;
                }
                catch (Exception ex)
                {
                    // A 401 on the refresh itself is raised as a DRPException; any other failure,
                    // including a response that does not parse, is reported as false.
                    if (ex is UnauthorizedException)
                    {
                        throw new DRPException(false, "401", "授权过期，或没有授权码。");
                    }
                    return false;
                }
            }
        }
        #endregion

        #region 获取/刷新USTA商品

        /// <summary>
        /// 获取USTA分类
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public SearchItemModel CategoryList(string categoryId)
        {
            _aop_timestamp = DateTime.UtcNow.Ticks;
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add(Aop_timestamp, _aop_timestamp.ToString());
            parameters.Add("categoryId", categoryId);
            // The response is expected to be a JSON array of Category objects, each of which may
            // nest ChildCategories.
            string json = GenPostData(this.categoryJsonData, this.getCategoryUrl, parameters);

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                var list = JsonConvert.DeserializeObject<List<Category>>(RequestHelper.CreatePostHttpResponse(this.getCategoryUrl, stream));
                // The tree has an outer expanded root whose only child is the expanded 全部 node,
                // and every returned category sits under that node, collapsed, with its
                // descendants.
                var item = new SearchItemModel() { Text = "全部" };
                item.IsExpanded = true;
                this.AddChildNode(item, list.ToArray());
                return new SearchItemModel() { IsExpanded = true, ChildNodes = new System.Collections.ObjectModel.ObservableCollection<SearchItemModel>() { item } };
            }
        }

        /// <summary>
        /// Copies the category tree depth first: each node's Name, PlatformId and Code become Text,
        /// Tag and Code, and its children are built before it is attached to its parent. A null
        /// ChildCategories array ends the recursion for that branch.
        /// </summary>
        private void AddChildNode(SearchItemModel model, Category[] nodes)
        {
            if (nodes != null)
            {
                for (int i = 0; i < nodes.Length; i++)
                {
                    var item = new SearchItemModel() { Text = nodes[i].Name, Tag = nodes[i].PlatformId, Code = nodes[i].Code, IsExpanded = false };
                    // The recursion depth equals the depth of the category tree in the response.
                    this.AddChildNode(item, nodes[i].ChildCategories);
                    model.ChildNodes.Add(item);
                }
            }
        }
        /// <summary>
        /// 获取USTA商品
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="txtName"></param>
        /// <param name="txtCode"></param>
        /// <param name="pageSize"></param>
        /// <param name="Count"></param>
        /// <returns></returns>
        public DRPProductModel[] GetProductList(int pageIndex, string txtName, string txtCode, int pageSize, out int Count)
        {
            // Requests one page of products filtered by name and code, then maps each product plus
            // its first specification to a list row.
            _aop_timestamp = DateTime.UtcNow.Ticks;
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("pageNumber", pageIndex.ToString());
            parameters.Add("ProductName", txtName);
            // pageNumber is sent as a string while pagesize stays a number, so a call with
            // pageIndex 1 and pageSize 20 sends "1" and 20.
            parameters.Add("pagesize", pageSize);
            parameters.Add("Code", txtCode);
            parameters.Add(Aop_timestamp, _aop_timestamp.ToString());
            string json = GenPostData(this.getProductJsonData, this.GetProductUrl, parameters);

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                // The response is expected to be an object with a total Count and a Data array for
                // the requested page.
                var jsonObject = JsonConvert.DeserializeObject<JObject>(RequestHelper.CreatePostHttpResponse(this.GetProductUrl, stream));
                // Count is the server's total across all pages. It is read as 0 when absent and is
                // set even when Data is missing.
                Count = jsonObject.Value<int>("Count");
                var jarray = jsonObject.Value<JArray>("Data");
                var models = new List<DRPProductModel>();
                // Row IDs are local sequence numbers that start at 1 on every page; a page of
                // three products gets IDs 1, 2 and 3 whatever pageIndex is.
                int i = 0;
                if (jarray != null)
                {
                    foreach (var jo in jarray)
                    {
                        // A product whose ProductSpecifications array is empty or missing uses an
                        // empty object here, so its stock and prices read as defaults.
                        var specArray = jo.Value<JArray>("ProductSpecifications");
                        var jsonSpec = (specArray != null ? specArray.FirstOrDefault() : null) ?? new JObject();
                        // Stock, SKU code and the sale, minimum distributor and purchase prices
                        // all come from the first specification, and each price passes through
                        // PriceForUSD.
                        models.Add(new DRPProductModel
                        {
                            Subject = jo.Value<string>("Name"),
                            Image = jo.Value<string>("Images"),
                            EnterpriseId = jo.Value<string>("EnterpriseId"),
                            ProductId = jo.Value<string>("ProductId"),
                            BrandName = jo.Value<string>("BrandsName"),
                            ProductPlaceName = jo.Value<string>("ProductPlaceName"),
                            ModelName = jo.Value<string>("ModelName"),
                            EnterpriseName = jo.Value<string>("EnterpriseName"),
                            ID = ++i,
                            IpmSkuStock = jsonSpec.Value<int>("Stock"),
                            MaxPrice = DRPProductModel.PriceForUSD(jsonSpec.Value<decimal>("SalePrice")),
                            MinPrice = DRPProductModel.PriceForUSD(jsonSpec.Value<decimal>("DistributorMinSalePrice")),
                            Price = DRPProductModel.PriceForUSD(jsonSpec.Value<decimal>("PurchasePrice")),
                            SkuCode = jsonSpec.Value<string>("SkuCode")
                        });
                    }
                }
                // A missing Data array gives an empty result, while Count still holds the server's
                // total.
                return models.ToArray();
            }
        }

        /// <summary>
        /// 获取ProductList
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="isRefresh"></param>
        /// <returns></returns>
        public DRPProductModel[] GetProductModelList(string[] ids, bool isRefresh = false)
        {
            // Fetches full details for the given product IDs. The response is a JSON array with
            // one entry per product, each holding ID, ErrorCode, Message and, when the product was
            // found, a Data object.
            _aop_timestamp = DateTime.UtcNow.Ticks;
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The ids are added as an array, so they go into the signed body as a JSON array.
            parameters.Add("productIds", ids);
            // The token is read when the body is built, so the repeat after a refresh sends the
            // new token.
            parameters.Add("access_token", AppContext.ProductToken.Access_token);
            parameters.Add(Aop_timestamp, _aop_timestamp.ToString());
            string json = GenPostData(this.getProductModelJsonData, this.GetProductModelUrl, parameters);

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                string content = string.Empty;
                try
                {
                    content = RequestHelper.CreatePostHttpResponse(this.GetProductModelUrl, stream);
                }
                catch (Exception ex)
                {
                    // Only a 401 is handled here. Any other exception is rethrown.
                    if (ex is UnauthorizedException)
                    {
                        // isRefresh limits this to one refresh and one repeat. The repeated call
                        // passes true, so a second 401 goes straight to the DRPException.
                        if (!isRefresh && this.RefreshToken())
                        {
                            return this.GetProductModelList(ids, isRefresh: true);
                        }
                        else
                        {
                            throw new DRPException(false, "401", "授权过期，或没有授权码");
                        }
                    }
                    throw;
                }
                // A response body of JSON null yields a null array and an empty result.
                var jarray = JsonConvert.DeserializeObject<JArray>(content);
                var models = new List<DRPProductModel>();
                if (jarray != null)
                {
                    foreach (var jToken in jarray)
                    {
                        var jobject = jToken.Value<JObject>("Data");
                        // Every entry yields a model even when Data is absent; in that case only
                        // ProductId, ErrorCode and ErrorMessage are filled and IsDRP is not set
                        // here.
                        var productModel = new DRPProductModel { ProductId = jToken.Value<string>("ID"), ErrorCode = jToken.Value<string>("ErrorCode"), ErrorMessage = jToken.Value<string>("Message") };
                        if (jobject != null)
                        {
                            var brands = jobject.Value<JObject>("Brands");
                            var place = jobject.Value<JObject>("ProductPlace");
                            productModel.IsDRP = true;
                            // Missing Brands or ProductPlace objects give empty names rather than
                            // null.
                            productModel.BrandName = brands == null ? "" : brands.Value<string>("Name");
                            productModel.ProductPlaceName = place == null ? "" : place.Value<string>("Name");
                            productModel.Subject = jobject.Value<string>("Name");
                            // A missing category platform id becomes 0.
                            productModel.CategoryId = jobject.Value<long?>("CategoryPlatformId") ?? 0;
                            productModel.GrossWeight = jobject.Value<decimal>("Weight");
                            // Dimensions arrive as decimals and Convert.ToInt32 rounds halves to
                            // even, so 12.5 becomes 12 and 13.5 becomes 14; a missing value
                            // becomes 0.
                            productModel.PackageLength = Convert.ToInt32(jobject.Value<decimal?>("Length") ?? 0);
                            productModel.PackageWidth = Convert.ToInt32(jobject.Value<decimal?>("Width") ?? 0);
                            productModel.PackageHeight = Convert.ToInt32(jobject.Value<decimal?>("Height") ?? 0);

                            // Unlike Brands and ProductPlace, Unit is read without a null check,
                            // so each Data object is expected to carry a Unit object; an empty one
                            // leaves Unit unset.
                            var singleJson = jobject.Value<JObject>("Unit");
                            if (singleJson.HasValues)
                            {
                                // Convert.ToInt32 of a null Code gives 0, and a non-numeric Code
                                // throws FormatException.
                                productModel.Unit = Convert.ToInt32(singleJson.Value<string>("Code"));
                            }
                            var jArray = jobject.Value<JArray>("ImageUrl");
                            if (jArray != null && jArray.Count > 0)
                            {
                                // Multiple image URLs are joined into one string with the
                                // separator character shown; an absent or empty ImageUrl array
                                // leaves Image unset.
                                productModel.Image = string.Join("丨", jArray);
                            }
                            productModel.detail = jobject.Value<string>("DescriptionEn");
                            //产品属性
                            var jArrayPropertys = jobject.Value<JArray>("ProductPropertyList");
                            if (jArrayPropertys != null)
                            {
                                var propertys = new List<ProductPropertyDRP>();
                                foreach (var item in jArrayPropertys)
                                {
                                    var values = new List<ProductPropertyValue>();
                                    // Each property entry is expected to have a Values array, and
                                    // an empty one gives an empty Values array rather than null.
                                    if (item.Value<JArray>("Values").HasValues)
                                    {
                                        foreach (var propertyValue in item.Value<JArray>("Values"))
                                        {
                                            values.Add(new ProductPropertyValue
                                            {
                                                Id = propertyValue.Value<string>("Id"),
                                                Value = propertyValue.Value<string>("Value"),
                                            });
                                        }
                                    }
                                    propertys.Add(new ProductPropertyDRP
                                    {
                                        Id = item.Value<string>("Id"),
                                        Values = values.ToArray()
                                    });
                                }
                                productModel.ProductPropertyList = propertys.ToArray();
                            }

                            var jArrayCustom = jobject.Value<JArray>("CustomPropertyList");
                            if (jArrayCustom != null)
                            {
                                var customProps = new List<CustomPropertie>();
                                foreach (var item in jArrayCustom)
                                {
                                    customProps.Add(new CustomPropertie
                                    {
                                        Name = item.Value<string>("Name"),
                                        Value = item.Value<string>("Value")
                                    });
                                }
                                productModel.CustomProperties = customProps.ToArray();
                            }


                            //多规格
                            var moreSpec = jobject.Value<JArray>("ProductSpecifications");
                            // Without a ProductSpecifications array, ProductSpecifications on the
                            // model is left unset.
                            if (moreSpec != null)
                            {
                                var specs = new List<ProductSpecification>();
                                foreach (var item in moreSpec)
                                {
                                    // Each specification's own image is kept separately from the
                                    // product-level Image.
                                    var img = item.Value<string>("ImageUrl");

                                    var jSpecPropertys = item.Value<JArray>("SpecificationPropertyList");
                                    var specProperty = new List<SpecificationProperty>();
                                    // SpecificationPropertyList and each nested Values array are
                                    // read without null checks, so each must be present, even if
                                    // empty.
                                    if (jSpecPropertys.HasValues)
                                    {
                                        foreach (var jSpecificationProperty in jSpecPropertys)
                                        {
                                            var values = jSpecificationProperty.Value<JArray>("Values");
                                            List<SpecificationPropertyValue> specValues = new List<SpecificationPropertyValue>();
                                            if (values.HasValues)
                                            {
                                                foreach (var specValue in values)
                                                {
                                                    specValues.Add(new SpecificationPropertyValue
                                                    {
                                                        Id = specValue.Value<string>("Id"),
                                                        CustomName = specValue.Value<string>("CustomName")
                                                    });
                                                }
                                            }
                                            specProperty.Add(new SpecificationProperty
                                            {
                                                Id = jSpecificationProperty.Value<string>("Id"),
                                                Values = specValues.ToArray(),
                                            });
                                        }
                                    }

                                    // The three prices pass through PriceForUSD, and a missing
                                    // Stock becomes 0.
                                    specs.Add(new ProductSpecification
                                    {
                                        PurchasePrice = DRPProductModel.PriceForUSD(item.Value<decimal>("PurchasePrice")),
                                        DistributorMinSalePrice = DRPProductModel.PriceForUSD(item.Value<decimal>("DistributorMinSalePrice")),
                                        SalePrice = DRPProductModel.PriceForUSD(item.Value<decimal>("SalePrice")),
                                        SkuCode = item.Value<string>("SkuCode"),
                                        SpecificationPropertyList = specProperty.ToArray(),
                                        IpmSkuStock = item.Value<int?>("Stock") ?? 0,
                                        ImageUrl = img
                                    });
                                    if (specProperty == null)
                                        break;
                                    // After a specification with no specification properties has
                                    // been added, the loop stops, so that specification is the
                                    // last one read; a product whose first specification has an
                                    // empty property list yields exactly one specification.
                                    if (specProperty.Count == 0)
                                        break;
                                }
                                productModel.ProductSpecifications = specs.ToArray();
                            }
                        }
                        // Models are added in response order, so the result lines up with the
                        // response array rather than with the order of ids.
                        models.Add(productModel);
                    }
                }
                return models.ToArray();
            }
        }

        /// <summary>
        /// 获取商品详情链接
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public string GetProductWebUrl(string productId)
        {
            // Builds a signed browser link to a product detail page under codePath. The signature
            // covers the link's path with its whole query string plus the sorted key+value pairs,
            // and it is appended last so it is not part of what was signed.
            _aop_timestamp = DateTime.Now.Ticks;
            // The product id and access token are concatenated without escaping, and the literal
            // client_Id value in the query is what the signature sees in PathAndQuery.
            string nourl = this.codePath + "/Product/ProductDetails?client_Id=YOUR_CLIENT_ID&Id=" + productId + "&ExceptionType=access_token&_aop_timestamp=" + _aop_timestamp.ToString() + "&access_token=" + AppContext.ProductToken.Access_token;
            Uri uri = new Uri(nourl);
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // The key is client_Id with a capital I, matching the query string, and the sort order
            // of the signed pairs depends on that spelling.
            parameters.Add("client_Id", client_id);
            parameters.Add("Id", productId);
            parameters.Add("ExceptionType", "access_token");
            parameters.Add(Aop_timestamp, _aop_timestamp.ToString());
            parameters.Add("access_token", AppContext.ProductToken.Access_token);
            var signature = GetSignature(uri.PathAndQuery, parameters);
            return nourl + "&_aop_signature=" + signature;
        }

        /// <summary>
        /// 获取协议详情链接
        /// </summary>
        /// <param name="enterpriseId"></param>
        /// <returns></returns>
        public string GetXieYiWebUrl(string enterpriseId)
        {
            // Built the same way as GetProductWebUrl, for an agreement page keyed by enterpriseId
            // instead of a product id.
            _aop_timestamp = DateTime.Now.Ticks;
            string nourl = this.codePath + "/Agreement/BrowseTwo?client_Id=YOUR_CLIENT_ID&enterpriseId=" + enterpriseId + "&ExceptionType=access_token&_aop_timestamp=" + _aop_timestamp.ToString() + "&access_token=" + AppContext.ProductToken.Access_token;
            Uri uri = new Uri(nourl);
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("client_Id", client_id);
            parameters.Add("enterpriseId", enterpriseId);
            parameters.Add("ExceptionType", "access_token");
            parameters.Add(Aop_timestamp, _aop_timestamp.ToString());
            parameters.Add("access_token", AppContext.ProductToken.Access_token);
            // The dictionary pairs are sorted before signing, so their insertion order above does
            // not affect the signature.
            var signature = GetSignature(uri.PathAndQuery, parameters);
            return nourl + "&_aop_signature=" + signature;
        }

        /// <summary>
        /// 验证商品是否可用
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public bool ValidateProduct(string productId, bool isRefresh = false)
        {
            // The body is an anonymous object whose property order fixes the JSON text:
            // _aop_timestamp as a number, then productId, access_token and ExceptionType.
            string json = JsonConvert.SerializeObject(new
            {
                _aop_timestamp = DateTime.Now.Ticks,
                productId = productId,
                access_token = AppContext.ProductToken.Access_token,
                ExceptionType = "access_token"
            });
            // The signature is computed over the endpoint's path and this exact JSON text, before
            // the signature property exists.
            var signature = GetSignature(new Uri(this.validateProduct).PathAndQuery, json);
            JObject jsonObj = JsonConvert.DeserializeObject<JObject>(json);
            // The signature goes directly after _aop_timestamp, so the sent body differs from the
            // signed text only by that property.
            jsonObj.First.AddAfterSelf(new JProperty(AopSignatureKey, signature));
            json = JsonConvert.SerializeObject(jsonObj);
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                string content = string.Empty;
                try
                {
                    content = RequestHelper.CreatePostHttpResponse(this.validateProduct, stream);
                }
                catch (Exception ex)
                {
                    if (ex is UnauthorizedException)
                    {
                        // As in GetProductModelList, a 401 triggers one refresh and one repeat,
                        // and the token is re-read when the repeat serializes its body.
                        if (!isRefresh && this.RefreshToken())
                        {
                            return this.ValidateProduct(productId, isRefresh: true);
                        }
                        else
                        {
                            throw new DRPException(false, "401", "授权过期，或没有授权码");
                        }
                    }
                    throw;
                }
                var jObject = JsonConvert.DeserializeObject<JObject>(content);
                var res = jObject.Value<bool>("Success");
                // A false or missing Success becomes a DRPException with the server's code and
                // message, so whenever this method returns, it returns true.
                if (!res)
                {
                    throw new DRPException(false, jObject.Value<string>("ErrorCode"), jObject.Value<string>("Message"));
                }
                return res;
            }
        }


        /// <summary>
        /// 添加USTA产品
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool AddDistributorProduct(DRPProductModel model, bool isRefresh = false)
        {
            // Each specification contributes its sale price and SKU code with the currency fixed
            // to USD; a product without specifications sends an empty array.
            var spec = new List<object>();
            if (model.ProductSpecifications != null && model.ProductSpecifications.Length > 0)
            {
                foreach (var item in model.ProductSpecifications)
                {
                    spec.Add(new
                    {
                        SalePrice = item.SalePrice,
                        SkuCode = item.SkuCode,
                        IpmSkuCurrency = "USD"
                    });
                }
            }
            // userName and ShopIdentity come from the shared AppContext rather than from the
            // model, and the timestamp is sent as a string here.
            var json = JsonConvert.SerializeObject(new
            {
                access_token = AppContext.ProductToken.Access_token,
                _aop_timestamp = DateTime.Now.Ticks.ToString(),
                ProductId = model.ProductId,
                userName = AppContext.ProductToken.DRPUserName,
                specification = spec,
                ShopIdentity = AppContext.CurrentShop.ShopIdentity,
                PlatformType = model.PlatformType,
                OnlineId = model.OnlineId,
            });
            // Signed the same way as ValidateProduct: path plus serialized body, then the
            // signature inserted after the first property, access_token.
            var signature = FindProducts.GetSignature(new Uri(this.AddDistributorProductUrl).PathAndQuery, json);
            JObject jsonObj = JsonConvert.DeserializeObject<JObject>(json);
            jsonObj.First.AddAfterSelf(new JProperty(AopSignatureKey, signature));
            json = JsonConvert.SerializeObject(jsonObj);
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                string content = string.Empty;
                try
                {
                    content = RequestHelper.CreatePostHttpResponse(this.AddDistributorProductUrl, stream);
                }
                catch (Exception ex)
                {
                    if (ex is UnauthorizedException)
                    {
                        // Without a successful refresh, an authorization error is raised.
                        if (!isRefresh && this.RefreshToken())
                        {
                            return this.AddDistributorProduct(model, isRefresh: true);
                        }
                        else
                        {
                            throw new DRPException(false, "401", "授权过期，或没有授权码");
                        }
                    }
                    throw;
                }
                var responseJson = JsonConvert.DeserializeObject<JObject>(content);
                var message = responseJson.Value<string>("Message");
                var code = responseJson.Value<string>("ErrorCode");
                // The server message is stored on the model before the outcome is checked, so it
                // is there both on success and when the DRPException below is thrown.
                model.ErrorMessage = message;
                if (responseJson.Value<bool>("Success"))
                {
                    return true;
                }
                else
                {
                    throw new DRPException(false, code, message);
                }
            }
        }
        #endregion

        /// <summary>
        /// 添加订单
        /// </summary>
        /// <param name="order">The order.</param>
        /// <returns></returns>
        public bool AddOrder(DRPOrder order, bool isRefresh = false)
        {
            // The order body nests the delivery address, with the country name placed under
            // CountryCode.EnName, and sends SODtls as Json.NET serializes it.
            var json = JsonConvert.SerializeObject(new
            {
                _aop_timestamp = DateTime.Now.Ticks.ToString(),
                access_token = AppContext.ProductToken.Access_token,
                ExceptionType = "access_token",
                OrderNumber = order.OrderNumber,
                TotalAmount = order.TotalAmount,
                DeliveryDate = order.DeliveryDate,
                OrderDate = order.OrderDate,
                CurrencyCode = order.CurrencyCode,
                Rate = order.Rate,
                PlatformType = order.PlatformType,
                ShopIdentity = order.EShopIdentity,
                OrderDeliveryAddressModel = new
                {
                    CountryCode = new
                    {
                        EnName = order.CountryCode,
                    },
                    StateProvince = order.StateProvince,
                    City = order.City,
                    Address1 = order.Address1,
                    Address2 = order.Address2,
                    ZipPostalCode = order.ZipPostalCode,
                    MobilePhone = order.MobilePhone,
                    Contact = order.Contact,
                    Tel = order.Tel
                },
                SODtls = order.SODtls
            });
            // Signed over the order endpoint's path and the body before _aop_signature is inserted
            // after its first property.
            var signature = FindProducts.GetSignature(new System.Uri(this.addOrderUrl).PathAndQuery, json);
            JObject jsonObj = JsonConvert.DeserializeObject<JObject>(json);
            jsonObj.First.AddAfterSelf(new JProperty(FindProducts.AopSignatureKey, signature));
            json = JsonConvert.SerializeObject(jsonObj);
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                string content = string.Empty;
                try
                {
                    content = RequestHelper.CreatePostHttpResponse(this.addOrderUrl, stream);
                }
                catch (Exception ex)
                {
                    if (ex is UnauthorizedException)
                    {
                        if (!isRefresh && this.RefreshToken())
                        {
                            return this.AddOrder(order, isRefresh: true);
                        }
                        else
                        {
                            // Here a 401 that cannot be cleared by a refresh surfaces as a plain
                            // Exception whose message is 401, not as a DRPException.
                            throw new Exception("401");
                        }

                    }
                }
                // When the response parses to null, the method skips this block and returns false
                // at the end.
                var jsonResults = JsonConvert.DeserializeObject<JObject>(content);
                if (jsonResults != null)
                {
                    var message = jsonResults.Value<string>("Message");
                    var code = jsonResults.Value<string>("ErrorCode");
                    // Success is read as nullable, so a missing value counts as failure and raises
                    // a DRPException with the server's code and message.
                    var issuccess = jsonResults.Value<bool?>("Success");
                    if (issuccess.HasValue && issuccess.Value)
                    {
                        return true;
                    }
                    else
                    {
                        throw new DRPException(false, code, message);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the logistics.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="isRefresh">if set to <c>true</c> [is refresh].</param>
        /// <returns></returns>
        public DRPLogisics[] FindLogistics(string orderId, bool isRefresh = false)
        {
            // The body carries only the timestamp, token and ExceptionType; the order number
            // travels in the URL query.
            var requestParameters = new
            {
                _aop_timestamp = DateTime.Now.Ticks.ToString(),
                access_token = AppContext.ProductToken.Access_token,
                ExceptionType = "access_token"
            };
            // Because the order number is in the query, it is covered by the signature through
            // PathAndQuery.
            var url = findLogistics + "?OriginalNo=" + orderId;
            var json = JsonConvert.SerializeObject(requestParameters);
            var signaure = GetSignature(new Uri(url).PathAndQuery, json);
            JObject jsonObj = JsonConvert.DeserializeObject<JObject>(json);
            // The signature is placed after _aop_timestamp, the first property of the serialized
            // anonymous object.
            jsonObj.First.AddAfterSelf(new JProperty(AopSignatureKey, signaure));
            json = JsonConvert.SerializeObject(jsonObj);
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                string content = string.Empty;
                try
                {
                    content = RequestHelper.CreatePostHttpResponse(url, stream);
                }
                catch (Exception ex)
                {
                    if (ex is UnauthorizedException)
                    {
                        if (!isRefresh && this.RefreshToken())
                        {
                            return this.FindLogistics(orderId, isRefresh: true);
                        }
                        else
                        {
                            throw new Exception("401");
                        }
                    }
                    throw;
                }
                // The shape of the response decides the result: an object is an error reply, and
                // an array holds logistics records.
                object jsonResults = JsonConvert.DeserializeObject(content);
                var objects = jsonResults as Newtonsoft.Json.Linq.JObject;
                var arrays = jsonResults as JArray;
                List<DRPLogisics> logisics = new List<DRPLogisics>();
                // An object reply gives a single entry whose status is Error and whose message is
                // the server's Message.
                if (objects != null)
                {
                    var message = objects.Value<string>("Message");
                    logisics.Add(new DRPLogisics() { ErrorMessage = message, DeliveryStatus = DeliveryStatu.Error });
                }
                else if (arrays != null)
                {
                    if (arrays.Count == 0)
                    {
                        // An empty array still yields one default entry, so an object or array
                        // reply always gives at least one element; any other reply gives an empty
                        // array.
                        logisics.Add(new DRPLogisics());
                    }
                    else
                    {
                        foreach (var item in arrays)
                        {
                            // Enum.Parse accepts a member name or a numeric string, and throws on
                            // a null or unknown name.
                            var status = (DeliveryStatu)Enum.Parse(typeof(DeliveryStatu), item.Value<string>("DeliveryStatus"));
                            var skulist = item.Value<JArray>("SkuList");
                            var skus = new List<DRPLogisicsSku>();
                            if (skulist != null && skulist.Count > 0)
                            {
                                foreach (var sku in skulist)
                                {
                                    skus.Add(new DRPLogisicsSku
                                    {
                                        SkuCode = sku.Value<string>("SkuCode"),
                                        Number = sku.Value<int>("Quantity"),
                                        ProductImage = sku.Value<string>("ProductImage"),
                                    });
                                }
                            }
                            // Missing declared value, freight or weight become 0, and SkuList is
                            // empty when the reply has no SKUs.
                            var logisticsInfo = new DRPLogisics
                            {
                                DRPNo = item.Value<string>("OrderNumber"),
                                ChannelCode = item.Value<string>("ChannelName"),
                                LogisticsCompanyName = item.Value<string>("LogisticsCompanyName"),
                                LogisticsNo = item.Value<string>("LogisticsNo"),
                                OriginalNo = item.Value<string>("OriginalNo"),
                                DeclareValue = item.Value<double?>("DeclareValue") ?? 0,
                                Freight = item.Value<double?>("Freight") ?? 0,
                                Weight = item.Value<double?>("Weight") ?? 0,
                                SkuList = skus.ToArray(),
                                DeliveryStatus = status
                            };
                            logisics.Add(logisticsInfo);
                        }
                    }
                }

                // Records keep the order of the response array.
                return logisics.ToArray();
            }
        }

        /// <summary>
        /// Finds the logistics by DRP.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="isRefresh">if set to <c>true</c> [is refresh].</param>
        /// <returns></returns>
        public DRPLogisics FindLogisticsByDRP(string orderId, bool isRefresh = false)
        {
            var requestParameters = new
            {
                _aop_timestamp = DateTime.Now.Ticks.ToString(),
                access_token = AppContext.ProductToken.Access_token,
                ExceptionType = "access_token"
            };
            // Signed the same way as FindLogistics, but the query key here is OrderNumber.
            var url = findLogisticsByDRP + "?OrderNumber=" + orderId;
            var json = JsonConvert.SerializeObject(requestParameters);
            var signaure = GetSignature(new Uri(url).PathAndQuery, json);
            JObject jsonObj = JsonConvert.DeserializeObject<JObject>(json);
            jsonObj.First.AddAfterSelf(new JProperty(AopSignatureKey, signaure));
            json = JsonConvert.SerializeObject(jsonObj);

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                string content = string.Empty;
                try
                {
                    content = RequestHelper.CreatePostHttpResponse(url, stream);
                }
                catch (Exception ex)
                {
                    if (ex is UnauthorizedException)
                    {
                        if (!isRefresh && this.RefreshToken())
                        {
                            return this.FindLogisticsByDRP(orderId, isRefresh: true);
                        }
                        else
                        {
                            throw new DRPException(false, "401", "授权过期，或没有授权码。");
                        }

                    }
                    throw;
                }
                // Unlike FindLogistics, only an object reply is parsed here.
                object jsonObjResults = JsonConvert.DeserializeObject(content);
                var jsonResults = jsonObjResults as Newtonsoft.Json.Linq.JObject;
                // A reply that is not an object, such as an array or JSON null, returns this
                // default instance.
                Entity.DRPLogisics drp = new Entity.DRPLogisics();
                if (jsonResults != null)
                {
                    var message = jsonResults.Value<string>("Message");
                    // A non-null Message marks an error reply; otherwise the object is parsed the
                    // same way as one array item in FindLogistics.
                    if (message != null)
                    {
                        drp.ErrorMessage = message;
                        drp.DeliveryStatus = DeliveryStatu.Error;
                    }
                    else
                    {
                        // The same Enum.Parse rules apply: a null or unknown DeliveryStatus
                        // throws.
                        var status = (DeliveryStatu)Enum.Parse(typeof(DeliveryStatu), jsonResults.Value<string>("DeliveryStatus"));
                        var skulist = jsonResults.Value<JArray>("SkuList");
                        var skus = new List<DRPLogisicsSku>();
                        if (skulist != null && skulist.Count > 0)
                        {
                            foreach (var sku in skulist)
                            {
                                skus.Add(new DRPLogisicsSku
                                {
                                    SkuCode = sku.Value<string>("SkuCode"),
                                    Number = sku.Value<int>("Quantity"),
                                    ProductImage = sku.Value<string>("ProductImage"),
                                });
                            }
                        }

                        drp = new Entity.DRPLogisics
                        {
                            DRPNo = jsonResults.Value<string>("OrderNumber"),
                            ChannelCode = jsonResults.Value<string>("ChannelName"),
                            LogisticsCompanyName = jsonResults.Value<string>("LogisticsCompanyName"),
                            LogisticsNo = jsonResults.Value<string>("LogisticsNo"),
                            OriginalNo = jsonResults.Value<string>("OriginalNo"),
                            DeclareValue = jsonResults.Value<double?>("DeclareValue") ?? 0,
                            Freight = jsonResults.Value<double?>("Freight") ?? 0,
                            Weight = jsonResults.Value<double?>("Weight") ?? 0,
                            SkuList = skus.ToArray(),
                            DeliveryStatus = status
                        };
                    }
                }
                // Always returns an instance, either the default, an error entry or the parsed
                // record.
                return drp;
            }
        }

        #region Internal

        /// <summary>
        /// Turns a JSON template plus parameters into a signed body. Each key is removed and then
        /// re-added directly after the current first property, which shifts the order: with the
        /// product-list template and pageNumber, ProductName, pagesize, Code and _aop_timestamp,
        /// the body becomes Code, _aop_timestamp, pagesize, ProductName, pageNumber.
        /// </summary>
        internal static string GenPostData(string json, string requestUrl, System.Collections.Generic.Dictionary<string, object> parms)
        {
            // The URL is required because its path is part of the signed text.
            if (String.IsNullOrWhiteSpace(requestUrl))
            {
                throw new ArgumentNullException("methodName");
            }

            if (string.IsNullOrWhiteSpace(json))
            {
                throw new ArgumentNullException("json");
            }
            Uri uri = new Uri(requestUrl);

            // The template must be a JSON object with at least one property, because First is used
            // as the insertion point.
            JObject jsonObj = JsonConvert.DeserializeObject<JObject>(json);

            if (parms != null)
            {
                foreach (var item in parms)
                {
                    // Removing first keeps a template key from appearing twice. The object must
                    // still hold another property afterwards, or First is null for the insert.
                    jsonObj.Remove(item.Key);
                    jsonObj.First.AddAfterSelf(new JProperty(item.Key, item.Value));
                }
            }

            // Any signature already present is dropped so it is not part of the signed text.
            jsonObj.Remove(AopSignatureKey);
            // The signed text is requestUrl's path and query followed by the compact serialization
            // of the body, so any change to property order or values changes the signature.
            string sign = GetSignature(uri.PathAndQuery, JsonConvert.SerializeObject(jsonObj));

            // The sent body gains the signature after the first property; in the product-list
            // example it becomes Code, _aop_signature, _aop_timestamp, and so on.
            jsonObj.First.AddAfterSelf(new JProperty(FindProducts.AopSignatureKey, sign));

            return JsonConvert.SerializeObject(jsonObj);
        }

        /// <summary>
        /// Signs the endpoint path joined to the raw JSON text, with no separator, using HMAC-SHA1
        /// keyed by APIKey's UTF-8 bytes. The 20-byte hash becomes 40 uppercase hex digits:
        /// BitConverter gives pairs like 0A-FF, and removing the dashes gives 0AFF.
        /// </summary>
        private static string GetSignature(string urlPath, string json)
        {
            string sign_value = "";

            // A null or empty path means the JSON text alone is signed.
            if (!String.IsNullOrEmpty(urlPath))
                sign_value = urlPath;
            sign_value += json;

            byte[] baseString = System.Text.Encoding.UTF8.GetBytes(sign_value);

            System.Security.Cryptography.HMACSHA1 _hmac = new System.Security.Cryptography.HMACSHA1(Encoding.UTF8.GetBytes(APIKey));

            _hmac.ComputeHash(baseString);

            // BitConverter already emits uppercase hex, so ToUpper leaves the digits unchanged.
            String createSignatureResult = BitConverter.ToString(_hmac.Hash).Replace("-", System.String.Empty).ToUpper();

            return createSignatureResult;
        }

        /// <summary>
        /// Signs a path and a set of query parameters. Each pair becomes key followed by value, the
        /// strings are sorted and joined after the path, and the result is hashed as in the JSON
        /// overload; path /p with state=json and client_id=c signs /pclient_idcstatejson.
        /// </summary>
        internal static string GetSignature(string urlPath, Dictionary<string, string> parameters)
        {
            List<string> list = new List<string>();
            if (parameters != null)
            {
                foreach (var item in parameters.Keys)
                {
                    // Skipping the signature key lets a dictionary that already holds a signature
                    // be signed again with the same result.
                    if (item != AopSignatureKey)
                    {
                        // Key and value are joined with no separator, and a null value adds
                        // nothing after the key.
                        list.Add(item + parameters[item]);
                    }
                }
            }

            // List.Sort uses the default culture-aware string comparison, so the order comes from
            // that comparer and not from the dictionary's insertion order.
            list.Sort();

            string sign_value = "";

            if (!String.IsNullOrEmpty(urlPath))
                sign_value = urlPath;

            // The sorted pairs follow the path directly, with no separator between them.
            sign_value += string.Concat(list.ToArray());

            byte[] baseString = System.Text.Encoding.UTF8.GetBytes(sign_value);

            System.Security.Cryptography.HMACSHA1 _hmac = new System.Security.Cryptography.HMACSHA1(Encoding.UTF8.GetBytes(APIKey));

            _hmac.ComputeHash(baseString);

            String createSignatureResult = BitConverter.ToString(_hmac.Hash).Replace("-", System.String.Empty).ToUpper();

            return createSignatureResult;
        }

        /// <summary>
        /// Builds an unsigned link to the payment page under codePath; unlike the detail links, it
        /// carries no timestamp, token or signature.
        /// </summary>
        public string GetRechargeUrl()
        {
            return this.codePath + "/PayOrder";
        }
        #endregion


    }
}
