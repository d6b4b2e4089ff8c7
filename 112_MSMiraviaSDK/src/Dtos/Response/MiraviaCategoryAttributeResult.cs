/*
 * Category attribute response with a success flag and an array of MiraviaAttribute entries.
 */
using MS.Miravia.SDK.Model.Category;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaCategoryAttributeResult
    {
        public bool success { get; set; }
        // 类目属性列表
        public MiraviaAttribute[] attribute_list { get; set; }
    }
}
