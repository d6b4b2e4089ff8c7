/*
 * Lets batch processors edit a product's image list. GetValue hands over the whole product so
 * processors can read the shop-related and other fields they need. SetValue copies only Images
 * from the returned product back onto the target.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 产品图片。
    /// </summary>
    internal class Images : SimpleModelBase<ChoiceProductInfo>
    {
        public override string Title
        {
            get { return "产品图片"; }
        }

        public override string Category { get; set; } = "基本信息";

        public Images(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; private set; }

        protected override IProcessor[] GenProcessors()
        {
            // Three entries share SimpleImagesProcessor and differ only by the
            // ProductImageBatchEdit mode passed in. Positions here are the SelectedProcessorIndex
            // values, e.g. index 4 selects the RemoveAppointImages mode.
            return new IProcessor[]
            {
                new AddImageProcessor(CurrentShop),//添加 图片
                new SimpleImagesProcessor(CurrentShop,ProductImageBatchEdit.RemoveImages),//移除 图片
                new ReplaceImageProcessor(CurrentShop),//替换   图片
                new SettingPositionImagesProcessor(CurrentShop),//设置图片的位置
                new SimpleImagesProcessor(CurrentShop,ProductImageBatchEdit.RemoveAppointImages),//移除指定的图片   1 也可以用于删除一个 图片
                new SimpleImagesProcessor(CurrentShop,ProductImageBatchEdit.Watermarking),//加水印
                new DeleteEndIndexProcessor(CurrentShop), //根据图片数量，删除末尾图片。
            };
        }

        protected override ChoiceProductInfo GetValue(ChoiceProductInfo product)
        {
            return product;
        }

        protected override void SetValue(ref ChoiceProductInfo product, ChoiceProductInfo value)
        {
            product.Images = value.Images;
        }
    }
}
