/*
 * Asks in a modal dialog for one non-negative whole number: a stock, or a purchase limit when
 * isPurchase is set. A stock-type combo box either hides the text box and forces it to "0"
 * (Distributed) or shows it for entry. OK stores the parsed number in Stock and closes with a true
 * result.
 */
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.ControlLibrary;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// BatchEditDiscountStock.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditDiscountStock : BaseWindow
    {
        #region 构造函数 BatchEditDiscountStock()

        public BatchEditDiscountStock(bool isPurchase = false)
        {
            InitializeComponent();

            // Only the label, its tooltip and the title change here; the validation and the Stock
            // result are the same in both modes.
            if (isPurchase)
            {
                txtTitle.Text = "限购数量：";
                imgHit.ToolTip = "折扣期间，同一个买家使用折扣价购买该件商品的最大数量";
                Title = "批量设置限购数量";
            }

            cbmPurchase.ItemsSource = System.Enum.GetValues(typeof(StockType));
            cbmPurchase.SelectedItem = StockType.Distributed;

        }

        #endregion

        #region 属性 Stock

        public int Stock { get; private set; }

        #endregion

        #region 公共方法

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            int count;
            // Accepts zero and up: "12" sets Stock to 12 and closes, while "-5", "1.5" or blank
            // text shows a message and keeps the dialog open.
            if (int.TryParse(txt.Text, out count) && count >= 0)
            {
                Stock = count;
                DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("请输入正确的库存！");
            }
        }
        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void cbmPurchase_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            StockType? stocktype = cbmPurchase.SelectedItem as StockType?;
            if (stocktype == StockType.Distributed)
            {
                // Writing "0" lets the hidden box pass the check in Ok_Click, so choosing
                // Distributed returns a Stock of 0.
                txt.Text = "0";
                // Spanning three columns lets the combo box fill the space left by the collapsed
                // border and text box; the else branch restores one column.
                cbmPurchase.SetValue(Grid.ColumnSpanProperty, 3);
                bor.Visibility = Visibility.Collapsed;
                txt.Visibility = Visibility.Collapsed;
                cbmPurchase.Margin = new Thickness(0, 0, 3, 0);
            }
            else
            {
                cbmPurchase.SetValue(Grid.ColumnSpanProperty, 1);
                bor.Visibility = Visibility.Visible;
                txt.Visibility = Visibility.Visible;
                cbmPurchase.Margin = new Thickness(0);
            }
        }
        #endregion
    }
}
