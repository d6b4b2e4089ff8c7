using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    /// <summary>
    /// One page of the shop's items. has_next_page and next_offset drive the next request.
    /// </summary>
    public class ItemListResponseModel
    {
        public List<Item> item { get; set; }
        public int total_count { get; set; }
        public bool has_next_page { get; set; }
        public int next_offset { get; set; }
    }
}
