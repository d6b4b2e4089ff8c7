/*
 * A named rule with a priority, a state, an order filter and lists of product and tag strings. It
 * holds data only, with no logic of its own.
 */
using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A rule that marks orders matching its filters.
    /// </summary>
    public class AliOrderRules
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string Notes { get; set; }

        public OrderFilter OrderFilter { get; set; }

        public int Priority { get; set; }

        public List<string> Products { get; set; }

        public OrderRulesState State { get; set; }

        public List<string> Tags { get; set; }
    }
}
