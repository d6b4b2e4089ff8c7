/*
 * Connects the SDK's generic order, label and channel requests to one carrier's parcel web
 * service. Submitting first registers the parcel built from the order, then forecasts it by the
 * customer package number, and returns the tracking number from the forecast. Printing makes no
 * service call; it formats a label URL from stored settings. Channel listing maps the service's
 * ship types to channel entries. Each service call reads the customer id and password from the
 * auth data kept at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Logistics.Etg56;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Etg56
{
    /// <summary>
    /// Provider for one carrier. The constructor resolves the company info once, and the submit and
    /// print results are stamped with its Code.
    /// </summary>
    internal class Etg56 : LogisticsProviderBase
    {
        /// <summary>
        /// Credential source for every call. Its AuthInfo is read by the keys CustomerId and
        /// Password each time, not cached.
        /// </summary>
        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }
        /// <summary>
        /// Looked up from the auth data's LogisticsCompany at construction, so every result reports
        /// the same company code.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        public Etg56(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 物流提交
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // Filled in only on full success. Every failure path builds a fresh result instead.
            IResponseSubResult response = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);

            Etg56Helper.parcel info = new Etg56Helper.parcel();
            info.actualWeight = 0.0;//订单实际重量
            info.apTdate = DateTime.Now;//订单时间
            info.apmethod = requestSubLogisticsData.ChannelCode;//运输方式
            info.apname = requestSubLogisticsData.OrderInfo.Contact;//联系人
            info.apaddress = requestSubLogisticsData.OrderInfo.Address1;//详细地址
            info.apdestination = requestSubLogisticsData.OrderInfo.CountryCode;//目的地
            // The tracking number is left empty because the service assigns it; it comes back from
            // the forecast call below.
            info.aptrackingNumber = null;//快递单号
            info.apnote = requestSubLogisticsData.OrderInfo.OrderRemark;//备注说明
            info.apTel = requestSubLogisticsData.OrderInfo.Tel;//固定电话
            info.apTel2 = requestSubLogisticsData.OrderInfo.Phone;//移动电话
            info.zipCode = requestSubLogisticsData.OrderInfo.PostCode;//邮编
            // PackageNumber is sent as the customer reference. The forecast call below looks the
            // parcel up by this same value, so the two must match.
            info.refNo = requestSubLogisticsData.OrderInfo.PackageNumber;// //客户订单号
            info.apdescription = requestSubLogisticsData.OrderInfo.CountryCode;//目的国家
            info.city = requestSubLogisticsData.OrderInfo.City; // 城市
            info.province = requestSubLogisticsData.OrderInfo.Province;//省州
            info.address2 = requestSubLogisticsData.OrderInfo.Address2;// 地址二
            info.ebayID = requestSubLogisticsData.OrderInfo.ShopIdentity;// 买家ID
            info.taxNumber = requestSubLogisticsData.OrderInfo.TaxId;// 税号
            info.vatNumber = requestSubLogisticsData.OrderInfo.IossNumber;// IOSS

            // One list per field, all filled in the same loop. After joining, the n-th ';' segment
            // of every summary string describes the same order line.
            var sku = new List<string>();
            var apItemTitle = new List<string>();
            var apquantitys = new List<string>();
            var weights = new List<string>();
            var values = new List<string>();
            var pName = new List<string>();
            var skus = new List<string>();
            var imageUrl = new List<string>();
            var hsCodes = new List<string>();
            foreach (var item in requestSubLogisticsData.OrderInfo.OrderDetails)
            {
                // Each entry combines SKU, English name and quantity, for example SKU A1 named Pen
                // with quantity 2 gives "A1(Pen)*2".
                sku.Add(item.SkuCode + "(" + item.TradeNameEn + ")*" + item.Quantity);
                apItemTitle.Add(item.TradeNameCn);
                apquantitys.Add(item.Quantity.ToString());
                // Declared weight is divided by 1000 and printed with at most three decimals, so a
                // fractional value of 1250 becomes "1.25".
                weights.Add((item.DeclareWeight / 1000).ToString("0.###"));
                values.Add((item.DeclareValue).ToString("0.##"));
                pName.Add(item.TradeNameEn);
                skus.Add(item.SkuCode);
                imageUrl.Add(item.ImageUrl);
                hsCodes.Add(item.HsCode);
            }

            info.apItemTitle = string.Join(";", sku.ToArray());//报关品名个数
            info.apdescriptions = string.Join(";", apItemTitle.ToArray());//中文名称汇总
            info.apquantitys = string.Join(";", apquantitys.ToArray());//数量汇总
            info.apweights = string.Join(";", weights.ToArray());//重量汇总
            info.apvalues = string.Join(";", values.ToArray());//申报价值汇总        
            info.customsArticleNames = string.Join(";", pName.ToArray());//英文名称汇总
            info.sku = string.Join(";", skus.ToArray());// SKU编码汇总
            info.imageUrl = string.Join(";", imageUrl.ToArray()); //图片URL汇总
            info.hsCodes = string.Join(";", hsCodes);// 海关编码汇总            
            info.actualWeight = 0.0;//订单实际重量
            // The order-level quantity is always sent as 1, independent of the per-line quantities
            // joined above.
            info.apquantity = 1;//订单总数量

            Etg56Helper.ParcelOprWebServiceClient client = Etg56Helper.Create();
            Etg56Helper.returnObject[] returnObject = client.addParcelService(
              CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CustomerId"),
               CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "Password"),
               new Etg56Helper.parcel[] { info });
            // Logging happens before any check of the reply, so null or failed replies are
            // recorded too.
            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, info, returnObject);
            // An empty or null reply yields a generic retry message rather than an exception.
            if (returnObject == null || returnObject.Length == 0)
            {

                var returnResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                returnResult.ErrorMessages = "请求异常,请重试或联系货代!";
                returnResult.IsSuccess = false;
                return returnResult;
            }
            // Only one parcel was sent, so only the first reply element is examined.
            if (returnObject[0].success == true)//成功
            {
                // Second step: the parcel just added is forecast by its reference number, and only
                // this reply carries the tracking number.
                Etg56Helper.returnObject[] ForecastReturnObject = client.forecastByRefNoService(
                CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CustomerId"), CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "Password"),
                new string[] { requestSubLogisticsData.OrderInfo.PackageNumber });
                if (ForecastReturnObject == null || ForecastReturnObject.Length == 0)
                {
                    var forecastResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                    forecastResult.ErrorMessages = "请求异常,请重试或联系货代!";
                    forecastResult.IsSuccess = false;
                    return forecastResult;
                }
                if (ForecastReturnObject[0].success == true)
                {
                    // The tracking number goes into TrackingNo and the returned reference into
                    // PrintNo. Print later reads PrintNo back as the reference in the label URL.
                    var tagetNo = ForecastReturnObject[0].trackingNo;//跟踪号
                    var refNo = ForecastReturnObject[0].refNo;//用户订单号
                    response.TrackingNo = tagetNo;
                    response.PrintNo = refNo;
                    response.IsSuccess = true;
                    return response;
                }
                else
                {
                    var returnResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                    // The message joins the text that GetErrorMsg gives for the error code with
                    // the service's own message, separated by ':'.
                    returnResult.ErrorMessages = Etg56Helper.GetErrorMsg(ForecastReturnObject[0].errorCode) + ":" + ForecastReturnObject[0].errorMsg;
                    returnResult.IsSuccess = false;
                    return returnResult;
                }
            }
            else
            {
                //提交错误
                var returnResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                // The add step failed, so the forecast is never attempted. The error text is built
                // the same way as for a forecast failure.
                returnResult.ErrorMessages = Etg56Helper.GetErrorMsg(returnObject[0].errorCode) + ":" + returnObject[0].errorMsg;
                returnResult.IsSuccess = false;
                return returnResult;
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            IResponsePrintResult response = new ResponsePrintResult();
            // Placeholders are positional and not in argument order in the string. {4} takes
            // CententType, {5} PrintCargo, {6} CankaohaoInfo and {7} nlreturn, so reordering the
            // arguments below changes which setting lands in which parameter.
            string returnUrlFormat = "http://sys.etg56.com/apiLabelPrint/freemarkerPrint?&apUserId={0}&apRefNo={1}&abOrder=&abOrderType=&abColset={2}&printNumber=6&sellerID=1&pageType={3}&buyerID=0&printPosition=0&consignor=1&prTime=0&itemTitle={4}&bglabel=1&mergePrint=1&refNo={6}&sysAccount=1&barcodePrint=0&printType=pdf&fontSize=8&peihuo={5}&nlreturn={7}";

            string url = string.Format(returnUrlFormat
                , CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CustomerId")
                , requestPrintData.PrintDatas?.FirstOrDefault()?.PrintNos?.FirstOrDefault() ?? ""
                , CompanyInfoConfig.GetConfig(requestPrintData, "Manifest", "N")//清单
                , CompanyInfoConfig.GetConfig(requestPrintData, "PrintPaperType", "Label_100_100")//打印纸张类型
                , CompanyInfoConfig.GetConfig(requestPrintData, "CententType", "0")//打印报关品名数量
                , CompanyInfoConfig.GetConfig(requestPrintData, "PrintCargo", "0")//打印产品数量
                , CompanyInfoConfig.GetConfig(requestPrintData, "CankaohaoInfo", "0")//打印参考号
                , CompanyInfoConfig.GetConfig(requestPrintData, "nlreturn", "0")//返回参考号
                );

            // Success is reported without contacting the service, so a wrong reference only shows
            // up when the URL is opened.
            response.IsSuccess = true;
            response.Url = url;

            CompanyInfoHelper.LogAsyncObjData(requestPrintData, "", response);
            return response;
        }

        /// <summary>
        /// 获取渠道
        /// </summary>
        /// <returns></returns>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            List<JsonChannel> logisticsChannel = new List<JsonChannel>();

            Etg56Helper.ParcelOprWebServiceClient client = Etg56Helper.Create();
            // Ship types are fetched live with the stored credentials on every call.
            Etg56Helper.shipType[] shipTypes = client.queryShipType(
                CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CustomerId"), CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "Password"));
            foreach (var shipType in shipTypes)
            {
                // Each ship type maps directly: shipCode becomes the channel code, which SubMit
                // later sends as the transport method, and shipName becomes the title.
                logisticsChannel.Add(new JsonChannel
                {
                    Code = shipType.shipCode,
                    Title = shipType.shipName
                });
            }
            return logisticsChannel;
        }


    }
}
