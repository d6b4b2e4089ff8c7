using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product group of the shop, with its child groups.
    /// </summary>
    public class AliProductGroup
    {
        public AliProductGroup()
        {
        }

        public AliProductGroup(long id, string name, IEnumerable<AliProductGroup> childGroups)
        {
            Id = id;
            Name = name;
            ChildGroups = childGroups?.ToArray();
        }

        public AliProductGroup[] ChildGroups { get; set; }

        public long Id { get; set; }

        public string Name { get; set; }
    }
}
