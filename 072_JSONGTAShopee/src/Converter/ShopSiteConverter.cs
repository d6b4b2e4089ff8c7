/*
 * Looks up the value's string form in the CountryCodeBll instance and returns that entry's CnName
 * followed by 站点. A null value returns null, and conversion back is not supported.
 */
using JSON.GTA.BLL;
using System;
using System.Windows.Data;

namespace JSON.GTA.Shopee.Converter
{
    /// <summary>
    /// 用于将MarketType转成对应的站点
    /// </summary>
    public class ShopSiteConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
                return CountryCodeBll.EnsureInstance()[value.ToString()].CnName + "站点";
            return null;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
