/*
 * Maps a count to a bool for binding: true only for a boxed int of 4 or more, so 3 gives false and
 * 4 gives true. Null or any non-int value, even a long, gives false, and conversion back is not
 * supported.
 */
using System;
using System.Windows.Data;

namespace JSON.GTA.Shopee.Converter
{
    /// <summary>
    /// 当top位置大于需要移动按钮
    /// </summary>
    public class TopItemCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int)
            {
                int count = (int)value;
                if (count >= 4)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
