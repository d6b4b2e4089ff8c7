using System.Collections.Generic;
using JSON.GTA.Ali.DAL;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.BLL
{
    /// <summary>
    /// The remembered mappings of captured attribute names and values to AliExpress attributes, per category.
    /// Blank source names or values are not looked up nor saved.
    /// </summary>
    public class MappingBLL
    {
        private readonly IMappingDAL _dal;

        public MappingBLL()
        {
            _dal = DALFactory.EnsureInstance.CreateMappingDAL();
        }

        /// <summary>
        /// The attribute a captured name was mapped to; 0 when none.
        /// </summary>
        public long ReadAttributeName(long cateId, string sourceAttrName)
        {
            if (string.IsNullOrWhiteSpace(sourceAttrName)) return 0;
            return _dal.ReadAttributeName(cateId, sourceAttrName);
        }

        /// <summary>
        /// The captured names mapped to an attribute.
        /// </summary>
        public List<string> ReadAttributeName(long cateId, long targetAttrId)
        {
            return _dal.ReadAttributeName(cateId, targetAttrId);
        }

        public List<AliProductProperty> ReadAttributeValue(long cateId, string sourceAttrName, string sourceAttrValue)
        {
            if (string.IsNullOrWhiteSpace(sourceAttrValue)) return new List<AliProductProperty>();
            return _dal.ReadAttributeValue(cateId, sourceAttrName, sourceAttrValue);
        }

        public void SaveAttribute(long cateId, string sourceAttrName, string sourceAttrValue, long targetAttrId, List<AliProductProperty> targetAttrValue)
        {
            if (!string.IsNullOrWhiteSpace(sourceAttrValue))
            {
                _dal.SaveAttribute(cateId, sourceAttrName, sourceAttrValue, targetAttrId, targetAttrValue);
            }
        }
    }
}
