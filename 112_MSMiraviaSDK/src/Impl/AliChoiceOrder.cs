/*
 * Wraps the Ali Choice purchase-order, pickup-order, self-delivery and label endpoints as one-call
 * methods for a single seller account. Each method builds an ApiUtils from a fixed platform method
 * name and the account's access token. It serializes the whole request DTO into one JSON string
 * parameter, sends it, and hands back the typed MiraviaResponse. The class keeps no state of its
 * own beyond the account info given to the constructor. Label creation and label lookup are
 * separate calls: CreatePickupShippingMarkPdf must run before QueryCreateShippingMarkPdf can
 * return a link.
 */
using FastJSON;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Interface;

namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    /// ALI CHOICE 订单 接口
    /// </summary>
    public class AliChoiceOrder : MiraviaServiceBase, IAliChoiceOrder
    {
        /// <summary>
        /// The account info goes to the base class, and every method below reads its access token
        /// from _accountInfo at call time, so a token changed on that object is picked up by the
        /// next call.
        /// </summary>
        public AliChoiceOrder(MiraviaAccountInfo accountInfo) : base(accountInfo) { }
        /// <summary>
        /// 确认采购单。
        /// </summary>
        public MiraviaResponse<AscpPoConfirmPurchaseOrderResult> ConfirmPurchaseOrder(AscpPoConfirmPurchaseOrderRequest request)
        {
            // The first argument is the platform method name that selects the endpoint, and the
            // token ties the call to this account.
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.confirmPurchaseOrder", _accountInfo.AccessToken);
            // The whole request object becomes a single JSON string under the key param0 rather
            // than separate fields, so each DTO property name turns into a JSON key inside that
            // one value.
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            // Post is given the result type, so the reply comes back wrapped as MiraviaResponse of
            // that type.
            return keyValues.Post<AscpPoConfirmPurchaseOrderResult>();
        }
        /// <summary>
        /// 创建自提订单
        /// </summary>
        public MiraviaResponse<AscpPoCreatePickupOrderResult> CreatePickupOrder(AscpPoCreatePickupOrderRequest request)
        {
            // Same pattern as ConfirmPurchaseOrder; only the method name and the request and
            // result types differ.
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.createPickupOrder", _accountInfo.AccessToken);
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            return keyValues.Post<AscpPoCreatePickupOrderResult>();
        }
        /// <summary>
        /// 创建自提入库单的单件SKU唛头标签. 调用该接口后, 需要调用queryCreateShippingMarkPdf接口获取PDF下载链接
        /// </summary>
        public MiraviaResponse<AscpPoCreatePickupShippingMarkPdfResult> CreatePickupShippingMarkPdf(AscpPoCreatePickupShippingMarkPdfRequest request)
        {
            // This call only starts the label job; the download link comes from
            // QueryCreateShippingMarkPdf with its own request.
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.createPickupShippingMarkPdf", _accountInfo.AccessToken);
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            return keyValues.Post<AscpPoCreatePickupShippingMarkPdfResult>();
        }
        /// <summary>
        /// 创建商品条码.
        /// </summary>
        public MiraviaResponse<AscpPoCreateScItemBarcodePdfResult> CreateScItemBarcodePdf(AscpPoCreateScItemBarcodePdfRequest request)
        {
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.createScItemBarcodePdf", _accountInfo.AccessToken);
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            return keyValues.Post<AscpPoCreateScItemBarcodePdfResult>();
        }
        /// <summary>
        /// 查询采购单明细。根据采购单号，查看该采购单明细数据。
        /// </summary>
        public MiraviaResponse<AscpPoItemQueryResult> ItemQuery(AscpPoItemQueryRequest request)
        {
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.item.query", _accountInfo.AccessToken);
            // Unlike most methods here, the JSON goes under purchase_order_item_query instead of
            // param0, so keep this key as is when copying from neighboring methods.
            keyValues.AddApiParameter("purchase_order_item_query", JSON.ToJSON(request));
            return keyValues.Post<AscpPoItemQueryResult>();
        }
        /// <summary>
        /// 查询发货地址列表
        /// </summary>
        public MiraviaResponse<MerchantAddressListResult> MerchantAddressList(MerchantAddressListRequest request)
        {
            ApiUtils keyValues = new ApiUtils("aliexpress.merchant.Address.list", _accountInfo.AccessToken);
            // This endpoint takes its JSON under the key param, not param0.
            keyValues.AddApiParameter("param", JSON.ToJSON(request));
            return keyValues.Post<MerchantAddressListResult>();
        }
        /// <summary>
        /// 查询采购单列表
        /// </summary>
        public MiraviaResponse<AscpPoPageQueryResult> PageQuery(AscpPoPageQueryRequest request)
        {
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.pageQuery", _accountInfo.AccessToken);
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            return keyValues.Post<AscpPoPageQueryResult>();
        }
        /// <summary>
        /// 查询入库单 商品SKU唛头标签PDF链接
        /// </summary>
        public MiraviaResponse<AscpPoQueryCreateShippingMarkPdfResult> QueryCreateShippingMarkPdf(AscpPoQueryCreateShippingMarkPdfRequest request)
        {
            // Second half of the label flow started by CreatePickupShippingMarkPdf.
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.query.createShippingMarkPdf", _accountInfo.AccessToken);
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            return keyValues.Post<AscpPoQueryCreateShippingMarkPdfResult>();
        }
        /// <summary>
        /// 查询自提订单
        /// </summary>
        public MiraviaResponse<AscpPoQueryPickupOrderResult> QueryPickupOrder(AscpPoQueryPickupOrderRequest request)
        {
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.queryPickupOrder", _accountInfo.AccessToken);
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            return keyValues.Post<AscpPoQueryPickupOrderResult>();
        }
        /// <summary>
        /// 创建自配送入库单
        /// </summary>
        /// <param name="request">请求参数</param>
        public MiraviaResponse<AscpPoSelfdeliveryResult> AscpPoSelfdelivery(AscpPoSelfdeliveryRequest request)
        {
            // Creates a self-delivery inbound order; AscpPoUpdateSelfdelivery and
            // AscpPoQuerysSelfdelivery below change and read such orders with the same single-JSON
            // parameter.
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.selfdelivery", _accountInfo.AccessToken);
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            return keyValues.Post<AscpPoSelfdeliveryResult>();
        }
        /// <summary>
        /// 创建自配送入库单的商品单件SKU唛头标签 API---ascp.po.printSelfDeliveryMarkPdf
        /// </summary>
        /// <param name="request">请求参数</param>
        public MiraviaResponse<AscpPoPrintSelfDeliveryMarkPdfResult> AscpPoPrintSelfDeliveryMarkPdf(AscpPoPrintSelfDeliveryMarkPdfRequest request)
        {
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.printSelfDeliveryMarkPdf", _accountInfo.AccessToken);
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            // This is the only method in this class that sends with Get instead of Post; the JSON
            // payload is still added the same way.
            return keyValues.Get<AscpPoPrintSelfDeliveryMarkPdfResult>();
        }
        /// <summary>
        /// 更新自配送入库单
        /// </summary>
        /// <param name="request">请求参数</param>
        public MiraviaResponse<AscpPoUpdateSelfdeliveryResult> AscpPoUpdateSelfdelivery(AscpPoUpdateSelfdeliveryRequest request)
        {
            // Same param0 layout as the create call, with its own request type.
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.updateSelfdelivery", _accountInfo.AccessToken);
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            return keyValues.Post<AscpPoUpdateSelfdeliveryResult>();
        }
        /// <summary>
        /// 查询自配送入库单
        /// </summary>
        /// <param name="request">请求参数</param>
        public MiraviaResponse<AscpPoQuerysSelfdeliveryResult> AscpPoQuerysSelfdelivery(AscpPoQuerysSelfdeliveryRequest request)
        {
            // The method name string must match exactly as written, including querysSelfdelivery.
            ApiUtils keyValues = new ApiUtils("aliexpress.ascp.po.querysSelfdelivery", _accountInfo.AccessToken);
            keyValues.AddApiParameter("param0", JSON.ToJSON(request));
            return keyValues.Post<AscpPoQuerysSelfdeliveryResult>();
        }
    }
}
