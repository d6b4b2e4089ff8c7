/*
 * A WPF dialog for choosing a product template before captured products are batch imported into an
 * online shop. It binds to a view model that holds the captured data, the templates and the wait
 * state. Hyperlinks in the template rows carry their ProductTemplate in Tag, and handlers use it
 * to edit, apply or delete a template. Confirming validates the view model, saves basic info, then
 * converts the products on a background thread through ThreadProxy. On success this dialog closes
 * with a true result and the attribute matching window opens with the same view model and
 * detail-template callback.
 */
using GTA.Collect.Model.CollectBox;
using JSON.GTA.CaptureData;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// BatchImportSelectTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class BatchImportSelectTemplate : BaseWindow
    {
        /// <summary>
        /// Shared with the BatchMatchProAttr window opened after conversion, so choices made here
        /// carry over to it.
        /// </summary>
        BatchImportSelectTemplateViewModel _viewModels;

        /// <summary>
        /// Shop handed to the template editing dialog from Editor_Click, Add_Click and
        /// optionNew_Executed; only the first constructor sets it.
        /// </summary>
        private OnlineShop OnlineShop { get; set; }
        /// <summary>
        /// 采集产品模版
        /// </summary>
        private CaptureDelegate.CallBackDetailTemplates _detailTemplates { get; set; }

        /// <summary>
        /// Builds a new view model from the captured products and target shops; toShops must hold
        /// at least one shop, since First throws on an empty array.
        /// </summary>
        public BatchImportSelectTemplate(CaptureProduct[] capturePros, OnlineShop[] toShops, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            InitializeComponent();
            OnlineShop = toShops.First();
            this.DataContext = _viewModels = new BatchImportSelectTemplateViewModel(capturePros, toShops);
        }

        /// <summary>
        /// Reuses an existing view model and preselects its first capture data item, so
        /// CaptureDatas must not be empty.
        /// </summary>
        public BatchImportSelectTemplate(BatchImportSelectTemplateViewModel viewModel, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            InitializeComponent();
            this.DataContext = _viewModels = viewModel;
            _viewModels.CaptureDataSelect = _viewModels.CaptureDatas[0];
            _detailTemplates = detailTemplates;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // A non-blank Error from the view model blocks the import and is shown to the user
            // instead.
            if (!string.IsNullOrWhiteSpace(_viewModels.Error))
            {
                MessageBoxHelper.ShowMessage(_viewModels.Error);
                return;
            }
            _viewModels.IsWaiting = true;
            _viewModels.WaitMessage = "正在读取数据请稍后";
            _viewModels.SaveBasicInfo();
            // ConvertProduct runs off the UI thread; DefaultCallBack receives its outcome.
            ThreadProxy.Execute(_viewModels.ConvertProduct, DefaultCallBack, null);
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // The wait state is cleared before any check, so the busy indicator goes away on
            // success and on error alike.
            _viewModels.IsWaiting = false;
            _viewModels.WaitMessage = string.Empty;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    // On error this dialog stays open so the user can correct the choice and
                    // retry.
                    return;
                }
                BatchMatchProAttr window = new BatchMatchProAttr(_viewModels, _detailTemplates);
                // Setting DialogResult closes this window, which must have been opened with
                // ShowDialog, before the matching window is shown.
                this.DialogResult = true;
                window.ShowDialog();
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 编辑产品模版
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Editor_Click(object sender, RoutedEventArgs e)
        {
            // The clicked hyperlink's Tag holds the template of its row.
            ProductTemplate template = (sender as System.Windows.Documents.Hyperlink).Tag as ProductTemplate;
            (new AddProductBasisDataInteractive(_viewModels.BasicTemplateBLL, OnlineShop, template)).ShowDialog();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            (new AddProductBasisDataInteractive(_viewModels.BasicTemplateBLL, OnlineShop, null)).ShowDialog();
        }

        private void UseTemplate_Click(object sender, RoutedEventArgs e)
        {
            ProductTemplate template = (sender as System.Windows.Documents.Hyperlink).Tag as ProductTemplate;
            // The template is applied by its file name only after the user confirms.
            if (MessageBoxHelper.ConfirmYesNo(string.Format("确认引用{0}模版！", template.FileName), null))
            {
                _viewModels.SetProductBasicInfo(template.FileName);
            }
        }

        private void EditTemplate_Click(object sender, RoutedEventArgs e)
        {
            ProductTemplate template = (sender as System.Windows.Documents.Hyperlink).Tag as ProductTemplate;

            if (template != null)
            {
                (new AddProductBasisDataInteractive(_viewModels.BasicTemplateBLL, _viewModels.CurrentShop, template)).ShowDialog();
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要编辑的产品模版！");
            }
        }

        private void DelProTemplate_Click(object sender, RoutedEventArgs e)
        {
            ProductTemplate template = (sender as System.Windows.Documents.Hyperlink).Tag as ProductTemplate;

            if (template != null)
            {
                if (MessageBoxHelper.ConfirmYesNo(string.Format("确认删除{0}模版！", template.FileName), null))
                {
                    _viewModels.IsWaiting = true;
                    // The template is deleted by ID in the background; the callback clears the
                    // wait flag and reports any error.
                    ThreadProxy.Execute<Guid>(_viewModels.DeleteFilterFile, template.ID, (r =>
                    {
                        _viewModels.IsWaiting = false;
                        if (r != null && r.HasError)
                        {
                            MessageBoxHelper.ShowMessage(r.Error.Message);
                        }
                    }
                        ), null);
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要删除的产品模版！");
            }
        }

        private void optionNew_Executed(object sender, RoutedEventArgs e)
        {
            (new AddProductBasisDataInteractive(_viewModels.BasicTemplateBLL, OnlineShop, null)).ShowDialog();
        }

        private void SaveAsOption_Click(object sender, RoutedEventArgs e)
        {
            // Save-as needs a chosen category, meaning a CategoryID above zero; an empty name is
            // passed on.
            if (_viewModels.Template.CategoryID > 0)
            {
                _viewModels.SaveAsProductBasisData(string.Empty);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择一个类目");
            }
        }
    }
}
