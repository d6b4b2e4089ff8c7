/*
 * Hands the whole product to the video processors and keeps the product object they return.
 */
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.API;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 产品视频。
    /// </summary>
    internal class Media : SimpleModelBase<ChoiceProductInfo>
    {
        public override string Category { get; set; } = "其他";
        /// <summary>
        /// Given only to EditMediaProcessor; the ID and clear processors are built without it.
        /// </summary>
        OnlineShop CurrentShop;

        public Media(OnlineShop shop)
        {
            CurrentShop = shop;
        }

        public override string Title
        {
            get { return "产品视频"; }
        }

        protected override IProcessor [] GenProcessors()
        {
            return new IProcessor[]
            {
                new EditMediaProcessor(CurrentShop),//修改。
                new EditMediaIDProcessor(),//修改。
                new ClearMediaProcessor(false)//清除 目前该处理者被屏蔽的。
            };
        }

        protected override ChoiceProductInfo GetValue(ChoiceProductInfo product)
        {
            return product;
        }

        /// <summary>
        /// Unlike Images, which copies one field, this replaces the caller's reference through ref.
        /// Every field of the processor's returned product therefore takes effect.
        /// </summary>
        protected override void SetValue(ref ChoiceProductInfo product, ChoiceProductInfo value)
        {
            product= value;
        }
    }
}
