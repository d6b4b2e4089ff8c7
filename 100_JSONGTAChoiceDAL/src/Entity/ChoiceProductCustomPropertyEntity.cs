/*
 * Holds one custom attribute name and value, tied to a product through ProductLocalId.
 */
namespace JSON.GTA.Choice.DAL.Entity
{
    public class ChoiceProductCustomPropertyEntity
    {
        public int LocalId { get; set; }

        public int ProductLocalId { get; set; }

        public string AttrName { get; set; }

        public string AttrValue { get; set; }
       
    }
}
