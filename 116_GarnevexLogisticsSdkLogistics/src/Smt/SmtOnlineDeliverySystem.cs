/*
 * Creates AliExpress logistics orders through the Qimen SDK, reads their tracking numbers back,
 * and fetches shipping labels as PDF data, downloaded label files or CaiNiao cloud-print data.
 * GetSubmitData checks the addresses and has SubAliQm turn the OrderInfo and channel config into a
 * create-order request. It then tries a detail query to fill in the small-parcel number.
 * GetRefreshData later queries the same trade order and keeps the entry whose logistics order id
 * matches the stored inner number. GetPrintDataNew reads a print mode from config and sends each
 * shop's batches down one of three label paths. The CaiNiao path signs its form with SetParam and
 * posts it through PostUrl.
 */
using MS.Qm.SDK;
using MS.Qm.SDK.Common;
using MS.Qm.Sdk;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QimenCloud.Api;
using QimenCloud.Api.scene6h9hgk3463.Request;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Extension;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Garnevex.Logistics.Sdk.Logistics.Smt
{
    /// <summary>
    /// Every member is static, so the configuration fields and the static flag set in GetPrintData
    /// are shared by all callers in the process.
    /// </summary>
    public static class SmtOnlineDeliverySystem
    {
        private static string AppKey = "YOUR_APP_KEY";//菜鸟用户ID
        private static string Ext = "json";//菜鸟返回格式
        /// <summary>
        /// SetParam appends this value to the serialized payload before hashing. It is never sent
        /// itself and only affects the data_digest field.
        /// </summary>
        private static string AppSecretKey = "YOUR_APP_SECRET";//菜鸟分配的keyID（打印机授权秘钥
        /// <summary>
        /// Headers that GetCaiNiaoPrintData passes to PostUrl. The body built by SetParam is a
        /// form-encoded string, which is why the content type is set to match.
        /// </summary>
        private static readonly Dictionary<string, string> _heards = new Dictionary<string, string>()
        {
               { "Content-Type", "application/x-www-form-urlencoded" },
               { "Accept-Encoding", "deflate " }
           };
        /// <summary>
        /// GetCaiNiaoPrintData posts the signed CaiNiao form to this endpoint through PostUrl.
        /// </summary>
        private const string apiUrl = "http://link.cainiao.com/gateway/link.do";
        private static string RedirectUrl = !string.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["CaiNiaoUrl"])
            ? ConfigurationManager.AppSettings["CaiNiaoUrl"]
            : "http://erp.example/static/platform/auth/wish.html";

        #region 上网

        /// <summary>
        /// Submits one order and maps the platform reply to a ResponseSubResult. A missing address,
        /// a null reply or a reply without a Result raises an exception. A reply that has a Result
        /// but fails comes back as a result with IsSuccess false. On success, RefreshNo is set to
        /// the online order number, which is the value GetRefreshData later uses as the trade order
        /// id to query.
        /// </summary>
        public static Common.Common.IResponseSubResult GetSubmitData(Common.Common.IRequestSubData data)
        {
            // All three addresses are checked before any remote call, so a missing one fails at
            // once with its own error key. SubAliQm only adds the address blocks that also carry
            // an AddressId.
            if (data.OrderInfo.SenderAddress == null)
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_SenderAddr", "寄件地址不能为空!");
            }

            if (data.OrderInfo.PickupAddress == null)
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_PickupAddr", "揽收地址不能为空!");
            }

            if (data.OrderInfo.ReturnAddress == null)
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_ReturnAddr", "退回地址不能为空!");
            }

            // SubAliQm can itself throw PostDataValidateException for a bad pickup type, order
            // number or undeliverable decision. Those exceptions pass straight through this
            // method.
            var rp = SubAliQm(data.OrderInfo, data.ChannelCode, data.ConfigInfo);
            if (rp == null)
            {
                throw new ApiException("999999", "平台Api异常");
            }
            else if (rp?.Result == null)
            {
                // With no Result, the sub-code and sub-message are preferred, and the top-level
                // Code and Message are used only when they are blank.
                var code = string.IsNullOrWhiteSpace(rp.SubCode) ? rp.Code : rp.SubCode;
                var msg = string.IsNullOrWhiteSpace(rp.SubMessage) ? rp.Message : rp.SubMessage;
                throw new ApiException(code, msg);
            }
            else
            {
                // Both the outer ResultSuccess flag and the inner Result.Success must be true.
                // Otherwise control falls through to the failure result built below.
                if (rp.ResultSuccess && rp.Result.Success)
                {
                    var outOrderId = rp.Result.OutOrderId;//平台单号
                    // The warehouse order id becomes InsideNo and is also the key used below to
                    // pick the matching entry from the detail query.
                    var possofficeId = rp.Result.WarehouseOrderId;
                    var internationalLogisticsNum = rp.Result.IntlTrackingNo;//追踪单号
                    //TradeOrderFrom=SELLER ,表示为卖家自建
                    var tradeOrderFrom = rp.Result.TradeOrderFrom;
                    var tradeOrderId = rp.Result.TradeOrderId;

                    string pno = "";
                    try
                    {
                        // The detail query is best-effort. Any exception, including a non-numeric
                        // OnlineOrderNo, is swallowed, leaving pno empty and the tracking number
                        // as returned by the create call.
                        var logisticsOrderDetailResponse = new QimenTools(data.OrderInfo.ShopIdentity, new UserInfo(data.OrderInfo.UserId, data.OrderInfo.Account, data.OrderInfo.PassWord))
                            .LogisticsQuerylogisticsorderdetail(new QimenCloud.Api.sceneqimen.Request.AliexpressLogisticsQuerylogisticsorderdetailRequest() { TradeOrderId = Int64.Parse(data.OrderInfo.OnlineOrderNo), InternationalLogisticsNum = internationalLogisticsNum });
                        // The detail list can hold several logistics orders for the same trade
                        // order, so only the entry whose LogisticsOrderId equals the new warehouse
                        // order id is used.
                        var res = logisticsOrderDetailResponse
                            ?.Result?.ResultList?.FirstOrDefault(p => p.LogisticsOrderId == possofficeId);
                        if (res != null)
                        {
                            pno = res.OutOrderCode ?? "";//小包的追踪号
                            // The tracking number from the create reply wins. The detail entry's
                            // number is used only when the create reply left it blank.
                            if (string.IsNullOrWhiteSpace(internationalLogisticsNum))
                            {
                                internationalLogisticsNum = res.InternationalLogisticsNum;//追踪单号
                            }
                        }
                        // The log entry is keyed by tracking number and online order number joined
                        // with "##", for example "T123##456".
                        CompanyInfoHelper.LogAsyncObjData(default(string), $"{internationalLogisticsNum}##{data.OrderInfo.OnlineOrderNo}", logisticsOrderDetailResponse);
                    }
                    catch (Exception)
                    {
                    }

                    // TrackingNo and PrintNo both carry the international tracking number.
                    // MoreReferenceNo carries the small-parcel number, or is empty when the detail
                    // query failed or found no match.
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = true,
                        InsideNo = possofficeId.ToString(),
                        TrackingNo = internationalLogisticsNum,
                        RefreshNo = data.OrderInfo.OnlineOrderNo,
                        PrintNo = internationalLogisticsNum,
                        MoreReferenceNo = pno,
                        OutOrderId = outOrderId
                    };
                }
                //获取最终结果
                var errorCode = string.IsNullOrWhiteSpace(rp.SubCode) ? rp.Result?.ErrorCode.ToString() : rp.SubCode;
                // Like the error code above, the error text prefers the gateway's sub-message and
                // falls back to the result's ErrorDesc. When both are missing, the failure result
                // has empty error fields.
                var errorDesc = string.IsNullOrWhiteSpace(rp.SubMessage) ? rp.Result?.ErrorDesc : rp.SubMessage;
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorCode = errorCode,
                    ErrorMessages = errorDesc,
                    RefreshNo = data.OrderInfo.OnlineOrderNo
                };
            }
        }

        /// <summary>
        /// Builds and sends the AliExpress create-order request. It combines order data with
        /// channel config values read by key: IsPickup, undeliverableDecision,
        /// domesticLogisticsCompany, domesticTrackingNo, domesticLogisticsCompanyId, OAID,
        /// PackageNum, InsuredAmount, InsuredAmountCurrency and IsAgreeUpgradeReverseParcelInsure.
        /// It validates the numeric fields first, so a bad value raises PostDataValidateException
        /// before any network call.
        /// </summary>
        private static QimenCloud.Api.scene6h9hgk3463.Response.AliexpressLogisticsOrderCreateorderResponse SubAliQm(OrderInfo info, string channelCode, List<ConfigInfo> configValues)
        {
            // Blank address lines are dropped before joining. "A" plus a blank line gives "A", and
            // "A" plus "B" gives "A,B".
            var addressCustom = string.Join(",", new[] { info.Address1, info.Address2 }.Where(t => !string.IsNullOrWhiteSpace(t)));
            var PickupType = Common.Common.CompanyInfoConfig.TryGetValue(configValues, "IsPickup");//IsPickub
            var UndeliverableDecision = Common.Common.CompanyInfoConfig.TryGetValue(configValues, "undeliverableDecision");
            var DomesticLogisticsCompany = Common.Common.CompanyInfoConfig.TryGetValue(configValues, "domesticLogisticsCompany");
            var DomesticTrackingNo = Common.Common.CompanyInfoConfig.TryGetValue(configValues, "domesticTrackingNo");
            //新加字段，必填物流公司ID-国内物流公司ID
            var DomesticLogisticsCompanyId = Common.Common.CompanyInfoConfig.TryGetValue(configValues, "domesticLogisticsCompanyId");
            long? logisCompanyId = null;
            // For door pickup, the configured domestic company and tracking number are replaced
            // with fixed values and the company id becomes -1. Any configured company id is
            // ignored in this case.
            if (PickupType.Equals("Pickup"))//需揽收
            {
                DomesticLogisticsCompany = @"上门揽收";
                DomesticTrackingNo = "None";
                logisCompanyId = -1;
            }
            else
            {
                // In the other modes, a company id that is missing or not a number leaves
                // logisCompanyId null. That null matters for the WareHouse case below.
                if (Int64.TryParse(DomesticLogisticsCompanyId, out long l))
                {
                    logisCompanyId = l;
                }
            }
            string pickupType = null;
            // The configured pickup type maps to the platform value. SinceTheSend becomes
            // SELF_SEND and Pickup becomes DOOR_PICKUP. WareHouse depends on the domestic data,
            // and any other value throws.
            switch (PickupType)//取件方式
            {
                //自行寄送
                case "SinceTheSend":
                    pickupType = "SELF_SEND";
                    break;
                //无需揽收暂存仓库
                case "WareHouse":
                    {
                        // WareHouse sends SELF_POST only when the domestic tracking number is
                        // blank or no company id was parsed. When both are present, pickupType
                        // stays null and the request goes out without it.
                        if (string.IsNullOrWhiteSpace(DomesticTrackingNo) || !logisCompanyId.HasValue)
                        {
                            pickupType = "SELF_POST";
                        }
                        break;
                    }
                //上门揽收
                case "Pickup":
                    pickupType = "DOOR_PICKUP";
                    break;
                default:
                    throw new PostDataValidateException("Garnevex.Logistics.Sdk_999999", "发货方式异常");
            }

            //代表需要截单
            var address = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressLogisticsOrderCreateorderRequest.AddressdtosDomain();
            // The pickup address block is sent only in door-pickup mode and only when the address
            // has an id. Int64.Parse throws a FormatException if that id is not numeric.
            if (PickupType.Equals("Pickup") && info.PickupAddress != null && info.PickupAddress.AddressId != null)
            {
                address.Pickup = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareAddressDtoDomain()
                {
                    AddressId = Int64.Parse(info.PickupAddress.AddressId),
                };
            }
            // The sender and refund blocks are keyed by AddressId. A null id leaves the block out,
            // and a non-numeric id throws FormatException.
            if (info.SenderAddress != null && info.SenderAddress.AddressId != null)
            {
                address.Sender = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareAddressDtoDomain()
                {
                    AddressId = Int64.Parse(info.SenderAddress.AddressId),
                    Email = info.SenderAddress.Email,
                    Name = info.SenderAddress.Name,
                    Mobile = info.SenderAddress.PhoneOrTel
                };
            }
            if (info.ReturnAddress != null && info.ReturnAddress.AddressId != null)
            {
                address.Refund = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareAddressDtoDomain()
                {
                    AddressId = Int64.Parse(info.ReturnAddress.AddressId),
                };
            }
            //OAID
            var oaid = Common.Common.CompanyInfoConfig.TryGetValue(configValues, "OAID");
            // With no OAID configured, the full receiver with street, name and phones is sent.
            // With an OAID, only region, postcode, email and fax go out, and the request carries
            // the OAID instead.
            if (string.IsNullOrWhiteSpace(oaid))
            {
                var phone = info.Tel;//BR固话优先
                // For E_PACKET the phone field joins landline and mobile with "-". If that exceeds
                // 20 characters, a single number is kept. For example, a 12-character Tel and an
                // 11-character Phone give 24 characters, so the Tel alone is used because it is
                // longer than 4 characters.
                if (channelCode == "E_PACKET")
                {
                    //电话号码有时在手机，有时在固话
                    phone = info.Tel + "-" + info.Phone;
                    if (phone.Length > 20)//不能超过20字符
                    {
                        if (info.Tel?.Length > 4)
                        {
                            phone = info.Tel;
                        }
                        else
                        {
                            phone = info.Phone;
                        }
                    }
                }
                // Mobile always gets info.Phone, while Phone gets the value chosen above. Outside
                // E_PACKET that value is the landline alone.
                address.Receiver = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareAddressDtoDomain()
                {
                    StreetAddress = addressCustom,
                    City = info.City,
                    Country = info.CountryCode,
                    County = info.County,
                    Email = info.Email,
                    Fax = info.Fax,
                    Mobile = info.Phone,
                    Phone = phone,
                    Name = info.Contact,
                    PostCode = info.PostCode,
                    Province = info.Province
                };
            }
            else
            {
                address.Receiver = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareAddressDtoDomain()
                {
                    City = info.City,
                    Country = info.CountryCode,
                    County = info.County,
                    Email = info.Email,
                    Fax = info.Fax,
                    PostCode = info.PostCode,
                    Province = info.Province
                };
            }
            // The order number is parsed here only to turn a bad value into a readable
            // PostDataValidateException. The request below parses it again and relies on this
            // check having passed.
            try
            {
                Int64.Parse(info.OnlineOrderNo);
            }
            catch (Exception)
            {

                throw new PostDataValidateException("Garnevex.Logistics.Sdk_999999", $"订单号有误,OnlineNumber:{info.OnlineOrderNo}");
            }
            // UndeliverableDecision must be numeric. A missing or text value tells the user to
            // choose a return option in the channel config.
            try
            {
                Int64.Parse(UndeliverableDecision);
            }
            catch (Exception)
            {
                throw new PostDataValidateException("Garnevex.Logistics.Sdk_999999", $"请选择退件方式-渠道配置中查看,UndeliverableDecision:{UndeliverableDecision}");
            }

            // A null OrderDetails list sends an empty declaration list rather than failing.
            var productDeclareProduct = new List<QimenCloud.Api.scene6h9hgk3463.Request.AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareProductForTopDtoDomain>();
            if (info.OrderDetails != null)
                foreach (var detail in info.OrderDetails)
                {
                    // A non-numeric ProductId throws FormatException. A line that belongs to a
                    // different order, where OwerOrder differs from OnlineOrderNo, is still
                    // declared but with ProductId 0.
                    long pId = string.IsNullOrWhiteSpace(detail.ProductId) ? 0 : long.Parse(detail.ProductId);
                    if (detail.OwerOrder != info.OnlineOrderNo)
                        pId = 0;
                    // For Turkish receivers, lines whose raw ProductId is blank or parses to 0 are
                    // left out of the declaration.
                    if (info.CountryCode == "TR" && (string.IsNullOrWhiteSpace(detail.ProductId) || long.Parse(detail.ProductId) == 0))
                        continue;
                    // A blank ChildId leaves ChildOrderId null. A non-numeric one throws from
                    // Convert.ToInt64.
                    long? childOrderId = null;
                    if (!string.IsNullOrWhiteSpace(detail.ChildId))
                    {
                        childOrderId = Convert.ToInt64(detail.ChildId);
                    }

                    // A zero total falls back to quantity times unit value. For example, 3 × 2.50
                    // gives 7.50, formatted with the invariant culture so the decimal point is
                    // always a dot.
                    var amt = detail.DeclareTotalValue == 0M
                        ? detail.Quantity * detail.DeclareValue
                        : detail.DeclareTotalValue;
                    productDeclareProduct.Add(new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressLogisticsOrderCreateorderRequest.AeopWlDeclareProductForTopDtoDomain()
                    {
                        AneroidMarkup = !detail.IsLiquid && detail.IsCosmetic,
                        Breakable = detail.IsFragile,
                        ContainsSpecialGoods = detail.ContainsSpecialGoods,
                        ContainsBattery = detail.IsLithiumBattery,
                        CategoryCnDesc = detail.TradeNameCn,
                        CategoryEnDesc = detail.TradeNameEn,
                        HsCode = detail.HsCode,
                        OnlyBattery = detail.IsPureBattery,
                        ProductDeclareAmount = (amt).ToString(CultureInfo.InvariantCulture),
                        ProductId = pId,
                        ProductNum = detail.Quantity,
                        ProductWeight = (detail.Quantity * (detail.DeclareWeight / 1000)).ToString(CultureInfo.InvariantCulture),
                        SkuCode = detail.SkuCode,
                        ChildOrderId = childOrderId
                    });
                }
            // One QimenTools instance per call, built from the shop identity and the order's user
            // credentials.
            var m = new QimenTools(info.ShopIdentity, new UserInfo(info.UserId, info.Account, info.PassWord));

            // TradeOrderFrom is fixed to ESCROW. PackageNum defaults to 1 when not configured and
            // throws if the configured value is not a whole number.
            var requst = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressLogisticsOrderCreateorderRequest()
            {
                AddressDTOs_ = address,
                DeclareProductDTOs_ = productDeclareProduct,
                DomesticLogisticsCompany = DomesticLogisticsCompany,//国内物流公司名称
                DomesticLogisticsCompanyId = logisCompanyId,
                DomesticTrackingNo = DomesticTrackingNo,
                Id = info.ShopIdentity,
                PackageNum = string.IsNullOrWhiteSpace(Common.Common.CompanyInfoConfig.TryGetValue(configValues, "PackageNum")) ? 1 : long.Parse(Common.Common.CompanyInfoConfig.TryGetValue(configValues, "PackageNum")),
                TradeOrderFrom = "ESCROW",
                TradeOrderId = Int64.Parse(info.OnlineOrderNo),
                UndeliverableDecision = Int64.Parse(UndeliverableDecision),
                WarehouseCarrierService = channelCode,
                Oaid = oaid,
                PickupType = pickupType,
                TopUserKey = info.EnterpriseId.ToString()
            };
            // Insurance is added only for a positive amount. Cents are truncated by the cast, so
            // 12.345 becomes 1234.
            var insuredAmount = Common.Common.CompanyInfoConfig.TryGetDecimal(configValues, "InsuredAmount");
            if (insuredAmount > 0)
            {
                requst.InsuranceCoverage_ = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressLogisticsOrderCreateorderRequest.MoneyDomain()
                {
                    Cent = (Int64)(insuredAmount * 100),
                    CurrencyCode = Common.Common.CompanyInfoConfig.TryGetValue(configValues, "InsuredAmountCurrency"),
                };
            }

            // The upgrade flag is set only when true, so a false value leaves the request field at
            // its default.
            var isAgreeUpgradeReverseParcelInsure = Common.Common.CompanyInfoConfig.TryGetValueBool(configValues, "IsAgreeUpgradeReverseParcelInsure");
            if (isAgreeUpgradeReverseParcelInsure)
                requst.IsAgreeUpgradeReverseParcelInsure = isAgreeUpgradeReverseParcelInsure;

            var requstJosn = JsonConvert.SerializeObject(requst);
            // The create call and the log write are synchronous in this order. The raw response,
            // or null, is returned for GetSubmitData to interpret.
            var resp = m.AliexpressLogisticsOrderCreateorder(requst);
            CompanyInfoHelper.LogAsyncObjData(info, requst, resp);
            return resp;
        }

        /// <summary>
        /// Re-reads tracking numbers for an order that was already submitted. A null reply or a
        /// null Result throws. A Success value other than "true", compared ignoring case, returns
        /// IsSuccess false with the sub-code and sub-message.
        /// </summary>
        public static IResponseRefreshResult GetRefreshData(Common.Common.IRequestRefreshData data)
        {

            // RefreshNo is the trade order id, the value GetSubmitData returned as RefreshNo. It
            // must parse as a long inside GetLogisticsTrackingNo.
            var logisticsOrderDetailResponse = GetLogisticsTrackingNo(data.OrderInfo, data.RefreshNo);
            if (logisticsOrderDetailResponse == null)
            {
                throw new ApiException("LogisticsApi_SubmitOnlineLogist", "平台API异常");
            }
            else if (logisticsOrderDetailResponse.Result == null)
            {
                throw new ApiException(logisticsOrderDetailResponse.SubCode, logisticsOrderDetailResponse.SubMessage);
            }
            else
            {

                var rp = new ResponseRefreshResult(data.CompanyCode, data.ChannelCode);
                if (logisticsOrderDetailResponse.Result.Success?.ToLower() == "true")
                {

                    // The entry is matched by comparing the numeric LogisticsOrderId as a string
                    // with the stored LogisticsInnerNo. A "007" stored value would therefore not
                    // match 7.
                    var res = logisticsOrderDetailResponse.Result.ResultList
                        ?.FirstOrDefault(p => p.LogisticsOrderId.ToString() == data.OrderInfo.LogisticsInnerNo);
                    if (res != null)
                    {
                        //订单所填写的国际运单信息
                        rp.TrackingNo = res.InternationalLogisticsNum;
                        //外单号
                        rp.PrintNo = res.InternationalLogisticsNum;
                        //小包的追踪号
                        rp.MoreReferenceNo = res.OutOrderCode;
                    }
                    // A successful query with no matching entry still reports success, but
                    // TrackingNo, PrintNo and MoreReferenceNo stay unset.
                    rp.IsSuccess = true;
                    return rp;
                }

                rp.IsSuccess = false;
                rp.ErrorCode = logisticsOrderDetailResponse.SubCode;
                rp.ErrorMessages = logisticsOrderDetailResponse.SubMessage;
                return rp;
            }
        }

        /// <summary>
        /// Queries logistics order details for one trade order. The shop identity and order id must
        /// be present, and the order id must parse as a long or Int64.Parse throws FormatException.
        /// Unlike the query in GetSubmitData, no tracking number filter is sent, so every logistics
        /// order of the trade can come back.
        /// </summary>
        private static QimenCloud.Api.sceneqimen.Response.AliexpressLogisticsQuerylogisticsorderdetailResponse GetLogisticsTrackingNo(OrderInfo orderInfo, string orderId)
        {
            if (string.IsNullOrEmpty(orderInfo.ShopIdentity))
                throw new PostDataValidateException("Garnevex.Logistics.Sdk_999999", "店铺CN不能为空");
            if (string.IsNullOrWhiteSpace(orderId))
                throw new PostDataValidateException("Garnevex.Logistics.Sdk_999999", "订单号不能为空!");
            var m = new QimenTools(orderInfo.ShopIdentity, new UserInfo(orderInfo.UserId, orderInfo.Account, orderInfo.PassWord));
            var resObj = m.LogisticsQuerylogisticsorderdetail(new QimenCloud.Api.sceneqimen.Request.AliexpressLogisticsQuerylogisticsorderdetailRequest()
            {
                TradeOrderId = Int64.Parse(orderId)
            });
            // The order id is used both as the log key and as the first log argument. The response
            // is logged before being returned, even when it carries an error.
            CompanyInfoHelper.LogAsyncObjData(orderId, orderId, resObj);
            return resObj;
        }

        #endregion

        #region 打印数据             

        /// <summary>
        /// Fetches labels for the tracking numbers in data.PrintDatas. Config key CententType picks
        /// the path: "0" collects PDF print data from the cloud-print API into one JArray, "1"
        /// downloads label files as byte arrays, and "2" asks the CaiNiao gateway for cloud-print
        /// data. Modes 1 and 2 return as soon as the first eligible batch is handled, while mode 0
        /// walks every batch before building its array.
        /// </summary>
        public static Common.Common.IResponsePrintResult GetPrintDataNew(Common.Common.IRequestPrintData data)
        {

            try
            {
                #region 职责链模式
                // Mode "0" is the default both when no config list is given and when the key is
                // missing or blank.
                var mode = "0";
                if (data.ConfigInfos != null && data.ConfigInfos.Any())
                {
                    mode = Common.Common.CompanyInfoConfig.TryGetValue(data.ConfigInfos, "CententType");
                }

                if (string.IsNullOrWhiteSpace(mode))
                {
                    mode = "0";
                }
                var results = new List<string>();
                // Print entries are grouped by shop, so each group is fetched with that shop's
                // credentials. Each entry's PrintNos is one batch.
                var trackLst = data.PrintDatas.GroupBy(x => x.ShopIdentity);
                foreach (var lst in trackLst)
                {
                    for (int i = 0; i < lst.Count(); i++)
                    {
                        #region 一次20条
                        // A batch of exactly 20 numbers is handled wherever it sits in the group.
                        // A batch of any other non-zero size is handled only when it is the
                        // group's last entry, and empty batches are skipped. For example, in a
                        // group of sizes 20, 20 and 7, all three are fetched.
                        if (lst.ElementAt(i).PrintNos.Count() == 20)
                        {
                            var printData = "";
                            // printError either returns true or throws, so each mode-0 reply that
                            // passes its check is kept for the merge step after the loop.
                            if (mode == "0")
                            {
                                printData = GetPrintData(lst.ElementAt(i), lst.ElementAt(i).PrintNos,
                                    data.IsOrderDetail);
                                if (printError(printData))
                                {
                                    results.Add(printData);
                                    continue;
                                }
                                else
                                {
                                    continue;
                                }
                            }

                            if (mode == "1")
                            {
                                // One label is returned as ByteBuffer. Zero or several labels are
                                // returned as ByteBuffers, so exactly one of the two is set.
                                var labels = GetLabelPrintData(lst.ElementAt(i), lst.ElementAt(i).PrintNos,
                                    data.IsOrderDetail);
                                return new ResponsePrintResult()
                                {
                                    IsSuccess = true,
                                    ByteBuffer = labels.Length == 1 ? labels[0] : null,
                                    ByteBuffers = labels.Length != 1 ? labels : null,
                                };
                            }

                            if (mode == "2")
                            {
                                var cnPrintOrder = lst.ElementAt(i);
                                // CaiNiao printing needs the shop's CaiNiao token and at least one
                                // CaiNiao entry, and every entry must carry an LP number in
                                // MoreReferenceNo. Any gap throws before any request is made.
                                if (string.IsNullOrWhiteSpace(cnPrintOrder.CaiNiaoToken))
                                {
                                    throw new Exception("菜鸟授权Token为空");
                                }
                                if (!(cnPrintOrder.CaiNiao?.Any() ?? false))
                                {
                                    throw new Exception("菜鸟授权Token为空");
                                }
                                cnPrintOrder.CaiNiao.ForEach(c =>
                                {
                                    if (string.IsNullOrWhiteSpace(c.MoreReferenceNo))
                                    {
                                        throw new Exception("菜鸟LP单号为空,此渠道不支持菜鸟打印");
                                    }
                                });
                                // The CaiNiao reply is reduced to its CloudPrintDataResponseList
                                // array, which is returned as the serialization object.
                                printData = GetCaiNiaoPrintData(cnPrintOrder, data);
                                var resObj = printCaiNiaoError(printData);
                                return new ResponsePrintResult()
                                {
                                    IsSuccess = true,
                                    SerializationObj = resObj,
                                };
                            }
                        }
                        #endregion

                        #region 最后一次多出来的,小于20条
                        // This block repeats the three modes for the trailing short batch. Within
                        // mode 0 it behaves like the 20-item branch.
                        if (lst.ElementAt(i).PrintNos.Count() != 20 && lst.ElementAt(i).PrintNos.Count() != 0)
                        {
                            // Only the last entry in the group qualifies, so a short batch in the
                            // middle of a group is not fetched.
                            if (i == lst.Count() - 1)
                            {
                                var printData = "";
                                if (mode == "0")
                                {
                                    printData = GetPrintData(lst.ElementAt(i), lst.ElementAt(i).PrintNos,
                                        data.IsOrderDetail);
                                    if (printError(printData))
                                        results.Add(printData);
                                    continue;
                                }

                                if (mode == "1")
                                {
                                    var labels = GetLabelPrintData(lst.ElementAt(i), lst.ElementAt(i).PrintNos,
                                        data.IsOrderDetail);
                                    return new ResponsePrintResult()
                                    {
                                        IsSuccess = true,
                                        ByteBuffer = labels.Length == 1 ? labels[0] : null,
                                        ByteBuffers = labels.Length != 1 ? labels : null,
                                    };
                                }

                                if (mode == "2")
                                {
                                    var cnPrintOrder = lst.ElementAt(i);
                                    if (string.IsNullOrWhiteSpace(cnPrintOrder.CaiNiaoToken))
                                    {
                                        throw new Exception("菜鸟授权Token为空");
                                    }
                                    if (!(cnPrintOrder.CaiNiao?.Any() ?? false))
                                    {
                                        throw new Exception("菜鸟授权Token为空");
                                    }
                                    cnPrintOrder.CaiNiao.ForEach(c =>
                                    {
                                        if (string.IsNullOrWhiteSpace(c.MoreReferenceNo))
                                        {
                                            throw new Exception("菜鸟LP单号为空,此渠道不支持菜鸟打印");
                                        }
                                    });
                                    printData = GetCaiNiaoPrintData(cnPrintOrder, data);
                                    var resObj = printCaiNiaoError(printData);
                                    return new ResponsePrintResult()
                                    {
                                        IsSuccess = true,
                                        SerializationObj = resObj,
                                    };
                                }
                            }
                        }
                        #endregion
                    }
                }

                // Merges the kept mode-0 replies. Each reply's result JSON comes from
                // response.result, or from the top-level result when that is blank, and its
                // aeop_cloud_print_data_response_list items are appended in batch order.
                JArray arr = new JArray();
                foreach (var result in results)
                {
                    var obj = JObject.Parse(result);
                    var responseBody = JsonConvert.DeserializeObject(string.IsNullOrWhiteSpace(obj["response"]?["result"]?.ToString())
                           ? obj["result"]?.ToString()
                           : obj["response"]?["result"]?.ToString()) as JObject;
                    if (responseBody != null)
                    {
                        // Items are taken only from successful bodies. A non-blank errorDesc in
                        // any body then stops the merge and returns a failure, discarding the
                        // items already gathered.
                        if (responseBody.Value<bool>("success"))
                        {
                            foreach (var item in responseBody.Value<JArray>("aeop_cloud_print_data_response_list"))
                            {
                                arr.Add(item);
                            }
                        }
                        var errorDesc = responseBody.Value<string>("errorDesc");
                        if (!string.IsNullOrWhiteSpace(errorDesc))
                        {
                            return new ResponsePrintResult()
                            {
                                IsSuccess = false,
                                ErrorCode = "Garnevex.Logistics.Sdk_AliApiError",
                                ErrorMessages = errorDesc
                            };
                        }
                    }
                }
                // When nothing was collected, for example with no print data or an unknown mode,
                // this still reports success with an empty array.
                return new ResponsePrintResult()
                {
                    IsSuccess = true,
                    SerializationObj = arr
                };
                #endregion
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a plain Exception whose message is prefixed with
                // "[Garnevex]". The original exception type is not kept.
                throw new Exception("[Garnevex]" + ex.Message);
            }
        }

        /// <summary>
        /// Public entry point kept with the same signature, passing straight through to
        /// GetPrintDataNew.
        /// </summary>
        public static Common.Common.IResponsePrintResult GetPrintData(Common.Common.IRequestPrintData data)
        {
            return GetPrintDataNew(data);
        }

        /// <summary>
        /// 获取菜鸟打印模板数据
        /// </summary>
        /// <returns></returns>
        private static string GetCaiNiaoPrintData(PrintModel t, Common.Common.IRequestPrintData dataModel)
        {
            // Builds the CaiNiao cloud-print payload for one print entry. The model fields come
            // from the first LogisticsCommonInfo and the first CaiNiao entry, and extendData has
            // one item per CaiNiao entry. The signed form is then posted to the gateway and the
            // raw reply text is returned.
            var isOrderDetail = dataModel.IsOrderDetail;
            var extendDataList = new System.Collections.ArrayList();
            #region 核心数据
            var printData = new CaiNiaoPrintOrder();

            // Order number and package id come from the request's first LogisticsCommonInfo, not
            // from this print entry. A multi-order request therefore labels the model with the
            // first order only.
            printData.OrderId = dataModel?.LogisticsCommonInfo?.FirstOrDefault()?.OnlineOrderNumber;
            printData.LpNumber = t.CaiNiao?.FirstOrDefault()?.MoreReferenceNo;
            printData.OrderRemark = t.CaiNiao?.FirstOrDefault()?.CaiNiaoPrintInfo?.orderRemark;
            printData.PackageID = dataModel?.LogisticsCommonInfo?.FirstOrDefault()?.LogisticsInnerNo;
            printData.ShopIdentity = t.ShopIdentity;
            printData.TrackingNumber = t.PrintNos?.FirstOrDefault();
            t.CaiNiao.ForEach(c =>
            {
                var items = new ArrayList();
                // Product lines are included only when order detail printing is requested.
                // Otherwise each extendData item carries an empty items list.
                if (isOrderDetail)
                {
                    if (c.CaiNiaoPrintInfo?.product?.Any() == true)
                    {
                        items.AddRange(c.CaiNiaoPrintInfo.product);
                    }
                }
                // isOrderDetail is sent as text from bool.ToString, which gives "True" or "False".
                var tmp = new
                {
                    lpNumber = c.MoreReferenceNo,
                    items = items,
                    isOrderDetail = isOrderDetail.ToString(),
                    orderRemark = c.CaiNiaoPrintInfo?.orderRemark
                };
                extendDataList.Add(tmp);
            });
            #endregion

            // The shop's CaiNiao token becomes logistic_provider_id in the signed form. The API id
            // is the enum member's name, so renaming that member changes the message type sent.
            string postData = SetParam(new { extendData = extendDataList, model = printData }, t.CaiNiaoToken, CaiNiaoApiIdEnum.CAINIAO_GLOBAL_OPEN_CLOUDPRINTDATA.ToString(), "cgop");
            return PostUrl(apiUrl, postData, _heards);
        }

        /// <summary>
        /// Builds the form body for a CaiNiao gateway post. data_digest is the URL-encoded Base64
        /// of the MD5 of the payload JSON followed by AppSecretKey. logistics_interface is the same
        /// JSON URL-encoded. The token, API id and to_code are inserted without encoding, so they
        /// must not contain '&amp;' or '='.
        /// </summary>
        public static string SetParam(object data, string accessToken, string apiID, string toCode = "cgop")
        {
            // The payload is serialized twice, here and for logistics_interface. Both strings must
            // be identical for the digest to describe the sent JSON, so the object must not change
            // between the two calls.
            string appsecret_data = JsonConvert.SerializeObject(data) + AppSecretKey;
            string logistic_provider_id = accessToken;
            // StringToBase64 hashes before encoding, so the digest is always a 24-character Base64
            // string of 16 bytes before URL encoding.
            string data_digest = HttpUtility.UrlEncode(StringToBase64(appsecret_data, Encoding.UTF8));
            string msg_type = apiID;
            string to_code = toCode;
            var logistics_interface = HttpUtility.UrlEncode(JsonConvert.SerializeObject(data));
            string postData = "msg_type=" + msg_type + "&logistic_provider_id=" + logistic_provider_id + "&to_code=" + to_code + "&data_digest=" + data_digest
                + "&logistics_interface=" + logistics_interface;
            return postData;
        }

        /// <summary>
        /// 获取物流订单打印数据
        /// </summary>
        /// <param name="model"></param>
        /// <param name="lst"></param>
        /// <param name="isPrintOrderDtl"></param>
        /// <returns></returns>
        private static string GetPrintData(PrintModel model, List<string> lst, bool isPrintOrderDtl = true)
        {
            // Each tracking number becomes one InternationalLogisticsId entry in the cloud-print
            // PDF request, in list order.
            var requestIds = new List<QimenCloud.Api.sceneqimen.Request.AliexpressLogisticsGetpdfsbycloudprintRequest.AeopWarehouseOrderQueryPdfRequestDomain>();
            lst.ForEach(x =>
            {
                requestIds.Add(new QimenCloud.Api.sceneqimen.Request.AliexpressLogisticsGetpdfsbycloudprintRequest.AeopWarehouseOrderQueryPdfRequestDomain()
                {
                    InternationalLogisticsId = x.ToString()
                });

            });
            var m = new QimenTools(model.ShopIdentity, new UserInfo(model.UserId, model.Account, model.PassWord));
            // IsQiMen is a static member, so this assignment persists after the call and is seen
            // by any later code that reads it in the same process.
            QimenToolsBase.IsQiMen = false;
            // Only the raw body text is returned. printError parses it and throws on an error
            // reply.
            return m.LogisticsGetpdfsbycloudprint(new QimenCloud.Api.sceneqimen.Request.AliexpressLogisticsGetpdfsbycloudprintRequest()
            {
                Id = model.ShopIdentity,
                PrintDetail = isPrintOrderDtl,
                WarehouseOrderQueryDTOs_ = requestIds,
            }).Body;
        }

        /// <summary>
        /// 批量获取物流订单打印
        /// </summary>
        /// <param name="shopIdentity"></param>
        /// <param name="lst"></param>
        /// <param name="isPrintOrderDtl"></param>
        /// <returns></returns>
        private static string GetBatchPrintData(string shopIdentity, List<string> lst, bool isPrintOrderDtl = true)
        {
            throw new Exception("批量打印无法使用！");
        }

        /// <summary>
        /// 获取物流订单打印数据
        /// </summary>
        /// <param name="model"></param>
        /// <param name="lst"></param>
        /// <param name="isPrintOrderDtl"></param>
        /// <returns></returns>
        private static byte[][] GetLabelPrintData(PrintModel model, List<string> lst, bool isPrintOrderDtl = true)
        {
            // Requests label URLs for all tracking numbers in one call, then downloads each file.
            // Any entry with an ErrorMsg stops the whole batch before downloading, with all
            // messages joined by commas.
            var m = new QimenTools(model.ShopIdentity, new UserInfo(model.UserId, model.Account, model.PassWord));
            var requst = new QimenCloud.Api.scene6h9hgk3463.Request.LogisticsGetprintinfosByteOssRequest()
            {
                PrintDetail = isPrintOrderDtl,
                TrackingNos = lst
            };
            var resp = m.LogisticsGetprintinfosByteOss(requst);
            // The error filter and the download loop both read resp.printData, so a null list
            // fails with a NullReferenceException rather than an empty result.
            var msgs = resp.printData
                .Where(p => !string.IsNullOrWhiteSpace(p.ErrorMsg));

            if (msgs.Any())
            {
                throw new Exception(string.Join(",", msgs.Select(p => p.ErrorMsg)));
            }
            var result = new List<byte[]>();
            foreach (var item in resp.printData)
            {
                var url = item.Url;
                // Files are downloaded one at a time in the order returned, so result[i] matches
                // printData[i]. A failed download throws a WebException and nothing is returned.
                using (var wc = new WebClient())
                {
                    // A Referer header is attached to every download request.
                    wc.Headers.Add(HttpRequestHeader.Referer, "api.example");
                    result.Add(wc.DownloadData(url));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// 检查面单获取是否成功
        /// </summary>
        private static bool printError(string result)
        {
            // Used by the mode-0 print path. It returns true or throws, so a failed reply surfaces
            // as an ApiException, which GetPrintDataNew rewraps.
            return printErrorNew2(result);
        }

        //20230709改成此版
        private static bool printErrorNew2(string result)
        {
            // The reply must be JSON, or JObject.Parse throws. The result text is taken from
            // response.result and falls back to the top-level result.
            var obj = JObject.Parse(result);
            var b = obj["response"]?.Value<string>("result");
            string resultString = string.IsNullOrWhiteSpace(b) ? obj["result"]?.ToString() : b;
            // With no result at all, the error is built from code and msg, or from message when
            // msg is blank. For example, code "15" and msg "bad" give "15-bad".
            if (string.IsNullOrWhiteSpace(resultString))
            {
                var code = obj.Value<string>("code");
                var message = obj.Value<string>("msg");
                if (string.IsNullOrWhiteSpace(message))
                {
                    message = obj.Value<string>("message");
                }

                throw new ApiException("Garnevex.Logistics.sdk_AliApiError", $"{code}-{message}");
            }
            else
            {
                // A result that is not a JSON object skips the checks and is accepted. An object
                // is rejected when either errorDesc or error_message is non-blank, regardless of
                // its success flag.
                var responseBody = JsonConvert.DeserializeObject(resultString) as JObject;
                if (responseBody != null)
                {
                    var success = responseBody.Value<bool>("success");
                    var errorDesc = responseBody.Value<string>("errorDesc");
                    var errorDesc2 = responseBody.Value<string>("error_message");
                    if (!string.IsNullOrWhiteSpace(errorDesc) || !string.IsNullOrWhiteSpace(errorDesc2))
                    {
                        throw new ApiException("Garnevex.Logistics.sdk_AliApiError", $"平台API异常{errorDesc}{errorDesc2}");
                    }
                    return true;
                }
                return true;
            }
        }

        private static string printErrorNew(string result)
        {
            var obj = JObject.Parse(result);
            string resultString = string.IsNullOrWhiteSpace(obj["response"]?["result"]?.ToString())
                       ? obj["result"]?.ToString()
                       : obj["response"]?["result"]?.ToString();
            if (string.IsNullOrWhiteSpace(resultString))
            {
                var code = obj["code"].ToString();
                var message = obj["msg"].ToString();
                throw new ApiException("Garnevex.Logistics.sdk_AliApiError", $"{code}-{message}");
            }
            else
            {
                var responseBody = JsonConvert.DeserializeObject(resultString) as JObject;
                if (responseBody != null)
                {
                    var success = responseBody.Value<bool>("success");
                    var errorDesc = responseBody.Value<string>("errorDesc");
                    if (!success && !string.IsNullOrWhiteSpace(errorDesc))
                    {
                        throw new ApiException("Garnevex.Logistics.sdk_AliApiError", $"平台API异常{errorDesc}");
                    }
                    return responseBody.Value<string>("body");
                }
                throw new ApiException("Garnevex.Logistics.sdk_AliApiError", $"平台API异常");
            }
        }

        /// <summary>
        /// Reads the CaiNiao gateway reply. Success must read as the string "true". Otherwise an
        /// Exception is thrown carrying errorMsg, and the caller wraps it with the "[Garnevex]"
        /// prefix.
        /// </summary>
        private static object printCaiNiaoError(string result)
        {
            try
            {
                var obj = JObject.Parse(result);
                if (obj.Value<string>("success") == "true")
                {
                    return obj.Value<JArray>("CloudPrintDataResponseList");
                }
                else
                {
                    throw new Exception(obj.Value<string>("errorMsg"));
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region 菜鸟相关方法
        /// <summary>
        /// 订单打印参数类
        /// </summary>
        public class CaiNiaoPrintOrder
        {
            /// <summary>
            /// orderProducts must not be null, since the two summary strings below are built from
            /// it.
            /// </summary>
            public CaiNiaoPrintOrder(string orderId, string shopIdentity, string shopName, string lpNumber, string packageID, string trackingNumber, List<PrintOrderProduct> orderProducts, string orderRemark)
            {
                OrderId = orderId;
                ShopIdentity = shopIdentity;
                ShopName = shopName;
                LpNumber = lpNumber;
                OrderProducts = orderProducts;
                PackageID = packageID;
                TrackingNumber = trackingNumber;
                // ProductAttr joins "ProductID AnalyzeSku Quantity" per product with commas. For
                // example, ("P1", "S-a", 2) and ("P2", "S-b", 1) give "P1 S-a 2,P2 S-b 1".
                ProductAttr = string.Join(",", orderProducts.Select(p => p.ProductID + " " + p.AnalyzeSku + " " + p.Quantity));
                ProductSku = string.Join(",", orderProducts.Select(p => p.Sku + "(" + p.Quantity + ")"));
                OrderRemark = orderRemark;
            }

            public CaiNiaoPrintOrder()
            {
            }

            /// <summary>
            /// 订单号
            /// </summary>
            public string OrderId { get; set; }
            /// <summary>
            /// 账号名
            /// </summary>
            public string ShopName { get; set; }
            /// <summary>
            /// 账户标识
            /// </summary>
            public string ShopIdentity { get; set; }
            /// <summary>
            /// 菜鸟面单号
            /// </summary>
            public string LpNumber { get; set; }
            /// <summary>
            /// 打印的旺季包裹ID，7代表官方仓，其他代表自寄
            /// </summary>
            public string PackageID { get; set; }
            /// <summary>
            /// 运单号（如代发的物流渠道，则为agent就好）
            /// </summary>
            public string TrackingNumber { get; set; }
            /// <summary>
            /// 订单备注<br />亚马逊-shipselfLabel.shipSelfDescription(自寄件追踪号)<br />亚马逊拼接配送编码-shipSelfDescription+deliverCode（自寄列表 ExternalOrderIdList）<br />速卖通-aeop.logisticDescription<br />Wish-logistics_comments ### shipping_note<br />ebay-shipment_comments<br />tripfineSST-runnerRemark（派送单特殊）<br />美客多-訂單 nts_mercadolibre.order.comment122 地址 不存在<br />Newegg-Order.CommentField6
            /// </summary>
            public string OrderRemark { get; set; }
            /// <summary>
            /// 商品信息
            /// </summary>
            public List<PrintOrderProduct> OrderProducts { get; set; }

            /// <summary>
            /// 属性
            /// </summary>
            public string ProductAttr { get; set; }

            /// <summary>
            /// Set by the parameterized constructor as each product's Sku followed by its quantity
            /// in parentheses, joined with commas. For example, A1 with quantity 2 and B2 with
            /// quantity 1 give "A1(2),B2(1)".
            /// </summary>
            public string ProductSku { get; set; }
        }

        /// <summary>
        /// 订单商品参数
        /// </summary>
        public class PrintOrderProduct
        {
            public PrintOrderProduct()
            {

            }
            public PrintOrderProduct(string productID, string imageUrl, string sku, string analyzeSku, int quantity, string unit, string remark, string inventoryPositions, string inventoryName, string productName, string tradeNameCN, string tradeNameEN, double? price, string sendLogistics)
            {
                ImageUrl = imageUrl;
                Sku = sku;
                AnalyzeSku = analyzeSku;
                Quantity = quantity;
                Unit = unit;
                Remark = remark;
                ProductID = productID;
                InventoryPositions = inventoryPositions;
                InventoryName = inventoryName;
                ProductName = productName;
                TradeNameCN = tradeNameCN;
                TradeNameEN = tradeNameEN;
                Price = price;
                SendLogistics = sendLogistics;
            }
            /// <summary>
            /// 商品ID
            /// </summary>
            public string ProductID { get; set; }
            /// <summary>
            /// 图片地址<br />vs3和cn5支持非http和https开头的文件类型，支持base64，需要以：data:mimetype;base64，开头，例：data:image/png;base64，XXXXXX
            /// </summary>
            public string ImageUrl { get; set; }
            /// <summary>
            /// sku
            /// </summary>
            public string Sku { get; set; }
            /// <summary>
            /// 解析前sku
            /// </summary>
            public string AnalyzeSku { get; set; }
            /// <summary>
            /// 数量（打印单打印数量）cn7、log7数量=1多2+，数量=1时一个位置一个订单，数量大多1个位置多个订单
            /// </summary>
            public int Quantity { get; set; }

            /// <summary>
            /// 数量（打印单打印数量）cn7、log7数量=1多2+，数量=1时一个位置一个订单，数量大多1个位置多个订单
            /// </summary>
            public int TotalQuantity { get; set; }
            /// <summary>
            /// 单位
            /// </summary>
            public string Unit { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string Remark { get; set; }
            /// <summary>
            /// 库存位置
            /// </summary>
            public string InventoryPositions { get; set; }

            public string InventoryName { get; set; }
            /// <summary>
            /// 商品名
            /// </summary>
            public string ProductName { get; set; }
            /// <summary>
            /// 中文报关名
            /// </summary>
            public string TradeNameCN { get; set; }
            /// <summary>
            /// 英文报关名
            /// </summary>
            public string TradeNameEN { get; set; }
            /// <summary>
            /// 平台单价
            /// </summary>
            public double? Price { get; set; }
            /// <summary>
            /// 物流运单号
            /// </summary>
            public string SendLogistics { get; set; }
        }

        /// <summary>
        /// Member names are sent as the msg_type value through ToString in GetCaiNiaoPrintData, so
        /// the names, not the numeric values, are what the gateway sees.
        /// </summary>
        public enum CaiNiaoApiIdEnum
        {
            CAINIAO_GLOBAL_OPEN_CLOUDPRINTDATA = 1,
            CAINIAO_GLOBAL_OPEN_HANDOVER_QUERYPACKAGEORDER = 2,
            CAINIAO_GLOBAL_OPEN_HANDOVER_PRINTHANDOVER = 3,
            CAINIAO_GLOBAL_OPEN_DISTRIBUTION_CONSIGN = 4,
            CAINIAO_GLOBAL_OPEN_HANDOVER_CANCELHANDOVER = 5,
            CAINIAO_GLOBAL_OPEN_HANDOVER_QUERYHANDOVER = 6,
            CAINIAO_GLOBAL_OPEN_HANDOVER_CREATEHANDOVER = 7,
            CNUSER_GET_MERCHANT_USER = 8
        }
        #endregion

        #region 工具类
        #region 请求菜鸟平台 

        #region 基本参数:平台全局参数见业务API文档中公共请求参数部分
        /// <summary>
        /// Posts a UTF-8 body and returns the reply decoded as UTF-8. A WebException is retried
        /// immediately with no delay, so there are at most four attempts before the last exception
        /// is rethrown. Other exception types are not retried.
        /// </summary>
        public static string PostUrl(string url, string postData, Dictionary<string, string> headers)
        {
            var retyCnt = 0;
            while (true)
            {
                try
                {
                    using (WebClient webClient = new WebClient())
                    {
                        // A null or empty header dictionary sends the request with WebClient's
                        // defaults. Each attempt uses a fresh WebClient, so headers are added
                        // again per try.
                        if (headers != null && headers.Count > 0)
                        {
                            foreach (var head in headers)
                            {
                                webClient.Headers.Add(head.Key, head.Value);
                            }
                        }
                        string responseString = Encoding.UTF8.GetString(webClient.UploadData(url, "POST", Encoding.UTF8.GetBytes(postData)));
                        return responseString;
                    }
                }
                catch (WebException)
                {
                    // The counter starts at 0 and the retry allowance is used up after three
                    // failures. The fourth WebException is rethrown with its original stack.
                    if (retyCnt < 3)
                    {
                        retyCnt++;
                        continue;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
        #endregion

        #region 转换

        /// <summary>
        /// 字符串转base64
        /// </summary>
        /// <param name="source"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        internal static string StringToBase64(string source, Encoding encoding)
        {
            // Despite the name, this returns the Base64 form of the MD5 hash of the encoded
            // string, not of the string itself. For any input the result is 24 characters.
            byte[] bytes = encoding.GetBytes(source);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            var bytes1 = md5.ComputeHash(bytes);
            return Convert.ToBase64String(bytes1);
        }

        /// <summary>
        /// 字符串转md5
        /// </summary>
        /// <param name="source"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        internal static string StringToMd5(string source, Encoding encoding)
        {
            // Returns the MD5 hash as lowercase hex, always 32 characters.
            byte[] bytes = encoding.GetBytes(source);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] bytes2 = md5.ComputeHash(bytes);
            StringBuilder builder = new StringBuilder();
            for (int i = 0, len = bytes2.Length; i < len; i++)
            {
                // "x" drops leading zeros, so PadLeft restores the two-digit width. For example,
                // byte 0x0a becomes "a" and then "0a".
                builder.Append(bytes2[i].ToString("x").PadLeft(2, '0'));
            }
            return builder.ToString();
        }
        #endregion             
        #endregion
        #endregion
    }
}
