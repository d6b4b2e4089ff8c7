/*
 * Returns the FontSize of the first FieldItem in a bound ReadOnlyCollection<FieldItem> whose Field
 * text equals the converter parameter. It falls back to 9 for null, another type or no match.
 */
using JSON.GTA.LogisticsNew.Model.Print;
using JSON.GTA.LogisticsNew.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

namespace JSON.GTA.LogisticsNew.Converter
{
    public class PrintFieldFontSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int defaultFontSize = 9;
            if (value != null && value is ReadOnlyCollection<FieldItem>)
            {
                var list = value as ReadOnlyCollection<FieldItem>;
                // Matching compares ToString() text, so parameter "Title" finds a field whose
                // Field prints as Title. A null parameter throws once the list is non-empty.
                if (list.Any() && list.Contains(s => s.Field.ToString() == parameter.ToString()))
                {
                    return list.FirstOrDefault(s => s.Field.ToString() == parameter.ToString()).FontSize;
                }
            }
            return defaultFontSize;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
