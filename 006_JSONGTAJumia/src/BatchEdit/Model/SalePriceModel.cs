/*
 * Batch-edits the SalePrice of every variant. The loop mirrors the price model but reads and
 * writes SalePrice instead of Price.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Jumia.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	internal class SalePriceModel : ModelBase<ReadOnlyCollection<JumiaProductVariant>, double> {

		public override string Title => "促销价";

		protected override IProcessor[] GenProcessors() {
			// Builds the same number processor set as the price model, with 2, where the quantity
			// model passes 0.
			return NumberModelBase.CreateNumberProecssors(2);
		}

		protected override ReadOnlyCollection<JumiaProductVariant> Process(ReadOnlyCollection<JumiaProductVariant> value, IProcessor processor, object argument) {
			// Null or empty collections pass through. Otherwise the variants change in place and
			// the same collection is handed back for SetValue.
			if (value != null && value.Count > 0) {
				foreach (JumiaProductVariant product in value) {
					product.SalePrice = (double)processor.Process(product.SalePrice, argument);
				}
			}
			return value;
		}

		protected override ReadOnlyCollection<JumiaProductVariant> GetValue(JumiaProduct product) => product.ProductVariant;

		protected override void SetValue(ref JumiaProduct product, ReadOnlyCollection<JumiaProductVariant> value) => product.ProductVariant = value;
	}
}
