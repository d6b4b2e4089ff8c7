using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// SKU 的一个销售属性值
    /// </summary>
    public class AliProductSkuProperty
    {
        [JsonConstructor]
        public AliProductSkuProperty(long attrId, long attrValueId)
        {
            AttrId = attrId;
            AttrValueId = attrValueId;
        }

        /// <summary>
        /// A SKU property kept locally, under its own id.
        /// </summary>
        public AliProductSkuProperty(Guid id, long attrId, long attrValueId) : this(attrId, attrValueId)
        {
            Id = id;
        }

        /// <summary>
        /// A chosen value of a category's SKU attribute.
        /// </summary>
        public AliProductSkuProperty(AliProductAttribute2ForSku attr, AliProductAttributeValue2 attrValue) : this(attr.Id, attrValue.Id)
        {
            Attr = attr;
            AttrValue = attrValue;
        }

        public Guid Id { get; set; } = Guid.NewGuid();

        public long AttrId { get; private set; }

        public long AttrValueId { get; private set; }

        /// <summary>
        /// The category's SKU attribute of AttrId and its value of AttrValueId, looked up by the caller.
        /// </summary>
        [JsonIgnore]
        public AliProductAttribute2ForSku Attr { get; set; }

        [JsonIgnore]
        public AliProductAttributeValue2 AttrValue { get; set; }

        /// <summary>
        /// The seller's own name of the value, else the value's name.
        /// </summary>
        public string DisplayAttrValue => string.IsNullOrWhiteSpace(CustomAttrValue) ? AttrValue?.ToString() : CustomAttrValue;

        /// <summary>
        /// 自定义的属性值名称
        /// </summary>
        public string CustomAttrValue { get; set; }

        /// <summary>
        /// The Chinese name of the chosen value, whatever custom name it carries.
        /// </summary>
        public string GetAttrValueNameCn()
        {
            return AttrValue?.Names?.NameCn;
        }

        public AliProductImage CustomImage { get; set; }

        public AliProductImage[] SkuImages { get; set; }

        /// <summary>
        /// 由 JSON（SkuPropertyList 序列化所得）还原属性列表；空文字得到空列表。
        /// </summary>
        public static IList<AliProductSkuProperty> ToSerializables(string skuProperties)
        {
            if (string.IsNullOrWhiteSpace(skuProperties))
                return new List<AliProductSkuProperty>();
            return JsonConvert.DeserializeObject<List<AliProductSkuProperty>>(skuProperties);
        }
    }
}
