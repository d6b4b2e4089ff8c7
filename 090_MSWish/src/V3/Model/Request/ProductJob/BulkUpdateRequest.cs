using MS.Wish.V3.Model.Request.Product;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.ProductJob
{
    /// <summary>
    /// If item Id is null, then it will be created --> new item.
    /// Else it will edit existed item by Id.
    /// This object will be instead CreateProductReq
    /// </summary>
    public class BulkUpdateRequest : CreateProductReq
    {
        /// <summary>
        /// If Id is null, new SKU. In contrast, edit existed that Id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
