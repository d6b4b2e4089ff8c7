/*
 * Shop filter where a null field means that criterion is unset.
 */
namespace JSON.GTA.IM.Model
{
    public class QueryShopInfo
    {
        public ShopTypeEnum? ShopType { get; set; }

        public PlatformType? PlatformType { get; set; }
    }
}
