/*
 * Applies an AdjustWay operation (add, subtract, multiply, divide or replace) to an amount, and
 * converts AdjustWay values to display titles and back from strings. The nullable overloads treat
 * a missing source as zero and pass the work to the double overload, which does the arithmetic and
 * the rounding. Decimal amounts therefore pass through double and come back rounded to two places
 * by default.
 */
using System;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 调整方式帮助类。
    /// </summary>
    public static class AdjustHelper
    {
        /// <summary>
        /// 计算金额。
        /// </summary>
        /// <param name="source">源值。</param>
        /// <param name="way">调整方式。</param>
        /// <param name="val">调整值。</param>
        /// <returns>计算后的金额。</returns>
        public static decimal? Calc(decimal? source, AdjustWay way, double val)
        {
            // A null amount is treated as zero. 0m binds to this same overload as a non-null
            // decimal?, so the second call takes the branch above.
            if (source.HasValue)
            {
                // The value goes to double and back to decimal, with the default of two digits.
                // For example, 10m with Multiply and 1.5 gives 15m.
                return (decimal)Calc((double)source.Value, way, val);
            }
            return Calc(0m, way, val);
        }

        /// <summary>
        /// 计算金额。
        /// </summary>
        /// <param name="source">源值。</param>
        /// <param name="way">调整方式。</param>
        /// <param name="val">调整值。</param>
        /// <param name="digits">保留小数位数。</param>
        /// <returns>计算后的金额。</returns>
        public static double? Calc(double? source, AdjustWay way, double val, int digits = 2)
        {
            if (source.HasValue)
            {
                return Calc(source.Value, way, val, digits);
            }
            return Calc(0, way, val, digits);
        }

        /// <summary>
        /// 计算金额。
        /// </summary>
        /// <param name="source">源值。</param>
        /// <param name="way">调整方式。</param>
        /// <param name="val">调整值。</param>
        /// <param name="digits">保留小数位数。</param>
        /// <returns>计算后的金额。</returns>
        public static double Calc(double source, AdjustWay way, double val, int digits = 2)
        {
            // Every arithmetic result passes through Math.Round with the given digits. For
            // example, 2 with Multiply and 1.234 gives 2.468, which rounds to 2.47.
            switch (way)
            {
                case AdjustWay.Add: return Math.Round(source + val, digits);
                case AdjustWay.Subtract: return Math.Round(source - val, digits);
                case AdjustWay.Multiply: return Math.Round(source * val, digits);
                case AdjustWay.Divide:
                    {
                        // Division by zero returns the source unchanged and unrounded, not
                        // infinity.
                        if (val != 0)
                        {
                            return Math.Round(source / val, digits);
                        }
                        return source;
                    }
                // Replace returns val as it is, without rounding. Unknown ways return the source
                // untouched.
                case AdjustWay.Replace: return val;
                default: return source;
            }
        }

        /// <summary>
        /// 获取调整方式标题。
        /// </summary>
        public static string GetAdjustWayTitle(AdjustWay way)
        {
            // Unknown enum values map to an empty title and do not throw.
            switch (way)
            {
                case AdjustWay.Add: return lang.AdjustWayAdd;
                case AdjustWay.Subtract: return lang.AdjustWaySubtract;
                case AdjustWay.Multiply: return lang.AdjustWayMultiply;
                case AdjustWay.Divide: return lang.AdjustWayDivide;
                case AdjustWay.Replace: return lang.AdjustWayReplace;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// 根据对象的值获取调整方式。
        /// </summary>
        public static AdjustWay GetAdjustWay(object value)
        {
            // A null value throws ArgumentOutOfRangeException. Any other value is parsed from its
            // ToString text, so a boxed AdjustWay round-trips.
            if (value != null)
            {
                return GetAdjustWay(value.ToString());
            }
            throw new ArgumentOutOfRangeException("value");
        }

        /// <summary>
        /// 根据对象的值获取调整方式。
        /// </summary>
        public static AdjustWay GetAdjustWay(string value)
        {
            AdjustWay way;
            // Enum.TryParse is case-sensitive here, so "add" fails and "Add" succeeds. It also
            // accepts numeric text, so a digit string succeeds even when no member has that value.
            if (Enum.TryParse(value, out way))
            {
                return way;
            }
            throw new ArgumentOutOfRangeException("value");
        }
    }
}
