/*
 * Edits the promotion end time as one value common to every variant and, because the model is
 * unique, to every product.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Jumia.BatchEdit.Processor;
using JSON.GTA.Jumia.Entity;
using System;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	internal class SaleEndDateTimeModel : SimpleModelBase<DateTime?> {

		public override string Title => "促销结束时间";

		protected override IProcessor[] GenProcessors() {
			return new IProcessor[]
			{
				new AlterSaleTimeProcessor()
			};
		}

		protected override DateTime? GetValue(JumiaProduct product) {
			// Only the first variant is read, so the product must have at least one. SetValue then
			// copies the result to all variants.
			return product.ProductVariant[0].SaleEndDate;
		}

		protected override void SetValue(ref JumiaProduct product, DateTime? value) {
			foreach (JumiaProductVariant productVariant in product.ProductVariant) {
				productVariant.SaleEndDate = value;
			}
		}

		public override bool IsTop => true;

		public override bool IsUnique => true;
	}
}
