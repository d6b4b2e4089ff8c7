/*
 * Answer models for pulling orders a page at a time, fetching one order and counting orders.
 * PullOrderResponseDto holds one page plus the paging pair IsNext and OrderUrl. OrderResponseModel
 * reuses its nested Order, so a single order and a listed one have the same shape.
 */
using System;

namespace MS.Shopify.Sdk.Response
{
    public class PullOrderResponseDto : BeseResponse
    {
        public Order[] orders { get; set; }

        public bool IsNext { get; set; }

        /// <summary>
        /// Address of the next page, taken from the Link header.
        /// </summary>
        public string OrderUrl { get; set; }

        public class Order
        {
            public long id { get; set; }
            public string name { get; set; }
            public string email { get; set; }
            public DateTime created_at { get; set; }
            public DateTime updated_at { get; set; }
            public string financial_status { get; set; }
            public string fulfillment_status { get; set; }
            public string currency { get; set; }
            /// <summary>
            /// Amounts are kept as the answer's text, so no rounding through double happens here.
            /// </summary>
            public string total_price { get; set; }
            public LineItem[] line_items { get; set; }
        }

        public class LineItem
        {
            public long id { get; set; }
            /// <summary>
            /// Nullable ids: a line item with no product or variant gives null instead of 0.
            /// </summary>
            public long? product_id { get; set; }
            public long? variant_id { get; set; }
            public string title { get; set; }
            public string variant_title { get; set; }
            public string sku { get; set; }
            public int quantity { get; set; }
            public string price { get; set; }

            /// <summary>
            /// Filled by the SDK from the product's images, not by the answer.
            /// </summary>
            public string productImageurl { get; set; }
        }
    }

    public class OrderResponseModel : BeseResponse
    {
        /// <summary>
        /// Reuses PullOrderResponseDto.Order, so a change to that type changes this answer too.
        /// </summary>
        public PullOrderResponseDto.Order order { get; set; }
    }

    public class OrderCountResponseModel : BeseResponse
    {
        public int count { get; set; }
    }
}
