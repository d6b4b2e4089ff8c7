/*
 * Adds the stored Id and the owning category and category property ids to a value mapping.
 */
namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class PropertyValueMapModel: PropertyValueMapSaveModel
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int CategoryPropertyId { get; set; }
    }
}
