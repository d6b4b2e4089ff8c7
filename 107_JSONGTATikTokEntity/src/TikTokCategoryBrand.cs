using JSON.GTA.TikTok.Entity.Enum;

namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A brand the shop may use in a category.
    /// </summary>
    public class TikTokCategoryBrand
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public TikTokBrandAuthStatus AuthStatus { get; set; }
    }
}
