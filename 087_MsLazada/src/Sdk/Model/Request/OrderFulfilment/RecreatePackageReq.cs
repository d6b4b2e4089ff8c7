using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Request.OrderFulfilment
{
    /// <summary>
    /// 重新打包
    /// </summary>
    public class RecreatePackageReq
    {
        /// <summary>
        /// 重新打包
        /// </summary>
        [JsonProperty("rePackReq")]
        public RePackReq RePackReq{ get; set; }
    }

    /// <summary>
    /// 重新打包信息
    /// </summary>
    public class RePackReq
    {
        /// <summary>
        /// 包裹
        /// </summary>
        [JsonProperty("packages")]
        public OrderFulfillPackages[] Packages { get; set; }
    }
}
