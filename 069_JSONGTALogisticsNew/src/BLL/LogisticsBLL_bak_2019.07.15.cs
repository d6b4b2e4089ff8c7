/*
 * Submits one package to the logistics channel chosen on the order and writes the outcome back
 * onto the same order object, which it returns. SendLogistics checks the channel and edit state,
 * then builds a RequestSubData from several sources: the channel's JSON configuration, the account
 * credentials, the receiver and the declared products. For non-AliExpress companies it first turns
 * an OAID into a plain address through GetOaidAdderess. It then submits through the SDK's
 * LogisticsService. AliExpress submissions add checks on the existing shipment status and the
 * buyer-selected service, and keep an online service list per package in the shared logisticsDict.
 * On success it polls for a missing tracking number and fills order.Result; on a
 * privacy-decryption error it fetches an OAID and rebuilds the request once.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using JSON.GTA.Logistics.Utilitys;
using JSON.GTA.Logistics.BLL.WPF;
using Garnevex.Logistics.Sdk;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Properties;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.RequestInfo;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.API.Contract.Entity.SkuPairing;
using JSON.GTA.BLL;
using JSON.GTA.Logistics.Model;
using Garnevex.Logistics.Sdk.Common.ResponseInfo;
using Newtonsoft.Json;
using MS.Qm.SDK;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Logistics.BLL;
namespace JSON.GTA.LogisticsNew.BLL
{
    public partial class LogisticsBLL : INotifyPropertyChanged
    {



        /// <summary>
        /// 提交包裹到所选物流渠道。
        /// </summary>
        /// <param name="order">待提交的包裹信息。</param>
        /// <returns></returns>
        private LogisticsOrderInfo SendLogistics(LogisticsOrderInfo order)
        {
            // Marks the order as in progress before any check, so callers and bound views see
            // Submiting until one of the branches below sets success or failure.
            order.SubmitStatus = WarehouseSubmitStatus.Submiting;
            // Clears any message left from an earlier attempt, so a later success does not show an
            // old error text.
            order.Message = string.Empty;
            // Counts restarts through the Restart label; the decrypt-failure retry near the end
            // only jumps back while num is below 1, so the request is rebuilt at most once.
            int num = 0;
            // A LogisticsServiceId of zero or less means no channel was chosen and goes straight
            // to the failure branch at the end.
            if (order.LogisticsServiceId>0)
            {
                // Looks the channel up by SeqId among the loaded LogisticsDatas; every later step
                // reads its company, channel id, JSON configuration, address config, account id
                // and mappings from this record.
                LogisticsManager channel = JSON.GTA.LogisticsNew.BLL.LogisticsBLL.LogisticsDatas.FirstOrDefaultForThread(c => c.SeqId == order.LogisticsServiceId);
                if (channel == null)
                {
                    order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
                    order.Message = "当前选择的渠道配置未找到，请重新选择渠道！";
                    return order;
                }
                // Refuses to submit while the order's guarantee amount is still being edited, so a
                // half-entered insurance value is never sent.
                if (order.IsEdit)
                {
                    order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
                    order.Message = "当前订单保障金额在编辑状态,请编辑完再提交";
                    return order;
                }
                // Only shown orders with reverse-parcel handling have their insurance checked;
                // IsInsureError returns a non-empty text when the channel, amount, receiver
                // country and currency do not fit together, and that text becomes the message.
                if (order.IsShow && order.IsTheReverse)
                {
                    string insureError = AliInsureConfiguration.IsInsureError(channel.LogisticsChannelName, order.Insurance, order.Receiver.Country, order.CurrencyCode);
                    if (!string.IsNullOrWhiteSpace(insureError))
                    {
                        order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
                        order.Message = insureError;
                        return order;
                    }
                }

            // Jump target for the single decrypt-failure retry; everything from here on is
            // rebuilt, so a retry starts with a fresh RequestSubData and ConfigInfo list and picks
            // up the Oaid stored on the receiver.
            Restart:
                LogisticsCompanyEnum companyCode = (LogisticsCompanyEnum)channel.LogisticsCompany;
                var data = new RequestSubData
                {
                    ChannelCode = channel.LogisticsChannelId,
                    CompanyCode = companyCode
                };
                // ConfigInfo collects every identity/value pair sent to the SDK: channel settings,
                // print settings, OAID, insurance, domestic logistics and undeliverable-decision
                // entries are all appended to this one list.
                data.ConfigInfo = new List<ConfigInfo>();


                // Channel settings are a JSON array of code/value pairs; each pair becomes a
                // ConfigInfo entry with Code as Identity.
                if (!string.IsNullOrWhiteSpace(channel.LogisticsConfiguration))
                {
                    var logisticsConfig = JsonConvert.DeserializeObject<LogisticsConfig[]>(channel.LogisticsConfiguration);
                    foreach (var config in logisticsConfig)
                    {
                        data.ConfigInfo.Add(new ConfigInfo { Identity = config.Code, ConfigValue = config.Value });
                    }
                }
                // Print settings use the same code/value shape and go into the same list after the
                // channel settings, so an identity present in both appears twice.
                if (!string.IsNullOrWhiteSpace(channel.PrintConfiguration))
                {
                    var logisticsConfig = JsonConvert.DeserializeObject<LogisticsConfig[]>(channel.PrintConfiguration);
                    foreach (var config in logisticsConfig)
                    {
                        data.ConfigInfo.Add(new ConfigInfo { Identity = config.Code, ConfigValue = config.Value });
                    }
                }
                // Price takes the insurance value and Weight is DeclareWeigth times 1000, e.g.
                // 0.25 becomes 250. The Chinese and English country names are looked up with the
                // receiver country as it is at this point, before the UK-to-GB change made for
                // YunTu below.
                data.OrderInfo = new OrderInfo()
                {
                    OnlineOrderNo = order.TradeOrderId.ToString(),
                    OrderRemark = order.Remark,
                    PackageNumber = order.PackageId,
                    ShopIdentity = order.Shop.ShopIdentity,
                    Account = AppContext.AccountName,
                    PassWord = AppContext.AccountPassword,
                    UserId = AppContext.AccountId,
                    TrackingNo = order.TrackingNo,
                    Price = (decimal)order.Insurance,
                    Weight = (decimal)order.DeclareWeigth * 1000,
                    TaxId = order.TaxId,
                    IossNumber = order.IOSSTax,
                    CountryCn = CountryCodeBll.EnsureInstance()[order.Receiver.Country].CnName,
                    CountryEn = CountryCodeBll.EnsureInstance()[order.Receiver.Country].EnName,
                    EnterpriseId = AppContext.AccountId,
                };

                // For AliExpress, a receiver with an OAID is sent only as an OAID config entry and
                // the contact, address and phone fields stay unset; without one, the plain
                // receiver fields are copied.
                if (companyCode==LogisticsCompanyEnum.LogisticsCompanyAliExpress)
                {
                    if (String.IsNullOrWhiteSpace(order.Receiver.Oaid))
                    {
                        data.OrderInfo.Contact = order.Receiver.Name;
                        data.OrderInfo.Address1 = order.Receiver.StreetAddress;
                        data.OrderInfo.Address2 = order.Receiver.StreetAddress2;
                        data.OrderInfo.Tel = order.Receiver.Phone;
                        data.OrderInfo.Phone = order.Receiver.Mobile;
                    }
                    else
                    {
                        data.ConfigInfo.Add(new ConfigInfo { Identity = "OAID", ConfigValue = order.Receiver.Oaid });
                    }
                }
                else
                {
                    //提交时OAID信息转换为收件人信息
                    if (!string.IsNullOrWhiteSpace(order.Receiver.Oaid))
                    {
                        // Other companies cannot take an OAID, so the encrypted receiver is
                        // resolved into a plain address first and written back onto the order
                        // itself.
                        var po = GetOaidAdderess(order.Shop, order.Receiver.Oaid, order.TradeOrderId);
                        order.IsEditorConsignee = true;
                        order.Receiver.Name = po.ContactPerson;
                        // StreetAddress becomes the detail address, a CRLF and Address2, while
                        // StreetAddress2 also holds Address2.
                        order.Receiver.StreetAddress = po.DetailAddress + "\r\n" + po.Address2;
                        order.Receiver.StreetAddress2 = po.Address2;
                        // The mobile string joins the receiver's phone country and the trimmed
                        // mobile number with a space, e.g. "+1" and " 5551234 " give "+1 5551234".
                        var aodii = (order.Receiver.PhoneCountry + " " + po.MobileNo?.Trim());
                        var tel = po.PhoneNumber;
                        // GetCallAndPhone returns an array whose index 0 is stored as Phone and
                        // index 1 as Mobile.
                        var returnValue = GetCallAndPhone(tel, aodii);
                        order.Receiver.Mobile = returnValue[1];
                        order.Receiver.Phone = returnValue[0];
                        // Clearing the OAID after the address is resolved means a later submission
                        // of this order uses the plain fields, and IsEditorConsignee marks the
                        // receiver as changed.
                        order.Receiver.Oaid = null;
                    }
                    data.OrderInfo.Contact = order.Receiver.Name;
                    data.OrderInfo.Address1 = order.Receiver.StreetAddress;
                    data.OrderInfo.Address2 = order.Receiver.StreetAddress2;
                    if (companyCode == LogisticsCompanyEnum.LogisticsCompanyYunTu)
                    {
                        // For YunTu a country of "UK" is rewritten to "GB" on the order, so
                        // CountryCode below is sent as GB.
                        if (order.Receiver.Country == "UK")
                        {
                            order.Receiver.Country = "GB";
                        }
                        // YunTu gets the landline when present and otherwise the mobile; its IOSS
                        // field is replaced by the order's TaxId.
                        data.OrderInfo.Tel = string.IsNullOrWhiteSpace(order.Receiver.Phone) ? order.Receiver.Mobile : order.Receiver.Phone;
                        data.OrderInfo.IossNumber = order.TaxId;
                    }
                    else
                    {
                        data.OrderInfo.Tel = order.Receiver.Phone;
                    }
                    data.OrderInfo.Phone = order.Receiver.Mobile;
                }
                // These receiver fields are copied the same way for every company, after the
                // company-specific contact handling above.
                data.OrderInfo.PostCode = order.Receiver.Postcode;
                data.OrderInfo.City = order.Receiver.City;
                data.OrderInfo.CountryCode = order.Receiver.Country;
                data.OrderInfo.Province = order.Receiver.Province;
                data.OrderInfo.County = order.Receiver.County;
                data.OrderInfo.TrademanageId = order.Receiver.TrademanageId;
                data.OrderInfo.Email = order.Receiver.Email;
                data.OrderInfo.Fax = order.Receiver.Fax;
                data.OrderInfo.DoorPlate = order.Receiver.HouseNumber;
                data.OrderInfo.OrderDetails = new List<OrderDetailInfo>();
                // Builds one OrderDetailInfo per declared product; a product skipped below is not
                // sent at all.
                foreach (var product in order.DeclareProducts)
                {
                    //速卖通分仓订单，处理欧美仓时，只添加订单号符合的商品
                    if (companyCode == LogisticsCompanyEnum.LogisticsCompanyAliExpress && AppContext.EUCountryCode.Contains(order.Receiver.Country))
                    {
                        // For AliExpress orders to a country in EUCountryCode, products whose
                        // OwerOrder differs from this trade order id are left out, so only this
                        // order's own products are declared.
                        if (product.OwerOrder != order.TradeOrderId.ToString())
                        {
                            continue;
                        }
                    }

                    //分发包裹添加商品时，如果SKU不为空，且Sku是在选择的海外仓配置里，进行SKU匹配。
                    var WareHouseSku = product.StoreCode;

                    // For overseas-warehouse companies, a non-empty store code is looked up in the
                    // SKU pairing service with the company's numeric enum value as warehouse code
                    // (e.g. value 12 is sent as "12"); without a paired warehouse SKU the store
                    // code is sent unchanged.
                    if (!string.IsNullOrWhiteSpace(WareHouseSku) && OverseasCompanys.Contains(companyCode))
                    {
                        var obj = ApiClient.GetSkuPairingClient().GetListBySku(new SkuModelRequest { OverseasWarehouseCode = ((int)companyCode).ToString(), ProductSku = WareHouseSku });
                        if (!string.IsNullOrWhiteSpace(obj?.WareHouseSku))
                        {
                            WareHouseSku = obj.WareHouseSku;
                        }
                    }

                    // DeclareWeight is scaled by 1000 like the order weight; ChildId is null when
                    // the product has none; the order's TaxId is repeated on each line as
                    // TaxNumber.
                    var detail = new OrderDetailInfo
                    {
                        Currency = order.CurrencyCode,
                        DeclareValue = (decimal)product.ProductDeclareAmount,
                        DeclareTotalValue = (decimal)product.ProductDeclareTotalAmount,
                        DeclareWeight = (decimal)product.ProductWeight * 1000,
                        HsCode = product.HsCode,
                        ImageUrl = product.ImageUrl,
                        TradeNameCn = product.CategoryCnDesc,
                        TradeNameEn = product.CategoryEnDesc,
                        Quantity = product.ProductNum,
                        Uint = product.Uint,
                        OwerOrder = product.OwerOrder,
                        SkuCode = WareHouseSku,
                        ProductId = product.ProductId.ToString(),
                        ChildId = product.ChildId.HasValue ? product.ChildId.Value.ToString() : null,
                        Title = product.Title,
                        Properties = product.Properties,
                        LinkUrl = product.LinkUrl,
                        Remark = product.Remark,
                        IsFragile = product.IsBreakable,
                        ContainsSpecialGoods = product.ContainsSpecialGoods,
                        IsCosmetic = product.IsAneroidMarkup,
                        IsLithiumBattery = product.IsContainsBattery,
                        IsPureBattery = product.IsOnlyBattery,
                        TaxNumber = order.TaxId,
                        IsLiquid = product.IsLiquid,
                        IsPowder = product.IsPowder,
                    };
                    data.OrderInfo.OrderDetails.Add(detail);
                }

                // Starting from an empty array lets the Any() checks below fall through when the
                // channel has no address configuration.
                AddressInfo[] addressConfig = new AddressInfo[0];
                if (!string.IsNullOrWhiteSpace(channel.AddressConfig))
                {
                    addressConfig = JsonConvert.DeserializeObject<AddressInfo[]>(channel.AddressConfig);
                }
                //账户授权
                List<ConfigInfo> auth = new List<ConfigInfo>();

                if (companyCode != LogisticsCompanyEnum.LogisticsCompanyAliExpress)
                {
                    // Reads the channel's account by LogisticsAccountId and turns its AccountInfo
                    // JSON code/value pairs into auth entries.
                    var logisticsConfig = JsonConvert.DeserializeObject<LogisticsConfig[]>(Accounts.FirstOrDefaultForThread(c => c.SeqId == channel.LogisticsAccountId).AccountInfo);
                    foreach (var config in logisticsConfig)
                    {
                        auth.Add(new ConfigInfo { Identity = config.Code, ConfigValue = config.Value });
                    }
                    if (addressConfig.Any())
                    {
                        // Each entry is matched by name: "寄件地址" sets the sender, "揽收地址" the pickup
                        // and "退件地址" the return address, each via setAddressInfo; a later entry
                        // with the same name replaces an earlier one.
                        foreach (var item in addressConfig)
                        {
                            if (item.Name == "寄件地址")
                            {
                                var info = setAddressInfo(item.AddressId);
                                data.OrderInfo.SenderAddress = info;
                            }
                            if (item.Name == "揽收地址")
                            {
                                var info = setAddressInfo(item.AddressId);
                                data.OrderInfo.PickupAddress = info;
                            }
                            if (item.Name == "退件地址")
                            {
                                var info = setAddressInfo(item.AddressId);
                                data.OrderInfo.ReturnAddress = info;
                            }

                        }
                    }
                }
                else
                {
                    if (addressConfig.Any())
                    {
                        // AliExpress uses only the address entry whose Name equals
                        // AppContext.EstablishingReferralServices; its sender, pickup and refund
                        // ids are set only when present.
                        var aa = addressConfig.FirstOrDefault(aef => aef.Name == AppContext.EstablishingReferralServices);
                        if (aa != null)
                        {
                            if (aa.SenderAddressId != null)
                            {
                                // The sender keeps the contact name, mobile, phone and email from
                                // the entry; pickup and return addresses carry only their ids.
                                data.OrderInfo.SenderAddress = new AddressInfo
                                {
                                    AddressId = aa.SenderAddressId.ToString(),
                                    Name = aa.SmtSenderName,
                                    Phone = aa.SmtSenderMobile,
                                    Tel = aa.SmtSenderPhone,
                                    Email = aa.SmtSenderEmail
                                };
                            }
                            if (aa.PickUpAddressId != null)
                            {
                                data.OrderInfo.PickupAddress = new AddressInfo
                                {
                                    AddressId = aa.PickUpAddressId.ToString(),
                                };
                            }
                            if (aa.RefundAddressId != null)
                            {
                                data.OrderInfo.ReturnAddress = new AddressInfo
                                {
                                    AddressId = aa.RefundAddressId.ToString(),
                                };
                            }
                        }
                    }
                    // Insurance entries are added only for shown orders: InsuredAmount with the
                    // order's insurance value plus a fixed "USD" currency, and the reverse-parcel
                    // upgrade flag only when the buyer agreed and the order is a reverse one.
                    if (order.IsShow)
                    {
                        if (order.IsInsure)
                        {
                            ConfigInfo info = new ConfigInfo()
                            {
                                ConfigValue = order.Insurance,
                                Identity = "InsuredAmount"
                            };
                            data.ConfigInfo.Add(new ConfigInfo()
                            {
                                ConfigValue = "USD",
                                Identity = "InsuredAmountCurrency"
                            });
                            data.ConfigInfo.Add(info);
                        }
                        if (order.IsAgreeUpgradeReverseParcelInsure && order.IsTheReverse)
                        {
                            ConfigInfo info = new ConfigInfo()
                            {
                                ConfigValue = true,
                                Identity = "IsAgreeUpgradeReverseParcelInsure"
                            };
                            data.ConfigInfo.Add(info);
                        }

                    }

                    // The check searches the raw channel JSON text for "SinceTheSend"; a match
                    // sends fixed self-delivery values in place of the order's domestic carrier
                    // and tracking number.
                    if (channel.LogisticsConfiguration?.Contains("SinceTheSend") == true)
                    {
                        data.ConfigInfo.Add(new ConfigInfo { Identity = "domesticLogisticsCompany", ConfigValue = "自送" });
                        data.ConfigInfo.Add(new ConfigInfo { Identity = "domesticLogisticsCompanyId", ConfigValue = "-10000" });
                        data.ConfigInfo.Add(new ConfigInfo { Identity = "domesticTrackingNo", ConfigValue = "None" });
                    }
                    else
                    {
                        // The domestic carrier id is looked up by the order's carrier code in the
                        // cached domestic logistics list; without a match the value is null.
                        ConfigInfo info = new ConfigInfo()
                        {
                            Identity = "domesticLogisticsCompanyId",
                            ConfigValue = SMTOnlineServerDatas.EnsureInstance().WlbDomesticLogisticsDatas.FirstOrDefault(a => a.Code == order.DomesticLogisticsCompany)?.Id
                        };
                        data.ConfigInfo.Add(info);
                        data.ConfigInfo.Add(new ConfigInfo { Identity = "domesticLogisticsCompany", ConfigValue = order.DomesticLogisticsCompany });
                        data.ConfigInfo.Add(new ConfigInfo { Identity = "domesticTrackingNo", ConfigValue = order.DomesticTrackingNo });

                    }
                    // Removes only the first "isAgreeTheReverseDestroyed" entry that came from the
                    // channel settings, then sends the order's undeliverable decision as a byte
                    // value.
                    var s = data.ConfigInfo.FirstOrDefault(r => r.Identity == "isAgreeTheReverseDestroyed");
                    if (s != null)
                    {
                        data.ConfigInfo.Remove(s);
                    }
                    data.ConfigInfo.Add(new ConfigInfo() { Identity = "undeliverableDecision", ConfigValue = (byte)order.SelectUndeliverableDecision });
                }

                // Bundles the company and credentials for the SDK; the service instance below is
                // created anew for each submission.
                LogisticsAuthInfo authinfo = new LogisticsAuthInfo
                {
                    LogisticsCompany = companyCode,
                    AuthInfo = auth,
                    FromGta = true
                };

                LogisticsService logisticsService = new LogisticsService(authinfo);

                // Exceptions raised inside this block end as a submission failure with the
                // exception text; parsing and lookups above it are outside this handler.
                try
                {
                    IResponseSubResult alyb = null;
                    if (companyCode == LogisticsCompanyEnum.LogisticsCompanyAliExpress)
                    {
                        // A package that was already sent may only be resubmitted with a new child
                        // tracking number when its current shipment status allows it.
                        bool isChangeChild = true;
                        //如果是海外仓上传提交，要判断该平台单号，上传后的物流状态。
                        if (order.HasSend)
                        {
                            // Finds the platform's shipment record whose tracking number equals
                            // the one on this request; when none matches, resubmission stays
                            // allowed.
                            var p = LogisticsAPI.SmtLogisticsAPI.Current.QueryLogisticsOrderDetail(order.Shop, order.TradeOrderId).FirstOrDefault(r => r.LogisticsNo == data.OrderInfo.TrackingNo);
                            //如果不存在，或物流单号为[揽收失败、入仓失败、拒收退货、出仓失败、出仓揽收失败、关闭中、已关闭、最后运输里程处理失败、分拣中心无法联系退回物流单、分拣中心无法联系签收失败、投递上门签收失败、投递上门无法联系退回物流单、分拣中心无法联系签退回（已签收）、退件地址失败]
                            //的，可以重新更换物流分子单号，进行覆盖交运，否则不能更改子单号。
                            if (p != null && !(p.LogisticsStatus == "pickup_fail" || p.LogisticsStatus == "warehouse_receive_fail" || p.LogisticsStatus == "warehouse_reject_goods"
                             || p.LogisticsStatus == "out_stock_fail" || p.LogisticsStatus == "send_goods_fail" || p.LogisticsStatus == "order_closing" || p.LogisticsStatus == "order_closed" || p.LogisticsStatus == "closed" 
                             || p.LogisticsStatus == "last_mile_postal_cc_failure" || p.LogisticsStatus == "sorting_center_unreachable_return" || p.LogisticsStatus == "sorting_center_unreachable_sign_failure" 
                             || p.LogisticsStatus == "last_mile_sign_in_fail" || p.LogisticsStatus == "last_mile_unreachable_return" || p.LogisticsStatus == "sorting_center_unreachable_return_signin"
                             || p.LogisticsStatus== "return_address_fail"))
                            {
                                isChangeChild = false;
                            }
                        }

                        if (isChangeChild)
                        {
                            // When the channel's service name for the receiver country is among
                            // the buyer-selected service codes, the order is submitted without
                            // checking the online service list.
                            string serviceName = BasicDataBLL.GetServiceName(data.ChannelCode, order.Receiver.Country);
                            if (!string.IsNullOrWhiteSpace(serviceName) && order.BuyerSelectServiceCode.Contains(serviceName))
                            {
                                alyb = logisticsService.SubMit(data);
                            }
                            else
                            {
                                //先去取服务列表，是为了授权AccessToken失效时重新授权，如果服务列表不是空的，才进行SDK提交
                                List<OnlineLogisticsService> services;

                                // logisticsDict keeps the online service list per package from an
                                // earlier attempt, so a repeated submission of the same package
                                // reuses it instead of calling the platform again.
                                if (!logisticsDict.TryGetValue(order.PackageId, out services))
                                {
                                    try
                                    {
                                        //分仓优选物流时，子订单ID只取订单下产品所属的子订单拉取服务
                                        services = LogisticsAPI.SmtLogisticsAPI.Current.GetOnlineLogisticsServiceListByOrderId(
                                                                            order.Shop, order.TradeOrderId, 0.01, 1, 1, 1, order.DeclareProducts.Where(c => c.OwerOrder == order.TradeOrderId?.ToString())?.Select(c => c.ChildId)?.ToArray());
                                    }
                                    catch { }
                                }
                                // Submits when IsEmptyAndGreaterThanZero is false for the list or
                                // the list has a service named serviceName; otherwise a failure
                                // with LogisticsErrorMessage is made without calling the SDK.
                                if (!services.IsEmptyAndGreaterThanZero() || services.Contains(c => c.ServiceName == serviceName))
                                {
                                    alyb = logisticsService.SubMit(data);
                                    if (!alyb.IsSuccess)
                                    {
                                        // After a failed submission the fetched list is stored for
                                        // the package if not yet present; a successful one drops
                                        // the stored list so the next submission fetches a fresh
                                        // one.
                                        if (services.IsEmptyAndGreaterThanZero() && !logisticsDict.ContainsKey(order.PackageId))
                                        {
                                            logisticsDict.Add(order.PackageId, services);
                                        }
                                    }
                                    else
                                    {
                                        if (logisticsDict.ContainsKey(order.PackageId))
                                        {
                                            logisticsDict.Remove(order.PackageId);
                                        }
                                    }
                                }
                                else
                                {
                                    if (services.IsEmptyAndGreaterThanZero() && !logisticsDict.ContainsKey(order.PackageId))
                                    {
                                        logisticsDict.Add(order.PackageId, services);
                                    }

                                    alyb = new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                                    {
                                        IsSuccess = false,
                                        ErrorMessages = Errors.LogisticsErrorMessage
                                    };
                                }
                            }
                        }
                        else
                        {
                            alyb = new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                            {
                                IsSuccess = false,
                                ErrorMessages = Errors.LogisticsSendErrorMessage
                            };
                        }
                    }
                    else
                    {
                        // Companies other than AliExpress are submitted directly, with no
                        // service-list or shipment-status checks.
                        alyb = logisticsService.SubMit(data);
                    }

                    // The password is blanked only while the request is serialized for the log,
                    // then restored, so the logged JSON omits it and the request object is left as
                    // it was.
                    var password = data.OrderInfo.PassWord;
                    data.OrderInfo.PassWord = null;
                    var requestJson = JsonConvert.SerializeObject(data);
                    data.OrderInfo.PassWord = password;
                    Logger.Info("物流SDK提交入参：" + requestJson + Environment.NewLine + "物流SDK返回结果" + JsonConvert.SerializeObject(alyb));                    
                    // When no result came back, nothing below runs and the order keeps the
                    // Submiting status set at the start.
                    if (alyb != null)
                    {
                        if (alyb.IsSuccess)
                        {
                            order.SubmitStatus = WarehouseSubmitStatus.SubmitSuccess;
                            //物流外单号获取 以TrackingNo为准；
                            if (string.IsNullOrWhiteSpace(alyb.TrackingNo))
                            {
                                var refereshData = new RequestRefreshData()
                                {
                                    ChannelCode = channel.LogisticsChannelId,
                                    CompanyCode = companyCode,
                                    RefreshNo = alyb.RefreshNo,
                                    ConfigInfo = data.ConfigInfo,
                                    OrderInfo = new OrderInfo()
                                    {
                                        ShopIdentity = order.Shop.ShopIdentity,
                                        RefreshNo = alyb.RefreshNo,
                                        OnlineOrderNo = alyb.OnlineOrderNo,
                                        LogisticsInnerNo = alyb.InsideNo
                                    }
                                };
                                int tryTimes = 0;
                                IResponseRefreshResult refreshResult = null;
                                // Polls RefreshLogisticsNo until a tracking number appears: the
                                // first call runs at once and up to three more follow one second
                                // apart, so at most 4 calls and about 3 seconds of waiting. Each
                                // call overwrites alyb.TrackingNo, even with an empty value.
                                do
                                {

                                    tryTimes++;
                                    if (tryTimes > 1)
                                        Thread.Sleep(1000);
                                    refreshResult = logisticsService.RefreshLogisticsNo(refereshData);
                                    alyb.TrackingNo = refreshResult.TrackingNo;
                                } while (tryTimes <= 3 && string.IsNullOrWhiteSpace(refreshResult.TrackingNo));
                            }

                            // IsPickup is true only when a PickupType entry has the value
                            // "Pickup"; address ids are parsed to Int64 with 0 when absent;
                            // PrintNo falls back to TrackingNo; PostAccountId falls back to the
                            // result's OutOrderId.
                            order.Result = new LogisticsSubmitResult
                            {
                                Products = order.DeclareProducts.ToList(),
                                IsRefund = order.SelectUndeliverableDecision == UndeliverableDecision.IsRefund,
                                IsPickup = data.ConfigInfo.FirstOrDefault(r => r.Identity == "PickupType")?.ConfigValue.Equals("Pickup") == true,
                                TradeOrderId = order.TradeOrderId,
                                SendName = data.OrderInfo.SenderAddress?.Name,
                                SendPhone = !string.IsNullOrWhiteSpace(data.OrderInfo.SenderAddress?.Phone) ? data.OrderInfo.SenderAddress?.Phone : data.OrderInfo.SenderAddress?.Tel,
                                SendAddressId = ((data.OrderInfo.SenderAddress?.AddressId)?.ToInt64() ?? 0),
                                PickupAddressId = ((data.OrderInfo.PickupAddress?.AddressId)?.ToInt64() ?? 0),
                                RefundAddressId = ((data.OrderInfo.ReturnAddress?.AddressId)?.ToInt64() ?? 0),
                                DomesticLogisticsCompanyId = order.DomesticLogisticsCompanyId,
                                DomesticLogisticsCompany = order.DomesticLogisticsCompany,
                                DomesticTrackingNo = order.DomesticTrackingNo,
                                ErrorCode = alyb.ErrorCode,
                                ErrorMessages = alyb.ErrorMessages,
                                InsideNo = alyb.InsideNo,
                                IsNeedRefreshAuth = alyb.IsNeedRefreshAuth,
                                IsSuccess = alyb.IsSuccess,
                                PartitionCode = alyb.PartitionCode,
                                PrintNo = alyb.PrintNo ?? alyb.TrackingNo,
                                RefreshNo = alyb.RefreshNo,
                                SortingCode = alyb.SortingCode,
                                TrackingNo = alyb.TrackingNo,
                                LogisticsCompanyName = channel.CompanyName,
                                LogisticsCompanyCode = companyCode.ToString(),
                                PostAccountAddress = alyb.PostAccountAddress,
                                PostAccountId = alyb.PostAccountId ?? ((ResponseSubResult)alyb).OutOrderId.ToString(),
                                PostAccountName = alyb.PostAccountName,
                                PostReturnAddress = alyb.PostReturnAddress,
                                PostSender = alyb.PostSender,
                                PostSenderAddress = alyb.PostSenderAddress,
                                PostSenderPostcode = alyb.PostSenderPostcode,
                                Weight = order.DeclareWeigth,
                                DeclareValue = order.DeclareAmount,
                                ChannelName = channel.LogisticsChannelName,
                                ChnanelCode = channel.LogisticsChannelId,
                                LogisticsServiceId = channel.SeqId,
                                LogisticsCompany = companyCode,
                                MoreReferenceNo = alyb.MoreReferenceNo,
                                IsInsure = data.ConfigInfo.Contains(c => c.Identity == "InsuredAmount"),
                                InsuranceValue = order.Insurance
                            };
                            // A forecast company on the channel is copied into the result only
                            // when ForecastCompanys has that enum value as a key, along with its
                            // title and the channel's account id.
                            if (channel.ForecastCompany != null)
                            {
                                var logisticsCompany = (LogisticsCompanyEnum)channel.ForecastCompany;
                                if (ForecastCompanys.Where(c => c.Key == logisticsCompany).Any())
                                {
                                    order.Result.ForecastCompanysCode = logisticsCompany.ToString();
                                    order.Result.ForecastCompanysTitle = ForecastCompanys[logisticsCompany];
                                    order.Result.ForecastCompanysAccountId = channel.LogisticsAccountId.ToInt32();

                                }
                            }
                            // The channel's platform mapping is JSON; for each AliExpress entry
                            // the shipping way id, other shipping info and carrier are copied, so
                            // with several such entries the last one wins.
                            var PlatformMapping =
                                JsonConvert.DeserializeObject<PlatformLogisticsMapping[]>(channel.ChannelMapping);
                            for (int j = 0; j < PlatformMapping.Length; j++)
                            {
                                PlatformLogisticsMapping p = PlatformMapping[j];
                                if (p.ShopType == ShopType.AliExpress)
                                {
                                    order.Result.AliShippingWayId = p.LogisticsId;
                                    order.Result.OtherShippingInfo = p.Other;
                                    order.Result.LogisticsCarrier = p.LogisticsCarrier;
                                }
                            }
                        }
                        else
                        {
                            // On an AliExpress "decrypt privacy parameter" failure, the order's
                            // OAID is fetched and the request rebuilt from Restart, once at most;
                            // the OAID makes the AliExpress branch send it as config in place of
                            // the receiver fields.
                            if (companyCode == LogisticsCompanyEnum.LogisticsCompanyAliExpress && alyb != null && alyb.ErrorMessages?.Contains("decryptPrivacy parameter failed") == true && num < 1)
                            {
                                var oaid = LogisticsAPI.SmtLogisticsAPI.Current.GetOaid(order.Shop, order.TradeOrderId);
                                if (!string.IsNullOrWhiteSpace(oaid))
                                {
                                    order.Receiver.Oaid = oaid;
                                    ++num;
                                    goto Restart;
                                }
                            }
                            // Any other failure, or the retry not being possible, records the
                            // SDK's error text on the order.
                            order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
                            order.Message = alyb.ErrorMessages;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // The exception text is prefixed with "包裹提交失败：" and the order is returned as a
                    // failure, with no exception passed on to the caller.
                    order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
                    order.Message = "包裹提交失败：" + exc.Message;
                }
            }
            else
            {
                // Reached only when no channel id is set on the order.
                order.SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
                order.Message = "未选择渠道，请选择一个渠道来提交！";
            }

            return order;
        }
    }
}
