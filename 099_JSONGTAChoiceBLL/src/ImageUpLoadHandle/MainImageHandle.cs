/*
 * Uploads a product's main images one by one, in array order, as temporary images. Unlike the
 * other handles, it never calls the lookup delegate.
 */
namespace JSON.GTA.Choice.BLL.ImageUpLoadHandle
{
    using JSON.GTA.Ali.Entity;
    using JSON.GTA.Choice.Entity;
    using JSON.GTA.Tasks;
    using JSON.GTA.Utilities;
    using System;
    using System.Collections.Generic;

    public class MainImageHandle : IProductImageUploadHandle
    {
        public string ImageHandleType
        {
            get
            {
                return "主图";
            }
        }

        public void UploadImage(ChoiceProductInfo product, GTATask task, Func<string, string, bool, bool, ImgUpLoadResult> upload, Func<IEnumerable<string>, IEnumerable<string>> isImageExist)
        {
            if (product.Images.IsEmptyAndGreaterThanZero<AliProductImage>())
            {
                for (int i = 0; i < product.Images.Length; i++)
                {
                    // isCreate is true while the product has no ProductId.
                    ImgUpLoadResult result = upload(product.Images[i].ImageUri, ImageHandleType, !product.ProductId.HasValue, true);
                    if (result.IsSucccess)
                    {
                        // When the URL comes back unchanged, as for a cached image, the existing
                        // image object is kept; a new URL gets a fresh AliProductImage.
                        if (product.Images[i].ImageUri != result.OnlineUrl)
                        {
                            product.Images[i] = AliProductImage.Create(result.OnlineUrl);
                        }
                    }
                    else
                    {
                        // The failure text goes to the manager's error list, not onto the image.
                        product.Images[i].IsUploadFail = true;
                    }
                }
            }
        }
    }
}
