/*
 * Adapts the global product base request for creation by giving it its own SKU list, whose items
 * add an original price and an optional stock count to the shared SKU fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class CreateGlobalProductRequest : GlobalProductBaseRequest
    {
        /// <summary>
        /// The new modifier hides the base Skus list, so code holding this object as a
        /// GlobalProductBaseRequest reads and writes the base list, not this one.
        /// </summary>
        [JsonProperty("skus")]
        public new List<CreateSkusItem> Skus { get; set; }
    }

    public class CreateSkusItem : SkusItemBase
    {
        [JsonProperty("original_price")]
        public string OriginalPrice { get; set; }

        /// <summary>
        /// Nullable, so an unset stock stays null instead of 0.
        /// </summary>
        [JsonProperty("available_stock")]
        public int? AvailableStock { get; set; }
    }
}
