using System;

namespace MS.Shopee.Sdk.Response
{
    /// <summary>
    /// Reply of /orders/detail: the orders found, and in errors the order numbers the platform
    /// could not read.
    /// </summary>
    public class GetOrderDetailsResponse : BaseResponseDto
    {
        public Order[] orders { get; set; }

        public string[] errors { get; set; }

        /// <summary>
        /// Throws when the reply names order numbers it could not read.
        /// </summary>
        public void VerifyErrors()
        {
            if (errors != null && errors.Length > 0)
            {
                throw new Exception("订单详情获取失败: " + string.Join(",", errors));
            }
        }

        public class Order
        {
            public string ordersn { get; set; }
            public string order_status { get; set; }
            public string tracking_no { get; set; }
            public string shipping_carrier { get; set; }
            public string currency { get; set; }
            public string total_amount { get; set; }
            public long create_time { get; set; }
            public long update_time { get; set; }
            public Item[] items { get; set; }
        }

        public class Item
        {
            public long item_id { get; set; }
            public string item_name { get; set; }
            public string item_sku { get; set; }
            public long variation_id { get; set; }
            public string variation_name { get; set; }
            public string variation_sku { get; set; }
            public int variation_quantity_purchased { get; set; }
            public string variation_discounted_price { get; set; }

            /// <summary>
            /// Image of the bought variation, filled by the SDK after the detail call.
            /// </summary>
            public string ProductImgUrl { get; set; }
        }
    }
}
