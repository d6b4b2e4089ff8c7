/*
 * Wraps eight package-logistics calls: declaring package shipment, updating a shipment, declaring
 * delivery, packing, printing the waybill file, listing shipment providers, confirming a delivery
 * booking and repacking. Each method first writes the base class's GetChannelSellerId and
 * GetChannel results into req.Request.SellerId and req.Request.ChannelType. Because of this, req
 * and its inner Request must be non-null, and the caller's object is changed in place. The whole
 * typed request then goes to ApiUtils.HttpPost or HttpGet, which return the typed MiraviaResponse.
 * Printing and the provider lookup use HttpGet and the rest use HttpPost. Every call except the
 * provider query calls LogInfo before sending.
 */
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Request.Logistics;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Dtos.Response.Logistics;
using MS.Miravia.SDK.Interface;

namespace MS.Miravia.SDK.Impl
{
    public class MiraviaLogistics : MiraviaServiceBase, IMiraviaLogistics
    {
        public MiraviaLogistics(MiraviaAccountInfo accountInfo) : base(accountInfo) { }

        /// <summary>
        /// 包裹申报交货接口
        /// https://open.miravia.es/doc?spm=a2r9l.PortalV2_EN_xQVaHtGu_1651739737605.0.M6c8tD#/api/?id=arise.logistics.pkg.shipment.declare-%E5%8C%85%E8%A3%B9%E7%94%B3%E6%8A%A5%E4%BA%A4%E8%B4%A7%E6%8E%A5%E5%8F%A3
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public MiraviaResponse<PackageDeclareShipmentRes> PackShipmentDeclare(PackageDeclareShipmentReq req)
        {
            // The rewrite happens before the request is handed on, so the sent body carries the
            // adjusted seller id and channel rather than the caller's originals.
            req.Request.SellerId = GetChannelSellerId(req.Request.SellerId);
            req.Request.ChannelType = GetChannel(req.Request.ChannelType);
            ApiUtils api = new ApiUtils("arise.logistics.pkg.shipment.declare", _accountInfo.AccessToken);
            api.LogInfo();
            // The request object is passed whole, paired with its response type, so serialisation
            // happens inside ApiUtils rather than here.
            return api.HttpPost<PackageDeclareShipmentReq, PackageDeclareShipmentRes>(req);
        }

        /// <summary>
        /// 物流单修改接口
        /// https://open.miravia.es/doc?spm=a2r9l.PortalV2_EN_xQVaHtGu_1651739737605.0.Mc7e8m#/api/?id=arise.logistics.shipment.update-%E7%89%A9%E6%B5%81%E5%8D%95%E4%BF%AE%E6%94%B9%E6%8E%A5%E5%8F%A3
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public MiraviaResponse<ShipmentUpdateRes> ShipmentUpdate(ShipmentUpdateReq req)
        {
            // A shipment update follows the same pattern: rewrite seller and channel, log, then
            // post the typed request.
            req.Request.SellerId = GetChannelSellerId(req.Request.SellerId);
            req.Request.ChannelType = GetChannel(req.Request.ChannelType);
            ApiUtils api = new ApiUtils("arise.logistics.shipment.update", _accountInfo.AccessToken);
            api.LogInfo();
            return api.HttpPost<ShipmentUpdateReq, ShipmentUpdateRes>(req);
        }

        /// <summary>
        /// 交货申报接口
        /// 填写物流单号信息，提供拉单任务运手/承运商信息来源
        /// https://open.miravia.es/doc?spm=a2r9l.PortalV2_EN_xQVaHtGu_1651739737605.0.i9.6c27xr1kxr1kr1#/api/?id=arise.logistics.pkg.shipment.declare-%E5%8C%85%E8%A3%B9%E7%94%B3%E6%8A%A5%E4%BA%A4%E8%B4%A7%E6%8E%A5%E5%8F%A3
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public MiraviaResponse<DeclareShipmentRes> ShipmentDeclare(DeclareShipmentReq req)
        {
            // Same seller and channel rewrite as the package declaration; only the remote method
            // and the request and response types differ.
            req.Request.SellerId = GetChannelSellerId(req.Request.SellerId);
            req.Request.ChannelType = GetChannel(req.Request.ChannelType);
            ApiUtils api = new ApiUtils("arise.logistics.shipment.declare", _accountInfo.AccessToken);
            api.LogInfo();
            return api.HttpPost<DeclareShipmentReq, DeclareShipmentRes>(req);
        }

