using System.Collections.Generic;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// A node of a platform's category tree, as a controller hands it to another platform's export.
    /// </summary>
    public class CategoryMapClass
    {
        public string CategoryID { get; set; }

        public string CategoryName { get; set; }

        /// <summary>
        /// The name shown, with the Chinese name where there is one.
        /// </summary>
        public string CategoryDisplayName { get; set; }

        public List<CategoryMapClass> Categorys { get; set; }
    }
}
