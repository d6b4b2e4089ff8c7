/*
 * Category list response holding only the child category array; check it for null before
 * iterating.
 */
using MS.Miravia.SDK.Model.Category;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaCategoryListResult
    {
        // 返回类目的子类目列表，返回空值代表当前类目节点没有子类目
        public MiraviaCategoryInfo[] children_category_list { get; set; }
    }
}
