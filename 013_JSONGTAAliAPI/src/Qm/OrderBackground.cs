/*
 * One message from the order feed. BackgroundApi.OrderGetMessage uses StatusUpdateTime to keep the
 * latest message for each OrderID.
 */
using System;


namespace JSON.GTA.Ali.API.Qm
{
    /// <summary>
    /// 订单后台实体类
    /// </summary>
    public class OrderBackground
    {
        public int Id { get; set; }
        public long OrderID { get; set; }
        public string ShopIdentity { get; set; }
        public Entity.AliOrderState OrderStatus { get; set; }
        public DateTime StatusUpdateTime { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
