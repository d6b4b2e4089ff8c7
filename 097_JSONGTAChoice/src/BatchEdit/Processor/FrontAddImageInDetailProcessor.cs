/*
 * Inserts an image URL before the existing content of a new-style product description. _process
 * receives the description blocks and the URL as a string. It returns the list to store, which may
 * be the same list edited in place or a new one.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class FrontAddImageInDetailProcessor : AddImageInDetailProcessor
    {
        public FrontAddImageInDetailProcessor(OnlineShop currentShop) : base(currentShop)
        {
        }
        public override string Title
        {
            get
            {
                return "前面添加图片";
            }
        }
        protected override Ali.BatchEdit.Processor.ImageInDetailProcessor GetArgumentDefault()
        {
            return new Ali.BatchEdit.Processor.ImageInDetailProcessor();
          
        }
        protected override List<ProductDetailNew> _process(List<ProductDetailNew> value, string argument)
        {
            if (value.IsEmptyAndGreaterThanZero())
            {
                // When the description already starts with an image block, the URL becomes that
                // block's first image instead of creating another block.
                if (value.FirstOrDefault() is ProductDetailNewForImge)
                {
                    var image = value.FirstOrDefault() as ProductDetailNewForImge;
                    List<MobileDetailForImageItem> images = new List<MobileDetailForImageItem>();
                    images.Add(new MobileDetailForImageItem() { ImgUrl = argument });
                    if (image.Images.IsEmptyAndGreaterThanZero())
                    {
                        images.AddRange(image.Images);
                    }
                    image.Images = images.ToArray();
                }
                else
                {
                    // Otherwise a new single-image block goes in front: [text, image] becomes [new
                    // image block, text, image].
                    ProductDetailNewForImge imageDetail = new ProductDetailNewForImge();
                    List<MobileDetailForImageItem> images = new List<MobileDetailForImageItem>();
                    images.Add(new MobileDetailForImageItem() { ImgUrl = argument });
                    imageDetail.Images = images.ToArray();
                    List<ProductDetailNew> result = new List<ProductDetailNew>() { imageDetail };
                    result.AddRange(value);
                    value = result;
                }
            }
            else
            {
                // A list that fails IsEmptyAndGreaterThanZero is replaced by a list holding only
                // the new image block.
                value = new List<ProductDetailNew>();
                ProductDetailNewForImge imageDetail = new ProductDetailNewForImge();
                List<MobileDetailForImageItem> images = new List<MobileDetailForImageItem>();
                images.Add(new MobileDetailForImageItem() { ImgUrl = argument });
                imageDetail.Images = images.ToArray();
                value.Add(imageDetail);
            }
            return value;
        }
    }
}
