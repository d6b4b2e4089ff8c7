/*
 * Connects the SDK's generic logistics requests to a carrier service reached through the client
 * that BdtHelper.Create returns. Submitting flattens one order into a single parcel record and
 * posts it. When the post succeeds, it makes a second call by the order's package number to fetch
 * the tracking number. Label printing builds a URL from the stored customer id and print options
 * and makes no service call. Channel listing asks the service for its ship types. Every service
 * call passes the same CustomerId and Password entries from the auth info kept by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;


namespace Garnevex.Logistics.Sdk.Logistics.Bdt
{

    class Bdt : LogisticsProviderBase 
    {
        #region 属性

        /// <summary>
        /// Looked up once in the constructor; its Code is stamped on every result that SubMit
        /// builds.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        /// <summary>
        /// Holds the credentials dictionary that every later method reads CustomerId and Password
        /// from.
        /// </summary>
        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }
        #endregion

        #region 构造函数
        public Bdt(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            // Resolves company details from the auth info's LogisticsCompany, so an instance is
            // tied to one carrier entry for its whole life.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        #endregion

        #region 方法

        /// <summary>
        /// Builds the parcel, adds it, then looks up the tracking number by reference. It returns a
        /// failed result with a message when either call reports failure.
        /// </summary>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            IResponseSubResult responseSubResult =
               new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);


            BdtHelper.parcel parcelcs = new BdtHelper.parcel();


            parcelcs.actualWeight = 0;
            // Uses local machine time as the parcel's submission date.
            parcelcs.apTdate = DateTime.Now;
            parcelcs.apmethod = requestSubLogisticsData.ChannelCode;//物流渠道
            parcelcs.apname = requestSubLogisticsData.OrderInfo.Contact;
            parcelcs.apaddress = requestSubLogisticsData.OrderInfo.Address1;
            parcelcs.apdestination = requestSubLogisticsData.OrderInfo.CountryCode;//国家简码
            parcelcs.aptrackingNumber = null;//走集运跟踪号传空.如果操作，属于商家操作，请自行调接口获取
            parcelcs.apnote = requestSubLogisticsData.OrderInfo.OrderRemark;
            parcelcs.apTel = requestSubLogisticsData.OrderInfo.Tel;
            parcelcs.apTel2 = requestSubLogisticsData.OrderInfo.Phone;
            parcelcs.zipCode = requestSubLogisticsData.OrderInfo.PostCode;
            parcelcs.taxNumber = requestSubLogisticsData.OrderInfo.TaxId;
            // The package number sent as refNo is the same key passed to forecastByRefNoService
            // below, so the two must match for the lookup to find this parcel.
            parcelcs.refNo = requestSubLogisticsData.OrderInfo.PackageNumber;//订单号
            parcelcs.apdescription = requestSubLogisticsData.OrderInfo.CountryCode;
            parcelcs.city = requestSubLogisticsData.OrderInfo.City;
            parcelcs.province = requestSubLogisticsData.OrderInfo.Province;
            parcelcs.address2 = requestSubLogisticsData.OrderInfo.Address2;
            parcelcs.vatNumber = requestSubLogisticsData.OrderInfo.IossNumber;

            //商品数据处理：
            var apItemTitle = new List<string>();
            // These lists are filled in step, one entry per order line, and then joined with ";".
            // Position n in every joined field therefore describes the same order line.
            var apdescriptions = new List<string>();
            var apquantitys = new List<string>();
            var apweights = new List<string>();
            var apvalues = new List<string>();
            var customsArticleNames = new List<string>();
            var skus = new List<string>();
            var imageUrl = new List<string>();
            foreach (OrderDetailInfo item in requestSubLogisticsData.OrderInfo.OrderDetails)
            {
                // For SKU "A1", English name "Cup" and quantity 2, this adds "A1(Cup)*2".
                apItemTitle.Add(item.SkuCode + "(" + item.TradeNameEn + ")*" + item.Quantity);
                apdescriptions.Add(item.TradeNameCn);
                apquantitys.Add(item.Quantity.ToString());
                // Converts to the weight for the whole line. DeclareWeight 2000 and Quantity 3
                // give 2000/1000*3 = 6, written as "6". The division runs before the
                // multiplication.
                apweights.Add((item.DeclareWeight / 1000 * item.Quantity).ToString("0.###"));
                // Line value is unit value times quantity. DeclareValue 4 with Quantity 3 gives
                // "12".
                apvalues.Add((item.DeclareValue * item.Quantity).ToString("0.##"));
                customsArticleNames.Add(item.TradeNameEn);
                imageUrl.Add(item.ImageUrl);
                skus.Add(item.SkuCode);
            }
            // With no order lines, each joined field becomes an empty string.
            parcelcs.apItemTitle = string.Join(";", apItemTitle);
            parcelcs.apdescriptions = string.Join(";", apdescriptions);
            parcelcs.apquantitys = string.Join(";", apquantitys);
            parcelcs.apweights = string.Join(";", apweights);
            parcelcs.apvalues = string.Join(";", apvalues);
            parcelcs.customsArticleNames = string.Join(";", customsArticleNames);
            parcelcs.sku = string.Join(";", skus);
            parcelcs.imageUrl = string.Join(";", imageUrl);
            parcelcs.actualWeight = 0;
            parcelcs.apquantity = 1;
            // Built from the same OrderDetails sequence in the same order, so HS codes line up
            // with the other joined fields.
            parcelcs.hsCodes = string.Join(";", requestSubLogisticsData.OrderInfo.OrderDetails.Select(t => t.HsCode));


            // A new client is created for each submit, and the same client serves both calls
            // below.
            var service = BdtHelper.Create();
            BdtHelper.returnObject[] returnObjectSubmit = service.addParcelService(_logisticsAuthInfo.AuthInfo.TryGetValue("CustomerId"), _logisticsAuthInfo.AuthInfo.TryGetValue("Password"),  new BdtHelper.parcel[] { parcelcs });

            // Logs the request, the parcel sent and the raw reply before any check, so rejected
            // submissions are recorded too.
            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, parcelcs, returnObjectSubmit);

            // Only the first element of each returned array is read, because exactly one parcel is
            // submitted and one reference number is queried; an empty add reply from the service
            // would throw here, while an empty lookup reply gives a failed result.
            if (returnObjectSubmit[0].success)
            {
                // 获取跟踪号
                BdtHelper.returnObject[] returnObjectForecastByRefNoService = service.forecastByRefNoService(_logisticsAuthInfo.AuthInfo.TryGetValue("CustomerId"), _logisticsAuthInfo.AuthInfo.TryGetValue("Password"), new string[] { requestSubLogisticsData.OrderInfo.PackageNumber });

                // A null or empty lookup reply counts as a failure with a generic retry message,
                // returned in the result created at the start.
                if (returnObjectForecastByRefNoService == null || returnObjectForecastByRefNoService.Length == 0)
                {
                    responseSubResult.ErrorMessages = "请求异常,请重试或联系货代!";
                    responseSubResult.IsSuccess = false;
                    return responseSubResult;
                }
                if (returnObjectForecastByRefNoService[0].success)
                {
                    string trackingNo = returnObjectForecastByRefNoService[0].trackingNo;
                    // The refNo echoed by the lookup becomes PrintNo. Print puts the first print
                    // number it receives into the label URL's apRefNo parameter.
                    string deliveryBatchNumber = returnObjectForecastByRefNoService[0].refNo;
                    responseSubResult.IsSuccess = true;
                    responseSubResult.TrackingNo = trackingNo;
                    responseSubResult.PrintNo = deliveryBatchNumber;

                    return responseSubResult;
                }
                else
                {
                    // Failure paths return a fresh result. The message is the text mapped from the
                    // error code, a colon, then the service's own error text.
                    var responseSubResultError =
                        new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);

                    responseSubResultError.ErrorMessages = BdtHelper.GetErrorMsg(returnObjectForecastByRefNoService[0].errorCode) + ":" +
                                                      returnObjectForecastByRefNoService[0].errorMsg;
                    responseSubResultError.IsSuccess = false;

                    return responseSubResultError;
                }

            }
            else
            {
                ResponseSubResult responseSubResultError =
                    new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                responseSubResultError.ErrorMessages = BdtHelper.GetErrorMsg(returnObjectSubmit[0].errorCode) + ":" +
                                                       returnObjectSubmit[0].errorMsg;
                responseSubResultError.IsSuccess = false;
                return responseSubResultError;
            }
        }

        /// <summary>
        /// Only formats a label link, so success is always reported and no service error can
        /// surface here.
        /// </summary>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            IResponsePrintResult responsePrintResult = new ResponsePrintResult();
            string url = "http://post.8dt.com/apiLabelPrint/freemarkerPrint?&apUserId={0}&apRefNo={1}&abOrder=&abOrderType=&abColset={2}&printNumber=6&sellerID=1&pageType={3}&buyerID=0&printPosition=0&consignor=1&prTime=0&itemTitle={4}&bglabel=1&mergePrint=1&refNo=2&sysAccount=1&barcodePrint=0&printType=pdf&fontSize=8&peihuo={5}";
            // The six arguments fill placeholders {0} to {5} in order. If there are no print datas
            // or no print numbers, the reference is an empty string. The four GetConfig lookups
            // each pass a second argument such as "N", "A4" or "0".
            url = string.Format(url, _logisticsAuthInfo.AuthInfo.TryGetValue("CustomerId"),
                requestPrintData.PrintDatas.FirstOrDefault()?.PrintNos?.FirstOrDefault() ?? "",
                requestPrintData.GetConfig("Manifest", "N"),
                requestPrintData.GetConfig("PrintPaperType", "A4"),
                requestPrintData.GetConfig("CententType", "0"),
                requestPrintData.GetConfig("PrintCargo", "0"));


            responsePrintResult.IsSuccess = true;
            responsePrintResult.Url = url;

            // An empty string stands in the log's middle slot, where SubMit logs the outgoing
            // parcel.
            CompanyInfoHelper.LogAsyncObjData(requestPrintData,"",responsePrintResult);
            return responsePrintResult;
        }

        /// <summary>
        /// Maps each ship type to a JsonChannel, using shipCode as Code and shipName as Title.
        /// </summary>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            var service = BdtHelper.Create();
            var channels = service.queryShipType(_logisticsAuthInfo.AuthInfo.TryGetValue("CustomerId"), _logisticsAuthInfo.AuthInfo.TryGetValue("Password")); ;
            // A null reply is reported as a wrong username or password. An empty array instead
            // yields an empty list.
            if (channels == null)
            {
                throw new Exception("用户名或者密码错误！");
            }
            return channels.Select(s => new JsonChannel { Code = s.shipCode, Title = s.shipName }).ToList();
        }


        #endregion

    }
}
