/*
 * Batch-edit model for product images, where each processor gets the whole product together with
 * the current shop. Only the Images property is copied back from the returned product. Other
 * changes reach the product only if the processor altered the same object.
 */
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 图片
    /// </summary>
    internal class Images : SimpleModelBase<AriseProduct>
    {
        public override string Category { get; set; } = "基本信息";

        public Images(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; private set; }


        public override string Title
        {
            get
            {
                return "产品图片";
            }
        }

        protected override IProcessor[] GenProcessors()
        {
            // Three entries are SimpleImagesProcessor instances that differ only in the
            // ProductImageBatchEdit member passed to them. Indexes 1, 4 and 5 in this order select
            // them.
            return new IProcessor[]
                {
                    new AddImageProcessor(CurrentShop),
                    new SimpleImagesProcessor(CurrentShop, ProductImageBatchEdit.RemoveImages),
                    new ReplaceImageProcessor(CurrentShop),
                    new SettingPositionImagesProcessor(CurrentShop),

                    new SimpleImagesProcessor(CurrentShop, ProductImageBatchEdit.RemoveAppointImages),
                    new SimpleImagesProcessor(CurrentShop, ProductImageBatchEdit.Watermarking),
                    new DeleteEndIndexProcessor(CurrentShop),
                };
        }

        protected override AriseProduct GetValue(AriseProduct product)
        {
            return product;
        }

        protected override void SetValue(ref AriseProduct product, AriseProduct value)
        {
            product.Images = value.Images;
        }
    }
}
