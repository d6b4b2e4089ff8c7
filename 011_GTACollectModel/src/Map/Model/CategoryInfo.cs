using GTA.Collect.Model.Enum;
using System;

namespace GTA.Collect.Model.Map.Model
{
    /// <summary>
    /// 映射类目属性
    /// </summary>
    public class CategoryInfo
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 平台Id
        /// </summary>
        public Int64? PlatformId { get; set; }

        /// <summary>
        /// 平台类型
        /// </summary>
        public PlatFormType PlatformType { get; set; }
    }
}
