using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Logistics.BeiE.Entity
{
    /// <summary>
    /// Registration level; the byte values 0 to 2 and the Display names are the stored and shown
    /// forms.
    /// </summary>
    internal enum BRegType : byte
    {
        /// <summary>
        /// 不挂号
        /// </summary>
        [Display(Name = "不挂号")]
        No = 0,
        /// <summary>
        /// 挂号
        /// </summary>
        [Display(Name = "挂号")]
        Yes = 1,
        /// <summary>
        /// 签名
        /// </summary>
        [Display(Name = "签名")]
        Signature = 2
    }
}
