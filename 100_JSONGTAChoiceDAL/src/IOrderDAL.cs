/*
 * Declares the order store: listing and fetching orders filtered by member marks, existence checks
 * by purchase order number, add, update and delete, and single-field updates keyed by local id.
 * Download time is tracked for each shop.
 */
using System;
using System.Collections.Generic;

namespace JSON.GTA.Choice.DAL
{
    /// <summary>
    /// 采购单
    /// </summary>
    public interface IOrderDAL
    {
        List<Choice.Entity.ChoiceOrder> GetOrderList(GTA.API.Contract.MemberMark[] marks, Choice.Entity.ChoiceOrderFilter orderFilter);

        Choice.Entity.ChoiceOrder GetOrder(API.Contract.MemberMark[] marks, string purchaseOrderNo);

        bool Exist(string purchaseOrderNo);

        bool AddOrder(Choice.Entity.ChoiceOrder order);

        bool UpdateOrder(Choice.Entity.ChoiceOrder order);


        bool ShiftDelete(Choice.Entity.ChoiceOrder order);

        bool UpdateLocalRemark(int localId, string value);

        /// <summary>
        /// 批量设置订单的标记
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        bool SetMark(Dictionary<int, IList<GTA.API.Contract.MemberMark>> dic);


        bool UpdateLocalState(int localId, Choice.Entity.OrderLocalState localState);

        /// <summary>
        /// The return type is nullable, so a shop with no recorded download time can be reported as
        /// null.
        /// </summary>
        DateTime? GetDownloadTime(int shopId);


        bool UpdateDownloadTime(int shopId, DateTime time);


        bool UpdateHasPacket(int LocalId, bool hasPacket);

        /// <summary>
        /// 修改采购单商品信息
        /// </summary>
        bool UpdateOrderProduct(Choice.Entity.ChoiceOrder order);

    }
}
