using System;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Receive info keyed by order ID only, with no shop argument. Delete takes no key and removes
    /// every order's entry.
    /// </summary>
    public interface IOrderOaidInfo
    {
        /// <summary>
        /// 查询订单OAID信息
        /// </summary>
        /// <param name="orderId">订单编号</param>
        AliOrderReceiveInfo Query(Int64 orderId);

        /// <summary>
        /// 保存订单OAID信息
        /// </summary>
        Boolean Save(AliOrderReceiveInfo info);

        /// <summary>
        /// 删除所有订单的OAID信息
        /// </summary>
        Boolean Delete();
    }
}
