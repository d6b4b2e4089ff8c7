/*
 * Base for numeric product fields edited as doubles. Subclasses read and write the number. The
 * processors offered are a fixed arithmetic set, each built with the Decimals count given to the
 * constructor.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    ///   数值列类型。
    /// </summary>
    internal abstract class NumberModelBase : SimpleModelBase<double>
    {
        /// <summary>
        ///     初始化一个数值列类型实例。
        /// </summary>
        public NumberModelBase(int decimals = 0)
        {
            // Decimals defaults to 0 and is fixed after construction. GenProcessors passes it to
            // each numeric processor.
            Decimals = decimals;
        }

        /// <summary>
        ///     获取标题。
        /// </summary>
        public abstract override string Title { get; }

        public int Decimals { get; private set; }

        protected override IProcessor[] GenProcessors()
        {
            return CreateNumberProecssors(Decimals);
        }

        protected override abstract double GetValue(ShopifyProduct product);

        protected override abstract void SetValue(ref ShopifyProduct product, double value);

        /// <summary>
        /// Also called directly by WeightModel with 3. NumberKeepDigitProcessor is the only entry
        /// built without the decimals count.
        /// </summary>
        internal static IProcessor[] CreateNumberProecssors(int decimals)
        {
            return new IProcessor[]
            {
                new AddNumberProcessor(decimals),
                new AddPercentageProcessor(decimals),
                new SubtractNumberProcessor(decimals),
                new SubtractPercentageProcessor(decimals),
                new MultiplyNumberProcessor(decimals),
                new DivideNumberProcessor(decimals),
                new ReplaceNumberProcessor(decimals),
                new NumberKeepDigitProcessor(),
            };

        }
    }
}
