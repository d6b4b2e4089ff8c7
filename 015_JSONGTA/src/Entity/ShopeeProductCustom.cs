using System.Collections.Generic;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// A Shopee product's supply sources as the account server keeps them.
    /// </summary>
    public class ShopeeProductCustom
    {
        public long ProductId { get; set; }

        public ShopeeProductCustomSource[] SourceList { get; set; }
    }

    public class ShopeeProductCustomSource
    {
        public string Title { get; set; }

        public string Uri { get; set; }

        public string Remark { get; set; }

        public int SortIndex { get; set; }
    }
}
