/*
 * Applies a numeric processor, built for two decimals, to the retail price of every SKU. It also
 * defines ProSkuInfo, the wrapper the SKU-level models use to carry a product's SKU list through
 * ModelBase.Process.
 */
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 价格。
    /// </summary>
    internal class PriceModel : ModelBase<ProSkuInfo, double>
    {
        public override string Title
        {
            get
            {
                return "零售价";
            }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        public override string Category { get; set; } ="价格与库存";
        protected override ProSkuInfo Process(ProSkuInfo value, IProcessor processor, object argument)
        {
            if (value.VariationList != null && value.VariationList.Count > 0)
            {
                foreach (var item in value.VariationList)
                {
                    // Each SKU's price is replaced by the processor's result. The SKU objects
                    // belong to the product, so the change is made in place.
                    item.SkuPrice = processor.Process(item.SkuPrice, argument);
                }
            }

            return value;
        }

        protected override ProSkuInfo GetValue(AriseProduct product)
        {
            return new ProSkuInfo(product.ProductSkuInfos);
        }

        protected override void SetValue(ref AriseProduct product, ProSkuInfo value)
        {
            product.ProductSkuInfos = value.VariationList;
        }
    }

    /// <summary>
    /// 价格。
    /// </summary>
    public class ProSkuInfo
    {
        /// <summary>
        /// SKU列表。
        /// </summary>
        public  System.Collections.ObjectModel.ReadOnlyCollection<AriseProductSkuInfo> VariationList { get; private set; }

        /// <summary>
        /// 创建ProSkuInfo新实例。
        /// </summary>
        /// <param name="variationList">SKU列表。</param>
        public ProSkuInfo(System.Collections.ObjectModel.ReadOnlyCollection<AriseProductSkuInfo> variationList)
        {
            // The list is stored as given and may be null. It is read-only in size, but its SKU
            // objects can still be changed, which the SKU models rely on.
            VariationList = variationList;
        }
    }
}
