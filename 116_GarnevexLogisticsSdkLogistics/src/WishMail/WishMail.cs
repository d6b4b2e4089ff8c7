/*
 * Connects the logistics SDK to the WishMail carrier service. It posts an XML order built from an
 * OrderInfo, requests a PDF label, looks up the carrier tracking number for a submitted order,
 * lists channels, and exchanges an authorization code for tokens. Every operation except Auth
 * first calls GetGetTokenByRefrsh. That call trades the stored refresh token for a new access and
 * refresh token pair and writes both back into LogisticsAuthInfo.AuthInfo, so the request that
 * follows reads the new access token from that shared list. Token-call failures are turned into
 * readable text by GetError and thrown, while a carrier-reported failure on submission or printing
 * comes back as an unsuccessful result object.
 */
#pragma warning disable 1591
namespace Garnevex.Logistics.Sdk.Logistics.WishMail
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Web;
    using System.Xml;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Garnevex.Logistics.Sdk.Common.Common;
    using Garnevex.Logistics.Sdk.Common.Common.HTTP;
    using Garnevex.Logistics.Sdk.Exceptions;
    using Garnevex.Logistics.Sdk.Logistics.WishMail.ExtensionModel;
    using Garnevex.Logistics.Sdk.Model;
    using Garnevex.Logistics.Sdk.Properties;
    using Garnevex.Logistics.Sdk.Common;
   
    /// <summary>
    /// Carrier provider on top of LogisticsProviderBase. The token-refreshing calls replace the
    /// token entries in the AuthInfo list exposed by the base class, so later calls on the same
    /// instance use the rotated tokens.
    /// </summary>
    internal class WishMail : LogisticsProviderBase
    {
        /// <summary>
        /// Company settings resolved once in the constructor. GetSubmit takes the submit address
        /// and the company code for its results from here.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        /// <summary>
        /// Config Identity under which the current access token is stored and read. The refresh
        /// step matches it with ==, so stored entries must use exactly this spelling and case.
        /// </summary>
        private const string ACCESS_TOKEN_KEY = "AccessToken";
        /// <summary>
        /// Config Identity of the refresh token. Auth returns its tokens under this key and
        /// ACCESS_TOKEN_KEY, so its output lines up with what the refresh step reads back.
        /// </summary>
        private const string REFRESH_TOKEN_KEY = "refresh_token";
        public WishMail(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            // Lookup keyed by the logistics company of the auth info; the constructor does no
            // network work.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }
        
        /// <summary>
        /// A null request is rejected with a RequestParamException before any token refresh or
        /// network call. All other work is left to GetSubmit.
        /// </summary>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            if (requestSubLogisticsData == null)
            {
                // The first argument is an error code and the second the user-facing text, the
                // pattern every validation throw in this class uses.
                throw new RequestParamException("Garnevex.Logistics.Sdk_SubData_NULL", "请求数据不能为空!");
            }
            return this.GetSubmit(requestSubLogisticsData);
        }

        /// <summary>
        /// /发送OMS
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private IResponseSubResult GetSubmit(IRequestSubData data)
        {
            // The token must be rotated before PostData runs, because PostData reads the access
            // token from AuthInfo. If the refresh fails it throws here and no order is sent.
            this.LogisticsAuthInfo.AuthInfo = GetGetTokenByRefrsh(this.LogisticsAuthInfo.AuthInfo);
            // The channel code decides several XML elements in PostData, so the same order can
            // produce different bodies on different channels.
            string reqMsg = this.PostData(data.ChannelCode, data.OrderInfo, data.ConfigInfo);
            // The body is XML, and the header asks for gzip or deflate encoding of the reply.
            var postHead = new RequestHeadData
            {
                ContentType = "text/xml;charset=utf-8; Charset=UTF-8",
                AcceptEncoding = "gzip, deflate"
            };
            // The logged copy of the request goes through MaskAccessToken so the token in the XML
            // body does not reach the log; the response is logged as received.
            string resMsg = HttpUtil.Post(this._companyInfo.Service.SubmitUri, postHead, reqMsg);
            //打印请求日志
            CompanyInfoHelper.LogAsyncObjData(data, MaskAccessToken(reqMsg), resMsg);
            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws an XmlException when the reply is empty or not XML, so such a reply
            // ends the call with an exception rather than a failed result.
            xmlDoc.LoadXml(resMsg);
            var status = CompanyInfoConfig.GetElementInnerText(xmlDoc, "status");
            var barcode = CompanyInfoConfig.GetElementInnerText(xmlDoc, "barcode");
            var error_message = CompanyInfoConfig.GetElementInnerText(xmlDoc, "error_message");
            var wish_standard_tracking_id = CompanyInfoConfig.GetElementInnerText(xmlDoc, "wish_standard_tracking_id");
            // The error text may come under either an underscore or a hyphen tag name. The hyphen
            // form is read only when the underscore form yields nothing.
            if (string.IsNullOrEmpty(error_message))
            {
                error_message = CompanyInfoConfig.GetElementInnerText(xmlDoc, "error-message");
            }
            // Success needs status "0", at least one of barcode or wish_standard_tracking_id, and
            // no error text. For example, status "0" with only a tracking id and no error
            // succeeds, while status "0" with a barcode and an error message falls through to the
            // failure branches below.
            if (status == "0")
            {
                if ((!string.IsNullOrWhiteSpace(barcode) || !string.IsNullOrWhiteSpace(wish_standard_tracking_id)) && string.IsNullOrWhiteSpace(error_message))
                {
                    // This reads the same barcode element as above, so TrackingNo and PrintNo may
                    // be blank when only the tracking id came back. That tracking id becomes
                    // RefreshNo, which RefreshLogisticsNo later sends to the query service.
                    var errTrackingNo = CompanyInfoConfig.GetElementInnerText(xmlDoc, "barcode");
                    return new ResponseSubResult(_companyInfo.Code, data.ChannelCode) { IsSuccess = true, TrackingNo = errTrackingNo, PrintNo = errTrackingNo, RefreshNo = wish_standard_tracking_id, ReferenceNo = wish_standard_tracking_id };
                }
            }
            else if (status == "4000")
            {
                // Status "4000" gets a fixed authorization-failure message, and the carrier's own
                // error text is not passed on.
                return new ResponseSubResult(_companyInfo.Code, data.ChannelCode){ IsSuccess =false,ErrorMessages = "授权异常"};
            }
            if (string.IsNullOrWhiteSpace(error_message))
            {
                // With no error text at all, the whole raw response becomes the message so the
                // caller still sees what came back.
                return new ResponseSubResult(_companyInfo.Code, data.ChannelCode) { IsSuccess = false, ErrorMessages = resMsg };
            }

            // Otherwise status and error text are shown on two lines. For example, status "1001"
            // with a message gives "status：1001", a line break, then "error_message：" followed by
            // that message.
            return new ResponseSubResult(_companyInfo.Code, data.ChannelCode) { IsSuccess = false, ErrorMessages = "status：" + status + "\r\nerror_message：" + error_message };

        }

        private string MaskAccessToken(string message)
        {
            // The token is read from the current AuthInfo, so this must run after the refresh that
            // produced the token used in the request.
            var token = CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, ACCESS_TOKEN_KEY);
            // An empty token is returned early because string.Replace throws on an empty search
            // value.
            if (string.IsNullOrEmpty(message) || string.IsNullOrEmpty(token))
            {
                return message;
            }
            // Both the HTML-encoded and the raw form are replaced, so the token is hidden whether
            // the body carries it escaped or as is.
            return message.Replace(HttpUtility.HtmlEncode(token), "***").Replace(token, "***");
        }

        /// <summary>
        /// 通过refresh----重新透还最新两个token值
        /// </summary>
        /// <param name="configs"></param>
        /// <returns></returns>
        public List<ConfigInfo> GetGetTokenByRefrsh(List<ConfigInfo> configs)
        {
            // The refresh endpoint is called on every use with the stored refresh token, whether
            // or not the current access token is still valid.
            var miravia = new WishMailExtension(this.LogisticsAuthInfo);
            var result = miravia.RefreshToken(CompanyInfoConfig.TryGetValue(configs, REFRESH_TOKEN_KEY));
            // Only status 0 updates anything. Each token entry is updated if present or appended
            // if missing, and the list passed in is changed in place and returned.
            if (result.status == 0)
            {
                var AccessToken = configs.FirstOrDefault(m => m.Identity == ACCESS_TOKEN_KEY);
                if (AccessToken == null)
                {
                    AccessToken = new ConfigInfo
                    {
                        Identity = ACCESS_TOKEN_KEY
                    };
                    configs.Add(AccessToken);
                }

                // The access token entry is overwritten with the new value from the carrier.
                AccessToken.ConfigValue = result.access_token;

                var refreshToken = configs.FirstOrDefault(m => m.Identity == REFRESH_TOKEN_KEY);
                if (refreshToken == null)
                {
                    refreshToken = new ConfigInfo
                    {
                        Identity = REFRESH_TOKEN_KEY
                    };
                    configs.Add(refreshToken);
                }
                // The refresh token is replaced as well, so the next call must use this new value
                // and not the one just spent.
                refreshToken.ConfigValue = result.refresh_token;
                return configs;

            }
            else
            {
                // Any other status becomes a plain Exception carrying GetError's code and text.
                // For example, status 1007 throws with the expired-access-token message.
                throw new Exception(GetError(result.status.ToString()));
            }
        }
        /// <summary>
        /// 提交订单
        /// </summary>
        /// <param name="channelCode"></param>
        /// <param name="order"></param>
        /// <param name="configValues"></param>
        /// <returns></returns>
        private string PostData(string channelCode, OrderInfo order, List<ConfigInfo> configValues)
        {
            // Read once because the flag is used twice: it decides whether pickup_service is sent
            // and it is echoed in the doorpickup element.
            string doorpickups = CompanyInfoConfig.TryGetValue(configValues, "Doorpickups");
            var strData = new StringBuilder();
            strData.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><orders>");
            // Every value goes through HtmlEncode so characters such as & or < cannot break the
            // XML. The bid is ten digits of local month, day, 12-hour-clock hour, minute and
            // second, so 14:05:09 on 3 March gives 0303020509.
            strData.Append("<access_token>" + HttpUtility.HtmlEncode(CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, ACCESS_TOKEN_KEY)) + "</access_token><mark></mark><bid>" + HttpUtility.HtmlEncode(DateTime.Now.ToString("MMddhhmmss")) + "</bid>");
            strData.Append("<order>");
            // Only on channel "36-0" the guid prefers the online order number and falls back to
            // the package number when it is blank. Every other channel always sends the package
            // number.
            if (channelCode== "36-0")
            {
                strData.Append("<guid>" + HttpUtility.HtmlEncode(string.IsNullOrWhiteSpace(order.OnlineOrderNo)? order.PackageNumber: order.OnlineOrderNo) + "</guid>");
            }
            else
            {
                strData.Append("<guid>" + HttpUtility.HtmlEncode(order.PackageNumber) + "</guid>");
            }
            strData.Append("<otype>" + HttpUtility.HtmlEncode(channelCode) + "</otype>");
            // The bag number is sent only on channel "2801-1" and only when the config holds a
            // non-blank value.
            if (!string.IsNullOrWhiteSpace(CompanyInfoConfig.TryGetValue(configValues, "orders_bag_number")) && channelCode == "2801-1")
            {
                strData.Append("<orders_bag_number>" + HttpUtility.HtmlEncode(CompanyInfoConfig.TryGetValue(configValues, "orders_bag_number")) + "</orders_bag_number>");
            }

            //寄件人信息
            AddressInfo sender = order.SenderAddress;
            strData.Append("<from>" + HttpUtility.HtmlEncode(sender.Name) + "</from>");
            strData.Append("<sender_addres>" + HttpUtility.HtmlEncode(sender.StreetAddress) + "</sender_addres>");
            strData.Append("<sender_province>" + HttpUtility.HtmlEncode(sender.Province) + "</sender_province>");
            strData.Append("<sender_city>" + HttpUtility.HtmlEncode(sender.City) + "</sender_city>");
            strData.Append("<sender_district>" + HttpUtility.HtmlEncode(sender.County) + "</sender_district>");
            strData.Append("<sender_phone>" + HttpUtility.HtmlEncode(sender.Phone) + "</sender_phone>");
            strData.Append("<sender_zipcode>" + HttpUtility.HtmlEncode(sender.PostCode) + "</sender_zipcode>");
            //取件人信息
            AddressInfo pickUp = order.PickupAddress;
            // Pickup contact block. The same pickup address also fills the receive_* elements
            // further down.
            strData.Append("<pickup_from_local>" + HttpUtility.HtmlEncode(pickUp.Name) + "</pickup_from_local>");
            strData.Append("<pickup_addres_local>" + HttpUtility.HtmlEncode(pickUp.StreetAddress) + "</pickup_addres_local>");
            strData.Append("<pickup_province_local>" + HttpUtility.HtmlEncode(pickUp.Province) + "</pickup_province_local>");
            strData.Append("<pickup_city_local>" + HttpUtility.HtmlEncode(pickUp.City) + "</pickup_city_local>");
            strData.Append("<pickup_district_local>" + HttpUtility.HtmlEncode(pickUp.County) + "</pickup_district_local>");
            strData.Append("<pickup_phone>" + HttpUtility.HtmlEncode(pickUp.Phone) + "</pickup_phone>");
            strData.Append("<pickup_zip_code>" + HttpUtility.HtmlEncode(pickUp.PostCode) + "</pickup_zip_code>");
            //退件人信息
            AddressInfo returnAddress = order.ReturnAddress;
            // Return-address block, with the same seven fields in the same order as the sender and
            // pickup blocks.
            strData.Append("<return_name_local>" + HttpUtility.HtmlEncode(returnAddress.Name) + "</return_name_local>");
            strData.Append("<return_address_local>" + HttpUtility.HtmlEncode(returnAddress.StreetAddress) + "</return_address_local>");
            strData.Append("<return_province_local>" + HttpUtility.HtmlEncode(returnAddress.Province) + "</return_province_local>");
            strData.Append("<return_city_local>" + HttpUtility.HtmlEncode(returnAddress.City) + "</return_city_local>");
            strData.Append("<return_district_local>" + HttpUtility.HtmlEncode(returnAddress.County) + "</return_district_local>");
            strData.Append("<return_phone>" + HttpUtility.HtmlEncode(returnAddress.Phone) + "</return_phone>");
            strData.Append("<return_zipcode>" + HttpUtility.HtmlEncode(returnAddress.PostCode) + "</return_zipcode>");

            // The local-language recipient fields are always sent empty; only the plain fields
            // carry order data.
            strData.Append("<to>" + HttpUtility.HtmlEncode(order.Contact) + "</to>"); //收件人
            strData.Append("<to_local></to_local>"); //收件人-当地语言
            strData.Append("<recipient_addres>" + HttpUtility.HtmlEncode(order.Address) + "</recipient_addres>"); //	收件人地址
            strData.Append("<recipient_addres_local></recipient_addres_local>"); //	收件人地址--当地语言
            // Both the English country name and the country code are sent, because different
            // channels expect one or the other.
            strData.Append("<recipient_country>" + HttpUtility.HtmlEncode(order.CountryEn) + "</recipient_country>"); //		收件人国家（固定英文,D下单渠道需要填写的key,OD为recipient_country_short）必填
            strData.Append("<recipient_country_short>" + HttpUtility.HtmlEncode(order.CountryCode) + "</recipient_country_short>"); //		收件人国家首字母简写（固定）（D下单渠道需要填写的key,OD为recipient_country）必填
            strData.Append("<recipient_country_local></recipient_country_local>"); //		收件人国家（当地语言）
            strData.Append("<recipient_province>" + HttpUtility.HtmlEncode(order.Province) + "</recipient_province>"); //			收件人省份（当地国语言）必填
            strData.Append("<recipient_province_local></recipient_province_local>"); //			收件人省份（当地语言）
            strData.Append("<recipient_city>" + HttpUtility.HtmlEncode(order.City) + "</recipient_city>"); //			收件人城市（当地国语言）必填
            strData.Append("<recipient_city_local></recipient_city_local>"); //			收件人城市（当地国语言）
            strData.Append("<recipient_postcode>" + HttpUtility.HtmlEncode(order.PostCode) + "</recipient_postcode>"); //			收件人邮编
            strData.Append("<recipient_phone>" + HttpUtility.HtmlEncode(order.Phone) + "</recipient_phone>"); //		收件人电话


            // Names from all order lines are joined with single spaces, so lines named "Cup" and
            // "Lid" give "Cup Lid". A null name adds an empty piece.
            string storeCodesEn = string.Join(" ", order.OrderDetails.Select(m => m.TradeNameEn));
            string storeCodesCn = string.Join(" ", order.OrderDetails.Select(m => m.TradeNameCn));
            strData.Append("<content>" + HttpUtility.HtmlEncode(storeCodesEn) + "</content>"); //	商品名英文	必填
            // pickup_service is added only when door pickup is "1" and a PickupService value is
            // configured.
            if (doorpickups == "1")
            {
                var PickupServiceModal = CompanyInfoConfig.TryGetValue(configValues, "PickupService");
                if (!string.IsNullOrWhiteSpace(PickupServiceModal))
                {
                    strData.Append("<pickup_service>" + HttpUtility.HtmlEncode(PickupServiceModal) + "</pickup_service>");
                }
            }
            strData.Append("<content_chinese>" + HttpUtility.HtmlEncode(storeCodesCn) + "</content_chinese>"); //	商品名中文	非必填
            // The item type is always 5, described in the tag's comment as "other".
            strData.Append("<type_no>" + HttpUtility.HtmlEncode("5") + "</type_no>"); //	物品类型  5其他必填
            // The total declared weight is divided by 1000 for this kilogram field; how many
            // decimals appear depends on the property's numeric type.
            strData.Append("<weight>" + HttpUtility.HtmlEncode((order.TotalDeclareWeight / 1000).ToString()) + "</weight>"); //	商品重量 (kg)	必填
            strData.Append("<num>" + HttpUtility.HtmlEncode(order.TotalQuantity) + "</num>"); //	数量	必填
            // The unit price is the declared total divided by the total quantity, so 30 over 3
            // items gives 10.
            strData.Append("<single_price>" + HttpUtility.HtmlEncode((order.TotalDeclarePrice / order.TotalQuantity).ToString()) + "</single_price>"); //	单价	必填
            strData.Append("<from_country>" + HttpUtility.HtmlEncode("CHINA") + "</from_country>");
            strData.Append("<user_desc>" + HttpUtility.HtmlEncode(order.OrderRemark) + "</user_desc>");
            // The Swedish case applies only to channels "0", "1" and "11-1" and sends the online
            // order number as is. "36-0" uses the same fallback as guid, and any other case sends
            // the package number.
            if ((channelCode == "0" || channelCode == "1" || channelCode == "11-1") && order.CountryCode == "SE")
            {
                strData.Append("<trande_no>" + HttpUtility.HtmlEncode(order.OnlineOrderNo) + "</trande_no>"); //	交易号	必填
            }
            else if (channelCode == "36-0")
            {
                strData.Append("<trande_no>" + HttpUtility.HtmlEncode(string.IsNullOrWhiteSpace( order.OnlineOrderNo)?order.PackageNumber: order.OnlineOrderNo) + "</trande_no>"); //	交易号	必填
            }
            else
            {
                strData.Append("<trande_no>" + HttpUtility.HtmlEncode(order.PackageNumber) + "</trande_no>"); //	交易号	必填
            }
            // The trade amount is the declared total, not unit price times quantity re-derived.
            strData.Append("<trade_amount>" + HttpUtility.HtmlEncode(order.TotalDeclarePrice.ToString()) + "</trade_amount>"); //	交易金额	必填
            // The receive_* elements repeat the pickup address, so the carrier gets the collection
            // point under both element sets.
            AddressInfo address = order.PickupAddress;
            strData.Append("<receive_from>" + HttpUtility.HtmlEncode(address.Name) + "</receive_from>");//	揽件人姓名 必填
            strData.Append("<receive_province>" + HttpUtility.HtmlEncode(address.Province) + "</receive_province>");//	揽件地址省  必填
            strData.Append("<receive_city>" + HttpUtility.HtmlEncode(address.City) + "</receive_city>");//	揽件地址市  必填
            strData.Append("<receive_addres>" + HttpUtility.HtmlEncode(address.StreetAddress) + "</receive_addres>");//  揽件地址 必填
            strData.Append("<receive_phone>" + HttpUtility.HtmlEncode(address.Phone) + "</receive_phone>");//   揽件人手机 必填
            // The warehouse code is sent only on channels "0" and "1", read from the warehouseCode
            // config entry.
            if (channelCode == "0" || channelCode == "1")//上海和深圳必填
            {
                strData.Append("<warehouse_code>" + HttpUtility.HtmlEncode(CompanyInfoConfig.TryGetValue(configValues, "warehouseCode")) + "</warehouse_code>");
            }
            // The door-pickup config value is echoed as is, including when it is something other
            // than "0" or "1".
            strData.Append("<doorpickup>" + HttpUtility.HtmlEncode(doorpickups) + "</doorpickup>");//   是否需要上门取件 0 否 1 是 注：2801-1 渠道必填
            // Length bounds and the battery flag are fixed for every order and do not depend on
            // order data.
            strData.Append("<min_length>1</min_length>");//   物品最小长度， 单位：厘米
            strData.Append("<max_length>500</max_length>");//   物品最大长度，单位：厘米
            strData.Append("<has_battery>0</has_battery>");//   邮件是否包含电池： 0 不包含  1 包含
            // The URL is a fixed product-page prefix plus the first non-blank ProductId among the
            // order lines. If no line has one, only the prefix is sent, because appending null
            // adds nothing.
            string productUrl = "https://www.wish.com/c/" + order.OrderDetails.Where(p => !string.IsNullOrWhiteSpace(p.ProductId)).FirstOrDefault()?.ProductId;
            strData.Append("<product_url>" + HttpUtility.HtmlEncode(productUrl) + "</product_url>");//   产品url，包含产品的最小url必须能唯一识别产品,详见*注释
            // Closes the single order and the batch; each request carries exactly one order.
            strData.Append("</order></orders>");
            return strData.ToString();
        }
        /// <summary>
        /// 打印单据
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // Both checks run before the token refresh, so bad input never uses up a refresh
            // token.
            if (requestPrintData == null)
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_PrintData_NULL", "请求数据不能为空!");
            }
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_PrintNo_Null", "打印单号不能为空!");
            }
            // PrintType is taken from the first config entry with that identity. If there is none
            // it stays empty, and the int.Parse below throws, so a numeric PrintType is required.
            var printType = string.Empty;
            if (requestPrintData?.ConfigInfos != null)
            {
                foreach (var configValue in requestPrintData.ConfigInfos)
                {
                    if (configValue.Identity == "PrintType")
                    {
                        printType = configValue.ConfigValue.ToString();
                        break;
                    }
                }
            }
            // The refresh comes before the access token is read for GenerateLabel, so the label
            // call uses the newly issued token.
            this.LogisticsAuthInfo.AuthInfo = GetGetTokenByRefrsh(this.LogisticsAuthInfo.AuthInfo);
            var miravia = new WishMailExtension(this.LogisticsAuthInfo);
            // Only the first print-data entry's numbers are sent; any further entries in
            // PrintDatas are not used here.
            var result = miravia.GenerateLabel(CompanyInfoConfig.TryGetValue(this.LogisticsAuthInfo.AuthInfo, ACCESS_TOKEN_KEY), 1, int.Parse(printType), requestPrintData.PrintDatas[0].PrintNos);
            // The request side is logged as an empty string, so no token reaches the log from this
            // path.
            CompanyInfoHelper.LogAsyncObjData(requestPrintData, string.Empty, result.ResponseBody);
            if (result.status == 0)
            {
                // On status 0 the result carries the PDF address from the carrier, not the PDF
                // content.
                return new ResponsePrintResult() { IsSuccess = true, Url = result.PDF_URL };
            }
            else
            {

                // Failure text is the numeric status and the carrier's message on two lines.
                return new ResponsePrintResult() { IsSuccess = false, ErrorMessages = "status:" + result.status + "\r\n" + result.error_message };
            }

        }

        /// <summary>
        /// 获取错误提示信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetError(string code)
        {
            // Maps a token-call status to "错误代码：<code>,错误信息：<text>". For example, "1007" gives the
            // access-token-expired text, and an unlisted code such as "5" gets the unknown-error
            // text.
            string err = string.Empty;
            switch (code)
            {
                case "1001":
                    err = "缺少参数";
                    break;
                case "1007":
                    err = "访问令牌过期";
                    break;
                case "1008":
                    err = "访问令牌吊销";
                    break;
                case "1009":
                    err = "授权码已过期";
                    break;
                case "1010":
                    err = "访问令牌兑换";
                    break;
                case "4000":
                    err = "越权存取";
                    break;
                // "9000" and any unlisted code share the same unknown-error text.
                case "9000":
                    err = "未知错误";
                    break;
                default:
                    err = "未知错误";
                    break;
            }
            return string.Format("错误代码：{0},错误信息：{1}", code, err);
        }

        /// <summary>
        /// Exchanges the authorization code held in AuthInfo for a token pair and returns it as two
        /// config entries. It does not write them into AuthInfo, so the caller must store them for
        /// the other operations to refresh from.
        /// </summary>
        public override IResponseAuthResult Auth()
        {
            // An empty AuthInfo list is rejected before any network call, with a message asking
            // the user to fill in the account and authorize again.
            if (LogisticsAuthInfo == null || this.LogisticsAuthInfo.AuthInfo.Any() == false)
            {
                throw new RequestParamException("AuthData_NULL", "授权账号不能为空,请填写授权账号重新授权!");
            }
            // The authorization code is expected under the config identity "Code".
            var account = CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "Code");
            var miravia = new WishMailExtension(this.LogisticsAuthInfo);
            var result = miravia.AccessToken(account);
            // Status 0 returns the tokens under the same identities the refresh step reads.
            if (result.status == 0)
            {
                return new ResponseAuthResult()
                {
                    IsSuccess = true,
                    ResultData = new List<ConfigInfo>
                    {
                        new ConfigInfo
                        {
                            Identity = ACCESS_TOKEN_KEY,
                            ConfigValue = result.access_token
                        },
                        new ConfigInfo
                        {
                              Identity = REFRESH_TOKEN_KEY,
                            ConfigValue = result.refresh_token
                        }
                    }
                };

            }
            else
            {
                // Any other status throws with GetError's text, the same as a failed refresh.
                throw new Exception(GetError(result.status.ToString()));
            }
        }
        /// <summary>
        /// The public entry always rotates tokens first; the private overload lets a caller skip
        /// that step.
        /// </summary>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            return RefreshLogisticsNo(requestRefreshData, true);
        }
        /// <summary>
        /// The lookup is keyed by RefreshNo, which GetSubmit filled with wish_standard_tracking_id.
        /// </summary>
        private IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData, bool isRefreshAuth)
        {
            if (requestRefreshData == null)
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_SubData_NULL", "请求数据不能为空!");
            }
            if (string.IsNullOrWhiteSpace(requestRefreshData.RefreshNo))
            {
                throw new RequestParamException("Garnevex.Logistics.Sdk_RefreshNo_NULL", "刷新单号不能为空!");
            }
            // When isRefreshAuth is false, the access token already in AuthInfo is used as is.
            if (isRefreshAuth == true)
            {
                this.LogisticsAuthInfo.AuthInfo = GetGetTokenByRefrsh(this.LogisticsAuthInfo.AuthInfo);
            }
            // JSON body with the HTML-encoded token and a one-element orders array, so exactly one
            // order is looked up per call.
            var reqMsg = JsonConvert.SerializeObject(new { access_token = HttpUtility.HtmlEncode(CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, ACCESS_TOKEN_KEY)), orders = new ArrayList { requestRefreshData.RefreshNo } });
            var postHead = new RequestHeadData
            {
                ContentType = "application/json",
            };
            // Uses the base class's CompanyInfo query address. The logged request goes through
            // MaskAccessToken.
            var resMsg = HttpUtil.Post(CompanyInfo.Service.QueryUri, postHead, reqMsg);
            //打印请求日志
            CompanyInfoHelper.LogAsyncObjData(requestRefreshData, MaskAccessToken(reqMsg), resMsg);
            // An empty reply, or any code other than "0", falls through to the unsuccessful result
            // at the end.
            if (string.IsNullOrWhiteSpace(resMsg) == false)
            {
                var json = JObject.Parse(resMsg);
                if (json.Value<string>("code") == "0")
                {
                    // Only the first returned order is read, matching the single order sent. An
                    // empty orders array would fail on this index.
                    var orders = json.Value<JArray>("orders");
                    var wish_standard_tracking_id = orders[0].Value<string>("wish_standard_tracking_id");
                    var state_code = orders[0].Value<string>("state_code");
                    var logistics_order_code = orders[0].Value<string>("logistics_order_code");
                    var state_name = orders[0].Value<string>("state_name");
                    // A blank logistics order code means the carrier has not yet assigned a
                    // number. The exception tells the user which channels support lookup and that
                    // the order must reach Accepted first.
                    if (string.IsNullOrWhiteSpace(logistics_order_code))
                    {
                        throw new Exception("(仅支持Wish邮-WiseExpress/Wish邮-JCEX 渠道订单获取物流信息)当前订单状态为:"+ state_code + "-"+ state_name + " 请当该订单在货代系统订单状态变更为Accepted 则有单号");
                    }
                        
                    // The carrier's logistics order code becomes the tracking and print number,
                    // while the Wish tracking id is kept as the refresh and reference number for
                    // later lookups.
                    return new ResponseRefreshResult(requestRefreshData.CompanyCode, requestRefreshData.ChannelCode) { IsSuccess = true, TrackingNo = logistics_order_code, PrintNo = logistics_order_code, RefreshNo = wish_standard_tracking_id, ReferenceNo = wish_standard_tracking_id };

                }
            }
            
            // The failed result carries no message, so callers get only IsSuccess false.
            return new ResponseRefreshResult(requestRefreshData.CompanyCode, requestRefreshData.ChannelCode) { IsSuccess = false };
        }
        /// <summary>
        /// 获取渠道列表
        /// </summary>
        /// <returns></returns>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            // Tokens are rotated before the access token is put into the request body.
            this.LogisticsAuthInfo.AuthInfo = GetGetTokenByRefrsh(this.LogisticsAuthInfo.AuthInfo);
            var channelList = new List<JsonChannel>();
            // An empty otype array with useWarehouseCode true; unlike the other requests, the
            // token here is not HTML-encoded.
            var data = JsonConvert.SerializeObject(new { access_token = CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, ACCESS_TOKEN_KEY), otype = new string[] { }, useWarehouseCode = true });
            var heads = new RequestHeadData
            {
                ContentType = "application/x-www-form-urlencoded; charset=UTF-8",
            };
            // This call goes through RequestLogisticsInfo.HttpWebClient, and the returned bytes
            // are decoded as UTF-8 before parsing.
            var query = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(CompanyInfo.Service.QueryChannelUri, heads, data));
            var json = JObject.Parse(query);
            // Only a message of exactly "Success" yields channels; anything else returns an empty
            // list without an error.
            if (json["message"].Value<string>() == "Success")
            {
                var channelItems = json["channels"].Value<JArray>();
                foreach (var item in channelItems)
                {
                    var channelJson = JObject.Parse(item.ToString());
                    var otype = channelJson["otype"].Value<string>();
                    var channel_name = channelJson["channel_name"].Value<string>();
                    // otype "0" and "1" get fixed names in place of the carrier's own
                    // channel_name; every other channel keeps the name it came with.
                    if (otype == "0")
                    {
                        channel_name = "Wish邮-中邮小包平邮";
                    }
                    else if (otype == "1")
                    {
                        channel_name = "Wish邮-中邮小包挂号";
                    }
                    var model = new JsonChannel
                    {
                        Code = otype,
                        Title = channel_name,
                    };
                    channelList.Add(model);
                }
            }

            // Channels come back in the carrier's order, with otype as Code.
            return channelList;
        }
        /// <summary>
        /// Turns a numeric warehouse code held as a string into its Chinese warehouse name.
        /// </summary>
        private static string Get(string val)
        {
            // Convert.ToInt32 throws on non-numeric text. A null input converts to 0, which
            // matches no case and falls to the default.
            switch (Convert.ToInt32(val))
            {
                case 24:
                    return "泉州仓";
                case 25:
                    return "佛山仓";
                case 26:
                    return "漳浦仓";
                case 20:
                    return "长沙仓";
                case 21:
                    return "郑州仓";
                case 22:
                    return "成都仓";
                case 23:
                    return "许昌仓";
                case 29:
                    return "无锡仓";
                case 4:
                    return "义乌仓";
                case 8:
                    return "青岛仓";
                case 119:
                    return "长春仓";
                case 120:
                    return "镇海仓";
                case 121:
                    return "镇江仓";
                case 122:
                    return "周口仓";
                case 123:
                    return "珠海仓";
                case 124:
                    return "株洲仓";
                case 118:
                    return "漳州仓";
                case 59:
                    return "惠州仓";
                case 58:
                    return "淮安仓";
                case 55:
                    return "侯马仓";
                case 54:
                    return "衡阳仓";
                case 57:
                    return "湖州仓";
                case 56:
                    return "葫芦岛仓";
                case 51:
                    return "赣州仓";
                case 50:
                    return "东阳仓";
                case 53:
                    return "衡水仓";
                case 52:
                    return "贵阳仓";
                case 115:
                    return "宜兴仓";
                case 114:
                    return "宜春仓";
                case 88:
                    return "商丘仓";
                case 89:
                    return "上饶仓";
                case 111:
                    return "烟台仓";
                case 110:
                    return "徐州仓";
                case 113:
                    return "扬州仓";
                case 112:
                    return "盐城仓件";
                case 82:
                    return "萍乡仓";
                case 83:
                    return "莆田仓";
                case 80:
                    return "宁德仓";
                case 81:
                    return "平顶山仓";
                case 86:
                    return "三明仓";
                case 87:
                    return "汕头仓";
                case 84:
                    return "浦江仓";
                case 85:
                    return "衢州仓";
                case 3:
                    return "深圳仓";
                case 7:
                    return "福州仓";
                case 108:
                    return "邢台仓";
                case 109:
                    return "宿迁仓";
                case 102:
                    return "西双版纳仓";
                case 103:
                    return "咸宁仓";
                case 100:
                    return "梧州仓";
                case 101:
                    return "西安仓";
                case 106:
                    return "新余仓";
                case 107:
                    return "信阳仓";
                case 104:
                    return "襄阳仓";
                case 105:
                    return "新乡仓";
                case 39:
                    return "安阳仓";
                case 38:
                    return "中山仓";
                case 33:
                    return "南昌仓";
                case 32:
                    return "荆州仓";
                case 31:
                    return "中邮石";
                case 30:
                    return "南阳仓";
                case 37:
                    return "南通仓";
                case 36:
                    return "宜昌仓";
                case 35:
                    return "济南仓";
                case 34:
                    return "大连仓";
                case 60:
                    return "嘉兴仓";
                case 61:
                    return "江门仓";
                case 62:
                    return "江阴仓";
                case 63:
                    return "焦作仓";
                case 64:
                    return "晋江仓";
                case 65:
                    return "景德镇仓";
                case 66:
                    return "开封仓";
                case 67:
                    return "昆明仓";
                case 68:
                    return "昆山仓";
                case 69:
                    return "丽水仓";
                case 2:
                    return "广州仓";
                case 6:
                    return "南京仓";
                case 99:
                    return "苏州仓";
                case 98:
                    return "芜湖仓";
                case 91:
                    return "绍兴仓";
                case 90:
                    return "邵东仓";
                case 93:
                    return "石狮仓";
                case 92:
                    return "沈阳仓";
                case 95:
                    return "泰州仓";
                case 94:
                    return "台州仓";
                case 97:
                    return "潍坊仓";
                case 96:
                    return "威海仓";
                case 11:
                    return "杭州仓";
                case 10:
                    return "东莞仓";
                case 13:
                    return "宁波仓";
                case 12:
                    return "金华仓";
                case 15:
                    return "厦门仓";
                case 14:
                    return "温州仓";
                case 17:
                    return "天津仓";
                case 16:
                    return "重庆仓";
                case 19:
                    return "合肥仓";
                case 18:
                    return "苏州仓";
                case 117:
                    return "岳阳仓";
                case 116:
                    return "余姚仓";
                case 48:
                    return "滁州仓";
                case 49:
                    return "慈溪仓";
                case 46:
                    return "郴州仓";
                case 47:
                    return "池州仓";
                case 44:
                    return "常熟仓";
                case 45:
                    return "常州仓";
                case 42:
                    return "沧州仓";
                case 43:
                    return "常德仓";
                case 40:
                    return "蚌埠仓";
                case 41:
                    return "保定仓";
                case 1:
                    return "上海仓";
                case 5:
                    return "北京仓";
                case 9:
                    return "武汉仓";
                case 77:
                    return "南充仓";
                case 76:
                    return "绵阳仓";
                case 75:
                    return "漯河仓";
                case 74:
                    return "洛阳仓";
                case 73:
                    return "龙岩仓";
                case 72:
                    return "六安仓";
                case 71:
                    return "临沂仓";
                case 70:
                    return "连云港仓";
                case 79:
                    return "南平仓";
                case 78:
                    return "南宁仓";
                // Any code not listed gives an empty string rather than an error.
                default:
                    return string.Empty;
            }
        }

    }
}
