/*
 * Asks for a category's attributes in the given language string.
 */
namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class GetAttributesRequest
    {
        public string language { get; set; }
        public long category_id { get; set; }
    }
}
