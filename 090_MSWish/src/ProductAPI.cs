/*
 * Wraps the Wish merchant product API: it reads product pages and single products, uploads images,
 * creates and updates products and their variants, and sets per-country shipping. Each call builds
 * a NameValueCollection of form fields that ends with the shop's access_token. Reads go through
 * Helper.DownloadString and writes through Helper.PostWebRequest, and each reply is parsed into a
 * JObject and checked with Helper.CheckIsSuccess or its "code" field. Reading turns "Product" and
 * "Variant" tokens into WishProduct and WishProductVariants through GetProduct and GetVariants,
 * then attaches shipping as a JSON string built by GetProductAllShipping. Writing sends the
 * product, then its variants, then UpdateMultiShipping, which parses that same JSON string back
 * into CountryShipping entries.
 */
using static MS.Wish.WishProductModel;
using Langs = MS.Wish.WishLangs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Resources;

namespace MS.Wish
{
    /// <summary>
    /// Holds no fields, so every call depends only on its arguments and the ShopInfoModel it is
    /// given, and calls for different shops share no state here.
    /// </summary>
    public static class ProductAPI
    {
        /// <summary>
        /// 获取产品信息
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static WishProductModel.WishProduct[] GetListAllProducts(DateTime? StartTime, int pageIndex, int pageSize, ShopInfoModel shop)
        {
            // The token is checked before any request is built, so a shop without a token fails at
            // once with the ClientAccountNotNull message instead of making a network call.
            if (string.IsNullOrWhiteSpace(shop.ShopToken))
            {
                throw new Exception(Langs.ClientAccountNotNull);
            }
            JObject result_jo;
            NameValueCollection postData = new NameValueCollection();
            // Turns the 1-based page number into a zero-based record offset. For example,
            // pageIndex 3 and pageSize 50 give start 100 and limit 50, and pageIndex 1 gives start
            // 0.
            postData.Add("start", ((pageIndex - 1) * pageSize).ToString());
            postData.Add("limit", pageSize.ToString());

            // 开始时间
            if (StartTime != null)
            {
                // The time is converted to UTC before formatting, and the format string carries no
                // offset, so the server receives the UTC wall-clock time with no zone marker.
                // Without "since", the page covers all products.
                postData.Add("since", Convert.ToDateTime(StartTime).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss"));
            }
            postData.Add("access_token", shop.ShopToken);

            // The form fields are passed to Helper.DownloadString together with the list endpoint,
            // and the raw reply text must be valid JSON or JObject.Parse throws to the caller.
            result_jo = JObject.Parse(Helper.DownloadString(Helper.GetAllProducts, postData, shop));

            // A failed check, a missing "data" or an empty "data" all return null rather than an
            // empty array, so callers must test for null.
            if (Helper.CheckIsSuccess(result_jo, shop)&& result_jo.TryGetValue("data", out JToken data_jt) && null != data_jt && data_jt.HasValues)
            {
                JArray productList_ja = JArray.Parse(result_jo["data"].ToString()); //所有商品列表
                WishProductModel.WishProduct[] products = new WishProductModel.WishProduct[productList_ja.Count];
                for (int i = 0; i < productList_ja.Count; i++)
                {
                    products[i] = new WishProductModel.WishProduct();
                    // Each array element wraps its product object under a "Product" key, and
                    // GetProduct maps that inner token.
                    JToken productsToken = productList_ja[i].Value<JToken>("Product");
                    products[i] = GetProduct(productsToken);
                    // Shipping needs one more request for each product, so a page of N products
                    // costs N + 1 calls. The result is the JSON string that UpdateMultiShipping
                    // later reads.
                    products[i].Shippings = ProductAPI.GetProductAllShipping(products[i].ProductID, shop);
                }
                return products;
            }
            return null;
        }

        /// <summary>
        /// 获取单个产品信息
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        public static WishProductModel.WishProduct GetOneProduct(string productID, ShopInfoModel shop)
        {
            if (string.IsNullOrWhiteSpace(shop.ShopToken))
            {
                // Unlike the write methods, this throws to the caller instead of recording an
                // error on a model.
                throw new Exception(Langs.WishRefreshAuthorization);
            }
            NameValueCollection postData = new NameValueCollection();
            postData.Add("id", productID);
            postData.Add("access_token", shop.ShopToken);
            JObject result_jo = JObject.Parse(Helper.DownloadString(Helper.GetOneProduct, postData, shop));
            if (Helper.CheckIsSuccess(result_jo, shop))
            {
                // Here "data" is an object, not an array, and the product sits under its "Product"
                // key.
                JToken datatoken = result_jo["data"].Value<JToken>("Product");
                WishProductModel.WishProduct product = GetProduct(datatoken);
                product.Shippings = ProductAPI.GetProductAllShipping(product.ProductID, shop);
                return product;
            }
            return null;
        }

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="base64String"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static string UploadImage(string base64String, ShopInfoModel shop)
        {
            if (string.IsNullOrWhiteSpace(shop.ShopToken))
            {
                throw new Exception(Langs.WishRefreshAuthorization);
            }
            NameValueCollection postData = new NameValueCollection();
            postData.Add("image", base64String);
            postData.Add("access_token", shop.ShopToken);
            // The image travels as a base64 form field in a POST. On success the hosted URL is
            // read from data.url, and on failure an empty string is returned instead of null.
            JObject result_jo = JObject.Parse(Helper.PostWebRequest(Helper.UploadImage, postData, Encoding.Default, shop));
            if (Helper.CheckIsSuccess(result_jo, shop))
            {
                return result_jo["data"].Value<string>("url");
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads every country's shipping setting for one product, turns each into a
        /// CountryShipping, merges the result into the full list of ShippingCountryCode values and
        /// returns it serialized as JSON. The token is not checked here, so the request goes out
        /// with whatever ShopToken holds.
        /// </summary>
        public static string GetProductAllShipping(string productId, ShopInfoModel shop)
        {
            NameValueCollection postData = new NameValueCollection();
            postData.Add("access_token", shop.ShopToken);
            postData.Add("id", productId);
            JObject result_jo = JObject.Parse(Helper.DownloadString(Helper.GetProductAllShipping, postData, shop));
            if (Helper.CheckIsSuccess(result_jo, shop) && result_jo.TryGetValue("data", out JToken data_jt) && null != data_jt && data_jt.HasValues)
            {
                // The expected reply shape is data.ProductCountryAllShipping.shipping_prices, an
                // array whose items each wrap a "ProductCountryShipping" object.
                JArray countryShipping_arr = data_jt.Value<JObject>("ProductCountryAllShipping").Value<JArray>("shipping_prices");
                CountryShipping[] countryShippings = new CountryShipping[countryShipping_arr.Count];
                // Default entries, one for each country code and all DisabledCountry, into which
                // the parsed entries are merged below.
                var countrys = GetAllCountryShipping();
                for (int i = 0; i < countryShipping_arr.Count<JToken>(); i++)
                {
                    countryShippings[i] = new CountryShipping();
                    JToken countryShippingToken = countryShipping_arr[i].Value<JToken>("ProductCountryShipping");
                    var isProductShipping = countryShippingToken.Value<bool>("use_product_shipping");
                    var isEnabled = countryShippingToken.Value<bool>("enabled");

                    // use_product_shipping takes precedence over enabled. A country with
                    // use_product_shipping true and enabled false becomes ProductShipping, one
                    // with both false becomes DisabledCountry, and one with only enabled true
                    // becomes CustomPrice.
                    if (isProductShipping) countryShippings[i].SelectShippingType = ShippingType.ProductShipping;
                    else if (!isEnabled) countryShippings[i].SelectShippingType = ShippingType.DisabledCountry;
                    else countryShippings[i].SelectShippingType = ShippingType.CustomPrice; ;
                    // Enum.Parse throws when a country_code has no matching ShippingCountryCode
                    // member, and nothing here catches it, so one unknown code fails the whole
                    // call.
                    countryShippings[i].CountryCode = (ShippingCountryCode)Enum.Parse(typeof(ShippingCountryCode), countryShippingToken.Value<string>("country_code"));
                    // A price that does not parse leaves ShippingPrice unset, and
                    // UpdateMultiShipping later sends an unset price as "0".
                    if (Double.TryParse(countryShippingToken.Value<string>("shipping_price"), out double shippingPrice)) { countryShippings[i].ShippingPrice = shippingPrice; }
                }
                // After the merge every country code appears exactly once, in enum order.
                // Countries missing from the reply keep their DisabledCountry default, so saving
                // this list back disables them.
                return JsonConvert.SerializeObject(ProductAPI.ExceptCountryShipping(countrys, countryShippings.ToList()));
            }
            return null;
        }
        /// <summary>
        /// 上传商品至Wish平台
        /// </summary>
        /// <param name="product"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static WishProductModel.WishProduct AddProduct(WishProductModel.WishProduct product, ShopInfoModel shop)
        {
            // The whole body, including the token check, sits inside the try, so every failure
            // ends up in ProductErrorMessage and the caller always gets the product back.
            try
            {
                if (string.IsNullOrWhiteSpace(shop.ShopToken))
                {
                    throw new Exception(Langs.WishRefreshAuthorization);
                }
                #region postdada  
                // The create call carries the product fields together with the first variant's
                // fields (sku, color, size, inventory, price, msrp). The remaining variants are
                // added one by one after the product exists.
                NameValueCollection postData = new NameValueCollection();
                postData.Add("name", product.Name);             //必须
                postData.Add("description", product.Description);//必须
                postData.Add("tags", product.Tags);             //必须
                postData.Add("parent_sku", product.ParentSku);   //不确定
                if (!string.IsNullOrWhiteSpace(product.Brand))
                {
                    postData.Add("brand", product.Brand);           //不确定
                }
                if (!string.IsNullOrWhiteSpace(product.LandingPageUrl))
                {
                    postData.Add("landing_page_url", product.LandingPageUrl);     //不确定
                }
                if (product.ExtraImage != null)
                {
                    // Extra image URIs are joined with '|', the same separator GetProduct splits
                    // on when it reads them back.
                    postData.Add("extra_images", String.Join("|", product.ExtraImage.Select(m => m.ImageUri).ToArray()));//不确定
                }
                if (!string.IsNullOrWhiteSpace(product.UPC))
                {
                    postData.Add("upc", product.UPC);               //不确定
                }

                postData.Add("shipping", product.ShippingCost.ToString()); //多属性
                // Sent as "min-max". For example, 7 and 14 give "7-14", the same form GetVariants
                // splits on '-'.
                postData.Add("shipping_time", product.ShippingMinTime.ToString() + "-" + product.ShippingMaxTime.ToString());  //必须

                // Variants[0] must exist. An empty Variants array throws here, and the catch turns
                // that into ProductErrorMessage.
                postData.Add("sku", product.Variants[0].SKU);
                if (!string.IsNullOrWhiteSpace(product.Variants[0].Color))
                {
                    postData.Add("color", product.Variants[0].Color);
                }

                if (!string.IsNullOrWhiteSpace(product.Variants[0].Size))
                {
                    postData.Add("size", product.Variants[0].Size);
                }
                postData.Add("inventory", product.Variants[0].Inventory.ToString());
                postData.Add("price", product.Variants[0].Price.ToString());
                if (!string.IsNullOrWhiteSpace(product.Variants[0].Msrp.ToString()))
                {
                    postData.Add("msrp", product.Variants[0].Msrp.ToString());
                }
                // When the product has no main image, the first variant's image is sent as the
                // product image instead.
                postData.Add("main_image", string.IsNullOrWhiteSpace(product.MainImage?.ImageUri) ? product.Variants[0].MainImage?.ImageUri : product.MainImage?.ImageUri);

                postData.Add("access_token", shop.ShopToken);

                #endregion
                JObject result_jo = JObject.Parse(Helper.PostWebRequest(Helper.UploadProduct, postData, Encoding.Default, shop));

                // This reply is not passed to Helper.CheckIsSuccess. A reply with no usable "data"
                // returns the product unchanged, and a positive "code" copies the server message
                // into ProductErrorMessage.
                if (result_jo.TryGetValue("data", out JToken data_jt) && null != data_jt && data_jt.HasValues)
                {
                    if (result_jo.Value<int>("code") > 0)
                    {
                        product.ProductErrorMessage = result_jo["message"].ToString();
                        return product;
                    }
                    // The new product id is stored on the model. UpdateMultiShipping below posts
                    // with this id, so it has to be set first.
                    JToken product_jt = data_jt.Value<JToken>("Product");
                    product.ProductID = product_jt.Value<string>("id");
                    product.ProductErrorMessage = "";
                    product.IsEnable = true;

                    // The first variant was created together with the product, so it only needs
                    // its server id, and possibly its own image, rather than a separate
                    // AddVariants call.
                    bool isFirstVariants = true;//第一个变种
                    foreach (var variants in product.Variants)
                    {
                        if (isFirstVariants)
                        {
                            // The id comes from the first element of the reply's "variants" array,
                            // taken from its "Variant" object.
                            JToken firstVariants_jt = JArray.Parse(product_jt["variants"].ToString())[0].Value<JToken>("Variant");
                            variants.VariantsID = firstVariants_jt.Value<string>("id");
                            // The image update runs only when both the product and the variant
                            // have an image. When the product had none, the variant's image was
                            // already sent as main_image above.
                            if (!string.IsNullOrWhiteSpace(product.MainImage?.ImageUri))
                            {
                                if (!String.IsNullOrWhiteSpace(variants.MainImage?.ImageUri))
                                {
                                    UpdateVariantsImage(variants, shop);
                                }
                            }
                            isFirstVariants = false;
                        }
                        else
                        {
                            // Each further variant is created under the product's ParentSku.
                            // Failures are written to that variant's VariantsErrorMessage and do
                            // not stop the loop or touch ProductErrorMessage.
                            ProductAPI.AddVariants(variants, product.ParentSku, shop);
                        }
                    }

                    // Shipping is set last because it needs ProductID. Its return value is
                    // ignored, since it writes any error straight onto the same product.
                    UpdateMultiShipping(product, shop);
                    return product;
                }
                return product;
            }
            catch (Exception ex)
            {
                product.ProductErrorMessage = ex.Message;
                return product;
            }
        }

        /// <summary>
        /// Pushes the product's per-country shipping in a single request. Countries marked
        /// CustomPrice become one field each with their price, and countries marked ProductShipping
        /// or DisabledCountry are sent as comma-separated code lists.
        /// </summary>
        public static WishProductModel.WishProduct UpdateMultiShipping(WishProductModel.WishProduct product, ShopInfoModel shop)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(shop.ShopToken))
                {
                    throw new Exception(Langs.WishRefreshAuthorization);
                }
                // product.Shippings must hold the JSON array produced by GetProductAllShipping, or
                // an equivalent one. A string that does not deserialize throws, and the catch
                // below records the error.
                CountryShipping[] countryShippings = Newtonsoft.Json.JsonConvert.DeserializeObject<CountryShipping[]>(product.Shippings);

                // These Where queries are lazy. Each is evaluated when it is enumerated below, and
                // p_shipping and d_shipping are evaluated twice, once by Any and once by Select.
                var c_shipping = countryShippings.Where(s => s.SelectShippingType == ShippingType.CustomPrice);
                var d_shipping = countryShippings.Where(s => s.SelectShippingType == ShippingType.DisabledCountry);
                var p_shipping = countryShippings.Where(s => s.SelectShippingType == ShippingType.ProductShipping);
                
                NameValueCollection postData = new NameValueCollection();
                foreach (var cs in c_shipping)
                {
                    // Each custom-price country becomes a field named after its enum member.
                    // "0.##" drops trailing zeros and rounds to two places: 5 gives "5", 4.5 gives
                    // "4.5", 3.456 gives "3.46", and a null price gives "0".
                    postData.Add(cs.CountryCode.ToString(), (cs.ShippingPrice ?? 0d).ToString("0.##"));
                }
                if (p_shipping != null && p_shipping.Any())
                {
                    // The enum members are written by name and joined with commas, for example
                    // "US,GB" for two members with those names.
                    postData.Add("use_product_shipping_countries", string.Join(",",p_shipping.Select(s => s.CountryCode)));
                }
                if (d_shipping != null && d_shipping.Any())
                {
                    postData.Add("disabled_countries", string.Join(",", d_shipping.Select(s => s.CountryCode)));
                }

                postData.Add("access_token", shop.ShopToken);
                // Unlike the other posts, this one also passes ProductID to Helper.PostWebRequest.
                JObject result_jo1 = JObject.Parse(Helper.PostWebRequest(Helper.UpdateMultiShipping, postData, Encoding.Default, shop,product.ProductID));
                if (Helper.CheckIsSuccess(result_jo1, shop))
                {
                    product.ProductErrorMessage = "";
                    return product;
                }
                return product;
            }
            catch(Exception ex)
            {
                // An exception whose message contains this phrase is treated as success, so
                // re-saving unchanged shipping leaves no error on the product. Any other message
                // is recorded.
                if(!ex.Message.Contains("Did not make any changes to shipping prices"))
                {
                    product.ProductErrorMessage = ex.Message;
                }
                return product;
            }
}

