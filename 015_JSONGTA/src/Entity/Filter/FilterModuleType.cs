/*
 * Identifies a filter's module: order (0) or logistics (1), each with a Chinese display label.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity.Filter
{
    /// <summary>
    /// 筛选模块类型枚举
    /// </summary>
    public enum FilterModuleType
    {
        [Display(Name = "订单")]
        Order = 0,
        [Display(Name = "物流")]
        Logistics,
    }
}
