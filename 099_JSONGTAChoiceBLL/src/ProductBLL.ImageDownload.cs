/*
 * Saves the images of a batch of products into one subfolder per product under a folder the user
 * has chosen. DownloadImagesPath loads each product's local record and picks the SKU properties to
 * use. For each image kind listed in downLoad, it gathers URLs and passes each one to SaveImage.
 * SaveImage builds a file name from the kind, a 1-based number and a suffix, downloads the image,
 * passes the bytes through ImageUtility.ConvertToJPG and writes the file. The task object is
 * checked for pause and given progress text between products, and a failure on one image is shown
 * to the user without stopping the batch.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Collections.Generic;
using HtmlAgilityPack;
using GTA.Collect.Model;
using JSON.GTA.BLL;
using JSON.GTA.Ali.API;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.Entity;
using JSON.GTA.CaptureData;


namespace JSON.GTA.Choice.BLL
{
    public partial class ProductBLL : JSON.GTA.Entity.NotifyPropertyBase
    {
        #region 写入图片
        /// <summary>
        /// 保存产品的图片
        /// </summary>
        /// <param name="aliProductItems">要操作的产品集</param>
        public void DownloadImagesPath(JSON.GTA.Entity.DownLoadWatermark[] downLoad, string selectedPath, ChoiceProductSimply[] aliProductItems, JSON.GTA.Tasks.GTATask task)
        {
            // The chosen root folder must already exist; only the per-product subfolders are
            // created here.
            if (!Directory.Exists(selectedPath))
            {
                throw new Exception("选择保存的文件夹不存在");
            }
            // The counter is incremented before it is formatted, so for 3 products the messages
            // read 1/3, 2/3 and 3/3.
            int productIndex = 0;
            foreach (var p in aliProductItems)
            {
                // This category flag decides which SKU image source feeds which kind: when true,
                // AttrImage files come from SkuImages and AttrMarketImage files from CustomImage,
                // and when false the two are swapped.
                bool isIncludePriceRanges = ProductCategoryBLL.GetColourAtla(p.CategoryId);
                // The pause check runs once per product, before any of that product's downloads,
                // so a pause takes effect between products.
                task.CheckIsPause();
                task.Message = string.Format("正在下载第 {0}/{1} 个产品的图片…", ++productIndex, aliProductItems.Length);

                // The folder is named after the product's local id and is reused if it exists, so
                // a repeated run writes into the same folder.
                string productPath = Path.Combine(selectedPath, p.ProLocalId.ToString());
                if (!Directory.Exists(productPath))
                {
                    Directory.CreateDirectory(productPath);
                }

                var productInfo = this.QureyLocalProductById(p.ProLocalId);
                // Keeps only SKU attributes of the category whose CustomPic flag is set.
                var attr2ForCustomPic = ProductCategoryBLL.GetProductAttributes(productInfo.CategoryId, false, true).Where(i => i is AliProductAttribute2ForSku && (i as AliProductAttribute2ForSku).CustomPic);
                // By default every SKU property of the product is used, in its stored order; this
                // is null when the product has no SKU list.
                var selectedSku = productInfo.SkuPropertyList?.ToList();
                if (productInfo.SkuPropertyList.IsEmptyAndGreaterThanZero() && attr2ForCustomPic.IsEmptyAndGreaterThanZero())
                {
                    // The narrowed list follows attribute order and then each attribute's Values
                    // order, not the product's own order. For example, values [Red, Blue] with
                    // stored properties Blue, Red give Red, Blue. Values with no matching property
                    // are skipped.
                    selectedSku = new List<AliProductSkuProperty>();
                    foreach (var Attribute in attr2ForCustomPic)
                    {
                        var SkuProperties = productInfo.SkuPropertyList.Where(i => i.AttrId == Attribute.Id);
                        if (SkuProperties.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var value in ((AliProductAttribute2ForSku)Attribute).Values)
                            {
                                // Only the first property with a given value id is taken, so
                                // duplicates of the same value add one entry.
                                if (SkuProperties.FirstOrDefault(y => y.AttrValueId == value.Id) != null)
                                {
                                    selectedSku.Add(SkuProperties.FirstOrDefault(y => y.AttrValueId == value.Id));
                                }
                            }
                        }
                    }
                }

                #region 主图
                if (downLoad.Contains(JSON.GTA.Entity.DownLoadWatermark.MarketImage))
                {
                    // Main image x is saved with index x, so the files are numbered from 1 in list
                    // order.
                    var imagePaths = productInfo.Images.Select(o => o.ImageUri).ToArray();
                    if (imagePaths.IsEmptyAndGreaterThanZero())
                    {
                        for (int x = 0; x < imagePaths.Count(); x++)
                        {
                            SaveImage(JSON.GTA.Entity.DownLoadWatermark.MarketImage, productPath, x, imagePaths[x]);
                        }
                    }
                }
                #endregion
                // One counter is shared by the attribute-image and attribute-main-image sections,
                // so numbering continues across them. For example, 3 attribute images are numbered
                // 1 to 3 and the next section starts at 4.
                int count = 0;
                #region 属性图
                if (downLoad.Contains(JSON.GTA.Entity.DownLoadWatermark.AttrImage))
                {
                    // With the flag set, every non-blank URL in each SKU's SkuImages list is
                    // saved; otherwise only the single CustomImage of each SKU is saved.
                    if (isIncludePriceRanges)
                    {
                        if (selectedSku.IsEmptyAndGreaterThanZero())
                        {
                            for (int x = 0; x < selectedSku.Count; x++)
                            {
                                var item = selectedSku[x];
                                if (item.SkuImages.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var skuImages in item.SkuImages)
                                    {
                                        if (!string.IsNullOrWhiteSpace(skuImages.ImageUri))
                                        {
                                            // The suffix joins CustomAttrValue, the running count
                                            // and AttrValueId. With "Red", count 2 and id 77, a
                                            // .jpg URL gives "AttrImage3_Red277.jpg".
                                            SaveImage(JSON.GTA.Entity.DownLoadWatermark.AttrImage, productPath, count, skuImages.ImageUri, item.CustomAttrValue + count.ToString() + item.AttrValueId.ToString());
                                            count++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (selectedSku.IsEmptyAndGreaterThanZero())
                        {
                            for (int x = 0; x < selectedSku.Count; x++)
                            {
                                var item = selectedSku[x];
                                if (item.CustomImage != null && !string.IsNullOrWhiteSpace(item.CustomImage.ImageUri))
                                {
                                    // The suffix here leaves out the count, but the count still
                                    // appears in the number after the kind name.
                                    SaveImage(JSON.GTA.Entity.DownLoadWatermark.AttrImage, productPath, count, item.CustomImage.ImageUri, item.CustomAttrValue + item.AttrValueId.ToString());
                                    count++;
                                }
                            }
                        }
                    }
                }
                #endregion
                #region 属性主图
                if (downLoad.Contains(JSON.GTA.Entity.DownLoadWatermark.AttrMarketImage))
                {
                    // This section uses the opposite source from the attribute-image section for
                    // the same flag value.
                    if (!isIncludePriceRanges)
                    {
                        if (selectedSku.IsEmptyAndGreaterThanZero())
                        {
                            for (int x = 0; x < selectedSku.Count; x++)
                            {
                                var item = selectedSku[x];
                                if (item.SkuImages.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var skuImages in item.SkuImages)
                                    {
                                        if (!string.IsNullOrWhiteSpace(skuImages.ImageUri))
                                        {
                                            SaveImage(JSON.GTA.Entity.DownLoadWatermark.AttrMarketImage, productPath, count, skuImages.ImageUri, item.CustomAttrValue + count.ToString() + item.AttrValueId.ToString());
                                            count++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (selectedSku.IsEmptyAndGreaterThanZero())
                        {
                            for (int x = 0; x < selectedSku.Count; x++)
                            {
                                var item = selectedSku[x];
                                if (item.CustomImage != null && !string.IsNullOrWhiteSpace(item.CustomImage.ImageUri))
                                {
                                    SaveImage(JSON.GTA.Entity.DownLoadWatermark.AttrMarketImage, productPath, count, item.CustomImage.ImageUri, item.CustomAttrValue + count.ToString() + item.AttrValueId.ToString());
                                    count++;
                                }
                            }
                        }
                    }
                }
                #endregion
                #region 描述图片
                if (downLoad.Contains(JSON.GTA.Entity.DownLoadWatermark.Description))
                {
                    // The description counter starts at 0 and runs on across every detail source
                    // and across both the web and the mobile lists.
                    var index = 0;
                    foreach (var item in productInfo.DetailSourceList)
                    {
                        if (item.WebDetail.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var detail in item.WebDetail)
                            {
                                if (detail is ProductDetailNewForImge)
                                {
                                    var detailForImages = detail as ProductDetailNewForImge;
                                    // The null-conditional chain leaves paths null when the item
                                    // has no image list; blank URLs are dropped before saving.
                                    var paths = detailForImages?.Images?.Where(w => !String.IsNullOrWhiteSpace(w.ImgUrl))?.Select(s => s.ImgUrl)?.ToList();
                                    if (paths.IsEmptyAndGreaterThanZero())
                                    {
                                        for (int x = 0; x < paths.Count(); x++)
                                        {
                                            // Description images are saved under the AttrImage
                                            // kind with no custom value, so each gets a random
                                            // suffix and its own numbering.
                                            SaveImage(JSON.GTA.Entity.DownLoadWatermark.AttrImage, productPath, index, paths[x]);
                                            index++;
                                        }
                                    }
                                }
                                else if (detail is ProductDetailNewFroTextImage)
                                {
                                    var detailForImages = detail as ProductDetailNewFroTextImage;
                                    var paths = detailForImages?.Images?.Where(w => !String.IsNullOrWhiteSpace(w.ImgUrl))?.Select(s => s.ImgUrl)?.ToList();
                                    if (paths.IsEmptyAndGreaterThanZero())
                                    {
                                        for (int x = 0; x < paths.Count(); x++)
                                        {
                                            SaveImage(JSON.GTA.Entity.DownLoadWatermark.AttrImage, productPath, index, paths[x]);
                                            index++;
                                        }
                                    }
                                }
                                else if (detail is ProductDetailNewForHtml)
                                {
                                    var detailForHtmls = detail as ProductDetailNewForHtml;
                                    if (!string.IsNullOrWhiteSpace(detailForHtmls.Contents))
                                    {
                                        HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                                        doc.LoadHtml(detailForHtmls.Contents);
                                        // HtmlAgilityPack returns null rather than an empty
                                        // collection when no img node matches, hence the check.
                                        var imageNodes = doc.DocumentNode.SelectNodes("//img");
                                        if (imageNodes != null)
                                        {
                                            foreach (var imageNode in imageNodes)
                                            {
                                                // Entities in the src attribute are decoded first,
                                                // so a URL written as &amp; in the HTML is fetched
                                                // with a plain &.
                                                var imagePath = HttpUtility.HtmlDecode(imageNode.GetAttributeValue("src", String.Empty));
                                                if (!string.IsNullOrWhiteSpace(imagePath))
                                                {
                                                    SaveImage(JSON.GTA.Entity.DownLoadWatermark.AttrImage, productPath, index, imagePath);
                                                    index++;
                                                }
                                            }
                                            // The content is written back as the parser
                                            // re-serialises it, so the product's HTML may change
                                            // form even though no src value is altered.
                                            detailForHtmls.Contents = doc.DocumentNode.InnerHtml;
                                        }
                                    }
                                }
                            }
                        }
                        // Only image and text-image items are read from the mobile list; HTML
                        // items there are not scanned.
                        if (item.MobileDetail.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var detail in item.MobileDetail)
                            {
                                if (detail is ProductDetailNewForImge)
                                {
                                    var detailForImages = detail as ProductDetailNewForImge;
                                    var paths = detailForImages?.Images?.Where(w => !String.IsNullOrWhiteSpace(w.ImgUrl))?.Select(s => s.ImgUrl)?.ToList();
                                    if (paths.IsEmptyAndGreaterThanZero())
                                    {
                                        for (int x = 0; x < paths.Count(); x++)
                                        {
                                            SaveImage(JSON.GTA.Entity.DownLoadWatermark.AttrImage, productPath, index, paths[x]);
                                            index++;
                                        }
                                    }
                                }
                                else if (detail is ProductDetailNewFroTextImage)
                                {
                                    var detailForImages = detail as ProductDetailNewFroTextImage;
                                    var paths = detailForImages?.Images?.Where(w => !String.IsNullOrWhiteSpace(w.ImgUrl))?.Select(s => s.ImgUrl)?.ToList();
                                    if (paths.IsEmptyAndGreaterThanZero())
                                    {
                                        for (int x = 0; x < paths.Count(); x++)
                                        {
                                            SaveImage(JSON.GTA.Entity.DownLoadWatermark.AttrImage, productPath, index, paths[x]);
                                            index++;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                #endregion
                #region 参数图
                if (downLoad.Contains(JSON.GTA.Entity.DownLoadWatermark.ParameterImage))
                {
                    // Only the first main image is saved as the parameter image, with index 0,
                    // giving "ParameterImage1_" plus a random suffix.
                    var imagePath = productInfo.Images.Select(o => o.ImageUri).ToArray();
                    if (imagePath.IsEmptyAndGreaterThanZero())
                    {
                        SaveImage(JSON.GTA.Entity.DownLoadWatermark.ParameterImage, productPath, 0, imagePath[0]);
                    }
                }
                #endregion
                #region 详情图
                if (downLoad.Contains(JSON.GTA.Entity.DownLoadWatermark.DetailImage))
                {
                    // Detail images come from MarketImageList; the null-conditional chain skips
                    // this section when that list is missing.
                    var imagePath = productInfo.MarketImageList?.Select(o => o.Url)?.ToArray();
                    if (imagePath.IsEmptyAndGreaterThanZero())
                    {
                        var index = 0;
                        foreach (var path in imagePath)
                        {
                            SaveImage(JSON.GTA.Entity.DownLoadWatermark.DetailImage, productPath, index, path);
                            index++;
                        }
                    }
                }
                #endregion
            }
            // The final count is the number of products requested, whatever happened to individual
            // images.
            task.Message = string.Format("已经下载完成 {0} 个产品的图片", aliProductItems.Length);
        }

        /// <summary>
        /// 单张图片处理
        /// </summary>
        public void SaveImage(JSON.GTA.Entity.DownLoadWatermark downLoad, string productPath, int index, string imagePath, string customAttrValue = null)
        {
            // A blank URL is ignored and writes nothing.
            if (!string.IsNullOrWhiteSpace(imagePath))
            {
                // The pattern accepts only a URL ending in a dot followed by letters or
                // whitespace, and is applied to the whole URL.
                Regex extensionPattern = new Regex(@"\.[a-zA-Z\s]+$");
                string extension = Path.GetExtension(imagePath);
                // The extension falls back to ".jpg" when the URL has a query string or digits
                // after the dot. For example, "a.jpg?w=1" and "a.mp4" both get ".jpg", while
                // "a.png" keeps ".png".
                if (string.IsNullOrWhiteSpace(extension) || !extensionPattern.IsMatch(imagePath))
                {
                    extension = ".jpg";
                }
                // Everything from naming to writing is inside the try, so a download or write
                // failure affects only this image.
                try
                {
                    string filePath = string.Empty;
                    if (string.IsNullOrWhiteSpace(customAttrValue))
                    {
                        // Without a custom value the name is the kind, the 1-based index, an
                        // underscore, 8 random characters and the extension, for example
                        // "MarketImage1_" plus 8 characters plus ".png". The random part makes
                        // clashes between runs unlikely.
                        filePath = Path.Combine(productPath, string.Format("{0}{1}_{2}{3}", downLoad.ToString(), index + 1, StringUtility.BuildRandomString(8), extension));
                    }
                    else
                    {
                        filePath = Path.Combine(productPath, string.Format("{0}{1}_{2}{3}", downLoad.ToString(), index + 1, customAttrValue, extension));
                    }
                    // File.WriteAllBytes replaces any existing file with the same name. The
                    // extension is taken from the URL even though the bytes have passed through
                    // ConvertToJPG.
                    File.WriteAllBytes(filePath, ImageUtility.ConvertToJPG(ImageUtility.DownloadImage(imagePath)));
                }
                catch (Exception imageEx)
                {
                    // The exception is shown to the user and then swallowed, so the calling loop
                    // moves on to the next image.
                    UserInterfaceFactory.Message.ShowMessage(imageEx.Message);
                }
            }
        }
        #endregion
    }
}
