using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity.CaiNiao
{
    /// <summary>
    /// 接口ID
    /// </summary>
    public enum CaiNiaoApiId : byte
    {
        /// <summary>
        /// 下载云打印面单数据
        /// </summary>
        CAINIAO_GLOBAL_OPEN_CLOUDPRINTDATA = 1,

        /// <summary>
        /// 交接清单查询可交接的包裹-对结果排序
        /// </summary>
        CAINIAO_GLOBAL_OPEN_HANDOVER_QUERYPACKAGEORDER = 2,

        /// <summary>
        /// 交接清单打印（返回 打印清单url）
        /// </summary>
        CAINIAO_GLOBAL_OPEN_HANDOVER_PRINTHANDOVER = 3,

        /// <summary>
        /// 交接清单发货-提交
        /// </summary>
        CAINIAO_GLOBAL_OPEN_DISTRIBUTION_CONSIGN = 4,

        /// <summary>
        ///  交接清单取消
        /// </summary>
        CAINIAO_GLOBAL_OPEN_HANDOVER_CANCELHANDOVER = 5,

        /// <summary>
        /// 交接清单列表查询
        /// </summary>
        CAINIAO_GLOBAL_OPEN_HANDOVER_QUERYHANDOVER = 6,

        /// <summary>
        /// 创建交接清单
        /// </summary>
        CAINIAO_GLOBAL_OPEN_HANDOVER_CREATEHANDOVER = 7,

        /// <summary>
        /// 获取菜鸟物流账号
        /// </summary>
        CNUSER_GET_MERCHANT_USER = 8,
    }

    /// <summary>
    /// 拣货单订单条码显示
    /// </summary>
    public enum CaiNiaoBarcode
    {
        /// <summary>
        /// 不打印
        /// </summary>
        [Display(Name = "不打印")]
        NoPrint = 0,

        /// <summary>
        /// 订单可见条码
        /// </summary>
        [Display(Name = "订单号条码")]
        OrderBarcode = 1,

        /// <summary>
        /// 运单可见条码
        /// </summary>
        [Display(Name = "运单号条码")]
        TrackingNumbeBarcode = 2,
    }

    /// <summary>
    /// 拣货单优先打印设置
    /// </summary>
    public enum CaiNiaoOrderBy
    {
        /// <summary>
        /// 拣货单在前
        /// </summary>
        [Display(Name = "拣货单在前")]
        AforePicking = 0,

        /// <summary>
        /// 地址面单在前
        /// </summary>
        [Display(Name = "地址标签在前")]
        AforeLable = 1,
    }

    /// <summary>
    /// 拣货单打印合并方式
    /// </summary>
    public enum CaiNiaoPrintMergeBy
    {
        /// <summary>
        /// 按产品ID与产品规格属性，合并属性相同的SKU
        /// </summary>
        [Display(Name = "按产品ID与规格")]
        ByProduct = 0,

        /// <summary>
        /// 按SKU，属性顺序不同的当作SKU不同
        /// </summary>
        [Display(Name = "按SKU")]
        BySku = 1,

        /// <summary>
        /// 不合并
        /// </summary>
        [Display(Name = "不合并")]
        Nonjoinder = 2,

        /// <summary>
        /// 合并
        /// </summary>
        [Display(Name = "合并")]
        joinder = 3,
    }

    /// <summary>
    /// 拣货单模板
    /// </summary>
    public enum CaiNiaoPrintTempl
    {
        /// <summary>
        /// 不打印拣货单
        /// </summary>
        [Display(Name = "不打印拣货单")]
        NoPrint = 0,

        /// <summary>
        /// 产品名+SKU属性+数量
        /// </summary>
        [Display(Name = "产品名+规格属性+数量")]
        NameAndSku = 1,

        /// <summary>
        /// 报关名+SKU属性+数量
        /// </summary>
        [Display(Name = "报关名+规格属性+数量")]
        TradeNameAndSku = 2,

        /// <summary>
        /// 库存名+库位号+数量
        /// </summary>
        [Display(Name = "库存产品简要+仓位+数量")]
        InventoryAndSku = 3,

        /// <summary>
        /// 报关名+备注+数量
        /// </summary>
        [Display(Name = "报关品名+产品备注+数量")]
        TradeNameAndRemark = 4,

        /// <summary>
        /// 自定义拣货单模板
        /// </summary>
        [Display(Name = "自定义拣货单内容")]
        CustomTemplate = 5,
    }

    /// <summary>
    /// 交接单状态
    /// </summary>
    public enum HandoverStatus
    {
        /// <summary>
        /// The member names are Chinese identifiers, which C# allows. The two states are kept as
        /// opposite signs, created at 10 and cancelled at -10, so a sign test separates them and
        /// zero is left meaning neither. The values appear to mirror numbers exchanged with the
        /// handover service rather than a local count, so they should not be renumbered.
        /// </summary>
        已创建 = 10,
        已取消 = -10,
    }

    /// <summary>
    /// 自定义拣货单模板
    /// </summary>
    public enum PickingTemplate : int
    {
        /// <summary>
        /// 不打印拣货单
        /// </summary>
        [Display(Name = "不打印拣货单")]
        NoPrint = 0,

        /// <summary>
        /// 产品名+SKU属性+数量
        /// </summary>
        [Display(Name = "产品名+规格属性+数量")]
        ProductAndQuantity = 1,

        /// <summary>
        /// 产品名+SKU属性+店铺名+备注
        /// </summary>
        [Display(Name = "产品名+规格属性+店铺名+备注")]
        ProductAndRemark = 2,

        /// <summary>
        /// 库存名+库位号+数量
        /// </summary>
        [Display(Name = "产品属性+库存信息+仓位")]
        ProductAndInventoryAndMerge = 3,

        /// <summary>
        /// 产品名+SKU属性+数量，相同产品可合并
        /// </summary>
        [Display(Name = "产品名+规格属性+数量(产品可合并)")]
        ProductAndQuantityAndMerge = 4,

        /// <summary>
        /// 自定义拣货单内容
        /// </summary>
        [Display(Name = "自定义拣货单内容")]
        CustomTemplate = 5,
    }

    /// <summary>
    /// 打印状态
    /// </summary>
    public enum PrintStatus
    {
        /// <summary>
        /// 等待中
        /// </summary>
        [Display(Name = "等待中")]
        Await = 0,

        /// <summary>
        /// 预览成功
        /// </summary>
        [Display(Name = "预览成功")]
        PreviewSuccess = 1,

        /// <summary>
        /// 预览失败
        /// </summary>
        [Display(Name = "预览失败")]
        PreviewFailure = 2,

        /// <summary>
        /// 打印成功
        /// </summary>
        [Display(Name = "打印成功")]
        PrintSuccess = 3,

        /// <summary>
        /// 打印失败
        /// </summary>
        [Display(Name = "打印失败")]
        PrintFailure = 4,

        /// <summary>
        /// 全部状态
        /// </summary>
        [Display(Name = "全部状态")]
        All = 5,

        /// <summary>
        /// 终止打印
        /// </summary>
        [Display(Name = "终止打印")]
        TerminationPrint = 6
    }
}
