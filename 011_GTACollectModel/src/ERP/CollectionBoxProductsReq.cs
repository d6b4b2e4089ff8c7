namespace GTA.Collect.Model.ERP
{
    using Enum;
    using System;

    /// <summary>
    /// 采集箱产品请求对象
    /// </summary>
    public class CollectionBoxProductsReq : PageQueryModel
    {
        /// <summary>
        /// 商品标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 采集平台
        /// </summary>
        public PlatFormType? PlatFormType { get; set; }

        /// <summary>
        /// 认领状态
        /// </summary>
        public bool? IsClaimed { get; set; }

        /// <summary>
        /// 创建开始时间
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// 创建结束时间
        /// </summary>
        public DateTime? EndTime { get; set; }
    }
}
