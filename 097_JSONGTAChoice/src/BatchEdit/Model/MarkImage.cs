/*
 * Batch-edits a product's marketing images as a list. GetValue copies the stored array into a new
 * List that processors can change. SetValue turns the result back into an array or clears the
 * field.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 营销图
    /// </summary>
    internal class MarkImage : SimpleModelBase<List<ChoiceMarketImageInfo>>
    {
        public override string Title
        {
            get { return "营销图"; }
        }

        public override string Category { get; set; } = "其他";

        private IProcessor[] processors;
        protected override IProcessor[] GenProcessors()
        {
            // Built once per instance and then reused; the Processors property in ModelBase also
            // caches whatever this returns.
            if (processors == null)
            {
                processors = new IProcessor[]
                {
//替换营销图
                    new ReplaceWishMarketImagesProcessor(),
 //删除营销图
                    new RemoveMarketImagesProcessor(),
                };
            }
            return processors;
        }

        protected override List<ChoiceMarketImageInfo> GetValue(ChoiceProductInfo product)
        {
            var infos=product.MarketImageList;
            // A missing array stays null rather than becoming an empty list, so processors receive
            // null in that case.
            return infos==null?null: infos.ToList();
        }

        protected override void SetValue(ref ChoiceProductInfo product, List<ChoiceMarketImageInfo> value)
        {
            // When IsEmptyAndGreaterThanZero returns false, MarketImageList is set to null instead
            // of to an array.
            if (value.IsEmptyAndGreaterThanZero()) 
            {
                product.MarketImageList = value.ToArray();
            }
            else 
            {
                product.MarketImageList = null;
            }
        }
    }
}
