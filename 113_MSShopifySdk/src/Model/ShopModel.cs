/*
 * Holds just a shop account name as a one-field model.
 */
namespace MS.Shopify.Sdk.Model
{
    public class ShopModel
    {
        public string ShopAccount { get; set; }
    }
}
