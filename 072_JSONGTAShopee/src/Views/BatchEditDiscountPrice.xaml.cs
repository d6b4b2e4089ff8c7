/*
 * Asks for a promotional price. OK accepts only text that parses as a number greater than zero,
 * exposes it as Price and ends the dialog with true; otherwise it warns and stays open.
 */
using JSON.GTA.ControlLibrary;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// BatchEditDiscountPrice.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditDiscountPrice : BaseWindow
    {
        public BatchEditDiscountPrice()
        {
            InitializeComponent();
        }
        public double Price
        {
            get;
            private set;
        }
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // For example, "12.5" is accepted, while "0", "-3" or "abc" are rejected. Parsing uses
            // the current culture's number format.
            if (double.TryParse(txt.Text, out double price) && price > 0)
            {
                Price = price;
                DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("请输入正确的促销价");
            }
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
