// Stand-in for the Lazop (Lazada Open Platform) gateway SDK: this piece came with the Lazada part.
using System.ComponentModel.DataAnnotations;

namespace Lazop.Api
{
    /// <summary>
    /// 信息等级
    /// </summary>
    public enum MsgLevel
    {
        /// <summary>
        /// 调试
        /// </summary>
        Debug,
        /// <summary>
        /// 信息
        /// </summary>
        Infor,
        /// <summary>
        /// 警告
        /// </summary>
        Warn,
        /// <summary>
        /// 错误
        /// </summary>
        Error
    }
    /// <summary>
    /// How log files are rolled over; Sizely splits by file size rather than date.
    /// </summary>
    public enum LogFileSplit
    {
        /// <summary>
        /// 按天分割
        /// </summary>
        Daily,
        /// <summary>
        /// 按周分割
        /// </summary>
        Weekly,
        /// <summary>
        /// 按月分割
        /// </summary>
        Monthly,
        /// <summary>
        /// 按年分割
        /// </summary>
        Annually,
        /// <summary>
        /// 大小判断
        /// </summary>
        Sizely
    }
}
