/*
 * Paging query for brand and color lists: page size, sort key and an id range bounded by IdMin and
 * IdMax. BrandSortConstant gives the id.asc and id.desc sort values.
 */
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Product
{
    public class GetBaseDataRequest
    {
        [JsonProperty("limit")]
        public int Limit { get; set; }

        [JsonProperty("sort_by")]
        public string Sortby { get; set; }

        [JsonProperty("id_max")]
        public string IdMax { get; set; }

        [JsonProperty("id_min")]
        public string IdMin { get; set; }
    }

    public class BrandSortConstant
    {
        public const string IdAsc = "id.asc";
        public const string IdDesc = "id.desc";
    }
}
