/*
 * Runs image uploading for one product through every image handle found in this assembly, passing
 * each handle the private Upload and GetUploadedImg methods as delegates. Upload stores its
 * results in uploadedImages, keyed by source URL, so an image met by several handles or products
 * is sent only once per manager instance. GetUploadedImg adds the images the photo bank already
 * holds to that cache, each mapped to itself. Failures from handles and from single uploads are
 * collected in errorMessages, and UpLoadImages turns them into one exception after all handles
 * have run. errorMessages lasts until Clear is called, and uploadedImages is never reset.
 */
namespace JSON.GTA.Choice.BLL.ImageUpLoadHandle
{
    using JSON.GTA.Choice.Entity;
    using JSON.GTA.Entity;
    using JSON.GTA.Tasks;
    using JSON.GTA.Utilities;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public class ImageUploadManager
    {
        private ChoiceImagesBLL choiceImages;
        /// <summary>
        /// Maps source URL to online URL; photo-bank images map to themselves, which the handles
        /// read as no change.
        /// </summary>
        private Dictionary<string, string> uploadedImages;
        private List<string> errorMessages;
        /// <summary>
        /// The static constructor fills this with one instance of each non-abstract
        /// IProductImageUploadHandle type in this assembly, each built through its parameterless
        /// constructor. All managers share the list, and it runs in the order GetTypes returns.
        /// </summary>
        private static List<IProductImageUploadHandle> imageHandles = new List<IProductImageUploadHandle>();

        public void Clear()
        {
            errorMessages = new List<string>();
        }

        public ImageUploadManager(OnlineShop shop)
        {
            choiceImages = new ChoiceImagesBLL(shop);
            uploadedImages = new Dictionary<string, string>();
            errorMessages = new List<string>();
        }

        static ImageUploadManager()
        {
            imageHandles = (from x in Assembly.GetAssembly(typeof(ImageUploadManager)).GetTypes()
                            where !x.IsAbstract && typeof(IProductImageUploadHandle).IsAssignableFrom(x)
                            select x).ToList().Select(x => Activator.CreateInstance(x) as IProductImageUploadHandle).ToList();
        }

        /// <summary>
        /// Every handle runs even when an earlier one throws. The product is edited in place, so a
        /// caller that catches the final exception still sees the URLs that were replaced.
        /// </summary>
        public ChoiceProductInfo UpLoadImages(ChoiceProductInfo product, GTATask task)
        {
            foreach (var handle in imageHandles)
            {
                try
                {
                    handle.UploadImage(product, task, Upload, GetUploadedImg);
                }
                catch (Exception ex)
                {
                    errorMessages.Add(handle.ImageHandleType + "处理失败，原因：" + ex.Message);
                }
            }
            // The collected messages include those Upload added for single failed images, so one
            // failed image makes this throw even though its handle carried on.
            if (errorMessages.IsEmptyAndGreaterThanZero<string>())
            {
                throw new Exception(string.Join(Environment.NewLine, errorMessages));
            }
            return product;
        }

        private bool VerifyImageSize(List<string> imgUrls)
        {
            if ((imgUrls != null) && imgUrls.Any<string>())
            {
                List<string> images = (from m in imgUrls
                                       where !string.IsNullOrWhiteSpace(m) && (!m.Contains("http://") && !m.Contains("https://"))
                                       select m).ToList<string>();
                if (images.Count<string>() == 0)
                {
                    return true;
                }
                List<string> resolutionImages = new List<string>();
                foreach (string img in images)
                {
                    Uri imgU;
                    if ((Uri.TryCreate(img.CompletionUri(), UriKind.Absolute, out imgU) && imgU.IsFile) && (File.ReadAllBytes(imgU.LocalPath).Length / 1024.0) > (3.0 * 1024.0))
                    {
                        resolutionImages.Add(img);
                    }
                }
                if ((resolutionImages != null) && resolutionImages.Any<string>())
                {
                    throw new Exception("图片大小超过3M,图片地址如下:" + string.Join("\r\n", resolutionImages));
                }
            }
            return true;
        }

        private ImgUpLoadResult Upload(string imageUrl, string imgType, bool isCreate, bool isTemp)
        {
            ImgUpLoadResult result = new ImgUpLoadResult();
            if (!imageUrl.IsEmpty())
            {
                try
                {
                    string uploadedUri = string.Empty;
                    // A cache hit skips both the size check and the upload, so a repeated URL gets
                    // the same online URL at no cost.
                    if (!uploadedImages.TryGetValue(imageUrl, out uploadedUri))
                    {
                        //检查图片尺寸
                        VerifyImageSize(new List<string>() { imageUrl });
                        if (isTemp)
                        {
                            // 上传临时图
                            uploadedUri = choiceImages.UploadTempImageForSdk(imageUrl, isCreate, uploadedImages);
                        }
                        else
                        {
                            uploadedUri = choiceImages.ChoiceImage(imageUrl, uploadedImages.Keys.ToArray(), isCreate);
                        }
                        // Only successes are cached, so a failed URL is tried again, and adds
                        // another message, each time it appears.
                        uploadedImages.Add(imageUrl, uploadedUri);
                    }
                    result.IsSucccess = true;
                    result.OnlineUrl = uploadedUri;
                }
                catch (Exception ex)
                {
                    // This also catches the size-check exception, so an oversized file becomes a
                    // failed result instead of stopping the handle.
                    string errorMessage = imgType + imageUrl + "上传失败，原因：" + ex.Message;
                    errorMessages.Add(errorMessage);
                    result.IsSucccess = false;
                    result.ErrorMessage = errorMessage;
                }
            }
            return result;
        }

        private IEnumerable<string> GetUploadedImg(IEnumerable<string> aeImageUris)
        {
            // Returns the bank's result, which may be null. Each returned path is cached as its
            // own online URL so that Upload treats it as done.
            string[] bankImgs = choiceImages.QueryPhotoBankImageByPaths(aeImageUris.ToArray<string>());
            if (bankImgs != null && bankImgs.Any<string>())
            {
                foreach (var item in bankImgs)
                {
                    if (!this.uploadedImages.ContainsKey(item))
                    {
                        this.uploadedImages.Add(item, item);
                    }
                }
            }
            return bankImgs;
        }
    }
}
