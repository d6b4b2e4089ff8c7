/*
 * Writes a product's Ventures through a single processor that receives null as the current value.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.Entity;
using System.Collections;
using System.Collections.Generic;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    public class VenturesModel : SimpleModelBase<IEnumerable>
    {
        public override string Title
        {
            get { return "同步的站点"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]
            {
                new JSON.GTA.Lazada.BatchEdit.Processor.UpdateVenturesProcessor()
            };
        }

        protected override IEnumerable GetValue(LazadaProduct product)
        {
            // Always null, so the processor never sees the existing Ventures and SetValue stores
            // whatever it returns, replacing the old value.
            return null;
        }

        protected override void SetValue(ref LazadaProduct product, IEnumerable value)
        {
            product.Ventures = value;
        }
    }
}
