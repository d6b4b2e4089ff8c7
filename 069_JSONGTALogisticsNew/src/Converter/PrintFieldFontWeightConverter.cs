/*
 * Turns a bound collection of print field items into a font-weight name for the field named by the
 * converter parameter.
 */
namespace JSON.GTA.LogisticsNew.Converter
{
    using JSON.GTA.LogisticsNew.Model.Print;
    using JSON.GTA.LogisticsNew.Views;
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    public class PrintFieldFontWeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value != null) && (value is ReadOnlyCollection<FieldItem>))
            {
                ReadOnlyCollection<FieldItem> values = value as ReadOnlyCollection<FieldItem>;
                if (values.Any())
                {
                    // Returns "Bold" only when an item whose Field text equals the parameter
                    // exists and the first such item has IsFontWeight set. A null, empty or
                    // other-typed value gives "Normal".
                    if (values.Contains(s => s.Field.ToString() == parameter.ToString()) && values.FirstOrDefault(s => s.Field.ToString() == parameter.ToString()).IsFontWeight)
                    {
                        return "Bold";
                    }
                }
            }

            return "Normal";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter works one way only.
            throw new NotSupportedException();
        }
    }
}
