/*
 * Adds a stored record Id and a MapType to the shared source and target category fields.
 */
using GTA.Collect.Model.CategoryPropertyMap;
using GTA.Collect.Model.Enum;

namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class CategoryMapResult : CategoryMapModelBase
    {
        public int Id { get; set; }

        public MapType MapType { get; set; }
    }
}
