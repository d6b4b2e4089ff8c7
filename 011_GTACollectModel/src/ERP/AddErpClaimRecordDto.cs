using GTA.Collect.Model.Enum;

namespace GTA.Collect.Model.ERP
{
    /// <summary>
    /// 认领记录请求
    /// </summary>
    public class AddErpClaimRecordDto
    {
        /// <summary>
        /// Holds one shop and one product, unlike the lists in AddErpClaimRecordReq, and adds the
        /// user id.
        /// </summary>
        public int ShopId { get; set; }

        /// <summary>
        /// ERP平台标识
        /// </summary>
        public ErpPlatformType PlatFormType { get; set; }

        /// <summary>
        /// 产品id
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }
    }
}
