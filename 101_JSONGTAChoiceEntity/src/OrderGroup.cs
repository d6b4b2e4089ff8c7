using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 订单分组
    /// </summary>
    public enum OrderGroup : byte
    {
        /// <summary>
        /// 订单查询
        /// </summary>
        [Display(Name = "订单查询")]
        Query = 0,
        /// <summary>
        /// 订单处理
        /// </summary>
        [Display(Name = "订单处理")]
        Processor = 1,
        /// <summary>
        /// 其它订单
        /// </summary>
        [Display(Name = "其它订单")]
        Other = 2,
        /// <summary>
        /// 商货绑定
        /// </summary>
        [Display(Name = "商货绑定")]
        CommercialAndCommodityBinding = 3,
        /// <summary>
        /// 货品管理
        /// </summary>
        [Display(Name = "货品管理")]
        GoodsManagement = 4,
        All = 5,
        InLocal = 6,
        Default = 7,
        ChoiceProductManage = 8,
        产品维护 = 9,
        手工绑定商品 = 10
    }
}
