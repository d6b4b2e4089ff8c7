/*
 * Exposes the product Subject string to the single-line text processors, since IsMultiline stays
 * false.
 */
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	internal class SubjectModel : TextModelBase {
		public override string Title => "产品标题";

		protected override string GetValue(JumiaProduct product) => product.Subject;

		protected override void SetValue(ref JumiaProduct product, string value) => product.Subject = value;
	}
}
