/*
 * Formats a product's price for display as a range "min - max" when the two differ, or as one
 * price when they are equal. Any value that is not a LazadaProductSimply gives null.
 */
using System;
using System.Text;
using System.Windows.Data;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.Converter
{
    public class PruductPrice : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is LazadaProductSimply)
            {
                var product = value as LazadaProductSimply;
                // For example, MinPrice 12.5 and MaxPrice 20 give "12.50 - 20.00", while both at
                // 20 give "20.00".
                if (product.MaxPrice != product.MinPrice)
                {
                    var r = new StringBuilder();
                    // ToString("0.00") uses the thread's current culture, not the culture argument
                    // passed to Convert, so the decimal separator follows the thread.
                    r.Append(product.MinPrice.ToString("0.00"));
                    r.Append(" - ");
                    r.Append(product.MaxPrice.ToString("0.00"));
                    return r.ToString();
                }
                else
                {
                    var r = new StringBuilder();
                    r.Append(product.MaxPrice.ToString("0.00"));
                    return r.ToString();
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
