/*
 * Uploads an Arise product's images to the image space, batch-releases products, converts
 * collected PMS products into CaptureProduct records, and finds and removes prohibited words.
 * Uploads cover main, SKU and marketing images plus the img tags in each description. Per-image
 * failures are gathered and then thrown together as one exception, after every successful image
 * has already been written back to the product. The prohibited-word check raises a
 * ProhibitedException whose Details drive either a displayed error or ClearWord. ClearWord edits
 * the title, the free-text property values and the text nodes of the description HTML. The white
 * list is cached in WhiteWords and reused by every later check on the same instance until
 * GetWhiteWords runs again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using JSON.GTA.Arise.Entity;
using System.Web;
using JSON.GTA.API.Contract;
using JSON.GTA.Tasks;

namespace JSON.GTA.Arise.BLL
{
    /// <summary>
    /// AE产品业务处理类
    /// </summary>
    public partial class ProductBLL : NotifyPropertyBase
    {
        /// <summary>
        /// 上传产品的图片到图片空间
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        private bool UploadProductImage(AriseProduct product)
        {
            // Failure messages from every image group collect here, so one bad image does not stop
            // the rest from uploading.
            List<string> errorMsgs = new List<string>();
            // Maps a source URI to its uploaded URL and is shared by the main, SKU and marketing
            // loops. A URI uploaded in an earlier group is therefore already known when it appears
            // in a later one.
            Dictionary<string, string> exsitPic = new Dictionary<string, string>();
            #region 上传主图 如果失败的话 记录下信息
            // The main image list is rebuilt only when IsEmptyAndGreaterThanZero holds for
            // product.Images; otherwise the array is left as it is.
            if (product.Images.IsEmptyAndGreaterThanZero())
            {
                List<AriseProductImage> imageUrlList = new List<AriseProductImage>();
                foreach (var item in product.Images)
                {
                    try
                    {
                        // The second argument is true only when the product has no ProductId yet.
                        // The same flag is passed for every image group.
                        string imageUrl = _imagesBLL.UploadTempImageForSdk(item.ImageUri, !product.ProductId.HasValue, exsitPic);
                        // On success the entry is a new image built from the returned URL alone,
                        // not the original item, so other fields on the source item are not
                        // carried over.
                        imageUrlList.Add(AriseProductImage.Create(imageUrl));
                        // The first successful upload for a URI is kept. The ContainsKey check
                        // stops Dictionary.Add from throwing on a repeated URI.
                        if(!string.IsNullOrWhiteSpace(item.ImageUri)&& !exsitPic.ContainsKey(item.ImageUri))
                        {
                            exsitPic.Add(item.ImageUri, imageUrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed image is kept in its original position with IsUploadFail set,
                        // so the rebuilt array keeps the same count and order as the input.
                        item.IsUploadFail = true;
                        imageUrlList.Add(item);
                        errorMsgs.Add("主图" + item.ImageUri + "上传失败，原因：" + ex.Message);
                    }
                }
                // The whole Images array is replaced, mixing new entries and flagged failed
                // entries.
                product.Images = imageUrlList.ToArray();
            }
            #endregion

            #region 上传规格
            if (product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in product.ProductSkuInfos)
                {
                    // SKU images follow the same pattern as main images, but each SKU's SkuImages
                    // array is rebuilt on its own.
                    var pro = item;
                    if (pro.SkuImages.IsEmptyAndGreaterThanZero())
                    {
                        List<AriseProductImage> arr = new List<AriseProductImage>();
                        foreach (var arrKey in pro.SkuImages)
                        {
                            // Null SKU image entries are not added to the rebuilt list, so they
                            // drop out of SkuImages. For example, three entries with one null
                            // leave two.
                            if (arrKey != null)
                            {
                                try
                                {
                                    string img = _imagesBLL.UploadTempImageForSdk(arrKey.ImageUri, !product.ProductId.HasValue, exsitPic);
                                    arr.Add(AriseProductImage.Create(img));
                                    if (!string.IsNullOrWhiteSpace(arrKey.ImageUri) && !exsitPic.ContainsKey(arrKey.ImageUri))
                                    {
                                        exsitPic.Add(arrKey.ImageUri, img);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    arrKey.IsUploadFail = true;
                                    arr.Add(arrKey);
                                    errorMsgs.Add("规格" + arrKey.ImageUri + "上传失败，原因：" + ex.Message);
                                }
                            }
                        }
                        pro.SkuImages = arr.ToArray();
                    }
                }
            }
            #endregion

            #region 营销图片
            if (product.MarketImageList.IsEmptyAndGreaterThanZero())
            {
                foreach (var mark in product.MarketImageList)
                {
                    // Blank marketing URLs are skipped and left unchanged.
                    if (!string.IsNullOrWhiteSpace(mark.Url))
                    {
                        try
                        {
                            string img = _imagesBLL.UploadTempImageForSdk(mark.Url, !product.ProductId.HasValue, exsitPic);
                            if (!string.IsNullOrWhiteSpace(mark.Url) && !exsitPic.ContainsKey(mark.Url))
                            {
                                exsitPic.Add(mark.Url, img);
                            }
                            // Marketing images are updated in place by overwriting Url. No failure
                            // flag exists here, so a failed upload keeps its original URL.
                            mark.Url = img;
                        }
                        catch (Exception ex)
                        {
                            // mark.Url still holds the source URL at this point, because the
                            // assignment above only runs on success.
                            errorMsgs.Add("营销图" + mark.Url + "上传失败，原因：" + ex.Message);
                        }
                    }
                }
            }
            #endregion

            #region  img替换
            // Each description's WebDetail is rewritten even if some of its images failed. Failed
            // img tags carry the failure class and the error text in the HTML itself.
            if (product.Details.IsEmptyAndGreaterThanZero())
            {
                foreach (var detail in product.Details)
                {
                    // UploadDetailImg adds its error message to errorMsgs and carries on with the
                    // remaining images, so the marked description is still saved here.
                    detail.WebDetail = UploadDetailImg(detail.WebDetail, errorMsgs);
                }
            }
            #endregion
            #region 错误提示
            // Any collected failure turns into one exception, with one message per line. The
            // images that did succeed have already been replaced on the product, so callers see a
            // partly updated product. True is returned only when nothing failed.
            if (errorMsgs.IsEmptyAndGreaterThanZero())
            {
                throw new Exception(string.Join(Environment.NewLine, errorMsgs));
            }
            #endregion
            return true;
        }

        /// <summary>
        /// 上传AE详细描述中的图片
        /// </summary>
        /// <param name="description"></param>
        /// <param name="errorList"></param>
        /// <returns></returns>
        private string UploadDetailImg(string description, List<string> errorList)
        {
            // A null description returns null unchanged. An empty string is parsed and comes back
            // as an empty string.
            if (description == null)
            {
                return null;
            }
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(description);
            // HtmlAgilityPack's SelectNodes returns null rather than an empty collection when
            // nothing matches, hence the null check below.
            HtmlNodeCollection nodeCollection = doc.DocumentNode.SelectNodes("//img");   //查找所有img标签
            if (nodeCollection != null)
            {
                foreach (HtmlNode node in nodeCollection)
                {
                    // The attribute value is HTML-decoded (for example &amp; becomes &) before it
                    // is used for lookup, and it is re-encoded when written back on success.
                    string src = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                    // img tags with no src, or a blank one, are left untouched.
                    if (!string.IsNullOrWhiteSpace(src))
                    {
                        try
                        {
                            // The photo bank is queried with this single path, and the result is
                            // passed to AriseImage to produce the replacement src.
                            var ur = _imagesBLL.QueryPhotoBankImageByPaths(new[] { src });
                            string newSrc = _imagesBLL.AriseImage(src, ur, false);

                            // A blank result leaves the tag exactly as it was, failure markers
                            // included, and adds no error.
                            if (!string.IsNullOrWhiteSpace(newSrc))
                            {
                                node.SetAttributeValue("src", HttpUtility.HtmlEncode(newSrc));
                                // A successful retry of an image that failed earlier removes the
                                // failure marker. Both class and title are dropped, but only when
                                // class equals DetailUploadFailClassName exactly.
                                if (node.GetAttributeValue("class", string.Empty) == DetailUploadFailClassName)
                                {
                                    node.Attributes.Remove("class");
                                    node.Attributes.Remove("title");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any class value other than DetailUploadFailClassName is overwritten
                            // below by the failure class.
                            string fileClass = node.GetAttributeValue("class", string.Empty);
                            if (!string.IsNullOrWhiteSpace(fileClass))
                            {
                                if (fileClass == DetailUploadFailClassName)
                                {
                                    node.SetAttributeValue("title", string.Empty);
                                }
                            }
                            // This marks the node as failed, puts the error text in its tooltip
                            // and restores the decoded source URL, then moves on to the next image.
                            node.SetAttributeValue("class", DetailUploadFailClassName);
                            node.SetAttributeValue("title", HttpUtility.HtmlEncode(ex.Message));
                            node.SetAttributeValue("src", src);
                            errorList.Add("描述图片上传失败，链接：" + src + "；原因：" + ex.Message);
                            // The rest of the img tags are still processed; the caller decides
                            // whether the collected errors fail the whole upload.
                            continue;
                        }
                    }
                }
            }
            // The serialized document, not the input string, is returned, so the caller receives
            // HtmlAgilityPack's rendering of the markup.
            return doc.DocumentNode.InnerHtml;
        }


        /// <summary>
        /// 批量发布产品
        /// </summary>
        /// <param name="products"></param>
        /// <param name="task"></param>
        public void ReleaseProductBatch(AriseProduct[] products, GTATask task)
        {
            // A null or empty array is rejected up front with an exception instead of producing a
            // zero-count progress message.
            if (products == null || !products.Any())
            {
                throw new Exception("产品数据不能为空!");
            }
            int successCount = 0;
            int failCount = 0;
            int totalCount = products.Count();
            int index = 0;

            foreach (var product in products)
            {
                index++;
                // The task's pause state is checked before each product, so a pause takes effect
                // between products and never part way through one.
                task.CheckIsPause();
                // The progress text shows counts from before the current product. With 3 products,
                // the last progress message reads 2 done, and the final counts appear only in the
                // completion message.
                task.Message = string.Format("正在批量发布产品...成功：{0} 失败：{1} 总共：{2}", successCount, failCount, totalCount);
                // releaseProduct reports success as a bool. A false result only raises failCount,
                // and the batch moves on to the next product.
                if (releaseProduct(product))
	            {
                    successCount++;
	            }
                else
                {
                    failCount++;
                }
            }
            task.Message = string.Format("批量发布完成...成功：{0} 失败：{1} 总共：{2}", successCount, failCount, totalCount);
        }

        /// <summary>
        /// 转换采集器产品
        /// </summary>
        /// <param name="infos"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        public CaptureProduct[] ProductConvers(PMSProduct[] infos, OnlineShop shop)
        {
            List<CaptureProduct> list = new List<CaptureProduct>();
            if (infos != null && infos.Any())
            {
                foreach (var info in infos)
                {
                    // categoryId stays 0 whenever CategoryId cannot be parsed. long.Parse throws
                    // on null, non-numeric or out-of-range text, and the empty catch swallows all
                    // of these. For example, "abc" gives 0.
                    long categoryId = 0;
                    try
                    {
                        categoryId = long.Parse(info.CategoryId);
                    }
                    catch (Exception)
                    {
                    }
                    List<ProductProperty> productPropertys = new List<ProductProperty>();
                    // Category properties are copied field by field into new ProductProperty
                    // objects.
                    if (info.CagegoryProperty != null && info.CagegoryProperty.Any())
                    {
                        foreach (var item in info.CagegoryProperty)
                        {
                            productPropertys.Add(new ProductProperty()
                            {
                                PropertyId = item.PropertyId,
                                PropertyName = item.PropertyName,
                                PropertyValueId = item.PropertyValueId,
                                PropertyValueName = item.PropertyValueName,
                            });
                        }
                    }
                    List<string> others = new List<string>();
                    List<SkuPriceProperty> skus = new List<SkuPriceProperty>();
                    if (info.PriceSkuList != null && info.PriceSkuList.Any())
                    {
                        foreach (var item in info.PriceSkuList)
                        {
                            List<ProductProperty> skuPropertys = new List<ProductProperty>();
                            if (item.SkuPropertyList != null && item.SkuPropertyList.Any())
                            {
                                foreach (var sku in item.SkuPropertyList)
                                {
                                    ProductProperty pro = new ProductProperty();
                                    // Nullable SKU property ids become 0 when missing.
                                    pro.PropertyId = sku.PropertyId.GetValueOrDefault();
                                    pro.PropertyName = sku.PropertyName;
                                    pro.PropertyValueId = sku.PropertyValueId.GetValueOrDefault();
                                    pro.AttrValueImage = sku.PropertyValueImage;
                                    pro.PropertyValueName = sku.PropertyValueName;
                                    skuPropertys.Add(pro);
                                    if (!string.IsNullOrWhiteSpace(sku.PropertyValueImage))
                                    {
                                        others.Add(sku.PropertyValueImage);
                                    }
                                }
                            }
                            SkuPriceProperty price = new SkuPriceProperty();
                            // Both SKU prices are converted from the product's currency to USD.
                            // Price comes from item.Price and ActivityPrice from item.CostPrice.
                            price.Price = RateHelper.Current.GetRateConverPrice(item.Price, info.Currency, "USD", false);
                            price.ActivityPrice = RateHelper.Current.GetRateConverPrice(item.CostPrice, info.Currency, "USD", false);
                            price.StoreCode = item.StoreCode;
                            price.PackageHeigth = item.ProductHeight;
                            price.PackageLength = item.ProductLength;
                            price.PackageWidth = item.ProductWidth;
                            price.ProductWeight = item.ProductWeight;
                            // A missing stock value becomes 0.
                            price.Stock = item.Stock.GetValueOrDefault();
                            price.SkuPropertyList = skuPropertys?.ToArray();
                            skus.Add(price);
                        }
                    }
                    // CaptureUrlType is first mapped from the import source. The checks below then
                    // override it for three specific sources.
                    CaptureProduct capture = new CaptureProduct()
                    {
                        CaptureType = ImportType.Api,
                        CaptureUrlType = AppContext.ShopTypeToPlatFormType(info.ImportSoure),
                        CategoryId = categoryId,
                        CategoryName = info.CategoryNameEn,
                        PackageHeigth = info.PackageHeight,
                        PackageLength = info.PackageLength,
                        PackageWidth = info.PackageWidth,
                        ProductWeight = info.PackageWeight,
                        ProductPrice = RateHelper.Current.GetRateConverPrice(info.Price.GetValueOrDefault(), info.Currency, "USD", false),
                        ProductDeteil = info.Detail,
                        Subject = info.Subject,
                        CagegoryProperty = productPropertys?.ToArray(),
                        PriceSkuList = skus?.ToArray(),
                        ProductImg = info.Images
                    };
                    // ShopCommon and ALiExpress products take their extra keyword from Expand7,
                    // while Alibaba products use Expand1. Other sources keep the mapped type and
                    // set no keyword.
                    if (info.ImportSoure == ShopType.ShopCommon)
                    {
                        capture.CaptureUrlType = PlatFormType.ShopCommon;
                        capture.Productmorekeyword1 = info.Expand7;
                    }
                    if (info.ImportSoure == ShopType.ALiExpress)
                    {
                        capture.CaptureUrlType = PlatFormType.Ali;
                        capture.Productmorekeyword1 = info.Expand7;
                    }
                    else if (info.ImportSoure == ShopType.Alibaba)
                    {
                        capture.CaptureUrlType = PlatFormType.Alibaba;
                        capture.Productmorekeyword1 = info.Expand1;
                    }
                    // FilterSkuPropertys is filled from the SKU list before the product is added.
                    FilterProperty(capture);
                    list.Add(capture);
                }
            }
            // When infos is null or empty, an empty array is returned, not null.
            return list?.ToArray();
        }

        public void FilterProperty(CaptureProduct captureProduct)
        {


            // Groups every SKU's property values by PropertyName into one comma-separated value
            // list. The result is stored in FilterSkuPropertys.
            SkuPriceProperty[] skus = captureProduct.PriceSkuList;
            // The null test runs first, so Count() is only evaluated on a non-null array.
            if (captureProduct.PriceSkuList != null && skus.Count() != 0)
            {
                List<ProductProperty> list = new List<ProductProperty>();
                foreach (var sku in skus)
                {
                    foreach (var property in sku.SkuPropertyList)
                    {
                        // Property names are compared with ordinal, case-sensitive ==, so "Color"
                        // and "color" become separate groups.
                        if (list.Count != 0)
                        {
                            bool isAdd = false;
                            if (property != null)
                            {
                                foreach (var single in list)
                                {
                                    // Values are stored wrapped in commas, for example
                                    // ",Red,Blue,". This lets the Contains test below match only a
                                    // whole value, so "Red" is not found inside ",DarkRed,".
                                    if (single.PropertyName == property.PropertyName)
                                    {
                                        //判断是否已经存在PropertyValueName 如果不存在 则在 在后面后面加上  存在则跳过
                                        if (!(single.PropertyValueName.Contains("," + property.PropertyValueName + ",")))
                                        {
                                            // Trace with SKU1 Color=Red, Size=S and SKU2
                                            // Color=Blue, Size=S. Color becomes ",Red," and then
                                            // ",Red,Blue,". Size stays ",S,", because ",S," is
                                            // already present.
                                            single.PropertyValueName = single.PropertyValueName + property.PropertyValueName + ",";
                                        }
                                        isAdd = true;
                                    }
                                }
                                // Null properties are skipped entirely, and a name seen for the
                                // first time starts a new comma-wrapped group.
                                if (!isAdd)
                                {
                                    ProductProperty productProperty = new ProductProperty();
                                    productProperty.PropertyName = property.PropertyName;
                                    productProperty.PropertyValueName = "," + property.PropertyValueName + ",";
                                    list.Add(productProperty);
                                }
                            }
                        }
                        else
                        {
                            if (property != null)
                            {
                                ProductProperty productProperty = new ProductProperty();
                                productProperty.PropertyName = property.PropertyName;
                                productProperty.PropertyValueName = "," + property.PropertyValueName + ",";
                                list.Add(productProperty);
                            }
                        }
                    }
                }
                if (list.Count != 0)
                {
                    foreach (var item in list)
                    {
                        // The outer commas are trimmed, so ",Red,Blue," becomes "Red,Blue".
                        item.PropertyValueName = item.PropertyValueName.Trim(new char[] { ',' });
                    }
                    // FilterSkuPropertys is only assigned when at least one property was
                    // collected; otherwise its existing value stays.
                    captureProduct.FilterSkuPropertys = list.ToArray();
                }
            }
        }

        #region 消除侵权词


        /// <summary>
        /// 违禁词排查
        /// </summary>
        /// <param name="isMultilin"></param>
        /// <param name="setting"></param>
        /// <param name="products"></param>
        public void CheckProhibitedProcess(bool isMultilin, TortActionSetting setting, params AriseProduct[] products)
        {
            // Each product is checked on its own, so an error on one product does not stop the
            // others.
            foreach (var product in products)
            {
                try
                {
                    FindAeProductProhibitedWords(product, setting, isMultilin);
                }
                catch (ProhibitedException ex)
                {
                    // Each detail becomes one indented line naming the field kind, the word, and
                    // its types joined with "、". <B> tags mark the parts for display.
                    var info = string.Join(Environment.NewLine, ex.Details.Select(i => $"    “<B>{DisplayHelper.GetDisplayName(i.Kind)}</B>”中包含违禁词“<B>{i.PrimaryWord}</B>”,违禁词的类型：<B>{string.Join("、", i.Types.Select(t => $"“{DisplayHelper.GetDisplayName(t)}”"))}</B>"));
                    // In Filtration mode the words are stripped and the error is cleared.
                    // Otherwise the formatted list is stored on the product for display.
                    if (setting.SelectTortActionType == TortActionType.Filtration)
                    {
                        ClearWord(product, ex);
                        product.ErrorMessage = string.Empty;
                        continue;
                    }
                    else
                    {
                        product.ErrorMessage = info;
                    }
                }
                catch (Exception ex)
                {
                    // Any other error is shown to the user, and the loop moves on. The product's
                    // ErrorMessage is left as it was.
                    UserInterfaceFactory.Message.ShowMessage($"查询侵权关键词时出错：{ex.Message}");
                }

            }
        }

        /// <summary>
        /// 违禁词排查
        /// </summary>
        /// <param name="product"></param>
        public void FindAeProductProhibitedWordss(AriseProduct product)
        {
            try
            {
                // The stored settings decide which property fields are checked and whether
                // checking happens at all.
                var tortActionSetting = GetTortActionSettings();
                // This call refreshes the cached WhiteWords, so the check below uses the shop's
                // current white list.
                var whiteWords = GetWhiteWords();
                FindAeProductProhibitedWords(product, tortActionSetting);
                // The message is reached only when the check throws nothing.
                UserInterfaceFactory.Message.ShowMessage($"查询侵权关键词：该产品不包含任何违禁词");
            }
            catch (ProhibitedException ex)
            {
                var info = string.Join(Environment.NewLine, ex.Details.Select(i => $"    “<B>{DisplayHelper.GetDisplayName(i.Kind)}</B>”中包含违禁词“<B>{i.PrimaryWord}</B>”,违禁词的类型：<B>{string.Join("、", i.Types.Select(t => $"“{DisplayHelper.GetDisplayName(t)}”"))}</B>"));
                var value = string.Format("产品(ID:{0})中包含如下违禁词：\r\n{1}", product.ProLocalId, info);
                // The dialog returns the text of the button pressed. Only the "清除" button leads to
                // clearing.
                var beSureList = UserInterfaceFactory.Message.ShowDialogWindow("警告", value, new[] { LangForButton.Cancel, "清除" }, string.Empty, LangForButton.Cancel);
                if (beSureList == "清除")
                {
                    ClearWord(product, ex);
                    // This exception is thrown inside a catch clause, so the sibling catch below
                    // does not handle it. It propagates to the caller carrying the success text.
                    throw new Exception("清除成功");
                }
            }
            catch (Exception ex)
            {
                UserInterfaceFactory.Message.ShowMessage($"查询侵权关键词时出错：{ex.Message}");
            }
        }

        /// <summary>
        /// 清除侵权词
        /// </summary>
        /// <param name="product"></param>
        /// <param name="ex"></param>
        public void ClearWord(AriseProduct product, ProhibitedException ex)
        {

            // Each detail is handled by kind. continue moves to the next detail, and only Detail
            // breaks out of the switch to reach the description replace after it.
            foreach (var item in ex.Details)
            {
                switch (item.Kind)
                {
                    case ProhibitedKind.Title:
                        string titleForceLowerCase;
                        // The title is padded with spaces, and the word is searched with spaces on
                        // both sides, so only a space-bounded occurrence is targeted. The result
                        // is trimmed.
                        if (!string.IsNullOrWhiteSpace(product.Subject))
                        {
                            titleForceLowerCase = product.Subject.Trim();
                            product.Subject = StringUtility.Replace(" " + titleForceLowerCase + " ", " " + item.PrimaryWord + " ", " ", true, true)?.Trim();
                        }
                        // If the first pass left the title blank, the second pass is skipped.
                        if (string.IsNullOrWhiteSpace(product.Subject))
                        {
                            continue;
                        }
                        string titleForceSpace = product.Subject.Trim();
                        // The same padded replace runs again on the result of the first pass.
                        product.Subject = StringUtility.Replace(" " + titleForceSpace + " ", " " + item.PrimaryWord + " ", " ", true, true)?.Trim();
                        continue;
                    case ProhibitedKind.ProductProperties:
                        if (product.ProductPropertys.IsEmptyAndGreaterThanZero())
                        {
                            var q = product.ProductPropertys.ToList();
                            foreach (var s in product.ProductPropertys)
                            {
                                // Only free-text values (AttrValueId <= 0) are edited, because
                                // valued ids refer to fixed options. PrimaryWord is matched
                                // literally here.
                                if (!string.IsNullOrWhiteSpace(s.AttrValue) && s.AttrValueId <= 0 && Regex.IsMatch(s.AttrValue, Regex.Escape(item.PrimaryWord), RegexOptions.IgnoreCase))
                                {
                                    // The word is escaped, so regex characters in it are matched
                                    // literally, and the match ignores case.
                                    string atrr = Regex.Replace(s.AttrValue, Regex.Escape(item.PrimaryWord), "", RegexOptions.IgnoreCase);
                                    //移除所有 大写小写都试试
                                    if (!string.IsNullOrWhiteSpace(atrr))
                                    {
                                        atrr = StringUtility.Replace(atrr, item.PrimaryWord, "", true);
                                    }
                                    s.AttrValue = atrr;
                                }
                            }
                        }

                        if (product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var sku in product.ProductSkuInfos)
                            {
                                if (sku.ProductPropertys.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var pro in sku.ProductPropertys)
                                    {
                                        // SKU property values get only the case-insensitive
                                        // escaped-regex removal, and only when AttrValueId <= 0.
                                        if (!string.IsNullOrWhiteSpace(pro.AttrValue) && pro.AttrValueId <= 0 && Regex.IsMatch(pro.AttrValue, Regex.Escape(item.PrimaryWord), RegexOptions.IgnoreCase))
                                        {
                                            pro.AttrValue = Regex.Replace(pro.AttrValue, Regex.Escape(item.PrimaryWord), "", RegexOptions.IgnoreCase);
                                        }

                                    }
                                }
                            }
                        }
                        continue;
                    case ProhibitedKind.Detail:
                        break;
                    default:
                        continue;
                }
                // Only the Detail kind reaches this line. The word is removed from the text nodes
                // of every description locale.
                DeTailLocaleReplace(product.Details, item.PrimaryWord, "", RegexOptions.IgnoreCase);
            }
        }

        /// <summary>
        /// input is the word to remove and pattern is its replacement text. Each non-blank
        /// WebDetail is parsed, its text nodes are rewritten, and the serialized HTML is stored
        /// back.
        /// </summary>
        private void DeTailLocaleReplace(AriseProductDetailInfo[] detailInfos, string input, string pattern, RegexOptions options)
        {
            if (detailInfos.IsEmptyAndGreaterThanZero())
            {
                foreach (var pro in detailInfos)
                {
                    if (!string.IsNullOrWhiteSpace(pro.WebDetail))
                    {
                        HtmlDocument doc = new HtmlDocument();
                        doc.LoadHtml(pro.WebDetail);
                        HtmlNodeCollection htmlNodeCollection = doc.DocumentNode.ChildNodes;
                        // Only leaf text nodes are edited, so tag names and attributes such as img
                        // src are never changed.
                        HtmlDocumentReplace(htmlNodeCollection, input, pattern, options);
                        pro.WebDetail = doc.DocumentNode.InnerHtml;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true for null, empty or whitespace-only text.
        /// </summary>
        private static bool IsNullOrEmpty(string content)
        {
            if (string.IsNullOrWhiteSpace(content))
            {
                return true;
            }
            return Regex.IsMatch(content, @"^\s+$");
        }
        /// <summary>
        /// 遍历HTMLDocument 进行控制
        /// </summary>
        /// <param name="node"></param>
        /// <param name="input"></param>
        private void HtmlDocumentReplace(HtmlNodeCollection node, string input, string pattern, RegexOptions options)
        {
            // Walks the node tree depth-first. Nodes with children are recursed into, and
            // childless nodes other than text, such as <br> or comments, are ignored.
            foreach (HtmlNode html in node)
            {
                if (html.HasChildNodes)
                {
                    HtmlDocumentReplace(html.ChildNodes, input, pattern, options);
                }
                else
                {
                    if (html.NodeType == HtmlNodeType.Text)
                    {
                        // After entities are decoded, text nodes that are only whitespace, such as
                        // &nbsp;, are skipped.
                        if (!IsNullOrEmpty(HttpUtility.HtmlDecode(html.InnerText)))
                        {
                            // The replacement runs on the text node's raw InnerHtml, so entities
                            // stay encoded in what is edited.
                            html.InnerHtml = Replace(html.InnerHtml, input, pattern, options);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blank content is returned as is, without running any replace.
        /// </summary>
        private string Replace(string Content, string input, string pattern, RegexOptions options)
        {
            string reString;
            if (!string.IsNullOrWhiteSpace(Content))
            {
                try
                {
                    // This is a case-insensitive replace of the word as literal text followed by a
                    // literal replace. If it fails, the catch falls back to a literal,
                    // case-sensitive replace.
                    reString = Regex.Replace(Content, Regex.Escape(input), pattern, RegexOptions.IgnoreCase)?.Replace(input, pattern);
                }
                catch (Exception ex)
                {
                    reString = Content.Replace(input, pattern);
                }
            }
            else
            {
                return Content;
            }
            return reString;
        }

        /// <summary>
        /// Reads the Arise tort action setting as JSON. A blank or unparsable value falls back to a
        /// default TortActionSetting, and deserialization errors are swallowed.
        /// </summary>
        public TortActionSetting GetTortActionSettings()
        {
            string JsonString = JSON.GTA.BLL.SettingBLL.CreateInstance().GetSetting(JSON.GTA.Entity.SettingKeys.AriseTortActionSetting);
            if (!string.IsNullOrWhiteSpace(JsonString))
            {
                try
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<TortActionSetting>(JsonString);
                }
                catch
                {
                }
            }
            return new TortActionSetting();
        }

        /// <summary>
        /// 检验某产品是否有侵权词
        /// </summary>
        /// <param name="product">产品</param>
        /// <param name="isMultilin">是否多行模式</param>
        /// <returns>结果信息</returns>
        /// <exception cref="Exception">根据队列添加可能抛出异常</exception>
        public void FindAeProductProhibitedWords(AriseProduct product, TortActionSetting setting, bool isMultilin = true)
        {
            // The check receives the title, the property values chosen by setting.TortFields, and
            // the description text with its tags stripped.
            FindAeProductProhibitedWords(product.CategoryId, product.Subject, GetProhibitedForProperty(product.ProductPropertys, product.ProductSkuInfos, setting), DeTailLocaleCharacterData(product.Details), setting);
        }

        /// <summary>
        /// 白名单：店铺允许的词，排查时跳过
        /// </summary>
        private string[] WhiteWords { get; set; }

        /// <summary>
        /// 获取白名单
        /// </summary>
        public string[] GetWhiteWords()
        {
            // A null response from the service becomes an empty array, so WhiteWords is never null
            // after this call.
            WhiteWords = ApiClient.GetProhibitedClient().GetWhiteWordsByShop(CurrentShop.ShopId)?.Select(s => s.Word).ToArray() ?? new string[0];
            return WhiteWords;
        }

        /// <summary>
        /// Throws ProhibitedException listing each of the platform's prohibited words, white-listed
        /// ones aside, that stands as a whole word (any case) in the title, a property value or the
        /// description; NoCheck checks nothing.
        /// </summary>
        private void FindAeProductProhibitedWords(long categoryId, string subject, string[] productProperties, string detail, TortActionSetting setting)
        {
            if (setting.SelectTortActionType == TortActionType.NoCheck)
                return;
            // WhiteWords is fetched only if it has never been loaded. After that the cached list
            // is reused.
            var whiteWords = WhiteWords ?? GetWhiteWords();
            // A null word list is treated as empty, so no exception is raised.
            var words = ApiClient.GetProhibitedClient().GetProhibitedWords(CurrentShop.ShopType) ?? new List<ProhibitedWord>();
            var infos = new List<ProhibitedInfo>();
            // White-list matching ignores case and compares the untrimmed Word. Blank words are
            // skipped.
            foreach (var word in words.Where(w => !string.IsNullOrWhiteSpace(w.Word) && !whiteWords.Contains(w.Word, StringComparer.OrdinalIgnoreCase)))
            {
                // The lookarounds require a non-word character or the text edge on both sides.
                // With word "Apple", "apple pie" and "(Apple)" match, but "Pineapple" does not.
                var pattern = @"(?<!\w)" + Regex.Escape(word.Word.Trim()) + @"(?!\w)";
                Func<string, bool> contains = text => !string.IsNullOrEmpty(text) && Regex.IsMatch(text, pattern, RegexOptions.IgnoreCase);
                // A word with no types is reported as FORBIDEN_TYPE.
                var types = word.Types != null && word.Types.Length > 0 ? word.Types : new[] { ProhibitedType.FORBIDEN_TYPE };
                // One word can add up to three entries, one each for title, properties and detail.
                if (contains(subject))
                    infos.Add(new ProhibitedInfo(ProhibitedKind.Title, word.Word.Trim(), types));
                if (productProperties != null && productProperties.Any(contains))
                    infos.Add(new ProhibitedInfo(ProhibitedKind.ProductProperties, word.Word.Trim(), types));
                if (contains(detail))
                    infos.Add(new ProhibitedInfo(ProhibitedKind.Detail, word.Word.Trim(), types));
            }
            if (infos.Count > 0)
                throw new ProhibitedException(infos.ToArray());
        }

        private string[] GetProhibitedForProperty(ReadOnlyCollection<AriseProductProperty> propertyList, ReadOnlyCollection<AriseProductSkuInfo> skuProperty, TortActionSetting setting)
        {
            List<string> list = new List<string>();
            // TortFields is a flag set. Each bit adds its source on its own, and with neither bit
            // set the array is empty, so properties never match.
            if ((setting.TortFields & TortField.PropertyIs) > 0)
            {
                getPropertyList(propertyList, list);
            }
            if ((setting.TortFields & TortField.SkuProperty) > 0)
            {
                getSkuPropertyList(skuProperty, list);
            }
            return list.ToArray();
        }
        /// <summary>
        /// 获取产品属性
        /// </summary>
        /// <param name="propertyList"></param>
        /// <param name="productProperties"></param>
        private void getPropertyList(ReadOnlyCollection<AriseProductProperty> propertyList, List<string> productProperties)
        {

            // Only free-text values (AttrValueId <= 0, not blank) are collected. Exact repeats are
            // skipped using List.Contains, which is case-sensitive.
            if (propertyList != null)
            {
                foreach (var currentProductProperty in propertyList)
                {
                    if (currentProductProperty.AttrValueId <= 0 && !string.IsNullOrWhiteSpace(currentProductProperty.AttrValue)
                        && !productProperties.Contains(currentProductProperty.AttrValue))
                    {
                        productProperties.Add(currentProductProperty.AttrValue);
                    }
                }
            }

        }

        private void getSkuPropertyList(ReadOnlyCollection<AriseProductSkuInfo> skus, List<string> productProperties)
        {
            if (skus.IsEmptyAndGreaterThanZero())
            {
                foreach (var sku in skus)
                {
                    if (sku.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var currentProductProperty in sku.ProductPropertys)
                        {
                            // SKU values are not de-duplicated, so repeats simply appear more than
                            // once. Null properties are skipped.
                            if (currentProductProperty != null && currentProductProperty.AttrValueId <= 0 && !string.IsNullOrWhiteSpace(currentProductProperty.AttrValue))
                            {
                                productProperties.Add(currentProductProperty.AttrValue);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 拼接所有的detaillocale字符
        /// </summary>
        /// <returns></returns>
        public static string DeTailLocaleCharacterData(AriseProductDetailInfo[] deTailLocales)
        {
            // Builds one plain-text string from all description locales for word matching.
            List<string> stringList = new List<string>();
            if (deTailLocales.IsEmptyAndGreaterThanZero())
            {
                foreach (var pro in deTailLocales)
                {
                    if (!string.IsNullOrWhiteSpace(pro.WebDetail))
                    {
                        HtmlDocument doc = new HtmlDocument();
                        // Every tag is replaced by a space, so words on either side of a tag stay
                        // separate. "<p>Nike</p><p>Air</p>" becomes " Nike  Air ". Entities are
                        // not decoded.
                        var strText = System.Text.RegularExpressions.Regex.Replace(pro.WebDetail, "<[^>]*>", " ");
                        doc.LoadHtml(pro.WebDetail);
                        stringList.Add(strText);
                    }
                }
            }
            // Locales are joined with a space. An empty or null array gives an empty string.
            return string.Join(" ", stringList);
        }
        #endregion
    }
}
