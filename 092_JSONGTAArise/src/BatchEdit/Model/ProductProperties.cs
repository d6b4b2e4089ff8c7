/*
 * Batch-edits a product's system properties as one PropertiesInfo value that pairs the property
 * array with the category id. Both offered rules, one that alters and one that empties properties,
 * receive the shop given to the constructor. GetValue snapshots the properties for a rule and
 * SetValue puts the rule's result back.
 */
using JSON.GTA.Arise.BatchEdit.Processor;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 上架 - 系统属性
    /// </summary>
    class ProductProperties : SimpleModelBase<PropertiesInfo>
    {
        /// <summary>
        /// Set once in the constructor and shared by both rule instances that GenProcessors
        /// creates.
        /// </summary>
        private readonly OnlineShop _currentShop;
        /// <summary>
        /// 设置类目
        /// </summary>
        public override string Category { get; set; } = ("基本信息");

        public ProductProperties(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            _currentShop = currentShop;
        }
        /// <summary>
        /// 系统属性
        /// </summary>
        public override string Title
        {
            get { return "系统属性"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[] {
                new AlterProductPropertiesProcessor(_currentShop),
                new EmptyProductPropertiesProcessor(_currentShop)
            };
        }
        /// <summary>
        /// 该产品的属性设置
        /// </summary>
        /// <param name="product">产品</param>
        /// <returns>返回设置的产品属性信息</returns>
        protected override PropertiesInfo GetValue(AriseProduct product)
        {
            var properties = product.ProductPropertys;
            // ToArray copies the properties into a new array; a null list passes on as null, and a
            // null category id becomes 0.
            return new PropertiesInfo(properties?.ToArray(), product.CategoryId);
        }
        /// <summary>
        /// 产品属性修改为该value的属性
        /// </summary>
        /// <param name="product"></param>
        /// <param name="value"></param>
        protected override void SetValue(ref AriseProduct product, PropertiesInfo value)
        {
            // ReadOnlyCollection wraps the array rather than copying it, and its constructor
            // throws ArgumentNullException if ProductProperties is null.
            product.ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(value.ProductProperties);
        }
    }
}
