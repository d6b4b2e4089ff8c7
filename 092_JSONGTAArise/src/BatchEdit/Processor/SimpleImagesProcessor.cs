/*
 * Applies one of three main-image edits chosen at construction: keep only the first N images,
 * remove the N-th image, or watermark the N-th image, where N is the integer argument. The edit
 * type also picks the title and the view template. Watermarking goes through SaveImage, which
 * copies, watermarks or downloads the image into the product's folder under the shop's image path.
 * It returns the new local file name, or the original address when that is not possible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Utilities;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using System.IO;
using JSON.GTA.Entity;
using JSON.GTA.BLL;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class SimpleImagesProcessor : ProcessorBase<AriseProduct, int>
    {
        private readonly ProductImageBatchEdit _editType;
        private readonly OnlineShop _currentShop;

        public SimpleImagesProcessor(OnlineShop currentShop, ProductImageBatchEdit editType)
        {
            _editType = editType;
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return DisplayHelper.GetDisplayName(_editType); }
        }

        public override string DataTemplateKey
        {
            get
            {
                if (_editType == ProductImageBatchEdit.RemoveImages)
                    return "RemoveImagesProcessor";
                if (_editType == ProductImageBatchEdit.RemoveAppointImages)
                    return "RemoveAppointImagesProcessor";
                else if (_editType == ProductImageBatchEdit.Watermarking)
                    return "WatermarkingImagesProcessor";
                // Any other edit type has no template.
                return "";
            }
        }

        protected override int GetArgumentDefault()
        {
            return 1;
        }

        protected override AriseProduct Process(AriseProduct product, int argument)
        {
            string[] OldImages = product.Images != null ? product.Images.Select(i => i.ImageUri).ToArray() : null;
            // A product with no images is skipped.
            if (OldImages == null)
            {
                return product;
            }
            // Example: with six images, argument 3 keeps the first three, while argument 0 or a
            // value at or above the count keeps all of them.
            if (_editType == ProductImageBatchEdit.RemoveImages)
            {
                if (argument > 0 && OldImages.Length > argument)
                    OldImages = OldImages.Take(argument).ToArray();
            }
            else if (_editType == ProductImageBatchEdit.RemoveAppointImages)
            {
                var ImageList = OldImages.ToList();
                // The argument is 1-based: with five images, argument 2 removes the second, and an
                // argument above the count removes nothing.
                if (argument > 0 && OldImages.Length >= argument)
                    ImageList.RemoveAt(argument - 1);
                OldImages = ImageList.ToArray();
            }
            // Watermark mode with argument 0 marks no image.
            if (_editType == ProductImageBatchEdit.Watermarking && argument > 0 && argument <= OldImages.Length)
            {
                string coverImageUri = OldImages[argument - 1];

                var watermark = ImageWaterMark.EnsureInstance(_currentShop);
                // Images for a product go under a folder named by its ProductIdentity. New file
                // names start with PImg plus the position, such as PImg1_ for the first image, and
                // the product's minimum price is passed to the watermark drawing.
                string path = GetProductImagePath(product.ProductIdentity);
                OldImages[argument - 1] = SaveImage(coverImageUri, true, watermark, path, string.Format("PImg{0}_", argument), true, product.GetMinPrice());
            }
            product.Images = AriseProductImage.Create(OldImages);
            return product;
        }
        public string GetProductImagePath(string productIdentity)
        {
            // A null identity falls back to the folder "0".
            return Path.Combine(_currentShop.GetPlatformImagePath(), productIdentity ?? "0");
        }

        private string SaveImage(string sourceImageUri, bool isWatermark, ImageWaterMark watermark, string imagePath, string prefixName, bool isDownloadImage, double minPrice)
        {
            Uri uri;
            // A source that cannot be made into an absolute URI is returned unchanged.
            if (Uri.TryCreate(StringUtility.CompletionUri(sourceImageUri), UriKind.Absolute, out uri))
            {
                // The folder is created only when the source is a local file or downloading is
                // allowed.
                if (uri.IsFile || isDownloadImage)
                {
                    if (!Directory.Exists(imagePath))
                        Directory.CreateDirectory(imagePath);
                }
                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath))
                    {
                        string newFileName = GetNewFileName(imagePath, prefixName, Path.GetExtension(uri.LocalPath));
                        // A local file already inside the product's folder is either watermarked
                        // into a new file or copied when its name lacks the prefix. A file that
                        // already carries the prefix and needs no watermark is reused as is.
                        if (uri.LocalPath.IndexOf(imagePath, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            if (watermark.Setting != null && isWatermark)
                            {
                                using (var img = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    img.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFileName, minPrice);
                                }
                                return newFileName;
                            }
                            else if (!string.IsNullOrWhiteSpace(prefixName) && Path.GetFileName(uri.LocalPath).IndexOf(prefixName, StringComparison.CurrentCultureIgnoreCase) != 0)
                            {
                                File.Copy(uri.LocalPath, newFileName);
                                return newFileName;
                            }
                        }
                        else
                        {
                            // A local file from elsewhere is always brought into the folder:
                            // watermarked when a setting exists, copied otherwise.
                            if (watermark.Setting != null && isWatermark)
                            {
                                using (var img = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    img.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFileName, minPrice);
                                }
                            }
                            else
                            {
                                File.Copy(uri.LocalPath, newFileName);
                            }
                            return newFileName;
                        }
                    }
                }
                else if (isDownloadImage)
                {
                    try
                    {
                        // Remote images are downloaded, converted to JPG and saved under a new
                        // name. A watermark failure is ignored so the plain download is kept,
                        // while a download failure falls back to the original address.
                        string newFileName = GetNewFileName(imagePath, prefixName, ".jpg");
                        var imgbytes = ImageUtility.ConvertToJPG(ImageUtility.DownloadImage(uri.OriginalString));
                        File.WriteAllBytes(newFileName, imgbytes);
                        if (watermark.Setting != null && isWatermark)
                        {
                            try
                            {
                                using (var img = new Watermarker(newFileName, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    img.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFileName, minPrice);
                                }
                            }
                            catch
                            {
                            }
                        }
                        return newFileName;
                    }
                    catch
                    {
                    }
                }
            }
            return sourceImageUri;
        }
        /// <summary>
        /// Tries random eight-character names until one does not already exist in the folder.
        /// </summary>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            string newFileName;
            do
            {
                newFileName = Path.Combine(imagePath, prefixName + StringUtility.BuildRandomString(8) + extensionName);
            }
            while (File.Exists(newFileName));
            return newFileName;
        }

        /// <summary>
        /// RemoveImages accepts 0 to 7 and the other modes 0 to 8. An argument of 0 passes but
        /// leaves the images unchanged in every mode.
        /// </summary>
        protected override string VerifyArgument(int argument)
        {
            if (_editType == ProductImageBatchEdit.RemoveImages)
            {
                if (argument >= 0 && argument < 8)
                    return string.Empty;
            }
            else if (argument >= 0 && argument <= 8)
                return string.Empty;
            return "无效的参数";

        }
    }
}
