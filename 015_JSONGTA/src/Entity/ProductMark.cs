using System.Collections.Generic;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// The mark numbers the account server keeps for one product of a shop.
    /// </summary>
    public class ProductMark
    {
        public List<int> MarkItems { get; set; }
    }
}
