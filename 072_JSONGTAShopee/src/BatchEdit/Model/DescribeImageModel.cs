/*
 * Exposes a product's description content, the read-only collection in DescriptionInfo, to the
 * batch-edit base as one editable value. GenProcessors supplies seven DescribeImageProcessor
 * instances, one per image operation. GetValue reads the collection, and SetValue writes a whole
 * replacement collection back to the product.
 */
using System.Collections.ObjectModel;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.DAL;
using System.Windows;

namespace JSON.GTA.Shopee.BatchEdit.Model
{
    class DescribeImageModel : SimpleModelBase<ReadOnlyCollection<ExtendedDescriptionMode>>
    {
        public override string Title
        {
            get
            {
                return "描述(针对图片)";
            }
        }

        /// <summary>
        /// Each processor is built with one DescribeImageEnum value: adding images at the front or
        /// back, removing or replacing specified images, or removing all images, the first image or
        /// the last image.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[] 
            { 
                new DescribeImageProcessor(DescribeImageEnum.AddFrontImage),
                new DescribeImageProcessor(DescribeImageEnum.BackAddImage),
                new DescribeImageProcessor(DescribeImageEnum.RemoveSpecifiedImage),
                new DescribeImageProcessor(DescribeImageEnum.ReplaceSpecifiedImage),
                
                new DescribeImageProcessor(DescribeImageEnum.RemoveAllImage),
                new DescribeImageProcessor(DescribeImageEnum.RemoveFirstOneImage),
                new DescribeImageProcessor(DescribeImageEnum.RemoveLastOneImage),
            };
        }

        protected override ReadOnlyCollection<ExtendedDescriptionMode> GetValue(ShopeeProduct product)
        {
            return product.DescriptionInfo;
        }

        protected override void SetValue(ref ShopeeProduct product, ReadOnlyCollection<ExtendedDescriptionMode> value)
        {
            product.DescriptionInfo = value;
        }
    }
}
