/*
 * Turns a shop id into its display name, using ShopBLL's cached shop list.
 */
using System;
using System.Linq;
using System.Windows.Data;
using JSON.GTA.IM.Model;
using JSON.GTA.IM.BLL;
using System.Windows;

namespace JSON.GTA.IM.Converter
{
    public class ShopIdToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                int? shopId = value as int?;
                if (shopId != null && shopId.HasValue)
                {
                    ImShopInfo shop = ShopBLL.CreateInstance().ShopInfos.FirstOrDefault(s => s.ShopId == shopId);
                    if (shop != null)
                    {
                        // A shop that is found but has no name shows an empty string, while an id
                        // missing from the cache shows the fixed unknown-shop text below.
                        return shop.ShopName ?? "";
                    }
                    return "未知店铺";
                }
            }
            // Null and values that are not integers give null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
