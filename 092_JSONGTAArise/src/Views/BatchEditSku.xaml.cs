/*
 * Lets the user build a merchant-code format in txtSkuFormat by inserting bracketed tags picked
 * from cmbProperNames, then confirm it. The same BatchSKUSub.ViewModel is both this window's
 * DataContext and the one handed to the BatchEditSkuByPro dialog on Generate, so both windows
 * share one state. Ok sets DialogResult to true, while Cancel closes with no result, so a modal
 * caller gets false.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using GTA.AliTranslate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.DAL;
using GTA.Collect.Model;
using JSON.GTA.BLL;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// BatchEditSku.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditSku : BaseWindow
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="viewModel"></param>
        public BatchEditSku(BatchSKUSub.ViewModel viewModel)
        {
            InitializeComponent();

            this.DataContext = this._viewModel = viewModel;
        }

        #region 字段
        /// <summary>
        /// 绑定的对象名
        /// </summary>
        private BatchSKUSub.ViewModel _viewModel;

        #endregion
        /// <summary>
        /// ok
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult also closes a window shown with ShowDialog. Answering no leaves
            // this dialog open.
            if (JSON.GTA.ControlLibrary.MessageBoxHelper.ConfirmYesNo("确定按此格式生成商家编码？", this))
                this.DialogResult = true;
        }
        /// <summary>
        /// 编码格式变量选择改变事件
        /// </summary>
        private void cmbProperNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.txtSkuFormat.Focus();
            if (cmbProperNames.SelectedItem != null)
            {
                string key = (string)cmbProperNames.SelectedItem;
                // The auto-increment entry is inserted as the tag text [1,4] rather than as its
                // own label.
                if (key == "自增编号")
                    key = "1,4";
                // Each tag appears at most once. If the exact bracketed text is already anywhere
                // in the format, the selection changes nothing.
                if (this.txtSkuFormat.Text.IndexOf("[" + key + "]") < 0)
                {
                    string tag = "[" + key + "]";
                    StringBuilder sb = new StringBuilder();
                    // The tag replaces the current selection: text before the caret, then the tag,
                    // then text after the selection. For example, AB with the caret at 1 and
                    // nothing selected becomes A[X]B, and the caret moves to 4, just after the
                    // tag.
                    int startIndex = this.txtSkuFormat.SelectionStart;
                    if (this.txtSkuFormat.SelectionStart > 0)
                    {
                        sb.Append(this.txtSkuFormat.Text.Substring(0, startIndex));
                    }
                    sb.Append(tag);
                    if ((startIndex + this.txtSkuFormat.SelectionLength) < this.txtSkuFormat.Text.Length)
                    {
                        sb.Append(this.txtSkuFormat.Text.Substring(startIndex + this.txtSkuFormat.SelectionLength));
                    }
                    this.txtSkuFormat.Text = sb.ToString();
                    this.txtSkuFormat.Focus();
                    this.txtSkuFormat.SelectionStart = startIndex + tag.Length;
                }
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Generate_Click(object sender, RoutedEventArgs e)
        {
            // Modal child that works on the same view model. It is owned by this window so it
            // stays in front of it.
            new BatchEditSkuByPro(this._viewModel)
            {
                Owner = Window.GetWindow(this)
            }.ShowDialog();
        }
    }
}
