/*
 * Holds what a shop authorization exchange yields: an id, the access token, its scopes and an
 * ExpiresIn count.
 */
namespace JSON.GTA.Shopify.Entity
{
    /// <summary>
    /// 授权换得的店铺令牌信息
    /// </summary>
    public class ShopifyShopInfo
    {
        public string Id { get; set; }
        public string AccessToken { get; set; }
        public string Scope { get; set; }
        public string AssociatedUserScope { get; set; }
        public int ExpiresIn { get; set; }
    }
}
