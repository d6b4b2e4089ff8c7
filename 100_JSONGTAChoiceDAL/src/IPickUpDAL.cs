using System;

using JSON.GTA.API.Contract;

namespace JSON.GTA.Choice.DAL
{
    /// <summary>
    /// Delete keeps the row, per its summary, and takes the local id rather than the pickup order
    /// number.
    /// </summary>
    public interface IPickUpDAL
    {
        /// <summary>
        /// 保存揽货单
        /// </summary>
        /// <param name="order">揽货单</param>
        /// <returns></returns>
        bool Save(Choice.Entity.ChoicePickupOrder order);

        /// <summary>
        /// 更新揽货单信息
        /// </summary>
        /// <param name="order">揽货单</param>
        /// <returns></returns>
        bool Update(Choice.Entity.ChoicePickupOrder order);

        /// <summary>
        /// 逻辑删除揽货单
        /// </summary>
        /// <param name="localId">揽货单本地Id</param>
        /// <returns></returns>
        bool Delete(Int32 localId);


       
        /// <summary>
        /// 查询揽货单
        /// </summary>
        /// <param name="pageIndex">分页下标</param>
        /// <param name="pageSize">分页尺寸</param>
        /// <param name="receiptFilter">过滤条件</param>
        /// <returns></returns>
        ListResult<Choice.Entity.ChoicePickupOrder> Query(Int32 pageIndex, Int32 pageSize, Choice.Entity.PickupOrderFilter receiptFilter);
    }
}
