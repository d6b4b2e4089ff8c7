using JSON.GTA.Arise.Entity;
using System.Collections.Generic;

namespace JSON.GTA.Arise.DAL
{
    /// <summary>
    /// 商品分类属性与属性值映射接口
    /// 例如：
    /// "分类"="新分类"
    ///productId: 200146764
    ///Sku: ["白色","M"]
    ///"颜色"="二号白"
    ///"尺码"="M"
    /// </summary>
    public interface IMappingDAL
    {
        /// <summary>
        /// 读取指定的分类名称映射的属性的Id
        /// 参数：cateId分类Id  sourceAttrName原属性名称
        /// 例子：紧身裤的分类Id，属于尺码
        /// </summary>
        /// <returns></returns>
        long ReadAttributeName(long cateId, string sourceAttrName);

        /// <summary>
        /// 读取指定的属性名、属性值映射的属性值的Id
        /// 参数：cateId分类Id  attrName属性名称  sourceAttrName属性值  
        /// 例子：紧身裤的分类Id，属于尺码，且尺码的M码
        /// </summary>
        /// <returns></returns>
        List<AriseProductProperty> ReadAttributeValue(long cateId, string sourceAttrName, string sourceAttrValue);

        /// <summary>
        /// 保存映射的商品属性和属性值的保存
        /// </summary>
        void SaveAttribute(long cateId, string sourceAttrName, string sourceAttrValue, long targetAttrId, List<AriseProductProperty> targetAttrValue);

        /// <summary>
        /// 读取分类Id对应的属性名，用于自动匹配属性时候的下拉列表
        /// </summary>
        /// <param name="cateId"></param>
        /// <param name="targetAttrId"></param>
        /// <returns></returns>
        List<string> ReadAttributeName(long cateId, long targetAttrId);
    }
}
