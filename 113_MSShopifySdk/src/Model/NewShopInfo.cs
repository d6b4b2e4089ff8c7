/*
 * Maps a JSON object whose shop member holds only the numeric id.
 */
namespace MS.Shopify.Sdk.Model
{
    public class NewShopInfo
    {
        public NewShop shop { get; set; }
    }

    public class NewShop
    {
        public long id { get; set; }
    }
}
