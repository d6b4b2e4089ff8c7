/*
 * Wraps two seller-center calls, shipment-provider lookup and ready-to-ship, on top of JumiaBase.
 * Each call builds a signed GET URL through GetRequestUrl, sends it with HttpHelper.ClientGet and
 * deserializes the returned JSON, success or error alike, into ResponseBase<T>. GetAuthor reuses
 * the provider lookup as a credential check.
 */
using MS.Cdiscount.Sdk;
using MS.Cdiscount.Sdk.Enum;
using MS.Jumia.Sdk.Common;
using MS.Jumia.Sdk.Request;
using MS.Jumia.Sdk.Response;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace MS.Jumia.Sdk.Api
{
    public class OrderShip: JumiaBase
    {
        public OrderShip(string userID, string apikey, CountryCodeEnum countryCode) : base(userID, apikey, countryCode)
        {
        }

        /// <summary>
        /// 验证授权，只需要执行一次
        /// </summary>
        /// <returns></returns>
        public GetAuthorResponse GetAuthor()
        {
            var res = new GetAuthorResponse();

            // The provider lookup serves as the probe: a successful signed call shows that the
            // user id, key and host were accepted.
            var result = GetShipmentProviders();

            // Success depends only on a SuccessResponse block being present; a null result, or one
            // carrying only ErrorResponse, falls to the else branch.
            if (result?.SuccessResponse != null)
            {
                res.Success = true;
            }
            else
            {
                res.Success = false;
                // The null-conditionals yield null instead of throwing when there is no
                // ErrorResponse or Head; reading ErrorMessage URL-decodes the stored text.
                res.ErrorCode = result?.ErrorResponse?.Head?.ErrorCode;
                res.ErrorMsg = Tools.GetErrorMsg(result?.ErrorResponse?.Head?.ErrorMessage);
            }

            return res;
        }

        /// <summary>
        /// 订单发货
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ResponseBase<ReadyToShipResponse> SetStatusToReadyToShip(ReadyToShipRequest request)
        {
            // Every non-null property of request becomes a signed query parameter; the int[]
            // OrderItemIds is sent as a JSON array.
            string result = HttpHelper.ClientGet(GetRequestUrl("SetStatusToReadyToShip", request));

            return JsonConvert.DeserializeObject<ResponseBase<ReadyToShipResponse>>(result);
        }

        /// <summary>
        /// 获取运输商
        /// </summary>
        /// <returns></returns>
        public ResponseBase<ShipmentProviderResponse> GetShipmentProviders()
        {
            string result = HttpHelper.ClientGet(GetRequestUrl("GetShipmentProviders"));
            return JsonConvert.DeserializeObject<ResponseBase<ShipmentProviderResponse>>(result);
        }
    }
}
