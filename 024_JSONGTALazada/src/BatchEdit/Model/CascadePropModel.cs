/*
 * Edits the whole LazadaProduct through a single ReplaceCascadePropProcessor. GetValue hands over
 * the product itself, and SetValue replaces the caller's reference with whatever product the
 * processor returns.
 */
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.BatchEdit.Processor;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class CascadePropModel : SimpleModelBase<LazadaProduct>
    {
        public override string Title
        {
            get { return "适配车型"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]{new ReplaceCascadePropProcessor() };
        }
        protected override LazadaProduct GetValue(LazadaProduct product)
        {
            return product;
        }

        /// <summary>
        /// The ref parameter lets the processor's result take the place of the original product.
        /// </summary>
        protected override void SetValue(ref LazadaProduct product, LazadaProduct value)
        {
            product = value;
        }
    }
}
