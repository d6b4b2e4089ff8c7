/*
 * Holds a category list as PascalCase Categories entries, each linked upward by ParentId,
 * alongside the error fields inherited from ErrorBase.
 */
using MS.Shopee.Sdk.Model;
using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 获取产品类目
    /// </summary>
    public class GetCategoriesResponse : ErrorBase
    {
        public List<Categories> CategorieseInfos { get; set; }
    }

    public class Categories
    {
        public long CategoryId { get; set; }

        public string CategoryName { get; set; }

        public bool IsChildren { get; set; }

        public int ParentId { get; set; }
    }
}
