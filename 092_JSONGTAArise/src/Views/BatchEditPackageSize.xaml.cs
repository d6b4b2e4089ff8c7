/*
 * Dialog for a batch package-size edit: OK sets DialogResult to true, Cancel closes the window
 * without setting it.
 */
using System.Windows;
using System.Windows.Controls;


using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// BatchEditPackageSize.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditPackageSize : BaseWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BatchEditPackageSize()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // In WPF, setting DialogResult on a window opened with ShowDialog closes it and
            // returns true to the caller.
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
