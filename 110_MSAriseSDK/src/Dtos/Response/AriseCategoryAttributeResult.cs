/*
 * Result of AriseCategory.QueryAttributes: a success flag plus the category's attribute
 * definitions.
 */
using MS.Arise.SDK.Model.Category;

namespace MS.Arise.SDK.Dtos.Response
{
    public class AriseCategoryAttributeResult
    {
        public bool success { get; set; }
        public AriseAttribute[] attribute_list { get; set; }
    }
}
