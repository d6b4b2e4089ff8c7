/*
 * Wraps Cainiao handover calls made through a Qimen cloud client, for one online shop. Most
 * methods follow the same path: build a request from local entities, set TopUserKey to the current
 * account id, send it with ApiHelper.GetCNApi for a shop, log it with ApiHelper.LoggerInfo and
 * pass the response to ApiHelper.HandleError. They then map response.data, or throw
 * AliApiException when success is false. Every call method except the subbag add wraps its body in
 * a catch that rethrows any exception as a plain Exception with only the message, so callers
 * cannot catch AliApiException by type. CaiNiaoHandoverData carries the ids that the commit and
 * draft calls return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using QimenCloud.Api.CaiNiao.Response;
using Top.Api.QimenCloud.CaiNiao.Request;

namespace JSON.GTA.Ali.API
{
    public class CaiNiaoHandoverOrderApi: ICaiNiaoHandoverOrderApi
    {

        /// <summary>
        /// The constructor is private, so instances come from EnsureInstance. CurrentShop is fixed
        /// here and is the shop most calls use for the client and for HandleError.
        /// </summary>
        private CaiNiaoHandoverOrderApi(OnlineShop shop)
        {
            
            CurrentShop = shop;
        }

        public OnlineShop CurrentShop
        {
            get;
        }

        /// <summary>
        /// Keyed by OnlineShop.ShopId; EnsureInstance reads it while holding a lock on the
        /// dictionary itself.
        /// </summary>
        private static readonly Dictionary<long, ICaiNiaoHandoverOrderApi> Dict = new Dictionary<long, ICaiNiaoHandoverOrderApi>();

        /// <summary>
        /// Looks up the shop's ShopId in Dict under the lock and, on a miss, returns a new instance
        /// bound to that shop; shop must be non-null because ShopId is read first.
        /// </summary>
        public static ICaiNiaoHandoverOrderApi EnsureInstance(OnlineShop shop)
        {
            lock (Dict)
            {
                ICaiNiaoHandoverOrderApi api;
                if (!Dict.TryGetValue(shop.ShopId, out api))
                {
                    api = new CaiNiaoHandoverOrderApi(shop);
                }

                return api;
            }
        }

        /// <summary>
        /// Commits a handover for the packages of one receipt record, sending its appointment,
        /// domestic logistics and estimated weight. On success the returned code and ids go both
        /// into the returned CaiNiaoHandoverData and onto aliReceiptRecord.HandoverData. If success
        /// is true but data is null, an empty CaiNiaoHandoverData comes back and the record is left
        /// unchanged.
        /// </summary>
        public CaiNiaoHandoverData CaiNiaoHandoverCommit(AliReceiptRecord aliReceiptRecord)
        {
            try
            {
                CaiNiaoHandoverData caiNiaoHandoverData = new CaiNiaoHandoverData();
                var request = new CaiNiaoReturnInfo();
                var phone = aliReceiptRecord.PickupAddress.Mobile ?? aliReceiptRecord.PickupAddress.Phone;
                var regex = new Regex(@"^([+0]|[00]+)?86-?");

                if (regex.IsMatch(phone))
                {
                    phone = regex.Replace(phone, "");
                }

                phone = phone.Replace("-", "");
                request = new CaiNiaoReturnInfo()
                {
                    address_id = aliReceiptRecord.PickupAddress.AddressId
                };
                var sellerList = new List<CaiNiaoSellerParcelOrder>();
                // Builds one seller entry per distinct ShopIdentity of the packages' shops,
                // holding those packages' LPLNumber values. For example, packages A and B from
                // shop X and C from shop Y give X:[A,B] and Y:[C].
                foreach (var item in from i in aliReceiptRecord.PackageRecords
                                     group i by i.CurrentShop.ShopIdentity)
                {
                    sellerList.Add(new CaiNiaoSellerParcelOrder()
                    {
                        user_nick = item.Key,
                        order_code_list = item.Select((i) =>
                        {
                            return i.LPLNumber;
                        }).ToArray()
                    });
                }
                var handoverCommitRequest = new CaiNiaoHandoverCommitRequest()
                {
                    seller_parcel_order_list = sellerList.ToArray(),
                };
                handoverCommitRequest.appointment_type = aliReceiptRecord.AppointmentType.ToString();
                handoverCommitRequest.domestic_tracking_no = aliReceiptRecord.DomesticTrackingNo;
                // With no WlbDomesticLogistic, the company id is sent as 0 and the company code as
                // null.
                handoverCommitRequest.domestic_logistics_company_id = aliReceiptRecord.WlbDomesticLogistic?.Id ?? 0;
                handoverCommitRequest.domestic_logistics_company = aliReceiptRecord.WlbDomesticLogistic?.Code;
                // The first package decides the type and also which shop's client sends the
                // request below, so PackageRecords must hold at least one entry.
                handoverCommitRequest.type = aliReceiptRecord.PackageRecords.FirstOrDefault().LanShouWarehouse.ToString();
                // EstimateWeight is scaled by 1000 before the int conversion, so 1.25 becomes
                // 1250.
                handoverCommitRequest.weight = (aliReceiptRecord.EstimateWeight * 1000d).ToInt32();
                handoverCommitRequest.TopUserKey = AppContext.AccountId.ToString();
                handoverCommitRequest.pickup_info = request;
                // The client comes from the first package's shop, while HandleError below is given
                // this instance's CurrentShop.
                var response = ApiHelper.GetCNApi(aliReceiptRecord.PackageRecords.FirstOrDefault().CurrentShop).CaiNiaoHandoverCommit(handoverCommitRequest);
                ApiHelper.LoggerInfo(handoverCommitRequest.GetApiName(), handoverCommitRequest.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                // HandleError runs before this check. A failed response that gets past it still
                // throws AliApiException below, which the catch turns into a plain Exception.
                if (response.success && response.data != null)
                {
                    caiNiaoHandoverData.HandoverContentCode = response.data.handover_content_code;
                    caiNiaoHandoverData.HandoverContentId = response.data.handover_content_id;
                    caiNiaoHandoverData.HandoverOrderId = response.data.handover_order_id;
                    // Writing the data onto the record as well lets callers read the ids from
                    // either place.
                    aliReceiptRecord.HandoverData = caiNiaoHandoverData;
                }
                else if (!response.success)
                {
                    throw new AliApiException(handoverCommitRequest.GetApiName(), response.error_code, response.error_msg);
                }
                return caiNiaoHandoverData;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            
        }

        /// <summary>
        /// Requests Quantity extra subbags for the handover whose code is sent as order_code, with
        /// locale fixed to zh_CN. The CurrentShop parameter hides the property of the same name, so
        /// the client and HandleError use the passed shop. The method returns true whenever it
        /// returns at all; any other outcome is an exception.
        /// </summary>
        public bool CainiaoHandoverContentSubbagAdd(string handoverContentCode,int Quantity,OnlineShop CurrentShop ,string topUserKey)
        {
            var request = new CainiaoHandoverContentSubbagAddRequest
            {
                locale = "zh_CN",
                add_subbag_quantity = Quantity,
            };
            request.TopUserKey = topUserKey;
            request.order_code = handoverContentCode;
            var parameters = request;
            // Counts only the waits for the batch error below; other repeats of the loop leave it
            // unchanged.
            int retryCount = 0;
            // The loop returns only once the response reports subbag codes, or when HandleError
            // throws.
            while (true)
            {
                var response = ApiHelper.GetCNApi(CurrentShop).CainiaoHandoverContentSubbagAdd(parameters);
                // This error means the batch is not yet usable. The call waits 2 seconds and
                // retries without logging, at most 5 times; after that the error goes on to
                // HandleError, which throws it.
                if (response.Code == "15" && response.SubMessage == "批次包裹不存在或不能在包裹状态揽收后在追加大包" && retryCount < 5)
                {
                    retryCount++;
                    Thread.Sleep(2000);
                    continue;
                }
                // Only responses that reach this point are logged; the retried batch-error
                // responses are not.
                ApiHelper.LoggerInfo(parameters.GetApiName(), parameters.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                // HandleError has already run, so subbag_code_list is read only for responses it
                // let through.
                if (response.data.subbag_code_list.IsEmptyAndGreaterThanZero())
                {
                    break;
                }
                // A response that passes HandleError but fails the subbag check is sent again
                // after 2 seconds.
                Thread.Sleep(2000);
            }

            return true;
        }

        /// <summary>
        /// Saves a handover draft from a CaiNiaoHandoverSubmit and returns its content and order
        /// ids, cast to long. No weight is set on this request, HandoverContentCode stays unset,
        /// and nothing is written back to handover. PickupInfo and ReturnInfo must both be
        /// non-null, because each of their fields is read.
        /// </summary>
        public CaiNiaoHandoverData CaiNiaoHandoverSavedraft(CaiNiaoHandoverSubmit handover)
        {
            try
            {
                CaiNiaoHandoverData caiNiaoHandoverData = new CaiNiaoHandoverData();
                var request = new CaiNiaoHandoverSavedraftRequest();
                request.TopUserKey = AppContext.AccountId.ToString();
                request.locale = handover.Locale;
                request.order_code_list = handover.OrderCodeList;
                request.remark = handover.Remark;
                request.weight_unit = handover.WeightUnit;
                // Pickup and return addresses are mapped the same way: StreetAddress fills both
                // detail_address and street, and County goes to district.
                request.pickup_info = new CaiNiaoReturnInfo()
                {
                    email = handover.PickupInfo.Email,
                    mobile = handover.PickupInfo.Mobile,
                    phone = handover.PickupInfo.Phone,
                    name = handover.PickupInfo.Name,
                    address = new Address()
                    {
                        city = handover.PickupInfo.City,
                        country = handover.PickupInfo.Country,
                        detail_address = handover.PickupInfo.StreetAddress,
                        district = handover.PickupInfo.County,
                        province = handover.PickupInfo.Province,
                        street = handover.PickupInfo.StreetAddress,
                        zip_code = handover.PickupInfo.Postcode,
                    }
                };
                request.return_info = new CaiNiaoReturnInfo()
                {
                    email = handover.ReturnInfo.Email,
                    mobile = handover.ReturnInfo.Mobile,
                    phone = handover.ReturnInfo.Phone,
                    name = handover.ReturnInfo.Name,
                    address = new Address()
                    {
                        city = handover.ReturnInfo.City,
                        country = handover.ReturnInfo.Country,
                        detail_address = handover.ReturnInfo.StreetAddress,
                        district = handover.ReturnInfo.County,
                        province = handover.ReturnInfo.Province,
                        street = handover.ReturnInfo.StreetAddress,
                        zip_code = handover.ReturnInfo.Postcode,
                    }
                };
                var parameters = request;
                var response = ApiHelper.GetCNApi(CurrentShop).CaiNiaoHandoverSavedraft(parameters);
                ApiHelper.LoggerInfo(parameters.GetApiName(), parameters.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                // On success without data, both ids keep their default values in the returned
                // object.
                if (response.success && response.data != null)
                {
                    caiNiaoHandoverData.HandoverContentId = (long)response.data.handover_content_id;
                    caiNiaoHandoverData.HandoverOrderId = (long)response.data.handover_order_id;
                }
                else if (!response.success)
                {
                    throw new AliApiException(parameters.GetApiName(), response.error_code, response.error_msg);
                }
                return caiNiaoHandoverData;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            
        }

        /// <summary>
        /// Updates the handover named by handover.HandoverOrderId, with the same address mapping as
        /// the draft call plus weight, which is sent as 0 when handover.Weight is null. Returns the
        /// response's result flag, or false when success is true but data is null.
        /// </summary>
        public bool CaiNiaoHandoverUpdate(CaiNiaoHandoverSubmit handover)
        {
            try
            {
                var request = new CaiNiaoHandoverUpdateRequest
                {
                    locale = handover.Locale,
                    order_code_list = handover.OrderCodeList,
                    remark = handover.Remark,
                    weight_unit = handover.WeightUnit,
                    handover_order_id = handover.HandoverOrderId,
                    weight = handover.Weight ?? 0
                };
                request.TopUserKey = AppContext.AccountId.ToString();
                request.pickup_info = new CaiNiaoReturnInfo()
                {
                    email = handover.PickupInfo.Email,
                    mobile = handover.PickupInfo.Mobile,
                    phone = handover.PickupInfo.Phone,
                    name = handover.PickupInfo.Name,
                    address = new Address()
                    {
                        city = handover.PickupInfo.City,
                        country = handover.PickupInfo.Country,
                        detail_address = handover.PickupInfo.StreetAddress,
                        district = handover.PickupInfo.County,
                        province = handover.PickupInfo.Province,
                        street = handover.PickupInfo.StreetAddress,
                        zip_code = handover.PickupInfo.Postcode,
                    }
                };
                request.return_info = new CaiNiaoReturnInfo()
                {
                    email = handover.ReturnInfo.Email,
                    mobile = handover.ReturnInfo.Mobile,
                    phone = handover.ReturnInfo.Phone,
                    name = handover.ReturnInfo.Name,
                    address = new Address()
                    {
                        city = handover.ReturnInfo.City,
                        country = handover.ReturnInfo.Country,
                        detail_address = handover.ReturnInfo.StreetAddress,
                        district = handover.ReturnInfo.County,
                        province = handover.ReturnInfo.Province,
                        street = handover.ReturnInfo.StreetAddress,
                        zip_code = handover.ReturnInfo.Postcode,
                    }
                };
                var parameters = request;
                var response = ApiHelper.GetCNApi(CurrentShop).CaiNiaoHandoverUpdate(parameters);
                ApiHelper.LoggerInfo(parameters.GetApiName(), parameters.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                if (response.success && response.data != null)
                {
                    return response.data.result;
                }
                else if (!response.success)
                {
                    throw new AliApiException(parameters.GetApiName(), response.error_code, response.error_msg);
                }
                return false;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Queries one parcel by its order code through the given shop's client, while HandleError
        /// is passed CurrentShop instead.
        /// </summary>
        public string[] CaiNiaoParcelQuery(string LpCode, OnlineShop shop)
        {
            try
            {
                var request = new CaiNiaoParcelQueryRequest();
                request.TopUserKey = AppContext.AccountId.ToString();
                request.ShopIdentity = shop.ShopIdentity;
                request.order_code = LpCode;
                var parameters = request;
                // Besides TopUserKey, this request also carries shop.ShopIdentity.
                var response = ApiHelper.GetCNApi(shop).CaiNiaoParcelQuery(parameters);
                ApiHelper.LoggerInfo(parameters.GetApiName(), parameters.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                if (response.success && response.data != null)
                {
                }
                else if (!response.success)
                {
                    throw new AliApiException(parameters.GetApiName(), response.error_code, response.error_msg);
                }

                // Callers get values by position: [0] warehouse code, [1] warehouse name, [2]
                // can_create_handover as text, [3] pickup type.
                return new string[] { response.data.handover_warehouse_code, response.data.handover_warehouse_name, response.data.can_create_handover.ToString(), response.data.pickup_type };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Reads a handover's content by its order code and maps it to CaiNiaoHandoverContent,
        /// including its small parcels and slave big bags. Both lists are empty rather than null
        /// when the response has none. Returns null when success is true but data is null.
        /// </summary>
        public CaiNiaoHandoverContent CaiNiaoHandoverContentQuery(string BigLpCode, OnlineShop shop)
        {
            try
            {
                var request = new CaiNiaoHandoverContentQueryRequest()
                {
                    order_code = BigLpCode,
                };
                request.TopUserKey = AppContext.AccountId.ToString();
                var parameters = request;
                var response = ApiHelper.GetCNApi(shop).CaiNiaoHandoverContentQuery(parameters);
                ApiHelper.LoggerInfo(parameters.GetApiName(), parameters.GetParameters(), response);
                ApiHelper.HandleError(response, shop);
                if (response.success && response.data != null)
                {
                    List <CaiNiaoHandoverSmallPack> openParcelOrderDtos=new List<CaiNiaoHandoverSmallPack>();
                    if (response.data.open_parcel_order_dto != null && response.data.open_parcel_order_dto.Any() == true)
                    {
                        foreach (var alipackage in response.data.open_parcel_order_dto)
                        {
                            // Each status string goes through ToEmun with the enum's default value
                            // as its argument; exception code and order code are copied as they
                            // are.
                            openParcelOrderDtos.Add(new CaiNiaoHandoverSmallPack()
                            {
                                ExceptionCode= alipackage.exception_code,
                                OrderCode=alipackage.order_code,
                                Status= alipackage.status.ToEmun(default(CaiNiaoHandoverSmallPackState))
                            });
                        }
                    }
                    List <CaiNiaoHandoverSlaveBigbag> SlaveBigbags=new List<CaiNiaoHandoverSlaveBigbag>();
                    if (response.data.slave_bigbag_list.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var caiNiaoHandoverSlaveBigbagDto in response.data.slave_bigbag_list)
                        {
                            SlaveBigbags.Add(new CaiNiaoHandoverSlaveBigbag()
                            {
                                gmt_create= caiNiaoHandoverSlaveBigbagDto.gmt_create,
                                op_remark= caiNiaoHandoverSlaveBigbagDto.op_remark,
                                order_code=caiNiaoHandoverSlaveBigbagDto.order_code,
                                order_content_id=caiNiaoHandoverSlaveBigbagDto.order_content_id,
                                status=caiNiaoHandoverSlaveBigbagDto.status,
                                status_name=caiNiaoHandoverSlaveBigbagDto.status_name,
                                tracking_number=caiNiaoHandoverSlaveBigbagDto.tracking_number
                            });
                        }
                    }
                    // Fees, weights and their units are copied unchanged; the big parcel status is
                    // converted with ToEmun in the same way as the small parcel statuses.
                    return new CaiNiaoHandoverContent()
                    {
                        ActualFee = response.data.actual_fee,
                        ActualWeight = response.data.actual_weight,
                        EstimateFee = response.data.estimate_fee,
                        EstimateWeight = response.data.estimate_weight,
                        FeeCurrency = response.data.fee_currency,
                        FeeUnit = response.data.fee_unit,
                        OrderCode = response.data.order_code,
                        Status = response.data.status.ToEmun(default(CaiNiaoHandoverBigPackState)),
                        TrackingNumber = response.data.tracking_number,
                        WeightUnit = response.data.weight_unit,
                        SamllPacks= openParcelOrderDtos,
                        SlaveBigbags= SlaveBigbags
                    };
                }
                else if (!response.success)
                {
                    throw new AliApiException(parameters.GetApiName(), response.error_code, response.error_msg);
                }

                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Cancels a handover; the handoverOrderId argument is sent as handover_content_id. Returns
        /// the response's result flag, or false when success is true but data is null.
        /// </summary>
        public bool CaiNiaoHandoverCancel(long handoverOrderId, OnlineShop shop) {
            try
            {
                var request = new CaiNiaoHandoverCancelRequest()
                {
                    handover_content_id = handoverOrderId,
                };
                request.TopUserKey = AppContext.AccountId.ToString();
                var parameters = request;
                var response = ApiHelper.GetCNApi(shop).CaiNiaoHandoverCancel(parameters);
                ApiHelper.LoggerInfo(parameters.GetApiName(), parameters.GetParameters(), response);
                ApiHelper.HandleError(response, shop);
                if (response.success && response.data != null)
                {
                    return response.data.result;
                }
                else if (!response.success)
                {
                    throw new AliApiException(parameters.GetApiName(), response.error_code, response.error_msg);
                }

                return false;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Fetches cloud print data for a big parcel by its order code and tracking number through
        /// CurrentShop's client. Returns print_data, or an empty string when success is true but
        /// data is null.
        /// </summary>
        public string CaiNiaoCloudprintGet(string BigLpCode, string BigTrackingNo)
        {
            try
            {
                var request = new CaiNiaoLogisticsCloudprintGetRequest()
                {
                    order_code = BigLpCode,
                    tracking_number = BigTrackingNo
                };
                request.TopUserKey = AppContext.AccountId.ToString();
                var parameters = request;
                var response = ApiHelper.GetCNApi(CurrentShop).CaiNiaoCloudprintGet(parameters);
                ApiHelper.LoggerInfo(parameters.GetApiName(), parameters.GetParameters(), response);
                ApiHelper.HandleError(response, CurrentShop);
                if (response.success && response.data != null)
                {
                    return response.data.print_data;
                }
                else if (!response.success)
                {
                    throw new AliApiException(parameters.GetApiName(), response.error_code, response.error_msg);
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Downloads the handover PDF for a content id. Unlike the other calls, it does not call
        /// HandleError, so a failed response is caught only by the success check below.
        /// </summary>
        public byte[] CainiaoHandoverPdfGet(long handoverContentId, OnlineShop shop)
        {
            try
            {
                CainiaoHandoverPdfGetRequest request = new CainiaoHandoverPdfGetRequest();
                request.TopUserKey = AppContext.AccountId.ToString();
                request.handover_content_id = handoverContentId;
                request.type = 1;
                var parameters = request;
                var response = ApiHelper.GetCNApi(shop).CainiaoHandoverPdfGet(parameters);
                ApiHelper.LoggerInfo(parameters.GetApiName(), parameters.GetParameters(), response);
                if (response.success && response.data != null)
                {
                    // Mapping parses data as JSON and Base64-decodes its body field, returning
                    // null when body is missing or empty.
                    return response.data.Mapping();
                }
                else if (!response.success)
                {
                    throw new AliApiException(parameters.GetApiName(), response.error_code, response.error_msg);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