        /// <summary>
        /// 添加变式至Wish平台
        /// </summary>
        /// <param name="variants"></param>
        /// <param name="parentSku"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static WishProductVariants AddVariants(WishProductVariants variants, string parentSku, ShopInfoModel shop)
        {
            // Creates one extra variant under an existing parent SKU and records the new server id
            // on the variant. All failures, including a missing token, end up in
            // VariantsErrorMessage.
            try
            {
                if (string.IsNullOrWhiteSpace(shop.ShopToken))
                {
                    throw new Exception(Langs.WishRefreshAuthorization);
                }
                #region postdada
                NameValueCollection postData = new NameValueCollection();

                postData.Add("parent_sku", parentSku);
                postData.Add("sku", variants.SKU);
                // Color and size are always added, even when null or empty, unlike the first
                // variant in AddProduct, where blank values are left out.
                postData.Add("color", variants.Color);
                postData.Add("size", variants.Size);
                postData.Add("inventory", variants.Inventory.ToString());
                postData.Add("price", variants.Price.ToString());
                postData.Add("msrp", variants.Msrp.ToString());
                if (variants?.MainImage != null)
                {
                    postData.Add("main_image", variants.MainImage.ImageUri);
                }
                postData.Add("access_token", shop.ShopToken);
                #endregion
                JObject result_jo = JObject.Parse(Helper.PostWebRequest(Helper.UploadVariants, postData, Encoding.Default, shop));

                // The reply is read the same way as in AddProduct: no usable "data" leaves the
                // variant untouched, a positive "code" stores the server message, and otherwise
                // the id comes from data.Variant.id.
                if (result_jo.TryGetValue("data", out JToken data_jt) && null != data_jt && data_jt.HasValues)
                {
                    if (result_jo.Value<int>("code") > 0)
                    {
                        variants.VariantsErrorMessage = result_jo["message"].ToString();
                        return variants;
                    }
                    JToken variants_jt = data_jt.Value<JToken>("Variant");
                    variants.VariantsID = variants_jt.Value<string>("id");
                    variants.VariantsErrorMessage = string.Empty;
                    // A newly created variant is marked enabled locally to match its state on the
                    // platform.
                    variants.Enabled = true; //平台开启
                    return variants;
                }
                return variants;
            }
            catch (Exception ex)
            {
                variants.VariantsErrorMessage = ex.Message;
                return variants;
            }
        }

