using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 第三方物流状态
    /// </summary>
    public enum DeliveryStatu
    {
        /// <summary>
        /// '0'-准备中
        /// </summary>
        [Display(Name = "准备中")]
        Pending,
        /// <summary>
        /// '1'-未发货
        /// </summary>
        [Display(Name = "未发货")]
        NotSend,
        /// <summary>
        /// '2'-已发货
        /// </summary>
        [Display(Name = "已发货")]
        Sended,
        /// <summary>
        /// '3'-已完成
        /// </summary>
        [Display(Name = "已完成")]
        Filish,
        /// <summary>
        /// '4'-没有最新的物流动态
        /// </summary>
        [Display(Name = "没有最新的物流动态")]
        None,
        /// <summary>
        /// '5'-错误返回信息
        /// </summary>
        [Display(Name = "错误返回信息")]
        Error
    }
}
