using GTA.Collect.Model.Enum;
using GTA.Collect.Model.Map.Request;
using JSON.GTA.API.Contract;
using System;

namespace GTA.Collect.Model.Map.Response
{
    /// <summary>
    /// 类目映射
    /// </summary>
    public class CategoryMapResponse : CategoryMapRequest
    {
        /// <summary>
        /// This MapType is declared on the response itself and starts as MapType.None until a
        /// mapping sets it.
        /// </summary>
        public CategoryMapResponse()
        {
            MapType = MapType.None;
        }

        /// <summary>
        /// 本地类目Id
        /// </summary>
        public int SysCategoryId { get; set; }

        /// <summary>
        /// 本系统类目映射Id
        /// </summary>
        public int SysMapCategoryId { get; set; }

        /// <summary>
        /// 映射类目
        /// </summary>
        public string MapCategoryName { get; set; }

        /// <summary>
        /// 映射平台类目Id
        /// </summary>
        public Int64? MapPlatformId { get; set; }

        /// <summary>
        /// 映射方式
        /// </summary>
        public MapType MapType { get; set; }
    }
}
