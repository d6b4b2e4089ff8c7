/*
 * Returns the platform logo image for a shop type, or null when there is none.
 */
using System;
using System.Windows.Data;
using JSON.GTA.IM.Model;
using System.Windows;
using System.Windows.Media;
using JSON.GTA.API.Contract;

namespace JSON.GTA.IM.Converter
{
    public class ShopIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {

                // The as-cast gives null for anything that is not a ShopType, so such values end
                // in null.
                ShopType? shopType = value as ShopType?;
                if (shopType == ShopType.Lazada)
                {
                    return Application.Current.Resources["Images_Other_logolazada"] as ImageSource;
                }
                // Only Lazada and AliToB have icons; every other ShopType gets null.
                if (shopType==ShopType.AliToB)
                {
                    return Application.Current.Resources["Images_Other_xiapi"] as ImageSource;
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
