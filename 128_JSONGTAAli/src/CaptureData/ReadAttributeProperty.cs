using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.CaptureData
{
    /// <summary>
    /// A mapping of a captured attribute name and value to AliExpress attribute values, kept until the
    /// products are saved and then remembered through MappingBLL.SaveAttribute.
    /// </summary>
    public class ReadAttributeProperty
    {
        public long CateId { get; set; }

        public string SourceAttrName { get; set; }

        public string SourceAttrValue { get; set; }

        public long TargetAttrId { get; set; }

        public List<AliProductProperty> TargetAttrValue { get; set; }
    }
}
