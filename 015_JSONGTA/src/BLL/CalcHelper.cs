using System;
using JSON.GTA.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The batch price and stock edits: a value changed by the chosen mode and operand.
    /// </summary>
    public static class CalcHelper
    {
        /// <summary>
        /// The value with the operand added, taken off, multiplied, divided by or put in its place, or
        /// the operand's percentage of it taken off (Deduction) or added (Add10Per), rounded to the
        /// decimals; None, or dividing by zero, leaves it.
        /// </summary>
        public static double Calc(double value, CalcMode mode, double operand, int decimals)
        {
            switch (mode)
            {
                case CalcMode.Add:
                    value += operand;
                    break;
                case CalcMode.Subtract:
                    value -= operand;
                    break;
                case CalcMode.Multiply:
                    value *= operand;
                    break;
                case CalcMode.Divide:
                    if (operand != 0)
                        value /= operand;
                    break;
                case CalcMode.Replace:
                    value = operand;
                    break;
                case CalcMode.Deduction:
                    value -= value * operand / 100;
                    break;
                case CalcMode.Add10Per:
                    value += value * operand / 100;
                    break;
            }
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A price changed the same way, rounded to cents.
        /// </summary>
        public static double Calc(double value, CalcMode mode, double operand)
        {
            return Calc(value, mode, operand, 2);
        }
        /// <summary>
        /// A whole number (a stock) changed the same way, the result rounded to a whole number.
        /// </summary>
        public static int Calc(int value, CalcMode mode, int operand)
        {
            return (int)Calc((double)value, mode, operand, 0);
        }

        public static long Calc(long value, CalcMode mode, long operand)
        {
            return (long)Calc((double)value, mode, operand, 0);
        }
    }
}
