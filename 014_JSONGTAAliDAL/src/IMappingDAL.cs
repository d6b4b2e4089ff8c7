/*
 * Maps source category and attribute names onto target category IDs, attribute IDs and property
 * values. Each Read method pairs with a Save method keyed by the same arguments.
 */
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.DAL
{
    public interface IMappingDAL
    {
        #region 类目映射
        long ReadCategory(string sourceCateName);
        void SaveCategory(string sourceCateName, long cateId);
  	    #endregion

        #region 属性映射
        long ReadAttributeName(long cateId, string sourceAttrName);
        /// <summary>
        /// This overload is chosen when the second argument is a long target attribute ID; it
        /// returns a list of names rather than a single ID.
        /// </summary>
        List<string> ReadAttributeName(long cateId, long targetAttrId); //根据类目和阿里属性ID获取敦煌网属性NAME
        List<AliProductProperty> ReadAttributeValue(long cateId, string sourceAttrName, string sourceAttrValue);
        void SaveAttribute(long cateId, string sourceAttrName, string sourceAttrValue, long targetAttrId);
        /// <summary>
        /// Takes the same key as the four-argument overload and adds the target property values.
        /// </summary>
        void SaveAttribute(long cateId, string sourceAttrName, string sourceAttrValue, long targetAttrId, List<AliProductProperty> targetAttrValue);
        #endregion

    }
}
