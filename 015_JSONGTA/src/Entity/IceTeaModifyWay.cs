using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 价格尾数方式
    /// </summary>
    public enum ShopeeTailSetEnum : byte
    {
        /// <summary>
        /// 保留2位小数
        /// </summary>
        [Display(Name = "保留两位小数")]
        KeepTwo = 0,

        /// <summary>
        /// 四舍五入取整
        /// </summary>
        [Display(Name = "四舍五入取整")]
        RoundOff,

        /// <summary>
        /// 向上取整
        /// </summary>
        [Display(Name = "向上取整")]
        TakeUpTheWhole,

        /// <summary>
        /// 取整数值
        /// </summary>
        [Display(Name = "取整数值")]
        Integer
    }

    /// <summary>
    /// Shopee导入价格规则设置
    /// </summary>
    public enum ShopeeImportPriceEnum : byte
    {
        /// <summary>
        /// 零售价
        /// </summary>
        [Display(Name = "零售价")]
        RetailPrice = 0,

        /// <summary>
        /// 原价
        /// </summary>
        [Display(Name = "原价")]
        OriginalPrice,
        // The names the Shopee imports use.
        ActivityPrice = RetailPrice,
        NoActivityPrice = OriginalPrice
    }

    /// <summary>
    /// Shopee修改日期方式
    /// </summary>
    public enum ShopeeModifyWayEnum : byte
    {
        /// <summary>
        /// The stored value is the position in this list, starting with FrontAdd at 0 and ending
        /// with AllLowercase at 6, since only the first member is explicit. Reordering or inserting
        /// members remaps any saved choice to a different edit. The three case options only change
        /// letter case and use no input text, while FrontAdd, BehindAdd and Replace each need text
        /// from the user.
        /// </summary>
        [Display(Name = "前面添加")]
        FrontAdd = 0,

        [Display(Name = "后面添加")]
        BehindAdd,

        [Display(Name = "内容替换")]
        Replace,

        [Display(Name = "第一个字母大写")]
        FirstCapital,

        [Display(Name = "单词首字母大写")]
        CapitalizeTheFirstLetter,

        [Display(Name = "全部大写")]
        AllCaps,

        [Display(Name = "全部小写")]
        AllLowercase,
    }
}
