/*
 * Submits an order to Joom by converting the SDK request into a ProposerLogisticsNoModel and
 * passing it to a JoomApi built with the order's token. The reply's IsSuccess decides between a
 * result carrying the tracking number and one carrying Joom's error code and message. The request
 * is logged before the outcome is read.
 */
using System.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Logistics.Joom.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Joom
{
    /// <summary>
    /// Joom平台物流接口
    /// </summary>
    class Joom : LogisticsProviderBase
    {
        readonly ILogisticsCompanyInfo _companyInfo;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="logisticsAuthInfo"></param>
        public Joom(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 提交订单
        /// </summary>
        /// <param name="requestSubLogisticsData"></param>
        /// <returns></returns>
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            // A request with OrderInfo but a null ConfigInfo makes Any() throw
            // ArgumentNullException rather than the SubData_NULL exception.
            if (requestSubLogisticsData?.OrderInfo == null || !requestSubLogisticsData.ConfigInfo.Any())
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }
            JoomApi joomApi = new JoomApi(requestSubLogisticsData.OrderInfo.Token);//调用joomApi

            request请求转换joom请求(requestSubLogisticsData, out ProposerLogisticsNoModel proposerModel);//将公共处理数据转换joom格式数据
            var result = joomApi.GetJoomLogisticsFrontInfo(proposerModel);
            
            //日志
            CompanyInfoHelper.LogAsyncObjData(requestSubLogisticsData, result,"");
          
            // The result's company code comes from the looked-up company info, not from the
            // request, and only TrackingNo is filled on success.
            if (result.Data.IsSuccess)
            {
                //成功
                ResponseSubResult responseSubResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                responseSubResult.IsSuccess = true;
                responseSubResult.TrackingNo = result.Data.data.trackingNumber;
                return responseSubResult;
            }
            else
            {
                //失败
                ResponseSubResult responseSubResult = new ResponseSubResult(_companyInfo.Code, requestSubLogisticsData.ChannelCode);
                responseSubResult.IsSuccess = false;
                // Joom's numeric code is turned into a string for ErrorCode.
                responseSubResult.ErrorCode = result.Data.code.ToString();
                responseSubResult.ErrorMessages = result.Data.Error;
                return responseSubResult;
            }
        }

        /// <summary>
        /// Copies the token, the channel code as TrackingProvider, the shop identity, and the
        /// online order number as a single-element Ids array; the other model fields keep their
        /// defaults.
        /// </summary>
        private void request请求转换joom请求(IRequestSubData requestSubLogisticsData, out ProposerLogisticsNoModel proposerModel)
        {
            proposerModel = new ProposerLogisticsNoModel();
            proposerModel.Token = requestSubLogisticsData.OrderInfo.Token;
            proposerModel.TrackingProvider = requestSubLogisticsData.ChannelCode;
            proposerModel.Ids = new[] { requestSubLogisticsData.OrderInfo.OnlineOrderNo };
            proposerModel.ShopAccount = requestSubLogisticsData.OrderInfo.ShopIdentity;
        }
    }
}
