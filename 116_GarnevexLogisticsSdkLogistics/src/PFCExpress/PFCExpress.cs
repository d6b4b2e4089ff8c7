/*
 * Adapts a logistics SDK's provider contract to a SOAP web service: each operation gets its
 * endpoint from the company info resolved in the constructor and its credentials from the auth
 * info. SubMit sends the order as delimited strings built by PFCExpressHelper, then parses the
 * reply into tracking, refresh and print numbers. RefreshLogisticsNo later queries with the stored
 * refresh number to obtain a tracking number. Print only builds a label URL and calls no service.
 * GetLogisticsChannels maps the service's JSON channel list into channel models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.PFCExpress
{
    internal class PFCExpress : LogisticsProviderBase
    {
        /// <summary>
        /// Resolved once in the constructor from the auth info's company; it supplies every service
        /// URI used below (submit, query, print and channel list).
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;

        private ILogisticsAuthInfo _logisticsAuthInfo { get; set; }

        #region ILogistics 成员

        public PFCExpress(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _logisticsAuthInfo = logisticsAuthInfo;
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            IResponseSubResult result = new ResponseSubResult(requestSubLogisticsData.CompanyCode, requestSubLogisticsData.ChannelCode);

            // Both values are looked up by key in the auth info; the customer id is embedded in
            // the order string, while the token travels as the last argument of InsertUpdateOrder.
            string accountId = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CustomerId");
            string accountToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");

            string strorderinfo = PFCExpressHelper.GetStrorderinfo(requestSubLogisticsData, accountId, accountToken);
            string strorderproduct = PFCExpressHelper.GetStrorderproduct(requestSubLogisticsData);
            string authToken = accountToken;

           
            string ServiceResult = string.Empty;
            // A new client is created per call and disposed by the using block only after the raw
            // response has been logged along with the product string.
            using (var client = PFCExpressHelper.CreateAPIWebServiceSoapClient(_companyInfo.Service.SubmitUri))
            {
                ServiceResult = client.InsertUpdateOrder(strorderinfo, strorderproduct, "", authToken);
                CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, strorderproduct, ServiceResult);
            }

            // The reply is split on '-' and then on ';'. For example, "X-T1;R2" gives arr
            // ["X","T1;R2"] and tmpStrs ["T1","R2"], so TrackingNo is T1 and both RefreshNo and
            // PrintNo are R2.
            var arr = ServiceResult.Split(new[] { '-' });
            if (arr.Length > 1)
            {
                var tmpStrs = arr[1].Split(new[] { ';' });
                if (tmpStrs.Length > 1)
                {
                    var no = tmpStrs[0];
                    var refreshNo = tmpStrs[1];
                    result.RefreshNo = refreshNo;
                    result.PrintNo = refreshNo;
                    result.TrackingNo = no;
                    result.IsSuccess = true;
                }
                else
                {
                    // With no ';' after the '-', the single part serves as refresh and print
                    // number; the submit still counts as success but carries a message, leaving
                    // the tracking number for RefreshLogisticsNo to fetch with that refresh
                    // number.
                    var refreshNo = tmpStrs[0];
                    result.PrintNo = refreshNo;
                    result.RefreshNo = refreshNo;
                    result.IsSuccess = true;
                    result.ErrorMessages = "皇家物流未返回物流单号，请尝试更换渠道或联系皇家物流客服！";
                }

                return result;
            }

            // A reply without '-' yields one part, and that whole text becomes the error message.
            result.ErrorMessages = arr[0];
            result.IsSuccess = false;
            return result;

        }

        public override IResponseRefreshResult RefreshLogisticsNo(IRequestRefreshData requestRefreshData)
        {
            IResponseRefreshResult result = new ResponseRefreshResult(requestRefreshData.CompanyCode, requestRefreshData.ChannelCode);

            string ServiceResult = null;

            // Uses the refresh number that SubMit stored; if it is blank, no call is made and the
            // freshly created result is returned as is.
            string strordercode = requestRefreshData.RefreshNo;

            string accountId = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "CustomerId");
            string accountToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");

            if (!string.IsNullOrWhiteSpace(strordercode))
            {
                using (var client = PFCExpressHelper.CreateAPIWebServiceSoapClient(_companyInfo.Service.QueryUri))
                {

                    ServiceResult = client.getPackage(strordercode, accountId, accountToken);
                    CompanyInfoHelper.LogAsyncObjData(requestRefreshData, strordercode, ServiceResult);

                    // The reply must be a JSON array. Each element is checked in order: a
                    // non-empty TrackingNo sets the number and success, while an empty one only
                    // writes the message, so the last elements decide the final fields and an
                    // empty array changes nothing.
                    foreach (var aaa in Newtonsoft.Json.Linq.JArray.Parse(ServiceResult))
                    {
                        var logisticsno = ((Newtonsoft.Json.Linq.JObject)aaa)["TrackingNo"].Value<string>();

                        if (!string.IsNullOrWhiteSpace(logisticsno))
                        {
                            result.TrackingNo = logisticsno;
                            result.IsSuccess = true;
                            result.ErrorMessages = "";
                        }
                        else
                        {
                            result.ErrorMessages = "皇家物流未返回物流单号，请尝试更换渠道或联系皇家物流客服。";
                        }
                    }

                }

            }

            return result;

        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            IResponsePrintResult printResult = new ResponsePrintResult();

            StringBuilder printTypeUrl = new StringBuilder();
            printTypeUrl.Append(_companyInfo.Service.PrintUri);
            printTypeUrl.Append("?OrderNo=");
            // All print numbers across every print data are flattened into one comma list, e.g.
            // ["A"] and ["B","C"] give "?OrderNo=A,B,C".
            printTypeUrl.Append(string.Join(",", requestPrintData.PrintDatas.SelectMany(a => a.PrintNos)));

            string printType = CompanyInfoConfig.TryGetValue(requestPrintData.ConfigInfos, "PrintType");
            // Only the exact value "A4" selects A4 output; any other value, including a missing
            // key, appends "type=" with an empty value.
            switch (printType)
            {
                //A4打印
                case "A4":
                    printTypeUrl.Append("&type=A4");
                    break;
                //其他面单打印
                default:
                    printTypeUrl.Append("&type=");
                    break;
            }

            printResult.Url = printTypeUrl.ToString();
            printResult.IsSuccess = true;

            CompanyInfoHelper.LogAsyncObjData(requestPrintData, "", printResult);
            return printResult;
        }

        public override List<Model.JsonChannel> GetLogisticsChannels()
        {
            List<Model.JsonChannel> channelList = new List<Model.JsonChannel>();
            // The account token is the only argument getChannel takes.
            using (var client = PFCExpressHelper.CreateAPIWebServiceSoapClient(_companyInfo.Service.QueryChannelUri))
            {
                string accountToken = CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken");
                var serviceResult = client.getChannel(accountToken);

                // The reply is a JSON array; for each element, ChannelCode becomes Code, CnName
                // becomes Title, and base_Channelinfoid becomes the integer Id.
                foreach (var j in Newtonsoft.Json.Linq.JArray.Parse(serviceResult))
                {
                    Model.JsonChannel channel = new Model.JsonChannel();
                    channel.Code = j.Value<string>("ChannelCode");
                    channel.Title = j.Value<string>("CnName");
                    channel.Id = j.Value<int>("base_Channelinfoid");
                    channelList.Add(channel);
                }
            }
            return channelList;
        }

        #endregion
    }
}
