/*
 * Produces the display label for a print field when the bound collection contains that field, and
 * null otherwise.
 */
namespace JSON.GTA.LogisticsNew.Converter
{
    using JSON.GTA.LogisticsNew.Model.Print;
    using JSON.GTA.LogisticsNew.Views;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Data;

    public class PrintFieldVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = null;
            if ((value != null) && (value is ReadOnlyCollection<FieldItem>))
            {
                ReadOnlyCollection<FieldItem> values = value as ReadOnlyCollection<FieldItem>;
                if (values.Any() && values.Contains(s => s.Field.ToString() == parameter.ToString()))
                {
                    // The parameter must be a PrintInfoEnum member name, because Enum.Parse throws
                    // on anything else.
                    PrintInfoEnum e = (PrintInfoEnum)Enum.Parse(typeof(PrintInfoEnum), parameter.ToString());
                    // With a non-blank short name, the label is the short name followed by the
                    // description, e.g. "A" and "B" give "AB". Otherwise it is the description, or
                    // an empty string when that is null.
                    if (!string.IsNullOrWhiteSpace(DisplayHelper.GetDisplayShortName(e)))
                    {
                        result = DisplayHelper.GetDisplayShortName(e) + DisplayHelper.GetDisplayDescription(e);
                    }
                    else
                    {
                        result = DisplayHelper.GetDisplayDescription(e) ?? "";
                    }
                }
            }
            // Null means the field is absent from the collection, or the value is not a
            // ReadOnlyCollection of FieldItem.
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
