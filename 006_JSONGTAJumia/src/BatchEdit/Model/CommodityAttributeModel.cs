/*
 * Exposes a product's attribute array and its category id as one editable value. Edits go through
 * a single attribute processor bound to the shop, and only the attributes are written back.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.BatchEdit.Processor;
using JSON.GTA.Jumia.Entity;
using System;

namespace JSON.GTA.Jumia.BatchEdit.Model {
	internal class CommodityAttributeModel : SimpleModelBase<PropertiesInfo> {
		readonly OnlineShop _currentShop;

		public CommodityAttributeModel(OnlineShop currentShop) {
			if (currentShop == null) { throw new ArgumentNullException(nameof(currentShop)); }
			_currentShop = currentShop;
		}

		public override string Title => "系统属性";

		protected override IProcessor[] GenProcessors() {
			return new IProcessor[]
			{
				new AlterProductPropertiesProcessor(_currentShop),
			};
		}

		protected override PropertiesInfo GetValue(JumiaProduct product) {
			return new PropertiesInfo(product.ProductAttrs, product.CategoryId);
		}
		/// <summary>
		/// Only ProductProperties is copied back. CategoryId travels with the value for reading and
		/// is never written to the product here.
		/// </summary>
		protected override void SetValue(ref JumiaProduct product, PropertiesInfo value) {
			product.ProductAttrs = value.ProductProperties;
		}
	}

	internal class PropertiesInfo {
		public long CategoryId { get; private set; }
		public JumiaAttribute[] ProductProperties { get; set; }
		/// <summary>
		/// A null category id becomes 0, so null gives CategoryId 0 and 15 gives 15. The attribute
		/// array is kept as given, even when it is null.
		/// </summary>
		public PropertiesInfo(JumiaAttribute[] productProperties, long? categoryId) {
			if (categoryId != null) {
				CategoryId = (long)categoryId;
			} else {
				CategoryId = 0;
			}
			ProductProperties = productProperties;
		}
	}
}
