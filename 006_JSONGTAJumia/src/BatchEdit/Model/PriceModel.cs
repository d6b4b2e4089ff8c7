/*
 * Batch-edits the Price of every variant of a product. The whole variant collection is the model's
 * value, and the chosen number processor is applied to each variant in turn.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Jumia.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	internal class PriceModel : ModelBase<ReadOnlyCollection<JumiaProductVariant>, double> {

		public override string Title => "售价";

		protected override IProcessor[] GenProcessors() {
			return NumberModelBase.CreateNumberProecssors(2);
		}

		protected override ReadOnlyCollection<JumiaProductVariant> Process(ReadOnlyCollection<JumiaProductVariant> value, IProcessor processor, object argument) {
			// Null or empty collections come back unchanged. Otherwise each variant is edited in
			// place, so SetValue stores back the same collection that was read.
			if (value != null && value.Count > 0) {
				foreach (JumiaProductVariant product in value) {
					product.Price = (double)processor.Process(product.Price, argument);
				}
			}
			return value;
		}

		protected override ReadOnlyCollection<JumiaProductVariant> GetValue(JumiaProduct product) => product.ProductVariant;

		protected override void SetValue(ref JumiaProduct product, ReadOnlyCollection<JumiaProductVariant> value) => product.ProductVariant = value;
	}
}
