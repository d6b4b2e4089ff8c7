using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 产品来源
    /// </summary>
    public class AriseProductSource : ShopProductSource
    {
    }
}
