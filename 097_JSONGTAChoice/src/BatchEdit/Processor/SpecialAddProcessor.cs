/*
 * Adds the chosen special product types to a product's current ones. The current array, when it
 * passes IsEmptyAndGreaterThanZero, is merged with every SpecialProductType in the argument, and
 * duplicates are dropped.
 */
using JSON.GTA.Choice.Entity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class SpecialAddProcessor : SpecialBaseProcessor
    {
        public override string Title
        { get { return "添加选中类型"; } }

        protected override SpecialProductType[] Process(SpecialProductType[] value, IEnumerable argument)
        {
            var list = new List<SpecialProductType>();
            if (value.IsEmptyAndGreaterThanZero())
            {
                list.AddRange(value);
            }

            if (argument != null)
            {
                list.AddRange(argument.OfType<SpecialProductType>());
            }
            if (list.Count > 0)
            {
                return list.Distinct().ToArray();
            }

            // When no types are left, the result is null rather than an empty array.
            return null;
        }
    }
}
