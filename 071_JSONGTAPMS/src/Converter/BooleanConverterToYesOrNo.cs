/*
 * WPF one-way value converter that turns a nullable import flag into display text: true gives the
 * Chinese text for imported, false for not imported, null an empty string.
 */
using System.Windows.Data;
using System.Globalization;

namespace JSON.GTA.PMS.Converter
{
    /// <summary>
    /// 布尔值转换为Yes或者No
    /// </summary>
    public class BooleanConverterToYesOrNo : IValueConverter
    {
        /// <summary>
        /// 值转换方法
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The unboxing cast throws InvalidCastException for any non-null value that is not
                // a bool.
                if ((bool)value)
                {
                    return "已导入";
                }
                else
                {
                    return "未导入";
                }
            }
            else
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// 反向转换方法
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Binding back is not supported, so use it only in one-way bindings.
            throw new System.NotSupportedException();
        }
    }
}