        /// <summary>
        /// 更新变式图片
        /// </summary>
        /// <param name="variants"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static WishProductVariants UpdateVariantsImage(WishProductVariants variants, ShopInfoModel shop)
        {
            // Sends only the SKU and, when present, the main image URI to the variant update
            // endpoint, so the variant's other fields are not included in this request.
            try
            {
                if (string.IsNullOrWhiteSpace(shop.ShopToken))
                {
                    throw new Exception(Langs.WishRefreshAuthorization);
                }
                NameValueCollection postData = new NameValueCollection();
                postData.Add("sku", variants.SKU);
                if (!string.IsNullOrWhiteSpace(variants.MainImage?.ImageUri))
                {
                    postData.Add("main_image", variants.MainImage.ImageUri);
                }
                postData.Add("access_token", shop.ShopToken);
                JObject result_jo = JObject.Parse(Helper.PostWebRequest(Helper.UpdateVariant, postData, Encoding.Default, shop));
                if (Helper.CheckIsSuccess(result_jo, shop))
                {
                    // The pending-change flags are cleared only after the server confirms success.
                    // On a failed check the flags and the message stay as they were.
                    variants.IsUpdateImage = false;
                    variants.IsUpdateVariants = false;
                    variants.VariantsErrorMessage = string.Empty;
                    return variants;
                }
                return variants;
            }
            catch(Exception ex)
            {
                variants.VariantsErrorMessage = ex.Message;
                return variants;
            }
        }
        /// <summary>
        /// 更新产品信息
        /// </summary>
        /// <param name="product"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static WishProductModel.WishProduct UpdateProduct(WishProductModel.WishProduct product, ShopInfoModel shop)
        {
            // Sends the product-level fields, then walks the variants, adding any that have no
            // server id yet and updating the rest, and finally pushes shipping. Any exception
            // stops at that point and is written into ProductErrorMessage.
            try
            {
                if (string.IsNullOrWhiteSpace(shop.ShopToken))
                {
                    throw new Exception(Langs.WishRefreshAuthorization);
                }
                #region postdada
                NameValueCollection postData = new NameValueCollection();
                postData.Add("id", product.ProductID);
                postData.Add("name", product.Name);
                postData.Add("description", product.Description);
                postData.Add("tags", product.Tags);
                postData.Add("parent_sku", product.ParentSku);
                // main_image is always added here, as null when the product has no image, whereas
                // AddProduct falls back to the first variant's image.
                postData.Add("main_image", product.MainImage?.ImageUri);
                if (!string.IsNullOrWhiteSpace(product.Brand))
                {
                    postData.Add("brand", product.Brand);
                }
                if (!string.IsNullOrWhiteSpace(product.LandingPageUrl))
                {
                    postData.Add("landing_page_url", product.LandingPageUrl);
                }
                if (product.ExtraImage != null)
                {
                    postData.Add("extra_images", String.Join("|", product.ExtraImage.Select(m => m.ImageUri).ToArray()));
                }
                if (!string.IsNullOrWhiteSpace(product.UPC))
                {
                    postData.Add("upc", product.UPC);
                }
                postData.Add("shipping", product.ShippingCost.ToString());
                postData.Add("shipping_time", product.ShippingMinTime.ToString() + "-" + product.ShippingMaxTime.ToString());
                postData.Add("access_token", shop.ShopToken);
                #endregion
                JObject result_jo = JObject.Parse(Helper.PostWebRequest(Helper.UpdateProduct, postData, Encoding.Default, shop));

                // Variants and shipping are processed only after the product update succeeds.
                // After a failed check the product comes back without a new error message.
                if (Helper.CheckIsSuccess(result_jo, shop))
                {
                    product.ProductErrorMessage = string.Empty;
                    foreach (var variants in product.Variants)
                    {
                        // An empty VariantsID means the variant was never created on the server,
                        // so it is added instead of updated.
                        if (string.IsNullOrWhiteSpace(variants.VariantsID))
                        {
                            ProductAPI.AddVariants(variants, product.ParentSku, shop);
                        }
                        else
                        {
                            // UpdateVariants has no try/catch, so an exception it raises leaves
                            // this loop, skips UpdateMultiShipping, and lands in this method's
                            // catch as ProductErrorMessage.
                            ProductAPI.UpdateVariants(variants, shop);
                        }
                    }
                    UpdateMultiShipping(product, shop);
                    return product;
                }
                return product;
            }
            catch (Exception ex)
            {
                product.ProductErrorMessage = ex.Message;
                return product;
            }
        }

