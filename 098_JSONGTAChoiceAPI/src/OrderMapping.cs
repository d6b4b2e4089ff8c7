/*
 * Converts responses from the Miravia SDK into the program's Choice entities through overloaded
 * `Mapping` extension methods, one for each response result type. Each overload reads the response
 * body and copies fields one by one into new entity objects. Text values from the SDK are turned
 * into enums, dates and numbers through helper conversions, and each conversion is given a
 * fallback value. The address and pickup-order overloads return null when there is no data, while
 * the product and order overloads return an empty array.
 */
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Response;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.API
{
    /// <summary>
    /// Holds only stateless extension methods, so any of them can be called in any order on the
    /// matching response type.
    /// </summary>
    public static class OrderMapping
    {

        /// <summary>
        /// Builds one pickup address for each merchant address in the response, or returns null
        /// (not an empty array) when the body, result or list is missing or fails the list check.
        /// </summary>
        public static ChoicePickuoOrderAddress[] Mapping(this MiraviaResponse<MerchantAddressListResult> miraviaResponse)
        {
            // The null-conditional chain yields a nullable bool, so `== true` is needed, and a
            // null at any step makes the test false and leads to the null return.
            if (miraviaResponse.Body?.result?.address_list?.IsEmptyAndGreaterThanZero() == true)
            {
                List<ChoicePickuoOrderAddress> order = new List<ChoicePickuoOrderAddress>();
                foreach (var item in miraviaResponse.Body.result.address_list)
                {
                    // A `Contact` object is always created, even when `item.contact` is null, in
                    // which case its three fields are left null.
                    order.Add(new ChoicePickuoOrderAddress()
                    {
                        AddressType = item.address_type,
                        Area = item.area,
                        AreaCode = item.area_code,
                        City = item.city,
                        CityCode = item.city_code,
                        Contact = new ChoicePickuoOrderAddressContact()
                        {
                            ContactName = item.contact?.contact_name,
                            Mobile = item.contact?.mobile,
                            Phone = item.contact?.phone,
                        },
                        Country = item.country,
                        CountryIsoCode = item.country_iso_code,
                        DefaultAddress = item.default_address,
                        DetailAddress = item.detail_address,
                        LocationId = item.location_id,
                        PostCode = item.postcode,
                        Prov = item.prov,
                        ProvCode = item.prov_code,
                        StreetAddress = item.street_address,
                    });

                }
                return order.ToArray();
            }

            return null;
        }
        /// <summary>
        /// Maps the single pickup order in `result.data` into a `ChoicePickupOrder`, or returns
        /// null when the body, result or data is missing.
        /// </summary>
        public static ChoicePickupOrder Mapping(this MiraviaResponse<AscpPoQueryPickupOrderResult> miraviaResponse)
        {
            if (miraviaResponse.Body?.result?.data != null)
            {
                var data = miraviaResponse.Body.result.data;
                // The enum conversions below pass `PickupCarType.Other`, `PickupGoodsType.T6` and
                // `PickupShippingMethod.T1` as their fallback values. `BizType` is fixed here and
                // is not read from the response.
                return new ChoicePickupOrder()
                {
                    ActualBoxNumber = data.actual_box_number,
                    ActualFee = (double)data.actual_fee,
                    ActualPickupTime = data.actual_pickup_time.ToDateTime(),
                    ActualReceivedTime = data.actual_received_time.ToDateTime(),
                    ActualVolume = (double)data.actual_volume,
                    ActualWeight = (double)data.actual_weight,
                    BizType = 5110000,//5110000	集货订单
                    CancelReason = data.cancel_reason,
                    CarNo = data.car_no,
                    CarType = data.car_type.ToEmun(PickupCarType.Other),
                    ContactAddress = data.contact_address,
                    ContactArea = data.contact_area,
                    ContactName = data.contact_name,
                    ContactPhone = data.contact_phone,
                    DriverName = data.driver_name,
                    DriverPhone = data.driver_phone,
                    EstimatedBoxNumber = data.estimated_box_number,
                    EstimatedFee = (double)data.estimated_fee,
                    EstimatedPickupTime = data.estimated_pickup_time.ToDateTime(),
                    EstimatedVolume = (double)data.estimated_volume,
                    EstimatedWeight = (double)data.estimated_weight,
                    GoodsType = data.goods_type.ToEmun(PickupGoodsType.T6),
                    OrderNoList = data.order_no_list.ToObservableCollection(),
                    PickupFailedReason = data.pickup_failed_reason,
                    PickupOrderNumber = data.pickup_order_number,
                    PreArriveTime = data.pre_arrive_time.ToDateTime(),
                    ShippingMethod = data.shipping_method.ToEmun(PickupShippingMethod.T1),
                    StatusDesc = data.status_desc,
                    StoreCode = data.store_code,
                    WhcOrderNoList = data.whc_order_no_list.ToList(),
                };
            }

            return null;

        }

        /// <summary>
        /// Unlike the two overloads above, this one reads `Body.result` without null checks, so a
        /// response without a body throws instead of returning. It returns an empty array when the
        /// item list fails the check.
        /// </summary>
        public static ChoiceOrderProduct[] Mapping(this MiraviaResponse<AscpPoItemQueryResult> miraviaResponse, ChoiceOrder order)
        {
            List<ChoiceOrderProduct> products = new List<ChoiceOrderProduct>();
            if (miraviaResponse.Body.result.data_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in miraviaResponse.Body.result.data_list)
                {
                    // Each product gets the parent order and that order's `CurrentShop` through
                    // its constructor, so `order` must not be null. Numeric fields are converted
                    // with 0 as the fallback, so a missing value and a real zero look the same.
                    products.Add(new ChoiceOrderProduct(order.CurrentShop, order)
                    {
                        TaxRate = item.tax_rate.ToDouble(0),
                        Barcode = item.barcode,
                        ExtendFields = item.extend_fields,
                        NoTaxPurchaseAmountDec = item.no_tax_purchase_amount_dec.ToDouble(0),//不含税采购单总金额
                        PurchaseAmountDec = item.purchase_amount_dec.ToDouble(0),//含税采购单总金额
                        NoTaxPurchasePriceDec = item.no_tax_purchase_price_dec.ToDouble(0),//不含税采购单号单价金额
                        PurchasePriceDec = item.purchase_price_dec.ToDouble(0),
                        ReceivedNormalQty = item.received_normal_qty.ToInt32(0),//收货数量(良品)
                        ReceivedDefectiveQty = item.received_defective_qty.ToInt32(0),//收货数量(次品)
                        Quantity = item.quantity.ToInt32(0),//交货数量
                        ProductName = item.title,
                        ProductId = item.sc_item_id,
                    });
                }
            }

            return products.ToArray();
        }


        /// <summary>
        /// Maps one page of purchase orders and assigns the given shop to every order. It returns
        /// an empty array when the page has no rows.
        /// </summary>
        public static ChoiceOrder[] Mapping(this MiraviaResponse<AscpPoPageQueryResult> miraviaResponse, OnlineShop CurrentShop)
        {
            List<ChoiceOrder> products = new List<ChoiceOrder>();
            if (miraviaResponse.Body.result.data.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in miraviaResponse.Body.result.data)
                {
                    // The status text becomes an `OrderOnlineState`, with `WaitDelivery` passed as
                    // the fallback.
                    var state = item.status.ToEmun(OrderOnlineState.WaitDelivery);
                    // Only `WaitDelivery1` is refined here. For example, a `WaitDelivery1` order
                    // with `pickup_status` 1 becomes `WaitCollect`, while the same order with
                    // `pickup_status` 2 stays `WaitDelivery1` and gets `HasPacket` set below.
                    if (state == OrderOnlineState.WaitDelivery1 && item.pickup_status == 1)
                    {//接口文档约定，如果截取货 "pickup_status": 1 ，则状态为 "status": "detail_order_pick_up_pending",
                        state = OrderOnlineState.WaitCollect;
                    }
                    // `HasPacket` is set from `pickup_status` alone and does not depend on the
                    // state chosen above.
                    products.Add(new ChoiceOrder()
                    {
                        Creator = item.creator,
                        GmtCreate = item.gmt_create.ToDateTime(),
                        GmtExpiration = item.gmt_expiration.ToDateTime(),
                        TotalSkuCount = item.total_sku_count.ToInt32(0),
                        TotalAmount = item.total_amount.ToDouble(0),
                        TotalQuantity = item.total_quantity.ToInt32(0),
                        SupplierName = item.supplier_name,
                        SupplierId = item.supplier_id.ToInt64(0L),
                        StoreName = item.store_name,
                        StoreCode = item.store_code,
                        PurchaseOrderNo = item.purchase_order_no,
                        PreArriveTime = item.pre_arrive_time.ToDateTime(),
                        StatusDesc = item.status_desc,
                        OnlineState = state,
                        CurrentShop = CurrentShop,
                        HasPacket = item.pickup_status == 2,//是否有快递运单
                    });
                }
            }

            return products.ToArray();
        }




    }







}
