/*
 * Base for plain numeric models. It stores a decimal count and builds the standard numeric
 * processor set with it. CreateNumberProecssors is also called directly by models that do not
 * derive from this class.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal abstract class NumberModelBase : SimpleModelBase<double>
    {
        public abstract override string Title { get; }
        /// <summary>
        /// Decimals defaults to 0, so whole-number rounding applies unless a subclass passes
        /// another count.
        /// </summary>
        public NumberModelBase(int decimals = 0)
        {
            Decimals = decimals;
        }
        public int Decimals { get; private set; }

        protected override IProcessor[] GenProcessors()
        {
            return CreateNumberProecssors(Decimals);
        }

        internal static IProcessor[] CreateNumberProecssors(int decimals)
        {
            // Array order sets the processor index: 0 add, 1 add percentage, 2 subtract, 3
            // subtract percentage, 4 multiply, 5 divide, 6 replace, 7 keep digits. Every call
            // returns new instances, so models do not share processors.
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

        protected abstract override double GetValue(ShopyyProduct product);
        
        protected abstract override void SetValue(ref ShopyyProduct product, double value);
    }
}
