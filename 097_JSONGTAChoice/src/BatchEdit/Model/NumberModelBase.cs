/*
 * Base for numeric batch edits on a double. Its processor list is a shared set of eight
 * operations: the arithmetic and replace processors are built with the model's decimal count, and
 * the keep-digit processor takes none. The static factory is also called by GrossWeight and
 * PackageHeight, which edit SKU fields without deriving from this class.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 数字编辑的数据提供者。
    /// </summary>
    internal abstract class NumberModelBase : SimpleModelBase<double>
    {
        public abstract override string Title { get; }

        protected abstract override double GetValue(ChoiceProductInfo product);

        protected abstract override void SetValue(ref ChoiceProductInfo product, double value);

        /// <summary>
        /// Decimals defaults to 0; LotNum passes 0 explicitly.
        /// </summary>
        public NumberModelBase(int decimals = 0)
        {
            Decimals = decimals;
        }

        /// <summary>
        /// 小数位数。
        /// </summary>
        public int Decimals { get; private set; }

        /// <summary>
        /// Returns a fresh array on each call, so models never share these processor instances.
        /// Array positions are the SelectedProcessorIndex values, from 0 for add through 7 for
        /// keep-digit.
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
                    new NumberKeepDigitProcessor()
           };
        }

        protected override IProcessor[] GenProcessors()
        {
            return CreateNumberProecssors(Decimals);
        }
    }
}
