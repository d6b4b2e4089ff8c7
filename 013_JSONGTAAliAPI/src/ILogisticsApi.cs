using System.Collections.Generic;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Entity.AliWarehouse;
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.Enum.Warehouse;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 物流相关
    /// </summary>
    public interface ILogisticsApi
    {
        /// <summary>
        /// 查询平台onlinelogisticsinfo
        /// </summary>
        /// <returns></returns>
        List<OnlineLogisticsInfo> Getonlinelogisticsinfo(OnlineShop onlineShop, OnlineLogisticsInfoStatus[] statuses, int currentPage, out int totalPage);

        /// <summary>
        /// 查询物流服务商列表
        /// </summary>
        /// <param name="onlineShop"></param>
        /// <param name="locale"></param>
        /// <returns></returns>
        List<LogisticsCarrierModel> GetLogisticsCarriers(OnlineShop onlineShop, string locale);

        /// <summary>
        /// 查询物流自动计算结果
        /// </summary>
        /// <param name="onlineShop">店铺信息</param>
        /// <returns></returns>
        List<AliAutoLogisticsInfo> QueryLogisticsInfo(OnlineShop onlineShop);

        /// <summary>
        /// 获取平台发货地址
        /// </summary>
        /// <returns></returns>
        WarehouseAddressInfo GetLogisticsSellerAddresses(OnlineShop currentShop);

        /// <summary>
        /// 由子订单id获取发货物流服务列表
        /// </summary>
        /// <returns></returns>
        List<OnlineLogisticsService> GetOnlineLogisticsServiceListByOrderId(OnlineShop currentShop, long orderId, double? goodsWeight, int? goodsLength, int? goodsWidth, int? goodsHeight, long?[] childIds);

        /// <summary>
        /// 获取打印面单信息
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="trackingNumberList"></param>
        /// <returns></returns>
        byte[] GetPrintInfos(OnlineShop shopInfo, params string[] trackingNumberList);

        /// <summary>
        /// 获取打印面单信息详情
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="tradeOrderId"></param>
        /// <param name="isGetPrintFieldInfo"></param>
        /// <returns></returns>
        LogisticsInfo[] QueryLogisticsOrderDetail(OnlineShop currentShop,
                                                   long tradeOrderId, bool isGetPrintFieldInfo = true);

        /// <summary>
        /// 根据物流单号和物流公司名称，查询物流跟踪信息
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="serviceName"></param>
        /// <param name="logisticsNo"></param>
        /// <param name="countryCode"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        LogisticsTrackingResult[] QueryTrackingResult(OnlineShop currentShop, string serviceName, string logisticsNo, string countryCode, long orderId);

        /// <summary>
        /// 查询物流跟踪信息
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        List<WlbDomesticLogistics> QureyWlbDomesticLogisticsCompany(OnlineShop currentShop);

        /// <summary>
        /// 获取打印面单信息Byte 
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="trackingNumberList"></param>
        /// <returns></returns>
        byte[] GetPrintByteInfos(OnlineShop shopInfo, params string[] trackingNumberList);

        /// <summary>
        /// OSSPDF
        /// </summary>
        AliOrderPrintData[] LogisticsGetprintinfosByteOss(OnlineShop shopInfo, params string[] trackingNumberList);

        /// <summary>
        /// pdfsCloudPrint
        /// </summary>
        /// <param name="shopInfo"></param>
        /// <param name="isPrintDetail"></param>
        /// <param name="cloudPrints"></param>
        /// <returns></returns>
        List<string> GetpdfsCloudPrint(OnlineShop shopInfo, bool isPrintDetail, PdfsCloudPrint cloudPrints);

        /// <summary>
        /// 获取物流详情
        /// </summary>
        /// <param name="onlineShop"></param>
        /// <param name="orderIds"></param>
        /// <returns></returns>
        List<LogisticsInfo> BatchQuerylogisticsorderdetail(OnlineShop onlineShop, List<long> orderIds);

        /// <summary>
        /// 获取物流订单修改前的发货地址快照
        /// </summary>
        /// <param name="onlineShop">店铺</param>
        /// <param name="orderId">子订单id</param>
        string[] LogisticsGetwlmailingaddresssnapshotdto(OnlineShop onlineShop, long orderId);

        /// <summary>
        /// 新建物流仓库订单
        /// </summary>
        /// <param name="order">仓库订单</param>
        /// <returns>国际物流订单编码</returns>
        BatchCreatewarehouseorder LogisticsCreatewarehouseorder_Single(WarehouseOrder order);

        /// <summary>
        /// 批量发货，支持4种发货方式：线下、在线、线下在线、在线线下
        /// </summary>
        /// <param name="onlineShop"></param>
        /// <param name="sellershipment"></param>
        /// <returns></returns>
        SellershipmentResponse AliexpressLogisticsOrderShipment(OnlineShop onlineShop, OrderPacketSendInfo sellershipment);

        /// <summary>
        /// 物流公告
        /// </summary>
        GtaNotice[] GetLogisticsGetannouncement(OnlineShop currentShop);

        /// <summary>
        /// 更新物流信息，兼顾平台发货，自定义物流线上线下发货
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="orderId">平台子订单</param>
        /// <param name="sendType">发货方式</param>
        /// <param name="description">备注信息</param>
        /// <param name="packageType">打包方式 1.original 2.FBA</param>
        /// <param name="actualCarrier">实际物流公司-只有国内自发的物流修改需要传递，其他传NULL值</param>
        bool NewUpdateShipment(OnlineShop currentShop, long orderId, string oldServiceName, string oldLogisticsNo, string serviceName, string logisticsNo, SendType sendType, string description, string packageType, string actualCarrier, AliOrderProduct[] ChildIds, string trackingWebsite = null);

        /// <summary>
        /// 退后仓物流费
        /// </summary>
        /// <param name="onlineShop"></param>
        /// <param name="tradeOrderId">订单号</param>
        double LogisticsWarehouseQuerydetail(OnlineShop onlineShop, long tradeOrderId);
    }
}
