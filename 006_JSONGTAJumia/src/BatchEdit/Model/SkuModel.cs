/*
 * Applies the single-line text processors to each variant's SellerSku. The whole variant
 * collection is the model's value.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Jumia.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	internal class SkuModel : ModelBase<ReadOnlyCollection<JumiaProductVariant>, string> {

		public override string Title => "Sku";

		protected override IProcessor[] GenProcessors() {
			// Returns the shared static array itself, so this model and every single-line text
			// model use the very same processor instances.
			return TextModelBase.ProcessorsForSingle;
		}

		protected override ReadOnlyCollection<JumiaProductVariant> Process(ReadOnlyCollection<JumiaProductVariant> value, IProcessor processor, object argument) {
			// Null or empty collections are skipped. Otherwise each variant's SKU is rewritten in
			// place.
			if (value != null && value.Count > 0) {
				foreach (JumiaProductVariant product in value) {
					product.SellerSku = processor.Process(product.SellerSku, argument);
				}
			}
			return value;
		}

		protected override ReadOnlyCollection<JumiaProductVariant> GetValue(JumiaProduct product) => product.ProductVariant;

		protected override void SetValue(ref JumiaProduct product, ReadOnlyCollection<JumiaProductVariant> value) => product.ProductVariant = value;
	}
}
