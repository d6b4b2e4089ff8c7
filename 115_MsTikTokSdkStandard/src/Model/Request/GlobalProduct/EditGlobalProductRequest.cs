/*
 * Extends the global product base request with the id of the product to edit, and declares its own
 * skus list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class EditGlobalProductRequest : GlobalProductBaseRequest
    {
        [JsonProperty("global_product_id")]
        public string GlobalProductId { get; set; }

        /// <summary>
        /// Same element type as the base Skus, but a separate property: values set through a
        /// GlobalProductBaseRequest reference go into the hidden base list.
        /// </summary>
        [JsonProperty("skus")]
        public new List<SkusItem> Skus { get; set; }
    }
}
