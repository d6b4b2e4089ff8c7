/*
 * Shows a window with a combo box of the carrier's label formats. On accept it sends the tracking
 * numbers with the chosen format to the first host under the "printTypeUri2" setting. The formats
 * are loaded from the first "printTypeUri" host while the window is built. A load failure is shown
 * as a message and leaves the list empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.CydaTix
{
    /// <summary>
    /// Prints the labels of the tracking numbers in the label format picked from the carrier's list.
    /// </summary>
    public class PrintLabels : InputWindowBase
    {
        readonly List<string> _trackNumbers;
        readonly ComboBox _types = new ComboBox { DisplayMemberPath = "Value", MinWidth = 240, Margin = new Thickness(0, 0, 0, 8) };

        public PrintLabels(List<string> trackNumbers)
            : base("打印标签")
        {
            _trackNumbers = trackNumbers;
            Panel.Children.Add(_types);
            AddButtons();
            try
            {
                // First() throws when no host is configured; the catch below turns that into a
                // message like any other load failure.
                _types.ItemsSource = LogisticsBLL.CreateCurrent().GetPrintTypes(Helper.GetDomainUrls("printTypeUri").First()).ToList();
                _types.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        protected override bool Accept()
        {
            // Only a KeyValuePair<string, string> item is accepted and its Value is the format
            // sent, so with nothing selected Accept returns false and the window stays open.
            if (!(_types.SelectedItem is KeyValuePair<string, string>))
                return false;
            try
            {
                LogisticsBLL.CreateCurrent().Print(_trackNumbers, ((KeyValuePair<string, string>)_types.SelectedItem).Value, Helper.GetDomainUrls("printTypeUri2").First());
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
                return false;
            }
        }
    }
}
