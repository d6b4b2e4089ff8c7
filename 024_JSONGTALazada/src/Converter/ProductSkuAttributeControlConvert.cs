/*
 * Multi-binding converter that returns true only when the given SKU attribute is the first entry
 * of the given read-only attribute list.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.Converter
{
    class ProductSkuAttributeControlConvert : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var list = values[0] as ReadOnlyCollection<ProductAttrNameForSku>;
            var item = values[1] as ProductAttrNameForSku;
            // Any other position, an item not found in the list, or a list that is not a
            // ReadOnlyCollection<ProductAttrNameForSku> all give false.
            if (list != null && list.IndexOf(item) == 0)
            {
                return true;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
