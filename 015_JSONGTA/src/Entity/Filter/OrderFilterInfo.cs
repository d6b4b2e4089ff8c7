using System;
using JSON.GTA.Entity.Filter;

namespace JSON.GTA.API.Contract.Entity.Filter
{
    /// <summary>
    /// An order filter as stored: its conditions are (field id, JSON settings) pairs.
    /// Kept beside FilterType, which it names.
    /// </summary>
    public class OrderFilterInfo
    {
        public int SeqId { get; set; }

        public string Name { get; set; }

        public ShopType ShopType { get; set; }

        public int Sort { get; set; }

        public bool IsOftened { get; set; }

        public bool IsEnable { get; set; }

        public FilterType FilterType { get; set; }

        public DateTime? CreateTime { get; set; }

        public DateTime? UpdateTime { get; set; }

        public OrderFilterItemInfo[] OrderFilterItems { get; set; }
    }

    public class OrderFilterItemInfo
    {
        public int FieldId { get; set; }

        public string Value { get; set; }
    }
}
