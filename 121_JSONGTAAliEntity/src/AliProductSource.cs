/*
 * Holds one source link of a product: an id, an order index, a title and link, a remark, and an
 * enabled state with its name.
 */
using System;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A source link of a product.
    /// </summary>
    public class AliProductSource
    {
        public Guid Id { get; set; }

        public long Index { get; set; }

        public string Remark { get; set; }

        public bool StateEnabled { get; set; }

        public string StateName { get; set; }

        public string Title { get; set; }

        public string Uri { get; set; }
    }
}
