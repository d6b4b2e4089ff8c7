using System;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Ali.Entity.Basic;
using JSON.GTA.Entity;
using System.Collections.Generic;
using JSON.GTA.Entity.LogisticsRule;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 速卖通订单操作命令
    /// </summary>
    public interface IOrderApi
    {
        /// <summary>
        /// 延长买家收货时间
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="orderId">订单ID</param>
        /// <param name="day">延长天数</param>
        bool ExtendsBuyerAcceptGoodsTime(
            OnlineShop currentShop,
            long orderId,
            int day);

        /// <summary>
        /// 根据订单ID查找订单
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        AliOrder GetOrderByOrderId(OnlineShop currentShop, long orderId);

        /// <summary>
        /// 查询单个已发货订单的物流详情
        /// </summary>
        /// <param name="onlineShop">当前账号</param>
        /// <param name="orderId">订单编码</param>
        /// <returns>物流详情</returns>
        TrackingInfo[] GetOrderTackingInfoByOrderId(OnlineShop onlineShop, long orderId);

        /// <summary>
        /// 查找订单  
        /// </summary>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期(如时间跨度大于30seconds 则开始时间无效)</param>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="state">订单状态</param>
        /// <param name="totalPage">总页数</param>
        /// <param name="currentPage">页码</param>
        /// <returns>订单集合</returns>
        AliOrder[] GetOrderList(      
          OnlineShop currentShop,
          DateTime startDate,
          DateTime endDate,
          AliOrderState? state,
          out int totalPage,
          int currentPage, bool isHighSpeed = false);

        /// <summary>
        /// 批量查询订单
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="orderIds"></param>
        /// <param name="state"></param>
        /// <param name="totalPage"></param>
        /// <param name="currentPage">页码</param>
        /// <returns></returns>
        AliOrder[] GetOrders(
            OnlineShop currentShop,
            long[] orderIds,
            AliOrderState? state,
            out int totalPage,
            int currentPage = 1, DateTime? start = null, DateTime? end = null, bool isLoadProduct = false,bool isSyncMsgCount = false, bool isHighSpeed = false);

        /// <summary>
        /// 查询评价订单
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageCount"></param>
        /// <returns></returns>
        long[] GetSellerEvaluationOrderList(OnlineShop currentShop, int pageIndex, int pageSize, out int pageCount);

        /// <summary>
        ///获取卖家对买家评价列表
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="orderIds"></param>
        /// <returns></returns>
        EvaluationListorderevaluationGetModel[] EvaluationListorderevaluationGet(OnlineShop currentShop, long[] orderIds);

        /// <summary>
        /// 获取卖家对买家评价信息
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        EvaluationOrder GetEvaluationOrder(OnlineShop currentShop, long orderId);

        /// <summary>
        /// 查询收件人信息
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="buyerId">买家ID</param>
        /// <returns></returns>
        AliOrder QueryRecipientInformation(OnlineShop currentShop, long buyerId);

        /// <summary>
        /// 查询买家等级
        /// </summary>
        /// <param name="buyerId">买家id</param>
        /// <returns></returns>
        string[] QueryAccountLevel(OnlineShop currentShop,params string[] buyerId);

        /// <summary>
        /// 产品信息查询
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="productId">产品Id</param>
        /// <returns></returns>
        AliProduct QueryProductInfo(OnlineShop currentShop, long productId);

        /// <summary>
        /// 创建或修改买家反馈评价
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="orderId">订单编号</param>
        /// <param name="score">评分 100是好评 200是中评 300是差评</param>
        /// <param name="feedbackContent">评论内容</param>
        /// <returns></returns>
        bool SaveSellerFeedback(OnlineShop currentShop, long orderId, int score, string feedbackContent);

        /// <summary>
        /// 物流设置
        /// </summary>
        /// <param name="order">物流信息</param>
        void SelectedLogistics(AliOrder order, List<LogistucsChannelRuleModel> filters, bool isUpdate = true);

        /// <summary>
        /// 批量查询订单
        /// </summary>
        /// <param name="onlineShop"></param>
        /// <param name="orders"></param>
        /// <returns></returns>
        AliOrder[] BatchGetOrderByIds(OnlineShop onlineShop, AliOrder[] orders);

        /// <summary>
        /// 多语言设置
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="isLoadProduct"></param>
        /// <param name="pro"></param>
        void SetProductDeclare(OnlineShop currentShop, bool isLoadProduct, AliOrderProduct pro);

        /// <summary>
        /// 获取税金
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        string GetTax(OnlineShop currentShop);

        /// <summary>
        /// 获取地址(包含地址详细信息，用于数据更换)（任何订单状态情况下）
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="orderId">订单Id</param>
        /// <param name="oaid">订单地址Id</param>
        /// <returns></returns>
        AliOrderReceiveInfo GetReceiveInfo(OnlineShop currentShop, long orderId, string oaid);

        /// <summary>
        /// 获取订单地址
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        AliOrderReceiveInfo GetOrderAddress(OnlineShop shop, long orderId);
    }
}
