using JSON.GTA.Ali.DAL;
using JSON.GTA.Ali.Entity;
using System.Collections.Generic;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Order rules store. Reads filter by state, name and a filter list; deletes use the int rule
    /// ID.
    /// </summary>
    public interface IOrderRulesDAL
    {
        /// <summary>
        ///  查询订单规则数据
        /// </summary>
        /// <param name="state">订单规则状态</param>
        /// <param name="name">规则名称</param>
        /// <param name="Filters">过滤条件</param>
        AliOrderRules[] GetOrdertRuless(OrderRulesState state, string name, List<OrderFilter> Filters);

        /// <summary>
        /// 根据规则ID删除规则
        /// </summary>
        /// <param name="id">规则ID号</param>
        bool DeleteOrdertRuless(int id);

        /// <summary>
        /// 保存订单规则记录
        /// </summary>
        bool InsertOrdertRuless(AliOrderRules aliOrderRules);
    }
}
