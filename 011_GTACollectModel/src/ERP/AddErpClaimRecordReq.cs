using GTA.Collect.Model.Enum;
using System.Collections.Generic;

namespace GTA.Collect.Model.ERP
{
    /// <summary>
    /// erp添加认领记录请求
    /// </summary>
    public class AddErpClaimRecordReq
    {
        /// <summary>
        /// erp店铺Id集合
        /// </summary>
        public List<int> ShopIds { get; set; }

        /// <summary>
        /// ERP平台标识
        /// </summary>
        public ErpPlatformType PlatFormType { get; set; }

        /// <summary>
        /// 产品id
        /// </summary>
        public List<int> ProductIds { get; set; }
    }
}
