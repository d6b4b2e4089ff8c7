/*
 * Carries the shipping provider, delivery type and order item ids used to update the shipping
 * status of order items.
 */
namespace Ms.Lazada.Model
{
    /// <summary>
    /// 更新订单发货状态请求模型
    /// </summary>
    public class LogisticsFrontResModel : BaseModel
    {
        public string ShippingProvider { get; set; }
        
        public string DeliveryType { get; set; }
       
        public string[] OrderItemIds { get; set; }
    }
}
