using System.ComponentModel;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 排序枚举
    /// </summary>
    public enum SortBy
    {
        /// <summary>
        /// 按更新时间
        /// </summary>
        [Description("更新时间")]
        updated_at,
        /// <summary>
        /// 按创建时间
        /// </summary>
        [Description("创建时间")]
        created_at
    }

    /// <summary>
    /// 排序方向
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// 降序
        /// </summary>
        [Description("降序")]
        DESC,
        /// <summary>
        /// 升序
        /// </summary>
        [Description("升序")]
        ASC
    }

    /// <summary>
    /// 发货类型
    /// </summary>
    public enum ShipmentType
    {
        /// <summary>
        /// 卖方发货
        /// </summary>
        [Description("卖方将自行发送包裹")]
        dropship
    }

    /// <summary>
    /// 单据类型
    /// </summary>
    public enum DocType
    {
        /// <summary>
        /// Shares member names with the DocType in Ms.Lazada.Model; the namespaces keep them apart.
        /// </summary>
        [Description("发票")]
        invoice,
        [Description("运输标签")]
        shippingLabel,
        [Description("运营商清单")]
        carrierManifest
    }
}
