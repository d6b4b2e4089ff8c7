using System.Collections.Generic;
using JSON.GTA.ERP.Enum;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 快捷筛选
    /// </summary>
    public class QuickScreenDto : Selected
    {
        /// <summary>
        /// 表id
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// 快捷筛选名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 页面路由
        /// </summary>
        public EnumOrderPageRoute? PageRoute { get; set; }

        /// <summary>
        /// 快捷筛选排序
        /// </summary>
        public int? SortValue { get; set; }

        /// <summary>
        /// 快捷筛选明细
        /// </summary>
        public List<QuickScreenDetail> Details { get; set; } = new List<QuickScreenDetail>();
    }


    /// <summary>
    /// 高级搜索各个参数
    /// </summary>
    public class QuickScreenDetail
    {
        /// <summary>
        /// 表id
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// 快捷筛选ID
        /// </summary>
        public int? QuickScreenId { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        public string ScreenKey { get; set; }

        /// <summary>
        /// 参数 非 模型属性名称
        /// </summary>
        public object ScreenValue { get; set; }
    }
}
