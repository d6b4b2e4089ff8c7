using System.Collections.Generic;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// A platform category as the controllers hand it to other parts: its id, names and child categories.
    /// </summary>
    public class CategoryMapClass
    {
        public string CategoryID { get; set; }

        public string CategoryName { get; set; }

        public string CategoryDisplayName { get; set; }

        public List<CategoryMapClass> Categorys { get; set; }
    }
}
