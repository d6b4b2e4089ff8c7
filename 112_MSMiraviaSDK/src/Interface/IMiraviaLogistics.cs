using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request.Logistics;
using MS.Miravia.SDK.Dtos.Response.Logistics;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// Each method takes a wrapper whose single property becomes one JSON-encoded API parameter.
    /// </summary>
    public interface IMiraviaLogistics
    {
        /// <summary>
        /// 物流批量发货(0)
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        MiraviaResponse<PackageDeclareShipmentRes> PackShipmentDeclare(PackageDeclareShipmentReq req);

        /// <summary>
        /// 更新物流信息
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        MiraviaResponse<ShipmentUpdateRes> ShipmentUpdate(ShipmentUpdateReq req);

        /// <summary>
        /// 物流方案发货（2）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        MiraviaResponse<DeclareShipmentRes> ShipmentDeclare(DeclareShipmentReq req);

        /// <summary>
        /// (新版)创建物流面单（4）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        MiraviaResponse<LogisticsPackageRes> LogisticsPackage(LogisticsPackageReq req);

        /// <summary>
        /// (新版)打印物流面单（5）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        MiraviaResponse<PrintAwbRes> LogisticsPrint(PrintAwbReq req);

        /// <summary>
        /// (新版)获取物流方案信息（6）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        MiraviaResponse<ShipmentProviderRes> ShipmentProviderQuery(ShipmentProviderReq req);

        /// <summary>
        /// (新版)订单确认（7）
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        MiraviaResponse<PackageConfirmRes> ShipmentConfirm(PackageConfirmReq req);

        /// <summary>
        /// 打包
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        MiraviaResponse<RepackRes> LogisticsRepack(RepackReq req);
    }
}
