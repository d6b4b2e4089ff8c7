/*
 * Returns true only when the bound value is a List<DiscountVariant> with more than one entry.
 * Null, other types, empty lists and single-item lists all give false, and ConvertBack throws.
 */
using JSON.GTA.Shopee.Entity.Marketing;
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace JSON.GTA.Shopee.Converter
{
    /// <summary>
    /// 是否显示优惠多属性
    /// </summary>
    public class DiscountModeCountConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           var lstm = value as List<DiscountVariant>;
           if (lstm!=null)
           {
               // A list with exactly one variant counts as false, so only two or more variants
               // turn the result on.
               if (lstm.Count>1)
               {
                  return true;
               }
               return false;
           }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
