/*
 * Query options for listing product images: a since_id cursor and the fields to return.
 */
namespace MS.Shopify.Sdk.New.Req.Products
{
    public class ProductImageReq
    {
        public string since_id { get; set; }
        public string fields { get; set; }
    }
}
