/*
 * Replaces a product's special product types with those in the argument, ignoring the current
 * value. A null or empty argument yields null.
 */
using JSON.GTA.Choice.Entity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class SpecialReplaceProcessor : SpecialBaseProcessor
    {
        public override string Title
        { get { return "替换为选中类型"; } }

        protected override SpecialProductType[] Process(SpecialProductType[] value, IEnumerable argument)
        {
            var list = new List<SpecialProductType>();
            if (argument != null)
            {
                // Elements that are not SpecialProductType are skipped by OfType.
                list.AddRange(argument.OfType<SpecialProductType>());
            }
            if (list.Count > 0)
            {
                return list.ToArray();
            }
            return null;
        }
    }
}
