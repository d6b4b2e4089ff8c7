/*
 * Wraps a seller's product, category, image and video endpoints of a remote REST API, with one
 * public method per call. Most methods follow the same path: they take the inherited public
 * parameters, add access_token, app_key and the call's own fields, compute sign over everything
 * added so far, then send a GET, POST or multipart POST and deserialize the JSON reply into a
 * response model. Write operations first turn their models into an XML or JSON payload through the
 * private builders. Image upload can re-encode a file to JPEG before sending. The block video
 * calls go through the SDK client instead of the shared connection.
 */
using System;
using System.Collections.Generic;
using Lazop.Api;
using Lazop.Api.Util;
using Ms.Lazada.Model.ProductModel;
using Ms.Lazada.Model.Response;
using System.Text;
using Ms.Lazada.Sdk.Model;
using Ms.Lazada.Sdk.Model.Response;
using Newtonsoft.Json.Linq;
using System.Drawing.Imaging;
using System.Drawing;
using Newtonsoft.Json;
using System.Linq;
using System.Web;

namespace Ms.Lazada.API.Product
{
    /// <summary>
    /// 商品信息管理接口
    /// </summary>
    public class LazadaTools : LazadaToolBase
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="accessToken">动态密钥</param>
        /// <param name="countryCode">国家Code</param>
        /// <param name="isIm">馬來是否IM俱樂部，預設不是True</param>
        public LazadaTools(string accessToken, CountryEnum countryCode, bool isIm = false) : base(accessToken, countryCode, isIm)
        {

        }

        /// <summary>
        /// 获取特定 SKU/Item 的商品详情
        /// </summary>
        /// <param name="itemId">线上商品Id</param>
        /// <param name="sellerSku">卖家SKU</param>
        /// <returns></returns>
        public GetProductItemResponse GetProductItem(long itemId, string sellerSku)
        {
            // The endpoint path is used twice: appended to the inherited base URL for the request,
            // and passed to the signing helper. Both uses must see the same string.
            const string url = "/product/item/get";
            // Every request starts from the common public parameters. The signing step reads
            // sign_method back from them to choose the signing method.
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            // Both identifiers are optional. item_id is sent only when positive and seller_sku
            // only when not blank, so passing 0 with a SKU looks the product up by SKU alone. Both
            // can be sent together, and with neither only the common fields go out.
            if (itemId > 0) dic.Add("item_id", itemId);
            if (!string.IsNullOrWhiteSpace(sellerSku))
            {
                dic.Add("seller_sku", sellerSku);
            }
            // The signature covers the dictionary as it stands at this point, so it must be the
            // last parameter added. Any field added after this line would travel outside the
            // signature.
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            // The signed parameters go out as a GET to the base URL plus the path, and the raw
            // response text is mapped straight onto the response model.
            var result = connection.Get(_apiUrl + url, dic);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GetProductItemResponse>(result);
        }

