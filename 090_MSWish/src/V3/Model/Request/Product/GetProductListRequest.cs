/*
 * Filter for ProductsAPI.GetProductList: created and updated time windows, page size, parent SKU,
 * sort key and product statuses. GetProductListSortConstant supplies the accepted sort strings.
 */
using System;
using System.Collections.Generic;
using MS.Wish.Common.Converters;
using MS.Wish.V3.Model.Enum.Product;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Product
{
    public class GetProductListReq
    {
        [JsonProperty("created_at_max")]
        public DateTime? CreatedAtMax { get; set; }

        [JsonProperty("created_at_min")]
        public DateTime? CreatedAtMin { get; set; }

        [JsonProperty("limit")]
        public int Limit { get; set; }

        [JsonProperty("parent_sku")]
        public string ParentSku { get; set; }

        [JsonProperty("sort_by")]
        public string Sortby { get; set; }

        /// <summary>
        /// A List here, while GetOrdersRequest.States is an array; both are written through
        /// ArrayConverter for their own enum type.
        /// </summary>
        [JsonProperty("statuses")]
        [JsonConverter(typeof(ArrayConverter<ProductStatusEnum>))]
        public List<ProductStatusEnum> Statuses { get; set; }

        [JsonProperty("updated_at_max")]
        public DateTime? UpdatedAtMax { get; set; }

        [JsonProperty("updated_at_min")]
        public DateTime? UpdatedAtMin { get; set; }
    }

    /// <summary>
    /// Sort values for GetProductListReq.Sortby. Each is a field name and direction joined by a
    /// dot; the updated_at values match SortbyConstant, while the created_at ones appear only here.
    /// </summary>
    public class GetProductListSortConstant
    {
        public const string UpdateAsc = "updated_at.asc";
        public const string UpdateDesc = "updated_at.desc";
        public const string CreateAsc = "created_at.asc";
        public const string CreateDesc = "created_at.desc";
    }
}
