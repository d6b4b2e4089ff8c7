/*
 * Exposes a product's size-chart image, held as a string in SizeChart, to the batch-edit base,
 * which gets two processors: replace and remove.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.BatchEdit.Processor;

namespace JSON.GTA.Shopee.BatchEdit.Model
{
    class SizeImageModel : SimpleModelBase<string>
    {
        public override string Title
        {
            get 
            { 
                return "尺码图片"; 
            }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[] 
                    {
                        new SizeImageProcessor(SizeImageProcessorType.Replace),
                        new SizeImageProcessor(SizeImageProcessorType.Remove),
                    };
        }

        protected override string  GetValue(ShopeeProduct product)
        {
            return product.SizeChart;
        }

        /// <summary>
        /// The write is skipped when IsSuppSizechart is false. The edited value is then dropped and
        /// SizeChart keeps its old value, while GetValue still reads SizeChart whatever the flag
        /// is.
        /// </summary>
        protected override void SetValue(ref ShopeeProduct product, string value)
        {
            if(product.IsSuppSizechart)
                product.SizeChart = value;
        }
    }
}
