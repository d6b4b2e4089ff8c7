/*
 * Stock batch-edit model. It wraps the product stock count and its SKU list in an Info object and
 * applies the chosen numeric processor to the main stock and to each SKU stock. The result is
 * written back to the product.
 */
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.BatchEditBase;
using System.Collections.ObjectModel;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class StockNumsModel : ModelBase<StockNumsModel.Info,int>
    {
        public override string Title
        {
            get 
            {
                return "库存";
            }
        }


        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        /// <summary>
        /// tmpInfo is the same object as value, so the new StockNums is already in the returned
        /// value. Each SKU's SkuStock is changed in place. For example, a processor that subtracts
        /// 3 with argument 3 turns stock 10 into 7, and a SKU stock of 4 into 1.
        /// </summary>
        protected override Info Process(Info value, IProcessor processor, object argument)
        {
            Info tmpInfo = value;
            tmpInfo.StockNums = processor.Process(value.StockNums, argument);
            // A null or empty SKU list leaves only the main stock processed.
            if (value.SkuPropertys != null && value.SkuPropertys.Count > 0)
            {
                foreach (var v in value.SkuPropertys)
                {
                    v.SkuStock = processor.Process(v.SkuStock, argument);
                }
            }
            return value;
        }

        protected override Info GetValue(ShopyyProduct product)
        {
            // The product's SKU collection itself is placed in Info, so the changes in Process
            // land on the product's SKU objects.
            return new Info(product.StockNums, product.SkuPropertys);
        }

        protected override void SetValue(ref ShopyyProduct product, Info value)
        {
            product.StockNums = value.StockNums;
            // Assigning the same collection back keeps the in-place SKU edits.
            product.SkuPropertys = value.SkuPropertys;
        }

        /// <summary>
        /// Carries the main stock count and the SKU list through a single Process call. Only the
        /// stock count can be changed from outside.
        /// </summary>
        public class Info
        {
            public int StockNums { set; get; }

            public ReadOnlyCollection<ShopyySkuProperty> SkuPropertys
            {
                get;
                private set;
            }

            public Info(int stockNums, ReadOnlyCollection<ShopyySkuProperty> skuPropertys)
            {
                StockNums = stockNums;
                SkuPropertys = skuPropertys;
            }
        }

    }
}
