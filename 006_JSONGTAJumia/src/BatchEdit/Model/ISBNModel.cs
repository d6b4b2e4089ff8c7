/*
 * Batch-edits the EAN/UPC/ISBN code of every variant of a product. The variant collection is read,
 * each variant's ISBNId is rewritten in place by the chosen single-value text processor, and the
 * same collection is then assigned back to the product.
 */
using System;
using JSON.GTA.Jumia.Entity;
using System.Collections.ObjectModel;
using JSON.GTA.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Jumia.BatchEdit.Model
{
    class ISBNModel : ModelBase<ReadOnlyCollection<JumiaProductVariant>, string>
    {
        public override string Title
        {
            get { return "EAN/UPC/ISBN"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return TextModelBase.ProcessorsForSingle;
        }

        protected override ReadOnlyCollection<JumiaProductVariant> Process(ReadOnlyCollection<JumiaProductVariant> value, IProcessor processor, object argument)
        {
            // A null or empty variant list is returned as it is, so products without variants are
            // left untouched.
            if (value != null && value.Count > 0)
            {
                foreach (var item in value)
                    item.ISBNId = (String)processor.Process(item.ISBNId, argument);
            }
            return value;
        }

        protected override ReadOnlyCollection<JumiaProductVariant> GetValue(JumiaProduct product)
        {
            return product.ProductVariant;
        }

        protected override void SetValue(ref JumiaProduct product, ReadOnlyCollection<JumiaProductVariant> value)
        {
            product.ProductVariant = value;
        }
    }
}
