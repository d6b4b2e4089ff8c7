/*
 * Describes a category lookup reply: an array of nested Category entries and a request_id, with
 * error fields inherited from ErrorBase.
 */
using MS.Shopee.Sdk.Model;

namespace MS.Shopee.Sdk
{
    public class GetCategoriesByCountryResponse : ErrorBase
    {
        public Category[] categories { get; set; }

        public string request_id { get; set; }

        public class Category
        {
            public int parent_id { get; set; }

            public bool has_children { get; set; }

            public long category_id { get; set; }

            public bool is_supp_sizechart { get; set; }

            public string category_name { get; set; }
        }
    }
}
