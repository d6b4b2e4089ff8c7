/*
 * Shows a small dialog with a paper list and a build button. The click picks the company's default
 * account, or else its first one, and opens the label address built from that account's id, the
 * reference numbers passed in and the chosen paper name. It then closes the dialog with a true
 * result. With no saved account it shows a message and the dialog stays open.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.Etg56
{
    /// <summary>
    /// Opens the carrier's label page for the given parcels (their reference numbers), on the paper chosen.
    /// </summary>
    public class PrintLabels : BaseWindow
    {
        private readonly string[] RefNos;
        /// <summary>
        /// SelectedIndex 0 makes Label_100_100 the starting choice, so clicking without changing
        /// the list sends that paper name.
        /// </summary>
        private readonly ComboBox paper = new ComboBox { ItemsSource = new[] { "Label_100_100", "Label_100_150", "A4" }, SelectedIndex = 0, MinWidth = 160, Margin = new Thickness(10) };

        public PrintLabels(string[] refNos)
        {
            RefNos = refNos;
            Title = "打印标签";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var build = new Button { Content = "生成", MinWidth = 80, Margin = new Thickness(10) };
            build.Click += Build_Click;
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(paper);
            panel.Children.Add(build);
            Content = panel;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            // Ordering a bool descending puts true first, so a default account wins over the
            // others; FirstOrDefault gives null only when the company has no accounts at all.
            var account = LogisticsClientHelper.GetAccounts(Helper.Company).OrderByDescending(a => a.IsDefault).FirstOrDefault();
            if (account == null)
            {
                MessageBoxHelper.ShowMessage("请先设置账号");
                return;
            }
            LogisticsClientHelper.OpenUri(Helper.GetLabelUri(account.AccountId, RefNos, (string)paper.SelectedItem));
            // Reached only after the label address has been opened; setting a true result closes a
            // dialog shown with ShowDialog.
            DialogResult = true;
        }
    }
}
