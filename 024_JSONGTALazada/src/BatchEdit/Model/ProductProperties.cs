/*
 * Edits a product's attribute array through AlterProductPropertiesProcessor and
 * EmptyProductPropertiesProcessor, both built from the current shop. The category id is carried in
 * PropertiesInfo alongside the attributes, but SetValue writes back only the attribute array.
 */
using System;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.BatchEdit.Processor;
using JSON.GTA.PMS;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class ProductProperties : SimpleModelBase<PropertiesInfo>
    {
        private readonly OnlineShop _currentShop;

        /// <summary>
        /// A null shop is rejected at once with ArgumentNullException, because both processors are
        /// built from it.
        /// </summary>
        public ProductProperties(OnlineShop currentShop)
        {
            if (currentShop == null)
                throw new ArgumentNullException("currentShop");
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "系统属性"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]{
                 new AlterProductPropertiesProcessor(_currentShop),
                 new EmptyProductPropertiesProcessor(_currentShop)
            };
        }
        protected override PropertiesInfo GetValue(LazadaProduct product)
        {
            return new PropertiesInfo(product.LazadaAttributes, product.CategoryId);
        }

        protected override void SetValue(ref LazadaProduct product, PropertiesInfo value)
        {
            product.LazadaAttributes = value.ProductProperties;
        }
    }
}
