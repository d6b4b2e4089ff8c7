#nullable disable

using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;

namespace MS.Miravia.SDK.Interface
{
    /// <summary>
    /// 订单API
    /// </summary>
    public interface IAliChoiceOrder
    {
        /// <summary>
        /// 查询订单列表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoPageQueryResult> PageQuery(AscpPoPageQueryRequest request);


        /// <summary>
        /// 确认合作伙伴拣货订单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoConfirmPurchaseOrderResult> ConfirmPurchaseOrder(AscpPoConfirmPurchaseOrderRequest request);


        /// <summary>
        /// 商家创建揽货订单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoCreatePickupOrderResult> CreatePickupOrder(AscpPoCreatePickupOrderRequest request);


        /// <summary>
        /// 查询揽货订单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoQueryPickupOrderResult> QueryPickupOrder(AscpPoQueryPickupOrderRequest request);


        /// <summary>
        /// 生成唛头 PDF（以订单为单位）
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoQueryCreateShippingMarkPdfResult> QueryCreateShippingMarkPdf(AscpPoQueryCreateShippingMarkPdfRequest request);


        /// <summary>
        /// 生成 Item 标签 PDF（以 scItem 为单位）
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoCreateScItemBarcodePdfResult> CreateScItemBarcodePdf(AscpPoCreateScItemBarcodePdfRequest request);


        /// <summary>
        /// 生成揽收 SKU 标签 (发送方联)
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoCreatePickupShippingMarkPdfResult> CreatePickupShippingMarkPdf(AscpPoCreatePickupShippingMarkPdfRequest request);


        /// <summary>
        ///  查询揽收 SKU  尺寸禁运信息 接口 http://open.taobao.com/api.htm?docId=49628&docType=2&scopeId=16916 http://open.taobao.com/api.htm?docId=49376&docType=2&scopeId=16758
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoItemQueryResult> ItemQuery(AscpPoItemQueryRequest request);


        /// <summary>
        /// 查询商家默认地址
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<MerchantAddressListResult> MerchantAddressList(MerchantAddressListRequest request);


        /// <summary>
        /// 【物流-2.0】第一步：商家发布自寄信息接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoSelfdeliveryResult> AscpPoSelfdelivery(AscpPoSelfdeliveryRequest request);


        /// <summary>
        ///  【物流-2.0】第二步：下载面单文件（自寄）
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoPrintSelfDeliveryMarkPdfResult> AscpPoPrintSelfDeliveryMarkPdf(AscpPoPrintSelfDeliveryMarkPdfRequest request);


        /// <summary>
        /// 【物流-2.0】第三步：商家发布物流信息接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoUpdateSelfdeliveryResult> AscpPoUpdateSelfdelivery(AscpPoUpdateSelfdeliveryRequest request);


        /// <summary>
        /// 【物流-2.0】第六步：查询自寄信息接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        MiraviaResponse<AscpPoQuerysSelfdeliveryResult> AscpPoQuerysSelfdelivery(AscpPoQuerysSelfdeliveryRequest request);
    }
}
