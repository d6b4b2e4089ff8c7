/*
 * Walks every locale's mobile description blocks. The image lists of image blocks and
 * text-with-image blocks go through DetailImageUploadHelper.Upload as non-temporary uploads, and
 * other block types are left untouched. Each block's list gets its own lookup call, and its URLs
 * are replaced in place.
 */
namespace JSON.GTA.Choice.BLL.ImageUpLoadHandle
{
    using JSON.GTA.Choice.Entity;
    using JSON.GTA.Tasks;
    using JSON.GTA.Utilities;
    using System;
    using System.Collections.Generic;

    public class MobileDetailImageHandle : IProductImageUploadHandle
    {

        public string ImageHandleType
        {
            get
            {
                return "手机描述";
            }
        }

        public void UploadImage(ChoiceProductInfo product, GTATask task, Func<string, string, bool, bool, ImgUpLoadResult> upload, Func<IEnumerable<string>, IEnumerable<string>> getExistImage)
        {
            if (product.DetailSourceList.IsEmptyAndGreaterThanZero<JSON.GTA.Ali.Entity.DeTailLocale>())
            {
                // Locales are handled separately, but an image repeated across them is uploaded
                // only once because of the manager's cache.
                foreach (var locale in product.DetailSourceList)
                {
                    if (locale.MobileDetail.IsEmptyAndGreaterThanZero<JSON.GTA.Ali.Entity.ProductDetailNew>())
                    {
                        foreach (var detail in locale.MobileDetail)
                        {
                            // Image blocks are matched first, and the continue keeps them from
                            // also reaching the text-image test.
                            if (detail is JSON.GTA.Ali.Entity.ProductDetailNewForImge)
                            {
                                var imgDetail = detail as JSON.GTA.Ali.Entity.ProductDetailNewForImge;
                                if (!(detail is JSON.GTA.Ali.Entity.ProductDetailNewForImge))
                                {
                                    continue;
                                }
                                // isCreate is true while the product has no ProductId. Failed
                                // images keep their source URL and get no flag.
                                imgDetail.Images.Upload(upload, getExistImage, ImageHandleType, !product.ProductId.HasValue, false);
                                continue;
                            }
                            if (detail is JSON.GTA.Ali.Entity.ProductDetailNewFroTextImage)
                            {
                                var textImgDetail = detail as JSON.GTA.Ali.Entity.ProductDetailNewFroTextImage;
                                if (!(detail is JSON.GTA.Ali.Entity.ProductDetailNewFroTextImage))
                                {
                                    continue;
                                }
                                textImgDetail.Images.Upload(upload, getExistImage, ImageHandleType, !product.ProductId.HasValue, false);
                            }
                        }
                    }
                }
            }
        }
    }
}
