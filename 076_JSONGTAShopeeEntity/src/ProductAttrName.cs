using System.Collections.Generic;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 带必填标记的商品属性
    /// </summary>
    public abstract class ProductAttrName : ProductAttr
    {
        protected ProductAttrName(long id, string name, bool isRequired) : base(id, name)
        {
            IsRequired = isRequired;
        }

        public bool IsRequired { get; }

        /// <summary>
        /// 没有值时：必填属性给出一条只带 Id 与名称的记录，选填属性不给记录
        /// </summary>
        public override IEnumerable<ShopeeAttribute> GetProperties()
        {
            if (IsRequired)
                return new[] { new ShopeeAttribute { AttrId = Id, AttributeName = Name, IsRequired = true } };
            return new ShopeeAttribute[0];
        }
    }
}
