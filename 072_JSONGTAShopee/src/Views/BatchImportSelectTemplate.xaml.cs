/*
 * Hosts the batch-import step where the user picks a product basic-info template before captured
 * products are converted. Either constructor binds a BatchImportSelectTemplateViewMode as
 * DataContext and then calls ShowShopOptions, which reads the view model's current shop. Ok_Click
 * checks that basic info is selected, saves it and hands ConvertProduct to ThreadProxy.Execute.
 * DefaultCallBack then either opens BatchMatchProAttr with the same view model and detail-template
 * callback, or simply closes. The remaining handlers read a BasisProductConfigInfo from the
 * clicked hyperlink's Tag to edit, apply or delete a template, or save the current selection as a
 * new one.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.ViewModel;
using JSON.GTA.Utilities;
using System;
using System.Windows;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;

namespace JSON.GTA.Shopee.Views
{
    /// <summary> 
    /// 批量引入选择模版 
    /// </summary> 
    public partial class BatchImportSelectTemplate
    {
        // 采集详情模版 
        private CaptureDelegate.CallBackDetailTemplates _detailTemplates { get; set; }
        /// <summary>
        /// Serves as both the binding source and the object later handed to BatchMatchProAttr, so
        /// state set here carries into the next dialog.
        /// </summary>
        public BatchImportSelectTemplateViewMode SelectTemplateViewMode;
        /// <summary>
        /// Set once in ShowShopOptions. Only EditTemplate_Click passes it to the editor; the add
        /// handlers use the two-argument editor constructor.
        /// </summary>
        private bool isCommon;

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="product">数据源</param>
        /// <param name="toShops"></param>
        public BatchImportSelectTemplate(CaptureProduct[] product, OnlineShop[] toShops, CaptureDelegate.CallBackDetailTemplates detailTemplates = null)
        {
            InitializeComponent();
            DataContext = SelectTemplateViewMode = new BatchImportSelectTemplateViewMode(product, toShops);
            _detailTemplates = detailTemplates;
            ShowShopOptions();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="viewModel"></param>
        public BatchImportSelectTemplate(BatchImportSelectTemplateViewMode viewModel,
                                         CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            InitializeComponent();
            DataContext = SelectTemplateViewMode = viewModel;
            // Preselects the first capture entry, so this constructor needs CaptureDatas to hold
            // at least one item.
            SelectTemplateViewMode.CaptureDataSelect = SelectTemplateViewMode.CaptureDatas[0];
            _detailTemplates = detailTemplates;
            ShowShopOptions();
        }

        private void ShowShopOptions()
        {
            // Needs SelectTemplateViewMode already assigned, which is why both constructors call
            // this after setting DataContext.
            isCommon = SelectTemplateViewMode.CurrentShop.StoreType == StoreType.Common;
            // Fills the retain-type combo with every value of the DescRetainType enum.
            cmbReatin.ItemsSource = Enum.GetValues(typeof(DescRetainType));
            // For other store types the two logistics elements keep whatever visibility the XAML
            // gives them.
            if (isCommon)
            {
                logistics.Visibility = Visibility.Visible;
                logistics1.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region 底部按钮操作
        /// <summary>
        /// 确定按钮
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (ValidationMainImg())
            {
                // The waiting state set here is cleared in DefaultCallBack once conversion
                // finishes.
                SelectTemplateViewMode.IsWaiting = true;
                SelectTemplateViewMode.WaitMessage = "请稍后,正在读取数据...";
                // Basic info is saved before conversion starts, so ConvertProduct works from the
                // saved selection.
                SelectTemplateViewMode.SaveBasicInfo();
                //转换数据 
                ThreadProxy.Execute(SelectTemplateViewMode.ConvertProduct, DefaultCallBack);
            }
        }
        /// <summary>
        /// 多线程 回调
        /// </summary>
        /// <param name="result"></param>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // Waiting is cleared before the result is inspected, so the busy indicator resets even
            // when an error is shown.
            SelectTemplateViewMode.IsWaiting = false;
            SelectTemplateViewMode.WaitMessage = string.Empty;

            // With a null result nothing further happens and the window stays open.
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                // When ConversionDate is false, this window closes first and the
                // attribute-matching dialog then opens modally with the shared view model.
                // Otherwise the flow ends here.
                if (!SelectTemplateViewMode.ConversionDate)
                {
                    var pro = new BatchMatchProAttr(SelectTemplateViewMode, _detailTemplates);
                    Close();
                    pro.ShowDialog();
                }
                else
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
        
        #region 模版管理按钮操作

        /// <summary>
        /// 添加新模板
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            var edit = new AddProductBasisDataInteractive(SelectTemplateViewMode.BasicTemplateBLL, null);
            edit.ShowDialog();
        }

        /// <summary>
        /// Despite its name, it only checks that a basic-info entry is selected. If none is, it
        /// prompts the user and returns false.
        /// </summary>
        private bool ValidationMainImg()
        {
            if (SelectTemplateViewMode.SelectBasisInfo == null)
            {
                MessageBoxHelper.ShowMessage("请选择产品信息！");
                return false;
            }
            return true;
        }
        #endregion

        #region 模板管理区

        /// <summary>
        /// 编辑按钮
        /// </summary>
        private void Editor_Click(object sender, RoutedEventArgs e)
        {
            // The template row's hyperlink carries its BasisProductConfigInfo in Tag. The as-cast
            // yields null for any other object.
            var basicInfo = ((System.Windows.Documents.Hyperlink)sender).Tag as BasisProductConfigInfo;
            var edit = new AddProductBasisDataInteractive(SelectTemplateViewMode.BasicTemplateBLL, basicInfo);
            edit.ShowDialog();
        }

        /// <summary>
        /// 使用模板按钮
        /// </summary>
        private void UseTemplate_Click(object sender, RoutedEventArgs e)
        {
            var basicInfo = ((System.Windows.Documents.Hyperlink)sender).Tag as BasisProductConfigInfo;
            if (MessageBoxHelper.ConfirmYesNo(string.Format("确认引用{0}模版！", basicInfo.FileName)))
            {
                // The template is applied by its FileName, whereas deletion below uses its ID.
                SelectTemplateViewMode.SetProductBasicInfo(basicInfo.FileName);
            }
        }


        private void EditTemplate_Click(object sender, RoutedEventArgs e)
        {
            var basicInfo = ((System.Windows.Documents.Hyperlink)sender).Tag as BasisProductConfigInfo;
            // A missing Tag value leads to a prompt instead of opening the editor.
            if (basicInfo != null)
            {
                var edit = new AddProductBasisDataInteractive(SelectTemplateViewMode.BasicTemplateBLL, basicInfo,isCommon);
                edit.ShowDialog();
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要编辑的产品模版！");
            }
        }

        private void DelProTemplate_Click(object sender, RoutedEventArgs e)
        {
            var basicInfo = ((System.Windows.Documents.Hyperlink)sender).Tag as BasisProductConfigInfo;
            if (basicInfo != null)
            {
                if (MessageBoxHelper.ConfirmYesNo(string.Format("确认删除{0}模版！", basicInfo.FileName)))
                {
                    SelectTemplateViewMode.IsWaiting = true;
                    // Deletion is dispatched with the template ID. The callback only clears
                    // waiting and reports an error; nothing else happens on success.
                    ThreadProxy.Execute(SelectTemplateViewMode.DeleteFilterFile, basicInfo.ID, result =>
                        {
                            SelectTemplateViewMode.IsWaiting = false;
                            if (result != null && result.HasError)
                            {
                                MessageBoxHelper.ShowMessage(result.Error.Message);
                            }
                        });
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要删除的产品模版！");
            }
        }
        #endregion

        #region 选中模板 按钮操作
        /// <summary>
        /// 添加新模板 
        /// </summary>
        private void optionNew_Executed(object sender, RoutedEventArgs e)
        {
            var edit = new AddProductBasisDataInteractive(SelectTemplateViewMode.BasicTemplateBLL, null);
            edit.ShowDialog();
        }
        private void SaveAsOption_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidationMainImg())
            {
                return;
            }
            // Save-as needs a category: a CategoryID of zero or less shows a prompt instead. An
            // empty string is passed as the name argument.
            if (SelectTemplateViewMode.SelectBasisInfo.CategoryID > 0)
            {
                SelectTemplateViewMode.SaveAsProductBasisData(string.Empty);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择一个类目");
            }
        }
        #endregion
    }
}
