/*
 * Switches every SKU of a product on or off in one step through EnableStatusProcessor. The
 * processor only supplies the chosen status, and Process applies it itself.
 */
using JSON.GTA.Lazada.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class EnableModel : ModelBase<EnableModel.Info, bool>
    {
        public override string Title
        {
            get {return  "价格 - 启用禁用";}
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new BatchEditBase.IProcessor[]{new Processor.EnableStatusProcessor()};
        }

        protected override Info GetValue(LazadaProduct product)
        {
            return new Info(product.SkuPrices);
        }
         /// <summary>
         /// The processor parameter is not used. Each SKU's Status becomes true only when the
         /// StatusArgument text equals "启用"; any other text sets it to false. The SKU objects are
         /// changed in place, so SetValue just reattaches the same collection. Null or empty lists
         /// pass through untouched.
         /// </summary>
         protected override Info Process(Info value, BatchEditBase.IProcessor processor, object argument)
        {
            if (value.SkuPrices != null && value.SkuPrices.Count>0)
           {
               foreach (var item in value.SkuPrices)
               {
                   item.Status = (argument as JSON.GTA.Lazada.BatchEdit.Processor.StatusArgument).Status == "启用";
               }
            }

            return value;
        }
        protected override void SetValue(ref LazadaProduct product, Info value)
        {
            product.SkuPrices = value.SkuPrices;
        }

        public class Info
        {
            public ReadOnlyCollection<LazadaSkuPrice> SkuPrices { get; private set; }

            public Info(ReadOnlyCollection<LazadaSkuPrice> skuPrices)
            {
                SkuPrices = skuPrices;
            }
        }
    }
}
