/*
 * Holds one product category row: its id, parent id, level, leaf flag, names and features as plain
 * properties.
 */
namespace JSON.GTA.Choice.DAL.Entity
{
    public class ChoiceProductCategoryEntity
    {
        public long CategoryId { get; set; }

        public bool IsLeaf { get; set; }

        public string Names { get; set; }

        public long ParentId { get; set; }

        public int Level { get; set; }

        public string Features { get; set; }
    }
}
