/*
 * Turns an array of publish results into a list with one entry per key in ProductBLL.CountryDics,
 * for WPF binding. Results that are given are kept as they are, and each region missing from them
 * gets an empty result carrying only that region. A null value yields only such empty entries.
 * Conversion back is not supported.
 */
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace JSON.GTA.Shopee.Converter
{
    public class ShopPushSiteConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var reDic = ProductBLL.CountryDics;
            List<CnscProductPublishedResult> results = new List<CnscProductPublishedResult>();
            {
                if (value != null)
                {
                    // A non-null value of another type becomes null through the as cast, and
                    // AddRange then throws ArgumentNullException.
                    var erroresults = value as CnscProductPublishedResult[];
                    results.AddRange(erroresults);
                    foreach (var item in reDic)
                    {
                        // Duplicates in the input are kept; a placeholder is added only for a
                        // region with no matching entry.
                        if (!results.Contains(s => s.ShopRegion == item.Key))
                            results.Add(new CnscProductPublishedResult { ShopRegion = item.Key });
                    }
                }
                else
                {
                    foreach (var item in reDic)
                    {
                        results.Add(new CnscProductPublishedResult { ShopRegion = item.Key });
                    }
                }
            }
            return results;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
