/*
 * Provides a shipping provider whose calls send JSON wrapped in SOAP. Each operation builds a JSON
 * string with HHExpNewHelper, posts it as a named service call, logs request and response, and
 * parses the returned text as a JSON object. A reply counts as successful only when its ask field
 * reads Success; otherwise the helper's error formatter fills the message. SubMit stores the
 * service's order_code as both RefreshNo and PrintNo, and RefreshLogisticsNo and Print expect that
 * code back. Exceptions from the helper calls are not caught here and reach the caller.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using static Garnevex.Logistics.Sdk.CompanyInfoHelper;
using Garnevex.Logistics.Sdk.Model;
using System.Web;
using Garnevex.Logistics.Sdk.Common;
using System.Linq;

namespace Garnevex.Logistics.Sdk.Logistics.HHExpNew
{
    class HHExpNew : LogisticsProviderBase
    {
        private readonly ILogisticsCompanyInfo _companyInfo;

        private Garnevex.Logistics.Sdk.Properties.ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        public HHExpNew(Garnevex.Logistics.Sdk.Properties.ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }
        /// <summary>
        /// 发送物流订单
        /// </summary>
        /// <param name="requestSubLogisticsData">发送物流demo</param>
        /// <returns>物流订单返回</returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            IResponseSubResult rs = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
            var submitJsonString = HHExpNewHelper.CreateSubmitJsonString(requestSubLogisticsData, _companyInfo, _logisticsAuthInfo);
            // createorder is posted to the company's SubmitUri, and the result is the JSON text
            // taken out of the SOAP reply.
            var result = HHExpNewHelper.GetPostData("createorder", _companyInfo.Service.SubmitUri, _logisticsAuthInfo, submitJsonString);
            //记录日志
            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, submitJsonString, result);

            JObject jo = JObject.Parse(result);
            if (HHExpNewHelper.IsAskSuccess(jo))
            {
                var orderCode = jo.Value<string>("order_code");
                var erpNumber = jo.Value<string>("reference_no");  // 客户订单号
                var TrackingNo = jo.Value<string>("shipping_method_no");//跟踪号

                // 原来的华翰物流接口没有做打印，现在升级后，正式使用时需要先调用createorder将订单发给华翰，然后再调用printorder进行打印，
                //所以在createorder的响应报文中返回order_code（华翰物流单号）；然后printorder要使用order_code
                rs.TrackingNo = TrackingNo;
                // RefreshLogisticsNo also looks the order up by this order_code, through getOrder.
                rs.RefreshNo = orderCode;
                rs.PrintNo = orderCode;
                rs.IsSuccess = true;
            }
            else
            {
                rs.ErrorMessages = HHExpNewHelper.GetErrorMessage(jo);
                rs.IsSuccess = false;
            }
            return rs;
        }
        /// <summary>
        /// 刷新跟踪号
        /// </summary>
        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            IResponseRefreshResult rs = new ResponseRefreshResult(_companyInfo.Code, requestRefreshData.ChannelCode);
            var getLogisticsJsonStr = HHExpNewHelper.GetTrackJsonStr(requestRefreshData.RefreshNo);
            // getOrder is posted to RegisterUri, and the tracking number is read from the nested
            // data.shipping_method_no.
            var result = HHExpNewHelper.GetPostData("getOrder", _companyInfo.Service.RegisterUri, _logisticsAuthInfo, getLogisticsJsonStr);
            //记录日志
            CompanyInfoHelper.LogAsyncObjData(requestRefreshData, getLogisticsJsonStr, result);

            var jo = JObject.Parse(result);
            if (HHExpNewHelper.IsAskSuccess(jo))
            {
                string trackingNumber = jo.Value<JObject>("data").Value<string>("shipping_method_no");
                rs.TrackingNo = trackingNumber;
                rs.IsSuccess = true;
            }
            else
            {
                rs.IsSuccess = false;
                rs.ErrorMessages = HHExpNewHelper.GetErrorMessage(jo);
            }
            return rs;
        }
        /// <summary>
        /// 物流打印
        /// </summary>
        /// <param name="requestPrintData">物流打印对象</param>
        /// <returns>物流结果</returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            IResponsePrintResult rs = new ResponsePrintResult();

            // label_type defaults to 4 and label_size to 1 when CententType or PrintType are not
            // configured; only the codes of the first PrintDatas entry are sent.
            var getPirntJsonStr = new
            {
                label_type = CompanyInfoConfig.GetConfig(requestPrintData, "CententType", "4"),
                label_size = CompanyInfoConfig.GetConfig(requestPrintData, "PrintType", "1"),
                order_codes = requestPrintData.PrintDatas.FirstOrDefault().PrintNos
            };

            var getPirntJsonInfo = JsonConvert.SerializeObject(getPirntJsonStr);

            var result = HHExpNewHelper.GetPostData("batchGetLabelUrl", _companyInfo.Service.PrintUri, _logisticsAuthInfo, getPirntJsonInfo);
            //记录日志
            CompanyInfoHelper.LogAsyncObjData(requestPrintData, getPirntJsonInfo, result);

            JObject jo = JObject.Parse(result);
            if (HHExpNewHelper.IsAskSuccess(jo))
            {
                rs.IsSuccess = true;
                // This service returns a label URL rather than file bytes, so ByteBuffer stays
                // unset.
                rs.Url = jo.Value<string>("url");
            }
            else
            {
                rs.IsSuccess = false;
                rs.ErrorMessages = HHExpNewHelper.GetErrorMessage(jo);
            }
            return rs;
        }
        /// <summary>
        /// 重写同步物流网点方法
        /// </summary>
        /// <returns></returns>
        public override List<JsonChannel> GetLogisticsChannels()
        {
            // Channels come from the service's getShippingMethod call, and a failed reply throws
            // instead of returning an empty list.
            return HHExpNewHelper.GetLogisticsChannels(this._companyInfo, _logisticsAuthInfo);
        }
    }
}
