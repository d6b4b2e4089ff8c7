/*
 * Plain data for a buyer's order. OrderInfo holds the order-level money fields, a list of statuses
 * and one shipping address, and owns a list of OrderProduct lines. Each line carries its own
 * price, shipping, voucher, return and tracking fields. Order-level amounts and the creation time
 * are nullable, so a value that was never given stays null instead of 0 or a default date. The
 * item-level amounts are plain doubles and read as 0 when unset.
 */
using System;
using System.Collections.Generic;

namespace JSON.GTA.IM.Model
{
    /// <summary>
    /// 买家订单(整条以 JSON 存入 LazadaOrder)
    /// </summary>
    public class OrderInfo
    {
        public int ShopId { get; set; }
        public string OrderId { get; set; }
        public string BuyerId { get; set; }
        public string Currency { get; set; }
        public DateTime? OrderCreateTime { get; set; }
        /// <summary>
        /// Nullable doubles: an absent price, fee or voucher is null and is not the same as 0.
        /// </summary>
        public double? Price { get; set; }
        public double? ShippingFee { get; set; }
        public double? Voucher { get; set; }
        public double? VoucherPlatform { get; set; }
        public double? VoucherSeller { get; set; }
        public string PaymentMethod { get; set; }
        public string Remarks { get; set; }
        public string DeliveryInfo { get; set; }
        public string GiftMessage { get; set; }
        /// <summary>
        /// An array, so one order can hold several statuses at once, while each OrderProduct has a
        /// single Status of the same type.
        /// </summary>
        public OrderStatus[] OrderStatus { get; set; }
        /// <summary>
        /// A single address per order; it is null until set.
        /// </summary>
        public AddressModel Address { get; set; }
        /// <summary>
        /// Null until assigned. Each line repeats the order's BuyerId and Currency.
        /// </summary>
        public List<OrderProduct> OrderProducts { get; set; }
    }

    /// <summary>
    /// 收货地址
    /// </summary>
    public class AddressModel
    {
        /// <summary>
        /// The name is split into first and last. There are two phone fields and five free address
        /// lines before City, Postcode and Country.
        /// </summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string Address5 { get; set; }
        public string City { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
    }

    /// <summary>
    /// 订单商品
    /// </summary>
    public class OrderProduct
    {
        public string BuyerId { get; set; }
        public DateTime? CreatedAt { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Non-nullable money fields, so a missing value reads as 0 rather than null.
        /// </summary>
        public double ItemPrice { get; set; }
        public string Name { get; set; }
        public string OrderFlag { get; set; }
        /// <summary>
        /// The line is identified by a long, while the order's OrderId is a string.
        /// </summary>
        public long OrderItemId { get; set; }
        public string PackageId { get; set; }
        public double PaidPrice { get; set; }
        public string ProductDetailUrl { get; set; }
        public string ProductMainImage { get; set; }
        /// <summary>
        /// Kept as text, unlike CreatedAt, so it is not parsed or checked as a date.
        /// </summary>
        public string PromisedShippingTime { get; set; }
        public string Reason { get; set; }
        public string ReasonDetail { get; set; }
        public string ReturnStatus { get; set; }
        public string ShipmentProvider { get; set; }
        public double ShippingAmount { get; set; }
        public string ShippingProviderType { get; set; }
        public double ShippingServiceCost { get; set; }
        public string ShippingType { get; set; }
        public string Sku { get; set; }
        public OrderStatus Status { get; set; }
        public string TrackingCode { get; set; }
        public string Variation { get; set; }
        public double VoucherAmount { get; set; }
    }
}
