/*
 * Requests lookups of values inside one category under a MapType; Values has no default and may be
 * null.
 */
using GTA.Collect.Model.Enum;
using System.Collections.Generic;

namespace GTA.Collect.Model.CategoryPropertyMap
{
    public class ValueSearchModel
    {
        public int CategoryId { get; set; }
        public MapType MapType { get; set; }
        public List<ValueInfo> Values { get; set; }
    }
}
