using System.Collections.Generic;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 商品属性
    /// </summary>
    public abstract class ProductAttrName : ProductAttr
    {
        /// <summary>
        /// 是否必选
        /// </summary>
        public bool IsRequired { get; }

        /// <summary>
        /// 初始化实例
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <param name="isRequired"></param>
        public ProductAttrName(string name,long id,bool isRequired):base(name,id)
        {
            IsRequired = isRequired;
        }

        /// <summary>
        /// 获取属性值数据
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<AriseProductProperty> GetProperties()
        {
            // A required attribute with no value still gives one entry holding the name and id
            // only. An optional one gives none.
            if (IsRequired)
                return new AriseProductProperty[]{ new AriseProductProperty() { AttrName = Name,
                    AttrNameId = Id}};
            return new AriseProductProperty[0];
        }
    }
}
