/*
 * Adds one picture, given by its address in the argument, at the end of a product's detail block
 * list and returns that list. When the last block is already an image block, the address is
 * appended to that block's own image array. Otherwise a new image block holding only this address
 * goes after the last block. A list that fails the IsEmptyAndGreaterThanZero check is replaced by
 * a new list with that single image block, so the result always ends with the new picture.
 */
using JSON.GTA.Ali.BatchEdit.Processor;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class BehindAddImageInDetailProcessor : AddImageInDetailProcessor
    {
        public BehindAddImageInDetailProcessor(OnlineShop currentShop)
            : base(currentShop)
        {
        }

        public override string Title
        {
            get
            {
                return "后面添加图片";
            }
        }

        protected override ImageInDetailProcessor GetArgumentDefault()
        {
            return new ImageInDetailProcessor();
        }

        protected override List<ProductDetailNew> _process(List<ProductDetailNew> value, string argument)
        {
            if (value.IsEmptyAndGreaterThanZero())
            {
                if (value[value.Count() - 1] is ProductDetailNewForImge)
                {
                    var productDetailNewForImge = value[value.Count() - 1] as ProductDetailNewForImge;
                    // The array is copied into a list so one item can be added, and the grown list
                    // is written back as a new array below.
                    var Images = productDetailNewForImge.Images?.ToList();

                    if (!Images.IsEmptyAndGreaterThanZero())
                        Images = new List<MobileDetailForImageItem>();
                    // Example: a last image block holding addresses a and b ends up with a, b and
                    // the argument, in that order.
                    Images.Add(new MobileDetailForImageItem() { ImgUrl = argument });
                    productDetailNewForImge.Images = Images.ToArray();
                }
                else
                {
                    ProductDetailNewForImge ImageDetail = new ProductDetailNewForImge();

                    List<MobileDetailForImageItem> DetailItems = new List<MobileDetailForImageItem>();
                    DetailItems.Add(new MobileDetailForImageItem() { ImgUrl = argument });
                    ImageDetail.Images = DetailItems.ToArray();
                    value.Add(ImageDetail);
                }
            }
            else
            {
                value = new List<ProductDetailNew>();

                ProductDetailNewForImge ImageDetail = new ProductDetailNewForImge();
                List<MobileDetailForImageItem> DetailItems = new List<MobileDetailForImageItem>();
                DetailItems.Add(new MobileDetailForImageItem() { ImgUrl = argument });
                ImageDetail.Images = DetailItems.ToArray();
                value.Add(ImageDetail);
            }
            return value;
        }
    }
}
