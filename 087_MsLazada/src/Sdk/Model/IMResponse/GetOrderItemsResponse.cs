/*
 * Deserialization target for an order-items reply: data is an array of Datum, one per item line,
 * whose snake_case properties bind to JSON keys of the same name because none carries a
 * JsonProperty attribute. The same Datum type is reused as the per-order item list in
 * GetOrdersItemsResponse, so changes here reshape that response too.
 */
using System;

namespace Ms.Lazada.Sdk.Model.IMResponse {
    using System;

    using Newtonsoft.Json;

    public class GetOrderItemsResponse:Ms.Lazada.Model.Response.ErrorBase {
        public Datum[] data {
            get; set;
        }

        public class Datum {
            /// <summary>
            /// tax_amount is a string although other amounts are numeric, so it must be parsed
            /// before use in arithmetic.
            /// </summary>
            public string tax_amount {
                get; set;
            }

            public string reason {
                get; set;
            }

            /// <summary>
            /// This timestamp and created_at, updated_at and promised_shipping_time are kept as raw
            /// strings; nothing in this class parses them, so callers must convert them before
            /// comparing.
            /// </summary>
            public string sla_time_stamp {
                get; set;
            }

            /// <summary>
            /// Voucher and discount amounts such as this one are Int64, so they hold whole numbers
            /// only, while paid_price, item_price and the shipping costs are double.
            /// </summary>
            public Int64 voucher_seller {
                get; set;
            }

            public string purchase_order_id {
                get; set;
            }

            public string voucher_code_seller {
                get; set;
            }

            public string voucher_code {
                get; set;
            }

            public string package_id {
                get; set;
            }

            public Int64 buyer_id {
                get; set;
            }

            public string variation {
                get; set;
            }

            public string product_id {
                get; set;
            }

            public string voucher_code_platform {
                get; set;
            }

            public string purchase_order_number {
                get; set;
            }

            public string sku {
                get; set;
            }

            public string order_type {
                get; set;
            }

            public string invoice_number {
                get; set;
            }

            public string cancel_return_initiator {
                get; set;
            }

            public string shop_sku {
                get; set;
            }

            /// <summary>
            /// is_reroute, is_fbl and is_digital are flags typed as Int64 rather than bool, so they
            /// are tested by comparing with a number.
            /// </summary>
            public Int64 is_reroute {
                get; set;
            }

            public string stage_pay_status {
                get; set;
            }

            public string sku_id {
                get; set;
            }

            public string tracking_code_pre {
                get; set;
            }

            /// <summary>
            /// order_item_id and order_id are Int64, while product_id, sku_id and shop_id are
            /// strings, so ids are not handled in one uniform type.
            /// </summary>
            public Int64 order_item_id {
                get; set;
            }

            public string shop_id {
                get; set;
            }

            public string order_flag {
                get; set;
            }

            public Int64 is_fbl {
                get; set;
            }

            public string name {
                get; set;
            }

            public Int64 delivery_option_sof {
                get; set;
            }

            public Int64 order_id {
                get; set;
            }

            /// <summary>
            /// status and return_status are free strings, not enums, so values not seen before
            /// still deserialize without error.
            /// </summary>
            public string status {
                get; set;
            }

            public string product_main_image {
                get; set;
            }

            public Int64 voucher_platform {
                get; set;
            }

            /// <summary>
            /// paid_price is a binary double; values like 0.1 are not exact, so summing several
            /// lines can drift by tiny fractions.
            /// </summary>
            public double paid_price {
                get; set;
            }

            public string product_detail_url {
                get; set;
            }

            public string warehouse_code {
                get; set;
            }

            public string promised_shipping_time {
                get; set;
            }

            public string shipping_type {
                get; set;
            }

            public string created_at {
                get; set;
            }

            public Int64 voucher_seller_lpi {
                get; set;
            }

            public Int64 shipping_fee_discount_platform {
                get; set;
            }

            public Int64 wallet_credits {
                get; set;
            }

            public string updated_at {
                get; set;
            }

            public string currency {
                get; set;
            }

            public string shipping_provider_type {
                get; set;
            }

            public Int64 voucher_platform_lpi {
                get; set;
            }

            public double shipping_fee_original {
                get; set;
            }

            public double item_price {
                get; set;
            }

            public Int64 is_digital {
                get; set;
            }

            public double shipping_service_cost {
                get; set;
            }

            public string tracking_code {
                get; set;
            }

            public Int64 shipping_fee_discount_seller {
                get; set;
            }

            public double shipping_amount {
                get; set;
            }

            public string reason_detail {
                get; set;
            }

            public string return_status {
                get; set;
            }

            public string shipment_provider {
                get; set;
            }

            public double voucher_amount {
                get; set;
            }

            public string digital_delivery_info {
                get; set;
            }

            /// <summary>
            /// extra_attributes and digital_delivery_info stay as plain strings; any structure
            /// inside them is left for the caller to parse.
            /// </summary>
            public string extra_attributes {
                get; set;
            }
        }
    }
}
