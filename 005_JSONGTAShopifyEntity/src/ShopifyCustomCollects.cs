/*
 * Pairs a custom collection's numeric id with its name; the constructor fills both, and both
 * setters stay public.
 */
namespace JSON.GTA.Shopify.Entity
{
    /// <summary>
    /// 自定义商品集合
    /// </summary>
    public class ShopifyCustomCollects
    {
        public ShopifyCustomCollects(long collectId, string collectName)
        {
            CollectId = collectId;
            CollectName = collectName;
        }

        public long CollectId { get; set; }
        public string CollectName { get; set; }
    }
}
