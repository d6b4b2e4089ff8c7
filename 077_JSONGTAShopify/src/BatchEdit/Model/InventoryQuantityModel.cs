/*
 * Batch-edits the inventory quantity of every variant of a product with one of the number
 * processors. GetValue wraps the product's Variants, Process updates each variant's
 * InventoryQuantity in place, and SetValue assigns the same collection back to the product.
 */
using System.Collections.ObjectModel;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    /// 价格与规格:库存
    /// </summary>
    class InventoryQuantityModel : ModelBase<InventoryQuantityModel.Info, int>
    {
        public override string Title
        {
            get
            {
                return "价格与规格:库存";
            }
        }

        protected override IProcessor[] GenProcessors()
        {
            return NumberModelBase.CreateNumberProecssors(2);
        }

        /// <summary>
        /// Unlike the price models, this model does not check the argument for decimal places
        /// before applying it. A null or empty Variants collection is left as it is.
        /// </summary>
        protected override Info Process(Info value, IProcessor processor, dynamic argument)
        {
            if (value.Variants != null && value.Variants.Count > 0)
            {
                foreach (var item in value.Variants)
                {
                    // The processor's result is cast explicitly to int before it is stored in
                    // InventoryQuantity.
                    item.InventoryQuantity = (int)processor.Process(item.InventoryQuantity, argument);
                }
            }
            return value;
        }

        protected override Info GetValue(ShopifyProduct product)
        {
            return new Info(product.Variants);
        }

        protected override void SetValue(ref ShopifyProduct product, Info value)
        {
            product.Variants = value.Variants;
        }

        /// <summary>
        /// 模块具体数据结构内容
        /// </summary>
        public class Info
        {
            public ReadOnlyCollection<ShopifyVariantInfo> Variants { get; private set; }

            public Info(ReadOnlyCollection<ShopifyVariantInfo> variants)
            {
                this.Variants = variants;
            }
        }
    }
}
