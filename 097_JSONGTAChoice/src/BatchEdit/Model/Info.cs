/*
 * Wraps a product's SKU price list so the package-size, price and stock batch-edit models can pass
 * it around as one value.
 */
using System.Collections.ObjectModel;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    public class Info
    {
        public ReadOnlyCollection<ChoiceProductSkuPrice> SkuPriceList { get; private set; }

        public Info(ReadOnlyCollection<ChoiceProductSkuPrice> skuPriceList)
        {
            SkuPriceList = skuPriceList;
        }
    }
}
