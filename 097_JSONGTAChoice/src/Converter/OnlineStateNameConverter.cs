/*
 * Builds a comma-separated list of display names for each of five known online states whose flag
 * bits are all set in the bound value. Names always appear in the fixed order UnPublished, ONLINE,
 * OFFLINE, PENDING_LAUNCH, EditWaitOnline, whatever the bit order. A null value is replaced by the
 * converter parameter.
 */
using JSON.GTA.Choice.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace JSON.GTA.Choice.Converter
{
    public class OnlineStateNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                var onlineState = ConvertExt.ToEmun<ChoiceOnlineState>(value);
                List<string> statuNames = new List<string>();
                // The tests are independent, so combined flags give several names:
                // ONLINE|EditWaitOnline yields the ONLINE name, a comma, then the EditWaitOnline
                // name.
                if ((onlineState & ChoiceOnlineState.UnPublished) == ChoiceOnlineState.UnPublished)
                {
                    statuNames.Add(DisplayHelper.GetDisplayName(ChoiceOnlineState.UnPublished));
                }
                if ((onlineState & ChoiceOnlineState.ONLINE) == ChoiceOnlineState.ONLINE)
                {
                    statuNames.Add(DisplayHelper.GetDisplayName(ChoiceOnlineState.ONLINE));
                }
                if ((onlineState & ChoiceOnlineState.OFFLINE) == ChoiceOnlineState.OFFLINE)
                {
                    statuNames.Add(DisplayHelper.GetDisplayName(ChoiceOnlineState.OFFLINE));
                }
                if ((onlineState & ChoiceOnlineState.PENDING_LAUNCH) == ChoiceOnlineState.PENDING_LAUNCH)
                {
                    statuNames.Add(DisplayHelper.GetDisplayName(ChoiceOnlineState.PENDING_LAUNCH));
                }
                if ((onlineState & ChoiceOnlineState.EditWaitOnline) == ChoiceOnlineState.EditWaitOnline)
                {
                    statuNames.Add(DisplayHelper.GetDisplayName(ChoiceOnlineState.EditWaitOnline));
                }
                // If no tested flag is set, the list is empty and the result is an empty string
                // rather than the parameter.
                return string.Join(",", statuNames);
            }
            else
            {
                // The parameter is returned unchanged as the display for a null value.
                return parameter;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
