using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Arise.Entity;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// BatchImageWhite.xaml 的交互逻辑
    /// </summary>
    public partial class BatchImageWhite : BaseWindow
    {
        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// 图片
        /// </summary>
        public MarketImageType? SelectType { get; private set; }

        /// <summary>
        /// 图片GUID
        /// </summary>
        public string SelectImg { get; private set; }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so "!= true" treats both unchecked and indeterminate
            // as not ticked.
            if (chkMainImg.IsChecked != true && chkMarketImg.IsChecked != true)
            {
                MessageBoxHelper.ShowMessage("请至少选择一项需要白底的图片");
                return;
            }

            if (chkMainImg.IsChecked == true && string.IsNullOrWhiteSpace(SelectImg))
            {
                MessageBoxHelper.ShowMessage("请选择要白底的主图");
                return;
            }

            if (chkMarketImg.IsChecked == true && SelectType == null)
            {
                MessageBoxHelper.ShowMessage("请选择要白底的营销图");
                return;
            }

            // Setting DialogResult closes the dialog; callers read SelectImg and SelectType only
            // after a true result.
            this.DialogResult = true;
        }

        /// <summary>
        /// 营销图变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selected types are combined as flags with a bitwise OR; with nothing selected the
            // result stays null.
            MarketImageType? type = null;

            foreach (MarketImageType item in listBox.SelectedItems)
            {
                type = (type ?? item) | item;
            }

            SelectType = type;
        }

        /// <summary>
        /// 选择主图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkMainImg_Click(object sender, RoutedEventArgs e)
        {
            if (chkMainImg.IsChecked != true)
            {
                SelectImg = null;
                cmbSelectImg.SelectedItem = null;
            }
            else
            {
                // Selecting this entry raises cmbSelectImg_SelectionChanged, which fills
                // SelectImg, so ticking the box alone passes the main image check.
                cmbSelectImg.SelectedItem = "全部主图";
            }
        }

        /// <summary>
        /// 营销图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkMarketImg_Click(object sender, RoutedEventArgs e)
        {
            if (chkMarketImg.IsChecked != true)
            {
                SelectType = null;
                listBox.UnselectAll();
            }
            else
            {
                // Selecting the first entry raises listBox_SelectionChanged, which gives
                // SelectType a value, so ticking the box alone passes the marketing image check.
                listBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 图片选中变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbSelectImg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared combo box yields null here, which Ok_Click treats as no main image chosen.
            SelectImg = cmbSelectImg.SelectedItem?.ToString();
        }
    }
}
