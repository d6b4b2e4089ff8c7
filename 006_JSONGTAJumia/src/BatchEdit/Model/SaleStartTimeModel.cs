/*
 * Edits the promotion start time as a single value shared by all variants and flagged unique and
 * top-listed.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Jumia.BatchEdit.Processor;
using JSON.GTA.Jumia.Entity;
using System;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	internal class SaleStartTimeModel : SimpleModelBase<DateTime?> {

		public override string Title => "促销开始时间";

		protected override IProcessor[] GenProcessors() {
			return new IProcessor[]
			{
				new AlterSaleTimeProcessor()
			};
		}

		protected override DateTime? GetValue(JumiaProduct product) {
			// Only the first variant is read, which needs a non-empty variant list. SetValue
			// writes the processed time, null included, to every variant.
			return product.ProductVariant[0].SaleStartDate;
		}

		protected override void SetValue(ref JumiaProduct product, DateTime? value) {
			foreach (JumiaProductVariant productVariant in product.ProductVariant) {
				productVariant.SaleStartDate = value;
			}
		}

		public override bool IsTop => true;

		public override bool IsUnique => true;
	}
}
