/*
 * Pairs a source value with the target value it maps to, each with an optional numeric id.
 */
namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class PropertyValueMapSaveModel
    {
        public long? SourceValueId { get; set; }
        public long? MapValueId { get; set; }
        public string SourceValue { get; set; }
        public string MapValue { get; set; }
    }
}
