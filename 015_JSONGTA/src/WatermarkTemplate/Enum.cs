using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.WatermarkTemplate
{
    /// <summary>
    /// 任务执行状态
    /// wating 待执行 processing 执行中
    /// </summary>
    public enum TaskExecutionStatus : byte
    {
        /// <summary>
        /// 待执行
        /// </summary>
        [Display(Name = "待执行")]
        Wating = 1,

        /// <summary>
        /// 执行中
        /// </summary>
        [Display(Name = "执行中")]
        Processing = 2,

        /// <summary>
        /// 成功
        /// </summary>
        [Display(Name = "成功")]
        Success = 3,

        /// <summary>
        /// 失败
        /// </summary>
        [Display(Name = "失败")]
        Error = 4
    }

    /// <summary>
    /// 水印模板类型
    /// date 20171027
    /// </summary>
    public enum WatermarkType
    {
        /// <summary>
        /// 常规文字水印
        /// </summary>
        [Display(Name = "普通水印")]
        common = 0,

        /// <summary>
        /// 水印营销
        /// </summary>
        [Display(Name = "营销水印")]
        marketing = 1
    }

    /// <summary>
    /// 水印类型
    /// </summary>
    public enum Marketing_StyleType : byte
    {
        /// <summary>
        /// 自带样式
        /// </summary>
        [Display(Name = "None")]
        None = 0,
        /// <summary>
        /// Logo
        /// </summary>
        [Display(Name = "Logo")]
        Logo = 1,

        /// <summary>
        /// 折扣
        /// </summary>
        [Display(Name = "折扣")]
        Discount = 2,

        /// <summary>
        /// 价格
        /// </summary>
        [Display(Name = "价格")]
        Price = 3,

        /// <summary>
        /// 自定义部分
        /// </summary>
        [Display(Name = "自定义")]
        Custom = 4

    }


    /// <summary>
    /// Activity states, numbered 0 to 2 by their order of declaration.
    /// </summary>
    public enum CategoriesStatusEnum
    {
        /// <summary>
        /// Value 0, the default state.
        /// </summary>
        [Display(Name = "待开始")]
        Start,
        /// <summary>
        /// Value 1.
        /// </summary>
        [Display(Name = "活动中")]
        Activity,
        /// <summary>
        /// Value 2.
        /// </summary>
        [Display(Name = "活动结束")]
        EndActivity,

    }
}
