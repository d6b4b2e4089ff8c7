/*
 * One page of brands with has_next_page and next_offset, plus whether a brand is mandatory and its
 * input type.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class GetBrandListResponseModel
    {
        public List<Brand_list> brand_list { get; set; }
        public bool has_next_page { get; set; }
        public int next_offset { get; set; }
        public bool is_mandatory { get; set; }
        public string input_type { get; set; }
    }
    public class Brand_list
    {
        public int brand_id { get; set; }
        public string original_brand_name { get; set; }
        public string display_brand_name { get; set; }
    }
}
