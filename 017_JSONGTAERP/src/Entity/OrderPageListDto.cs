using System.Collections.Generic;
using JSON.GTA.ERP.Interface;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单列表中的订单，带报关信息和明细
    /// </summary>
    public class OrderPageListDto : OrderInfoNewDto, ISaveCustomsInfoOrderDto
    {
        /// <summary>
        /// 订单级报关信息
        /// </summary>
        public List<CustomsInfoConfirmDto> CustomsInfos { get; set; }

        /// <summary>
        /// 订单明细
        /// </summary>
        public List<OrderDetailFullNewDto> OrderDetails { get; set; }
    }
}
