/*
 * Books Miravia shipments and fetches their labels through the Miravia SDK, mapping SDK replies
 * onto the common submit and print result types. SubMit builds a package request from the order
 * and its config, then turns the reply into a result in one of three ways: per-package outcomes, a
 * platform-level error, or an SDK call failure. Print asks for labels of the first print entry as
 * a URL-type file and pulls the iframe src out of the returned HTML. Both methods create a fresh
 * SDK client from the request token and shop identity, and every submit result carries the company
 * code resolved once in the constructor.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Enum;
using MS.Miravia.SDK.Dtos.Request.Logistics;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Dtos.Response.Logistics;
using MS.Miravia.SDK.Interface;
using Garnevex.Logistics.Sdk.Exceptions;

namespace Garnevex.Logistics.Sdk.Logistics.Miravia
{
    internal class Miravia : LogisticsProviderBase
    {
        public Miravia(ILogisticsAuthInfo logisticsAuthInfo) : base(logisticsAuthInfo)
        {
            // Resolved from the auth info's company; its Code stamps every submit result.
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 下单
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A null request or missing order info throws rather than returning a failed result.
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            //1.创建api接口
            IMiraviaLogistics api = new PlatformProvider(requestSubLogisticsData.OrderInfo.Token)
                .CreateMiraviaLogistics(requestSubLogisticsData.OrderInfo.ShopIdentity);

            // Null when ConfigInfo or the IsPickup entry is absent, so only an explicit "Pickup"
            // value selects pickup; any other value or a missing one books via the channel's
            // express provider.
            bool? isPickup = requestSubLogisticsData.ConfigInfo?.TryGetValue("IsPickup")?.Equals("Pickup");

            //1.请求物流api
            MiraviaResponse<LogisticsPackageRes> response = api.LogisticsPackage(new LogisticsPackageReq()
            {
                Request = new LogisticsPackageRequest
                {
                    ShipmentProviderCode = isPickup == true ? "" : requestSubLogisticsData.ChannelCode,
                    OperateWay = isPickup == true ? OperateWayEnum.PICKUP : OperateWayEnum.HASHEXPRESS,
                    TradeOrderId = requestSubLogisticsData.OrderInfo.OnlineOrderNo,
                    TradeOrderItemIdList = requestSubLogisticsData.OrderInfo.OrderDetails.Select(p => p.ChildId).ToArray()
                }
            });

            // Logs the request together with the raw SDK reply before it is interpreted.
            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, "Miravia.LogisticsPackage", response);

            // The success path also needs Result.Success and a non-empty package list; anything
            // short of that falls through to the platform-error block below.
            if (response != null && !response.IsError() && response.Body != null && response.Body.Result != null)
            {
                LogisticsPackageRes body = response.Body;
                if (body.Result != null && body.Result.Success)
                {
                    //20230810新增记录平台成功的报错信息
                    if (body.Result.PackageDtolist?.Any() == true)
                    {
                        // Packages whose ResultCode is not "0" count as failures; the
                        // null-coalescing fallback yields an empty array.
                        PackageDtolist[] packageDtolist = body.Result.PackageDtolist?.Where(q => !string.Equals(q.ResultCode, "0"))?.ToArray()
                            ?? (new PackageDtolist[] { });
                        // Tracking, provider code and package id come from the first package with
                        // ResultCode "0", so they stay null if none succeeded.
                        PackageDtolist packageDtoResult = body.Result.PackageDtolist.FirstOrDefault(q => string.Equals(q.ResultCode, "0"));

                        // For example, codes "0","E1","E1" give IsSuccess false and ErrorCode "E1"
                        // after Distinct, while TrackingNo still comes from the "0" package.
                        ResponseSubResult result = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                        {
                            IsSuccess = !packageDtolist.Any(),
                            TrackingNo = packageDtoResult?.TrackingNumber,
                            ChannleCode = packageDtoResult?.ShipmentProviderCode,

                            OnlineOrderNo = requestSubLogisticsData.OrderInfo.OnlineOrderNo,
                            PrintNo = packageDtoResult?.PackageId,
                            MoreReferenceNo = packageDtoResult?.PackageId,

                            ErrorCode = packageDtolist.Any() ? string.Join(",", packageDtolist.Select(q => q.ResultCode).Distinct().ToList()) : null,
                            ErrorMessages = packageDtolist.Any() ? string.Join(",", packageDtolist.Select(q => q.ResultMsg).Distinct().ToList()) : null
                        };
                        return result;
                    }
                }

                {
                    // Reached when Result.Success is false or the package list is empty; it
                    // reports the platform's own error code and message.
                    ResponseSubResult result = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorCode = body?.Result.ErrorCode,
                        ErrorMessages = body?.Result.ErrorMessage,
                    };
                    return result;
                }
            }

            {
                // Reached when the SDK returned nothing, flagged an error, or had no body or
                // result.
                ResponseSubResult result = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = "调用平台SDK出错：" + response?.Message,
                };
                return result;
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="requestPrintData"></param>
        /// <returns></returns>
        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            // Throws when there are no print entries or no config entries.
            if (requestPrintData.PrintDatas?.Count < 1 || !requestPrintData.ConfigInfos.Any())
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }

            // Only the first print entry is used; its PrintNos are sent as the package id list.
            PrintModel printModel = requestPrintData.PrintDatas.FirstOrDefault();

            //1.交互物流api
            // 1.1创建接口
            IMiraviaLogistics api = new PlatformProvider(requestPrintData.Token).CreateMiraviaLogistics(printModel.ShopIdentity);

            // Asks for the label as a URL-type file, so the reply content is expected to hold an
            // iframe.
            MiraviaResponse<PrintAwbRes> response = api.LogisticsPrint(new PrintAwbReq()
            {
                Request = new PrintAwbRequest
                {
                    FileType = FileTypeEnum.URL,
                    PackageIdList = printModel.PrintNos.ToArray()
                }
            });

            // 1.5全部成功调用接口打印
            if (response != null && !response.IsError() && response.Body != null)
            {
                PrintAwbRes body = response.Body;
                // Pulls the iframe src into the Url group; with no match the group value is an
                // empty string, and the URL is only returned on success.
                string url = _imageRegex.Match(body.Content ?? string.Empty)?.Groups["Url"].Value;

                if (body.Success)
                {
                    var printResult = new ResponsePrintResult()
                    {
                        IsSuccess = true,
                        Url = url,
                    };
                    return printResult;
                }
                else
                {
                    var printResult = new ResponsePrintResult()
                    {
                        IsSuccess = false,
                        ErrorCode = body.ErrorCode,
                        ErrorMessages = body.ErrorMessage,
                    };
                    return printResult;
                }
            }

            {

                ResponsePrintResult result = new ResponsePrintResult()
                {
                    IsSuccess = false,
                    ErrorMessages = "调用平台SDK出错：" + response?.Message,
                };
                return result;
            }
        }

        #region 变量
        /// <summary>
        /// Matches an iframe tag and captures its src value, allowing whitespace, backslashes and
        /// optional quotes around the equals sign and the URL.
        /// </summary>
        private static readonly Regex _imageRegex = new Regex("<iframe[\\s\\S]+?src[\\\\\\s\\t\\r\\n]*=[\\\\\\s\\t\\r\\n]*[\"']?[\\s\\t\\r\\n]*(?<Url>[^\\\\\\s\\t\\r\\n\"'<>]*)[\"']?[^>]*>");

        /// <summary>
        /// Supplies the company code for submit results.
        /// </summary>
        private readonly ILogisticsCompanyInfo _companyInfo;
        #endregion
    }
}
