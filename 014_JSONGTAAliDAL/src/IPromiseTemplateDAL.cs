/*
 * Promise-template storage: read all templates as a list, or save any enumerable sequence.
 */
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.DAL
{
    public interface IPromiseTemplateDAL : IBaseDAL
    {
        IList<AliPromiseTemplate> ReadAll();

        void SaveAll(IEnumerable<AliPromiseTemplate> items);
    }
}
