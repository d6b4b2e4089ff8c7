/*
 * Maps a logistics response with code, message, request id and a data block of order items, each
 * holding only its item id and purchase order id and number, with no tracking fields.
 */
namespace Ms.Lazada.Model
{
    /// <summary>
    /// 物流信息请求模型
    /// </summary>
    public class LogisticsResModel
    {
        public string code { get; set; }

        public Data data { get; set; }

        public string request_id { get; set; }

        public string message { get; set; }
        
        public class Data
        {
            public Order_Items[] order_items { get; set; }
        }

        public class Order_Items
        {
            public string order_item_id { get; set; }
            
            public string purchase_order_id { get; set; }

            public string purchase_order_number { get; set; }
        }
    }    
}
