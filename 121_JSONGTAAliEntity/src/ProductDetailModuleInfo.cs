using System;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A detail module (shared description block) of the shop.
    /// </summary>
    public class ProductDetailModuleInfo
    {
        public DateTime CreatedDate { get; set; }

        public string DisplayContent { get; set; }

        public long Id { get; set; }

        public DateTime ModifiedDate { get; set; }

        public string ModuleContents { get; set; }

        public string Name { get; set; }

        public DetailModuleState Status { get; set; }

        public ModuleType Type { get; set; }
    }
}
