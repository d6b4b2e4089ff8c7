namespace JSON.GTA.API.Contract
{
    public interface IPlatformProduct
    {
        ShopType FromShopType { get; }
    }
}
