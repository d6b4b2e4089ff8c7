using System;
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;
using System.Data.SQLite;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Order store. Every call takes the shop explicitly, so one instance can serve several shops.
    /// Per its own docs, GetOrderList returns an empty list, never null. GetOrder and
    /// GetOrderPacketInfo treat null marks or logistics ways as "no filter", while the list queries
    /// return only orders whose mark and way appear in the arrays given. UpdateOrderForSplit has
    /// two overloads that both end in an AliOrder parameter named ParentOrder, beside parentOrder.
    /// The three-argument call binds to the overload whose ParentOrder defaults to null.
    /// DeleteOrderArchive is documented as moving orders rather than deleting them. Several update
    /// methods take params arrays, so a call with no items is legal.
    /// </summary>
    public interface IMSOrderDAL
    {

        /// <summary>
        /// 获取最后加载的订单时间
        /// </summary>
        /// <param name="currentShop">当前商铺</param>
        /// <returns>最后加载订单的时间</returns>
        DateTime GetLastTimeLoadOrderDate(OnlineShop currentShop);

        /// <summary>
        /// 查询所有订单
        /// </summary>
        /// <param name="currentShop">当前登录账户</param>
        /// <param name="marks">订单对应的mark列表（只返回列表中存在的）</param>
        /// <param name="logisticsWays">订单对应的物流渠道信息列表（只返回列表中存在的）</param>
        /// <param name="startDatetime">订单的起止时间</param>
        /// <returns>满足搜索条件的列表（如果没有则返回空的列表，而非空引用）</returns>
        IList<AliOrder> GetOrderList(OnlineShop currentShop, MemberMark[] marks, MemberAliLogisticsWay[] logisticsWays, DateTime startDatetime);

        /// <summary>
        /// 按照指定日期查询指定标示和物流信息的订单列表
        /// </summary>
        /// <param name="currentShop">当前登陆的商铺账户</param>
        /// <param name="marks">订单对应的mask列表</param>
        /// <param name="logisticsWays">订单物流渠道列表</param>
        /// <param name="lastLoadOrderDate">订单的起止时间（不包含时间）</param>
        /// <returns>满足条件的订单</returns>
        IList<AliOrder> GetArchiveOrderList(OnlineShop currentShop, MemberMark[] marks, MemberAliLogisticsWay[] logisticsWays, DateTime? lastLoadOrderDate);

        /// <summary>
        /// 获取海外仓发货订单列表
        /// </summary>
        /// <param name="currentShop">登录帐号</param>
        /// <param name="marks">只查询该小红旗列表的订单</param>
        /// <param name="logisticsWays">只查询该列表中物流的订单</param>
        /// <param name="lastLoadOrderDate">最后一次加载的订单的时间（从这一天开始找）</param>
        /// <param name="endTime">最终显示的时间（到着一天结束）</param>
        /// <returns>发货订单列表</returns>
        IList<AliOrder> GetSendOrderList(OnlineShop currentShop, MemberMark[] marks, MemberAliLogisticsWay[] logisticsWays, DateTime lastLoadOrderDate, DateTime? endTime);

        /// <summary>
        /// 将订单插入本地数据库
        /// </summary>
        /// <param name="currentShop">当前登录帐号</param>
        /// <param name="order">订单</param>
        /// <returns>操作结果</returns>
        Boolean AddOrder(OnlineShop currentShop, AliOrder order);

        /// <summary>
        /// 将订单更新到本地数据库
        /// </summary>
        /// <param name="currentShop">当前登录帐户</param>
        /// <param name="order">订单</param>
        /// <returns>订单操作结果</returns>
        Boolean UpdateOrder(OnlineShop currentShop, AliOrder order);

        /// <summary>
        /// 根据订单ID、订单类型ID更新成本价
        /// </summary>
        /// <param name="currentShop">当前登录账户</param>
        /// <param name="orderProduct">订单类型</param>
        /// <returns>操作结果</returns>
        Boolean UpdateProductUnitCost(OnlineShop currentShop, AliOrderProduct orderProduct);

        /// <summary>
        /// 根据订单类型ID更新仓库编码
        /// </summary>
        /// <param name="currentShop">当前登录账户</param>
        /// <param name="productID">订单类型ID</param>
        /// <param name="storeCode">仓库编码</param>
        /// <returns>操作结果</returns>
        Boolean UpdateProductStoreCode(OnlineShop currentShop, int productID, String storeCode);

        /// <summary>
        /// 根据订单类型ID 更新订单类型的重量
        /// </summary>
        /// <param name="currentShop">当前登录帐户</param>
        /// <param name="orderProdcut">订单</param>
        /// <param name="weight">单个重量</param>
        /// <returns>操作结果</returns>
        bool UpdateOrderProductWeight(OnlineShop currentShop, AliOrderProduct orderProdcut, double weight);

        /// <summary>
        /// 更新所有订单类型的优选物流渠道字段
        /// </summary>
        /// <param name="currentShop">当前登录账户</param>
        /// <param name="orders">订单列表</param>
        /// <returns>操作结果</returns>
        bool UpdateOrderPreferredChannel(OnlineShop currentShop, params AliOrder[] orders);

        /// <summary>
        /// 彻底删除订单
        /// </summary>
        /// <param name="currentShop">当前登录账户</param>
        /// <param name="order">给定订单（需要删除的订单）</param>
        /// <returns>操作结果</returns>
        Boolean ShiftDelete(OnlineShop currentShop, AliOrder order);

        /// <summary>
        /// 更新本地备注
        /// </summary>
        /// <param name="currentShop">当前登录账户</param>
        /// <param name="order">订单</param>
        /// <param name="value">更新值</param>
        void UpdateLocalRemark(OnlineShop currentShop, AliOrder order, String value);

        /// <summary>
        /// 设置订单市场对应的旗标
        /// </summary>
        /// <param name="currentShop">当前登录账户</param>
        /// <param name="dic">订单ID对应标示的字典</param>
        /// <returns>操作结果</returns>
        Boolean SetMark(OnlineShop currentShop, Dictionary<Int64, IList<MemberMark>> dic);

        /// <summary>
        /// 设置订单本地状态
        /// </summary>
        /// <param name="currentShop">当前登录的商铺信息</param>
        /// <param name="orders">需要设置的订单列表</param>
        /// <param name="localState">需要设置的订单状态</param>
        /// <returns>操作结果</returns>
        Boolean SetLocalState(OnlineShop currentShop, IEnumerable<AliOrder> orders, AliOrderLocalState localState);

        /// <summary>
        /// 设置订单本地状态
        /// </summary>
        /// <param name="currentShop">当前登录的商铺信息</param>
        /// <param name="orders">需要设置的订单列表</param>
        /// <param name="localState">需要设置的订单状态</param>
        /// <returns>操作结果</returns>
         Boolean SetLocalState(OnlineShop currentShop, AliOrder orders, AliOrderLocalState localState);

         /// <summary>
         /// 更新订单的错误信息
         /// </summary>
         /// <param name="currentShop">当前商铺信息</param>
         /// <param name="orderPacketInfo">物流包裹信息</param>
         /// <returns>操作结果</returns>
         bool UpdateOrderPacketErrorMessage(OnlineShop currentShop, OrderPacketInfo orderPacketInfo);

         /// <summary>
         /// 拆分物流包裹
         /// </summary>
         bool SplitPacket(OnlineShop currentShop, OrderPacketInfo orderPacketInfo, OrderPacketInfo newPacketInfo);
         /// <summary>
         /// 新增物流包裹
         /// </summary>
         bool DeletePacketAndAddNewOrderPacket(OnlineShop currentShop, long[] PacketID, OrderPacketInfo opi);

         /// <summary>
         /// 更新数据库信息
         /// </summary>
         bool UpdatePackageInfo2(OnlineShop currentShop, params OrderPacketInfo[] package);

         /// <summary>
         /// 修改订单的线上状态
         /// </summary>
         bool UpdateOrderOnlineState(OnlineShop currentShop, AliOrderState aliOrderState, params long[] localId);


         /// <summary>
         /// 修改订单的线上状态
         /// </summary>
         bool UpdateOrderNewOnlineState(OnlineShop currentShop, AliOrderState aliOrderState, params long[] localId);

         /// <summary>
         /// 更新包裹发货次数
         /// </summary>
         bool UpdatePackageDeliveryCount(OnlineShop currentShop, Int64 packageId, int deliveryCount, string message);

         /// <summary>
         /// 修改收货人信息
         /// </summary>
         void UpdateContact(OnlineShop currentShop, AliOrder Value, string ContactName, string DetailAddress, string DetailAddress1, string City, string Province, string Country, string CountryCode, string Mobile, string PhoneCountry, string PhoneArea, string PhoneNumber, string Fax, string ZIP, String oaid);

         /// <summary>
         /// 设置缺货数量
         /// </summary>
         bool SetOutOfStockNum(OnlineShop currentShop, PacketOrderProduct pop, int Num);

         /// <summary>
         /// 添加订单产品
         /// </summary>
         int AddOrderProduct(OnlineShop currentShop, AliOrder addedOrder, OrderPacketInfo destpkinfo, AliOrderProduct oproduct);

         /// <summary>
         /// 修改数据库订单产品信息
         /// </summary>
         bool UpdateOrderProduct(OnlineShop currentShop, AliOrder order, AliOrderProduct orderProduct, IList<OrderPacketInfo> addedPackets, Dictionary<OrderPacketInfo, PacketOrderProduct> removePackets, Dictionary<OrderPacketInfo, PacketOrderProduct> updatePackets);

         /// <summary>
         /// 移除产品
         /// </summary>
         bool RemoveProduct(OnlineShop currentShop, AliOrder destOrder, AliOrderProduct orderProduct, IList<OrderPacketInfo> removedPackets, IList<OrderPacketInfo> updatePackets);

         /// <summary>
         /// 设置构件属性
         /// </summary>
         void SetOrderInfo(OnlineShop currentShop, AliOrder aliOrder, MemberMark[] markArray);

         /// <summary>
         /// 更新订单类型的产品来源URL
         /// </summary>
         /// <param name="currentShop">当前登录账户</param>
         /// <param name="product">订单类型ID</param>
         /// <param name="sourceUrl">来源URL</param>
         /// <returns>操作结果</returns>
         bool UpdateProductSoureUrl(OnlineShop currentShop, AliOrderProduct product, string sourceUrl);

         /// <summary>
         /// 获取本地买家的信息
         /// </summary>
         IList<BuyerPersonInfo> GetAllBuyerPersonInfo(OnlineShop currentShop);
         /// <summary>
         /// 修改买家信息并保存
         /// </summary>
         void UpdateBuyer(OnlineShop currentShop, BuyerPersonInfo buyer);

         /// <summary>
         /// 更新包裹的物流信息
         /// </summary>
         bool UpdatePackageInfo(OnlineShop currentShop, Int64 packageId, string packageCode, string trackingNumber, string logisticsCompany, string logisticsWayDisplayName, string logisticsWayServiceName, string logisticsMemo, string trackingWebsite, double? weight, double? freight, double declareValue, string postAccountId, string postAccountName, string postAccountAddress, string returnPostOffice, string drpError, string freightCurrency, string logisticsCarrier, DateTime trackingExpirationTime, string actualCarrier);

         /// <summary>
         /// 更新物流包裹的本地交运、未交运信息
         /// </summary>
         bool UpdatePackageInfos(OnlineShop onlineShop, OrderPacketInfo[] orderPackets, Boolean isUpdatePackPro = true);

         /// <summary>
         /// 更新物流包裹的本地交运、未交运信息
         /// </summary>
         bool UpdatePackageInfosReceiptMark(OnlineShop onlineShop, OrderPacketInfo[] orderPackets);

         /// <summary>
         /// 更新包裹发货物流时间、发货时间
         /// </summary>
         /// <param name="currentShop">当前帐户</param>
         bool UpdatePackageLogisticsDeliveryTime(OnlineShop currentShop, Int64 packageId, DateTime deliveryTime);
         /// <summary>
         /// 更新包裹的重量信息
         /// </summary>
         bool UpdatePackageWeight(OnlineShop currentShop, Int64 packageId, string packageCode, double? weight);
         /// <summary>
         /// 更新订单的留言与未读留言数
         /// </summary>
         bool UpdateOrderMsgCount(OnlineShop currentShop, Int64 orderId, int count, int readCount);
         /// <summary>
         /// 更新订单的留言与未读留言数
         /// </summary>
         bool UpdateBuyerMsgCount(OnlineShop currentShop, String buyerId, int count, int readCount);
         /// <summary>
         /// 设置用户的等级信息
         /// </summary>
         bool SetBuyerGroup(OnlineShop currentShop, string buyerId, Int64 buyerGroupId);

         /// <summary>
         /// 更新合并订单
         /// </summary>
         bool UpdateOrderForMerger(OnlineShop currentShop, AliOrder mergeredOrder, AliOrder[] mergerOrderList);

         /// <summary>
         /// 拆分订单
         /// </summary>
         /// <param name="ParentOrder">合并订单</param>
         bool UpdateOrderForSplit(OnlineShop currentShop, AliOrder parentOrder, AliOrder ParentOrder = null);

         /// <summary>
         /// 上传大量拆分订单
         /// </summary>
         bool UpdateOrderForSplit(OnlineShop currentShop, AliOrder parentOrder, AliOrder[] aliOrders, AliOrder ParentOrder);

         /// <summary>
         /// 更新订单类型的SKU字段
         /// </summary>
         /// <param name="currentShop">当前登录的商铺账户</param>
         /// <param name="orderProductSqlId">订单类型的数据库ID</param>
         /// <param name="skuString">订单类型的SKU字符串</param>
         /// <returns>操作结果</returns>
         bool UpdateOrderProductForSku(OnlineShop currentShop, Int32 orderProductSqlId, String skuString);

         /// <summary>
         /// 查询指定订单
         /// </summary>
         /// <param name="currentShop">当前登录帐号</param>
         /// <param name="marks">订单对应的小红旗(如果为null则表示包含所有的订单小红旗在内)</param>
         /// <param name="logisticsWays">订单对应的物流渠道(如果为null则表示包含所有的订单对应的物流渠道在内)</param>
         /// <param name="orderID">订单编号</param>
         /// <returns>返回订单</returns>
         AliOrder GetOrder(OnlineShop currentShop, MemberMark[] marks, MemberAliLogisticsWay[] logisticsWays, Int64 orderID);

         /// <summary>
         /// 获取指定订单下指定物流单号的订单列表
         /// </summary>
         /// <param name="currentShop">当前登录账户</param>
         /// <param name="marks">订单对应的小红旗(如果为null则表示包含所有的订单小红旗在内) </param>
         /// <param name="logisticsWays">订单对应的物流渠道(如果为null则表示包含所有的订单对应的物流渠道在内)</param>
         /// <param name="TRACKINGNUMBER">需要查询的物流厂商的物流单号</param>
         /// <param name="LogisticsOrderCode">需要查询的物流商的订单编号</param>
         /// <returns>符合需求的订单</returns>
         OrderPacketInfo[] GetOrderPacketInfo(OnlineShop currentShop, MemberMark[] marks, MemberAliLogisticsWay[] logisticsWays, string TRACKINGNUMBER, string LogisticsOrderCode);

         /// <summary>
         /// 判断刷新是否存在订单
         /// </summary>
         /// <param name="currentShop">当前登录帐号</param>
         /// <param name="orderId">订单ID</param>
         /// <returns>操作结果</returns>
         Boolean Exist(OnlineShop currentShop, Int64 orderId);

         /// <summary>
         /// 只更新刷新或者loadMore部分的字段信息
         /// </summary>
         bool UpdateBasisOrder(OnlineShop currentShop, AliOrder newValue);

         /// <summary>
         /// 根据productid获取对应的产品参考信息
         /// </summary>
         /// <param name="currentShop">当前登录的商铺</param>
         /// <param name="childOrderID">productI的ID</param>
         /// <returns>产品参考信息</returns>
         AliProductRefrence GetProductRefrenceByProductId(OnlineShop currentShop, Int64 childOrderID);

         /// <summary>
         /// 将订单转移到订单区域
         /// </summary>
         /// <param name="currentShop">当前帐户</param>
         /// <param name="orders">需要转移的订单</param>
         /// <returns>查询结果</returns>
         bool DeleteOrderArchive(OnlineShop currentShop, params AliOrder[] orders);

         /// <summary>
         /// 查询本年度今天前未归档订单
         /// </summary>
         /// <param name="currentShop">当前商铺</param>
         /// <param name="pageSize">页大小</param>
         /// <returns>当前页的记录</returns>
         List<AliOrder> GetOrderArchive(OnlineShop currentShop, int pageSize);

         /// <summary>
         /// 更新买家的本地信息
         /// </summary>
         /// <param name="currentShop">当前商铺</param>
         /// <param name="buyerId">买家的ID</param>
         /// <param name="reportTotalCount">黑名单数量</param>
         /// <returns>操作结果</returns>
         Boolean UpdateBuyerBlackListCount(OnlineShop currentShop, String buyerId, int reportTotalCount);

         /// <summary>
         /// 保存买家的信息
         /// </summary>
         /// <param name="personInfo">要保存的买家实体</param>
         void SaveBuyerInfo(BuyerPersonInfo personInfo);

         /// <summary>
         /// 保存订单备注
         /// </summary>
         /// <param name="shop">登录帐户</param>
         /// <param name="orderId">订单ID</param>
         /// <param name="remark">订单备注</param>
         /// <returns>保存结果</returns>
         bool SaveOrderRemark(OnlineShop shop, Int64 orderId, String remark);

         /// <summary>
         /// 保存删除订单操作记录
          /// </summary>
         bool SaveDeleteOrderRecord(OnlineShop shop, Int64 orderId);
         /// <summary>
         /// 获取删除订单操作记录
         /// </summary>
         Int64[] GetDeleteOrderRecord(OnlineShop shop);

         /// <summary>
         /// 删除删除订单操作记录
         /// </summary>
         bool DeleteOrderRecord(OnlineShop shop, Int64 orderId);
         /// <summary>
         /// 保存物流单历史物流单号
         /// </summary>
         bool SavePackOldTrackinfos(OnlineShop shop, SellerDeliveryModel[] orderPacketSendInfos);

         /// <summary>
         /// 保存交运记录
         /// </summary>
         bool SaveAliSubmitRecord(OnlineShop shop, params AliSubmitRecord[] aliSubmitRecord);
         /// <summary>
         /// 根据orderID查询交运记录
         /// </summary>
         List<AliSubmitRecord> SelectSubmitRecordOrderID(OnlineShop shop,Int64 OrderID);
         /// <summary>
         /// 根据packageID查询交运记录
         /// </summary>
         List<AliSubmitRecord> SelectSubmitRecordPackageID(OnlineShop shop, string PackageID);
         /// <summary>
         /// 通过packageID更新交运订单的物流单号
         /// </summary>
         bool UpdateSubmitRecordPackageID(OnlineShop shop, string PackageID, string TrackingNumber);

         /// <summary>
         /// 通过包裹ID及订单中申报设定项的发货仓库对交运订单中的发货仓库进行更新
         /// </summary>
         bool UpdateSubmitRecordWarehouses(OnlineShop shop, List<Tuple<Int64,string>> tuples);

         /// <summary>
         /// 保存操作记录
         /// </summary>
         bool SaveAliOperatingRecord(OnlineShop shop, params OperatingRecordClass[] operatingRecordClass);

         /// <summary>
         /// 查询操作记录
         /// </summary>
         List<OperatingRecordClass> SelectAliOperatingRecord(OnlineShop shop, Int64 orderId);

         /// <summary>
         /// 判断是否存在OrderID是否存在数据库
         /// </summary>
         bool existOrderByOrderID(OnlineShop currentShop, Int64 orderID);

         /// <summary>
         /// 更新订单交运中的物流单
         /// </summary>
         /// <param name="currentShop">当前商铺</param>
         /// <param name="packages">订单</param>
         /// <returns>操作结果</returns>
         Boolean UpdatePackageInfoTRACKINGNUMBER(OnlineShop currentShop, params OrderPacketInfo[] packages);
    }
}
