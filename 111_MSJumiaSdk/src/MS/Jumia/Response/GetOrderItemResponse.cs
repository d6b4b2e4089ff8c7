/*
 * Deserialization target for an order-item listing, shaped OrderItems → OrderItem array. Every
 * item field is a string, including prices, flags and timestamps, so callers parse numbers and
 * dates themselves. It lives in namespace MS.Jumia.Response, apart from the MS.Jumia.Sdk.Response
 * types.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MS.Jumia.Response
{
    public class GetOrderItemResponse
    {
        public Orderitems OrderItems { get; set; }

        public class Orderitems
        {
            /// <summary>
            /// The property name is the JSON key Newtonsoft matches, so it stays singular even
            /// though it holds an array.
            /// </summary>
            public Orderitem[] OrderItem { get; set; }
        }

        public class Orderitem
        {
            public string OrderItemId { get; set; }

            public string ShopId { get; set; }

            public string OrderId { get; set; }

            public string Name { get; set; }

            public string Sku { get; set; }

            public string ShopSku { get; set; }

            public string ItemPrice { get; set; }

            public string PaidPrice { get; set; }

            public string WalletCredits { get; set; }

            public string TaxAmount { get; set; }

            public string ShippingAmount { get; set; }

            public string VoucherAmount { get; set; }

            public string IsProcessable { get; set; }

            public string IsDigital { get; set; }

            public string TrackingCode { get; set; }

            public string PurchaseOrderId { get; set; }

            public string PurchaseOrderNumber { get; set; }

            public string PromisedShippingTimes { get; set; }

            public string ExtraAttributes { get; set; }

            public string CreatedAt { get; set; }

            public string UpdatedAt { get; set; }

            public string DigitalDeliveryInfo { get; set; }

            public string ShippingProviderType { get; set; }

            public string ProductImageUrl { get; set; }

            public string ShipmentProvider { get; set; }
        }
    }
}
