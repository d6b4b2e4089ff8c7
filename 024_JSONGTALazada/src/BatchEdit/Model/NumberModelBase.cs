/*
 * Base for numeric fields stored as double, whose processors are built with a fixed number of
 * decimals; the static factory is also used by models that do not inherit this class.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    abstract class NumberModelBase : SimpleModelBase<double>
    {
        /// <summary>
        /// Decimals defaults to 0 and cannot change after construction.
        /// </summary>
        public NumberModelBase(int decimals = 0)
        {
            this.Decimals = decimals;
        }

        public abstract override string Title { get; }
        public int Decimals { get; private set; }

        protected abstract override double GetValue(JSON.GTA.Lazada.Entity.LazadaProduct product);
        protected abstract override void SetValue(ref JSON.GTA.Lazada.Entity.LazadaProduct product, double value);

        protected override IProcessor[] GenProcessors()
        {
            return CreateNumberProecssors(this.Decimals);
        }

        internal static IProcessor[] CreateNumberProecssors(int decimals)
        {
            // Each call makes new processor instances; Decimals goes to all but
            // NumberKeepDigitProcessor, which index 7 selects.
            return new IProcessor[]
            {
                new AddNumberProcessor(decimals),
                new AddPercentageProcessor(decimals),
                new SubtractNumberProcessor(decimals),
                new SubtractPercentageProcessor(decimals),
                new MultiplyNumberProcessor(decimals),
                new DivideNumberProcessor(decimals),
                new ReplaceNumberProcessor(decimals),
                new NumberKeepDigitProcessor()
            };
        }
    }
}
