/*
 * Product-group storage contract: read all groups, or save a list back and get a success flag.
 */
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.DAL
{
    public interface IProductGroupDAL : IBaseDAL
    {
        IList<AliProductGroup> ReadAll();
        /// <summary>
        /// 批量保存分组
        /// </summary>
        /// <param name="groups">分组列表</param>
        bool SaveAll(IList<AliProductGroup> groups);
    }
}
