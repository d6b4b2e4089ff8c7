using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Request.OrderFulfilment
{
    /// <summary>
    /// 获取可用物流待选项
    /// </summary>
    public class GetShipmentProviderRes
    {
        /// <summary>
        /// 平台是否设置了默认物流
        /// </summary>
        [JsonProperty("platform_default")]
        public int PlatformDefault { get; set; }

        /// <summary>
        /// 物流分配方式: 系统分配 CHANNELIZED, 卖家分配: NON_CHANNELIZED
        /// </summary>
        [JsonProperty("shipping_allocate_type")]
        public ShippingAllocateType ShippingAllocateType{ get; set; }

        /// <summary>
        /// 物流状态的详细列表
        /// </summary>
        [JsonProperty("shipment_providers")]
        public ShipmentProviders[]  ShipmentProviders{ get; set; }
    }

    /// <summary>
    /// 物流信息
    /// </summary>
    public class ShipmentProviders
    {
        /// <summary>
        /// 物流公司展示名
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 物流公司代码
        /// </summary>
        [JsonProperty("provider_code")]
        public string ProviderCode { get; set; }
    }
}
