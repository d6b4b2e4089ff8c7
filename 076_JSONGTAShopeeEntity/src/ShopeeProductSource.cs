namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 产品的货源链接
    /// </summary>
    public class ShopeeProductSource
    {
    }
}
