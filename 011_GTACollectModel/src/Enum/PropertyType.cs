using System;

namespace GTA.Collect.Model.Enum
{
    /// <summary>
    /// Backed by byte so it fits a tinyint column.
    /// </summary>
    public enum PropertyType : byte
    {
        /// <summary>
        /// 系统属性
        /// </summary>
        System = 0,
        /// <summary>
        /// 销售属性
        /// </summary>
        Sku = 1
    }
}
