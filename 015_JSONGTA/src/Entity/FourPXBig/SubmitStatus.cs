using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity.FourPXBig
{
    /// <summary>
    /// 4PX -- 订单提交状态
    /// </summary>
    public enum SubmitStatus : byte
    {
        /// <summary>
        /// 已提交
        /// </summary>
        [Display(Name = "已提交")]
        Submitted = 0,

        /// <summary>
        /// 已取消
        /// </summary>
        [Display(Name = "已取消")]
        Cancel
    }
}
