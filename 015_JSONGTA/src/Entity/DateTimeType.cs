using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 日期类型
    /// </summary>
    public enum DateTimeType : int
    {
        /// <summary>
        /// 美国时间
        /// </summary>
        [Display(Name = "美国时间")]
        AmericanTime = 0,
        /// <summary>
        /// 北京时间
        /// </summary>
        [Display(Name = "北京时间")]
        BeijingTime = 1,
    }
}
