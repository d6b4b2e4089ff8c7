namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 商品的类目属性
    /// </summary>
    public class AliProductProperty
    {
        /// <summary>
        /// For the XML the attribute mappings are kept in (014's MappingDAL).
        /// </summary>
        public AliProductProperty()
        {
        }

        public AliProductProperty(long attrId, long? attrValueId, string attrValue)
        {
            AttrId = attrId;
            AttrValueId = attrValueId;
            AttrValue = attrValue;
        }

        public AliProductProperty(long attrId, string attrValue) : this(attrId, null, attrValue)
        {
        }

        public AliProductProperty(long attrId, long attrValueId) : this(attrId, attrValueId, null)
        {
        }

        public long AttrId { get; set; }

        public long? AttrValueId { get; set; }

        public string AttrValue { get; set; }

        public string AttrName { get; set; }

        public string AttrValueStart { get; set; }

        public string AttrValueEnd { get; set; }

        public string AttrValueUnit { get; set; }

        /// <summary>
        /// The category attribute of AttrId and its chosen value, looked up by the caller; not kept.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore, System.Xml.Serialization.XmlIgnore]
        public AliProductAttribute2 Attribute { get; set; }

        [Newtonsoft.Json.JsonIgnore, System.Xml.Serialization.XmlIgnore]
        public AliProductAttributeValue2 AttributeValue { get; set; }
    }
}
