/*
 * Adds a required flag to ProductAttr and a default GetProperties that subclasses fall back to
 * when they hold no value.
 */
using System.Collections.Generic;
namespace JSON.GTA.Lazada.Entity
{
    public abstract class ProductAttrName : ProductAttr
    {
        public bool IsRequired { get; }

        public ProductAttrName(string name, string label, bool isRequired, bool isCustom = false) : base(name, label, isCustom)
        {
            this.IsRequired = isRequired;
        }

        /// <summary>
        /// 必输项 特殊处理
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<LazadaAttribute> GetProperties()
        {
            if (this.IsRequired)
            {
                // Only AttrName is set, so a required field with no value still appears by name,
                // with no AttrValue.
                return new LazadaAttribute[] { new LazadaAttribute { AttrName = this.Name } };
            }

            return new LazadaAttribute[] { };
        }
    }

}
