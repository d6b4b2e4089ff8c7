/*
 * Displays one pickup order bound directly as the DataContext and lets the user copy the selected
 * order numbers to the clipboard. Selected non-blank entries are joined one per line; when nothing
 * is selected, a prompt is shown instead.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using JSON.GTA.Entity;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.Views.CaiNiaoReceipt
{
    /// <summary>
    /// 发货单详细类。
    /// </summary>
    public partial class ReceiptRecordDetail : BaseWindow
    {
        /// <summary>
        /// 发货单详细类构造函数。
        /// </summary>
        /// <param name="choicePickupOrder">发货单</param>
        public ReceiptRecordDetail(ChoicePickupOrder choicePickupOrder)
        {
            this.InitializeComponent();
            this.DataContext = choicePickupOrder;
        }
        /// <summary>
        /// 复制服务单中所有订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyPickupOrderNumber_Click(object sender, RoutedEventArgs e)
        {
            if (this.listView.SelectedItems.Count > 0)
            {
                List<string> orderList = new List<string>();
                foreach (string item in this.listView.SelectedItems)
                {
                    // Blank or whitespace entries are left out, so selecting "A", " ", "B" copies
                    // "A" and "B" on separate lines.
                    if (!string.IsNullOrWhiteSpace(item))
                    {
                        orderList.Add(item);
                    }
                }
                ClipboardUtility.SetText(string.Join(Environment.NewLine, orderList));
                MessageBoxHelper.ShowMessage("复制成功");
            }
            else {
                MessageBoxHelper.ShowMessage("请选择需要复制的订单");
            }
        }
    }
}
