using GTA.Collect.Model.Enum;
using JSON.GTA.API.Contract;

namespace GTA.Collect.Model.Map.Request
{
    /// <summary>
    /// Base of the property and value mapping requests; names the local category pair, target site
    /// and the mapping type their contents share.
    /// </summary>
    public class CategoryMapInfo
    {
        /// <summary>
        /// 源平台类目Id
        /// </summary>
        public int SysCategoryId { get; set; }

        /// <summary>
        /// 映射类目Id
        /// </summary>
        public int SysMapCategoryId { get; set; }

        /// <summary>
        /// 映射的网站
        /// （采集的源平台没有类目名称，所以这里写死平台类型）
        /// </summary>
        public ShopSite MapSite { get; set; }

        /// <summary>
        /// 映射方式
        /// </summary>
        public MapType MapType { get; set; }
    }
}
