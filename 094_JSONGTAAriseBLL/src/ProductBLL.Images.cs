/*
 * Persists collected products locally and manages their image files, keeping the in-memory Datas
 * list in step with the database after each write. SaveOrUpdateLocalProduct resolves the category
 * name and a ProductIdentity, localizes images through the single-product DownloadProductImages,
 * then inserts or updates through _productDAL, writes the mapping file and replaces the matching
 * list entry by ProLocalId. That image overload sends each selected image through SaveImageFrom,
 * which copies, watermarks or downloads it into a per-identity folder and returns the path that
 * replaces the original URL, with GetNewFileName picking an unused name. The batch
 * DownloadProductImages either exports images into a user folder through SaveImage or localizes
 * and re-saves each product, reporting progress on a GTATask. The remaining methods delete image
 * folders and soft- or hard-delete products.
 */
using HtmlAgilityPack;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Net;
using System.IO;
using System.Web;
using System.Text.RegularExpressions;
// 提取依赖
using Cap = GTA.Collect.Model;
//二次引用

namespace JSON.GTA.Arise.BLL
{
    public partial class ProductBLL : NotifyPropertyBase
    {
        #region 保存本地产品数据，辅助构造ProductDataSource
        /// <summary>
        /// 保存产品到本地
        /// </summary>
        /// <param name="product"></param>
        /// <param name="isCover">是否覆盖已有产品,默认覆盖</param>
        /// <returns></returns>
        private bool SaveOrUpdateLocalProduct(AriseProduct product, bool isCover = true, bool isDownloadImg = false)
        {
            // Matching an existing product is tried by ProLocalId first and by ProductId only when
            // that finds nothing; the result decides between insert, full overwrite (isCover) and
            // a status-only update. Any exception goes back to the caller. Returns true on every
            // path that completes.
            try
            {
                //加载类目名称
                var category = this.ProductCategoryBLL.SelectCategory(new long[] { product.CategoryId })?.FirstOrDefault();
                // An unknown category still gets a readable name, e.g. CategoryId 123 becomes
                // "未知类目123".
                if (category != null)
                    product.CategoryName = category.CategoryName;
                else
                    product.CategoryName = string.Format("未知类目{0}", product.CategoryId);

                AriseProductSimply productSimply = null;
                // A ProLocalId of 0 or below means the product has no local row yet, so the lookup
                // by local id is skipped.
                if (product.ProLocalId > 0)
                    productSimply = this.Datas.FirstOrDefaultForThread(f => f.ProLocalId == product.ProLocalId);

                if (productSimply == null)
                {
                    if (product.ProductId != null)
                    {
                        productSimply = this.Datas.FirstOrDefaultForThread(f => f.ProductId == product.ProductId);
                        // When the match goes through ProductId the stored ProductIdentity is
                        // copied over, and a miss sets it to null so a new one is generated next;
                        // a match by ProLocalId leaves the incoming identity as it is.
                        product.ProductIdentity = productSimply?.ProductIdentity;
                    }
                }
                // A product without an identity gets a new GUID with its hyphens removed, 32 hex
                // characters. This must happen before the image step below, because
                // GetProductImagePath builds the image folder from ProductIdentity.
                if (string.IsNullOrWhiteSpace(product.ProductIdentity))
                    product.ProductIdentity = System.Guid.NewGuid().ToString().Replace("-", "").Trim();

                //保存本地图片
                DownloadProductImages(product, isDownloadImg);


                if (productSimply != null)
                {
                    // Overwrite mode takes the local id and Marks from the existing entry so the
                    // update hits the same row and the marks survive, then replaces the list entry
                    // matched on ProLocalId.
                    if (isCover)
                    {
                        product.ProLocalId = productSimply.ProLocalId;
                        product.Marks = productSimply.Marks;
                        this._productDAL.UpdateProduct(product);

                        this.SaveMappingFile(product);

                        var productSimpp = AriseProductSimply.ProductConverSimply(product);
                        this.Datas.InsertOrReplaceForThread(productSimpp, (x, y) => { return x.ProLocalId == y.ProLocalId; });
                        return true;
                    }
                    // In this branch the stored record is kept and only ProductStatus is copied.
                    // The list entry is rebuilt from the stored record.
                    var productDb = this._productDAL.GetOneProduct(productSimply.ProLocalId, MarkBLL.Instance.Items.ToArray());
                    productDb.ProductStatus = product.ProductStatus;
                    this._productDAL.UpdateProduct(productDb);

                    // The mapping file is still written from the incoming product, not from the
                    // stored record.
                    this.SaveMappingFile(product);

                    var storedProductSimp = AriseProductSimply.ProductConverSimply(productDb);
                    this.Datas.InsertOrReplaceForThread(storedProductSimp, (x, y) => { return x.ProLocalId == y.ProLocalId; });
                    return true;
                }

                //没有直接插入
                this._productDAL.SaveProduct(product);

                // The new row is saved first; the mapping file and the list entry follow in the
                // same order as in the update branches.
                this.SaveMappingFile(product);

                var productSimp = AriseProductSimply.ProductConverSimply(product);
                this.Datas.InsertOrReplaceForThread(productSimp, (x, y) => { return x.ProLocalId == y.ProLocalId; });

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Exports one image by URL into productPath, named from the category, the 1-based
        /// position, a random string and an extension. The bytes from ImageUtility.DownloadImage
        /// pass through ImageUtility.ConvertToJPG before being written.
        /// </summary>
        public void SaveImage(DownLoadWatermark downLoad, string productPath, int index, string imagePath)
        {
            // The URL's own extension is used only if the whole string ends in a dot followed by
            // letters or whitespace; a query string such as "photo.png?w=800" fails the regex, so
            // ".jpg" is used.
            Regex regex = new Regex(@"\.[a-zA-Z\s]+$");
            string extension = Path.GetExtension(imagePath);
            if (string.IsNullOrWhiteSpace(extension) || !regex.IsMatch(imagePath))
                extension = ".jpg";

            // For example category pImg with index 2 gives a name starting "pImg3_", followed by
            // the string from BuildRandomString(8) and the extension.
            var fileName = string.Format("{0}{1}_{2}{3}", downLoad.ToString(), index + 1, JSON.GTA.Utilities.StringUtility.BuildRandomString(8), extension);
            var imgBytes = ImageUtility.DownloadImage(imagePath);
            File.WriteAllBytes(Path.Combine(productPath, fileName), ImageUtility.ConvertToJPG(imgBytes));
        }

        /// <summary>
        /// Works on the ids in products and reloads each full record with QureyLocalProductById.
        /// With IsSaveAs the images are exported under selectedPath and the stored product is not
        /// written back; otherwise each product's images are localized into its own image folder
        /// and the product is saved again. Progress text is set on task for each product.
        /// </summary>
        public void DownloadProductImages(DownLoadWatermark[] downLoad, string selectedPath, AriseProductSimply[] products, bool IsSaveAs, GTATask task)
        {
            if (IsSaveAs)
            {
                // index is shared across every product and image category and is never reset, so
                // file numbers keep rising through the whole export; e.g. a first product with two
                // main images and one SKU image writes pImg1, pImg2 and sImg3.
                int index = 0;
                // Select pairs each product with its position so the message can show counts such
                // as 2/10.
                foreach (var data in products.Select((value, i) => new { value, i }))
                {
                    // CheckIsPause runs once per product, before any image of it is fetched.
                    task.CheckIsPause();
                    task.Message = string.Format("正在下载第 {0}/{1} 个产品的网络图片…", data.i + 1, products.Length);
                    var product = QureyLocalProductById(data.value.ProLocalId);

                    // Each product gets a folder named by its ProLocalId under selectedPath, with
                    // one subfolder per requested category.
                    var productPath = Path.Combine(selectedPath, product.ProLocalId.ToString());
                    if (!Directory.Exists(productPath))
                        Directory.CreateDirectory(productPath);

                    if (downLoad.Contains(DownLoadWatermark.pImg))
                    {
                        var pImgPath = Path.Combine(productPath, "pImg");
                        if (!Directory.Exists(pImgPath))
                            Directory.CreateDirectory(pImgPath);

                        if (product.Images.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var img in product.Images)
                            {
                                // Blank or null entries are skipped without using up a number.
                                if (string.IsNullOrWhiteSpace(img?.ImageUri))
                                    continue;
                                SaveImage(DownLoadWatermark.pImg, pImgPath, index, img.ImageUri);
                                index++;
                            }
                        }
                    }

                    if (downLoad.Contains(DownLoadWatermark.sImg))
                    {
                        var sImgPath = Path.Combine(productPath, "sImg");
                        if (!Directory.Exists(sImgPath))
                            Directory.CreateDirectory(sImgPath);

                        if (product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var skuinfo in product.ProductSkuInfos)
                            {
                                if (skuinfo.SkuImages.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var skuImg in skuinfo.SkuImages)
                                    {
                                        if (string.IsNullOrWhiteSpace(skuImg?.ImageUri))
                                            continue;
                                        SaveImage(DownLoadWatermark.sImg, sImgPath, index, skuImg.ImageUri);
                                        index++;
                                    }
                                }
                            }
                        }
                    }

                    //描述图片
                    if (downLoad.Contains(DownLoadWatermark.dImg) && product.Details.IsEmptyAndGreaterThanZero())
                    {
                        // Only non-blank details are parsed, and the dImg folder is created only
                        // when such a detail exists, unlike the other categories whose folders are
                        // created whenever they are requested.
                        foreach (var detail in product.Details)
                        {
                            if (string.IsNullOrWhiteSpace(detail.WebDetail))
                                continue;
                            var dImgPath = Path.Combine(productPath, "dImg");
                            if (!Directory.Exists(dImgPath))
                                Directory.CreateDirectory(dImgPath);

                            HtmlDocument doc = new HtmlDocument();
                            doc.LoadHtml(detail.WebDetail);

                            HtmlNodeCollection imgTagList = doc.DocumentNode.SelectNodes("//img");

                            if (imgTagList != null)
                            {
                                foreach (HtmlNode imgTag in imgTagList)
                                {
                                    // src values are HTML-decoded first, so entity-encoded URLs,
                                    // for example with &amp; in the query, are fetched with plain
                                    // characters.
                                    var imgUrl = HttpUtility.HtmlDecode(imgTag.GetAttributeValue("src", string.Empty));
                                    if (string.IsNullOrWhiteSpace(imgUrl))
                                        continue;

                                    SaveImage(DownLoadWatermark.sImg, dImgPath, index, imgUrl);
                                    index++;
                                }
                                // The detail HTML is re-serialized from the parsed document; in
                                // export mode the product is not saved afterwards.
                                detail.WebDetail = doc.DocumentNode.InnerHtml;
                            }
                        }
                    }

                    if (downLoad.Contains(DownLoadWatermark.MImg))
                    {
                        var mImgPath = Path.Combine(productPath, "MImg");
                        if (!Directory.Exists(mImgPath))
                            Directory.CreateDirectory(mImgPath);

                        if (product.MarketImageList.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var img in product.MarketImageList)
                            {
                                if (string.IsNullOrWhiteSpace(img?.Url))
                                    continue;
                                SaveImage(DownLoadWatermark.MImg, mImgPath, index, img.Url);
                                index++;
                            }
                        }
                    }


                    // Only the first non-blank main image is exported, under the pImg prefix, and
                    // index is not advanced for it.
                    if (downLoad.Contains(DownLoadWatermark.FirstPImg))
                    {
                        var fistPImgPath = Path.Combine(productPath, "FirstPImg");
                        if (!Directory.Exists(fistPImgPath))
                            Directory.CreateDirectory(fistPImgPath);

                        if (product.Images.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var img in product.Images)
                            {
                                if (string.IsNullOrWhiteSpace(img?.ImageUri))
                                    continue;
                                SaveImage(DownLoadWatermark.pImg, fistPImgPath, index, img.ImageUri);
                                break;
                            }
                        }
                    }
                }
                task.Message = string.Format("已经下载完成 {0} 个产品的网络图片", products.Length);
            }
            else
            {
                // Without IsSaveAs each product goes through the single-product overload with
                // downloading enabled and the chosen categories, is updated in the database, and
                // its list entry is replaced by ProLocalId so the list carries the new image
                // paths.
                foreach (var data in products.Select((value, i) => new { value, i }))
                {
                    task.CheckIsPause();
                    task.Message = string.Format("正在下载第 {0}/{1} 个产品的网络图片…", data.i + 1, products.Length);
                    var product = QureyLocalProductById(data.value.ProLocalId);
                    this.DownloadProductImages(product, true, downLoad);
                    _productDAL.UpdateProduct(product);

                    var productSimply = AriseProductSimply.ProductConverSimply(product);

                    this.Datas.InsertOrReplaceForThread(productSimply, (x, y) => { return x.ProLocalId == y.ProLocalId; });
                }
                task.Message = string.Format("已经下载完成 {0} 个产品的网络图片", products.Length);
            }
        }

        /// <summary>
        /// 下载产品打包
        /// </summary>
        /// <param name="product"></param>
        /// <param name="isDownload"></param>
        /// <param name="downLoad"></param>
        public void DownloadProductImages(AriseProduct product, bool isDownload, DownLoadWatermark[] downLoad = null)
        {
            // Rewrites the product's image references in place: each image in a selected category
            // is passed to SaveImageFrom and replaced by the path it returns. A null downLoad
            // selects every category. Files go under GetProductImagePath(ProductIdentity), so the
            // identity must be set first. Nothing is persisted here; callers save the product
            // afterwards.
            if (product == null)
                throw new Exception("产品信息不能为空!");
            var productPath = this.GetProductImagePath(product.ProductIdentity);

            if (!Directory.Exists(productPath))
                Directory.CreateDirectory(productPath);

            // One watermark instance for the current shop serves all images of this product.
            ImageWaterMark watermark = ImageWaterMark.EnsureInstance(CurrentShop);

            if (product.Images.IsEmptyAndGreaterThanZero())
            {
                if (downLoad == null || downLoad.Contains(DownLoadWatermark.pImg))
                {
                    var productPathTemp = Path.Combine(productPath, "PImg");
                    if (!Directory.Exists(productPathTemp))
                        Directory.CreateDirectory(productPathTemp);
                    // The new array keeps the original length and order; blank or null entries are
                    // copied unchanged so positions still line up.
                    AriseProductImage[] prodImages = new AriseProductImage[product.Images.Length];
                    for (int i = 0; i < product.Images.Length; i++)
                    {
                        if (string.IsNullOrWhiteSpace(product.Images[i]?.ImageUri))
                        {
                            prodImages[i] = product.Images[i];
                            continue;
                        }

                        // The prefix uses the 1-based position, e.g. the third image gets
                        // "PImg3_"; GetNewFileName adds a random part so repeated runs do not
                        // collide. The label "主图" is what the watermark settings are checked
                        // against, and the product's minimum price is handed on for drawing.
                        prodImages[i] = AriseProductImage.Create(
                            this.SaveImageFrom(product.Images[i].ImageUri,
                            string.Format("PImg{0}_", i + 1),
                            productPathTemp, isDownload, watermark, "主图", product.GetMinPrice()));
                    }
                    product.Images = prodImages;
                }
            }
            if (product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                if (downLoad == null || downLoad.Contains(DownLoadWatermark.sImg))
                {
                    string skuPath = Path.Combine(productPath, "SImg");
                    if (!Directory.Exists(skuPath))
                        Directory.CreateDirectory(skuPath);

                    AriseProductImage[] skuImages;
                    foreach (var sku in product.ProductSkuInfos)
                    {
                        // SKUs without images are left alone; numbering restarts at 1 for each
                        // SKU, with uniqueness coming from the random part of the name.
                        if (sku.SkuImages == null)
                            continue;
                        if (!sku.SkuImages.Any())
                            continue;

                        skuImages = new AriseProductImage[sku.SkuImages.Length];
                        for (int i = 0; i < sku.SkuImages.Length; i++)
                        {
                            if (string.IsNullOrWhiteSpace(sku.SkuImages[i]?.ImageUri))
                            {
                                skuImages[i] = sku.SkuImages[i];
                                continue;
                            }

                            skuImages[i] = AriseProductImage.Create(
                                this.SaveImageFrom(sku.SkuImages[i].ImageUri,
                                string.Format("SImg{0}_", i + 1),
                                skuPath, isDownload, watermark, "SKU图片", product.GetMinPrice()));
                        }
                        sku.SkuImages = skuImages;
                    }
                }
            }
            if (product.Details.IsEmptyAndGreaterThanZero())
            {
                foreach (var detail in product.Details)
                {
                    // productDetail starts as the original HTML, so a detail with no img tags is
                    // written back unchanged.
                    var productDetail = detail.WebDetail;
                    if (string.IsNullOrWhiteSpace(detail.WebDetail))
                        continue;
                    if (downLoad == null || downLoad.Contains(DownLoadWatermark.dImg))
                    {
                        string productDetailPath = Path.Combine(productPath, "DImg");
                        if (!Directory.Exists(productDetailPath))
                            Directory.CreateDirectory(productDetailPath);

                        HtmlDocument doc = new HtmlDocument();
                        doc.LoadHtml(detail.WebDetail);

                        HtmlNodeCollection imgTags = doc.DocumentNode.SelectNodes("//img");
                        // i is incremented before the name is built, so the first image gets
                        // prefix "DImg2_" and the second "DImg3_"; blank src values do not advance
                        // it.
                        int i = 0;
                        if (imgTags != null)
                        {
                            foreach (var imgTag in imgTags)
                            {
                                var url = HttpUtility.HtmlDecode(imgTag.GetAttributeValue("src", string.Empty));
                                if (string.IsNullOrWhiteSpace(url))
                                    continue;

                                // The watermark attribute is read as a boolean and, when true,
                                // removed after the src is replaced; the new path is HTML-encoded
                                // so it stays valid inside the attribute.
                                var isWaterMark = imgTag.GetAttributeValue("watermark", false);
                                i++;
                                url = this.SaveImageFrom(url,
                                    string.Format("DImg{0}_", i + 1),
                                    productDetailPath, isDownload, watermark, "描述图片", product.GetMinPrice());
                                imgTag.SetAttributeValue("src", HttpUtility.HtmlEncode(url));
                                if (isWaterMark)
                                    imgTag.Attributes.Remove("watermark");
                            }
                            productDetail = doc.DocumentNode.InnerHtml;
                        }
                        detail.WebDetail = productDetail;
                    }
                }
            }
            if (product.MarketImageList.IsEmptyAndGreaterThanZero())
            {
                if (downLoad == null || downLoad.Contains(DownLoadWatermark.MImg))
                {
                    var productPathTemp = Path.Combine(productPath, "MImg");
                    if (!Directory.Exists(productPathTemp))
                        Directory.CreateDirectory(productPathTemp);
                    // Entries whose Url is blank are kept as ImageType-only items, so the rebuilt
                    // list matches the original count and order.
                    var newMarkets = new List<AriseMarketImageInfo>();
                    for (var i = 0; i < product.MarketImageList.Length; i++)
                    {
                        if (string.IsNullOrWhiteSpace(product.MarketImageList[i]?.Url))
                        {
                            newMarkets.Add(new AriseMarketImageInfo() { ImageType = product.MarketImageList[i].ImageType });
                            continue;
                        }
                        var newUrl = this.SaveImageFrom(product.MarketImageList[i].Url,
                                string.Format("MImg{0}_", i + 1),
                                productPathTemp, isDownload, watermark, "营销图", product.GetMinPrice());
                        newMarkets.Add(new AriseMarketImageInfo() { ImageType = product.MarketImageList[i].ImageType, Url = newUrl });
                    }
                    product.MarketImageList = newMarkets.ToArray();
                }
            }
        }

        /// <summary>
        /// 获取图片本地地址
        /// </summary>
        /// <param name="imgUrl"></param>
        /// <param name="fileName"></param>
        /// <param name="saveUrl"></param>
        /// <param name="isDownload"></param>
        /// <param name="watermark"></param>
        /// <param name="imageType"></param>
        /// <param name="minPrice"></param>
        /// <returns></returns>
        public string SaveImageFrom(string imgUrl, string fileName, string saveUrl, bool isDownload, ImageWaterMark watermark, string imageType, double minPrice)
        {
            // Returns the path of a new local file when one is made, and otherwise imgUrl
            // unchanged: for input that does not form an absolute Uri, for local files that do not
            // exist or already lie under saveUrl, and for remote URLs when isDownload is false. A
            // blank imgUrl or fileName throws.
            if (string.IsNullOrWhiteSpace(imgUrl))
                throw new Exception("待下载图片地址为空!");
            if (string.IsNullOrWhiteSpace(fileName))
                throw new Exception("未指定新保存图片名称!");

            var newFileName = GetNewFileName(saveUrl, fileName, Path.GetExtension(imgUrl.Split('?')[0]));

            Uri fileUri;
            // CompletionUri is applied before parsing; input that still is not an absolute URI
            // falls through to the unchanged return.
            if (Uri.TryCreate(imgUrl.CompletionUri(), UriKind.Absolute, out fileUri))
            {
                if (fileUri.IsFile && File.Exists(fileUri.LocalPath))
                {
                    // A local image is watermarked only when the shop's settings list this
                    // imageType in ImagePeciess and the file is not already under saveUrl; the
                    // watermarked result is written to the new name and the source is left as it
                    // is.
                    if (watermark.Setting != null && watermark.Setting.ImagePeciess?.Contains(imageType) == true && !imgUrl.Contains(saveUrl))
                    {
                        using (Watermarker waterMarker = new Watermarker(fileUri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                        {
                            waterMarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFileName, minPrice);
                        }
                        return newFileName;
                    }
                    // Without watermarking, a local file outside saveUrl is copied; one already
                    // under saveUrl keeps its path, so saving the same product again does not
                    // duplicate its images.
                    if (File.Exists(fileUri.LocalPath) && !imgUrl.Contains(saveUrl))
                    {
                        File.Copy(fileUri.LocalPath, newFileName);
                        return newFileName;
                    }
                }
                else if (isDownload)
                {
                    // Remote images are stored as downloaded, with no watermark and no format
                    // conversion. A failed download throws to the caller.
                    using (WebClient web = new WebClient())
                    {
                        var bytes = web.DownloadData(fileUri);
                        File.WriteAllBytes(newFileName, bytes);
                        return newFileName;
                    }
                }
            }
            return imgUrl;
        }

        /// <summary>
        /// 获取新图片名称
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="prefixName"></param>
        /// <param name="extensionName"></param>
        /// <returns></returns>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            // Keeps drawing random names until one does not exist in imagePath; a blank extension
            // becomes ".jpg". The file is not created here, only its path returned.
            string filePath;
            do
            {
                filePath = Path.Combine(imagePath, prefixName + JSON.GTA.Utilities.StringUtility.BuildRandomString(8) + (string.IsNullOrWhiteSpace(extensionName) ? ".jpg" : extensionName));
            } while (File.Exists(filePath));
            return filePath;
        }

        /// <summary>
        /// 删除本地产品图片
        /// </summary>
        /// <param name="productIdentity"></param>
        /// <returns></returns>
        public bool DeleteProductLocalImage(string productIdentity)
        {
            // A blank identity counts as success with nothing deleted. Otherwise each listed
            // subfolder is emptied file by file and then removed, and folders that do not exist
            // are skipped. Returns true whenever it finishes.
            if (string.IsNullOrWhiteSpace(productIdentity))
                return true;
            var productPath = this.GetProductImagePath(productIdentity);
            List<string> dirPathList = new List<string>();
            dirPathList.Add(Path.Combine(productPath, "PImg"));
            dirPathList.Add(Path.Combine(productPath, "SImg"));
            dirPathList.Add(Path.Combine(productPath, "DImg"));
            dirPathList.Add(Path.Combine(productPath, "SDImg"));
            foreach (var item in dirPathList)
            {
                if (Directory.Exists(item))
                {
                    var files = Directory.GetFiles(item)?.ToList();
                    foreach (var file in files)
                    {
                        File.Delete(file);
                    }
                    Directory.Delete(item);
                }
            }
            return true;
        }

        /// <summary>
        /// 删除本地产品信息
        /// </summary>
        /// <param name="proSimply"></param>
        /// <returns></returns>
        public bool SetDeleteProduct(params AriseProductSimply[] proSimply)
        {
            // Soft delete: the DAL marks the rows by ProLocalId, and only if it reports success
            // are the list items flagged and the counts recomputed with IninCount. WaitMessage
            // shows progress such as 3/10. Returns the DAL's result.
            var length = proSimply.Length;
            //设置产品删除
            var boolc = _productDAL.SetDeleteProduct(proSimply.Select(s => s.ProLocalId).ToArray());
            if (boolc)
            {
                for (int i = 0; i < proSimply.Length; i++)
                {
                    this.WaitMessage = string.Format("正在删除...{0}/{1}", i + 1, length);
                    proSimply[i].LocalStatu = ProductLocalStatus.Delete;
                    // The item stays in the list with status Delete, which is a soft delete, and
                    // the counts are recomputed afterwards.
                    this.Datas.InsertOrReplaceForThread(proSimply[i]);
                }

                this.IninCount();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 删除本地产品信息
        /// </summary>
        /// <param name="proSimply"></param>
        /// <returns></returns>
        public bool DeleteProduct(params AriseProductSimply[] proSimply)
        {
            // Hard delete: rows are removed by ProLocalId, and only on success is each item taken
            // out of Datas and its capture mapping file for the current shop deleted. When the DAL
            // call fails it returns false and changes nothing in memory.
            var length = proSimply.Length;
            //delete from db
            if (_productDAL.DeleteProduct(proSimply.Select(s => s.ProLocalId).ToArray()))
            {
                for (int i = 0; i < proSimply.Length; i++)
                {
                    this.WaitMessage = string.Format("正在删除...{0}/{1}", i + 1, length);
                    this.Datas.RemoveForThread(proSimply[i]);
                    //删除映射关系数据
                    CaptureMappingFileBLL.DeleteMappingFile(this.CurrentShop, proSimply[i].ProLocalId);
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
