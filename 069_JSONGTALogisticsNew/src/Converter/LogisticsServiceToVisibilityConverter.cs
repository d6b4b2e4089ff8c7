/*
 * Shows an element only for a warehouse-type logistics entry, found by the bound int service id in
 * LogisticsBLL's shared list, whose JSON configuration holds an IsPickup entry valued "WareHouse".
 * A non-int value, an unknown id or any other configuration collapses it.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace JSON.GTA.LogisticsNew.Converter
{
    /// <summary>
    /// 海外仓(D2P)and(揽件方式:揽件)   可见 
    /// </summary>
    public class LogisticsServiceToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is int)
            {
                var serviceId = (int)value;
                //海外仓(D2P)and(揽件方式:揽件)   可见 
                var logistic = LogisticsBLL.CreateInstance().LogisticsDatas.FirstOrDefaultForThread(s => s.SeqId == serviceId);
                if (logistic != null && logistic.LogisticsCompany == LogisticAPIType.Warehouse && !string.IsNullOrWhiteSpace(logistic.LogisticsConfiguration))
                {
                    // A blank or null configuration string gives Collapsed without reaching
                    // the deserialiser.
                    var config = JsonConvert.DeserializeObject<LogisticsConfig[]>(logistic.LogisticsConfiguration);
                    // A JSON null array or a missing IsPickup entry leaves ispick null, so the
                    // test below is false instead of throwing. Only the first IsPickup entry
                    // counts.
                    var ispick = config?.FirstOrDefault(s => s.Code == "IsPickup");
                    // The comparison is exact and case-sensitive, so "warehouse" gives Collapsed.
                    if (ispick?.Value == "WareHouse")
                    {
                        return Visibility.Visible;
                    }
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
