/*
 * Adds an optional owning property id to a value mapping.
 */
namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class PropertyValueResult : PropertyValueMapSaveModel
    {
        public int? PropertyId { get; set; }
    }
}
