/*
 * Turns bound values into display text for a product's binding cell, using the first, third and
 * fourth of at least four values: bind status, online-state flags and SKU sellability. When the
 * product is neither ONLINE nor PENDING_LAUNCH, or its SKU is not sellable, it returns a tooltip
 * that lists those reasons. Otherwise it returns the bind status's display name.
 */
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.Entity.Enum;
using System;
using System.Windows.Data;

namespace JSON.GTA.Choice.Converter
{
    public class ChoiceBindstatusConvert : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            ChoiceBindStatus? bindstatus = null;
            if (values[0] != null)
            {
                bindstatus = ConvertExt.ToEmun<ChoiceBindStatus>(values[0], ChoiceBindStatus.Use);
            }
            var aliState = values[1];
            var choiceState = ConvertExt.ToEmun<ChoiceOnlineState>(values[2]);
            var skuState = ConvertExt.ToBoolean(values[3], false);

            string bindStateDisplay = DisplayHelper.GetDisplayName(bindstatus);
            bool canBind = false;
            string tooltip = "不可绑定";
            // This reason applies only when both flag tests fail, so ONLINE|EditWaitOnline still
            // counts as online. Example: OFFLINE with a non-sellable SKU yields the heading, then
            // the OFFLINE name, then the SKU line, each after a CRLF.
            if ((choiceState & ChoiceOnlineState.ONLINE) != ChoiceOnlineState.ONLINE && (choiceState & ChoiceOnlineState.PENDING_LAUNCH) != ChoiceOnlineState.PENDING_LAUNCH)
            {
                canBind = true;
                tooltip += "\r\n" + DisplayHelper.GetDisplayName(choiceState);
            }
            if (!skuState)
            {
                canBind = true;
                tooltip += "\r\nSKU不可售";
            }
            if (canBind)
            {
                return tooltip;
            }
            else
            {
                return bindStateDisplay;
            }

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
