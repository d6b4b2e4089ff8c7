/*
 * Adds an optional stored Id to the shared property mapping fields.
 */
using GTA.Collect.Model.Enum;
namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class CategoryPropertyMapResult: CategoryPropertyMapModelBase
    {
        public int? Id { get; set; }
    }
}
