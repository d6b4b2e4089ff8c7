/*
 * Bundles an order with the customs info lines to save for it.
 */
using System.Collections.Generic;

namespace JSON.GTA.ERP.Entity
{
    public class SaveCustomsInfoDto
    {
        private int? _siorderId;
        /// <summary>
        /// 系统平台订单号
        /// </summary>
        public int SiorderId
        {
            // Until SiorderId is set explicitly, it falls back to Order.Id, or to 0 when Order is
            // null. Once it is set, even to 0, the stored value wins.
            get
            {
                if (!_siorderId.HasValue)
                    return Order?.Id ?? 0;
                return _siorderId.GetValueOrDefault();
            }
            set
            {
                _siorderId = value;
            }
        }


        /// <summary>
        /// 订单信息
        /// </summary>
        public OrderPageListDto Order { set; get; }


        /// <summary>
        /// 海关信息
        /// </summary>
        public List<CustomsInfoDto> CustomsInfos { get; set; }
    }
}
