using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace JSON.GTA.Utilities.ViewModelConverter
{
    /// <summary>
    /// Whether bound values are empty: null, false, an empty or blank text.
    /// </summary>
    public class EmptyConverter : IMultiValueConverter
    {
        /// <summary>
        /// True when every value is empty (e.g. a form's save button: not waiting and no error).
        /// </summary>
        public static readonly EmptyConverter AllEmptyConverter = new EmptyConverter();

        private static bool IsEmpty(object value)
        {
            return value == null || value.Equals(false) || (value is string text && string.IsNullOrWhiteSpace(text));
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.All(IsEmpty);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
