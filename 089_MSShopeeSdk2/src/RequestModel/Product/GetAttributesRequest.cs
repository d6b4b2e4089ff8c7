/*
 * Same shape as the GlobalProduct GetAttributesRequest, declared in a separate namespace.
 */
namespace MS.Shopee.Sdk2.RequestModel.Product
{
    public class GetAttributesRequest
    {
        public string language { get; set; }
        public long category_id { get; set; }
    }
}
