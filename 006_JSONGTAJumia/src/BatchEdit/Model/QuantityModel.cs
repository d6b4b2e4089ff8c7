/*
 * Batch-edits the stock Quantity of every variant. The variant collection is the model's value,
 * and each processor result is cast back to int.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Jumia.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	internal class QuantityModel : ModelBase<ReadOnlyCollection<JumiaProductVariant>, int> {

		public override string Title => "库存数量";

		protected override IProcessor[] GenProcessors() {
			// Passes 0 to the shared number processor factory, where the two price models pass 2.
			return NumberModelBase.CreateNumberProecssors(0);
		}

		protected override ReadOnlyCollection<JumiaProductVariant> Process(ReadOnlyCollection<JumiaProductVariant> value, IProcessor processor, object argument) {
			// Null or empty collections are returned untouched. Non-empty ones have each variant
			// updated in place.
			if (value != null && value.Count > 0) {
				foreach (JumiaProductVariant product in value) {
					product.Quantity = (int)processor.Process(product.Quantity, argument);
				}
			}
			return value;
		}

		protected override ReadOnlyCollection<JumiaProductVariant> GetValue(JumiaProduct product) => product.ProductVariant;

		protected override void SetValue(ref JumiaProduct product, ReadOnlyCollection<JumiaProductVariant> value) => product.ProductVariant = value;
	}
}
