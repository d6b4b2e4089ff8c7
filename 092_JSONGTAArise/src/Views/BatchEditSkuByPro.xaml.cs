using GTA.Collect.Model;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Utilities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// Interaction logic for BatchEditSkuByPro.xaml
    /// </summary>
    public partial class BatchEditSkuByPro: BaseWindow
    {
        /// <summary>
        /// 绑定的对象名
        /// </summary>
        private BatchSKUSub.ViewModel _viewModel;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="viewModel"></param>
        public BatchEditSkuByPro(BatchSKUSub.ViewModel viewModel)

        {
            InitializeComponent();
            this.DataContext = _viewModel = viewModel;
            // Main SKU data is loaded in the background so the window shows before loading ends.
            ThreadProxy.Execute(this._viewModel.InitEditMainSkuData);
        }

        #region 关闭提醒
        /// <summary>
        /// Set once the import has run, so the close that DialogResult starts, or the next close
        /// after a failed import, goes through.
        /// </summary>
        private bool _imported;

        /// <summary>
        /// A close before the import has run is cancelled and runs the import, once; its callback
        /// sets DialogResult, which closes the window.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (_imported)
                return;
            e.Cancel = true;
            if (_viewModel.IsWaiting)
                return;
            _viewModel.IsWaiting = true;
            ThreadProxy.Execute(_viewModel.ImportMainSku, ImpotrSkuCallBack);
        }

        /// <summary>
        /// When the import fails, the error message is shown, DialogResult stays unset and the
        /// window stays open until the next close.
        /// </summary>
        private void ImpotrSkuCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            _imported = true;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                this.DialogResult = true;
            }
        }
        #endregion

        #region 生成商家编码
        private void Generate_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.IsWaiting = true;
            _viewModel.WaitMessage = "请稍后...";
            // The callback clears the wait state whether generation succeeds or fails. Only
            // failures are reported.
            ThreadProxy.Execute(_viewModel.GenerateSku, DefaultCallBack);
        }
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            this._viewModel.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }
        #endregion
        #region 格式变量
        /// <summary>
        /// Same insertion rules as in BatchEditSku: the auto-number tag is "[1,4]", each tag is
        /// inserted once, and the current selection is replaced.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.txtSkuFormat.Focus();
            if (cmbProperNames.SelectedItem != null)
            {
                string key = (string)cmbProperNames.SelectedItem;
                if (key == "自增编号")
                    key = "1,4";
                if (this.txtSkuFormat.Text.IndexOf("[" + key + "]") < 0)
                {
                    string tag = "[" + key + "]";
                    StringBuilder sb = new StringBuilder();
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

        #endregion


    }
}
