/*
 * Names one value, with an optional numeric id and an optional owning property id.
 */
namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class ValueInfo
    {
        public int? PropertyId { get; set; }
        public string Value { get; set; }
        public long? ValueId { get; set; }
    }
}
