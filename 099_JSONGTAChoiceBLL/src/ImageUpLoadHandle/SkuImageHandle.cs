/*
 * Uploads the images on every SKU property of every price entry: the single custom image under
 * ImageHandleType and each image of the SKU image set under its own label, replacing each
 * successful one with an image object built from the online URL.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Choice.BLL.ImageUpLoadHandle
{
    public class SkuImageHandle : IProductImageUploadHandle
    {
        public string ImageHandleType
        {
            get { return "Sku图片"; }
        }

        public void UploadImage(ChoiceProductInfo product, GTATask task, Func<string, string, bool, bool, ImgUpLoadResult> upload, Func<IEnumerable<string>, IEnumerable<string>> getExistImage)
        {
            foreach (var skuPrice in product.SkuPriceList)
            {
                foreach (var sku in skuPrice.SkuPropertyList)
                {
                    if (sku.CustomImage != null)
                    {
                        // Unlike qualification uploads, the fourth argument is true here.
                        ImgUpLoadResult result = upload(sku.CustomImage.ImageUri, ImageHandleType, !product.ProductId.HasValue, true);
                        if (result.IsSucccess)
                        {
                            sku.CustomImage = JSON.GTA.Ali.Entity.AliProductImage.Create(result.OnlineUrl);
                        }
                    }

                    if (sku.SkuImages.IsEmptyAndGreaterThanZero())
                    {
                        for (int i = 0;i<sku.SkuImages.Length;i++)
                        {
                            // Set images use their own label rather than ImageHandleType.
                            ImgUpLoadResult result = upload(sku.SkuImages[i].ImageUri, "SKU套图", !product.ProductId.HasValue, true);
                            if (result.IsSucccess)
                            {
                                // The element is replaced by index because a foreach variable
                                // could not be reassigned.
                                sku.SkuImages[i] = JSON.GTA.Ali.Entity.AliProductImage.Create(result.OnlineUrl);
                            }
                            else
                            {
                                // A failure marks the existing element, whereas a failed custom
                                // image above is left unmarked.
                                sku.SkuImages[i].IsUploadFail = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
