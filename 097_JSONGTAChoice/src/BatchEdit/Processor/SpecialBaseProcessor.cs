/*
 * Common base for the add, remove and replace processors on special product types. It fixes the
 * shared data template key, builds the display text of the argument, accepts any argument, and
 * defaults to no argument.
 */
using JSON.GTA.Choice.Entity;
using System.Collections;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    public abstract class SpecialBaseProcessor : JSON.GTA.BatchEditBase.ProcessorBase<SpecialProductType[], IEnumerable>
    {
        public override string DataTemplateKey
        { get { return "SpecialProcessor"; } }

        public JSON.GTA.Entity.OnlineShop CurrentShop { get; private set; }

        public override string GetDisplayArgumnet()
        {
            // A null argument displays as an empty string; otherwise each SpecialProductType is
            // joined with the 、 separator.
            return string.Join<SpecialProductType>("、", this.Argument == null ? Enumerable.Empty<SpecialProductType>() : this.Argument.OfType<SpecialProductType>());
        }

        protected override string VerifyArgument(IEnumerable argument)
        {
            return string.Empty;
        }

        protected override IEnumerable GetArgumentDefault()
        {
            return null;
        }
    }
}
