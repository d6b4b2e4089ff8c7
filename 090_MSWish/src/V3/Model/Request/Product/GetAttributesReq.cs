/*
 * Holds the category id, sent as the category_id JSON field, for an attributes request.
 */
namespace MS.Wish.V3.Model.Request.Product
{
    using Newtonsoft.Json;

    public class GetAttributesReq
    {
        [JsonProperty("category_id")]
        public long CategoryId { get; set; }
    }
}
