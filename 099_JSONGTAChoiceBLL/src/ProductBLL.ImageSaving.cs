/*
 * Copies, downloads and watermarks the images of a ChoiceProductInfo into per-product folders,
 * then rewrites the product's image references to point at the saved files. SaveAllImage handles
 * main, SKU, marketing and description images in turn, and downLoadImageWay decides which groups
 * run. Every file goes through SaveImage, which either copies a local file or downloads a remote
 * one and may draw a watermark. Description images go through tryImageSave, whose dictionary is
 * shared across the web and mobile detail blocks so one source image is saved only once. When a
 * save fails, the original reference is kept or the item is marked as failed instead of throwing.
 */
namespace JSON.GTA.Choice.BLL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Web;

    using JSON.GTA.BLL;
    using JSON.GTA.Entity;
    using JSON.GTA.Ali.Entity;
    using JSON.GTA.Choice.Entity;
    using JSON.GTA.Choice.API;
    using JSON.GTA.Utilities;
    using HtmlAgilityPack;
    using JSON.GTA.API.Contract;

    /// <summary>
    ///     淘宝产品BLL
    /// </summary>
    public partial class ProductBLL : NotifyPropertyBase
    {
        #region 保存图片处理

        /// <summary>
        /// Replaces each selected image group on the product in place. The groups are main images
        /// under pImg, SKU images under sImg, marketing images under MImg and description images
        /// under dImgNew, all beneath the product's image folder. When isFileExists is true, a
        /// group is only processed if ValidationImageExists accepts its URIs; otherwise it is
        /// processed unconditionally.
        /// </summary>
        private void SaveAllImage(ChoiceProductInfo product, bool isDownloadImage, DownLoadWatermark[] downLoadImageWay, bool isFileExists, bool isBatchSave, OnlineShop shop = null)
        {
            // The watermark configuration is fetched once and reused by every SaveImage call in
            // this method. Whether a given call actually draws a watermark also depends on the
            // image type string passed in.
            var watermark = JSON.GTA.BLL.ImageWaterMark.EnsureInstance(CurrentShop);
            string productImagePath = GetProductImagePath(product);

            #region 第一更图片保存
            // Main images are saved under any of three modes. In mizhu mode only the first image
            // is re-saved, as the loop below shows.
            bool needProductImage = downLoadImageWay.Contains(DownLoadWatermark.NoWatermarkProductImage) || downLoadImageWay.Contains(DownLoadWatermark.WithWatermarkProductImage) || downLoadImageWay.Contains(DownLoadWatermark.mizhu);
            if (product.Images != null && product.Images.Length > 0 && needProductImage)
            {
                List<string> productImageUri = product.Images.Where(w => !string.IsNullOrWhiteSpace(w.ImageUri)).Select(s => s.ImageUri).ToList();
                if (!isFileExists || ValidationImageExists(productImageUri))
                {
                    // A fresh array is built, and product.Images is swapped in only after the
                    // loop. Main images are named PImg1_, PImg2_ and so on, because the prefix
                    // uses i + 1.
                    AliProductImage[] productImages = new AliProductImage[product.Images.Length];
                    // Despite its name, this path is the main-image folder for every mode, not
                    // only mizhu.
                    string mizhupath = Path.Combine(productImagePath, "pImg");
                    for (int i = 0; i < product.Images.Length; i++)
                    {
                        if (downLoadImageWay.Contains(DownLoadWatermark.mizhu))
                        {
                            if (i == 0)
                            {
                                //保存蜜猪图片
                                productImages[i] = AliProductImage.Create(SaveImage(product.Images[i].ImageUri, true, watermark, mizhupath, string.Format("PImg{0}_", i + 1), isDownloadImage, "主图", product.GetMinPrice(), isBatchSave));
                            }
                            else
                            {
                                // In mizhu mode, images after the first keep their original object
                                // and URI untouched.
                                productImages[i] = product.Images[i];
                            }
                        }
                        else
                        {
                            // Outside mizhu mode every main image is re-saved. When SaveImage
                            // fails it returns the original URI, so the slot still holds a usable
                            // reference.
                            productImages[i] = AliProductImage.Create(SaveImage(product.Images[i].ImageUri, true, watermark, mizhupath, string.Format("PImg{0}_", i + 1), isDownloadImage, "主图", product.GetMinPrice(), isBatchSave));
                        }
                        // AliProductImage.Create builds a new object, so the upload-failure flag
                        // is copied back from the source image. Without this the flag would be
                        // lost on every save.
                        productImages[i].IsUploadFail = product.Images[i].IsUploadFail;
                    }
                    product.Images = productImages;
                }
            }
            #endregion

            #region sku图片保存

            // Custom and per-SKU images share the sImg folder. Both also use the SKU's
            // CustomAttrValue plus "_" as the file prefix.
            string skuImagePath = Path.Combine(productImagePath, "sImg");

            List<KeyValuePair<AliProductSkuProperty, AliProductImage>> BackForGradeSkuImage = new List<KeyValuePair<AliProductSkuProperty, AliProductImage>>();
            // The SKU group is triggered by NoWatermarkProductImage or WithWatermarkSkuImage.
            bool needSkuImage = downLoadImageWay.Contains(DownLoadWatermark.NoWatermarkProductImage) || downLoadImageWay.Contains(DownLoadWatermark.WithWatermarkSkuImage) ;
            if (product.SkuPropertyList != null && needSkuImage)
            {
                // Only non-blank custom-image URIs are validated. The per-SKU SkuImages are not
                // included in this existence check.
                var skuuri = product.SkuPropertyList.Where(c => c.CustomImage != null).Select(s => s.CustomImage).Where(w => !string.IsNullOrWhiteSpace(w.ImageUri)).Select(m => m.ImageUri).ToList();
                if (!isFileExists || ValidationImageExists( skuuri))
                {
                    foreach (var skuProperty in product.SkuPropertyList)
                    {
                        if (skuProperty.CustomImage != null)
                        {
                            // The saved custom image is not assigned to the property here. It is
                            // collected and written back after the loop, for the reason given
                            // below.
                            AliProductImage skuCustomImage = AliProductImage.Create(SaveImage(skuProperty.CustomImage.ImageUri, true, watermark, skuImagePath, skuProperty.CustomAttrValue + "_", isDownloadImage, "SKU图片", product.GetMinPrice(), isBatchSave));
                            skuCustomImage.IsUploadFail = skuProperty.CustomImage.IsUploadFail;
                            //以下两个列表为了解决skuimage和customimage会同时存在一个文件夹导致一个会添加水印
                            //    但是两个具有不同的platformReference导致产生了两次图片上传的问题，下边会弃用customImage的方式
                            BackForGradeSkuImage.Add(new KeyValuePair<AliProductSkuProperty, AliProductImage>(skuProperty, skuCustomImage));
                        }

                        if (skuProperty.SkuImages.IsEmptyAndGreaterThanZero())
                        {
                            // The images are copied to a list so entries can be replaced by index
                            // and then written back as a new array.
                            var skuimagequery = skuProperty.SkuImages.ToList();
                            for (int i = 0; i < skuimagequery.Count(); i++)
                            {
                                // Null entries and blank URIs are left as they are. Only entries
                                // with a real URI are re-saved, and each keeps its previous
                                // IsUploadFail value.
                                if (!string.IsNullOrWhiteSpace(skuimagequery[i]?.ImageUri))
                                {
                                    var wasUploadFail = skuimagequery[i].IsUploadFail;
                                    skuimagequery[i] = AliProductImage.Create(SaveImage(skuimagequery[i].ImageUri, true, watermark, skuImagePath, skuProperty.CustomAttrValue + "_", isDownloadImage, "SKU图片", product.GetMinPrice(), isBatchSave));
                                    skuimagequery[i].IsUploadFail = wasUploadFail;
                                }
                            }
                            skuProperty.SkuImages = skuimagequery.ToArray();
                        }
                    }
                }

                // This runs even when validation rejected the SKU group. In that case the list is
                // empty and no CustomImage changes.
                foreach (var kVOfGradeProperty in BackForGradeSkuImage)
                {
                    kVOfGradeProperty.Key.CustomImage = kVOfGradeProperty.Value;
                }
            }

            #endregion

            #region 营销图片保存
            // Marketing images are validated one by one rather than as a group. A missing image is
            // skipped and keeps its original URL.
            bool needMarketImage = (downLoadImageWay.Contains(DownLoadWatermark.NoWatermarkProductImage) || downLoadImageWay.Contains(DownLoadWatermark.MarketImage));
            if (product.MarketImageList.IsEmptyAndGreaterThanZero() && needMarketImage)
            {
                foreach (var image in product.MarketImageList)
                {
                    if (isFileExists)
                    {
                        if (!ValidationImageExists( new List<string>() { image.Url}))
                        {
                            continue;
                        }
                    }
                    string marketImagePath = Path.Combine(productImagePath, "MImg");
                    // isWatermark is false and the prefix is empty, so marketing images are never
                    // watermarked. The random name has no prefix.
                    image.Url = SaveImage(image.Url, false, watermark, marketImagePath, string.Empty, isDownloadImage, "营销图片", product.GetMinPrice(), isBatchSave);
                }
            }
            #endregion

            #region 详情图片保存

            bool needDestImage = downLoadImageWay.Contains(DownLoadWatermark.NoWatermarkProductImage) || downLoadImageWay.Contains(DownLoadWatermark.NoWatermarkDescribeImage);
            if (needDestImage && product.DetailSourceList.IsEmptyAndGreaterThanZero())
            {
                // This counter feeds only the HTML branch's file names. DescribeImagesSave
                // receives it by value, so numbering inside that method starts again from the
                // value passed in.
                var imgDisImageNum = 0;

                string disDesImagePath = Path.Combine(productImagePath, "dImgNew");
                // This is a cache from source URI or content key to saved path. It is shared by
                // web and mobile blocks across all detail locales, so the same picture is written
                // to disk once.
                var keyValuePairs = new Dictionary<string, string>();

                // The locales are copied into a List so the per-locale edits below land in one
                // collection. That collection then becomes the new DetailSourceList.
                List<DeTailLocale> detail = product.DetailSourceList.ToList(); //这样写是为了表面多层列表无法同步的问题 
                foreach (var item in detail)
                {
                    if (item.WebDetail.IsEmptyAndGreaterThanZero())
                    {
                        for (int j = 0; j < item.WebDetail.Count(); j++)
                        {
                            if (item.WebDetail[j] is ProductDetailNewForImge)
                            {
                                var forimge = item.WebDetail[j] as ProductDetailNewForImge;
                                if (forimge != null)
                                {
                                    if (!isFileExists || ValidationImageExists(forimge.Images?.Where(w => !string.IsNullOrWhiteSpace(w.ImgUrl)).Select(s => s.ImgUrl).ToList()))
                                    {
                                        DescribeImagesSave(forimge.Images, imgDisImageNum, isDownloadImage, watermark, disDesImagePath, keyValuePairs, false, product.GetMinPrice(), isBatchSave);
                                    }

                                    // After saving, an image block for which
                                    // IsEmptyAndGreaterThanZero is false is removed from the web
                                    // detail. j is decremented so the element that shifts into
                                    // slot j is not skipped.
                                    if (!forimge.Images.IsEmptyAndGreaterThanZero())
                                    {
                                        item.WebDetail.Remove(item.WebDetail[j]);
                                        j--;
                                    }
                                }
                            }
                            else if (item.WebDetail[j] is ProductDetailNewFroTextImage)
                            {
                                var forimge = item.WebDetail[j] as ProductDetailNewFroTextImage;
                                if (forimge != null)
                                {
                                    // Text-with-image blocks are saved like image blocks but are
                                    // never removed, even when they end up with no images.
                                    if (!isFileExists || ValidationImageExists(forimge.Images?.Where(w => !string.IsNullOrWhiteSpace(w.ImgUrl)).Select(s => s.ImgUrl).ToList()))
                                    {
                                        DescribeImagesSave(forimge.Images, imgDisImageNum, isDownloadImage, watermark, disDesImagePath, keyValuePairs, false, product.GetMinPrice(), isBatchSave);
                                    }
                                }
                            }
                            else if (item.WebDetail[j] is ProductDetailNewForHtml)
                            {
                                var html = item.WebDetail[j] as ProductDetailNewForHtml;
                                if (!string.IsNullOrWhiteSpace(html.Contents))
                                {
                                    HtmlDocument doc = new HtmlDocument();
                                    doc.LoadHtml(html.Contents);
                                    // HtmlAgilityPack's SelectNodes returns null rather than an
                                    // empty collection when nothing matches, hence the null check.
                                    HtmlNodeCollection imgs = doc.DocumentNode.SelectNodes("//img");
                                    if (imgs != null)
                                    {
                                        foreach (var img in imgs)
                                        {
                                            string src = HttpUtility.HtmlDecode(img.GetAttributeValue("src", string.Empty));
                                            string style = HttpUtility.HtmlDecode(img.GetAttributeValue("style", string.Empty));
                                            // Images hidden with display:none or overflow:hidden;
                                            // are not saved. Their src is blanked, which removes
                                            // them from the rewritten HTML's content.
                                            if (style.Contains("display:none") || style.Contains("overflow:hidden;"))
                                            {
                                                img.SetAttributeValue("src", string.Empty);
                                            }
                                            else if (!string.IsNullOrWhiteSpace(src))
                                            {
                                                if (isFileExists)
                                                {
                                                    // Each HTML image is validated on its own. A failing
                                                    // one keeps its original src and attributes.
                                                    if (!ValidationImageExists( new List<string>() { src}))
                                                    {
                                                        continue;
                                                    }
                                                }
                                                bool isWatermark = true;
                                                // The counter is bumped before use, and the name
                                                // adds one more. For example, the first HTML image
                                                // of the product becomes DImgNew2_, the second
                                                // DImgNew3_.
                                                imgDisImageNum++;
                                                try
                                                {
                                                    src = tryImageSave(src, isWatermark, watermark, disDesImagePath, string.Format("DImgNew{0}_", imgDisImageNum + 1), isDownloadImage, "描述图片", keyValuePairs, product.GetMinPrice(), isBatchSave);

                                                    // On a successful save, an image that an earlier
                                                    // attempt had marked with the failure class gets the
                                                    // class and title it had before. These were stashed
                                                    // in g-class and g-title.
                                                    if (img.GetAttributeValue("class", string.Empty) == DetailUploadFailClassName)
                                                    {
                                                        img.SetAttributeValue("class", img.GetAttributeValue("g-class", string.Empty));
                                                        img.SetAttributeValue("title", img.GetAttributeValue("g-title", string.Empty));
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // On failure the img is tagged with
                                                    // DetailUploadFailClassName, and the error text is
                                                    // put in its title. Its own class and title are
                                                    // first moved to g-class and g-title so a later
                                                    // success can restore them.
                                                    string class_ = img.GetAttributeValue("class", string.Empty);
                                                    if (!string.IsNullOrWhiteSpace(class_))
                                                    {
                                                        if (class_ == DetailUploadFailClassName)
                                                        {
                                                            // If the image was already marked failed, its title
                                                            // holds the previous error. Clearing it keeps that
                                                            // error from overwriting the stashed g-title below,
                                                            // since an empty title is not copied.
                                                            img.SetAttributeValue("title", string.Empty); //清空title
                                                        }
                                                        else
                                                        {
                                                            img.SetAttributeValue("g-class", class_);
                                                        }
                                                    }
                                                    img.SetAttributeValue("class", DetailUploadFailClassName);

                                                    string title_ = img.GetAttributeValue("title", string.Empty);
                                                    if (!string.IsNullOrWhiteSpace(title_))
                                                    {
                                                        img.SetAttributeValue("g-title", title_);
                                                    }
                                                    img.SetAttributeValue("title", HttpUtility.HtmlEncode(ex.Message));
                                                }
                                                // The src is written back whether the save succeeded
                                                // or not. On failure, src still holds the original
                                                // value because tryImageSave threw before the
                                                // assignment.
                                                img.SetAttributeValue("src", HttpUtility.HtmlEncode(src));
                                                if (isWatermark)
                                                {
                                                    // isWatermark is always true here, so any watermark
                                                    // attribute is stripped from every processed image.
                                                    img.Attributes.Remove("watermark");
                                                }
                                            }
                                        }
                                        // The edited DOM is serialized back into the block.
                                        // Without this, none of the src or class changes would
                                        // reach the product.
                                        html.Contents = doc.DocumentNode.InnerHtml;
                                    }
                                }
                            }
                        }
                    }

                    // Mobile detail images are saved without the isFileExists validation used for
                    // web blocks. They share the same cache, so images already saved for the web
                    // detail reuse those paths.
                    if (item.MobileDetail.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var mobileDetail in item.MobileDetail)
                        {
                            if ( mobileDetail is ProductDetailNewForImge)
                            {
                                ProductDetailNewForImge imageDetail = mobileDetail as ProductDetailNewForImge;
                                if (imageDetail != null)
                                {
                                    DescribeImagesSave(imageDetail.Images, imgDisImageNum, isDownloadImage, watermark, disDesImagePath, keyValuePairs, true, product.GetMinPrice(), isBatchSave);
                                }
                            }
                            else if (mobileDetail is ProductDetailNewFroTextImage)
                            {
                                ProductDetailNewFroTextImage textImageDetail = mobileDetail as ProductDetailNewFroTextImage;
                                if (textImageDetail != null)
                                {
                                    DescribeImagesSave(textImageDetail.Images, imgDisImageNum, isDownloadImage, watermark, disDesImagePath, keyValuePairs, true, product.GetMinPrice(), isBatchSave);
                                }
                            }
                        }
                    }
                }
                // The edited list replaces the product's detail collection, wrapped read-only.
                product.DetailSourceList = new System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>(detail);
            }
            #endregion
        }

        /// <summary>
        /// Saves each image in the array through tryImageSave and rewrites its ImgUrl. The item's
        /// IsThereAre flag records whether the save went through. i starts at the caller's value
        /// and is incremented before naming. For example, with i = 0 the first file gets the
        /// DImgNew2_ prefix. Any exception leaves ImgUrl unchanged and sets IsThereAre to false.
        /// </summary>
        public void DescribeImagesSave(MobileDetailForImageItem[] Images, int i, bool isDownloadImage, ImageWaterMark watermark, string detailImagePath, Dictionary<string, string> keyValuePairs, bool IsMobileDescription, double minPrice, bool isBatchSave)
        {
            if (Images.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in Images)
                {
                    try
                    {
                        item.IsThereAre = true;
                        i++;
                        string sourceImageUri = tryImageSave(item.ImgUrl, true, watermark, detailImagePath, string.Format("DImgNew{0}_", i + 1), isDownloadImage, "描述图片", keyValuePairs, minPrice, isBatchSave);
                        // A source inside the temp-images folder is deleted once it has been saved
                        // under a different path. This does not happen in batch mode, and deletion
                        // errors are ignored. Batch saves keep temp files, presumably for reuse by
                        // later products.
                        if (item.ImgUrl.Contains(AppUtility.Temp_Images) && !isBatchSave && sourceImageUri != item.ImgUrl)
                        {
                            try
                            {
                                File.Delete(item.ImgUrl);
                            }
                            catch { }
                        }
                        item.ImgUrl = sourceImageUri;
                    }
                    catch (Exception)
                    {
                        item.IsThereAre = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cache key for an image. Remote URLs are their own key, while loopback URIs
        /// are keyed by the MD5 of the file content. This lets identical local files under
        /// different names match one entry. new Uri throws on a string that is not an absolute URI,
        /// and callers catch that.
        /// </summary>
        public string GetImageKey(string imageUrl)
        {
            string imageKey = imageUrl;

            Uri sourceImageUri = new Uri(imageUrl);
            if (sourceImageUri.IsLoopback)
            {
                imageKey = ImageUtility.GetMD5HashFromFile(sourceImageUri.LocalPath);
            }
            return imageKey;
        }

        /// <summary>
        /// Cached wrapper around SaveImage. It looks up the raw URI first, then the content key,
        /// and saves only on a miss. The result is stored under both the key and the raw URI, so
        /// later lookups of either form hit. A blank URI is returned as-is without touching the
        /// cache.
        /// </summary>
        private string tryImageSave(string sourceImageUri, bool isWatermark, ImageWaterMark watermark, string imagePath, string prefixName, bool isDownloadImage, string ImageType, Dictionary<string, string> imgDicy,double minPrice,bool isBatchSave)
        {
            if (string.IsNullOrWhiteSpace(sourceImageUri))
            {
                return sourceImageUri;
            }
            string result;
            if (!imgDicy.TryGetValue(sourceImageUri, out result))
            {
               string imageKey =GetImageKey(sourceImageUri);
                if (!imgDicy.TryGetValue(imageKey, out result))
                {
                    result = SaveImage(sourceImageUri, isWatermark, watermark, imagePath, prefixName, isDownloadImage, ImageType, minPrice, isBatchSave);
                    imgDicy.Add(imageKey, result);
                    // For remote URLs the key equals the URI, so it was added on the line above.
                    // This check avoids adding it a second time, which would make Dictionary.Add
                    // throw.
                    if (!imgDicy.ContainsKey(sourceImageUri))
                    {
                        imgDicy.Add(sourceImageUri, result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Retries random 8-character names until one does not exist yet, so existing files are
        /// never overwritten. The result has the form imagePath\prefix + random + extension.
        /// </summary>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            string newFileName;
            do
            {
                newFileName = Path.Combine(imagePath, prefixName + StringUtility.BuildRandomString(8) + extensionName);
            } while (File.Exists(newFileName));
            return newFileName;
        }

        /// <summary>
        /// Returns the path of the saved copy, or the original URI when nothing could be saved. A
        /// URI that is not absolute after completion, a missing local file, a swallowed local-copy
        /// error, or a remote URL with isDownloadImage false all give the original. Local files are
        /// copied under a new random name, remote ones are downloaded and converted to JPEG. A
        /// watermark is drawn only when settings exist, isWatermark is true and ImagePecies lists
        /// this ImageType.
        /// </summary>
        private string SaveImage(string sourceImageUri, bool isWatermark, ImageWaterMark watermark, string imagePath, string prefixName, bool isDownloadImage, string ImageType, double minPrice, bool isBatchSave = false)
        {
            Uri result;
            string completionUri = StringUtility.CompletionUri(sourceImageUri);
            if (Uri.TryCreate(completionUri, UriKind.Absolute, out result))
            {
                // The target folder is created only when something will be written to it: a local
                // file copy or an enabled download.
                if ((result.IsFile || isDownloadImage) && !Directory.Exists(imagePath))
                {
                    Directory.CreateDirectory(imagePath);
                }
                if (result.IsFile)
                {
                    try
                    {
                        if (File.Exists(result.LocalPath))
                        {
                            string extension = Path.GetExtension(result.LocalPath);
                            // Temporary files are stored with a .jpg extension so the saved copy
                            // is recognized as an image.
                            if (extension == ".tmp")
                            {
                                extension = ".jpg";

                            }
                            string newFileName = GetNewFileName(imagePath, prefixName, extension);
                            // This branch is for a source that already sits inside the target
                            // folder, compared case-insensitively as a path prefix.
                            if (result.LocalPath.IndexOf(imagePath, StringComparison.CurrentCultureIgnoreCase) == 0)
                            {
                                if (watermark.Setting != null && isWatermark && watermark.ImagePecies?.Contains(ImageType) == true && result.LocalPath.IndexOf(imagePath, StringComparison.CurrentCultureIgnoreCase) != 0)
                                {
                                    try
                                    {
                                        using (Watermarker watermarker = new Watermarker(result.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                        {
                                            watermarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFileName,minPrice);
                                        }
                                        return newFileName;
                                    }
                                    catch (Exception ex)
                                    {
                                       
                                        File.Copy(result.LocalPath, newFileName);
                                        UserInterfaceFactory.Message.ShowMessage("添加水印失败", string.Format("图片:{0}\r\n异常:{1}", newFileName, ex.Message));
                                        return sourceImageUri;
                                    }
                                }
                                // A file already in the folder is copied only when its name lacks
                                // the expected prefix. When the name already starts with the
                                // prefix, the existing path is returned and no duplicate is made.
                                if (!string.IsNullOrWhiteSpace(prefixName) && Path.GetFileName(result.LocalPath).IndexOf(prefixName, StringComparison.CurrentCultureIgnoreCase) != 0)
                                {
                                    File.Copy(result.LocalPath, newFileName);
                                    if (result.LocalPath.Contains(AppUtility.Temp_Images)&&!isBatchSave)
                                    {
                                        try
                                        {
                                            File.Delete(result.LocalPath);
                                        }
                                        catch { }
                                    }
                                    return newFileName;
                                }
                                return sourceImageUri;
                            }
                            else
                            {
                                // This branch is for a source outside the target folder. It is
                                // either watermarked into the new file or copied as-is. If
                                // watermarking throws, the unwatermarked original is copied
                                // instead and the user is shown a message.
                                if (watermark.Setting != null && isWatermark && watermark.ImagePecies?.Contains(ImageType) == true && result.LocalPath.IndexOf(imagePath, StringComparison.CurrentCultureIgnoreCase) != 0)
                                {
                                    try
                                    {
                                        using (Watermarker watermarker = new Watermarker(result.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                        {
                                            watermarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFileName,minPrice);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        File.Copy(result.LocalPath, newFileName);
                                        UserInterfaceFactory.Message.ShowMessage("添加水印失败", string.Format("图片:{0}\r\n异常:{1}", newFileName, ex.Message));
                                    }
                                }
                                else
                                {
                                    File.Copy(result.LocalPath, newFileName);

                                    if (result.LocalPath.Contains(AppUtility.Temp_Images)&&!isBatchSave)
                                    {
                                        try
                                        {
                                            File.Delete(result.LocalPath);
                                        }
                                        catch { }
                                    }
                                }
                            }
                            return newFileName;
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
                else if (isDownloadImage)
                {
                    try
                    {
                        string newFileName = GetNewFileName(imagePath, prefixName, ".jpg");
                        // Remote images are always stored as JPEG whatever their source format.
                        // Any failure in download, conversion or writing falls through and returns
                        // the original URL.
                        File.WriteAllBytes(newFileName, ImageUtility.ConvertToJPG(ImageUtility.DownloadImage(result.OriginalString)));
                        if (watermark.Setting != null && isWatermark && watermark.ImagePecies?.Contains(ImageType) == true && result.LocalPath.IndexOf(imagePath, StringComparison.CurrentCultureIgnoreCase) != 0)
                        {
                            try
                            {
                                // The watermark is drawn onto the downloaded file itself,
                                // overwriting it. Watermark errors are ignored, so the
                                // unwatermarked download is still returned.
                                using (Watermarker watermarker = new Watermarker(newFileName, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    watermarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFileName,minPrice);
                                }
                            }
                            catch { }
                        }
                        return newFileName;
                    }
                    catch { }
                }
            }
            return sourceImageUri;
        }

        #endregion
    }
}
