/*
 * Returns true when a bound online-state flag value contains any of the states named in the
 * converter parameter, and false otherwise or for a null value.
 */
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using System;
using System.Windows.Data;

namespace JSON.GTA.Choice.Converter
{
    /// <summary>
    /// 状态商品上架编辑
    /// </summary>
    public class ChoiceOnlineStateConvert : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (null != value)
            {
                // When the value is non-null, the parameter must be non-null and lists state names
                // separated by ';'.
                var pdNames = parameter.ToString().Split(';');
                var OnlineState = ConvertExt.ToEmun<ChoiceOnlineState>(value);
                foreach (var pdName in pdNames)
                {
                    // A name matches only when every bit of its flag is set in the value, so
                    // "OFFLINE;PENDING_LAUNCH" is true for OFFLINE alone.
                    if ((OnlineState & ConvertExt.ToEmun<ChoiceOnlineState>(pdName)) == ConvertExt.ToEmun<ChoiceOnlineState>(pdName))
                    {
                        return true;
                    }
                }

            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
