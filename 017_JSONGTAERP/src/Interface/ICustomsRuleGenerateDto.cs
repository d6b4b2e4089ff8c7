using System.Collections.Generic;
using JSON.GTA.ERP.Entity;

namespace JSON.GTA.ERP.Interface
{
    /// <summary>
    /// 按报关规则判断报关信息的订单
    /// </summary>
    public interface ICustomsRuleGenerateDto
    {
        /// <summary>
        /// 订单级报关信息
        /// </summary>
        List<CustomsInfoConfirmDto> CustomsInfos { get; }

        /// <summary>
        /// 订单明细
        /// </summary>
        List<OrderDetailFullNewDto> OrderDetails { get; }
    }
}
