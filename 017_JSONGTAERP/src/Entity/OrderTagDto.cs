using System;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单标记
    /// </summary>
    public class OrderTagDto : TagInfoDto
    {
        /// <summary>
        /// 订单打标Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 订单Id
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// 打标时间
        /// </summary>
        public DateTime TagTime { get; set; }

        /// <summary>
        /// 打标Id
        /// </summary>
        public int TagId { get; set; }
    }
}
