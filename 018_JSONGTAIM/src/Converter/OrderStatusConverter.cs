/*
 * Turns order status values into display text for WPF bindings, looking up each name through
 * DisplayHelper.GetDisplayName. An OrderStatus array becomes one string joined with "、", a single
 * OrderStatus maps directly, and a string is first parsed into OrderStatus with ToEmun.
 */
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.IM.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace JSON.GTA.IM.Converter
{
    public class OrderStatusConverter : IValueConverter
    {
        /// <summary>
        /// Anything that is null or of another type, such as an int, falls through to the final
        /// null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value is OrderStatus[])
                {
                    OrderStatus[] status = value as OrderStatus[];
                    List<string> names = new List<string>();
                    foreach (var item in status)
                    {
                        names.Add(DisplayHelper.GetDisplayName(item));
                    }
                    // Two statuses give "A、B", using their display names; an empty array gives an
                    // empty string, not null.
                    return string.Join("、", names);
                }
                else if (value is OrderStatus)
                {
                    return DisplayHelper.GetDisplayName((OrderStatus)value);
                }
                else if (value is string)
                {
                    // ToEmun receives OrderStatus.none as its default argument, so that value's
                    // display name is what an unparsed string would show if ToEmun returns it.
                    return DisplayHelper.GetDisplayName(((string)value).ToEmun<OrderStatus>(OrderStatus.none));
                }
            }
            return null;
        }

        /// <summary>
        /// ConvertBack always throws, so this converter only works from source to target.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
