using System.ComponentModel.DataAnnotations;
namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 物流类型
    /// </summary>
    public enum DeliverySelfType
    {
        /// <summary>
        /// 平台物流
        /// </summary>
        [Display(Name = "平台物流")]
        platform = 0,

        /// <summary>
        /// 卖家物流
        /// </summary>
        [Display(Name = "卖家物流")]
        seller = 1,
     
    }
}
