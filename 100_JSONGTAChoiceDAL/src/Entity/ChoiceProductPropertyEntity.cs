/*
 * Holds one product attribute linked by ProductLocalId: attribute id and name, an optional value
 * id, and text fields for value, unit, range start and end.
 */
namespace JSON.GTA.Choice.DAL.Entity
{
    public class ChoiceProductPropertyEntity
    {
        public int LocalId { get; set; }

        public int ProductLocalId { get; set; }

        public long AttrNameId { get; set; }

        public string AttrName { get; set; }

        public long? AttrValueId { get; set; }

        public string AttrValue { get; set; }

        public string AttrValueUnit { get; set; }

        public string AttrValueStart { get; set; }

        public string AttrValueEnd { get; set; }
    }
}