        /// <summary>
        /// 更新变式
        /// </summary>
        /// <param name="variants"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public static WishProductVariants UpdateVariants(WishProductVariants variants, ShopInfoModel shop)
        {
            // Sends the variant's full editable state. This method does not catch exceptions, so a
            // missing token or a bad reply throws to the caller.
            if (string.IsNullOrWhiteSpace(shop.ShopToken))
            {
                throw new Exception(Langs.WishRefreshAuthorization);
            }
            NameValueCollection postData = new NameValueCollection();
            postData.Add("sku", variants.SKU);
            postData.Add("inventory", variants.Inventory.ToString());
            postData.Add("price", variants.Price.ToString());
            postData.Add("shipping", variants.ShippingCost.ToString());
            // bool.ToString sends "True" or "False".
            postData.Add("enabled", variants.Enabled.ToString());
            postData.Add("size", variants.Size);
            postData.Add("color", variants.Color);
            postData.Add("msrp", variants.Msrp.ToString());
            // Formatted as "min-max". For example, 3 and 8 give "3-8".
            postData.Add("shipping_time", variants.ShippingMinTime.ToString() + "-" + variants.ShippingMaxTime.ToString());
            if (variants?.MainImage != null)
            {
                postData.Add("main_image", variants.MainImage?.ImageUri);
            }

            postData.Add("access_token", shop.ShopToken);

            JObject result_jo = JObject.Parse(Helper.PostWebRequest(Helper.UpdateVariant, postData, Encoding.Default, shop));
            if (Helper.CheckIsSuccess(result_jo, shop))
            {
                // Only the error text is reset on success. The IsUpdateImage and IsUpdateVariants
                // flags are left as they are, unlike in UpdateVariantsImage.
                variants.VariantsErrorMessage = string.Empty;
                return variants;
            }

            return variants;
        }
        /// <summary>
        /// Builds one CountryShipping for each ShippingCountryCode value, in the order
        /// Enum.GetValues returns them, and marks every entry DisabledCountry as the default.
        /// </summary>
        private static List<CountryShipping> GetAllCountryShipping()
        {
            List<CountryShipping> countrys = new List<CountryShipping>();
            foreach (var code in Enum.GetValues(typeof(ShippingCountryCode)))
            {
                countrys.Add(new CountryShipping() { CountryCode = (ShippingCountryCode)code, SelectShippingType = ShippingType.DisabledCountry });
            }
            return countrys;
        }
        /// <summary>
        /// Keeps the order and length of allCountries. For each code it takes the first matching
        /// entry from shippings, or otherwise the allCountries default. A null shippings leaves
        /// every allCountries entry in place.
        /// </summary>
        private static List<CountryShipping> ExceptCountryShipping(List<CountryShipping> allCountries,List<CountryShipping> shippings)
        {
            List<CountryShipping> ret = new List<CountryShipping>();
            // For example, allCountries [A, B, C] and shippings [B with CustomPrice 5] give [A
            // disabled, B CustomPrice 5, C disabled]. Entries in shippings whose code is not in
            // allCountries are dropped.
            allCountries.ForEach(c => ret.Add(shippings?.FirstOrDefault(d=> d.CountryCode == c.CountryCode) ?? c));
            return ret;
        }
        /// <summary>
        /// Blank URIs are skipped, so the array that splitting an empty string produces ([""])
        /// yields an empty image array rather than one empty image. Every image created here is
        /// marked IsWatermark false.
        /// </summary>
        private static WishProductImage[] Create(IList<string> imageUris)
        {
            List<WishProductImage> productImage = new List<WishProductImage>();
            foreach (var imageUri in imageUris)
            {
                if (!string.IsNullOrWhiteSpace(imageUri))
                {
                    productImage.Add(new WishProductImage() { ImageUri = imageUri, IsWatermark = false });
                }
            }
            return productImage.ToArray();
        }
        /// <summary>
        /// Returns null for a blank URI, which callers use as "no image".
        /// </summary>
        private static WishProductImage Create(string imageUri)
        {
            if (string.IsNullOrWhiteSpace(imageUri))
            {
                return null;
            }
            return new WishProductImage() { ImageUri = imageUri, IsWatermark = false };
        }
        /// <summary>
        /// Maps one "Product" token to a WishProduct. Text fields pass through Helper.DecodeData,
        /// the main image URL is built from the product id, the variants are read through
        /// GetVariants, and images used as variant main images are removed from the extra images.
        /// </summary>
        private static WishProductModel.WishProduct GetProduct(JToken productToken)
        {
            WishProductModel.WishProduct product = new WishProductModel.WishProduct();
            product.ParentSku = Helper.DecodeData(productToken.Value<string>("parent_sku"));
            product.Brand = Helper.DecodeData(productToken.Value<string>("brand"));
            product.Description = Helper.DecodeData(productToken.Value<string>("description"));
            //抓取反序列化数据中，只有extra_images有数据
            product.ExtraImage = Create(Helper.DecodeData(string.IsNullOrWhiteSpace(productToken.Value<string>("extra_images")) ? "" : productToken.Value<string>("extra_images")).Split('|'));
            product.LandingPageUrl = productToken.Value<string>("landing_page_url");
            product.Name = Helper.DecodeData(productToken.Value<string>("name"));
            product.NumSaves = productToken.Value<int>("number_saves");
            product.NumSold = productToken.Value<int>("number_sold");
            // Enum.Parse throws when review_status has no matching ReviewStatusEnum member, and
            // the exception leaves GetProduct and its caller.
            product.ReviewStatus = (ReviewStatusEnum)Enum.Parse(typeof(ReviewStatusEnum), productToken.Value<string>("review_status"));

            ////产品标签
            JArray tagsArray = productToken.Value<JArray>("tags");
            IList<string> tagsList = new List<string>();
            for (int t = 0; t < tagsArray.Count; t++)
            {
                // Each tag item wraps a "Tag" object, and only its name is kept. The names are
                // joined with commas into the single string that AddProduct and UpdateProduct send
                // as "tags".
                JToken tokenTag = tagsArray[t].Value<JToken>("Tag");
                tagsList.Add(tokenTag.Value<string>("name"));
            }
            product.Tags = Helper.DecodeData(string.Join(",", tagsList));
            product.UPC = Helper.DecodeData(productToken.Value<string>("upc"));
            product.ProductID = productToken.Value<string>("id");
            
            
            //自定义购得大图
            product.MainImage = Create("https://contestimg.wish.com/api/webimage/" + product.ProductID + "-original.jpg");

            JArray variantsArray = productToken.Value<JArray>("variants");
            WishProductVariants[] variants = new WishProductVariants[variantsArray.Count];

            // A working copy of the extra images. Removals from it do not affect the array until
            // it is assigned back below.
            var myextraimages = product?.ExtraImage.ToList();

            for (int i = 0; i < variants.Count(); i++)
            {
                variants[i] = new WishProductVariants();
                ProductAPI.GetVariants(variantsArray[i].Value<JToken>("Variant"), variants[i]);
                if (variants[i]?.MainImage != null)
                {
                    //遍历出所有变式里的除多属性主图的其他图片
                    myextraimages.Remove(myextraimages.FirstOrDefault(m => m.ImageUri == variants[i]?.MainImage.ImageUri));
                }
            }
            //变式无图片时，所有图片设为extraimages
            product.ExtraImage = myextraimages.ToArray();

            product.Variants = variants.ToArray();
            // A blank parent SKU falls back to the first variant's SKU, which requires the product
            // to have at least one variant.
            if (string.IsNullOrWhiteSpace(product.ParentSku))
                product.ParentSku = product.Variants[0].SKU;

            //任意启用则启用
            if (product.Variants.Select(v => v.Enabled).Contains(true))
                product.IsEnable = true;
            else product.IsEnable = false;
            return product;
        }
        /// <summary>
        /// Turns each category name from GetDataCollect into a ProductAttribute. Measurement-style
        /// names get a validation regex and help text and are marked custom, Numbers, Shoes and
        /// unknown names carry their listed values, and Color flags which values are common.
        /// </summary>
        public static ProductAttribute[] SetDataAttribute()
        {
            Dictionary<string, string[]> dic = GetDataCollect();//检测分类是否存在
            List<ProductAttribute> pAttrs = new List<ProductAttribute>();
            foreach (KeyValuePair<string, string[]> kv in dic)
            {
                ProductAttribute pAttr = null;
                List<ProductAttrValue> pAttrVs = new List<ProductAttrValue>();
                switch (kv.Key)
                {
                    case "Numerical":
                        pAttr = new ProductAttribute();
                        pAttr.AttrName = kv.Key;
                        // Accepts an integer or a decimal with digits on both sides of the point.
                        // For example, "10" and "10.5" match, but ".5" and "10." do not.
                        pAttr.RegularValidation = @"^(\d+\.\d+|\d+)$"; ;
                        pAttr.HelpDescribe = "1, 2, 3, 4,... etc\r\n10.5, 11.0, 11.5, 12.0,... etc\r\n0.1, 0.2, 0.3, 0.4,... etc\r\n1.3431, 2.54672, 3.4233, 4.412,... etc\r\nAny valid number";
                        pAttr.IsCustom = true;
                        break;
                    case "Area Size":
                        pAttr = new ProductAttribute();
                        pAttr.AttrName = kv.Key;
                        // Needs at least two number groups, each with an optional unit and an
                        // optional separator (*, x or by). For example, "10cm by 10cm" matches,
                        // but a single "10cm" does not.
                        pAttr.RegularValidation = @"^(\s?(\d+\.\d+|\d+)\s*(""|m|cm|inches|in|feet|ft)?\s?(\*|x|by)?){2,}$";
                        pAttr.HelpDescribe = "1.4m x 1.4m, 10.5\" * 10.5\", 10cm by 10cm by 10cm";
                        pAttr.IsCustom = true;
                        break;
                    case "Volume Size":
                        pAttr = new ProductAttribute();
                        pAttr.AttrName = kv.Key;
                        pAttr.RegularValidation = @"^(\d+.\d+|\d+)\s*(ml|l|pt|gallons|quarts|cups|pints|fl\.\s?oz\.?)\s?$";
                        pAttr.HelpDescribe = "100mL, 200L, 40 fl. oz., 10.5pt";
                        pAttr.IsCustom = true;
                        break;
                    case "Length Size":
                        pAttr = new ProductAttribute();
                        pAttr.AttrName = kv.Key;
                        // Accepts one number followed by a single unit, or by a feet-and-inches
                        // form such as 6' 5" or 6ft 5in.
                        pAttr.RegularValidation = @"^(\d+\.\d+|\d+)\s*('|""|('\s*(\d+\.\d+|\d+)"")|m|cm|mm|inches|ft|feet|((ft|feet)\s*(\d+\.\d+|\d+)in)|('\s*(\d+\.\d+|\d+)in)|((ft|feet)\s*(\d+\.\d+|\d+)""))$";
                        pAttr.HelpDescribe = "6' 5\", 10m, 5\", 11.5cm, 6ft 5in";
                        pAttr.IsCustom = true;
                        break;
                    case "Weight":
                        pAttr = new ProductAttribute();
                        pAttr.AttrName = kv.Key;
                        // One number followed directly or after spaces by one of the listed weight
                        // units, with nothing after the unit.
                        pAttr.RegularValidation = @"^(\d+\.\d+|\d+)\s*(oz|lb|g|kg|pounds|ounces)$";
                        pAttr.HelpDescribe = "100kg, 11.5lb, 3.14g";
                        pAttr.IsCustom = true;
                        break;
                    case "Voltage":
                        pAttr = new ProductAttribute();
                        pAttr.AttrName = kv.Key;
                        pAttr.RegularValidation = @"^(\d+\.\d+|\d+)\s*v$";
                        pAttr.HelpDescribe = "100V, 50v";
                        pAttr.IsCustom = true;
                        break;
                    // Numbers and Shoes share the same handling: digits-only validation, with
                    // every listed value added as a common value.
                    case "Numbers":
                    case "Shoes":
                        pAttr = new ProductAttribute();
                        pAttr.AttrName = kv.Key;
                        pAttr.RegularValidation = @"^(\d+\.\d+|\d+)$";
                        //创建该属性的属性值
                        foreach (string value in kv.Value)
                        {
                            ProductAttrValue pAttrValue = new ProductAttrValue(pAttr);
                            pAttrValue.Value = value;
                            pAttrValue.IsCommon = true;
                            pAttrVs.Add(pAttrValue);
                        }
                        pAttr.AttrValue = pAttrVs.ToArray();
                        pAttr.IsCustom = true;

                        break;
                    case "Color":
                        pAttr = new ProductAttribute();
                        pAttr.AttrName = kv.Key;
                        pAttr.IsCustom = true;
                        foreach (string value in kv.Value)
                        {
                            // Values that exactly match an entry in this list, including its case,
                            // are flagged IsCommon. Any other value, such as "white" in lower
                            // case, is still added but not flagged.
                            string[] commonColors = new string[]{
                                "Acid green", "White", "Black", "Red", "Blue", "Green", "Grey",
                                "Brown", "Tan", "Beige", "Pink", "Orange", "Yellow", "Ivory",
                                "Navy Blue", "Purple", "Gold", "Multicolor"
                            };
                            ProductAttrValue pAttrValue = new ProductAttrValue(pAttr);
                            if (!string.IsNullOrWhiteSpace(commonColors.FirstOrDefault(c => c == value))) //检测是否属于Wish常用颜色
                            {
                                pAttrValue.Value = value;
                                pAttrValue.IsCommon = true;
                                pAttrVs.Add(pAttrValue);
                            }
                            else
                            {
                                pAttrValue.Value = value;
                                pAttrVs.Add(pAttrValue);
                                continue;
                            }


                        }
                        pAttr.AttrValue = pAttrVs.ToArray();
                        break;

                    // Custom Size carries no preset values, so only free entry is possible.
                    case "Custom Size":
                        pAttr = new ProductAttribute();
                        pAttr.AttrName = kv.Key;
                        pAttr.IsCustom = true;
                        break;
                    default:
                        pAttr = new ProductAttribute();
                        // Unknown category names are HTML-decoded for display, every listed value
                        // is marked common, and IsCustom is left at its default.
                        pAttr.AttrName = HttpUtility.HtmlDecode(kv.Key);
                        foreach (string value in kv.Value)
                        {
                            //创建该属性的属性值
                            ProductAttrValue pAttrValue = new ProductAttrValue(pAttr);
                            pAttrValue.Value = value;
                            pAttrValue.IsCommon = true;
                            pAttrVs.Add(pAttrValue);
                        }
                        pAttr.AttrValue = pAttrVs.ToArray();
                        break;
                }


                // Every branch of the switch assigns pAttr, so each key in the dictionary yields
                // one attribute.
                if (pAttr != null) pAttrs.Add(pAttr); //创建该属性

            }

            return pAttrs.ToArray(); //返回分类属性
        }
        /// <summary>
        /// Has the shape of a RemoteCertificateValidationCallback and returns true only when the
        /// SSL policy check reported no errors.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) //仅接受有效证书
        {
            return errors == SslPolicyErrors.None;
        }
        /// <summary>
        /// 获取分类
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, string[]> GetDataCollect()
        {
            return new Dictionary<string, string[]>();
        }
        /// <summary>
        /// 获取变式
        /// </summary>
        /// <param name="variants">变式的json字符串</param>
        /// <returns></returns>
        private static WishProductVariants GetVariants(JToken variants, WishProductVariants variant)
        {
            // Fills the given variant object from a "Variant" token and returns that same object.
            // Any parsing exception is rethrown unchanged.
            try
            {
                variant.VariantsID = variants.Value<string>("id");
                variant.Color = Helper.DecodeData(variants.Value<string>("color"));
                variant.Enabled = variants.Value<bool>("enabled");
                variant.SKU = Helper.DecodeData(variants.Value<string>("sku"));
                long tmpinventory = variants.Value<long>("inventory");
                // Inventory is capped at 10000. For example, 25000 is stored as 10000 and 300
                // stays 300.
                variant.Inventory = tmpinventory > 10000 ? 10000 : (int)tmpinventory;
                // A blank main_image becomes null, and Create then leaves MainImage null instead
                // of holding an empty image.
                variant.MainImage = Create(Helper.DecodeData(string.IsNullOrWhiteSpace(variants.Value<string>("main_image")) ? null : variants.Value<string>("main_image")));
                variant.Msrp = variants.Value<double>("msrp");
                variant.Price = variants.Value<double>("price");
                var cost = variants.Value<string>("shipping");
                // A shipping value that does not parse leaves ShippingCost as it was.
                double shipping = 0.0d; if (double.TryParse(cost, out shipping)) { variant.ShippingCost = shipping; }
                variant.Size = Helper.DecodeData(variants.Value<string>("size"));
                // Expects "min-max". For example, "5-10" gives min 5 and max 10. A value without
                // '-' produces a one-element array, and reading index 1 then throws.
                var shippingTimeArray = variants.Value<string>("shipping_time").Split('-');
                if (shippingTimeArray != null)
                {
                    variant.ShippingMinTime = Convert.ToInt32(shippingTimeArray[0]);
                    variant.ShippingMaxTime = Convert.ToInt32(shippingTimeArray[1]);
                }
                return variant;
            }
            catch
            {
                throw;
            }
        }
    }
}
