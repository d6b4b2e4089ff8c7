/*
 * Carries the actual customs declaration prices for one order: the order id plus a list of
 * per-detail entries, each pairing an order detail id with a nullable customs price.
 */
using System.Collections.Generic;
using JSON.GTA.ERP.Interface;

namespace JSON.GTA.ERP.Entity
{
    public class ActualDeclarationPriceModel
    {
        /// <summary>
        /// 订单Id
        /// </summary>
        public int SiOrderId { get; set; }

        public List<ActualDeclarationPriceDetailModel> OrderDetails { get; set; }
    }

    public class ActualDeclarationPriceDetailModel
    {
        /// <summary>
        /// 订单详情
        /// </summary>
        public int OrderDetailId { get; set; }

        /// <summary>
        /// 报关价格
        /// </summary>
        public decimal? CustomsPrice { get; set; }
    }
}
