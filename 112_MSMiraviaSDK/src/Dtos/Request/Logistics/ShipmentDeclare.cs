namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 根据包裹 id 列表进行订单打包发货操作，每次操作只支持一个卖家对，并仅支持 1 个物流方案。该接口会返回发货通知单。
    /// </summary>
    public class DeclareShipmentReq
    {
        /// <summary>
        /// Sent as the single "shipment_provider_request" parameter.
        /// </summary>
        public Shipment_Provider_Request shipment_provider_request { get; set; } = null!;
    }

    /// <summary>
    /// seller_id is a string here.
    /// </summary>
    public class Shipment_Provider_Request
    {
        /// <summary>
        /// 卖家 id
        /// </summary>
        public string seller_id { get; set; } = null!;
        /// <summary>
        /// 物流通知单
        /// </summary>
        public Shipping_Info? shipping_info { get; set; }
    }

    public class Shipping_Info
    {
        /// <summary>
        /// Each entry pairs one package with one provider code.
        /// </summary>
        public Package_List[]? package_list { get; set; }
    }

    /// <summary>
    /// package_id is numeric here.
    /// </summary>
    public class Package_List
    {
        /// <summary>
        /// 包裹 id
        /// </summary>
        public long package_id { get; set; }
        /// <summary>
        /// 物流方案代码
        /// </summary>
        public string shipment_provider_code { get; set; } = null!;
    }
}
