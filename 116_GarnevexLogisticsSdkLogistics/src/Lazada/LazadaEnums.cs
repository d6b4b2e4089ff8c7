namespace Garnevex.Logistics.Sdk.Logistics.Lazada
{
    /// <summary>
    /// 发货方式
    /// </summary>
    public enum ShipmentType
    {
        dropship,
        pickup
    }

    /// <summary>
    /// 打印文档类型
    /// </summary>
    public enum DocType
    {
        invoice,
        shippingLabel,
        carrierManifest
    }
}
