using System.ComponentModel.DataAnnotations;

namespace GTA.Collect.Model.Enum
{
    public enum CollectStatus
    {
        /// <summary>
        /// 等待采集
        /// </summary>
        [Display(Name = "待采集")]
        Waiting = 0,

        /// <summary>
        /// 采集成功
        /// </summary>
        [Display(Name = "采集成功")]
        Success = 1,

        /// <summary>
        /// 采集失败
        /// </summary>
        [Display(Name = "采集失败")]
        Fail = 2,
    }
}
