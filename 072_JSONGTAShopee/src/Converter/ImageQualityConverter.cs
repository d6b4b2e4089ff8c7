/*
 * Shows an element when the image named by a path string appears in a dictionary of strings, and
 * collapses it otherwise. It expects exactly two bound values: the Dictionary<int, string> first
 * and the path second. Any other count, a null dictionary or an empty path gives Collapsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
namespace JSON.GTA.Shopee.Converter
{
  public  class ImageQualityConverter:IMultiValueConverter
    {
        #region IMultiValueConverter 成员

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 2)
            {
                var dict = values[0] as Dictionary<int, string>;
                var key = values[1] as string;
                if (!string.IsNullOrEmpty(key)&&dict!=null)
                {
                    //获取图片名字
                    var uri = key.Split('/');
                    // Split always returns at least one element, so the last segment is taken:
                    // "a/b/c.jpg" becomes "c.jpg", and a path without '/' stays whole.
                    if (uri.Length>0)
                    {
                        key = uri[uri.Length - 1];
                    }

                    //查找是否存在该图片
                    if (dict.Values.Any(m =>m.IndexOf(key,StringComparison.Ordinal)!=-1))
                    {
                       return Visibility.Visible;
                    }
                }
            }
            return Visibility.Collapsed;
          
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
