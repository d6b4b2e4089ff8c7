using JSON.GTA.ERP.Interface;
using System;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// Order-line data used to confirm a declaration; it inherits the shared declaration fields and
    /// also implements the confirm interface, so both contracts must stay satisfied.
    /// </summary>
    public class CustomsInfoConfirmDto: ICustomsInfoNewDto, ICustomsInfoConfirmDto
    {
        /// <summary>
        /// 系统平台订单号
        /// </summary> 
        public int OrderId { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string OnlineOrderNo { get; set; }
        /// <summary>
        /// 成交价
        /// </summary>
        public decimal ActualPrice { get; set; }
        /// <summary>
        /// 全球产品Id
        /// </summary>
        public string GlobalProductId { get; set; }
        /// <summary>
        /// 系统平台子产品Id
        /// </summary>
        public Guid ProductId { get; set; }
        /// <summary>
        /// 店铺Id
        /// </summary> 
        public int ShopId { get; set; }
        /// <summary>
        /// 在线订单明细号
        /// </summary> 
        public string OnlineOrderDtlNo { get; set; }
    }
}
