/*
 * Adds a Count to a stored value mapping.
 */
namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class PropertyValueMapCountModel: PropertyValueMapModel
    {
        public int Count { get; set; }
    }
}
