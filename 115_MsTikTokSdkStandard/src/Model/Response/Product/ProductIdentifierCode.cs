/*
 * Reuses the request-side identifier code type as a response model, adding nothing.
 */
namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class ProductIdentifierCode : Request.Product.ProductIdentifierCode
    {

    }
}
