/*
 * Arithmetic edits of a number field. Each subclass supplies only Calculate, and the shared
 * Process rounds that result to the Decimals set at construction, half away from zero. The
 * argument defaults to 0, except for division, which starts at 1 and flags 0 as an error. The two
 * percentage edits override ToString, so the queue of edits shows their argument with a percent
 * sign.
 */
using System;

namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// An arithmetic edit of a number field; the result is rounded to <see cref="Decimals"/> places
    /// (half away from zero, as prices are).
    /// </summary>
    public abstract class NumberProcessorBase : ProcessorBase<double, double>
    {
        /// <summary>
        /// Decimals must lie from 0 to 15, because Math.Round throws ArgumentOutOfRangeException
        /// outside that range when Process runs.
        /// </summary>
        protected NumberProcessorBase(int decimals)
        {
            Decimals = decimals;
        }

        public int Decimals { get; private set; }

        protected override double GetArgumentDefault()
        {
            return 0;
        }

        protected override double Process(double value, double argument)
        {
            // Rounding comes after Calculate. With Decimals 2, adding 5% to 19.99 gives 20.9895,
            // which is stored as 20.99; a half-way value such as 2.5 at 0 places becomes 3.
            return Math.Round(Calculate(value, argument), Decimals, MidpointRounding.AwayFromZero);
        }

        protected abstract double Calculate(double value, double argument);
    }

    public class AddNumberProcessor : NumberProcessorBase
    {
        public AddNumberProcessor(int decimals) : base(decimals) { }

        public override string Title { get { return "加"; } }

        public override string DataTemplateKey { get { return "AddNumberProcessor"; } }

        protected override double Calculate(double value, double argument)
        {
            return value + argument;
        }
    }

    public class AddPercentageProcessor : NumberProcessorBase
    {
        public AddPercentageProcessor(int decimals) : base(decimals) { }

        public override string Title { get { return "按百分比加"; } }

        public override string DataTemplateKey { get { return "AddPercentageProcessor"; } }

        protected override double Calculate(double value, double argument)
        {
            // Argument 10 on a value of 80 gives 80 * 110 / 100 = 88; a negative argument lowers
            // the value.
            return value * (100 + argument) / 100;
        }

        public override string ToString()
        {
            // Reads the inherited Argument, so the queue shows, for example, "10%" instead of the
            // bare number.
            return Argument + "%";
        }
    }

    public class SubtractNumberProcessor : NumberProcessorBase
    {
        public SubtractNumberProcessor(int decimals) : base(decimals) { }

        public override string Title { get { return "减"; } }

        public override string DataTemplateKey { get { return "SubtractNumberProcessor"; } }

        protected override double Calculate(double value, double argument)
        {
            return value - argument;
        }
    }

    public class SubtractPercentageProcessor : NumberProcessorBase
    {
        public SubtractPercentageProcessor(int decimals) : base(decimals) { }

        public override string Title { get { return "按百分比减"; } }

        public override string DataTemplateKey { get { return "SubtractPercentageProcessor"; } }

        protected override double Calculate(double value, double argument)
        {
            // Argument 25 on a value of 80 gives 80 * 75 / 100 = 60; an argument of 100 gives 0.
            return value * (100 - argument) / 100;
        }

        public override string ToString()
        {
            return Argument + "%";
        }
    }

    public class MultiplyNumberProcessor : NumberProcessorBase
    {
        public MultiplyNumberProcessor(int decimals) : base(decimals) { }

        public override string Title { get { return "乘"; } }

        public override string DataTemplateKey { get { return "MultiplyNumberProcessor"; } }

        protected override double Calculate(double value, double argument)
        {
            return value * argument;
        }
    }

    public class DivideNumberProcessor : NumberProcessorBase
    {
        public DivideNumberProcessor(int decimals) : base(decimals) { }

        public override string Title { get { return "除"; } }

        public override string DataTemplateKey { get { return "DivideNumberProcessor"; } }

        /// <summary>
        /// Starting at 1 means a fresh division edit leaves values unchanged instead of opening
        /// with an error.
        /// </summary>
        protected override double GetArgumentDefault()
        {
            return 1;
        }

        protected override string VerifyArgument(double argument)
        {
            // Only an exact 0 is refused; dividing a double by 0 would not throw but would yield
            // infinity or NaN.
            return argument == 0 ? "除数不能为0" : string.Empty;
        }

        protected override double Calculate(double value, double argument)
        {
            return value / argument;
        }
    }

    public class ReplaceNumberProcessor : NumberProcessorBase
    {
        public ReplaceNumberProcessor(int decimals) : base(decimals) { }

        public override string Title { get { return "替换"; } }

        public override string DataTemplateKey { get { return "ReplaceNumberProcessor"; } }

        protected override double Calculate(double value, double argument)
        {
            // The current value is ignored, but Process still rounds the argument to Decimals, so
            // 9.999 with 2 places stores 10.
            return argument;
        }
    }
}
