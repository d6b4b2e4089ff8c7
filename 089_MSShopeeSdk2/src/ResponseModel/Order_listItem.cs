using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    /// <summary>
    /// One order of the order detail reply. ShopeeOrder.GetOrderDetails asks for every property
    /// named here, so each name is a field of the platform's reply.
    /// </summary>
    public class Order_listItem
    {
        public string order_sn { get; set; }
        public string region { get; set; }
        public string currency { get; set; }
        public bool cod { get; set; }
        public decimal total_amount { get; set; }
        public string order_status { get; set; }
        public string shipping_carrier { get; set; }
        public string payment_method { get; set; }
        public decimal estimated_shipping_fee { get; set; }
        public string message_to_seller { get; set; }
        public long create_time { get; set; }
        public long update_time { get; set; }
        public int days_to_ship { get; set; }
        public long ship_by_date { get; set; }
        public long buyer_user_id { get; set; }
        public string buyer_username { get; set; }
        public long pay_time { get; set; }
        public string note { get; set; }
        public List<Package_listItem> package_list { get; set; }
    }
}
