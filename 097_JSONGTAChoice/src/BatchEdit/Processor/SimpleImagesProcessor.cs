/*
 * Applies one of three image edits to a product, chosen by the ProductImageBatchEdit value given
 * at construction: keep only the first N images, remove the image at one position, or watermark
 * the image at one position. The single int argument means N or a 1-based position depending on
 * that edit, and VerifyArgument states which values are accepted. Process reads the image URIs,
 * edits the array and writes it back through AliProductImage.Create. Watermarking goes through
 * SaveImage, which writes a new file named by GetNewFileName and returns its path, so the product
 * then points at that file.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class SimpleImagesProcessor : ProcessorBase<ChoiceProductInfo, Int32>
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
            get { return _editType.GetDisplayName(); }
        }
        public override string DataTemplateKey
        {
            get
            {
                // Each edit type maps to its own template key, and any other value gets an empty
                // key.
                if (_editType == ProductImageBatchEdit.RemoveImages)
                {
                    return "RemoveImagesProcessor";
                }
                if (_editType == ProductImageBatchEdit.RemoveAppointImages)
                {
                    return "RemoveAppointImagesProcessor";
                }
                if (_editType == ProductImageBatchEdit.Watermarking)
                {
                    return "WatermarkingImagesProcessor";
                }
                return "";
            }
        }
        protected override Int32 GetArgumentDefault()
        {
            return 1;
        }
        protected override ChoiceProductInfo Process(ChoiceProductInfo product, Int32 argument)
        {
            // Every branch below reads images.Length, so a product with no images is skipped here.
            string[] images = product.Images != null ? product.Images.Select(i => i.ImageUri).ToArray() : null;
            if (images == null)
            {
                return product;
            }
            if (_editType == ProductImageBatchEdit.RemoveImages)
            {
                //保留图片设置
                if (argument > 0 && images.Length > argument)
                {
                    images = images.Take(argument).ToArray();
                }
            }
            else if (_editType == ProductImageBatchEdit.RemoveAppointImages)
            {
                //移除指定图片
                var l = images.ToList();
                // The position is 1-based, so [a,b,c] with argument 2 becomes [a,c]. A 0 or a
                // position past the end leaves the list as it was.
                if (argument > 0 && images.Length >= argument)
                {
                    // The image at this position goes, also when its URL is repeated.
                    l.RemoveAt(argument - 1);
                }
                images = l.ToArray();
            }
            // This is a separate if rather than an else-if, but the edit type excludes the earlier
            // branches. It runs only for Watermarking with a position inside the list.
            if (_editType == ProductImageBatchEdit.Watermarking &&
                 argument > 0 && argument <= images.Length)
            {
                //图片添加水印
                string imageUrl = images[argument - 1];
                // The chosen string must parse as an absolute URI, because this constructor throws
                // otherwise. Only local files are watermarked; web URLs stay as they are.
                Uri uri = new Uri(imageUrl);
                if (uri.IsFile)
                {
                    var watermark = ImageWaterMark.EnsureInstance(_currentShop);
                    string oldImagePath = System.IO.Path.GetDirectoryName(imageUrl);
                    // The output goes into the directory taken from the source string, with prefix
                    // PImg plus the position (for example PImg2_ for the second image). Only that
                    // one array slot is replaced, and the product's minimum price is passed
                    // through to the watermark drawing.
                    images[argument - 1] = SaveImage(imageUrl, true, watermark, oldImagePath, $"PImg{argument}_", false, product.GetMinPrice());
                }
            }
            product.Images = AliProductImage.Create(images);
            return product;
        }
        /// <summary>
        /// Returns the path of a newly written file, or sourceImageUri unchanged when nothing was
        /// written. That happens for an unparseable URI, a missing local file, a remote URI with
        /// isDownloadImage false, or a failed download.
        /// </summary>
        private string SaveImage(string sourceImageUri, bool isWatermark,
        ImageWaterMark watermark, string imagePath, string prefixName, bool isDownloadImage, double minPrice)
        {
            Uri uri;
            if (Uri.TryCreate(StringUtility.CompletionUri(sourceImageUri), UriKind.Absolute, out uri))
            {
                // The target directory is created only when a file may actually be written into
                // it.
                if (uri.IsFile || isDownloadImage)
                {
                    if (!System.IO.Directory.Exists(imagePath))
                    {
                        System.IO.Directory.CreateDirectory(imagePath);
                    }
                }
                if (uri.IsFile)
                {
                    //从本地来
                    if (System.IO.File.Exists(uri.LocalPath))
                    {
                        string imageFile = GetNewFileName(imagePath, prefixName, System.IO.Path.GetExtension(uri.LocalPath));
                        // A case-insensitive prefix test on the path decides whether the source
                        // already lives in the target directory.
                        if (uri.LocalPath.IndexOf(imagePath, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            if (watermark.Setting != null && isWatermark)
                            {
                                using (var watermarker = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    watermarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), imageFile, minPrice);
                                }
                                return imageFile;
                            }
                            else
                            {
                                // Without a watermark, a file already in the target directory is
                                // copied only if its name does not start with the prefix. A file
                                // that already carries the prefix falls through, and its original
                                // URI is returned.
                                if ((!string.IsNullOrWhiteSpace(prefixName) && System.IO.Path.GetFileName(uri.LocalPath).IndexOf(prefixName, StringComparison.CurrentCultureIgnoreCase) != 0))
                                {
                                    System.IO.File.Copy(uri.LocalPath, imageFile);
                                    return imageFile;
                                }
                            }
                        }
                        else
                        {
                            // A source outside the target directory is always written as a new
                            // file, either watermarked or plainly copied.
                            if (watermark.Setting != null && isWatermark)
                            {
                                using (var watermarker = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    watermarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), imageFile, minPrice);
                                }
                            }
                            else
                            {
                                System.IO.File.Copy(uri.LocalPath, imageFile);
                            }
                            return imageFile;
                        }
                    }
                }
                else if (isDownloadImage)
                {
                    //从网络来
                    try
                    {
                        // Downloaded images are always converted and saved as JPG, whatever their
                        // source format.
                        string imageFile = GetNewFileName(imagePath, prefixName, ".jpg");
                        System.IO.File.WriteAllBytes(imageFile,
                            ImageUtility.ConvertToJPG(ImageUtility.DownloadImage(uri.OriginalString)));
                        // Watermark failures are ignored here, so the downloaded file without a
                        // watermark is still returned.
                        if (watermark.Setting != null && isWatermark)
                        {
                            try
                            {
                                using (var watermarker = new Watermarker(imageFile, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    watermarker.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), imageFile, minPrice);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        return imageFile;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return sourceImageUri;
        }
        /// <summary>
        /// Tries the prefix plus 8 random characters plus the extension (for example PImg2_, eight
        /// characters, .png) until it finds a path with no existing file. The file itself is not
        /// created here.
        /// </summary>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            while (true)
            {
                string imageFile = System.IO.Path.Combine(imagePath, prefixName + StringUtility.BuildRandomString(8) + extensionName);
                if (!System.IO.File.Exists(imageFile))
                {
                    return imageFile;
                }
            }
        }

        /// <summary>
        /// An empty string means the argument is accepted, and anything else is the error text.
        /// RemoveImages allows 0 to 5 while the other edits allow 0 to 6, so 6 passes for
        /// Watermarking but not for RemoveImages.
        /// </summary>
        protected override string VerifyArgument(int argument)
        {
            if (_editType == ProductImageBatchEdit.RemoveImages)
            {
                if (argument >= 0 && argument < 6)
                    return string.Empty;
            }
            else
            {
                if (argument >= 0 && argument <= 6)
                    return string.Empty;
            }
            return "无效的参数";
        }
    }
}
