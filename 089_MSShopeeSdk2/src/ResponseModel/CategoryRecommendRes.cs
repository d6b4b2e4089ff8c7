/*
 * Recommended category ids, deserialized as a list from a recommendation reply.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public  class CategoryRecommendRes
    {
        public List<int> category_id { get; set; }
    }
}
