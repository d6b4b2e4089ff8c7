using System;
using System.Collections.Generic;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Logistics store. It holds its own connection string, which callers set before use, and does
    /// not derive from IBaseDAL. A way is identified either by its auto ID or by its display name
    /// paired with its service name.
    /// </summary>
    public interface ILogisticsDAL
    {
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        String ConnectionString { get; set; }

        /// <summary>
        /// 获取所有的物流渠道
        /// </summary>
        /// <returns>物流渠道列表</returns>
        IEnumerable<MemberAliLogisticsWay> GetAllLogistics();

        /// <summary>
        /// 删除所有的服务器物流数据源
        /// </summary>
        void DelServerLogisticses();

        /// <summary>
        /// 删除物流
        /// </summary>
        /// <param name="ID">物流自增ID</param>
        bool DeleteLogistics(int ID);

        /// <summary>
        /// 根据服务名称和显示名称确定唯一物流
        /// </summary>
        /// <param name="display_name">物流的名称</param>
        /// <param name="service_name">物流服务的名称</param>
        /// <returns>物流</returns>
        MemberAliLogisticsWay GetLogistics(string display_name, string service_name);
    }
}
