/*
 * Shows a small window with the package count and an invoice check box; on accept it builds the
 * label address through Helper.GetLableUri and opens it. Tracking numbers win, and package codes
 * are sent only when no non-blank tracking number is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.Calrevia
{
    /// <summary>
    /// Opens the carrier's label page for the packages: by their tracking numbers, else by their package
    /// codes, with the commercial invoice when asked.
    /// </summary>
    public class PrintLabels : InputWindowBase
    {
        readonly string[] trackingNos, packageCodes;
        readonly CheckBox invoice = new CheckBox { Content = "同时打印发票", Margin = new System.Windows.Thickness(0, 0, 0, 6) };

        public PrintLabels(List<string> trackingNos, string[] packageCodes)
            : base("打印标签")
        {
            // Blank numbers are dropped, so a list of only blanks counts as empty and falls back
            // to the package codes.
            this.trackingNos = trackingNos.Where(t => !string.IsNullOrWhiteSpace(t)).ToArray();
            this.packageCodes = packageCodes;
            // The larger list sets the count: 2 tracking numbers and 3 codes show 共3个包裹.
            Panel.Children.Add(new TextBlock { Text = string.Format("共{0}个包裹", Math.Max(this.trackingNos.Length, packageCodes.Length)), Margin = new System.Windows.Thickness(0, 0, 0, 6) });
            Panel.Children.Add(invoice);
            AddButtons();
        }

        protected override bool Accept()
        {
            var byNumber = trackingNos.Length > 0;
            // The last argument is true exactly when package codes are sent instead of tracking
            // numbers.
            LogisticsClientHelper.OpenUri(Helper.GetLableUri(null, invoice.IsChecked == true, byNumber ? trackingNos : packageCodes, !byNumber));
            return true;
        }
    }
}
