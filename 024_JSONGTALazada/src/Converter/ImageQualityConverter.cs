/*
 * Turns an image address into a Visibility for a warning marker. It is Visible only when the
 * address is non-blank and AliDiagnosis.ImageVerify rejects it for Lazada.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.Converter
{
    public class ImageQualityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && !string.IsNullOrWhiteSpace(value.ToString()))
            {
                string error = string.Empty;
                // The error text filled in by ImageVerify is thrown away; only the pass or fail
                // result matters here.
                if (!AliDiagnosis.ImageVerify(value.ToString(), ref error, ShopType.Lazada))
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a two-way binding that writes back would hit this exception.
            throw new NotImplementedException();
        }
    }
}
