using System;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 侵权检测要查的商品字段
    /// </summary>
    [Flags]
    public enum ChoiceTortField
    {
        None = 0,
        /// <summary>类目属性与自定义属性</summary>
        OtherField = 1,
        /// <summary>SKU 属性</summary>
        SkuField = 2,
        /// <summary>全部</summary>
        Etc = OtherField | SkuField
    }
}
