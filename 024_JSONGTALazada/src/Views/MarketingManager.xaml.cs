/*
 * Lists marketing campaigns for one shop and runs every row action against a single MarketingBLL
 * that the page creates and uses as its DataContext. Most handlers first record the function used,
 * then take the row's FlexiComboInfo from the clicked hyperlink's Tag. They either open an editor
 * dialog or start an activate or deactivate call, and reload the list through GetList. The dialog
 * paths reload only when the dialog returns true. The activate and deactivate paths set IsWait and
 * WaitMessage before the call, and DefaultCallBack clears them afterwards.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity.Marketing;
using JSON.GTA.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// 营销中心（满就送、加价购）
    /// </summary>
    public partial class MarketingManager : Page
    {
        /// <summary>
        /// The one business object for this page; every editor dialog receives this same instance,
        /// so it and the page share its state.
        /// </summary>
        private readonly MarketingBLL _marketingBLL;

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="currentShop"></param>
        public MarketingManager(OnlineShop currentShop)
        {
            this.InitializeComponent();

            this.DataContext = _marketingBLL = new MarketingBLL(currentShop);

            // Fixed choices for the page-size combo box.
            cmbPageSize.ItemsSource = new[] { 10, 20, 50, 100 };


            this.Loaded += MarketingManager_Loaded;
        }

        /// <summary>
        /// Runs on every Loaded event, so the campaign list and the product selection data are
        /// fetched again each time the page is shown.
        /// </summary>
        private void MarketingManager_Loaded(object sender, RoutedEventArgs e)
        {
            _marketingBLL.GetList();
            _marketingBLL.SelectProductBLL.Get();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Download_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.LAZADA_Marketing_Download);
            _marketingBLL.GetList();
        }

        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.LAZADA_Marketing_Add);
            // A null campaign with both flags false opens the editor in create mode; the list is
            // reloaded only when the dialog returns true.
            if (new EditDiscount(this._marketingBLL, null, false, false).ShowDialog() == true)
            {
                this._marketingBLL.GetList();
            }
        }

        /// <summary>
        /// 修改条件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.LAZADA_Marketing_Edit);
            // A Tag that is not a FlexiComboInfo yields null, and the click then does nothing.
            var data = (sender as Hyperlink).Tag as FlexiComboInfo;
            if (data != null)
            {
                if (new EditDiscount(this._marketingBLL, data, false, false).ShowDialog() == true)
                {
                    this._marketingBLL.GetList();
                }
            }
        }

        /// <summary>
        /// 锁定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Lock_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.LAZADA_Marketing_Lock);
            var data = (sender as Hyperlink).Tag as FlexiComboInfo;
            if (data != null)
            {
                // The fourth argument is true only here, so this is the one path that opens
                // EditDiscount with that flag set.
                if (new EditDiscount(this._marketingBLL, data, false, true).ShowDialog() == true)
                {
                    this._marketingBLL.GetList();
                }
            }

        }

        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Product_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.LAZADA_Marketing_ProductManager);
            var data = (sender as Hyperlink).Tag as FlexiComboInfo;
            if (data != null)
            {
                // Defaults apply to any campaign not in the FINISH state: readonlyData true,
                // canupdate false. For a FINISH campaign the two values swap.
                var canupdate = false;
                var readonlyData = true;
                if (data.Status == DiscountStatus.FINISH)
                {
                    //过期的使用已锁定效果
                    canupdate = true;
                    readonlyData = false;
                }
                // Because readonlyData is also required, a FINISH campaign never triggers a reload
                // even when its dialog returns true.
                if (new EditDiscountProduct(this._marketingBLL, data, readonlyData, canupdate).ShowDialog() == true && readonlyData)
                {
                    this._marketingBLL.GetList();
                }
            }

        }

        /// <summary>
        /// 开启活动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Open_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.LAZADA_Marketing_Open);
            var data = (sender as Hyperlink).Tag as FlexiComboInfo;
            if (data != null)
            {
                if (MessageBoxHelper.Confirm("确定开启当前活动？"))
                {
                    // The busy state is set before the call starts, so the wait message is visible
                    // while the activation runs.
                    this._marketingBLL.IsWait = true;
                    this._marketingBLL.WaitMessage = "正在开启活动，请稍后...";
                    // Passes only the campaign Id; DefaultCallBack receives the outcome and
                    // performs the reload.
                    ThreadProxy.Execute(this._marketingBLL.ActivateFlexiCombo, data.Id, DefaultCallBack);
                }
            }
        }

        /// <summary>
        /// 暂停活动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void End_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.LAZADA_Marketing_End);
            var data = (sender as Hyperlink).Tag as FlexiComboInfo;
            if (data != null)
            {
                if (MessageBoxHelper.Confirm("确定暂时当前活动？"))
                {
                    this._marketingBLL.IsWait = true;
                    this._marketingBLL.WaitMessage = "正在暂停活动，请稍后...";
                    ThreadProxy.Execute(this._marketingBLL.DeactivateFlexiCombo, data.Id, DefaultCallBack);
                }
            }
        }

        /// <summary>
        /// 默认回调
        /// </summary>
        /// <param name="result"></param>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // The wait state is cleared before the error check, so it is reset whether the call
            // failed or succeeded.
            this._marketingBLL.IsWait = false;
            this._marketingBLL.WaitMessage = string.Empty;
            // On failure the message is shown and the reload is skipped, so the list keeps its
            // previous contents.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            this._marketingBLL.GetList();
        }

        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.LAZADA_Marketing_Copy);
            var data = (sender as Hyperlink).Tag as FlexiComboInfo;
            if (data != null)
            {
                // The third argument is true only here, so this is the one path that opens
                // EditDiscount with that flag set, passing the existing campaign as its source.
                if (new EditDiscount(this._marketingBLL, data, true, false).ShowDialog() == true)
                {
                    this._marketingBLL.GetList();
                }
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Only an explicit true selects all rows; both false and the indeterminate null state
            // clear the selection.
            if (((CheckBox)sender).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
            }
        }

        /// <summary>
        /// 更改顺序号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditOrder_Click(object sender, RoutedEventArgs e)
        {
            var data = (sender as Hyperlink).Tag as FlexiComboInfo;
            if (data != null)
            {
                // Unlike EditDiscount, this dialog takes the campaign first and the BLL second.
                if (new EditDiscountOrderNumber(data, _marketingBLL).ShowDialog() == true)
                {
                    this._marketingBLL.GetList();
                }
            }
        }
    }
}
