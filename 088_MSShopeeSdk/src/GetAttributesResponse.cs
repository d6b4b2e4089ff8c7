using MS.Shopee.Sdk.Enum;
using MS.Shopee.Sdk.Model;
using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 获取属性列表返回类
    /// </summary>
    public class GetAttributesResponse:ErrorBase
    {
        /// <summary>
        /// 类目需要填写的属性
        /// </summary>
        public List<Attributes> Attributeses { get; set; }
    }
    /// <summary>
    /// A category attribute definition. The Options and AttrValueInfos lists give the values
    /// allowed for InputType, and UnitList pairs with FormatType.
    /// </summary>
    public class Attributes
    {

        /// <summary>
        /// 类目属性ID
        /// </summary>
        public long AttrId { get; set; }
        /// <summary>
        /// 属性名称
        /// </summary>
        public string AttrName { get; set; }
        /// <summary>
        /// 是否必填
        /// </summary>
        public bool IsRequired { get; set; }
        /// <summary>
        /// 属性类型
        /// </summary>
        public AttributeTypeEnum AttrType { get; set; }
        /// <summary>
        /// 属性值输入类型
        /// </summary>
        public AttributeInputTypeEnum InputType { get; set; }
        /// <summary>
        /// 选项类型
        /// </summary>
        public List<string> Options { get; set; }
        /// <summary>
        /// 属性值列表
        /// </summary>
        public List<AttrValueInfo> AttrValueInfos { get; set; }
        /// <summary>
        /// 计量类型（length，volume，weight）
        /// </summary>
        public string FormatType { get; set; }
        /// <summary>
        /// 计量单位列表
        /// </summary>
        public List<string> UnitList {get;set;}
    }
}