        /// <summary>
        /// 包装提单接口
        /// https://open.miravia.es/doc?spm=a2r9l.PortalV2_EN_xQVaHtGu_1651739737605.0.i11.6c27xr1kxr1kr1#/api/?id=arise.logistics.packing-%E5%8C%85%E8%A3%85%E6%8F%90%E5%8D%95%E6%8E%A5%E5%8F%A3
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public MiraviaResponse<LogisticsPackageRes> LogisticsPackage(LogisticsPackageReq req)
        {
            req.Request.SellerId = GetChannelSellerId(req.Request.SellerId);
            req.Request.ChannelType = GetChannel(req.Request.ChannelType);
            // Packing uses its own remote method but the same request-object form.
            ApiUtils api = new ApiUtils("arise.logistics.packing", _accountInfo.AccessToken);
            api.LogInfo();
            // The packing request is posted whole and returns a typed LogisticsPackageRes wrapped
            // in MiraviaResponse.
            return api.HttpPost<LogisticsPackageReq, LogisticsPackageRes>(req);
        }

        /// <summary>
        /// 运单文件获取接口
        /// https://open.miravia.es/doc?spm=a2r9l.PortalV2_EN_xQVaHtGu_1651739737605.0.i13.6c27xr1kxr1kr1#/api/?id=arise.logistics.awb.print-%E8%BF%90%E5%8D%95%E6%96%87%E4%BB%B6%E8%8E%B7%E5%8F%96%E6%8E%A5%E5%8F%A3
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public MiraviaResponse<PrintAwbRes> LogisticsPrint(PrintAwbReq req) {
            // Printing reads req.Request first, so a null inner Request throws here before any
            // ApiUtils object exists.
            req.Request.SellerId = GetChannelSellerId(req.Request.SellerId);
            req.Request.ChannelType = GetChannel(req.Request.ChannelType);
            ApiUtils api = new ApiUtils("arise.logistics.awb.print", _accountInfo.AccessToken);
            api.LogInfo();
            // Unlike the declaration and packing calls, the waybill request goes through HttpGet,
            // while still passing the whole typed request object.
            return api.HttpGet<PrintAwbReq, PrintAwbRes>(req);
        }
        /// <summary>
        /// 物流运手商列表获取接口
        /// https://open.miravia.es/doc?spm=a2r9l.PortalV2_EN_xQVaHtGu_1651739737605.0.i16.6c27xr1kxr1kr1#/api/?id=arise.logistics.shipment.provider.query-%E7%89%A9%E6%B5%81%E8%BF%90%E6%89%8B%E5%95%86%E5%88%97%E8%A1%A8%E8%8E%B7%E5%8F%96%E6%8E%A5%E5%8F%A3
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public MiraviaResponse<ShipmentProviderRes> ShipmentProviderQuery(ShipmentProviderReq req)
        {
            req.Request.SellerId = GetChannelSellerId(req.Request.SellerId);
            req.Request.ChannelType = GetChannel(req.Request.ChannelType);
            // This is the only call in the class with no LogInfo before sending.
            ApiUtils api = new ApiUtils("arise.logistics.shipment.provider.query", _accountInfo.AccessToken);
            // The provider lookup also uses HttpGet with the whole request object.
            return api.HttpGet<ShipmentProviderReq, ShipmentProviderRes>(req);
        }

        /// <summary>
        /// 包裹预约交货接口
        /// https://open.miravia.es/doc?spm=a2r9l.PortalV2_EN_xQVaHtGu_1651739737605.0.i18.6c27xr1kxr1kr1#/api/?id=arise.logistics.shipment.confirm-%E5%8C%85%E8%A3%B9%E9%A2%84%E7%BA%A6%E4%BA%A4%E8%B4%A7%E6%8E%A5%E5%8F%A3
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public MiraviaResponse<PackageConfirmRes> ShipmentConfirm(PackageConfirmReq req)
        {
            req.Request.SellerId = GetChannelSellerId(req.Request.SellerId);
            req.Request.ChannelType = GetChannel(req.Request.ChannelType);
            // Confirming a delivery booking posts the typed request after the same seller and
            // channel rewrite and logging step.
            ApiUtils api = new ApiUtils("arise.logistics.shipment.confirm", _accountInfo.AccessToken);
            api.LogInfo();
            return api.HttpPost<PackageConfirmReq, PackageConfirmRes>(req);
        }

        /// <summary>
        /// 重新包装接口
        /// https://open.miravia.es/doc?spm=a2r9l.PortalV2_EN_xQVaHtGu_1651739737605.0.i20.6c27xr1kxr1kr1#/api/?id=arise.logistics.repack-%E9%87%8D%E6%96%B0%E5%8C%85%E8%A3%85%E6%8E%A5%E5%8F%A3
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public MiraviaResponse<RepackRes> LogisticsRepack(RepackReq req)
        {
            req.Request.SellerId = GetChannelSellerId(req.Request.SellerId);
            req.Request.ChannelType = GetChannel(req.Request.ChannelType);
            // Repacking uses the same rewrite, logging and HttpPost sequence as packing, under its
            // own remote method.
            ApiUtils api = new ApiUtils("arise.logistics.repack", _accountInfo.AccessToken);
            api.LogInfo();
            return api.HttpPost<RepackReq, RepackRes>(req);
        }

    }
}
