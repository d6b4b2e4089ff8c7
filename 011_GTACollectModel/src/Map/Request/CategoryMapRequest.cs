using GTA.Collect.Model.Enum;
using JSON.GTA.API.Contract;
using System;

namespace GTA.Collect.Model.Map.Request
{
    /// <summary>
    /// 类目映射
    /// </summary>
    public class CategoryMapRequest
    {
        /// <summary>
        ///源平台类型（采集平台类型）
        /// </summary>
        public PlatFormType SourcePlatFormType { get; set; }

        /// <summary>
        /// 要改成的类目平台类型（目标平台类型）
        /// </summary>
        public PlatFormType MapPlatFormType { get; set; }

        /// <summary>
        /// 源平台类目名称
        /// </summary>
        public string SourceCategoryName { get; set; }

        /// <summary>
        /// 映射的网站
        /// （采集的源平台没有类目名称，所以这里写死平台类型）
        /// </summary>
        public ShopSite MapSite { get; set; }

        /// <summary>
        /// 源类目平台Id
        /// </summary>
        public Int64? SourcePlatformId { get; set; }
    }
}
