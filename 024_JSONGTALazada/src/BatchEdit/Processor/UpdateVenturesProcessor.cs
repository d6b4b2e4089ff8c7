/*
 * Replaces a collection of sync target sites with the one the user picks; the incoming value plays
 * no part in the result.
 */
using System.Collections.Generic;
using JSON.GTA.BatchEditBase;
using JSON.GTA.PMS;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    class UpdateVenturesProcessor : ProcessorBase<System.Collections.IEnumerable, System.Collections.IEnumerable>
    {
        public override string Title
        {
            get { return "修改同步的站点"; }
        }
        public override string DataTemplateKey
        {
            get { return "UpdateVenturesProcessor"; }
        }

        /// <summary>
        /// The default choice is a sequence holding only LazadaSiteTypes.SG, produced lazily by the
        /// iterator.
        /// </summary>
        protected override System.Collections.IEnumerable GetArgumentDefault()
        {
            yield return LazadaSiteTypes.SG;
        }

        protected override System.Collections.IEnumerable Process(System.Collections.IEnumerable value, System.Collections.IEnumerable argument)
        {
            return argument;
        }
    }
}
