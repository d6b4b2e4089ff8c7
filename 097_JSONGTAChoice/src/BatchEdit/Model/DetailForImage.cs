/*
 * Reuses the detail description model for image edits. The value read and written is still
 * Detail's pair of description list and last chosen locale, but the processor list is replaced
 * with image operations, four of which receive the shop.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 详描的图片。
    /// </summary>
    internal class DetailForImage : Detail
    {
        public override string Category { get; set; } = "详描";

        /// <summary>
        /// 在详描中添加图片时用的：前置
        /// </summary>
        public const string AddImageInDetailProcessorDataTemplateKey = "AddImageInDetailProcessor";

        /// <summary>
        /// The shop goes both to Detail's constructor and to CurrentShop, because Detail keeps its
        /// copy in a private field.
        /// </summary>
        public DetailForImage(OnlineShop currentShop)
            : base(currentShop)
        {
            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; private set; }

        public override string Title
        {
            get { return "描述(针对图片)"; }

        }

        /// <summary>
        /// A new array is built on each call; ModelBase.Processors calls this once per instance and
        /// caches the result.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]
            {
                    new FrontAddImageInDetailProcessor(CurrentShop),//前置添加图片
                    new BehindAddImageInDetailProcessor(CurrentShop),//后置添加图片

                    new RemoveImageInDetailProcessor(),//移除详描中所有图片
                    new ReplaceImageInDetailProcessor(CurrentShop),//替换详描中所有图片

                    new AddImageHttpsDetailProcessor(CurrentShop),//添加https详描图片
                    new DeleteHttpsDetailProcessor(),//删除https详描图片
                    new RemoveImageInDetailFirst(),//删除详描中第一张图
                    new RemoveImageInDetailLast(),//删除详描中最后一张图
            };
        }
    }
}
