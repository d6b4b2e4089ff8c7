/*
 * Declares the reads and writes for attribute mappings, each keyed by category, source attribute
 * name, source value and country site. ProductMapping implements them against a SQLite mapping
 * database.
 */
using JSON.GTA.Shopee.Entity;
using System.Collections.Generic;

namespace JSON.GTA.Shopee.DAL
{
    public interface IProductMapping
    {
        /// <summary>
        /// 查询属性匹配实体
        /// </summary>
        /// <param name="productCategoryId">目录ID</param>
        /// <param name="sourceAttrName">属性名</param>
        /// <param name="sourceAttrValue">属性值</param>
        /// <param name="countrySite">国家站点</param>
        /// <returns></returns>
        ShopeeProductMapping SelectShopeeProductMapping(long productCategoryId, string sourceAttrName, string sourceAttrValue, string countrySite);

        /// <summary>
        /// 保存目录上下文链接属性
        /// </summary>
        /// <param name="shopeeProductMapping">平台匹配属性</param>
        void SaveShopeeProductMapping(ShopeeProductMapping shopeeProductMapping);
        /// <summary>
        /// Records a source value under its key without writing any target attribute columns.
        /// </summary>
        void SaveShopeeProductsMapping(ShopeeProductMapping shopeeProductMapping);
        /// <summary>
        /// Returns the source values matched for a category, attribute name and site, newest first.
        /// </summary>
        List<string> GethopeeProductMapping(long productCategoryId, string sourceAttrName, string countrySite);
    }
}
