namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    /// <summary>
    /// 根据订单 id 列表进行订单打包，每次操作只支持一个卖家操作。当操作包含多个卖家的订单时，所有与该卖家相同的订单将打包成一个包裹。该接口返回的 包裹 id 用于参加 api-package_shipment_declare 的入参，完成发货声明。该接口遵守幂等性，相同的订单列表会拼成相同的包裹，但订单列表需要完全相同。
    /// </summary>
    public class PackageDeclareShipmentReq
    {
        /// <summary>
        /// Sent as one "package_shipment_request" JSON parameter. Null members inside it are
        /// written as JSON null.
        /// </summary>
        public Package_Shipment_Request package_shipment_request { get; set; } = null!;
    }
    /// <summary>
    /// 根据订单 id 列表进行订单打包，每次操作只支持一个卖家操作。当操作包含多个卖家的订单时，所有与该卖家相同的订单将打包成一个包裹。该接口返回的 包裹 id 用于参加 api-package_shipment_declare 的入参，完成发货声明。该接口遵守幂等性，相同的订单列表会拼成相同的包裹，但订单列表需要完全相同。
    /// </summary>
    public class Package_Shipment_Request
    {
        /// <summary>
        /// 包裹并单配置
        /// </summary>
        public Package_Configuration? package_configuration { get; set; }
        /// <summary>
        /// 卖家 id
        /// </summary>
        public long seller_id { get; set; }
        /// <summary>
        /// 订单行 id 列表
        /// </summary>
        public long[]? trade_order_line_id_list { get; set; }
    }

    /// <summary>
    /// Both fields are ints, so 0 is always sent when they are not set. For package_merge_type, 0
    /// means the package can be merged.
    /// </summary>
    public class Package_Configuration
    {
        /// <summary>
        /// 并单类型，0：可并单；1：不可并单
        /// </summary>
        public int package_merge_type { get; set; }
        /// <summary>
        /// 包裹并单方式
        /// </summary>
        public int package_merge_way { get; set; }
    }
}
