using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;


namespace JSON.GTA.Ali.DAL
{
   /// <summary>
   /// Archive store for orders, addressed by year, shop ID and order ID. GetOrderById and the
   /// delete methods all take that triple, so one order ID alone does not pick out a row. SaveOrder
   /// takes the shop as an argument rather than from IBaseDAL.
   /// </summary>
   public interface IArchiveDAL
   {
       /// <summary>
       /// 保存订单
       /// </summary>
       /// <param name="aliOrder">订单</param>
       /// <returns>执行结果</returns>
       bool SaveOrder(AliOrderTemp aliOrder,OnlineShop shop,bool isFile=false);

       /// <summary>
       /// 查询订单
       /// </summary>
       /// <param name="searchInfo">搜索条件</param>
       /// <param name="index">当前页</param>
       /// <param name="pageSize">页大小</param>
       /// <param name="total">总共符合搜索条件的记录</param>
       /// <returns>当前页符合搜索的记录</returns>
       List<ArchiveOrderInfo> QueryArchiveOrders(AliOrderArchiveSeach searchInfo, int index, int pageSize, out int total);

       /// <summary>
       /// 根据订单ID查询订单
       /// </summary>
       /// <param name="year">订单年份</param>
       /// <param name="shopId">商铺ID</param>
       /// <param name="orderId">订单ID</param>
       /// <returns>订单</returns>
       AliOrderTemp GetOrderById(int year,int shopId,long orderId);

       /// <summary>
       /// Lists the archive tables known to the store, one ArchiveDBInfo each.
       /// </summary>
       List<ArchiveDBInfo> GetAllArchiveTable();

       /// <summary>
       /// 根据一个记录更新所有订单
       /// </summary>
       /// <param name="order">订单记录</param>
       /// <param name="shop">订单所属商铺</param>
       /// <returns>系统结果</returns>
       bool Migration(AliOrder order, OnlineShop shop);

       /// <summary>
       /// Unlike QueryArchiveOrders, this takes no filter or paging arguments and reports no total.
       /// </summary>
       List<ArchiveOrderInfo> QueryArchiveOrder();

       /// <summary>
       /// Key order here is year, orderId, shopId, which differs from GetOrderById (year, shopId,
       /// orderId). Check the argument order at each call site.
       /// </summary>
       bool DeleteArchiveOrderRecord(int year, long orderId, int shopId);

       /// <summary>
       /// Same key order as DeleteArchiveOrderRecord: year, orderId, shopId.
       /// </summary>
       bool DeleteArchiveOrder(int year, long orderId, int shopId); 
   }
}
