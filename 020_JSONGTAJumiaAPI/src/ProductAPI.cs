/*
 * Wraps the marketplace seller API client from ApiHelper.GetJumiaApi(shop) and turns its responses
 * into the program's Entity types: a category tree, the attribute form for a category, listed
 * products with their attributes, brand names, image upload, and product create/update with
 * feed-status checks. Most calls go through the same bounded retry loop that repeats only while
 * the client returns null; each response is then logged through ApiHelper.LoggerInfo, and an
 * ErrorResponse head is raised as an exception. The category tree and attribute options arrive as
 * loose JSON that can be either a single object or an array, so both shapes are handled.
 * GetProductInfos splits comma-joined attribute values into separate entries and GetProductRequest
 * joins them again, so a product read here can be sent back through CreateProduct or EditProduct.
 * CreateProduct stores the returned feed id in info.RequestId, and that id can later be passed to
 * FeedStatus to read the errors the feed reported.
 */
using MS.Jumia.Sdk.Request;
using MS.Jumia.Sdk.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Jumia.API {
    /// <summary>
    /// A stateless singleton: it holds no fields besides the instance, so concurrent callers share
    /// nothing through it, and every method takes the shop whose credentials pick the API client.
    /// </summary>
    public class ProductAPI {
        /// <summary>
        /// The private constructor forces callers to use Current, so only the static instance
        /// exists.
        /// </summary>
        private ProductAPI() { }

        private static readonly ProductAPI _current = new ProductAPI();
        public static ProductAPI Current {
            get { return _current; }
        }

        /// <summary>
        /// Returns top-level categories with their subtrees filled in; an empty list comes back
        /// when the API gives no categories or still returns null after all retries.
        /// </summary>
        public List<Entity.JumiaProductCategorie> GetCategoryTree(JSON.GTA.Entity.OnlineShop shop) {
            try {
                List<Entity.JumiaProductCategorie> list = new List<Entity.JumiaProductCategorie>();
                // Retry counter: the call is made with count 0 through 4, so there are at most
                // five attempts, with no pause between them.
                int count = 0;
                ResponseBase<GetCategoryTreeResponse> response;
                while(true) {
                    response = ApiHelper.GetJumiaApi(shop).GetCategoryTree();
                    // Only a null response triggers a retry; an error response is non-null and
                    // ends the loop at once.
                    if(response != null || count > 3)
                        break;
                    count++;
                }

                // The response is logged before any error check, so failed calls are still
                // recorded.
                ApiHelper.LoggerInfo("GetCategoryTree", "shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response));

                // An error head is turned into "code:message"; the catch below rewraps it, so
                // callers get a plain Exception carrying that text.
                if(response?.ErrorResponse?.Head != null)
                    throw new Exception(response.ErrorResponse.Head.ErrorCode + ":" + response.ErrorResponse.Head.ErrorMessage);

                if(response?.SuccessResponse?.Body?.Categories?.Category != null && response.SuccessResponse.Body.Categories.Category.Any()) {
                    foreach(var item in response.SuccessResponse.Body.Categories.Category) {
                        // One remote lookup per top-level category finds a translated name by the
                        // trimmed English name with the UK site as language. Child categories get
                        // no such lookup, so their CnName stays unset.
                        JSON.GTA.API.Contract.ChineseCategory chnCategory = ApiClient.GetPmsProductClient().SelectChineseCategory(new JSON.GTA.API.Contract.ChineseCategory() {
                            CategoryName = item.Name.Trim(),
                            Language = JSON.GTA.API.Contract.ShopSite.UK
                        });
                        // Top-level entries get no ParentId, so it stays at the type's default;
                        // children are built from the raw JSON by GetChildrens, with this
                        // category's id as their parent.
                        list.Add(new Entity.JumiaProductCategorie() {
                            CategoryId = item.CategoryId,
                            GlobalIdentifier = item.GlobalIdentifier,
                            Name = item.Name,
                            CnName = chnCategory?.CategoryName,
                            Children = item.Children == null ? null : GetChildrens(item.Children.Category, item.CategoryId)?.ToArray()
                        });
                    }
                }
                return list;
            }
            catch(Exception ex) {
                // Only the message survives this rewrap; the original exception type and stack
                // trace are dropped.
                throw new Exception(ex.Message);
            }
        }

        #region 获取category子集
        /// <summary>
        /// Accepts the Category node either as one JObject (a single child) or as anything whose
        /// string form parses as a JSON array (several children). The result is empty when the node
        /// is null or its text is blank.
        /// </summary>
        private List<Entity.JumiaProductCategorie> GetChildrens(object category, long parentId = 0) {
            List<Entity.JumiaProductCategorie> list = new List<Entity.JumiaProductCategorie>();
            if(!string.IsNullOrWhiteSpace(category?.ToString())) {
                // The type is checked by runtime name because the SDK exposes the node as object.
                // A lone child arrives as an object, not as a one-element array.
                if(category.GetType().Name == "JObject") {
                    list.Add(GetCategorie(category?.ToString(), parentId));
                } else {
                    // Non-object nodes are re-parsed from their text, so a JArray passes through
                    // here as a fresh copy.
                    JArray values = JArray.Parse(category?.ToString());
                    foreach(var item in values) {
                        list.Add(GetCategorie(item?.ToString(), parentId));
                    }
                }
            }
            return list;
        }
        #endregion

        #region 获取category
        /// <summary>
        /// Builds one category from its JSON text and recurses into its Children.Category node, so
        /// the whole subtree below it is filled in depth-first.
        /// </summary>
        private Entity.JumiaProductCategorie GetCategorie(string categorie, long parentId = 0) {
            JObject values = JObject.Parse(categorie);
            Entity.JumiaProductCategorie category = new Entity.JumiaProductCategorie();
            category.Name = values.Value<string>("Name");
            category.GlobalIdentifier = values.Value<string>("GlobalIdentifier");
            category.CategoryId = values.Value<long>("CategoryId");
            // parentId is supplied by the caller; for a first-level child this is the top-level
            // CategoryId passed in from GetCategoryTree.
            category.ParentId = parentId;
            // When Children.Category is a single object, that child is built inline here rather
            // than by GetChildrens. Its own grandchildren still go through GetChildrens, which
            // keeps the recursion going.
            if(!string.IsNullOrWhiteSpace(values["Children"]?.ToString()) && values["Children"]["Category"].GetType().Name == "JObject") {
                category.Children = new Entity.JumiaProductCategorie[1];
                category.Children[0] = new Entity.JumiaProductCategorie();
                category.Children[0].Name = values["Children"]?["Category"]?.Value<string>("Name");
                category.Children[0].GlobalIdentifier = values["Children"]?["Category"]?.Value<string>("GlobalIdentifier");
                category.Children[0].CategoryId = values["Children"]["Category"].Value<long>("CategoryId");
                // Grandchildren get the inline child's CategoryId as their parent; a blank
                // Children node yields null rather than an empty array.
                category.Children[0].Children = string.IsNullOrWhiteSpace(values["Children"]?["Category"]?["Children"]?.ToString()) ? null: GetChildrens(values["Children"]?["Category"]?["Children"]?["Category"], category.Children[0].CategoryId)?.ToArray();
                // Both branches give each direct child this category's id as ParentId, matching
                // what GetChildrens assigns in the array case.
                category.Children[0].ParentId = category.CategoryId;
            } else {
                // Array-shaped or absent children: blank Children gives null, and otherwise each
                // array entry is built by GetCategorie with this CategoryId as its parent.
                category.Children = string.IsNullOrWhiteSpace(values["Children"]?.ToString()) ? null : GetChildrens(values["Children"]?["Category"], category.CategoryId)?.ToArray();
            }
            return category;
        }
        #endregion

        #region 获取Attrbute
        /// <summary>
        /// Returns the attribute definitions for one primary category, filtered to what a product
        /// form needs and ordered by group. An empty array is returned when nothing is available.
        /// </summary>
        public Entity.ProductAttr[] GetCategoryAttributes(long categoryId, JSON.GTA.Entity.OnlineShop shop) {
            try {
                List<Entity.ProductAttr> list = new List<Entity.ProductAttr>();
                // Same retry rule as GetCategoryTree: at most five attempts while the response is
                // null, with no pause between them.
                int count = 0;
                ResponseBase<GetCategoryAttributesResponse> response;
                while(true) {
                    response = ApiHelper.GetJumiaApi(shop).GetCategoryAttributes(new GetCategoryAttributesRequest() {
                        PrimaryCategory = categoryId
                    });
                    if(response != null || count > 3)
                        break;
                    count++;
                }

                ApiHelper.LoggerInfo("GetCategoryAttributes", string.Format("shopId:{0},categoryId:{1}", shop.ShopIdentity, categoryId), JsonConvert.SerializeObject(response));

                if(response?.ErrorResponse?.Head != null)
                    throw new Exception(response.ErrorResponse.Head.ErrorCode + ":" + response.ErrorResponse.Head.ErrorMessage);

                // SuccessResponse and Body are null-checked but Attribute is read from Body
                // directly; with a null response the chain stops at the first ?. and the block is
                // skipped.
                if(response?.SuccessResponse?.Body.Attribute != null && response.SuccessResponse.Body.Attribute.Any()) {
                    foreach(var Attribute in response.SuccessResponse.Body.Attribute) {
                        // Feed names that are left out of the attribute list; they are built from
                        // dedicated product fields instead, as GetProductRequest does for Name,
                        // SellerSku, ParentSku, Quantity and PrimaryCategory.
                        List<string> notemp = new List<string>() { "Name", "PrimaryCategory" , "Description", "SellerSku", "ParentSku", "Quantity", "ProductId", "ShortDescription", "Categories", "BrowseNodes"};
                        // An attribute is kept when its FeedName is "variation", or when it has a
                        // non-blank GroupName other than "Price & Tax" and a FeedName not in the
                        // list above. For example, FeedName "Name" in group "Product Description"
                        // is dropped, while an unlisted FeedName in group "Product Specification"
                        // is kept.
                        if (!(Attribute.FeedName == "variation" || (!string.IsNullOrWhiteSpace(Attribute.GroupName) && Attribute.GroupName != "Price & Tax" && notemp.Count(t => t == Attribute.FeedName) <= 0)))
                            continue;
                        List<string> options = new List<string>();
                        if(!string.IsNullOrWhiteSpace(Attribute.Options?.ToString())) {
                            // Options holds an "Option" array (or a single object when there is one
                            // option) whose entries carry a Name; only the names are kept, in the
                            // order they are returned.
                            var optionToken = JObject.Parse(Attribute.Options?.ToString())["Option"];
                            // A single option object is wrapped in a new one-element JArray, so
                            // both shapes go through the same loop.
                            foreach(var item in optionToken is JObject ? new JArray(optionToken) : optionToken.Value<JArray>()) {
                                options.Add(item.Value<string>("Name"));
                            }
                        }
                        // This compares GroupName with "Variation", unlike the filter above, which
                        // compares FeedName with "variation".
                        bool isSku = Attribute.GroupName == "Variation";//GroupName="Variation"使用Variation做变量取值
                        // InputType is mapped with ToEmun, with textfield passed as the second
                        // argument. Every case sets the same properties and differs only in the
                        // ProductAttr subclass it creates; mandatory means isMandatory is exactly
                        // "1".
                        switch(Attribute.InputType.ToEmun(Entity.AttributeInputType.textfield)) {
                            case Entity.AttributeInputType.checkbox:
                                list.Add(new Entity.ProductAttrNameForCheckbox(Attribute.Name, Attribute.Label, Attribute.isMandatory == "1") {
                                    Description = Attribute.Description,
                                    ExampleValue = Attribute.ExampleValue,
                                    Children = new System.Collections.ObjectModel.ReadOnlyCollection<string>(options),
                                    IsSku = isSku,
                                    GroupName = Attribute.GroupName,
                                    FeedName = Attribute.FeedName
                                });
                                break;
                            case Entity.AttributeInputType.dropdown:
                                list.Add(new Entity.ProductAttrNameForDropdown(Attribute.Name, Attribute.Label, Attribute.isMandatory == "1") {
                                    Description = Attribute.Description,
                                    ExampleValue = Attribute.ExampleValue,
                                    Children = new System.Collections.ObjectModel.ReadOnlyCollection<string>(options),
                                    IsSku = isSku,
                                    GroupName = Attribute.GroupName,
                                    FeedName = Attribute.FeedName
                                });
                                break;
                            case Entity.AttributeInputType.datetime:
                                list.Add(new Entity.ProductAttrNameForDatetime(Attribute.Name, Attribute.Label, Attribute.isMandatory == "1") {
                                    Description = Attribute.Description,
                                    ExampleValue = Attribute.ExampleValue,
                                    Children = new System.Collections.ObjectModel.ReadOnlyCollection<string>(options),
                                    IsSku = isSku,
                                    GroupName = Attribute.GroupName,
                                    FeedName = Attribute.FeedName
                                });
                                break;
                            case Entity.AttributeInputType.multiselect:
                                list.Add(new Entity.ProductAttrNameForMultiselect(Attribute.Name, Attribute.Label, Attribute.isMandatory == "1") {
                                    Description = Attribute.Description,
                                    ExampleValue = Attribute.ExampleValue,
                                    Children = new System.Collections.ObjectModel.ReadOnlyCollection<string>(options),
                                    IsSku = isSku,
                                    GroupName = Attribute.GroupName,
                                    FeedName = Attribute.FeedName
                                });
                                break;
                            case Entity.AttributeInputType.numberfield:
                                list.Add(new Entity.ProductAttrNameForNumberfield(Attribute.Name, Attribute.Label, Attribute.isMandatory == "1") {
                                    Description = Attribute.Description,
                                    ExampleValue = Attribute.ExampleValue,
                                    Children = new System.Collections.ObjectModel.ReadOnlyCollection<string>(options),
                                    IsSku = isSku,
                                    GroupName = Attribute.GroupName,
                                    FeedName = Attribute.FeedName
                                });
                                break;
                            case Entity.AttributeInputType.textarea:
                                list.Add(new Entity.ProductAttrNameForTextarea(Attribute.Name, Attribute.Label, Attribute.isMandatory == "1") {
                                    Description = Attribute.Description,
                                    ExampleValue = Attribute.ExampleValue,
                                    Children = new System.Collections.ObjectModel.ReadOnlyCollection<string>(options),
                                    IsSku = isSku,
                                    GroupName = Attribute.GroupName,
                                    FeedName = Attribute.FeedName
                                });
                                break;
                            case Entity.AttributeInputType.textfield:
                                list.Add(new Entity.ProductAttrNameForTextfield(Attribute.Name, Attribute.Label, Attribute.isMandatory == "1") {
                                    Description = Attribute.Description,
                                    ExampleValue = Attribute.ExampleValue,
                                    Children = new System.Collections.ObjectModel.ReadOnlyCollection<string>(options),
                                    IsSku = isSku,
                                    GroupName = Attribute.GroupName,
                                    FeedName = Attribute.FeedName
                                });
                                break;
                            // A value outside the six listed input types adds nothing to the list.
                            default:
                                break;
                        }
                    }
                }
                //分组排序
                List<Entity.ProductAttr> productAttrs = new List<Entity.ProductAttr>();
                // Preset group order: attributes in these seven groups come first, in this order,
                // before any other group. A preset group with no attributes keeps its empty list
                // and adds nothing to the output.
                Dictionary<string, List<Entity.ProductAttr>> attrDics = new Dictionary<string, List<Entity.ProductAttr>>() {
                    {
                        "Product Specification",new List<Entity.ProductAttr>()
                    },
                    {
                        "Product Description",new List<Entity.ProductAttr>()
                    },
                    {
                        "Measurements",new List<Entity.ProductAttr>()
                    },
                    {
                        "Additional Product Attributes",new List<Entity.ProductAttr>()
                    },
                    {
                        "Electronics Attributes",new List<Entity.ProductAttr>()
                    },
                    {
                        "Jumia Local",new List<Entity.ProductAttr>()
                    },
                    {
                        "Text Manufacturers",new List<Entity.ProductAttr>()
                    }
                };

                // A null GroupName is grouped under the empty key, which can only happen for
                // attributes kept because their FeedName is "variation".
                foreach(var attr in list.GroupBy(b => b.GroupName ?? string.Empty)) {
                    // A preset group has its empty list replaced in place and keeps its position;
                    // any other group name is appended after the presets in order of first
                    // appearance.
                    if(attrDics.Keys.Count(t => t == attr.Key) == 1) {
                        attrDics[attr.Key] = attr.ToList();
                    } else {
                        attrDics.Add(attr.Key, attr.ToList());
                    }
                }
                // Attributes are flattened in the dictionary's enumeration order, which is
                // insertion order here because nothing is removed. For example, attributes in
                // "Variation" and "Product Description" come out with the Product Description ones
                // first.
                foreach(var item in attrDics) {
                    productAttrs.AddRange(item.Value);
                }
                return productAttrs.ToArray();
            }
            catch(Exception ex) {
                // As in the other methods, only the message is kept when the exception is
                // rewrapped.
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 获取在售商品
        /// <summary>
        /// Reads one page of listed products using limit and offset as sent. Each returned row
        /// becomes one JumiaProduct with a single variant.
        /// </summary>
        public List<Entity.JumiaProduct> GetProductInfos(JSON.GTA.Entity.OnlineShop shop,int limit, int offset) {
            try {
                List<Entity.JumiaProduct> infos = new List<Entity.JumiaProduct>();
                GetProductsRequest request = new GetProductsRequest() {
                    Limit = limit,
                    Offset = offset
                };
                int count = 0;
                ResponseBase<GetProductsResponse> response;
                // Same retry rule: at most five attempts while the response is null, with no pause
                // between them.
                while(true) {
                    response = ApiHelper.GetJumiaApi(shop).GetProducts(request);
                    if(response != null || count > 3)
                        break;
                    count++;
                }

                ApiHelper.LoggerInfo("GetProducts", string.Format("shopId:{0},limit:{1},offset:{2}", shop.ShopIdentity, limit, offset), JsonConvert.SerializeObject(response).ToString());

                if(response?.ErrorResponse?.Head != null)
                    throw new Exception(response.ErrorResponse.Head.ErrorCode + ":" + response.ErrorResponse.Head.ErrorMessage);

                // With no products, or a null response after all retries, an empty list is
                // returned.
                if(response?.SuccessResponse?.Body?.Products?.Product != null && response.SuccessResponse.Body.Products.Product.Any()) {
                    foreach(var item in response.SuccessResponse.Body.Products.Product) {
                        Dictionary<string, string> data = null;
                        // ProductData is read as a flat map of string keys to string values. Blank
                        // data leaves data null, so the product gets no ShortDescription and no
                        // ProductAttrs.
                        if(!string.IsNullOrWhiteSpace(item.ProductData.ToString())) {
                            data = JsonConvert.DeserializeObject<Dictionary<string, string>>(item.ProductData.ToString());
                        }
                        //图片转换
                        List<Entity.JumiaProImage> images = new List<Entity.JumiaProImage>();
                        // Images are read only when they arrive as a JSON object. Its "Image"
                        // member is either one URL value or an array of URLs, and each URL becomes
                        // one JumiaProImage.
                        if(!string.IsNullOrWhiteSpace(item.Images?.ToString()) && item.Images.GetType().Name == "JObject") {
                            JObject imgJobgect = JObject.Parse(item.Images?.ToString());
                            // A JValue means a single image URL rather than an array.
                            if(imgJobgect["Image"].GetType().Name == "JValue") {
                                images.Add(new Entity.JumiaProImage(imgJobgect.Value<string>("Image")));
                            } else {
                                var imgUrls = imgJobgect.Value<JArray>("Image");
                                if(imgUrls != null) {
                                    foreach(var imgurl in imgUrls) {
                                        string imgurlstr = (string)imgurl;
                                        images.Add(new Entity.JumiaProImage(imgurlstr));
                                    }
                                }
                            }
                        }
                        //基础信息
                        var jumiaProduct = new Entity.JumiaProduct() {
                            Description = item.Description,
                            Images = images?.ToArray(),
                            OnlineStatus = item.Status.ToEmun(Entity.ProductOnlineStatus.unknown),
                            ShortDescription = data != null ? data.FirstOrDefault(t => t.Key == "ShortDescription").Value:null,
                            Subject = item.Name,
                            PrimaryCategory = item.PrimaryCategory,
                            ProductId = item.ParentSku
                        };
                        // Blank sale dates stay null. Non-blank ones are parsed with
                        // DateTime.Parse, which uses the current culture and throws on text it
                        // cannot read.
                        DateTime? saleStartDate = null;
                        DateTime? saleEndDate = null;
                        // This exception is caught below and rethrown as a plain Exception, so one
                        // bad date fails the whole page.
                        if(!string.IsNullOrWhiteSpace(item.SaleStartDate))
                            saleStartDate = DateTime.Parse(item.SaleStartDate);
                        if(!string.IsNullOrWhiteSpace(item.SaleEndDate))
                            saleEndDate = DateTime.Parse(item.SaleEndDate);
                        //销售属性转换
                        var variant = new List<Entity.JumiaProductVariant>() {
                            new Entity.JumiaProductVariant() {
                                // Blank numeric strings become 0 and others are parsed strictly,
                                // so a non-numeric value throws and fails the page. The API's
                                // ProductId goes into ISBNId, while ParentSku became the product's
                                // ProductId above.
                                Available = string.IsNullOrWhiteSpace(item.Available)?0:int.Parse(item.Available),
                                ISBNId = item.ProductId,
                                Price = string.IsNullOrWhiteSpace(item.Price)?0.0:double.Parse(item.Price),
                                Quantity = string.IsNullOrWhiteSpace(item.Quantity)?0:int.Parse(item.Quantity),
                                SalePrice = string.IsNullOrWhiteSpace(item.SalePrice)?0: double.Parse(item.SalePrice),
                                SaleStartDate =saleStartDate,
                                SaleEndDate = saleEndDate,
                                SellerSku = item.SellerSku,
                                ShopSku = item.ShopSku,
                                Variation = item.Variation
                            }
                        };
                        // Each row yields exactly one variant; rows that share a ParentSku stay as
                        // separate products here.
                        jumiaProduct.ProductVariant = new System.Collections.ObjectModel.ReadOnlyCollection<Entity.JumiaProductVariant>(variant);
                        //产品属性转换
                        if(data != null && data.Any()) {
                            // ShortDescription is already on the product, so it is removed here to
                            // keep it out of the attribute list. GetProductRequest adds it back to
                            // ProductData when sending.
                            data.Remove("ShortDescription");
                            // Brand is kept as an attribute alongside the ProductData keys.
                            // Dictionary.Add throws if ProductData already contains a "Brand" key.
                            data.Add("Brand", item.Brand);//Brand单独在用
                            List<Entity.JumiaAttribute> attrs = new List<Entity.JumiaAttribute>();
                            // The check above ran before ShortDescription was removed, so data
                            // holding only ShortDescription still yields a single Brand attribute.
                            foreach(var itemattr in data) {
                                if(!string.IsNullOrWhiteSpace(itemattr.Value)) {
                                    // Comma-joined values are split into one attribute per value.
                                    // For example, Color = "Red,Blue" gives two entries, Color/Red
                                    // and Color/Blue; GetProductRequest joins them back into
                                    // "Red,Blue".
                                    foreach(var value in itemattr.Value.Split(',')) {
                                        attrs.Add(new Entity.JumiaAttribute() {
                                            Name = itemattr.Key,
                                            AttrValue = value
                                        });
                                    }
                                } else {
                                    // Blank or null values are kept as one attribute, so the key
                                    // still appears in the list.
                                    attrs.Add(new Entity.JumiaAttribute() {
                                        Name = itemattr.Key,
                                        AttrValue = itemattr.Value
                                    });
                                }
                            }
                            // ProductAttrs stays null when data is null or empty, and the ToArray
                            // result is never null here.
                            jumiaProduct.ProductAttrs = attrs?.ToArray();
                        }

                        infos.Add(jumiaProduct);
                    }
                }
                return infos;
            }
            catch(Exception ex) {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 获取品牌
        /// <summary>
        /// Returns all brand names, or null (not an empty list) when none come back.
        /// </summary>
        public List<string> GetBrand(JSON.GTA.Entity.OnlineShop shop) {
            try {
                // Unlike the other reads, this one makes a single attempt with no retry loop.
                var response = ApiHelper.GetJumiaApi(shop).GetBrands();

                ApiHelper.LoggerInfo("GetBrand", "shopId:" + shop.ShopIdentity, JsonConvert.SerializeObject(response).ToString());

                if(response?.ErrorResponse?.Head != null)
                    throw new Exception(response.ErrorResponse.Head.ErrorCode + ":" + response.ErrorResponse.Head.ErrorMessage);

                if(response?.SuccessResponse?.Body?.Brands?.Brand != null && response.SuccessResponse.Body.Brands.Brand.Any()) {
                    return response.SuccessResponse.Body.Brands.Brand.Select(t => t.Name).ToList();
                }
                return null;
            }
            catch(Exception ex) {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 商品图片上传
        /// <summary>
        /// Uploads the given image URLs through ApiHelper.UploadImageOss first, then attaches the
        /// resulting URLs to the product identified by sellerSku.
        /// </summary>
        public bool SetProductImage(JSON.GTA.Entity.OnlineShop shop, string sellerSku, List<string> imagesUrl) {
            try {
                // The upload result is null-propagated, so a null result passes a null array to
                // ProductImage.
                var response = ApiHelper.GetJumiaApi(shop).ProductImage(sellerSku, ApiHelper.UploadImageOss(imagesUrl)?.ToArray());

                ApiHelper.LoggerInfo("SetProductImage", "shopId:" + shop.ShopIdentity + ",sellerSku:" + sellerSku + ",imagesUrl:" + JsonConvert.SerializeObject(imagesUrl), JsonConvert.SerializeObject(response));

                if(response?.ErrorResponse?.Head != null)
                    throw new Exception(response.ErrorResponse.Head.ErrorCode + ":" + response.ErrorResponse.Head.ErrorMessage);

                // Any success envelope counts as success; its body is not inspected.
                if(response?.SuccessResponse != null) {
                    return true;
                }
                // False means neither a success nor an error head came back, for example a null
                // response.
                return false;
            }
            catch(Exception ex) {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 商品创建
        /// <summary>
        /// Submits the product as a create feed. It returns true once the feed is accepted without
        /// reported errors, returns status through the out parameter, and stores the feed id on
        /// info.
        /// </summary>
        public bool CreateProduct(JSON.GTA.Entity.OnlineShop shop, Entity.JumiaProduct info, out string status) {
            try {
                // GetProductRequest turns every variant into its own request product, all sharing
                // one ParentSku and one ProductData map.
                ProductCreateRequest request = new ProductCreateRequest() {
                    Request = new ProductCreateRequest.Requests() {
                        Product = GetProductRequest(info).ToArray()
                    }
                };
                // At most five attempts while the response is null, with a 10-second pause after
                // each null, so a call that keeps failing blocks the thread for about 40 seconds.
                int count = 0;
                ResponseBase<FeedStatusResponse> response;
                while(true) {
                    response = ApiHelper.GetJumiaApi(shop).ProductCreate(request);
                    if(response != null || count > 3)
                        break;
                    count++;
                    System.Threading.Thread.Sleep(10 * 1000);
                }

                ApiHelper.LoggerInfo("CreateProduct", "shopId:" + shop.ShopIdentity + ",info:" + JsonConvert.SerializeObject(request), JsonConvert.SerializeObject(response));

                // Error text is passed through ApiHelper.GetErrorMsg before it is thrown, unlike
                // in the read methods above.
                if(response?.ErrorResponse?.Head != null)
                    throw new Exception(ApiHelper.GetErrorMsg(response.ErrorResponse.Head.ErrorCode + ":" + response.ErrorResponse.Head.ErrorMessage));

                if(response?.SuccessResponse?.Body != null) {
                    // The feed status is stored before the errors are checked, but a thrown error
                    // leaves the caller's status variable unassigned because the exception
                    // propagates.
                    status = response.SuccessResponse.Body.FeedDetail.Status;
                    // This mutates the caller's product. The feed id stored here is what
                    // FeedStatus later takes as feedId.
                    info.RequestId = response.SuccessResponse.Body.FeedDetail.Feed;
                    // FeedErrors is loose JSON whose Error member is one object or an array.
                    string error = response.SuccessResponse.Body.FeedDetail.FeedErrors?.ToString();
                    if(!string.IsNullOrWhiteSpace(error)) {
                        JObject errors = JObject.Parse(error);
                        // A single error object is thrown as it is; for an array only the first
                        // message is thrown, so any further errors are not shown.
                        if(errors["Error"].GetType().Name == "JObject") {
                            throw new Exception(ApiHelper.GetErrorMsg(errors["Error"]["Message"].ToString()));
                        } else if(errors["Error"].GetType().Name == "JArray") {
                            var errorJArray = errors["Error"].Value<JArray>();
                            if(errorJArray != null && errorJArray.Any()) {
                                throw new Exception(ApiHelper.GetErrorMsg(errorJArray.FirstOrDefault()?.Value<string>("Message")));
                            }
                        }
                    } else if(response.ErrorResponse?.Head != null) {
                        throw new Exception(ApiHelper.GetErrorMsg(response.ErrorResponse?.Head.ErrorMessage));
                    }
                    // True means the feed was accepted without inline errors; processing may still
                    // be pending, as reported by status and FeedStatus.
                    return true;
                } else {
                    // The out parameter must be set on every normal return, so it is empty when
                    // there is no success body.
                    status = string.Empty;
                    return false;
                }
            }
            catch(Exception ex) {
                // Rewrapping keeps only the message, which GetErrorMsg has already produced on the
                // paths above.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds one request product per variant, sharing the product-level fields. An empty list
        /// is returned when there are no variants, so the create or update request then carries no
        /// products.
        /// </summary>
        public List<ProductCreateRequest.Product> GetProductRequest(Entity.JumiaProduct info) {
            List<ProductCreateRequest.Product> products = new List<ProductCreateRequest.Product>();
            if(info.ProductVariant != null && info.ProductVariant.Any()) {
                // One ProductData map is built once and the same instance is shared by every
                // variant's request product.
                Dictionary<string, string> data = new Dictionary<string, string>();
                //一级属性
                if(info.ProductAttrs != null && info.ProductAttrs.Any()) {
                    foreach(var item in info.ProductAttrs) {
                        // Repeated attribute names are joined with commas, reversing the split
                        // done in GetProductInfos. For example, Color/Red and Color/Blue become
                        // Color = "Red,Blue".
                        if(data.Keys.Contains(t => t == item.Name)) {
                            data[item.Name] = data[item.Name] + "," + item.AttrValue;
                        } else {
                            data.Add(item.Name, item.AttrValue);
                        }
                    }
                }
                // Dictionary.Add throws if ProductAttrs already contained an attribute named
                // ShortDescription.
                data.Add("ShortDescription", info.ShortDescription);
                //二级属性
                foreach(var item in info.ProductVariant) {
                    // ParentSku falls back to the first variant's SellerSku. For example, with a
                    // blank ProductId and variants "A1" and "A2", both request products carry
                    // ParentSku "A1".
                    products.Add(new ProductCreateRequest.Product() {
                        SellerSku = item.SellerSku,
                        ParentSku = string.IsNullOrWhiteSpace(info.ProductId) ? info.ProductVariant[0].SellerSku : info.ProductId,
                        Name = info.Subject,
                        Variation = item.Variation,
                        Quantity = item.Quantity.ToString(),
                        Available = item.Available.ToString(),
                        Price = item.Price,
                        SalePrice = item.SalePrice.ToString("0.00"),
                        SaleStartDate = item.SaleStartDate,
                        SaleEndDate = item.SaleEndDate,
                        Status = "active",
                        ProductId = item.ISBNId,
                        Description = info.Description,
                        Brand = info.Brand,
                        PrimaryCategory = info.CategoryId,
                        ProductData = data,
                        TaxClass = data.Keys.Contains("TaxClass") ? data["TaxClass"] : string.Empty
                    });
                }
            }
            // Variant order is kept in the returned list.
            return products;
        }
        #endregion

        #region 修改商品
        /// <summary>
        /// Same request, retry and error handling as CreateProduct but through ProductUpdate, and
        /// the feed id is not stored on info.
        /// </summary>
        public bool EditProduct(JSON.GTA.Entity.OnlineShop shop, Entity.JumiaProduct info, out string status) {
            try {
                // The update uses the create request shape built by GetProductRequest, so the same
                // ParentSku, ShortDescription and TaxClass rules apply.
                ProductCreateRequest request = new ProductCreateRequest() {
                    Request = new ProductCreateRequest.Requests() {
                        Product = GetProductRequest(info).ToArray()
                    }
                };
                //修改商品
                int count = 0;
                // At most five attempts while the response is null, with a 10-second pause after
                // each null.
                ResponseBase<FeedStatusResponse>  response;
                while(true) {
                    response = ApiHelper.GetJumiaApi(shop).ProductUpdate(request);
                    if(response != null || count > 3)
                        break;
                    count++;
                    System.Threading.Thread.Sleep(10 * 1000);
                }

                ApiHelper.LoggerInfo("EditProduct", "shopId:" + shop.ShopIdentity + ",info:" + JsonConvert.SerializeObject(request), JsonConvert.SerializeObject(response));

                if(response?.ErrorResponse?.Head != null)
                    throw new Exception(ApiHelper.GetErrorMsg(response.ErrorResponse.Head.ErrorCode + ":" + response.ErrorResponse.Head.ErrorMessage));

                // Without a success body the update reports false and an empty status.
                if(response?.SuccessResponse?.Body != null) {
                    status = response.SuccessResponse.Body.FeedDetail.Status;
                    // A single error object is thrown as it is; for an array only the first
                    // message is thrown.
                    string error = response.SuccessResponse.Body.FeedDetail.FeedErrors?.ToString();
                    if(!string.IsNullOrWhiteSpace(error)) {//更新成功或失败的记录
                        JObject errors = JObject.Parse(error);
                        if(errors["Error"].GetType().Name == "JObject") {
                            throw new Exception(ApiHelper.GetErrorMsg(errors["Error"]["Message"].ToString()));
                        } else if(errors["Error"].GetType().Name == "JArray") {
                            var errorJArray = errors["Error"].Value<JArray>();
                            if(errorJArray != null && errorJArray.Any()) {
                                throw new Exception(ApiHelper.GetErrorMsg(errorJArray.FirstOrDefault()?.Value<string>("Message")));
                            }
                        }
                    }
                    // True means the update feed was accepted without inline errors; its outcome
                    // can still be polled with FeedStatus.
                    return true;
                } else {
                    status = string.Empty;
                    return false;
                }
            }
            catch(Exception ex) {
                // Rewrapping keeps only the message text.
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 获取更新状态
        /// <summary>
        /// Reports a feed's errors as text instead of throwing. An empty string means no errors
        /// were listed or no success body came back, and any failure's message is returned as the
        /// result.
        /// </summary>
        public string FeedStatus(JSON.GTA.Entity.OnlineShop shop, string feedId) {
            try {
                FeedStatusRequest request = new FeedStatusRequest() {
                    FeedID = feedId
                };
                // At most five attempts while the response is null, with a 10-second pause after
                // each null.
                int count = 0;
                ResponseBase<FeedStatusResponse>  response;
                while(true) {
                    response = ApiHelper.GetJumiaApi(shop).FeedStatus(request);
                    if(response != null || count > 3)
                        break;
                    count++;
                    System.Threading.Thread.Sleep(10 * 1000);
                }

                ApiHelper.LoggerInfo("FeedStatus", "shopId:" + shop.ShopIdentity + ",info:" + JsonConvert.SerializeObject(request), JsonConvert.SerializeObject(response));

                // This exception is caught below, so the caller receives "code:message" as the
                // returned string.
                if(response?.ErrorResponse?.Head != null)
                    throw new Exception(response.ErrorResponse.Head.ErrorCode + ":" + response.ErrorResponse.Head.ErrorMessage);

                if(response?.SuccessResponse?.Body != null) {
                    string error = response.SuccessResponse.Body.FeedDetail.FeedErrors?.ToString();
                    // FeedErrors holds either one Error object or an array of them.
                    if(!string.IsNullOrWhiteSpace(error)) {//更新成功或失败的记录
                        JObject errors = JObject.Parse(error);
                        if(errors["Error"].GetType().Name == "JObject") {
                            // A single error's message is returned through the catch below without
                            // going through GetErrorMsg.
                            throw new Exception(errors["Error"]["Message"].ToString());
                        } else if(errors["Error"].GetType().Name == "JArray") {
                            // Every array message goes through GetErrorMsg, and duplicates are
                            // removed. For example, three errors of which two give the same text
                            // produce two lines.
                            var errorJArray = errors["Error"].Value<JArray>();
                            if(errorJArray != null && errorJArray.Any()) {
                                var errorMsgs = new List<string>();
                                foreach(var item in errorJArray) {
                                    errorMsgs.Add(ApiHelper.GetErrorMsg(item.Value<string>("Message")));
                                }
                                // Lines are joined with CRLF in order of first appearance.
                                return string.Join("\r\n",errorMsgs.Distinct());
                            }
                        }
                    }
                }
                // Reached when the feed lists no errors, when Error is neither an object nor an
                // array, or when the response has no success body.
                return string.Empty;
            }
            catch(Exception ex) {
                // Failures become the return value, so callers cannot tell an error message from a
                // list of feed errors by type alone.
                return ex.Message;
            }
        }
        #endregion
    }
}
