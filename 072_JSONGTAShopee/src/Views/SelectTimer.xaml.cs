/*
 * Dialog that takes a start time typed as yyyy-MM-dd HH:mm and an optional non-negative
 * whole-number interval. On valid input it sets SelectTime and IntervalTime and closes with
 * DialogResult true; otherwise it shows a message and stays open.
 */
using System;
using System.Globalization;
using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// Asks when timed publishing starts (SelectTime) and, optionally, how many minutes apart the products go (IntervalTime).
    /// </summary>
    public partial class SelectTimer : BaseWindow
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm";

        public SelectTimer()
        {
            InitializeComponent();
            // Prefills the time one hour from now, in the same format that Ok_Click parses.
            txtTime.Text = DateTime.Now.AddHours(1).ToString(TimeFormat);
        }

        public DateTime? SelectTime { get; private set; }

        public int? IntervalTime { get; private set; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DateTime time;
            if (!DateTime.TryParseExact(txtTime.Text.Trim(), TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                MessageBoxHelper.ShowMessage("请按 " + TimeFormat + " 填写发布时间！");
                return;
            }
            int interval;
            // A blank interval is allowed and yields a null IntervalTime; any other text must
            // parse as an int of 0 or more.
            if (!string.IsNullOrWhiteSpace(txtInterval.Text) && !(int.TryParse(txtInterval.Text.Trim(), out interval) && interval >= 0))
            {
                MessageBoxHelper.ShowMessage("间隔须为不小于0的整数！");
                return;
            }
            SelectTime = time;
            IntervalTime = string.IsNullOrWhiteSpace(txtInterval.Text) ? (int?)null : int.Parse(txtInterval.Text.Trim());
            DialogResult = true;
        }
    }
}
