/*
 * Thin client for the older Shopee logistics endpoints. Each method sends its model through
 * PlatformUtils.Request to the Shopee host plus a fixed /Logistics path, passes the token captured
 * at construction, and returns the typed ResponseResult unchanged. Nothing is checked or retried
 * here; callers such as Shopee_Obsolete inspect Status and Data themselves.
 */
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Logistics.Shopee.Request;
using Garnevex.Logistics.Sdk.Logistics.Shopee.Response;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee
{
    internal class ShopApi
    {
        private readonly string _token;

        public ShopApi(string token)
        {
            _token = token;
        }

        internal ResponseResult<LogisticsInitResponse> LogisticsInit(LogisticsInitRequest model)
        {
            return PlatformUtils.Request<LogisticsInitResponse>(PlatformUtils.GetShopeeHost() + "/Logistics/LogisticsInit", model, _token);
        }

        internal ResponseResult<GetLogisticInfoResponse> GetLogisticInfo(GetRequet model)
        {
            return PlatformUtils.Request<GetLogisticInfoResponse>(PlatformUtils.GetShopeeHost() + "/Logistics/GetLogisticInfo", model, _token);
        }
        /// <summary>
        /// 获取运单号和打印运单
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ResponseResult<GetAirwayBillResponse> GetAirwayBill(GetAirwayBillRequest model)
        {
            return PlatformUtils.Request< GetAirwayBillResponse>(PlatformUtils.GetShopeeHost() + "/Logistics/GetAirwayBill", model, _token);
        }
       
    }
}
