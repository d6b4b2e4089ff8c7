/*
 * Base for numeric batch-edit fields stored as Double. Subclasses supply the title and the way to
 * read and write the number. This class fixes the decimal count at construction and builds the
 * standard arithmetic processors with it.
 */
using System;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Jumia.BatchEdit.Model
{
    abstract class NumberModelBase : SimpleModelBase<Double>
    {
        public abstract override string Title { get; }
        protected abstract override Double GetValue(JumiaProduct product);

        protected abstract override void SetValue(ref JumiaProduct product, Double value);



        /// <summary>
        /// decimals defaults to 0 when a subclass passes nothing.
        /// </summary>
        public NumberModelBase(int decimals = 0)
        {
            this.Decimals = decimals;
        }
        public int Decimals { get; private set; }


        protected override IProcessor[] GenProcessors()
        {
            return CreateNumberProecssors(Decimals);
        }
        /// <summary>
        /// Internal and static so that other fields can build the same numeric processors. Each
        /// call creates new instances, and every processor except NumberKeepDigitProcessor takes
        /// the decimal count.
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
    }
}
