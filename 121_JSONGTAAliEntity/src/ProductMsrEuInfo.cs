using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The EU responsible persons of a category, and whether the category asks for one.
    /// </summary>
    public class ProductMsrEuInfo
    {
        public ProductMsrEuInfo(long categoryId)
        {
            CategoryId = categoryId;
        }

        public long CategoryId { get; }

        public bool Support { get; set; }

        public List<MsrEuInfo> MsrEuInfos { get; set; }
    }
}
