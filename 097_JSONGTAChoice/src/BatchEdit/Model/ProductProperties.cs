/*
 * Batch-edits a product's system properties. GetValue packs the property list together with the
 * category ID into a PropertiesInfo, so the alter and empty processors can see which category the
 * properties belong to. SetValue writes back only the property list.
 */
using System.Collections.ObjectModel;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 系统属性
    /// </summary>
    internal class ProductProperties : SimpleModelBase<PropertiesInfo>
    {
        private readonly OnlineShop _currentShop;
        public override string Category { get; set; } = "属性";

        /// <summary>
        /// A null shop is rejected at construction because GenProcessors passes it to both
        /// processors.
        /// </summary>
        public ProductProperties(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new System.ArgumentNullException("currentShop");
            }
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "系统属性"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new BatchEditBase.IProcessor[]
                       {
                           new AlterProductPropertiesProcessor(_currentShop),
                           new EmptyProductPropertiesProcessor(_currentShop)
                       };
        }

        protected override PropertiesInfo GetValue(ChoiceProductInfo product)
        {
            return new PropertiesInfo(product.PropertyList, product.CategoryId);
        }

        /// <summary>
        /// The category in the PropertiesInfo is context only; it has a private setter and is never
        /// written back to the product.
        /// </summary>
        protected override void SetValue(ref ChoiceProductInfo product, PropertiesInfo value)
        {
            product.PropertyList = value.ProductProperties;
        }
    }

    /// <summary>
    /// Holds the properties being edited plus their category. ProductProperties is settable, so a
    /// processor can replace the whole list.
    /// </summary>
    internal class PropertiesInfo
    {
        public long CategoryId { get; private set; }

        public ReadOnlyCollection<AliProductProperty> ProductProperties { get; set; }

        /// <summary>
        /// A null categoryId maps to 0.
        /// </summary>
        public PropertiesInfo(ReadOnlyCollection<AliProductProperty> productProperties, long? categoryId)
        {
            if (categoryId != null)
            {
                CategoryId = categoryId.Value;
            }
            else
            {
                CategoryId = 0;
            }

            ProductProperties = productProperties;
        }
    }
}
