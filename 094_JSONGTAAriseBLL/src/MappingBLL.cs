/*
 * Thin layer over MappingDAL that maps a category's source attribute names and values to target
 * attribute ids and property lists. It screens out blank input before calling the data layer.
 */
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Utilities;
using System.Collections.Generic;

namespace JSON.GTA.Arise.BLL
{
    public class MappingBLL
    {
        IMappingDAL _dal;

        public MappingBLL()
        {
            // Each instance creates its own MappingDAL; no other IMappingDAL can be passed in.
            _dal = new MappingDAL();
        }

        /// <summary>
        /// 获取已存在的映射属性
        /// </summary>
        /// <param name="cateId">目录</param>
        /// <param name="sourceAttrName">属性名称</param>
        /// <returns></returns>
        public long ReadAttributeName(long cateId, string sourceAttrName)
        {
            //空的属性直接返回
            if (string.IsNullOrWhiteSpace(sourceAttrName)) return 0;

            // Any non-blank name, including one that has never been mapped, is looked up in the
            // data layer for this category.
            return _dal.ReadAttributeName(cateId, sourceAttrName);
        }

        /// <summary>
        /// 获取目录下的所有映射过来的属性的名称
        /// </summary>
        /// <param name="cateId"></param>
        /// <param name="targetAttrId"></param>
        /// <returns></returns>
        public List<string> ReadAttributeName(long cateId, long targetAttrId)
        {
            // There is no guard on this overload: the target id goes straight to the data layer,
            // including 0.
            return _dal.ReadAttributeName(cateId, targetAttrId);
        }

        public List<AriseProductProperty> ReadAttributeValue(long cateId, string sourceAttrName, string sourceAttrValue)
        {
            //空值直接返回
            if (string.IsNullOrWhiteSpace(sourceAttrValue)) return new List<AriseProductProperty>();

            // sourceAttrName is not checked; only a blank value returns an empty list instead of
            // querying.
            return _dal.ReadAttributeValue(cateId, sourceAttrName, sourceAttrValue);
        }

        public void SaveAttribute(long cateId, string sourceAttrName, string sourceAttrValue, long targetAttrId, List<AriseProductProperty> targetAttrValue)
        {
            //空值直接返回
            if (!string.IsNullOrWhiteSpace(sourceAttrValue))
            {
                // A blank source value makes the save do nothing, which matches ReadAttributeValue
                // never looking such values up; targetAttrValue is passed on as given.
                _dal.SaveAttribute(cateId, sourceAttrName, sourceAttrValue, targetAttrId, targetAttrValue);
            }
        }
    }
}
