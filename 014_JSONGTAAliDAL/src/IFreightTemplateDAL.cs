/*
 * Freight-template storage contract: read the whole list, or save a whole list back.
 */
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.DAL
{
    public interface IFreightTemplateDAL : IBaseDAL
    {
        IList<AliFreightTemplate> ReadAll();
        void SaveAll(IList<AliFreightTemplate> datas);
    }
}
