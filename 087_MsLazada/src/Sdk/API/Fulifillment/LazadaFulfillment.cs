/*
 * Exposes the order fulfilment steps — pack, ready-to-ship, shipping-label documents, repack and
 * shipment-provider lookup — as POST calls. Each call goes through LazadaBase.HttpPostNew, which
 * reads the BaseResultData envelope instead of the BaseResponseData used by the big-bag client.
 * Each method is a fixed path plus a request model, and the access token and country base URL come
 * from the constructor. Any response whose IsSuccess is false raises an Exception carrying the
 * server message, so callers receive a result only on success.
 */
namespace Ms.Lazada.Sdk.API.Fulifillment
{
    using Ms.Lazada.Sdk.Common;
    using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;
    using Ms.Lazada.Sdk.Model.Response;
    using Ms.Lazada.Sdk.Model.Response.OrderFulfilment;

    /// <summary>
    /// LazadaFulfillment
    /// </summary>
    public class LazadaFulfillment : LazadaBase
    {
        #region 构造函数

        /// <summary>
        /// LazadaFulfillment构造函数
        /// </summary>
        /// <param name="accessToken">访问token</param>
        /// <param name="countryCode">国家区域</param>
        public LazadaFulfillment(string accessToken, CountryEnum countryCode) : base(accessToken, countryCode) { }

        #endregion

        #region 按运单号码打包 ByTrackingNumberPack
        /// <summary>
        /// 按运单号码打包
        /// </summary>
        /// <param name="model">Ms.Lazada.Sdk.Model.Request.OrderFulfilment.OrderFulfillPackReq</param>
        /// <returns>Ms.Lazada.Sdk.Model.Response.BaseResultData&lt;Ms.Lazada.Sdk.Model.Response.OrderFulfilment.OrderFulfillPackRes&gt;</returns>
        public BaseResultData<OrderFulfillPackRes> OrderFulfillPack(OrderFulfillPackReq model)
        {
            var apiAction = "/order/fulfill/pack";
            // The third argument is logSuccess. Pack, ready-to-ship, document and repack all pass
            // true.
            return this.HttpPostNew<OrderFulfillPackReq, OrderFulfillPackRes>(apiAction, model, true);
        }

        #endregion

        #region ReadyToShip订单出货
        /// <summary>
        /// ReadyToShip
        /// </summary>
        /// <param name="model">Ms.Lazada.Sdk.Model.Request.OrderFulfilment.OrderFulfillShipmentReq</param>
        /// <returns>Ms.Lazada.Sdk.Model.Response.BaseResultData&lt;Ms.Lazada.Sdk.Model.Response.OrderFulfilment.OrderFulfillShipmentRes&gt;</returns>
        public BaseResultData<OrderFulfillShipmentRes> ReadyToShip(OrderFulfillShipmentReq model)
        {
            var apiAction = "/order/package/rts";
            // Uses the same POST helper and envelope as pack. A null model throws
            // ArgumentNullException before any request is built.
            return this.HttpPostNew<OrderFulfillShipmentReq, OrderFulfillShipmentRes>(apiAction, model, true);
        }
        #endregion

        #region 打印面单 PrintAWB
        /// <summary>
        /// 打印面单
        /// </summary>
        /// <param name="model">Ms.Lazada.Sdk.Model.Request.OrderFulfilment.OrderPackageDocumentReq</param>
        /// <returns>Ms.Lazada.Sdk.Model.Response.BaseResultData&lt;Ms.Lazada.Sdk.Model.Response.OrderFulfilment.OrderPackageDocumentRes&gt;</returns>
        public BaseResultData<OrderPackageDocumentRes> PrintAWB(OrderPackageDocumentReq model)
        {
            var apiAction = "/order/package/document/get";
            // The label document comes back inside OrderPackageDocumentRes in the BaseResultData
            // envelope, and success is logged.
            return this.HttpPostNew<OrderPackageDocumentReq, OrderPackageDocumentRes>(apiAction, model, true);
        }
        #endregion

        #region 重新打包PackageRePack
        /// <summary>
        /// 重新打包
        /// </summary>
        /// <param name="model">Ms.Lazada.Sdk.Model.Request.OrderFulfilment.RecreatePackageReq</param>
        /// <returns>Ms.Lazada.Sdk.Model.Response.BaseResultData&lt;Ms.Lazada.Sdk.Model.Response.OrderFulfilment.RecreatePackageRes&gt;</returns>
        public BaseResultData<RecreatePackageRes> RecreatePackage(RecreatePackageReq model)
        {
            var apiAction = "/order/package/repack";
            // Repack posts to its own path with the same success logging as the other package
            // operations.
            return this.HttpPostNew<RecreatePackageReq, RecreatePackageRes>(apiAction, model, true);
        }
        #endregion

        #region 获取物流供应商 GetShipmentProvider
        /// <summary>
        /// 获取物流供应商
        /// </summary>
        /// <param name="model">Ms.Lazada.Sdk.Model.Request.OrderFulfilment.GetShipmentProviderReq</param>
        /// <returns>Ms.Lazada.Sdk.Model.Response.BaseResultData&lt;Ms.Lazada.Sdk.Model.Request.OrderFulfilment.GetShipmentProviderRes&gt;</returns>
        public BaseResultData<GetShipmentProviderRes> GetShipmentProvider(GetShipmentProviderReq model)
        {
            var apiAction = "/order/shipment/providers/get";
            // Provider lookup is the only fulfilment call that passes false for logSuccess.
            return this.HttpPostNew<GetShipmentProviderReq, GetShipmentProviderRes>(apiAction, model, false);
        }
        #endregion
    }
}
