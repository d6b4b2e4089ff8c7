/*
 * Turns a positive integer discount into the number (100 − value) / 10, as a double. Zero,
 * negative or non-int input gives 0, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace JSON.GTA.Shopee.Converter
{
  public  class DiscountConverter:IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int)
            {
                int discount = (int)value;
                if (discount > 0)
                {
                    // For 20 this gives 80 * 1d / 10 = 8.0. The 1d makes the division floating
                    // point, so 15 gives 8.5 rather than 8.
                    return (100-discount)*1d/10;
                }
            }
            return 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
