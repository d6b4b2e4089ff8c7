/*
 * Uploads marketing images as non-temporary images. It first passes all their URLs to the lookup
 * delegate, then rewrites each Url in place when its upload succeeds.
 */
namespace JSON.GTA.Choice.BLL.ImageUpLoadHandle
{
    using JSON.GTA.Choice.Entity;
    using JSON.GTA.Tasks;
    using JSON.GTA.Utilities;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class MarketImageHandle : IProductImageUploadHandle
    {
        public string ImageHandleType
        {
            get
            {
                return "营销图";
            }
        }

        public void UploadImage(ChoiceProductInfo product, GTATask task, Func<string, string, bool, bool, ImgUpLoadResult> upload, Func<IEnumerable<string>, IEnumerable<string>> getExistImage)
        {
            if (product.MarketImageList.IsEmptyAndGreaterThanZero<ChoiceMarketImageInfo>())
            {
                getExistImage(from x in product.MarketImageList select x.Url);
                foreach (var marketImage in product.MarketImageList)
                {
                    if (!string.IsNullOrWhiteSpace(marketImage.Url))
                    {
                        // A GIF stops the whole handle: the images after it are not uploaded, and
                        // the manager records the exception under this handle's type.
                        if (!ValidateGif(marketImage.Url))
                        {
                            throw new Exception("营销图片不支持GIT格式,图片地址：" + marketImage.Url);
                        }
                        ImgUpLoadResult result = upload(marketImage.Url, ImageHandleType, !product.ProductId.HasValue, false);
                        // A failed upload leaves Url as it was and sets no flag.
                        if (result.IsSucccess && marketImage.Url != result.OnlineUrl)
                        {
                            marketImage.Url = result.OnlineUrl;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the extension is tested, without regard to case: "a/b.Gif" gives ".GIF" and returns
        /// false.
        /// </summary>
        private bool ValidateGif(string image)
        {
            if (Path.GetExtension(image).ToUpper() == ".GIF")
            {
                return false;
            }
            return true;
        }
    }
}
