using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// 批量更新营销图(后台更新/清空)类型
    /// </summary>
    enum UpdateType
    {
        /// <summary>
        /// 添加营销图
        /// </summary>
        [Display(Name = "添加营销图")]
        Update = 0,
        /// <summary>
        /// 清空营销图
        /// </summary>
        [Display(Name = "清空营销图")]
        Remove
    }
}
