/*
 * Reuses the request-side exemption type as a response model, adding no members.
 */
namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class ProductExemptionOfIdentifierCode : Request.Product.ExemptionOfIdentifierCode
    {

    }
}
