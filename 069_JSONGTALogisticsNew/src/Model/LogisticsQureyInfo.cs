using JSON.GTA.Entity;
using Garnevex.Logistics.Sdk.Enums;

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// 物流查询参数封装
    /// </summary>
    public class LogisticsQureyInfo
    {

        /// <summary>
        /// 物流包裹Id
        /// </summary>
        public string PackageId { get; set; }

        /// <summary>
        /// 在线单平台单号
        /// </summary>
        public string OnlineOrderId { get; set; }

        /// <summary>
        /// 物流内部单号
        /// </summary>
        public string LogisticsInnerNo { get; set; }

        /// <summary>
        /// 店铺信息
        /// </summary>
        public OnlineShop Shop { get; set; }

        /// <summary>
        /// 物流服务Id
        /// </summary>
        public int LogisticsServiceId { get; set; }

        /// <summary>
        /// 刷新单号
        /// </summary>
        public string RefreshNo { get; set; }

        /// <summary>
        /// 打印单号
        /// </summary>
        public string PrintNo { get; set; }

        /// <summary>
        /// 物流公司
        /// </summary>
        public LogisticsCompanyEnum LogisticsCompany { get; set; }

        /// <summary>
        /// 打印对象
        /// </summary>
        public PrintOrderInfo OrderInfo { get; set; }

    }
}
