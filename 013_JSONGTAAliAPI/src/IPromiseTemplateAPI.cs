using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 服务模板
    /// </summary>
    public interface IPromiseTemplateAPI : IMustHaveShopInfo
    {
        /// <summary>
        /// 获取模块列表
        /// </summary>
        /// <returns></returns>
        IList<AliPromiseTemplate> GetPromiseTemplates();
    }
}