        /// <summary>
        /// 根据条件搜索商品列表
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public ProductInfoResponse GetProductInfos(Model.ProductModel.ProductInfo info)
        {
            const string url = "/products/get";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            // The filter model is flattened into key/value pairs. Only non-null values are copied,
            // so filter fields left unset are left out of the query rather than sent empty.
            var infodic = connection.ToIDictionary(info);
            foreach (var kv in infodic)
            {
                if (kv.Value != null)
                    dic.Add(kv.Key, kv.Value);
            }
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Get(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<ProductInfoResponse>(result);
        }

        /// <summary> 
        /// 查询所有品牌列表
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public GetBrandsResponse GetBrands(long offset, long limit)
        {
            const string url = "/brands/get";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            // offset and limit are sent as decimal strings; for example, offset 20 and limit 10
            // become "20" and "10".
            dic.Add("offset", offset.ToString());
            dic.Add("limit", limit.ToString());
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Get(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<GetBrandsResponse>(result);
        }

        /// <summary>
        /// 根据页码获取品牌列表
        /// </summary>
        /// <param name="startRow"></param>
        /// <param name="pageSize"></param>
        /// <param name="languageCode"></param>
        /// <returns></returns>
        public GetBrandByPagesResponse GetBrandByPages(int startRow, int pageSize, string languageCode)//页码 页面大小 语言代码
        {
            const string url = "/category/brands/query";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            // This endpoint uses camel-case parameter names, unlike the snake-case names used
            // elsewhere. languageCode is added even when it is null or blank.
            dic.Add("startRow", startRow.ToString());
            dic.Add("pageSize", pageSize.ToString());
            dic.Add("languageCode", languageCode);
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Get(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<GetBrandByPagesResponse>(result);
        }

        /// <summary>
        /// 根据类目isd查属性
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public GetCategoryAttributesResponse GetCategoryAttributes(long categoryId)
        {
            const string url = "/category/attributes/get";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            // The category id is added as a long rather than a string, and the connection and
            // signer are left to format it.
            dic.Add("primary_category_id", categoryId);
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Get(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<GetCategoryAttributesResponse>(result);
        }

        /// <summary>
        /// 获取lazada所有的类目树
        /// </summary>
        /// <returns></returns>
        public GetCategoryTreeResponse GetCategoryTree()
        {
            // The tree query takes no filters beyond the common fields, token and app key.
            const string url = "/category/tree/get";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Get(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<GetCategoryTreeResponse>(result);
        }

        /// <summary>
        /// 获取特定类目下的联动属性候选值
        /// </summary>
        /// <returns></returns>
        public GetNextCascadePropResponse GetNextCascadeProp(long categoryId, long cascadeId, string path)
        {
            const string url = "/category/cascade/getNextCascadeProp";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            // The cascadeId and path of the previous level, passed in by the caller, are sent
            // together with the category, so each call asks for the candidates one level further
            // down.
            dic.Add("categoryId", categoryId);
            dic.Add("cascadeId", cascadeId); //上一级cascadeInfo的cascadeId
            dic.Add("path", path);           //页面选中的 file-path
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Get(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<GetNextCascadePropResponse>(result);
        }

        /// <summary>
        /// 上传图片到lazada图片库
        /// </summary>
        /// <param name="imageUrl">本地图片路径</param>
        /// <returns></returns>
        public UploadImageResponse UploadImage(string imageUrl)
        {
            const string url = "/image/upload";//图片上传URI
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("app_key", _appkey);
            dic.Add("access_token", AccessToken);
            // partner_id is a fixed identifier string sent by both image upload variants. It is
            // added before signing, so it is part of the signed set.
            dic.Add("partner_id", "lazop-sdk-net-20180508");
            // The signature is computed before the image field is added, so the binary image is
            // left out of the signature input while the multipart body still carries it.
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            dic.Add("image", connection.GetImageBys(imageUrl));
            // A multipart form POST is used because the image travels as binary form data rather
            // than in a query string.
            var resultImage = connection.MultipartFormDataPost(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<UploadImageResponse>(resultImage);
        }


        /// <summary>
        /// 上传图片到lazada图片库 by Byte数组
        /// </summary>
        /// <param name="mby">图片字节数组</param>
        /// <returns></returns>
        public UploadImageResponse UploadImageByte(byte[] mby)
        {
            // Same request as the path-based upload, except that the caller supplies the encoded
            // bytes directly. They are sent unchanged, which is why the converting overload
            // funnels its output into this method.
            const string url = "/image/upload";//图片上传URI
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("app_key", _appkey);
            dic.Add("access_token", AccessToken);
            dic.Add("partner_id", "lazop-sdk-net-20180508");
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            dic.Add("image", mby);
            var resultImage = connection.MultipartFormDataPost(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<UploadImageResponse>(resultImage);
        }



        /// <summary>
        /// 上传图片到lazada图片库
        /// </summary>
        /// <param name="imageUrl">本地图片路径</param>
        /// <param name="convertAvailable">转换真实的图片类型</param>
        /// <returns></returns>
        public UploadImageResponse UploadImage(string imageUrl, bool convertAvailable)
        {
            // With conversion off, this simply delegates to the path-based upload. Every other
            // path ends in UploadImageByte, with either the original bytes or re-encoded ones.
            if (!convertAvailable) return UploadImage(imageUrl);//不需要转换图片
            var bytes = connection.GetImageBys(imageUrl);
            // Inputs of zero or one byte have no two-byte header to inspect, so they skip
            // conversion and are uploaded exactly as read.
            if (bytes.Length > 1)
            {
                // Each of the first two bytes becomes two upper-case hex digits and the two are
                // concatenated; for example, bytes 0x89 and 0x50 give "8950". That is why the
                // literals compared below are upper-case.
                var sb = bytes[0].ToString("X2") + bytes[1].ToString("X2");
                //FFD8//jpg file	显示格式为 ÿØ
                //8950//png file   显示格式为 .PNG
                //5249 //ico file    显示格式为RI
                if (sb == "FFD8" || sb == "8950")//支持的格式直接传递
                {
                    // Recognised headers skip decoding entirely, so the original bytes are
                    // uploaded as they are, with no re-encoding.
                    return UploadImageByte(bytes);
                }

                if (sb == "5249") //ico 格式
                {
                    // The bytes are written to a temporary folder under the application base
                    // directory, which is created on first use, and decoded from there.
                    var savep = AppDomain.CurrentDomain.BaseDirectory + "/timg/";
                    if (!System.IO.Directory.Exists(savep))
                    {
                        System.IO.Directory.CreateDirectory(savep);
                    }
                    // Guid format N yields 32 hex digits with no hyphens, so each call gets its
                    // own extension-less file name inside the shared folder.
                    var ntmppath = savep + Guid.NewGuid().ToString("N");
                    try
                    {
                        System.IO.File.WriteAllBytes(ntmppath, bytes);
                        // The image is decoded from the file just written and copied into a
                        // bitmap, which is then re-encoded as JPEG.
                        Bitmap img;
                        // Image.FromFile keeps the file open until the image is disposed. The copy
                        // into a new Bitmap therefore happens inside the using block, so the
                        // source is released before the finally block deletes the file.
                        using (var src = Image.FromFile(ntmppath))
                        {
                            img = new Bitmap(src);
                        }
                        using (var ms = new System.IO.MemoryStream())
                        {
                            // The JPEG output replaces bytes, so the upload after the branch sends
                            // the converted data instead of the original.
                            img.Save(ms, ImageFormat.Jpeg);
                            bytes = ms.ToArray();
                        }
                    }
                    finally
                    {
                        // The temporary file is removed whether decoding succeeds or throws. A
                        // decoding failure still propagates to the caller, and nothing is
                        // uploaded.
                        System.IO.File.Delete(ntmppath);
                    }
                }
                else
                {
                    // Any other header is handed to GDI+ to decode from memory. If the data is not
                    // an image it can read, Image.FromStream throws an ArgumentException and no
                    // upload happens.
                    using (var ms = new System.IO.MemoryStream())
                    {
                        ms.Write(bytes, 0, bytes.Length);
                        // The decoded image is copied into a new Bitmap while the memory stream is
                        // still open, because an image read from a stream depends on that stream
                        // for its lifetime.
                        var bitmap = new Bitmap(Image.FromStream(ms));
                        using (var output = new System.IO.MemoryStream())
                        {
                            bitmap.Save(output, ImageFormat.Jpeg);
                            bytes = output.ToArray();
                        }
                    }
                }
            }
            // Reached for inputs shorter than two bytes and after either re-encoding branch.
            // Recognised headers have already returned above.
            return UploadImageByte(bytes);
        }

        /// <summary>
        /// 更新商品价格库存
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public UpdatePriceQuantityResponse UpdatePriceQuantity(List<UpdatePriceQuantity> data)
        {
            // Sends new stock and prices for several SKUs in one XML payload under
            // Request/Product/Skus. Each value is inserted exactly as its ToString output.
            const string url = "/product/price_quantity/update";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            var requestBuilder = new StringBuilder();
            requestBuilder.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            requestBuilder.AppendLine("<Request><Product><Skus>");
            // A null or empty list still produces a request, with an empty Skus element.
            if (data != null && data.Any())
            {
                foreach (var product in data)
                {
                    // Trace: SellerSku "A1", Quantity 5, Price 9.9 and no SalePrice give <Sku> and
                    // a line break, then
                    // <SellerSku>A1</SellerSku><Quantity>5</Quantity><Price>9.9</Price> on one
                    // line, then </Sku>. AppendFormat adds no line break of its own.
                    requestBuilder.AppendLine("<Sku>");
                    if (!string.IsNullOrWhiteSpace(product.SellerSku))
                    {
                        requestBuilder.AppendFormat("<SellerSku>{0}</SellerSku>", product.SellerSku);
                    }
                    requestBuilder.AppendFormat("<Quantity>{0}</Quantity>", product.Quantity);
                    // Numbers are formatted with the current thread culture, so the decimal
                    // separator in Price follows that culture.
                    requestBuilder.AppendFormat("<Price>{0}</Price>", product.Price);
                    // The three sale fields travel together. They are written only when SalePrice
                    // is set, and then both dates are written even if null, which string
                    // formatting turns into empty elements.
                    if (product.SalePrice != null)
                    {
                        requestBuilder.AppendFormat("<SalePrice>{0}</SalePrice>", product.SalePrice);
                        requestBuilder.AppendFormat("<SaleStartDate>{0}</SaleStartDate>", product.SaleStartDate);
                        requestBuilder.AppendFormat("<SaleEndDate>{0}</SaleEndDate>", product.SaleEndDate);
                    }
                    requestBuilder.AppendLine("</Sku>");
                }
            }
            requestBuilder.AppendLine("</Skus></Product></Request>");

            // The payload is added before signing so the XML body is covered by the signature. The
            // whole set is then POSTed.
            dic.Add("payload", requestBuilder.ToString());
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Post(_apiUrl + url, dic);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<UpdatePriceQuantityResponse>(result);
        }


        /// <summary>
        /// Replaces the image lists of several SKUs with one XML payload. Each SKU is identified by
        /// SellerSku, which is written even when null as an empty element. Its Images element is
        /// always present, and empty when the SKU has no URLs.
        /// </summary>
        public UpdateSkuImageResponse UpdateSkuImage(List<UpdateSkuImage> data)
        {
            const string url = "/images/set";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            var requestBuilder = new StringBuilder();
            requestBuilder.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            requestBuilder.AppendLine("<Request><Product><Skus>");
            if (data != null && data.Any())
            {
                foreach (var product in data)
                {
                    requestBuilder.AppendLine("<Sku>");
                    requestBuilder.AppendLine("<SellerSku>" + product.SellerSku + "</SellerSku>");
                    requestBuilder.AppendLine("<Images>");
                    if (product.Images != null && product.Images.Any())
                    {
                        foreach (var image in product.Images)
                        {
                            // Image URLs are written verbatim, one Image element per entry, in the
                            // order given.
                            requestBuilder.AppendLine("<Image>" + image + "</Image>");
                        }
                    }
                    requestBuilder.AppendLine("</Images>");
                    requestBuilder.AppendLine("</Sku>");
                }
            }
            requestBuilder.AppendLine("</Skus></Product></Request>");

            dic.Add("payload", requestBuilder.ToString());
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Post(_apiUrl + url, dic);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<UpdateSkuImageResponse>(result);
        }


        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public RemoveProductResponse RemoveProduct(string data)
        {
            const string url = "/product/remove";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            // seller_sku_list is passed through exactly as the caller formatted it; no list
            // encoding is done here.
            dic.Add("seller_sku_list", data);
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Post(_apiUrl + url, dic);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RemoveProductResponse>(result);
        }

        /// <summary>
        /// 删除子商品信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public RemoveSkuResponse RemoveSku(RemoveSku data)
        {
            const string url = "/product/sku/remove";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            // The payload builder returns an empty string for null data, so a null argument still
            // sends a signed request with an empty payload.
            dic.Add("payload", GetRemoveSkuPayload(data));
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Post(_apiUrl + url, dic);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RemoveSkuResponse>(result);
        }

        /// <summary>
        /// 加载删除SKU的参数
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string GetRemoveSkuPayload(RemoveSku data)
        {
            // Builds the XML for one item. ItemId is always written, each of the four variation
            // slots only when its name is not blank, and seller SKUs inside CDATA sections. Null
            // data returns an empty string.
            var result = new StringBuilder();
            if (data != null)
            {
                result.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                result.AppendLine("<Request><Product>");
                // ItemId is written even when it is zero.
                result.AppendLine(string.Format("<ItemId>{0}</ItemId>", data.ItemId));
                if (data.Variation != null)
                {
                    // Once Variation is set, the variation element is written even if all four
                    // names are blank, leaving it empty.
                    result.AppendLine("<variation>");
                    if (!string.IsNullOrWhiteSpace(data.Variation.Variation1Name))
                    {
                        result.AppendLine("<Variation1>");
                        result.AppendLine("<name>" + data.Variation.Variation1Name + "</name>");
                        result.AppendLine("</Variation1>");
                    }
                    if (!string.IsNullOrWhiteSpace(data.Variation.Variation2Name))
                    {
                        result.AppendLine("<Variation2>");
                        result.AppendLine("<name>" + data.Variation.Variation2Name + "</name>");
                        result.AppendLine("</Variation2>");
                    }
                    if (!string.IsNullOrWhiteSpace(data.Variation.Variation3Name))
                    {
                        result.AppendLine("<Variation3>");
                        result.AppendLine("<name>" + data.Variation.Variation3Name + "</name>");
                        result.AppendLine("</Variation3>");
                    }
                    if (!string.IsNullOrWhiteSpace(data.Variation.Variation4Name))
                    {
                        result.AppendLine("<Variation4>");
                        result.AppendLine("<name>" + data.Variation.Variation4Name + "</name>");
                        result.AppendLine("</Variation4>");
                    }
                    result.AppendLine("</variation>");
                }

                // Blank SKU strings are skipped, but the Skus wrapper opens as soon as the list
                // has entries, so a list of only blanks yields an empty Skus element.
                if (data.SellerSkus != null && data.SellerSkus.Any())
                {
                    result.AppendLine("<Skus>");
                    foreach (var sku in data.SellerSkus)
                    {
                        if (!string.IsNullOrWhiteSpace(sku))
                        {
                            result.AppendLine("<Sku>");
                            // CDATA lets a seller SKU contain characters such as < or & without
                            // entity encoding.
                            result.AppendLine("<SellerSku><![CDATA[" + sku + "]]></SellerSku>");
                            result.AppendLine("</Sku>");
                        }
                    }
                    result.AppendLine("</Skus>");
                }
                result.AppendLine("</Product></Request>");
            }
            return result.ToString();
        }

        /// <summary>
        /// 上传商品数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string SubmitProductInfos(AddProduct data)
        {
            // Product create and update both go through this method, so both send the JSON form of
            // the payload.
            return SubmitProductInfosJson(data);
        }

        /// <summary>
        /// 上传JSON格式商品数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string SubmitProductInfosJson(AddProduct data)
        {
            // Assembles {"Request":{"Product":{...}}} from the model. data and data.Attributes
            // must be non-null, since both are dereferenced without a check.
            var result = new JObject();
            var request = new JObject();
            var product = new JObject();
            var attributesJson = new JObject();
            // ItemId appears only when positive. A new product omits it, while an edit call with a
            // positive id carries it.
            if (data.ItemId > 0)
            {
                product.Add("ItemId", data.ItemId);
            }
            // PrimaryCategory is always written, even when zero or unset.
            product.Add("PrimaryCategory", data.PrimaryCategory);
            if (data.Variation != null)
            {
                var variationJson = new JObject();
                // A slot is emitted only when it exists and has at least one option, and the
                // variation object only when some slot was emitted. For example, options only on
                // Variation1 and Variation3 give a variation object with just those two keys.
                if (data.Variation.Variation1 != null && data.Variation.Variation1.options != null && data.Variation.Variation1.options.Any())
                {
                    setVariation(data.Variation.Variation1, "Variation1", variationJson);//类型特征

                }
                if (data.Variation.Variation2 != null && data.Variation.Variation2.options != null && data.Variation.Variation2.options.Any())
                {
                    setVariation(data.Variation.Variation2, "Variation2", variationJson);

                }
                if (data.Variation.Variation3 != null && data.Variation.Variation3.options != null && data.Variation.Variation3.options.Any())
                {
                    setVariation(data.Variation.Variation3, "Variation3", variationJson);

                }
                if (data.Variation.Variation4 != null && data.Variation.Variation4.options != null && data.Variation.Variation4.options.Any())
                {
                    setVariation(data.Variation.Variation4, "Variation4", variationJson);

                }
                if (variationJson.HasValues)
                {
                    product.Add("variation", variationJson);
                }
            }

            // Attributes with blank values are dropped rather than sent as empty strings.
            foreach (var pair in data.Attributes)
            {
                if (!string.IsNullOrWhiteSpace(pair.Value))
                {
                    // These three description keys keep their raw HTML, while every other
                    // attribute is HTML-encoded, so for example "A&B" is sent as "A&amp;B".
                    if (pair.Key == "description_ms" || pair.Key == "short_description" || pair.Key == "description")
                    //Description和ShortDescription不能使用HttpUtility.HtmlEncode，因为词性需要提交带有html标签的字符
                    {
                        attributesJson.Add(pair.Key, pair.Value);
                    }
                    else
                    {
                        attributesJson.Add(pair.Key, HttpUtility.HtmlEncode(pair.Value));//防止类型中含有< ' &" 等特殊字符导致调用失败
                    }
                }
            }

            // propCascade is added to the attributes even when empty, so Attributes always has
            // this key. An entry named propCascade in data.Attributes would make that Add throw,
            // because JObject rejects duplicate property names.
            var propCascades = new JObject();
            if (data.PropCascade != null && data.PropCascade.Any())
            {
                foreach (var pair in data.PropCascade)
                {
                    // Each cascade entry becomes one property, keyed the same way the XML builder
                    // writes cascadeId with its path.
                    propCascades.Add(pair.Key, pair.Value);
                }
            }
            attributesJson.Add("propCascade", propCascades);
            // Product-level image URLs are copied without filtering out blanks, unlike the per-SKU
            // list below. They are wrapped as an Images object holding an Image array.
            if (data.ImageUrls != null && data.ImageUrls.Any())
            {
                var images = new JObject();
                var productImageJsonArray = new JArray();
                foreach (var imageurl in data.ImageUrls)
                {
                    productImageJsonArray.Add(imageurl);
                }
                images.Add("Image", productImageJsonArray);
                product.Add("Images", images);
            }


            if (data.SkuInfos != null && data.SkuInfos.Any())
            {
                var skus = new JObject();
                var skuJsonArray = new JArray();
                foreach (var sku in data.SkuInfos)
                {
                    var skuJson = new JObject();
                    if (sku.SkuDics != null && sku.SkuDics.Any())
                    {
                        var saleProp = new JObject();
                        foreach (var skudic in sku.SkuDics)
                        {
                            // Each SkuDics entry becomes one property of saleProp; for example, a
                            // color key with value Red gives "saleProp":{"color":"Red"}.
                            saleProp.Add(skudic.Key, skudic.Value);
                        }
                        skuJson.Add("saleProp", saleProp);
                    }
                    if (sku.SkuId > 0)
                        skuJson.Add("SkuId", sku.SkuId.ToString());
                    if (!string.IsNullOrWhiteSpace(sku.SellerSku))
                        skuJson.Add("SellerSku", sku.SellerSku);
                    if (!string.IsNullOrWhiteSpace(sku.Status))
                        skuJson.Add("Status", sku.Status);
                    // Quantity, price and the four package measures are always sent as strings in
                    // the current culture, so a price of 9.9 becomes "9,9" under a comma-decimal
                    // culture.
                    skuJson.Add("quantity", sku.quantity.ToString());
                    skuJson.Add("price", sku.price.ToString());
                    skuJson.Add("package_length", sku.package_length.ToString());
                    skuJson.Add("package_height", sku.package_height.ToString());
                    skuJson.Add("package_weight", sku.package_weight.ToString());
                    skuJson.Add("package_width", sku.package_width.ToString());
                    if (!string.IsNullOrWhiteSpace(sku.package_content))
                        skuJson.Add("package_content", HttpUtility.HtmlEncode(sku.package_content));
                    if (!string.IsNullOrWhiteSpace(sku.color_thumbnail))
                        skuJson.Add("color_thumbnail", sku.color_thumbnail);
                    if (!string.IsNullOrWhiteSpace(sku.tax_class))
                        skuJson.Add("tax_class", sku.tax_class);
                    // special_price is sent only when set and greater than zero. Each date below
                    // is checked on its own, so a date is sent whenever it is set.
                    if (sku.special_price != null && sku.special_price > 0)
                    {
                        skuJson.Add("special_price", sku.special_price.ToString());
                    }
                    if (sku.special_from_date != null)
                        skuJson.Add("special_from_date", sku.special_from_date?.ToString("yyyy-MM-dd HH:mm:ss"));
                    if (sku.special_to_date != null)
                        skuJson.Add("special_to_date", sku.special_to_date?.ToString("yyyy-MM-dd HH:mm:ss"));
                    if (sku.ImageUrls != null && sku.ImageUrls.Any())
                    {
                        var images = new JObject();
                        var productImageJsonArray = new JArray();
                        foreach (var imageurl in sku.ImageUrls)
                        {
                            // Blank SKU image URLs are dropped. If none remain, that SKU gets no
                            // Images key at all.
                            if (!string.IsNullOrWhiteSpace(imageurl))
                            {
                                productImageJsonArray.Add(imageurl);
                            }
                        }
                        if (productImageJsonArray.HasValues)
                        {
                            images.Add("Image", productImageJsonArray);
                        }
                        if (images.HasValues)
                        {
                            skuJson.Add("Images", images);
                        }
                    }
                    skuJsonArray.Add(skuJson);
                }
                skus.Add("Sku", skuJsonArray);
                product.Add("Skus", skus);
            }
            // Attributes is attached after Images and Skus, so it is the last property of Product
            // in the serialized text.
            product.Add("Attributes", attributesJson);
            request.Add("Product", product);
            result.Add("Request", request);

            // SerializeObject with no formatting options gives compact single-line JSON, and that
            // string becomes the payload parameter.
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// 设置类型特征的Variation属性
        /// </summary>
        /// <param name="variationItem">类型特征数据</param>
        /// <param name="varName">类型特征类型名</param>
        /// <param name="variations">Variation类型变量</param>
        private static void setVariation(ProductVariationItem variationItem, string varName, JObject variations)
        {
            // Builds one variation entry holding name, hasImage, customize and an options object
            // with an option array, and stores it under varName. The two flags use ToString
            // without lower-casing, unlike AppendVariation. The caller guarantees that options is
            // non-null and non-empty.
            var result = new JObject();
            var options = new JObject();
            result.Add("name", variationItem.name);
            result.Add("hasImage", variationItem.hasImage.ToString());
            result.Add("customize", variationItem.customize.ToString());
            var optionJosn = new JArray();
            foreach (var option in variationItem.options)
            { 
                optionJosn.Add(option);
            }

            options.Add("option",optionJosn);
            result.Add("options", options);
            variations.Add(varName, result);
        }

        /// <summary>
        /// 上传XML格式商品数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string SubmitProductInfosXml(AddProduct data)
        {
            // XML counterpart of the JSON builder. For null data it returns an empty string.
            // Otherwise it writes ItemId and PrimaryCategory unconditionally, then attributes with
            // cascades, SKUs, product images and variations, in that order.
            var result = new StringBuilder();
            if (data != null)
            {
                result.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                result.AppendLine("<Request><Product>");
                result.AppendLine(string.Format("<ItemId>{0}</ItemId>", data.ItemId));
                result.AppendLine(string.Format("<PrimaryCategory>{0}</PrimaryCategory>", data.PrimaryCategory));

                // AssociatedSku is written, wrapped in CDATA, only when it is not blank.
                if (!string.IsNullOrWhiteSpace(data.AssociatedSku))
                {
                    result.AppendLine("<AssociatedSku><![CDATA[" + data.AssociatedSku + "]]></AssociatedSku>");
                }
                result.AppendLine("<Attributes>");
                // Every attribute value is HTML-encoded, descriptions included. A null value is
                // written as an empty element rather than skipped.
                foreach (var pair in data.Attributes)
                {
                    if (pair.Key == "short_description" || pair.Key == "description")
                    {
                        result.AppendLine("<" + pair.Key + ">" + HttpUtility.HtmlEncode(pair.Value) + "</" + pair.Key + ">");
                    }
                    else
                    {
                        result.AppendLine("<" + pair.Key + ">" + HttpUtility.HtmlEncode(pair.Value) + "</" + pair.Key + ">");
                    }

                }
                // Cascades are nested inside Attributes as propCascade elements, each key written
                // as cascadeId and its value as path.
                if (data.PropCascade != null && data.PropCascade.Any())
                {
                    result.AppendLine("<propCascades>");
                    foreach (var pair in data.PropCascade)
                    {
                        result.AppendLine("<propCascade>");
                        result.AppendLine("<cascadeId>" + pair.Key + "</cascadeId>");
                        result.AppendLine("<path>" + pair.Value + "</path>");
                        result.AppendLine("</propCascade>");
                    }
                    result.AppendLine("</propCascades>");
                }
                result.AppendLine("</Attributes>");
                if (data.SkuInfos != null && data.SkuInfos.Any())
                {
                    result.AppendLine("<Skus>");
                    foreach (var sku in data.SkuInfos)
                    {
                        result.AppendLine("<Sku>");
                        if (sku.SkuDics != null && sku.SkuDics.Any())
                        {
                            result.AppendLine("<saleProp>");
                            foreach (var skudic in sku.SkuDics)
                            {
                                result.AppendLine("<" + skudic.Key + "><![CDATA[" + skudic.Value + "]]></" + skudic.Key + ">");
                            }
                            result.AppendLine("</saleProp>");
                        }
                        if (sku.SkuId > 0)
                            result.AppendLine(string.Format("<SkuId>{0}</SkuId>", sku.SkuId));
                        // Unlike the JSON builder, SellerSku, Status, package_content,
                        // color_thumbnail and tax_class are written here even when empty.
                        result.AppendLine("<SellerSku><![CDATA[" + sku.SellerSku + "]]></SellerSku>");
                        result.AppendLine("<Status>" + sku.Status + "</Status>");
                        result.AppendLine(string.Format("<quantity>{0}</quantity>", sku.quantity));
                        result.AppendLine(string.Format("<price>{0}</price>", sku.price));
                        result.AppendLine(string.Format("<package_length>{0}</package_length>", sku.package_length));
                        result.AppendLine(string.Format("<package_height>{0}</package_height>", sku.package_height));
                        result.AppendLine(string.Format("<package_weight>{0}</package_weight>", sku.package_weight));
                        result.AppendLine(string.Format("<package_width>{0}</package_width>", sku.package_width));
                        result.AppendLine("<package_content>" + HttpUtility.HtmlEncode(sku.package_content) + "</package_content>");
                        result.AppendLine("<color_thumbnail>" + sku.color_thumbnail + "</color_thumbnail>");
                        result.AppendLine("<tax_class>" + sku.tax_class + "</tax_class>");
                        // The special price and both of its dates are written together, and only
                        // when the price is positive.
                        if (sku.special_price != null && sku.special_price > 0)
                        {
                            result.AppendLine(string.Format("<special_price>{0}</special_price>", sku.special_price));
                            result.AppendLine("<special_from_date>" + sku.special_from_date?.ToString("yyyy-MM-dd HH:mm:ss") + "</special_from_date>");
                            result.AppendLine("<special_to_date>" + sku.special_to_date?.ToString("yyyy-MM-dd HH:mm:ss") + "</special_to_date>");
                        }
                        if (sku.ImageUrls != null && sku.ImageUrls.Any())
                        {
                            result.AppendLine("<Images>");
                            foreach (var image in sku.ImageUrls)
                            {
                                result.AppendLine("<Image>" + image + "</Image>");
                            }
                            result.AppendLine("</Images>");
                        }
                        result.AppendLine("</Sku>");
                    }
                    result.AppendLine("</Skus>");
                }
                if (data.ImageUrls != null && data.ImageUrls.Any())
                {
                    result.AppendLine("<Images>");
                    foreach (var image in data.ImageUrls)
                    {
                        result.AppendLine("<Image>" + image + "</Image>");
                    }
                    result.AppendLine("</Images>");
                }
                // All four slots go through AppendVariation, which skips null ones. A non-null
                // Variation therefore always yields a variation element, even when every slot is
                // null.
                if (data.Variation != null)
                {
                    result.AppendLine("<variation>");
                    AppendVariation(result, data.Variation.Variation1, "Variation1");
                    AppendVariation(result, data.Variation.Variation2, "Variation2");
                    AppendVariation(result, data.Variation.Variation3, "Variation3");
                    AppendVariation(result, data.Variation.Variation4, "Variation4");
                    result.AppendLine("</variation>");
                }
                result.AppendLine("</Product></Request>");
            }
            return result.ToString();
        }

        /// <summary>
        /// Writes one variation slot as XML, and nothing for a null slot. The flags are
        /// lower-cased, so a true value is written as true rather than True. The options element
        /// appears only when there is at least one option.
        /// </summary>
        private static void AppendVariation(StringBuilder builder, ProductVariationItem variationItem, string itemName)
        {
            if (variationItem != null)
            {
                builder.AppendLine("<" + itemName + ">");
                builder.AppendLine("<name>" + variationItem.name + "</name>");
                builder.AppendLine("<hasImage>" + variationItem.hasImage.ToString().ToLower() + "</hasImage>");
                builder.AppendLine("<customize>" + variationItem.customize.ToString().ToLower() + "</customize>");
                if (variationItem.options != null && variationItem.options.Any())
                {
                    builder.AppendLine("<options>");
                    foreach (var option in variationItem.options)
                    {
                        builder.AppendLine("<option>" + option + "</option>");
                    }
                    builder.AppendLine("</options>");
                }
                builder.AppendLine("</" + itemName + ">");
            }

        }

        /// <summary>
        /// 在当前店铺添加商品
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public AddProductResponse AddProduct(AddProduct data)
        {
            // Creates a product in the current shop from the JSON payload. The payload is added
            // before signing, so it is covered by the signature.
            const string url = "/product/create";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            dic.Add("payload", SubmitProductInfos(data));
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Post(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<AddProductResponse>(result);
        }

        /// <summary>
        /// Same JSON payload and signing as AddProduct; only the endpoint differs. The payload
        /// therefore includes ItemId only when it is positive.
        /// </summary>
        public EditProductResponse EditProduct(AddProduct data)
        {
            const string url = "/product/update";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            dic.Add("payload", SubmitProductInfos(data));
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Post(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<EditProductResponse>(result);
        }

        /// <summary>
        /// 在国际商品中创建商品
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public CreateGlobalProductResponse CreateGlobalProduct(AddProduct data)
        {
            // Builds a multi-venture product as XML. For null data the payload is an empty string,
            // which is still signed and posted.
            const string url = "/product/global/create";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            var requestBuilder = new StringBuilder();
            if (data != null)
            {
                requestBuilder.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                requestBuilder.AppendLine("<Request><Product>");
                requestBuilder.AppendLine(string.Format("<PrimaryCategory>{0}</PrimaryCategory>", data.PrimaryCategory));
                requestBuilder.AppendLine("<AutoAllocateStock>" + data.AutoAllocateStock + "</AutoAllocateStock>");
                if (!string.IsNullOrWhiteSpace(data.Ventures))
                {
                    requestBuilder.AppendLine("<Ventures>");
                    // Ventures is split on commas; for example, "SG,TH" gives one Venture element
                    // for SG and one for TH. Entries are not trimmed, so "SG, TH" would send "
                    // TH".
                    var vens = data.Ventures.Split(',');
                    if (vens != null && vens.Any())
                    {
                        foreach (var ven in vens)
                        {
                            requestBuilder.AppendLine("<Venture>" + ven + "</Venture>");
                        }
                    }
                    requestBuilder.AppendLine("</Ventures>");
                }
                requestBuilder.AppendLine("<Attributes>");
                // Every attribute is HTML-encoded, descriptions included, and written inside
                // Attributes.
                foreach (var pair in data.Attributes)
                {
                    if (pair.Key == "short_description" || pair.Key == "description")
                    {
                        requestBuilder.AppendLine("<" + pair.Key + ">" + HttpUtility.HtmlEncode(pair.Value) + "</" + pair.Key + ">");
                    }
                    else
                    {
                        requestBuilder.AppendLine("<" + pair.Key + ">" + HttpUtility.HtmlEncode(pair.Value) + "</" + pair.Key + ">");
                    }

                }
                // Package measures come from the first SKU only and are written inside Attributes,
                // so all SKUs share them in this request. package_content is not encoded here.
                if (data.SkuInfos != null && data.SkuInfos.Any())
                {
                    requestBuilder.AppendLine(string.Format("<package_length>{0}</package_length>", data.SkuInfos[0].package_length));
                    requestBuilder.AppendLine(string.Format("<package_height>{0}</package_height>", data.SkuInfos[0].package_height));
                    requestBuilder.AppendLine(string.Format("<package_weight>{0}</package_weight>", data.SkuInfos[0].package_weight));
                    requestBuilder.AppendLine(string.Format("<package_width>{0}</package_width>", data.SkuInfos[0].package_width));
                    requestBuilder.AppendLine("<package_content>" + data.SkuInfos[0].package_content + "</package_content>");
                }
                if (data.PropCascade != null && data.PropCascade.Any())
                {
                    requestBuilder.AppendLine("<propCascades>");
                    foreach (var pair in data.PropCascade)
                    {
                        requestBuilder.AppendLine("<propCascade>");
                        requestBuilder.AppendLine("<cascadeId>" + pair.Key + "</cascadeId>");
                        requestBuilder.AppendLine("<path>" + pair.Value + "</path>");
                        requestBuilder.AppendLine("</propCascade>");
                    }
                    requestBuilder.AppendLine("</propCascades>");
                }
                requestBuilder.AppendLine("</Attributes>");
                if (data.ImageUrls != null && data.ImageUrls.Any())
                {
                    requestBuilder.AppendLine("<Images>");
                    foreach (var image in data.ImageUrls)
                    {
                        requestBuilder.AppendLine("<Image>" + image + "</Image>");
                    }
                    requestBuilder.AppendLine("</Images>");
                }
                if (data.Variation != null)
                {
                    requestBuilder.AppendLine("<variation>");
                    AppendVariation(requestBuilder, data.Variation.Variation1, "Variation1");
                    AppendVariation(requestBuilder, data.Variation.Variation2, "Variation2");
                    AppendVariation(requestBuilder, data.Variation.Variation3, "Variation3");
                    AppendVariation(requestBuilder, data.Variation.Variation4, "Variation4");
                    requestBuilder.AppendLine("</variation>");
                }
                if (data.SkuInfos != null && data.SkuInfos.Any())
                {
                    requestBuilder.AppendLine("<Skus>");
                    foreach (var sku in data.SkuInfos)
                    {
                        requestBuilder.AppendLine("<Sku>");
                        if (sku.SkuDics != null && sku.SkuDics.Any())
                        {
                            foreach (var skudic in sku.SkuDics)
                            {
                                // Sale properties are written directly under Sku, without the
                                // saleProp wrapper the other XML builder uses.
                                requestBuilder.AppendLine("<" + skudic.Key + "><![CDATA[" + skudic.Value + "]]></" + skudic.Key + ">");
                            }
                        }
                        requestBuilder.AppendLine("<SellerSku><![CDATA[" + sku.SellerSku + "]]></SellerSku>");
                        requestBuilder.AppendLine(string.Format("<quantity>{0}</quantity>", sku.quantity));
                        // The SKU's price is sent as retail_price and special_price as
                        // sales_price. A null special_price gives an empty sales_price element.
                        requestBuilder.AppendLine(string.Format("<retail_price>{0}</retail_price>", sku.price));
                        requestBuilder.AppendLine(string.Format("<sales_price>{0}</sales_price>", sku.special_price));
                        requestBuilder.AppendLine("<color_thumbnail>" + sku.color_thumbnail + "</color_thumbnail>");
                        // The sale dates are written only when the special price is positive.
                        if (sku.special_price != null && sku.special_price > 0)
                        {
                            requestBuilder.AppendLine("<special_from_date>" + sku.special_from_date?.ToString("yyyy-MM-dd HH:mm:ss") + "</special_from_date>");
                            requestBuilder.AppendLine("<special_to_date>" + sku.special_to_date?.ToString("yyyy-MM-dd HH:mm:ss") + "</special_to_date>");
                        }
                        if (sku.OtherVentures != null && sku.OtherVentures.Any())
                        {
                            foreach (var venture in sku.OtherVentures)
                            {
                                // Contains is a substring test on the raw Ventures text, so a
                                // venture counts as selected when its code appears anywhere in it.
                                // Ventures must be non-null whenever a SKU lists other ventures.
                                if (data.Ventures.Contains(venture.CountryCode))
                                {
                                    if (venture.retail_price != null)
                                    {
                                        // The element name is the lower-cased country code plus a
                                        // suffix; for example, CountryCode TH with retail_price
                                        // 100 gives <th_retail_price>100</th_retail_price>.
                                        requestBuilder.AppendLine(string.Format("<{0}_retail_price>{1}</{2}_retail_price>",
                                             venture.CountryCode.ToLower(), venture.retail_price, venture.CountryCode.ToLower()));
                                    }
                                    // A venture's sales price is written only when the SKU has a
                                    // positive special price and the venture's own sales price is
                                    // set.
                                    if (sku.special_price != null && sku.special_price > 0 && venture.sales_price != null)
                                    {
                                        requestBuilder.AppendLine(string.Format("<{0}_sales_price>{1}</{2}_sales_price>",
                                             venture.CountryCode.ToLower(), venture.sales_price, venture.CountryCode.ToLower()));
                                    }
                                }
                            }
                        }
                        requestBuilder.AppendLine("<tax_class>" + sku.tax_class + "</tax_class>");
                        if (sku.ImageUrls != null && sku.ImageUrls.Any())
                        {
                            requestBuilder.AppendLine("<Images>");
                            foreach (var image in sku.ImageUrls)
                            {
                                requestBuilder.AppendLine("<Image>" + image + "</Image>");
                            }
                            requestBuilder.AppendLine("</Images>");
                        }

                        requestBuilder.AppendLine("</Sku>");
                    }
                    requestBuilder.AppendLine("</Skus>");
                }
                requestBuilder.AppendLine("</Product></Request>");
            }
            dic.Add("payload", requestBuilder.ToString());
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            // This call posts to the address ApiUrlHelper returns for a fixed regional host
            // instead of the inherited base URL. The signature still uses the same path.
            var result = connection.Post(Sdk.Common.ApiUrlHelper.GetUrl("https://api.lazada.com.my/rest") + url, dic);
            return JsonConvert.DeserializeObject<CreateGlobalProductResponse>(result);
        }

        /// <summary>
        /// 获取状态
        /// </summary>
        /// <param name="sellerSku"></param>
        /// <returns></returns>
        public string GetGlobalProductStatus(string sellerSku)
        {
            // Returns the raw response text rather than a model, so callers parse the status
            // themselves.
            const string url = "/product/global/status/get";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            // The params value is a small JSON object built by concatenation; for example,
            // sellerSku AB gives {"sellerSku":"AB"}.
            dic.Add("params", "{\"sellerSku\":\"" + sellerSku + "\"}");
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            return connection.Get(_apiUrl + url, dic);
        }

        /// <summary>
        /// 下架商品
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public BaseResponseModel<object> DeactivateProduct(long itemId)
        {
            // The XML goes into apiRequestBody rather than payload, and the reply is read into the
            // generic base response with an untyped data part.
            const string url = "/product/deactivate";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            var requestBuilder = new StringBuilder();
            requestBuilder.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            // Because AppendLine follows the id, itemId 123 produces an ItemId element holding 123
            // followed by a line break before the closing tag.
            requestBuilder.AppendLine(string.Format("<Request><Product><ItemId>{0}", itemId));
            requestBuilder.AppendLine("</ItemId> </Product> </Request>");
            dic.Add("apiRequestBody", requestBuilder.ToString());
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Post(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<BaseResponseModel<object>>(result);
        }

        /// <summary>
        /// 获取QC状态
        /// </summary>
        /// <param name="sellerSku"></param>
        /// <returns></returns>

        public GetCategoryAttributesResponse GetQcStatus(string sellerSku)
        {
            // Asks for the QC status of one seller SKU with offset 0 and limit 100 fixed, so only
            // that first range is requested. The reply is mapped onto
            // GetCategoryAttributesResponse.
            const string url = "/product/qc/status/get";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            dic.Add("offset", 0);
            dic.Add("limit", 100);
            // The single SKU is wrapped as a one-element JSON array; for example, AB becomes
            // ["AB"].
            dic.Add("seller_skus", "[\"" + sellerSku + "\"]");
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Get(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<GetCategoryAttributesResponse>(result);
        }

        /// <summary>
        /// Opens a block video upload by posting the file name and the total size through the
        /// shared connection. The size is passed as a double, exactly as the caller gives it.
        /// </summary>
        public InitCreateVideoResponse InitCreateVideo(string videoUrl, double bytes)
        {
            const string url = "/media/video/block/create";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            dic.Add("fileName", videoUrl);
            dic.Add("fileBytes", bytes);

            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var result = connection.Post(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<InitCreateVideoResponse>(result);
        }

        /// <summary>
        /// Sends one block of a video through the SDK client, which builds and signs the request
        /// itself, so no common-parameter dictionary is used. blockNo and blockCount are passed as
        /// strings, and the file part is named after videoUrl and carries the bytes in file.
        /// </summary>
        public UploadVideoBlock UploadVideoBlock(string uploadId, string blockNo, string blockCount, byte[] file, string videoUrl)
        {
            var result = new UploadVideoBlock();
            // A new SDK client is created per call from the inherited base URL and app
            // credentials. The access token is supplied when Execute runs.
            var lazadaClient = new LazopClient(_apiUrl, _appkey, _appSecret);
            var request = new LazopRequest();
            request.SetApiName("/media/video/block/upload");
            request.AddApiParameter("uploadId", uploadId);
            request.AddApiParameter("blockNo", blockNo);
            request.AddApiParameter("blockCount", blockCount);
            request.AddFileParameter("file", new FileItem(videoUrl, file));
            var response = lazadaClient.Execute(request, AccessToken);
            // Only a response with code 0 and a non-empty body is deserialized. Otherwise the
            // freshly created empty model is returned, so a failure shows up as a default-valued
            // result rather than an exception.
            if (response != null && response.Code == "0" && response.Body.Length > 0)
            {
                result = JsonConvert.DeserializeObject<UploadVideoBlock>(response.Body);
            }
            return result;
        }

        /// <summary>
        /// Commits an upload session through the SDK client, passing parts exactly as the caller
        /// prepared it, along with the title and cover URL.
        /// </summary>
        public CompleteCreateVideoResponse CompleteCreateVideo(string uploadId, string parts, string title, string coverUrl)
        {
            const string url = "/media/video/block/commit";
            var lazadaClient = new LazopClient(_apiUrl, _appkey, _appSecret);
            var request = new LazopRequest();
            request.SetApiName(url);
            request.AddApiParameter("uploadId", uploadId);
            request.AddApiParameter("parts", parts);
            request.AddApiParameter("title", title);
            request.AddApiParameter("coverUrl", coverUrl);

            var response = lazadaClient.Execute(request, AccessToken);
            // Uses the same success test as the block upload; any other outcome returns a new
            // empty response model.
            if (response != null && response.Code == "0" && response.Body.Length > 0)
            {
                return JsonConvert.DeserializeObject<CompleteCreateVideoResponse>(response.Body);
            }
            return new CompleteCreateVideoResponse();
        }

        /// <summary>
        /// Fetches a video by id with a signed GET through the shared connection, following the
        /// same steps as the product queries.
        /// </summary>
        public UploadVideoResponse GetVideo(string videoId)
        {
            const string url = "/media/video/get";
            var dic = connection.ToIDictionary(new PublicParams());
            dic.Add("access_token", AccessToken);
            dic.Add("app_key", _appkey);
            dic.Add("videoId", videoId);
            dic.Add("sign", Common.SignTopRequest(dic, null, _appSecret, dic["sign_method"]?.ToString(), url));
            var apiResult = connection.Get(_apiUrl + url, dic);
            return JsonConvert.DeserializeObject<UploadVideoResponse>(apiResult);
        }
    }
}
