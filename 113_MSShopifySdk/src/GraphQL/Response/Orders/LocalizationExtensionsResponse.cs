/*
 * Holds one order localization extension node; the lowercase names match the GraphQL JSON fields,
 * and OrderId is filled in after parsing.
 */
namespace MS.Shopify.Sdk.GraphQL.Response.Orders
{
    public class LocalizationExtensionsResponse : LocalizationExtensionsInfo
    {
        public string OrderId { get; set; }
    }

    public class LocalizationExtensionsInfo
    {
        public string countryCode { get; set; }
        public string purpose { get; set; }
        public string title { get; set; }
        public string value { get; set; }

    }
}
