using System;

namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// Rounds a number field to the given number of decimal places (half away from zero).
    /// </summary>
    public class NumberKeepDigitProcessor : ProcessorBase<double, NumberKeepDigitProcessor.Info>
    {
        public override string Title
        {
            get { return "保留小数位"; }
        }

        public override string DataTemplateKey
        {
            get { return "NumberKeepDigitProcessor"; }
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        /// <summary>Math.Round takes 0 to 15 places.</summary>
        protected override string VerifyArgument(Info argument)
        {
            return argument != null && argument.Digit >= 0 && argument.Digit <= 15 ? string.Empty : "请输入0到15之间的小数位数";
        }

        protected override double Process(double value, Info argument)
        {
            return Math.Round(value, argument.Digit, MidpointRounding.AwayFromZero);
        }

        /// <summary>Saved in a template as plain JSON.</summary>
        public class Info
        {
            public int Digit { get; set; }

            public override string ToString()
            {
                return string.Format("保留{0}位小数", Digit);
            }
        }
    }
}
