/*
 * Maps a shipping-status response: code, message and request id sit at the top level, and data
 * lists one entry per order item with its purchase order id and number, tracking number, shipment
 * provider and package id.
 */
namespace Ms.Lazada.Model
{
    /// <summary>
    /// 订单发货响应模型
    /// </summary>
    public class LogisticsFrontReuModel
    {
        public string code { get; set; }
        public Data data { get; set; }
        public string message { get; set; }
        public string request_id { get; set; }
        
        public class Data
        {
            public Order_Items[] order_items { get; set;}
        }

        /// <summary>
        /// ReturnAliFrontModel.DateList reuses this item type, so renaming its members changes that
        /// list too.
        /// </summary>
        public class Order_Items
        {
            public string order_item_id { get; set; }
            
            public string purchase_order_id { get; set; }

            public string purchase_order_number { get; set; }

            public string tracking_number { get; set; }
            
            public string shipment_provider { get; set; }
            
            public string package_id { get; set; }
        }
    }
}
