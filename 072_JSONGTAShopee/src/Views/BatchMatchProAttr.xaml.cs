/*
 * Runs a two-step batch dialog: the attribute panel shows CaptureDatas[1] and the specification
 * panel shows CaptureDatas[2]. The view model's InitDatas, NextStep and Save run through
 * ThreadProxy.Execute, and their callbacks clear IsWaiting and WaitMessage and show any error. A
 * successful NextStep swaps the panels and buttons, a successful Save closes the window, and
 * Previous on the first panel reopens BatchImportSelectTemplate with the same view model. Two list
 * boxes copy their selections into SelectItem1 and SelectItem2 and restore them on visibility
 * changes, each guarded by a flag.
 */
using JSON.GTA.CaptureData;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.ViewModel;
using JSON.GTA.Utilities;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using JSON.GTA.Shopee.CustomControls;
using JSON.GTA.CaptureData.CaptureDelegate;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// BatchMatchProAttr.xaml 的交互逻辑
    /// </summary>
    public partial class BatchMatchProAttr : BaseWindow
    {
        private BatchImportSelectTemplateViewMode _selectTemplateViewMode;

        /// <summary>
        /// 选择模板的操作
        /// </summary>
        /// <param name="selectTemplateViewMode"></param>
        public BatchMatchProAttr(BatchImportSelectTemplateViewMode selectTemplateViewMode, CallBackDetailTemplates callBackDetailTemplates)
        {
            DataContext = _selectTemplateViewMode = selectTemplateViewMode;
            _detailTemplates = callBackDetailTemplates;
            // Only the first captured product is read, so captureProducts must hold at least one
            // entry; for other import types Title is left unchanged.
            if (selectTemplateViewMode.captureProducts[0].CaptureType == global::GTA.Collect.Model.CollectBox.ImportType.ShopeeSite)
            {
                Title = "网店交互";
            }
            InitializeComponent();
            NavigationNhange(1);
            // InitDatas runs through ThreadProxy, and its callback only ends the wait state and
            // reports failure without closing.
            ThreadProxy.Execute(_selectTemplateViewMode.InitDatas, DefautlCallBackInitialize);
        }
        private CallBackDetailTemplates _detailTemplates { get; set; }
        /// <summary>
        /// The window passes 1 for the attribute panel and 2 for the specification panel, so
        /// CaptureDatas needs at least three entries.
        /// </summary>
        public void NavigationNhange(int index)
        {
            _selectTemplateViewMode.CaptureDataSelect = _selectTemplateViewMode.CaptureDatas[index];
        }
        /// <summary>
        /// Save's callback closes the window only when a non-null result has no error; a null
        /// result just ends the wait and leaves the window open.
        /// </summary>
        private void DefautlCallBackInitializes(ThreadProxyCallbackResult result)
        {
            _selectTemplateViewMode.IsWaiting = false;
            _selectTemplateViewMode.WaitMessage = string.Empty;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    Close();
                }
            }
        }
        private void DefautlCallBackInitialize(ThreadProxyCallbackResult result)
        {
            _selectTemplateViewMode.IsWaiting = false;
            _selectTemplateViewMode.WaitMessage = string.Empty;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            }


        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            _selectTemplateViewMode.IsWaiting = true;

            ThreadProxy.Execute(_selectTemplateViewMode.Save, DefautlCallBackInitializes);


        }

        private void NextStep_Click(object sender, RoutedEventArgs e)
        {
            _selectTemplateViewMode.IsWaiting = true;
            _selectTemplateViewMode.WaitMessage = "正在加载数据";
            ThreadProxy.Execute(_selectTemplateViewMode.NextStep, DefautlCallBackInitializesNextStep);
        }

        /// <summary>
        /// A null result counts as success and advances to the specification panel; on error the
        /// wait ends and the attribute panel stays.
        /// </summary>
        private void DefautlCallBackInitializesNextStep(ThreadProxyCallbackResult result)
        {
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    _selectTemplateViewMode.IsWaiting = false;
                    _selectTemplateViewMode.WaitMessage = string.Empty;
                    return;
                }
            }
            Title = "规格选择";
            btnNextStep.Visibility = Visibility.Hidden;
            btnSave.Visibility = Visibility.Visible;
            btnPreviousStep.Visibility = Visibility.Visible;
            spProductAttr.Visibility = Visibility.Hidden;
            SpecificationsChoice.Visibility = Visibility.Visible;
            NavigationNhange(2);
            _selectTemplateViewMode.IsWaiting = false;
            _selectTemplateViewMode.WaitMessage = string.Empty;
        }
        private void PrviousStep_Click(object sender, RoutedEventArgs e)
        {
            // From the attribute panel, ShowDialog blocks until the reopened template picker
            // closes, and the lines below still run afterwards.
            if (spProductAttr.Visibility == Visibility.Visible)
            {
                Close();
                new BatchImportSelectTemplate(_selectTemplateViewMode, _detailTemplates).ShowDialog();
            }
            Title = "属性对应";
            _selectTemplateViewMode.IsWaiting = true;

            btnNextStep.Visibility = Visibility.Visible;
            btnSave.Visibility = Visibility.Hidden;
            spProductAttr.Visibility = Visibility.Visible;
            SpecificationsChoice.Visibility = Visibility.Hidden;
            NavigationNhange(1);
            _selectTemplateViewMode.IsWaiting = false;
        }
        /// <summary>
        /// True while stored selections are being re-added, so ListBox_SelectionChanged does not
        /// write partial selections back.
        /// </summary>
        private bool IsSelectionChanged = false;
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsSelectionChanged)
            {
                return;
            }
            ListBox listbox = sender as ListBox;
            // OfType keeps only ShopeeVariationAttr items, and ToArray replaces SelectItem1 with a
            // new snapshot on every change.
            _selectTemplateViewMode.GatherShopeeVariationAttrss.SelectItem1 = listbox.SelectedItems.OfType<ShopeeVariationAttr>().ToArray();
        }

        private void ListBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Each Add raises SelectionChanged; with three stored items and no flag, the first Add
            // would overwrite SelectItem1 with a one-item array.
            IsSelectionChanged = true;
            // Runs on every visibility change, hiding included, and restores only when
            // IsEmptyAndGreaterThanZero returns true.
            if (_selectTemplateViewMode.GatherShopeeVariationAttrss != null && _selectTemplateViewMode.GatherShopeeVariationAttrss.SelectItem1.IsEmptyAndGreaterThanZero())
                foreach (var item in _selectTemplateViewMode.GatherShopeeVariationAttrss.SelectItem1)
                {
                    _ListBox.SelectedItems.Add(item);
                }
            IsSelectionChanged = false;
        }



        /// <summary>
        /// Same guard as IsSelectionChanged, for _ListBox1 and SelectItem2.
        /// </summary>
        private bool IsSelectionChanged1 = false;

        private void ListBox1_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsSelectionChanged1 = true;
            if (_selectTemplateViewMode.GatherShopeeVariationAttrss != null && _selectTemplateViewMode.GatherShopeeVariationAttrss.SelectItem2.IsEmptyAndGreaterThanZero())
                foreach (var item in _selectTemplateViewMode.GatherShopeeVariationAttrss.SelectItem2)
                {
                    _ListBox1.SelectedItems.Add(item);
                }
            IsSelectionChanged1 = false;
        }

        private void ListBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsSelectionChanged1)
            {
                return;
            }
            ListBox listbox = sender as ListBox;
            _selectTemplateViewMode.GatherShopeeVariationAttrss.SelectItem2 = listbox.SelectedItems.OfType<ShopeeVariationAttr>().ToArray();
        }
    }
}
