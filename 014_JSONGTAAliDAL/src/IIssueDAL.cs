using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using System;
using System.Collections.Generic;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Issue store. Most calls take no shop; only DeleteAllIssureOrder and UpdateLocalRemark are
    /// given a shop ID. GetAllIssueInfo is given the mark list to apply to the issues it returns.
    /// </summary>
    public interface IIssueDAL
    {
        /// <summary>
        /// 保存问题单信息
        /// </summary>
        /// <param name="issueInfo">问题单对象</param>
        bool SaveIssueInfo(AliIssueInfo issueInfo);

        /// <summary>
        /// 更新问题单信息
        /// </summary>
        /// <param name="issueInfo">问题单对象</param>
        bool UpdateIssueInfo(AliIssueInfo issueInfo);

        /// <summary>
        /// 获取问题单信息
        /// </summary>
        /// <returns>问题单列表</returns>
        AliIssueInfo[] GetAllIssueInfo(MemberMark[] marks);

        /// <summary>
        /// 删除问题单信息
        /// </summary>
        /// <param name="issueID">问题单Id</param>
        bool DeleteIssueInfo(Int64 issueID);

        /// <summary>
        /// 删除该商铺所有的问题单
        /// </summary>
        /// <param name="shopId">商铺ID</param>
        bool DeleteAllIssureOrder(Int64 shopId);

        /// <summary>
        /// 设置订单市场对应的旗标
        /// </summary>
        /// <param name="dict">订单ID对应标示的字典</param>
        bool SetMark(Dictionary<Int64, IList<MemberMark>> dict);

        /// <summary>
        /// 更新本地备注
        /// </summary>
        /// <param name="shopId">商铺ID</param>
        /// <param name="value">更新值</param>
        void UpdateLocalRemark(Int64 shopId, String value);
    }
}
