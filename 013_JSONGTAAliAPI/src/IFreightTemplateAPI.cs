using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 运费模板api接口
    /// </summary>
    public interface IFreightTemplateAPI : IMustHaveShopInfo
    {
        /// <summary>
        /// 根据条件查询运费类型列表
        /// </summary>
        /// <returns></returns>
        IList<AliFreightTemplate> GetAll();
    }
}
