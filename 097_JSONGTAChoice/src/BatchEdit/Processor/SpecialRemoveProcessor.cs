/*
 * Removes the chosen special product types from a product's current ones and returns null when
 * none remain.
 */
using JSON.GTA.Choice.Entity;
using System.Collections;
using System.Collections.Generic;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class SpecialRemoveProcessor : SpecialBaseProcessor
    {
        public override string Title
        { get { return "移除选中类型"; } }

        protected override SpecialProductType[] Process(SpecialProductType[] value, IEnumerable argument)
        {
            var list = new List<SpecialProductType>();
            if (value.IsEmptyAndGreaterThanZero())
            {
                list.AddRange(value);
            }

            if (argument != null)
            {
                // The foreach casts each element to SpecialProductType. List.Remove drops only the
                // first occurrence, so a type listed twice in the current value survives once.
                foreach (SpecialProductType item in argument)
                {
                    list.Remove(item);
                }
            }
            if (list.Count > 0)
            {
                return list.ToArray();
            }
            return null;
        }
    }
}
