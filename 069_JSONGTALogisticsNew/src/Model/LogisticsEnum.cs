    using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// Each member's Display name is the step caption, and the numeric value gives the order of the
    /// steps: choose the logistics company first, then configure the channel.
    /// </summary>
    public enum LevelType
    {
        [Display(Name="选择物流公司")]
        Select=0,

        [Display(Name = "配置渠道信息")]
        Edit = 1
    }

    /// <summary>
    /// 假设配置显示的类型
    /// </summary>
    public enum ConfigDisplayType
    {
        /// <summary>
        /// 普通输入框
        /// </summary>
        String = 0,

        /// <summary>
        /// 整数输入
        /// </summary>
        Int = 1,

        /// <summary>
        /// 小数输入
        /// </summary>
        Dec = 2,

        /// <summary>
        /// 日期输入
        /// </summary>
        Date = 3,

        /// <summary>
        /// 下拉菜单
        /// </summary>
        Select = 4,

        /// <summary>
        /// 联动类型:地区
        /// </summary>
        Address = 5,


        /// <summary>
        /// 链接跳转
        /// </summary>
        Link = 7,

        /// <summary>
        /// 单选
        /// </summary>
        Radio = 9,
    }

    /// <summary>
    /// These values are stored and compared as plain integers, so renumbering them changes the
    /// meaning of any status already saved.
    /// </summary>
    public enum PrintStatusEnum
    {
        [Display(Name = "等待打印")]
        WaitPrint = 0,

        [Display(Name = "打印成功")]
        PrintSuccess = 1,

        [Display(Name = "打印失败")]
        PrintFail = 2,

        [Display(Name = "打印中")]
        Printing = 3
    }

    /// <summary>
    /// The Chinese member names are the visible labels and are also what name-based parsing
    /// matches, so renaming one breaks text that was saved earlier.
    /// </summary>
    public enum PrintPageSiteEnum
    {
        不打印 = 0,
        左下角 = 1,
        底部居中 = 2,
        右下角 = 3
    }

    /// <summary>
    /// This enum shares its name with the print report type in the Print namespace; with both
    /// namespaces imported, the name must be qualified.
    /// </summary>
    public enum PrintTypeEnum
    {
        打印机打印=0,
        生成PDF文件=1
    }

    /// <summary>
    /// 合并相同产品类型
    /// </summary>
    public enum SumMergeProductTypeEnum : byte
    {
        /// <summary>
        /// The byte underlying type keeps the values in the range 0 to 255.
        /// </summary>
        按SKU = 0,
        按规格 = 1
    }

    /// <summary>
    /// The Display names are joined with spaces around the plus sign so that the option text reads
    /// as "single + multi" in the list.
    /// </summary>
    public enum InvoiceMergeTypeEnum : int
    {
        /// <summary>
        /// 不拆分
        /// </summary>
        [Display(Name = "不拆分")]
        NotSplit=0,

        /// <summary>
        /// 单品+多品
        /// </summary>
        [Display(Name = "单品 + 多品")]
        SingleAndMulti =1,

        /// <summary>
        /// 单品单数+单品多数+多品
        /// </summary>
        [Display(Name = "单品单数 + 单品多数 + 多品")]
        SingleAndSingleMulti = 2
    }

    /// <summary>
    /// 仓库运单提交状态
    /// </summary>
    public enum WarehouseSubmitStatus
    {
        /// <summary>
        /// 未提交
        /// </summary>
        [Display(Name = "未提交")]
        NotSubmit=0,

        /// <summary>
        /// 提交中
        /// </summary>
        [Display(Name = "提交中")]
        Submiting=1,

        /// <summary>
        /// 提交失败
        /// </summary>
        [Display(Name = "提交失败")]
        SubmitFailure=2,

        /// <summary>
        /// 已提交
        /// </summary>
        [Display(Name = "已提交")]
        SubmitSuccess=3
    }

    
}
