/*
 * Adds the delivery type, order item ids, shipment provider and tracking number to the BaseModel
 * fields.
 */
namespace Ms.Lazada.Model
{
    /// <summary>
    /// 更新订单发货状态返回模型
    /// </summary>
    public class LogisticsReuModel : BaseModel
    {

        public string DeliveryType { get; set; }
       
        public string[] OrderItemIds { get; set; }
       
        public string ShipmentProvider { get; set; }
     
        public string TrackingNumber { get; set; }
    }
}
