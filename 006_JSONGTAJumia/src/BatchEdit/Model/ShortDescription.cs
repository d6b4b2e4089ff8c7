/*
 * Exposes a product's ShortDescription string to the single-line text processors, since
 * IsMultiline stays false.
 */
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	internal class ShortDescription : TextModelBase {
		public override string Title => "产品亮点";

		protected override string GetValue(JumiaProduct product) => product.ShortDescription;

		protected override void SetValue(ref JumiaProduct product, string value) => product.ShortDescription = value;
	}
}
