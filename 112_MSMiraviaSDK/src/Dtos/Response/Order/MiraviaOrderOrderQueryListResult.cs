/*
 * Order list query response. MiraviaOrderResultBase wraps the status fields and a data payload,
 * which here is the order array plus page info.
 */
using MS.Miravia.SDK.Model.Order;
using MS.Miravia.SDK.Model;

namespace MS.Miravia.SDK.Dtos.Response.Order
{
    public class MiraviaOrderQueryListResult: MiraviaOrderResultBase<MiraviaOrderQueryListInfo>
    {
    }

    public class MiraviaOrderQueryListInfo
    {
        /// <summary>
        /// 返回订单详细信息
        /// </summary>
        public MiraviaOrderInfo [] order_infos { get; set; }

         /// <summary>
        /// 分页器
        /// </summary>
        public MiraviaPageInfo page_info { get; set; }
    }
}
