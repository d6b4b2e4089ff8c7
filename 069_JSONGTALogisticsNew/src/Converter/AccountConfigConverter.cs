/*
 * Turns a JSON array of LogisticsConfig entries into one-way display text for a WPF binding, with
 * one "Title：Value" line for each entry whose Title is not blank.
 */
using JSON.GTA.LogisticsNew.Model;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows.Data;

namespace JSON.GTA.LogisticsNew.Converter
{
    /// <summary>
    /// 渠道账号配置数据格式化显示
    /// </summary>
    public class AccountConfigConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // value.ToString() must hold a JSON array, so malformed text throws inside the
                // binding; for example [{"Title":"A","Value":"1"},{"Title":" ","Value":"2"}]
                // yields just "A：1".
                var configs = JsonConvert.DeserializeObject<LogisticsConfig[]>(value.ToString());
                // A JSON "null" deserialises to a null array, which is treated as empty.
                return string.Join(Environment.NewLine, (configs ?? new LogisticsConfig[0]).Where(s => !string.IsNullOrWhiteSpace(s.Title)).Select(s => s.Title + "：" + s.Value));
            }
            // A null binding value gives null, not an empty string.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
