/*
 * Wraps the purchase-order, pickup and label calls of an order SDK client for one shop. Each
 * method that talks to the order service first rebuilds the AliChoice client through SdkAriseLogin
 * and builds a request stamped with the shop's channel id. It then sends the request, logs the
 * request and response, and turns a false success flag into an AliApiException. Most query methods
 * jump back to a label to rebuild and resend the request on failure, pass UnauthorizedException
 * straight through, and wrap the last failure in a new Exception. Results are mapped through
 * OrderMapping or copied field by field, and the Current property returns a new instance on every
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.Entity;
using MS.Miravia.SDK.Api;
using Newtonsoft.Json;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Exceptions;
using JSON.GTA.Choice.Entity.Enum;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;

namespace JSON.GTA.Choice.API
{
    /// <summary>
    /// 采购单
    /// </summary>
    public class OrderApi
    {
        /// <summary>
        /// Sent as biz_type in every request built here except the merchant address list request,
        /// which carries no biz_type.
        /// </summary>
        private static long BizType = 5110000;

        /// <summary>
        /// Overwritten at the start of every method that calls the order service, so a client set
        /// beforehand by a caller is replaced; GetProductImage neither reads nor sets it.
        /// </summary>
        public MS.Miravia.SDK.Interface.IAliChoiceOrder AliChoice { get; set; }

        /// <summary>
        /// 创建实例
        /// </summary> 
        public static OrderApi Current { get => new OrderApi(); }


        /// <summary>
        /// 采购单明细查询
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="order"></param>
        /// <param name="oldOrder"></param>
        /// <returns></returns>
        public ChoiceOrderProduct[] GetOrderItems(OnlineShop CurrentShop, ChoiceOrder order, ChoiceOrder oldOrder)
        {
            // Pages are fetched from 1 upward with a fixed size of 30; page_index, retry and the
            // result list sit above the label, so they survive the goto jumps.
            var page_index = 1;
            var page_size = 30;
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);

            // Shared by all pages: a failure on any page uses up the single retry, and a second
            // failure anywhere ends the call.
            int retry = 0;
            List<ChoiceOrderProduct> choiceOrderProducts = new List<ChoiceOrderProduct>();
        // Each jump here rebuilds the request, so the current page_index is sent; items already
        // gathered from earlier pages stay in choiceOrderProducts.
        _Label:

            var request = new AscpPoItemQueryRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                page_index = page_index,
                page_size = page_size,
                purchase_order_no = order.PurchaseOrderNo
            };

            // The call and the log sit outside the try, so an exception thrown by either reaches
            // the caller directly, without a retry or wrapping.
            var response = AliChoice.ItemQuery(request);

            SdkAriseLogin.LoggerInfo("采购单明细查询API", request, response);

            try
            {
                // An UnauthorizedException raised here is rethrown below as is; any other failure
                // leads to a retry of the same page.
                SdkAriseLogin.HandleError(response);

                if (response.Body.result.success == false)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);

                // OrderMapping.Mapping builds this page's items from the response, with order
                // passed in.
                var items = OrderMapping.Mapping(response, order);

                foreach (var item in items)
                {
                    // Starts true and is set to false only when SKU rows are reused from oldOrder;
                    // a failed lookup below still leaves it true.
                    item.IsSelectProductImage = true;

                    //当前订单系统存在款式商品那么就不查询商品信息
                    if (oldOrder != null && oldOrder.OrderProducts.FirstOrDefault(o => o.ProductId == item.ProductId && o.ChoiceSkuProducts.IsEmptyAndGreaterThanZero()) != null)
                    {
                        item.IsSelectProductImage = false;
                        item.ChoiceSkuProducts = oldOrder.OrderProducts.FirstOrDefault(o => o.ProductId == item.ProductId && o.ChoiceSkuProducts.IsEmptyAndGreaterThanZero()).ChoiceSkuProducts;
                        continue;
                    }
                    //异常捕捉
                    try
                    {
                        // Any failure of the lookup is swallowed, so one bad product does not fail
                        // the page; the item then keeps whatever ChoiceSkuProducts the mapping
                        // gave it.
                        GetProductImage(CurrentShop, item);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Added after the per-item enrichment, so each page's items are stored already
                // filled in.
                choiceOrderProducts.AddRange(items);


                // Paging stops once the pages read cover total_count: with 65 rows and size 30,
                // the checks 30<65 and 60<65 fetch pages 2 and 3, then 90 is not below 65 and the
                // list is returned; with exactly 60 rows, page 2 ends it.
                if (response.Body.result.total_count > page_index * page_size)
                {
                    page_index++;
                    goto _Label;
                }

                return choiceOrderProducts.ToArray();
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only one retry here (two attempts in all), while the other retrying methods
                // allow two retries.
                if (retry < 1)
                {
                    retry++;
                    goto _Label;
                }

                // The last failure is kept as the InnerException of the thrown exception.
                throw new Exception("采购单明细查询API失败，请稍后重试！", ex);
            }
        }

        /// <summary>
        /// 获取当前采购单商品详情以及款式id和图片
        /// </summary>
        /// <param name="CurrentShop"></param>
        public void GetProductImage(OnlineShop CurrentShop, ChoiceOrderProduct product)
        {
            // Builds the SKU rows for one order product from the warehouse products that match its
            // ProductId. It follows each relation whose Bindstatus is Binded to its product and
            // keeps the SKU whose SkuId equals the relation's Skuid. Only the first page from
            // PageQuery is read, and exceptions from either API reach the caller.
            WarehouseProductApi warehouseProductApi = WarehouseProductApi.EnsureInstance(CurrentShop);
            ProductApi productApi = ProductApi.EnsureInstance(CurrentShop);
            int totalpage = 1;

            List<ChoiceSkuProduct> choiceSkuProducts = new List<ChoiceSkuProduct>();
            foreach (var warehouseProduct in warehouseProductApi.PageQuery(1, out totalpage, 1, null, product.ProductId, null))
            {

                // Only links with status Binded contribute variants. Products with no such
                // link add nothing.
                if (warehouseProduct.RelationProducts.Where(o => o.Bindstatus == ChoiceBindStatus.Binded).IsEmptyAndGreaterThanZero())
                {
                    foreach (var relationProduct in warehouseProduct.RelationProducts.Where(o => o.Bindstatus == ChoiceBindStatus.Binded).ToList())
                    {
                        // One product info request is made per bound relation, even when several
                        // relations point at the same Productid.
                        var productInfo = productApi.GetProductInfo(relationProduct.Productid);

                        if (productInfo.SkuPriceList.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var skuprice in productInfo.SkuPriceList)
                            {
                                // A relation whose Skuid matches no SKU in the list adds no row; a
                                // product with an empty SkuPriceList adds none either.
                                if (skuprice.SkuId == relationProduct.Skuid)
                                {

                                    // ProductId falls back to 0 through GetValueOrDefault when the
                                    // product info has none. SkuImg is the URI of the first SKU
                                    // property with a non-blank custom image, or null when no
                                    // property has one.
                                    ChoiceSkuProduct choiceSkuProduct = new ChoiceSkuProduct()
                                    {
                                        ProductAudit = productInfo.AuditStatus,
                                        ProductId = productInfo.ProductId.GetValueOrDefault(),
                                        ProductImg = productInfo.Image,
                                        ProductTitle = productInfo.Subject,
                                        SkuCode = skuprice.SkuCode,
                                        SkuId = skuprice.SkuId,
                                        SkuImg = skuprice.SkuPropertyList.FirstOrDefault(o => !string.IsNullOrWhiteSpace(o.CustomImage?.ImageUri))?.CustomImage?.ImageUri,
                                        SkuSaleStatus = skuprice.IsStatus,
                                        Variation = skuprice.PricePropertsy,
                                        WarehouseProduct = warehouseProduct

                                    };
                                    choiceSkuProducts.Add(choiceSkuProduct);
                                }
                            }
                        }
                    }
                }
            }

            // Assigned only when rows were found, so a product with no bound, matching SKU keeps
            // its previous ChoiceSkuProducts.
            if (choiceSkuProducts.IsEmptyAndGreaterThanZero())
            {
                product.ChoiceSkuProducts = choiceSkuProducts.ToArray();
            }
        }

        /// <summary>
        /// 分页查询采购单
        /// </summary>
        /// <returns></returns>
        public ChoiceOrder[] GetOrders(OnlineShop CurrentShop, DateTime? create_time_begin, DateTime? create_time_end, ChoiceOrderType order_type, int page_index, int page_size, OrderOnlineState status, string purchase_order_no, out int totalpage)
        {
            // Queries one page of purchase orders; the caller drives paging with page_index and
            // page_size and gets the page count back through totalpage.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);

            int retry = 0;
        // page_index is not changed between attempts, so a retry resends the same page.
        _Label:


            var request = new AscpPoPageQueryRequest()
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                create_time_begin = create_time_begin?.ToString("yyyy-MM-dd HH:mm:ss"),
                create_time_end = create_time_end?.ToString("yyyy-MM-dd HH:mm:ss"),
                order_type = (long)order_type,
                page_index = page_index,
                page_size = page_size,
                status = (long)status,
                purchase_order_no = purchase_order_no
            };
            var response = AliChoice.PageQuery(request);

            SdkAriseLogin.LoggerInfo("采购单分页查询", request, response);
            try
            {
                SdkAriseLogin.HandleError(response);

                // totalpage is a ceiling division: a total_count of 65 with page_size 30 gives
                // 65/30 = 2, and 65 % 30 = 5 > 0 adds one, for 3; a total_count of 60 gives
                // exactly 2.
                totalpage = response.Body.result.total_count.ToInt32(0) / page_size;
                if (response.Body.result.total_count.ToDouble() % page_size > 0)
                {
                    totalpage = totalpage + 1;
                }


                return OrderMapping.Mapping(response, CurrentShop);
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Allows up to two retries (three attempts) for any failure other than
                // UnauthorizedException, and the last error's message is appended to the thrown
                // text.
                if (retry < 2)
                {
                    retry++;
                    goto _Label;
                }

                throw new Exception("采购单分页查询失败，请稍后重试！错误：" + ex.Message, ex);
            }
        }

        public bool AscpPoUpdateSelfdelivery(OnlineShop CurrentShop, ChoicePickupOrder choicePickupOrder, PickupData pickupData, double? estimate_goods_volume)
        {
            // Updates the self-delivery record named by PickupOrderNumber with the pickup type and
            // order numbers and returns the result.data flag; no retry is attempted.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);
            // A null volume is sent as 0, and the scene code is the same fixed value that
            // CreatePickupOrder1 sends.
            var request = new AscpPoUpdateSelfdeliveryRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                delivery_type = (int)pickupData.PickupType,
                estimate_goods_volume = estimate_goods_volume.GetValueOrDefault(),
                purchase_order_no_list = choicePickupOrder.OrderNoList.ToArray(),
                self_delivery_scene_code = "JIT",
                self_delivery_no = choicePickupOrder.PickupOrderNumber
            };
            // Only Express and TruckDelivery add fields. Any other pickup type sends just the
            // common fields.
            switch (pickupData.PickupType)
            {
                case ChoicePickupType.Express:
                    request.logistics_service_provider = pickupData.LogisticsServiceProvider;
                    // The single express number string is wrapped as a one-element list;
                    // AscpPoQuerysSelfdelivery reads back only the first entry.
                    request.appointment_express_no_list = new string[] { pickupData.AppointmentExpressNoList };
                    break;
                case ChoicePickupType.TruckDelivery:
                    request.appointment_license_plate = pickupData.AppointmentLicensePlate;
                    request.appointment_phone_number = pickupData.AppointmentPhoneNumber;
                    break;
            }
            try
            {

                // Unlike in the retrying queries, the call sits inside the try here, so transport
                // errors are wrapped too.
                var response = AliChoice.AscpPoUpdateSelfdelivery(request);

                SdkAriseLogin.LoggerInfo("创建揽收单", request, response);
                SdkAriseLogin.HandleError(response);

                // A false success flag becomes an AliApiException with the service's error code
                // and message and ShopType.Choice, which the catch below wraps again.
                if (response.Body.result.success == false)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);

                return response.Body.result.data;
            }
            catch (Exception e)
            {
                // Every failure, AliApiException and UnauthorizedException included, reaches the
                // caller as a plain Exception that keeps only the message, with no inner
                // exception.
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 采购单确认
        /// </summary>
        /// <param name="purchaseOrderNo">采购单编号</param>
        /// <param name="allQuantityConfirm">是否全量确认 true 全量确认 false 部分确认</param>
        /// <returns></returns>
        public bool ConfirmPurchaseOrder(OnlineShop CurrentShop, string purchaseOrderNo, bool allQuantityConfirm)
        {
            // Confirms one purchase order, in full or in part as allQuantityConfirm says, and
            // returns the success flag.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);
            int retry = 0;
        _Label:
            var request = new AscpPoConfirmPurchaseOrderRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop).ToString(),
                biz_type = BizType,
                all_quantity_confirm = allQuantityConfirm,
                purchase_order_no = purchaseOrderNo,
            };
            try
            {


                // The call is inside the try, so errors thrown by the call itself are retried too.
                var response = AliChoice.ConfirmPurchaseOrder(request);

                SdkAriseLogin.LoggerInfo("采购单确认", request, response);
                SdkAriseLogin.HandleError(response);

                if (response.Body.result.success == false)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);

                // Always true when reached, since a false flag throws just above.
                return response.Body.result.success;
            }
            catch (Exception e)
            {
                //中断重试
                if (retry < 2)
                {
                    // There is no separate UnauthorizedException branch here, so every failure,
                    // authorisation errors included, is retried up to two times before the wrapped
                    // exception is thrown.
                    retry++;
                    goto _Label;
                }
                throw new Exception("采购单确认失败，请稍后重试！", e);
            }
        }

        /// <summary>
        /// 创建揽收单
        /// </summary>
        public string CreatePickupOrder1(OnlineShop CurrentShop, ChoicePickupOrder choicePickupOrder)
        {
            // Creates a new self-delivery record for the listed orders and returns its result.data
            // string. It sends the same fields as AscpPoUpdateSelfdelivery except
            // self_delivery_no, with EstimatedVolume passed without a default.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);

            var request = new AscpPoSelfdeliveryRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                delivery_type = (long)choicePickupOrder.PickupData.PickupType,
                estimate_goods_volume = choicePickupOrder.EstimatedVolume,
                purchase_order_no_list = choicePickupOrder.OrderNoList.ToArray(),
                self_delivery_scene_code = "JIT",
            };
            // Same per-type extras as in AscpPoUpdateSelfdelivery: Express adds the provider and
            // one express number, TruckDelivery adds the plate and phone, and other types add
            // nothing.
            switch (choicePickupOrder.PickupData.PickupType)
            {
                case ChoicePickupType.Express:
                    request.logistics_service_provider = choicePickupOrder.PickupData.LogisticsServiceProvider;
                    request.appointment_express_no_list = new string[] { choicePickupOrder.PickupData.AppointmentExpressNoList };
                    break;
                case ChoicePickupType.TruckDelivery:
                    request.appointment_license_plate = choicePickupOrder.PickupData.AppointmentLicensePlate;
                    request.appointment_phone_number = choicePickupOrder.PickupData.AppointmentPhoneNumber;
                    break;
            }
            try
            {

                var response = AliChoice.AscpPoSelfdelivery(request);

                SdkAriseLogin.LoggerInfo("创建揽收单", request, response);
                SdkAriseLogin.HandleError(response);

                if (response.Body.result.success == false)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);

                return response.Body.result.data;
            }
            catch (Exception e)
            {
                // As in AscpPoUpdateSelfdelivery, failures surface as a plain Exception holding
                // only the message.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 创建揽收单
        /// </summary>
        public string CreatePickupOrder(OnlineShop CurrentShop, ChoicePickupOrder choicePickupOrder)
        {
            // Builds a full pickup order request from choicePickupOrder, with contact, address,
            // estimates and order numbers, and returns result.data; it logs under the same label
            // as CreatePickupOrder1.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);

            // The address parts go into an anonymous object serialized with ToJsonData, so
            // address_context travels as one string while address carries StreetAddress.
            // EstimatedPickupDate.Value throws on a null date while the request is built, outside
            // the try, so that error is not wrapped.
            var request = new AscpPoCreatePickupOrderRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                order_type = (long)choicePickupOrder.OrderType,
                car_type = (long?)choicePickupOrder.CarType,
                contact_info_dto = new AscpPoCreatePickupOrderRequest.Contact_Info_Dto
                {
                    address = choicePickupOrder.Address.StreetAddress,
                    address_context = new
                    {
                        area_code = choicePickupOrder.Address.AreaCode,
                        area = choicePickupOrder.Address.Area,
                        prov = choicePickupOrder.Address.Prov,
                        prov_code = choicePickupOrder.Address.ProvCode,
                        city = choicePickupOrder.Address.City,
                        city_code = choicePickupOrder.Address.CityCode,
                        detail_address = choicePickupOrder.Address.DetailAddress,
                    }.ToJsonData(),
                    area = choicePickupOrder.ContactArea,
                    area_id = choicePickupOrder.ContactAreaId,
                    name = choicePickupOrder.ContactName,
                    phone = choicePickupOrder.ContactPhone
                },
                estimated_box_number = choicePickupOrder.EstimatedBoxNumber,
                estimated_pickup_date = choicePickupOrder.EstimatedPickupDate.Value.ToString("yyyy-MM-dd"),
                estimated_volume = choicePickupOrder.EstimatedVolume.ToString(),
                estimated_weight = choicePickupOrder.EstimatedWeight.ToString(),
                goods_type = (long?)choicePickupOrder.GoodsType,
                order_no_list = choicePickupOrder.OrderNoList.ToArray(),
                shipping_method = (long?)choicePickupOrder.ShippingMethod
            };

            try
            {

                // Unlike the request building above, the call and its result checks are inside the
                // try, so their failures come back as a message-only Exception.
                var response = AliChoice.CreatePickupOrder(request);

                SdkAriseLogin.LoggerInfo("创建揽收单", request, response);
                SdkAriseLogin.HandleError(response);

                if (response.Body.result.success == false)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);

                return response.Body.result.data;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 查询揽收单
        /// </summary>
        /// <returns></returns>
        public PickupData AscpPoQuerysSelfdelivery(OnlineShop CurrentShop, string pickup_order_number)
        {
            // Reads back a self-delivery record by its number and copies its fields into a new
            // PickupData.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);
            int retry = 0;
        _Label:
            var request = new AscpPoQuerysSelfdeliveryRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                self_delivery_no = pickup_order_number
            };
            var response = AliChoice.AscpPoQuerysSelfdelivery(request);

            SdkAriseLogin.LoggerInfo("查询揽收单", request, response);

            try
            {
                SdkAriseLogin.HandleError(response);

                if (response.Body.result.success == false)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);
                // Only the first entry of appointment_express_no_list is kept, and a null list
                // gives null; delivery_type is passed to ToEmun together with
                // ChoicePickupType.Express.
                var mapping = response.Body.result.data;

                return new PickupData()
                {
                    GmtModified = mapping.gmt_modified.ToDateTime(),
                    AppointmentExpressNoList = mapping.appointment_express_no_list?.FirstOrDefault(),
                    AppointmentLicensePlate = mapping.appointment_license_plate,
                    AppointmentPhoneNumber = mapping.appointment_phone_number,
                    LogisticsServiceProvider = mapping.logistics_service_provider,
                    PickupType = mapping.delivery_type.ToEmun(ChoicePickupType.Express)
                };
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Follows the same retry rule as the other queries: up to two retries after the
                // first attempt, with UnauthorizedException excluded.
                if (retry < 2)
                {
                    retry++;
                    goto _Label;
                }

                throw new Exception("查询揽收单失败，请稍后重试！", ex);
            }
        }
        /// <summary>
        /// 查询揽收单
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="pickup_order_number"></param>
        /// <returns></returns>
        public ChoicePickupOrder QueryPickupOrder(OnlineShop CurrentShop, string pickup_order_number)
        {
            // Has the same call shape as AscpPoQuerysSelfdelivery, but it queries the pickup order
            // and hands the whole response to OrderMapping.Mapping to build the ChoicePickupOrder.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);
            int retry = 0;
        _Label:
            var request = new AscpPoQueryPickupOrderRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                pickup_order_number = pickup_order_number
            };
            var response = AliChoice.QueryPickupOrder(request);

            SdkAriseLogin.LoggerInfo("查询揽收单", request, response);

            try
            {
                SdkAriseLogin.HandleError(response);

                if (response.Body.result.success == false)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);
                var mapping = OrderMapping.Mapping(response);

                return mapping;
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (retry < 2)
                {
                    retry++;
                    goto _Label;
                }

                throw new Exception("查询揽收单失败，请稍后重试！", ex);
            }
        }

        /// <summary>
        /// 打印箱唛
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="pickup_order_number">采购单号</param>
        /// <param name="box_number">箱号</param>
        /// <returns></returns>
        public string QueryCreateShippingMarkPdf(OnlineShop CurrentShop, string pickup_order_number, long? box_number = null)
        {
            // Returns result.data for the shipping mark PDF, and box_number may be left null; the
            // argument named pickup_order_number is sent as purchase_order_no.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);
            int retry = 0;
        _Label:
            var request = new AscpPoQueryCreateShippingMarkPdfRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                purchase_order_no = pickup_order_number,
                box_number = box_number
            };

            var response = AliChoice.QueryCreateShippingMarkPdf(request);

            SdkAriseLogin.LoggerInfo("打印箱唛", request, response);

            try
            {
                SdkAriseLogin.HandleError(response);
                // success is converted with ToBoolean before the check here, while the other
                // methods compare it directly.
                if (response.Body.result.success.ToBoolean() == false)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);

                return response.Body.result.data;
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (retry < 2)
                {
                    retry++;
                    goto _Label;
                }

                throw new Exception("打印箱唛失败，请稍后重试！", ex);
            }
        }


        /// <summary>
        /// 打印货品标签
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="pickup_order_number"></param>
        /// <returns></returns>
        public string CreateScItemBarcodePdf(OnlineShop CurrentShop, string pickup_order_number)
        {
            // The argument named pickup_order_number is sent as purchase_order_no, as in
            // QueryCreateShippingMarkPdf, and result.data is returned as is.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);
            int retry = 0;
        _Label:
            var request = new AscpPoCreateScItemBarcodePdfRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                purchase_order_no = pickup_order_number
            };

            var response = AliChoice.CreateScItemBarcodePdf(request);

            SdkAriseLogin.LoggerInfo("打印货品标签", request, response);

            try
            {
                SdkAriseLogin.HandleError(response);

                if (!response.Body.result.success)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);

                return response.Body.result.data;
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (retry < 2)
                {
                    retry++;
                    goto _Label;
                }

                throw new Exception("打印货品标签失败，请稍后重试！", ex);
            }
        }

        /// <summary>
        /// 打印揽收面单
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="pickup_order_number"></param>
        /// <returns></returns>
        public string CreatePickupShippingMarkPdf(OnlineShop CurrentShop, string pickup_order_number)
        {
            // Unlike the two label methods above, the number is sent in the pickup_order_number
            // field of the request.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);
            int retry = 0;
        _Label:
            var request = new AscpPoCreatePickupShippingMarkPdfRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                pickup_order_number = pickup_order_number
            };

            var response = AliChoice.CreatePickupShippingMarkPdf(request);

            SdkAriseLogin.LoggerInfo("打印揽收面单", request, response);

            try
            {
                SdkAriseLogin.HandleError(response);

                if (response.Body.result.success == false)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);

                return response.Body.result.data;
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (retry < 2)
                {
                    retry++;
                    goto _Label;
                }

                throw new Exception("打印揽收面单失败，请稍后重试！", ex);
            }
        }

        /// <summary>
        /// 打印揽收面单
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="pickup_order_number"></param>
        /// <returns></returns>
        public string AscpPoPrintSelfDeliveryMarkPdf(OnlineShop CurrentShop, string pickup_order_number)
        {
            // Sends the number as self_delivery_no with a fixed box count of 1 and a fixed
            // print_size, so every call asks for the same box count and size.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);
            int retry = 0;
        _Label:
            var request = new AscpPoPrintSelfDeliveryMarkPdfRequest
            {
                channel_user_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                biz_type = BizType,
                total_box_cnt = 1,
                self_delivery_no = pickup_order_number,
                print_size = "100_100"
            };

            var response = AliChoice.AscpPoPrintSelfDeliveryMarkPdf(request);

            SdkAriseLogin.LoggerInfo("打印揽收面单", request, response);

            try
            {
                SdkAriseLogin.HandleError(response);

                if (response.Body.result.success == false)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_msg, ShopType.Choice);

                return response.Body.result.data;
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (retry < 2)
                {
                    retry++;
                    goto _Label;
                }

                throw new Exception("打印揽收面单失败，请稍后重试！", ex);
            }
        }

        /// <summary>
        /// 获取商家地址列表
        /// </summary>
        public ChoicePickuoOrderAddress[] GetMerchantAddressList(OnlineShop CurrentShop)
        {
            // Lists the shop's addresses, filtered to the WAREHOUSE type. This request uses
            // channel_seller_id instead of channel_user_id and carries no biz_type.
            AliChoice = SdkAriseLogin.CreateAliChoiceOrder(CurrentShop, 0);
            int retry = 0;
        _Label:

            var request = new MerchantAddressListRequest()
            {
                channel_seller_id = SdkAriseLogin.GetChannelSellerId(CurrentShop),
                address_types = new string[] { "WAREHOUSE" }
            };

            var response = AliChoice.MerchantAddressList(request);

            SdkAriseLogin.LoggerInfo("商家地址列表查询", request, response);

            try
            {
                SdkAriseLogin.HandleError(response);
                // The error text is read from error_message here, not from error_msg as in the
                // other responses.
                if (!response.Body.result.success)
                    throw new AliApiException(response.Body.result.error_code, response.Body.result.error_message, ShopType.Choice);

                // OrderMapping.Mapping turns the address list response into
                // ChoicePickuoOrderAddress items.
                return OrderMapping.Mapping(response);
            }
            catch (UnauthorizedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Allows up to two retries, with UnauthorizedException passed straight through and
                // the last failure kept as the inner exception.
                if (retry < 2)
                {
                    retry++;
                    goto _Label;
                }

                throw new Exception("商家地址列表查询失败，请稍后重试！", ex);
            }
        }
    }
}
