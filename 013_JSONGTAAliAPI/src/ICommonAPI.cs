using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 常用API列表
    /// </summary>
    public interface ICommonAPI : IMustHaveShopInfo
    {
        /// <summary>
        /// 根据页码及页大小查询ae商家卖家公告
        /// </summary>
        /// <param name="page">页码</param>
        /// <param name="pageSize">页大小，必须介于1-20之间，</param>
        /// <param name="total">合计记录数</param>
        /// <returns>ae商家卖家公告</returns>
        System.Collections.Generic.List<AliAeAnouncement> QueryAeAnouncement(int page, int pageSize, out int total);
    }
}
