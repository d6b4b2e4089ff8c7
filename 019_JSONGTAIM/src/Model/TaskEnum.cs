using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// No explicit values, so members are 0–3 in declaration order. Reordering or inserting changes
    /// the numbers stored or serialized. The Display names are the labels.
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// 消息同步
        /// </summary> 
        [Display(Name = "消息同步")]
        message,
        /// <summary>
        /// 会话同步
        /// </summary> 
        [Display(Name = "会话同步")]
        session,
        /// <summary>
        /// 自动同步会话
        /// </summary> 
        [Display(Name = "自动同步会话")]
        autoSync,
        /// <summary>
        /// 刷新店铺授权
        /// </summary> 
        [Display(Name = "刷新店铺授权")]
        Shop,
    }

    /// <summary>
    /// After Running = 1 the rest follow implicitly: Stopping 2, Stopped 3, Finished 4, Error 5.
    /// The name clashes with System.Threading.Tasks.TaskStatus when both namespaces are imported.
    /// </summary>
    public enum TaskStatus
    {
        /// <summary>
        /// 等待中
        /// </summary>     
        [Display(Name = "等待中")]
        Waiting = 0,

        /// <summary>
        /// 运行中
        /// </summary>     
        [Display(Name = "运行中")]
        Running = 1,
        /// <summary>
        /// 停止中
        /// </summary>     
        [Display(Name = "停止中")]
        Stopping,
        /// <summary>
        /// 已停止
        /// </summary>     
        [Display(Name = "已停止")]
        Stopped,
        /// <summary>
        /// 完成
        /// </summary>     
        [Display(Name = "已完成")]
        Finished,
        /// <summary>
        /// 异常
        /// </summary>     
        [Display(Name = "异常")]
        Error
    }
}
