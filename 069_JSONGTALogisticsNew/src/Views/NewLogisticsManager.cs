/*
 * Drives a WPF window for submitting a batch of logistics orders to one carrier, with the view
 * model holding the rows and doing the submission. Columns are built from a saved layout before
 * the view model is created, and the window size is restored from and saved to a setting.
 * Submitting passes BatchSubmit, a snapshot of rows and SubmitCallback to ThreadProxy.Execute.
 * IsSubmitDatasIng is raised in BatchSubmit and cleared in SubmitCallback, and OnClosing refuses
 * to close while it is set. The other handlers bulk-edit the declared products, configs or channel
 * of the selected rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.ViewModel;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// 新-物流下单
    /// </summary>
    public partial class NewLogisticsManager : BaseWindow
    {
        /// <summary>
        /// ViewModel
        /// </summary>
        NewLogisticsSubmitViewModel _viewModel;

        /// <summary>
        /// Assigned from the constructor argument; the view model receives the same delegate.
        /// </summary>
        LogisticsDelegate.RefreshLogisticsChanne refreshLogisticsChanne = null;

        /// <summary>
        /// 视图标识
        /// </summary>
        const string GridViewConfigKey = "Logistics.Submit";

        /// <summary>
        /// 视图列类型
        /// </summary>
        bool _isCustomDislpayColumn=false;

        /// <summary>
        /// 店铺类型
        /// </summary>
        ShopType ShopType { get; set; }

        /// <summary>
        /// Set to true at the start of BatchSubmit and back to false in SubmitCallback; while true,
        /// OnClosing cancels every close attempt.
        /// </summary>
        bool IsSubmitDatasIng = false;

        /// <summary>
        /// When true, closing asks the user first. SubmitCallback clears it just before closing the
        /// window itself, so the user is not asked a second time.
        /// </summary>
        bool _isConfimClose = true;

        /// <summary>
        /// The carrier enum sets the window title and is passed to the view model together with the
        /// orders, the shop type and the refresh delegate.
        /// </summary>
        public NewLogisticsManager(List<LogisticsOrderInfo> logisticsOrder, ShopType shopType, Garnevex.Logistics.Sdk.Enums.LogisticsCompanyEnum companyEnum,
            LogisticsDelegate.RefreshLogisticsChanne refreshLogistics)
        {
            InitializeComponent();

            // The title names the target carrier using the enum's description text.
            this.Title = string.Format("提交给{0}", DisplayHelper.GetDescription(companyEnum));

            ShopType = shopType;

            // Columns are built before the view model exists; true forces a full rebuild whatever
            // the custom-layout flag says.
            UpdateVeiwColumns(true);

            // The same instance becomes both the binding source and _viewModel, and the window
            // passes itself as the last argument.
            DataContext = _viewModel = new NewLogisticsSubmitViewModel(logisticsOrder, shopType, refreshLogistics,companyEnum,this);

            refreshLogisticsChanne = refreshLogistics;

            // Only the stored text "Maximized" changes the state, and it is the value SaveSetting
            // writes from WindowState.ToString(); any other stored value leaves the default size.
            if (SettingBLL.CreateInstance().GetSetting(SettingKeys.LogisticsSubmintWidowState) == "Maximized")
            {
                this.WindowState = WindowState.Maximized;
            }
        }


        /// <summary>
        /// Returns the grid columns in display order. A saved layout is applied by looking up each
        /// saved name among the window's named elements and copying its width and, when flagged,
        /// its filter range. If no saved name matches a column, the built-in list of 22 columns is
        /// returned instead.
        /// </summary>
        public List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            List<MultiFonctionGridViewColumn> columns = new List<MultiFonctionGridViewColumn>();

            // Read may return null or an empty array, and both fall through to the default list
            // below.
            GridViewColumnConfig[] configs = GridViewColumnConfig.Read(GridViewConfigKey);

            if (configs != null && configs.Length > 0)
            {
                foreach (var c in configs)
                {
                    // Names that no longer match a MultiFonctionGridViewColumn are skipped, so a
                    // stale saved layout loses those columns instead of failing.
                    if (this.FindName(c.Name) is MultiFonctionGridViewColumn column)
                    {
                        column.Width = c.Width;
                        if (c.IsFilterRange)
                        {
                            column.FilterRange = c.FilterRange;
                        }
                        columns.Add(column);
                    }
                }
                // Provisional: it is reset at the next check if none of the saved names matched a
                // column.
                _isCustomDislpayColumn = true;
            }

            if (columns.Count == 0)
            {
                _isCustomDislpayColumn = false;

                columns.Add(IndexColumn);
                columns.Add(OrderIdColumn);
                columns.Add(ShopNameColumn);
                columns.Add(LogisticsServiceColumn);
                columns.Add(BuyerLogisticsServiceNameColumn);
                columns.Add(ReceiverNameColumn);
                columns.Add(ReceiverCountryColumn);
                columns.Add(SendGoodsTimeCoulmn);
                columns.Add(StatusColumn);
                columns.Add(MessageColumn);
                columns.Add(CnTradeNameColumn);
                columns.Add(EnTradeNameColumn);
                columns.Add(ProductWeightColumn);
                columns.Add(ProductDeclareAmountColumn);
                columns.Add(TotalPaymentAmountColumn);
                columns.Add(QuantityColumn);
                columns.Add(IsLithiumBatteryColumn);
                columns.Add(IsPureBatteryColumn);
                columns.Add(IsLiquidColumn);
                columns.Add(IsFragileColumn);
                columns.Add(HsCodeColumn);
                columns.Add(ImageColumn);
            }

            return columns;
        }

        /// <summary>
        /// The clicked button's Tag carries the channel config that the dialog edits. After OK,
        /// each selected row gets its SubmitConfig merged with the dialog's values, and then every
        /// entry of the row's Configs is updated from the merged list.
        /// </summary>
        public void LogisticsForThirdParty_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var config = new ConfigBase((sender as ToolButton).Tag as LogisticsChannelConfigBase);
                if (config.ShowDialog()==true)
                {
                    foreach (var d in SelectDatas)
                    {
                        foreach (var configs in config.ViewModel.Configs)
                        {
                            // The list is rebuilt from the current SubmitConfig on each pass, so
                            // earlier titles stay. Example: SubmitConfig {A,B}, dialog titles
                            // {B,C}, LogisticsConfigs holding B' and C' gives {A,B',C'}. A dialog
                            // title missing from LogisticsConfigs is removed and not replaced.
                            var allConfigs = d.SubmitConfig?.ToList() ?? new List<LogisticsConfig>();
                            allConfigs.RemoveAll(o => o.Title == configs.Title);
                            if (config.ViewModel.LogisticsConfigs.FirstOrDefault(o => o.Title == configs.Title) is { } itemConfig)
                            {
                                allConfigs.Add(new LogisticsConfig()
                                {
                                    Code = itemConfig.Code,
                                    Title = itemConfig.Title,
                                    Value = itemConfig.Value
                                });
                            }

                            // Stored as a read-only wrapper over a new list, so later merges start
                            // from a fresh copy.
                            d.SubmitConfig = new List<LogisticsConfig>(allConfigs).AsReadOnly();
                        }

                        foreach (var cb in d.Configs)
                        {
                            // Runs once per row after all titles are merged, so each config object
                            // sees the final list.
                            cb.SetProperties(d.SubmitConfig);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the columns when forced or when no custom layout is active. SelectColumn is
        /// always placed first and is not part of the saved layout.
        /// </summary>
        private void UpdateVeiwColumns(bool isRefresh)
        {
            if (isRefresh || !_isCustomDislpayColumn)
            {
                this.gridView.Columns.Clear();

                this.gridView.Columns.Add(SelectColumn);

                var columns = GetDisplayColumns();
                foreach (var c in columns)
                {
                    this.gridView.Columns.Add(c);
                }
            }
        }

        /// <summary>
        /// Evaluated on each access, giving a new array of the rows selected at that moment.
        /// </summary>
        NewLogisticsOrderInfo[] SelectDatas => this.listView.SelectedItems.Cast<NewLogisticsOrderInfo>().ToArray();


        public void SaveSetting()
        {
            // Read back by the constructor, which only acts on the value "Maximized".
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.LogisticsSubmintWidowState, this.WindowState.ToString());

        }

        /// <summary>
        /// Order matters: an active submission blocks closing outright, before any save or prompt.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (IsSubmitDatasIng)
            {
                MessageBoxHelper.ShowMessage("正在提交数据，不允许关闭，请稍后...");
                e.Cancel = true;
                return;
            }

            if (_isConfimClose)
            {
                // Saved before asking, so the window state is stored even when the user then
                // declines to close.
                SaveSetting();
                // In this branch the answer alone decides the close; base.OnClosing is not called.
                e.Cancel = !MessageBoxHelper.ConfirmYesNo("是否退出当前窗体");
            }
            else
            {
                SaveSetting();
                base.OnClosing(e);
            }
        }




        /// <summary>
        /// Returns true when at least one row is selected; otherwise it shows a prompt and returns
        /// false, and callers stop.
        /// </summary>
        bool CheckIsSelect()
        {
            if (this.listView.SelectedItems.Count > 0)
            {
                return true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要操作的数据！");

                return false;
            }
        }

        /// <summary>
        /// 提交选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {

                // Shows the busy overlay. SubmitCallback hides it again on both the success and
                // the error path.
                _viewModel.IsWaiting = true;
                _viewModel.WaitMessage = "正在提交，请稍后...";

                // SelectDatas is read here, so the rows sent are the selection at the time of the
                // click.
                ThreadProxy.Execute(BatchSubmit, SelectDatas, SubmitCallback);

            }
        }

        /// <summary>
        /// Clears the busy state first so an error still leaves the window usable. On success the
        /// grid is replaced by the rows BatchSubmit returned, and the success count decides which
        /// follow-up question is asked.
        /// </summary>
        private void SubmitCallback(ThreadProxyCallbackResult result)
        {
            IsSubmitDatasIng = false;
            _viewModel.IsWaiting = false;

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error);
                return;
            }

            // BatchSubmit returns every row of the view model, not only the submitted ones, so the
            // grid keeps unselected rows.
            _viewModel.Datas = new System.Collections.ObjectModel.ObservableCollection<NewLogisticsOrderInfo>(result.Result as NewLogisticsOrderInfo[]);

            // Counts successes across all rows, including rows submitted in an earlier run.
            var countSucceed = _viewModel.Datas.Count(d => d.SubmitStatus == WarehouseSubmitStatus.SubmitSuccess);

            if (countSucceed > 0)
            {
                // If every row succeeded, the user may close the window without a second prompt.
                // With only some successes, the user may drop the submitted rows. With no success,
                // nothing more is asked.
                if (countSucceed == _viewModel.Datas.Count)
                {
                    if (MessageBoxHelper.ConfirmYesNo("所有数据已成功提交，是否关闭当前窗体？（<font color='red'>运单号请稍后手动刷新获取</font>）"))
                    {
                        _isConfimClose = false;
                        this.Close();
                    }
                }
                else if (MessageBoxHelper.ConfirmYesNo("是否移除已提交项？"))
                {
                    _viewModel.RemoveForSubmited();
                }
            }

        }

        /// <summary>
        /// Checks the selection for rows already submitted and lets the user choose to submit them
        /// all, skip them, or cancel. It then passes the remaining rows to the view model and
        /// returns the full row list for SubmitCallback.
        /// </summary>
        private NewLogisticsOrderInfo[] BatchSubmit(NewLogisticsOrderInfo[] datas)
        {
            IsSubmitDatasIng = true;

            //判断是否选择包含已提交的订单
            var existsSubmits = datas.Select(s => s.SubmitStatus == WarehouseSubmitStatus.SubmitSuccess);
            // Example: 5 rows chosen, 2 already successful; the prompt reports 5 and 2, and
            // "过滤已提交" leaves the 3 others.
            if (existsSubmits.Contains(true))
            {
                var res = MessageBoxHelper.ShowDialogWindow("提示", $"选择了{datas.Count()}个包裹，其中有{existsSubmits.Where(o => o).Count()}个已经提交过", new[] { "提交全部", "过滤已提交", "取消" }, "过滤已提交", "取消");
                if (res == "过滤已提交")
                {
                    datas = datas.Where(s => s.SubmitStatus != WarehouseSubmitStatus.SubmitSuccess).ToArray();
                }
                // Cancel still returns the current rows, so SubmitCallback runs and clears the
                // busy state.
                if (res == "取消")
                {
                    return _viewModel.Datas.ToArray();
                }
            }
            // Filtering can leave nothing, in which case the view model is not called.
            if (datas != null && datas.Any())
            {
                _viewModel.BatchSubmit(datas);
            }

            return _viewModel.Datas.ToArray();
        }
        /// <summary>
        /// 提交全部
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            // Works on every row regardless of selection; an empty list does nothing and shows no
            // message.
            if (_viewModel.Datas != null && _viewModel.Datas.Count > 0)
            {
                _viewModel.IsWaiting = true;
                _viewModel.WaitMessage = "正在提交，请稍后...";

                ThreadProxy.Execute(BatchSubmit, _viewModel.Datas.ToArray(), SubmitCallback);

            }
        }

        /// <summary>
        /// 移除选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveSelect_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The confirmation text is filled with the number of selected rows.
                if (MessageBoxHelper.Confirm(string.Format(Confirms.RemoveSelectFormat, this.listView.SelectedItems.Count)))
                {
                    _viewModel.Remove(SelectDatas);
                }
            }
        }

        /// <summary>
        /// 移除已提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveSubmit_Click(object sender, RoutedEventArgs e)
        {
            // Asks first, then lets the view model drop the rows it treats as submitted, the same
            // call SubmitCallback uses.
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                _viewModel.RemoveForSubmited();
            }

        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // The header checkbox's new state decides between selecting and clearing all rows.
            if ((sender as CheckBox).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
            }
        }

        /// <summary>
        /// 右键菜单展开前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
        }

        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The view model gets a selected item only when exactly one row is selected; zero or
            // several give null.
            if (this.listView.SelectedItems.Count == 1)
            {
                _viewModel.SelectedItem = this.listView.SelectedItem as NewLogisticsOrderInfo;
            }
            else
            {
                _viewModel.SelectedItem = null;
            }
        }

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            // The editor starts from the columns currently shown, including a default layout when
            // nothing is saved.
            GridViewConfig setting = new GridViewConfig(
                new System.Collections.ObjectModel.ObservableCollection<GridViewColumnConfig>(GridViewColumnConfig.Create(this, GetDisplayColumns())));
            setting.Owner = Window.GetWindow(this);

            if (setting.ShowDialog() == true)
            {
                // The saved layout is what GetDisplayColumns reads on the forced rebuild that
                // follows.
                GridViewColumnConfig.Save(GridViewConfigKey, setting.DisplayColumns);

                UpdateVeiwColumns(true);
            }
        }

        /// <summary>
        /// Writes the same English declaration name to every declared product of each selected row;
        /// closing the dialog without confirming changes nothing.
        /// </summary>
        private void SetCategoryEnDesc_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var txt = string.Empty;

                if (InputDialog.ShowInputDialog("请输入您报关英文名", ref txt))
                {
                    var items = this.listView.GetSelectedItems<LogisticsOrderInfo>();

                    foreach (var item in items)
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.CategoryEnDesc = txt;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 批量设置中文
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetCategoryCnDesc_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the English name, writing the Chinese declaration name to every
            // declared product.
            if (CheckIsSelect())
            {
                var txt = string.Empty;

                if (InputDialog.ShowInputDialog("请输入您报关中文名", ref txt))
                {
                    var items = this.listView.GetSelectedItems<LogisticsOrderInfo>();

                    foreach (var item in items)
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.CategoryCnDesc = txt;
                        }
                    }
                }
            }
        }
        private void SetContainsBattery_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // Only a yes or no answer carries a value; with no value the products stay
                // unchanged.
                var txt = MessageBoxHelper.ConfirmYesNoCancel("是否包含电池？");

                if (txt.HasValue)
                {
                    var items = this.listView.GetSelectedItems<LogisticsOrderInfo>();

                    foreach (var item in items)
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.IsContainsBattery = txt.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same yes/no/cancel pattern, setting IsOnlyBattery on every declared product of the
        /// selection.
        /// </summary>
        private void SetOnlyBattery_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var txt = MessageBoxHelper.ConfirmYesNoCancel("是否包含纯电池？");

                if (txt.HasValue)
                {
                    var items = this.listView.GetSelectedItems<LogisticsOrderInfo>();

                    foreach (var item in items)
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.IsOnlyBattery = txt.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same yes/no/cancel pattern, setting IsAneroidMarkup on each declared product.
        /// </summary>
        private void SetAneroidMarkup_Click(object sender, RoutedEventArgs e)
        {

            if (CheckIsSelect())
            {
                var txt = MessageBoxHelper.ConfirmYesNoCancel("是否包含化妆品(非液体)？");

                if (txt.HasValue)
                {
                    var items = this.listView.GetSelectedItems<LogisticsOrderInfo>();

                    foreach (var item in items)
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.IsAneroidMarkup = txt.Value;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Same yes/no/cancel pattern, setting IsBreakable on each declared product.
        /// </summary>
        private void SetBreakable_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var txt = MessageBoxHelper.ConfirmYesNoCancel("是否是易碎品？");

                if (txt.HasValue)
                {
                    var items = this.listView.GetSelectedItems<LogisticsOrderInfo>();

                    foreach (var item in items)
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.IsBreakable = txt.Value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes one customs code to every declared product of the selected rows.
        /// </summary>
        private void SetHsCode_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var txt = string.Empty;

                if (InputDialog.ShowInputDialog("请输入海关编码", ref txt))
                {
                    var items = this.listView.GetSelectedItems<LogisticsOrderInfo>();

                    foreach (var item in items)
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.HsCode = txt;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// There is no selection check here: with nothing selected the dialog still opens, but no
        /// row changes.
        /// </summary>
        private void SetProductNum_Click(object sender, RoutedEventArgs e)
        {
            // The adjustment mode comes from the CommandParameter of the menu item that raised the
            // click.
            var way = AdjustHelper.GetAdjustWay((e.OriginalSource as System.Windows.Input.ICommandSource).CommandParameter);

            double setValue = 0;

            if (InputDialog.ShowInputDialog(string.Format("将报关数量{0}", AdjustHelper.GetAdjustWayTitle(way)), ref setValue))
            {
                foreach (var i in this.listView.GetSelectedItems<LogisticsOrderInfo>())
                {
                    foreach (var item in i.DeclareProducts)
                    {
                        // The result is cast to int, so any fractional part is dropped (for
                        // example 2.7 becomes 2).
                        item.ProductNum = (int)AdjustHelper.Calc((decimal?)item.ProductNum, way, setValue).Value;
                    }
                }
            }
        }
        /// <summary>
        /// The order total is adjusted first, then shared out over the products.
        /// </summary>
        private void SetProductDeclareAmount_Click(object sender, RoutedEventArgs e)
        {

            var way = AdjustHelper.GetAdjustWay((e.OriginalSource as System.Windows.Input.ICommandSource).CommandParameter);

            double setValue = 0;

            if (InputDialog.ShowInputDialog(string.Format("将报关总金额{0}", AdjustHelper.GetAdjustWayTitle(way)), ref setValue))
            {
                foreach (var item in this.listView.GetSelectedItems<LogisticsOrderInfo>())
                {
                    // Captured before any product changes, because the share formula below divides
                    // by this old total.
                    var oldDeclareAmount = item.DeclareAmount;

                    // 总金额
                    var declareAmount = AdjustHelper.Calc(oldDeclareAmount, way, setValue, 2);

                    foreach (var product in item.DeclareProducts)
                    {
                        // Spreads the new order total over the products in proportion to their old
                        // share, rounded to 2 places. For example, products of 30 and 70 (old
                        // total 100) become 60 and 140 when the new total is 200. Because each
                        // share is rounded separately, the sum can differ from the new total by a
                        // few cents. An old total of 0 gives no shares, so the new total is split
                        // evenly.
                        product.ProductDeclareTotalAmount = oldDeclareAmount == 0 ? Math.Round(declareAmount / item.DeclareProducts.Count, 2) : Math.Round((product.ProductDeclareTotalAmount / oldDeclareAmount) * declareAmount, 2);
                    }
                }
            }
        }
        /// <summary>
        /// Each product's weight is adjusted on its own and kept to 2 decimal places; there is no
        /// order-level total here.
        /// </summary>
        private void SetProductWeight_Click(object sender, RoutedEventArgs e)
        {
            var way = AdjustHelper.GetAdjustWay((e.OriginalSource as System.Windows.Input.ICommandSource).CommandParameter);

            double setValue = 0;

            if (InputDialog.ShowInputDialog(string.Format("将报关重量{0}", AdjustHelper.GetAdjustWayTitle(way)), ref setValue))
            {
                foreach (var item in this.listView.GetSelectedItems<LogisticsOrderInfo>())
                {
                    foreach (var product in item.DeclareProducts)
                    {
                        product.ProductWeight = AdjustHelper.Calc(product.ProductWeight, way, setValue, 2);
                    }
                }
            }
        }


        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 批量设置物流
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetLogisticsService_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // Only menu items whose Header is a LogisticsChannel act; any other header is
                // ignored.
                var header = (e.OriginalSource as MenuItem).Header;
                if (header is LogisticsChannel channel)
                {
                    foreach (var item in SelectDatas)
                    {
                        item.SelectChannel = channel;
                        // The code is copied from the channel property after it is set, and only
                        // when that property holds a value.
                        if (item.SelectChannel is { })
                        {
                            item.SelectChannelCode = item.SelectChannel.Code;
                        }
                    }
                }
            }
        }
    }
}
