/*
 * Flat category list: parent_category_id links each entry to its parent, and has_children marks
 * entries that have subcategories.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetCategoryResponseModel
    {
        public List<Category_list> category_list { get; set; }
    }
    public class Category_list
    {
        public int category_id { get; set; }
        public int parent_category_id { get; set; }
        public string original_category_name { get; set; }
        public string display_category_name { get; set; }
        public bool has_children { get; set; }
    }
}
