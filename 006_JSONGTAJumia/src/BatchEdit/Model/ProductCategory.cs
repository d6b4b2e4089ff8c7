/*
 * Lets a product's category id and category name be batch-edited together as one value, through a
 * single category processor bound to the shop.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.BatchEdit.Processor;
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	internal class ProductCategory : SimpleModelBase<CategoryInfo> {
		readonly OnlineShop _currentShop;

		public ProductCategory(OnlineShop currentShop) {
			_currentShop = currentShop;
		}

		public override string Title => "产品类目";

		protected override IProcessor[] GenProcessors() {
			return new IProcessor[]
			{
				new AlterProductCategoryProcessor(_currentShop),
			};
		}

		protected override CategoryInfo GetValue(JumiaProduct product) {
			return new CategoryInfo() { CategoryId = product.CategoryId, CategoryName = product.PrimaryCategory };
		}

		/// <summary>
		/// Both fields are written from the processed value, so the id and the name stay paired.
		/// IsTop and IsUnique below mark this as a top-listed value that all products share.
		/// </summary>
		protected override void SetValue(ref JumiaProduct product, CategoryInfo value) {
			product.CategoryId = value.CategoryId;
			product.PrimaryCategory = value.CategoryName;
		}

		public override bool IsTop => true;

		public override bool IsUnique => true;
	}
}
