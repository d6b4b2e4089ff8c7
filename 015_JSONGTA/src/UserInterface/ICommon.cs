using System;
using System.Collections.Generic;
using JSON.GTA.API.Contract;

namespace JSON.GTA.UserInterface
{
    /// <summary>
    /// UI services that library code calls without referencing a concrete window.
    /// </summary>
    public interface ICommon
    {
        /// <summary>
        /// 映射窗口
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="title">窗口名称</param>
        /// <param name="keys">索引表数组</param>
        /// <param name="values">数值表数组</param>
        /// <param name="canCancel">用户能否取消</param>
        /// <param name="sourceMapping">默认映射关系,可以为null</param>
        /// <param name="getKeyDisplayName">索引显示值转化内容方法,可以为null,使用默认值ToString</param>
        /// <param name="getValueDisplayName">数值表显示值转化内容方法,可以为null,使用默认值ToString</param>
        /// <returns>返回映射关系.如果用户取消操作,则返回null</returns>
        Dictionary<TKey, TValue> Mapping<TKey, TValue>(string title, TKey[] keys, TValue[] values, bool canCancel=false, Dictionary<TKey, TValue> sourceMapping=null, Func<TKey, string> getKeyDisplayName = null, Func<TValue, string> getValueDisplayName = null)
            where TValue : IComparable;


        /// <summary>
        /// 使用物流单号
        /// </summary>
        /// <param name="account">账号信息</param>
        /// <param name="numberType">物流单号类型</param>
        /// <param name="userName">使用人</param>
        /// <param name="useCount">获取数量</param>
        /// <param name="numberList">使用的邮政单号列表</param>
        /// <returns>是否取号成功</returns>
        bool UseLogisticsNumber(ChinaPostAccount account, ChinaPostNumberType numberType, string userName, int useCount, ref Queue<string> numberList);

        /// <summary>
        /// Runs a host-side method chosen by name. Both the name and the parameter string are
        /// passed through as raw text.
        /// </summary>
        void ExceMethod(string methodName, string parameters);
    }
}
