/*
 * Shows an element only when the second bound value converts to true and the first is an int
 * service id. That id must find a warehouse-type entry in LogisticsBLL's shared LogisticsDatas.
 * That entry's channel name must also contain the name of some entry in
 * AliInsureConfiguration.Datas; every other case collapses it.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace JSON.GTA.LogisticsNew.Converter
{
    /// <summary>
    /// 1、海外仓(D2P)and(保险)    可见 
    /// </summary>
    public class LogisticsServiceIsInsureToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // At least two values must be bound, with the service id first and the insure flag
            // second; fewer values make the index access throw.
            var value = values[0];
            var isInsure = values[1].ToBoolean(false);
            if (isInsure && value != null && value is int)
            {
                var serviceId = (int)value;
                //海外仓(D2P)and(保险)    可见 
                var logistic = LogisticsBLL.CreateInstance().LogisticsDatas.FirstOrDefaultForThread(s => s.SeqId == serviceId);
                if (logistic != null && logistic.LogisticsCompany == LogisticAPIType.Warehouse)
                {
                    foreach (InsureConfiguration insure in AliInsureConfiguration.Datas)
                    {
                        // This is a substring test, not equality, so channel "ABC Insure" matches
                        // insure name "Insure". The first match ends the loop.
                        if (logistic.LogisticsChannelName.Contains(insure.InsureName))
                        {
                            return Visibility.Visible;
                        }
                    }
                }
            }
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
