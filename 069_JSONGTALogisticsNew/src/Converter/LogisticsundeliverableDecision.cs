/*
 * Maps a bound int service id to the label shown for undeliverable parcels of a warehouse-type
 * logistics entry. The first undeliverableDecision entry in its JSON configuration gives "退回" when
 * its value is "0" and "销毁" otherwise. Null comes back when the id is not an int, the entry is
 * missing or not warehouse-type, the configuration is blank, or no decision entry passes the
 * checks below.
 */
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.API.Contract.Entity.Filter;
using JSON.GTA.LogisticsNew.BLL;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows.Data;

namespace JSON.GTA.LogisticsNew.Converter
{
    /// <summary>
    /// 海外仓不可投递处理方式显示
    /// </summary>
    public class LogisticsundeliverableDecision : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is int)
            {
                var serviceId = (int)value;
                //undeliverableDecision:0不可投递转退件。1不可投递直接销毁。
                var logistic = LogisticsBLL.CreateInstance().LogisticsDatas.FirstOrDefaultForThread(s => s.SeqId == serviceId);
                if (logistic != null && logistic.LogisticsCompany == LogisticAPIType.Warehouse && !string.IsNullOrWhiteSpace(logistic.LogisticsConfiguration))
                {
                    var config = JsonConvert.DeserializeObject<LogisticsConfig[]>(logistic.LogisticsConfiguration);
                    if (config.IsEmptyAndGreaterThanZero())
                    {
                        if (config.FirstOrDefault(s => s.Code == "undeliverableDecision") != null)
                        {
                            // Only the exact string "0" gives 退回; "1", an empty string or null all
                            // give 销毁.
                            if (config.FirstOrDefault(s => s.Code == "undeliverableDecision").Value == "0")
                            {
                                return "退回";
                            }
                            else
                                return "销毁";
                        }
                    }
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
