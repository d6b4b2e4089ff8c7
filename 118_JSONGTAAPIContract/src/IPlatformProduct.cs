/*
 * A product's source shop type, identity and title, read-only.
 */
namespace JSON.GTA.API.Contract
{
    public interface IPlatformProduct
    {
        ShopType FromShopType { get; }

        string ProductIdentity { get; }

        string Subject { get; }
    }
}
