using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common.Common;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// Print request: PrintDatas lists label numbers per shop, and LogisticsCommonInfo carries the
    /// matching order and tracking numbers.
    /// </summary>
    public class RequestPrintData : RequestInfoBase, IRequestPrintData
    {

        /// <summary>
        /// 打印请求数据
        /// </summary>
        public List<PrintModel> PrintDatas { get; set; }

        /// <summary>
        /// 渠道特殊配置
        /// </summary>
        public List<ConfigInfo> ConfigInfos { get; set; }

        /// <summary>
        /// 是否请求商品详细信息
        /// </summary>
        public bool IsOrderDetail { get; set; }

        /// <summary>
        /// 物流请求调用token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 物流打印信息
        /// </summary>
        public List<LogisticsCommonInfo> LogisticsCommonInfo { get; set; }
    }

    /// <summary>
    /// One order's identifiers for printing. LogisticsConfig is JSON text and is not parsed here.
    /// </summary>
    public class LogisticsCommonInfo
    {
        /// <summary>
        /// 电商网店Id
        /// </summary>
        public long? EShopId { get; set; }

        /// <summary>
        /// 物流配置(JSON格式)
        /// </summary>
        public string LogisticsConfig { get; set; }

        /// <summary>
        /// 物流内部单号
        /// </summary>
        public string LogisticsInnerNo { get; set; }

        /// <summary>
        /// 物流单号
        /// </summary>
        public string LogisticsNo { get; set; }

        /// <summary>
        /// LPS 交接单号
        /// </summary>
        public string LPSNo { get; set; }

        /// <summary>
        /// 外部单据号(例：线上订单号)
        /// </summary>
        public string OnlineOrderNumber { get; set; }

        /// <summary>
        /// 物流刷新单号
        /// </summary>
        public string RefreshNumber { get; set; }

        /// <summary>
        /// 网情网店身份
        /// </summary>
        public string ShopIdentity { get; set; }
    }
}
