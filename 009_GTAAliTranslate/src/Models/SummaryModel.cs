using System;
using GTA.AliTranslate.Models.Enums;

namespace GTA.AliTranslate.Models
{
    /// <summary>
    /// 数据统计实体
    /// </summary>
    public class SummaryModel
    {
        /// <summary>
        /// 数据量
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 请求的时间
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// 枚举类型
        /// </summary>
        public TranslateEnum Type { get; set; }
    }

    /// <summary>
    /// 推广统计模型
    /// </summary>
    public class TranslationSummary
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 用户名字
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 访问类型
        /// </summary>
        public TranslateEnum VisitMethod { get; set; }

        /// <summary>
        /// 访问数量
        /// </summary>
        public int TranslateCount { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
    }

    /// <summary>
    /// 执行记录
    /// </summary>
    public class ExecutionRecord
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 执行时间
        /// </summary>
        public DateTime PerformTime { get; set; }
    }

    /// <summary>
    /// 用户余额变换记录
    /// </summary>
    public class UserDepositExcuteModel : UserDepositModel
    {
        /// <summary>
        /// 最后一次执行的时间
        /// </summary>
        public DateTime LastExcuteTime { get; set; }
    }
}
