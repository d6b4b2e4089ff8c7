/*
 * Code-behind for a window that lists logistics orders before they are submitted, lets the user
 * bulk-edit them, and submits them. The constructor builds a LogisticsSubmitViewModel from the
 * caller's orders and delegates, makes it the DataContext, and fills the domestic-logistics
 * toolbar and menu. Most handlers follow one pattern: CheckIsSelect guards the action, SelectDatas
 * or GetSelectedItems supplies the rows, and the orders or their DeclareProducts are changed in
 * place, so the bound list shows the edits. Submission goes through ThreadProxy.Execute, with
 * BatchSubmit as the work step and SubmitCallback as the completion step. The IsSubmitDatasIng
 * flag, shared by these two steps, also stops OnClosing from closing the window mid-submit.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Caching;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.ViewModel;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FilterEventArgs = System.Windows.Data.FilterEventArgs;
using JSON.GTA.Utilities;
using JSON.GTA.API.Contract.Entity;
using System.Windows.Input;
using System.IO;
using JSON.GTA.Entity;
using JSON.GTA.BLL;
using System.Text.RegularExpressions;
using WarehouseSubmitStatus = JSON.GTA.LogisticsNew.Model.WarehouseSubmitStatus;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// LogisticsSubmit.xaml 的交互逻辑
    /// </summary>
    public partial class LogisticsSubmit : BaseWindow
    {
        #region 成员变量
        /// <summary>
        /// Also the window's DataContext. It owns Datas, SelectedItem and the IsWaiting/WaitMessage
        /// pair that the long-running actions set and clear.
        /// </summary>
        LogisticsSubmitViewModel _viewModel;
        /// <summary>
        /// Kept from the constructor so RefreshLogistics_Click can re-match channels for the
        /// selected orders; the same delegate is also handed to the view model.
        /// </summary>
        LogisticsDelegate.RefreshLogisticsChanne refreshLogisticsChanne;
        /// <summary>
        /// Set at the start of BatchSubmit and cleared on cancel or at the end of SubmitCallback.
        /// While it is true, OnClosing refuses to close, and SubmitCallback only offers its
        /// follow-up prompts when it is still true.
        /// </summary>
        bool IsSubmitDatasIng = false;
        #endregion

        /// <summary>
        /// Passed on to the channel-rule windows opened from the toolbar and from
        /// RefreshLogistics_Click.
        /// </summary>
        ShopType ShopType { get; set; }

        #region 构造方法
        
        public LogisticsSubmit(List<LogisticsOrderInfo> logisticsOrder, ShopType shopType, LogisticsDelegate.RefreshLogisticsChanne refreshLogistics, Func<Entity.OnlineShop, string, long, AliOrderReceiveInfo> getOaidAdderess, Func<string, string, string[]> getCallAndPhone)
        {
            // Must run before UpdateVeiwColumns, because the column rebuild looks up named columns
            // and gridView, which only exist once the XAML is loaded.
            InitializeComponent();

            this.ShopType = shopType;
            // Called with the default isRefresh = true, so the grid columns are always rebuilt
            // from the saved layout, or from the default set, before the data is bound.
            UpdateVeiwColumns();
            this.DataContext = _viewModel = new LogisticsSubmitViewModel(logisticsOrder, shopType, refreshLogistics, getOaidAdderess, getCallAndPhone);
            this.refreshLogisticsChanne = refreshLogistics;

            // Each WlbDomesticLogistics object is used twice: as the toolbar's item source and as
            // the Header of a menu item.
            List<WlbDomesticLogistics> Logistics = SMTOnlineServerDatas.EnsureInstance().GetLogisticsDatas(true);
            {
                toolDomesticLogistics.ItemsSource = Logistics;

                // The menu is only rebuilt when this check on the list returns true; otherwise
                // whatever items the XAML declared stay in place.
                if (Logistics.IsEmptyAndGreaterThanZero())
                {
                    menuItemDomesticLogistics.Items.Clear();
                    foreach (var es in Logistics)
                    {
                        // The Header holds the entity itself, not its text, because
                        // SetWlbDomesticLogisticse_Click casts the Header straight back to
                        // WlbDomesticLogistics.
                        menuItemDomesticLogistics.Items.Add(new CustomMenuItem() { Header = es });
                    }
                }
            }
            // Syncs the menu check mark with the view model's stored SKU-suffix preference;
            // IsPrintSku_Click keeps them in step afterwards.
            isPrintSku.IsChecked = _viewModel.IsPrintSku;
            //启动最大化
            if (SettingBLL.CreateInstance().GetSetting(SettingKeys.LogisticsSubmit_主页面是否最大化) == "Maximized")
            {
                this.WindowState = WindowState.Maximized;
            }
        }

        /// <summary>
        /// True by default, so closing asks for confirmation. SubmitCallback clears it just before
        /// calling Close after a full successful submit, so the user is not asked twice.
        /// </summary>
        private bool _isConfimClose = true;
        /// <summary>
        /// Three outcomes. During a submit the close is cancelled with a message. Otherwise the
        /// window state is saved first, so it is stored even if the user then chooses to stay.
        /// After that, the user is either asked to confirm (answering No sets Cancel) or, when
        /// confirmation is off, the base handler runs.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (IsSubmitDatasIng)
            {
                MessageBoxHelper.ShowMessage("正在提交数据，不允许关闭，请稍后...");
                e.Cancel = true;
            }
            else
            {
                if (_isConfimClose)
                {
                    SaveSetting();

                    e.Cancel = !MessageBoxHelper.ConfirmYesNo("是否退出当前窗体");
                }
                else
                {
                    SaveSetting();

                    base.OnClosing(e);
                }
            }
        }


        /// <summary>
        /// 保存窗体设置
        /// </summary>
        public void SaveSetting()
        {
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.LogisticsSubmit_主页面是否最大化, this.WindowState.ToString());
        }
        #endregion

        #region 工具栏
        /// <summary>
        /// Guard used by most handlers. It returns true when at least one row is selected;
        /// otherwise it shows a "select data" message and returns false, and the caller does
        /// nothing.
        /// </summary>
        private bool CheckIsSelect()
        {
            if (listView.SelectedItems.Count > 0)
            {
                return true;
            }

            MessageBoxHelper.ShowMessage("请选择要操作的数据！");

            return false;
        }

        /// <summary>
        /// Builds a new array from the current selection on every read, so a background task that
        /// is given this array is unaffected by later selection changes. The cast assumes every row
        /// is a LogisticsOrderInfo.
        /// </summary>
        private LogisticsOrderInfo[] SelectDatas
        {
            get
            {
                return listView.SelectedItems.Cast<LogisticsOrderInfo>().ToArray();
            }
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The selection snapshot is taken here on the UI side and passed to BatchSubmit.
                // SubmitCallback then gets the result, which carries HasError and Error.
                ThreadProxy.Execute<LogisticsOrderInfo[]>(BatchSubmit, SelectDatas, SubmitCallback);
            }
        }


        private void BatchSubmit(LogisticsOrderInfo[] datas)
        {
            IsSubmitDatasIng = true;
            // A lazy query that is enumerated twice below. For 5 selected parcels of which 2 have
            // SubmitSuccess, the dialog reads "selected 5 parcels, 2 already submitted".
            var isSubmits = datas.Select(s => s.SubmitStatus == WarehouseSubmitStatus.SubmitSuccess);
            if (isSubmits.Contains(true))
            {
                // There are three buttons. "Submit all" falls through with the full array, "filter
                // submitted" drops the already-successful rows, and "cancel" stops. The later
                // arguments name the default and cancel choices.
                string result = MessageBoxHelper.ShowDialogWindow("提示", string.Format("选择了{0}个包裹，其中有{1}个已经提交过", datas.Count(), isSubmits.Where(o => o).Count()), new string[] { "提交全部", "过滤已提交", "取消" }, "过滤已提交", "取消");
                if (result == "过滤已提交")
                {
                    datas = datas.Where(s => s.SubmitStatus != WarehouseSubmitStatus.SubmitSuccess).ToArray();
                }
                else if (result == "取消")
                {
                    // Cleared before returning, so SubmitCallback, which still runs, shows no
                    // follow-up prompts for this cancelled batch.
                    IsSubmitDatasIng = false;
                    return;
                }
            }

            // Filtering can leave nothing to send, for example when every selected order was
            // already submitted. In that case the view model is not called and no waiting
            // indicator is raised.
            if (datas != null && datas.Any())
            {
                // SubmitCallback clears this indicator on both the success and the error path.
                this._viewModel.IsWaiting = true;
                this._viewModel.WaitMessage = "正在提交，请稍后...";

                // The outcome is not returned here; SubmitCallback reads it back from each order's
                // SubmitStatus in Datas.
                this._viewModel.BatchSubmit(datas);
            }
        }

        /// <summary>
        /// Counts successes across all of Datas, not just the batch that was sent. With 10 rows all
        /// at SubmitSuccess, the user is offered to close the window. With 6 of 10, the user is
        /// offered to remove the submitted rows. With 0, or after a cancel, nothing is asked.
        /// </summary>
        private void SubmitCallback(ThreadProxyCallbackResult result)
        {
            this._viewModel.IsWaiting = false;

            if (result.HasError)
            {
                // The Error object itself is passed here, whereas DefaultCallBack and the refresh
                // callback pass Error.Message.
                MessageBoxHelper.ShowMessage(result.Error);
            }
            else
            {
                var SubmitSuccessCount = this._viewModel.Datas.Count(d => d.SubmitStatus == WarehouseSubmitStatus.SubmitSuccess);
                if (SubmitSuccessCount > 0 && IsSubmitDatasIng)
                {
                    if (SubmitSuccessCount == this._viewModel.Datas.Count)
                    {
                        if (MessageBoxHelper.ConfirmYesNo("所有数据已成功提交，是否关闭当前窗体？（<font color='red'>运单号请稍后手动刷新获取</font>）"))
                        {
                            // Both flags are cleared before Close so OnClosing neither blocks the
                            // close as "submitting" nor asks again for confirmation.
                            _isConfimClose = false;
                            IsSubmitDatasIng = false;
                            this.Close();
                        }
                    }
                    else
                    {
                        if (MessageBoxHelper.ConfirmYesNo("是否移除已提交项？"))
                        {
                            this._viewModel.RemoveForSubmited();
                        }
                    }
                }


            }
            // Reached on the error path and on every success branch, so the window can always be
            // closed again once the callback has run.
            IsSubmitDatasIng = false;
        }

        /// <summary>
        /// 批量提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            // Unlike Submit_Click, this needs no selection and sends every row. The array snapshot
            // stops later list removals from affecting the running batch.
            if (this._viewModel.Datas != null && this._viewModel.Datas.Count > 0)
            {
                // Set here and again inside BatchSubmit. If the user then cancels the
                // already-submitted dialog, SubmitCallback still clears it.
                this._viewModel.IsWaiting = true;
                this._viewModel.WaitMessage = "正在提交，请稍后...";

                ThreadProxy.Execute<LogisticsOrderInfo[]>(BatchSubmit, this._viewModel.Datas.ToArray(), SubmitCallback);
            }
        }

        /// <summary>
        /// 重新获取物流
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshLogistics_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                if (MessageBoxHelper.ConfirmYesNo("确定将选中的包裹重新优选物流？"))
                {
                    // Re-matching only makes sense when channel rules exist. Otherwise the rule
                    // manager opens as a modal dialog instead, and no orders are touched.
                    if (this._viewModel.IsExistChannelRule)
                    {
                        this._viewModel.IsWaiting = true;
                        this._viewModel.WaitMessage = "正在重新匹配渠道，请稍后...";

                        var datas = this.SelectDatas;
                        ThreadProxy.Execute(() =>
                        {
                            // The selection was captured into datas before the background step
                            // starts; the true argument is passed through to the caller-supplied
                            // delegate unchanged.
                            refreshLogisticsChanne(datas, true);
                        }, result =>
                        {
                            this._viewModel.IsWaiting = false;
                            this._viewModel.WaitMessage = string.Empty;

                            if (result.HasError)
                            {
                                MessageBoxHelper.ShowMessage(result.Error.Message);
                            }
                        });
                    }
                    else
                    {
                        new ChannelRuleManager(this.ShopType).ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// 批量重置所有已提交订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            // Needs no selection and only changes rows at SubmitSuccess; rows in any other status
            // keep it.
            if (this._viewModel.Datas != null && MessageBoxHelper.Confirm("确定将所有已提交订单改为未提交状态？"))
            {
                foreach (var item in this._viewModel.Datas)
                {
                    if (item.SubmitStatus == WarehouseSubmitStatus.SubmitSuccess)
                    {
                        item.SubmitStatus = WarehouseSubmitStatus.NotSubmit;
                    }
                }
            }
        }

        /// <summary>
        /// 改为未提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            // Unlike ResetAll_Click, this sets NotSubmit on every selected row whatever its
            // current status.
            if (CheckIsSelect())
            {
                // The selected count is embedded in bold in the confirmation text, for example "3
                // items selected".
                if (MessageBoxHelper.Confirm($"确定选中项（共选中 <b>{listView.SelectedItems.Count}</b> 项）改为未提交状态？"))
                {
                    foreach (var item in this.SelectDatas)
                    {
                        item.SubmitStatus = WarehouseSubmitStatus.NotSubmit;
                    }
                }
            }
        }

        /// <summary>
        /// 改为已提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResetSubmit_Click(object sender, RoutedEventArgs e)
        {
            // Marks rows as submitted locally without sending anything. Such rows are then counted
            // as successes by SubmitCallback and filtered by BatchSubmit's "filter submitted"
            // choice.
            if (CheckIsSelect())
            {
                if (MessageBoxHelper.Confirm($"确定选中项（共选中 <b>{listView.SelectedItems.Count}</b> 项）改为已提交状态？"))
                {
                    foreach (var item in this.SelectDatas)
                    {
                        item.SubmitStatus = WarehouseSubmitStatus.SubmitSuccess;
                    }
                }
            }
        }

        /// <summary>
        /// 移除选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveSelect_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The selected count is substituted into the shared RemoveSelectFormat template.
                if (MessageBoxHelper.Confirm(string.Format(Confirms.RemoveSelectFormat, listView.SelectedItems.Count)))
                {
                    this._viewModel.Remove(this.SelectDatas);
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
            // Works on the whole list, not the selection, so no selection check is made.
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                this._viewModel.RemoveForSubmited();
            }
        }

        private void MergeProduct_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The window is passed as the dialog owner here, unlike most other prompts in this
                // file.
                if (MessageBoxHelper.ConfirmYesNo("确定将选中包裹中相同英文品名的产品数据合并？", this))
                {
                    this._viewModel.IsWaiting = true;
                    this._viewModel.WaitMessage = "正在合并选中报关产品数据...";

                    // Merges declare products with the same English name within the selected
                    // parcels; DefaultCallBack clears the waiting state afterwards.
                    ThreadProxy.Execute<LogisticsOrderInfo[]>(this._viewModel.MergeProduct, SelectDatas, DefaultCallBack);
                }
            }
        }

        /// <summary>
        /// Shared completion step for background work whose only follow-up is to stop waiting and
        /// report an error message.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this._viewModel.IsWaiting = false;

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        /// <summary>
        /// 操作教程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HelpCourse_Click(object sender, RoutedEventArgs e)
        {
            WebUtility.OpenUrl(new Uri("http://www.course.example/dealInner.aspx?sys=1&id=102422"));
        }
        #endregion

        #region 主视图
        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The view model's detail item is set only when exactly one row is selected; no
            // selection or a multi-selection clears it to null.
            if (listView.SelectedItems.Count == 1)
            {
                this._viewModel.SelectedItem = listView.SelectedItem as LogisticsOrderInfo;
            }
            else
            {
                this._viewModel.SelectedItem = null;
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so the indeterminate state (null) is treated like
            // unchecked and clears the selection.
            if (((CheckBox)sender).IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        /// <summary>
        /// 列表设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the columns currently resolved by GetDisplayColumns. Only
            // when the user confirms is the new layout saved under GridViewConfigKey and the grid
            // rebuilt.
            GridViewConfig setting = new GridViewConfig(new ObservableCollection<GridViewColumnConfig>(GridViewColumnConfig.Create(this, GetDisplayColumns())));
            setting.Owner = Window.GetWindow(this);
            if (setting.ShowDialog() == true)
            {
                GridViewColumnConfig.Save(GridViewConfigKey, setting.DisplayColumns);
                UpdateVeiwColumns();
            }
        }

        /// <summary>
        /// Resolves the saved layout into column objects. Each saved name is looked up with
        /// FindName; names that match no MultiFonctionGridViewColumn are skipped, and matched
        /// columns get the saved width and, when flagged, the saved filter range. If nothing
        /// resolves, a fixed default list of 24 columns is returned.
        /// </summary>
        public List<MultiFonctionGridViewColumn> GetDisplayColumns()
        {
            List<MultiFonctionGridViewColumn> columns = new List<MultiFonctionGridViewColumn>();
            var displayColumns = GridViewColumnConfig.Read(GridViewConfigKey);
            if (displayColumns != null && displayColumns.Length != 0)
            {
                foreach (var item in displayColumns)
                {
                    MultiFonctionGridViewColumn column = this.FindName(item.Name) as MultiFonctionGridViewColumn;
                    if (column != null)
                    {
                        column.Width = item.Width;
                        if (item.IsFilterRange)
                        {
                            column.FilterRange = item.FilterRange;
                        }

                        columns.Add(column);
                    }
                }
                // Set whenever a non-empty layout was saved, even if none of its names resolved;
                // the fallback below then resets it to false.
                _isCustomDislpayColumn = true;
            }

            if (columns.Count == 0)
            {
                _isCustomDislpayColumn = false;
                columns.Add(this.IndexColumn);
                columns.Add(this.OrderTypeColumn);
                columns.Add(this.MessageColumn);
                columns.Add(this.OrderIdColumn);
                columns.Add(this.ImageColumn);
                columns.Add(this.ShopNameColumn);
                columns.Add(this.LogisticsServiceColumn);
                columns.Add(this.BuyerLogisticsServiceNameColumn);

                columns.Add(this.ReceiverNameColumn);
                columns.Add(this.ReceiverCountryColumn);
                columns.Add(this.undeliverableDecisionColumn);
                columns.Add(this.SendGoodsTimeCoulmn);
                columns.Add(this.StatusColumn);
                columns.Add(this.CnTradeNameColumn);
                columns.Add(this.EnTradeNameColumn);
                columns.Add(this.ProductWeightColumn);
                columns.Add(this.ProductDeclareAmountColumn);
                columns.Add(this.TotalPaymentAmountColumn);
                columns.Add(this.QuantityColumn);
                columns.Add(this.IsLithiumBatteryColumn);
                columns.Add(this.IsPureBatteryColumn);
                columns.Add(this.IsLiquidColumn);
                columns.Add(this.IsFragileColumn);
                columns.Add(this.HsCodeColumn);
            }

            return columns;
        }

        /// <summary>
        /// Storage key for this window's column layout, used by GetDisplayColumns and
        /// Setting_Click.
        /// </summary>
        private const string GridViewConfigKey = "Logistics.Submit";
        /// <summary>
        /// True when the grid shows a user-saved layout rather than the defaults; UpdateVeiwColumns
        /// uses it to decide whether a rebuild is needed when isRefresh is false.
        /// </summary>
        bool _isCustomDislpayColumn = false;
        /// <summary>
        /// With isRefresh false, the columns are rebuilt only while the defaults are showing. The
        /// selection column is always inserted first and is not part of the configurable list.
        /// </summary>
        private void UpdateVeiwColumns(bool isRefresh = true)
        {
            if (isRefresh || !_isCustomDislpayColumn)
            {
                gridView.Columns.Clear();
                gridView.Columns.Add(this.SelectColumn);

                var columns = GetDisplayColumns();
                foreach (var item in columns)
                {
                    gridView.Columns.Add(item);
                }
            }
        }

        private void SetDomesticTrackingNo_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var trackingNo = string.Empty;
                // One entered tracking number is written to every selected order; the loop runs
                // only when the dialog reports that the input was accepted.
                if (InputDialog.ShowInputDialog("请输入您包裹的国内快递单号", ref trackingNo))
                {
                    foreach (var item in this.SelectDatas)
                    {
                        item.DomesticTrackingNo = trackingNo;
                    }
                }
            }
        }

        private void SetWlbDomesticLogisticse_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The clicked item's Header is the WlbDomesticLogistics object the constructor
                // placed there; a Header of any other type makes this cast throw.
                WlbDomesticLogistics wlbDomesticLogistics = (WlbDomesticLogistics)((MenuItem)e.OriginalSource).Header;

                if (wlbDomesticLogistics != null)
                {
                    // Every choice writes both the company Id and the code onto each order.
                    if (wlbDomesticLogistics.Id == -1)
                    {
                        foreach (var item in this.SelectDatas)
                        {
                            item.DomesticLogisticsCompanyId = wlbDomesticLogistics.Id;
                            item.DomesticLogisticsCompany = wlbDomesticLogistics.Code;
                        }
                        return;
                    }

                    foreach (var item in this.SelectDatas)
                    {
                        item.DomesticLogisticsCompanyId = wlbDomesticLogistics.Id;
                        item.DomesticLogisticsCompany = wlbDomesticLogistics.Code;
                    }
                }
            }
        }

        /// <summary>
        /// 设置报关英文名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetCategoryEnDesc_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var desc = string.Empty;
                if (InputDialog.ShowInputDialog("请输入您报关英文名", ref desc))
                {
                    // The same entered text overwrites the English name of every declare product
                    // in every selected parcel.
                    foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.CategoryEnDesc = desc;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置报关中文名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetCategoryCnDesc_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var desc = string.Empty;
                if (InputDialog.ShowInputDialog("请输入您报关中文名", ref desc))
                {
                    // Same pattern as the English name, applied to the Chinese declared name.
                    foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.CategoryCnDesc = desc;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 报关产品中是否包含电池
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetContainsBattery_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // A three-way prompt: Yes gives true and No gives false, and both are applied to
                // every declare product of the selected parcels; Cancel gives null and changes
                // nothing.
                var isContains = MessageBoxHelper.ConfirmYesNoCancel("是否包含电池？");
                if (isContains.HasValue)
                {
                    foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.IsContainsBattery = isContains.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 报关产品是否是纯电池
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetOnlyBattery_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // Same Yes/No/Cancel handling as SetContainsBattery_Click, written to
                // IsOnlyBattery.
                var isContains = MessageBoxHelper.ConfirmYesNoCancel("是否包含纯电池？");
                if (isContains.HasValue)
                {
                    foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.IsOnlyBattery = isContains.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 报关产品是否是非液体化妆品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetAneroidMarkup_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // Same Yes/No/Cancel handling, written to IsAneroidMarkup.
                var isContains = MessageBoxHelper.ConfirmYesNoCancel("是否包含化妆品(非液体)？");
                if (isContains.HasValue)
                {
                    foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.IsAneroidMarkup = isContains.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 报关产品是否是易碎品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetBreakable_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // Same Yes/No/Cancel handling, written to IsBreakable.
                var isContains = MessageBoxHelper.ConfirmYesNoCancel("是否是易碎品？");
                if (isContains.HasValue)
                {
                    foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.IsBreakable = isContains.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置海关编码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetHsCode_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var content = string.Empty;
                // One HS code is applied to all declare products of the selected parcels.
                if (InputDialog.ShowInputDialog("请输入海关编码", ref content))
                {
                    foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.HsCode = content;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 报关产品数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetProductNum_Click(object sender, RoutedEventArgs e)
        {
            // The adjustment kind comes from the CommandParameter of the clicked item (the
            // toolbar button's is Replace).
            AdjustWay way = AdjustHelper.GetAdjustWay(((ICommandSource)e.OriginalSource).CommandParameter);

            // There is no selection check here; with nothing selected, the input is still asked
            // for but the loops change nothing.
            var content = 0.0;
            if (InputDialog.ShowInputDialog($"将报关数量{AdjustHelper.GetAdjustWayTitle(way)}", ref content))
            {
                foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                {
                    foreach (var product in item.DeclareProducts)
                    {
                        // The (int) conversion discards any fractional part of the calculated
                        // decimal, so a result of 2.7 becomes 2.
                        product.ProductNum = (int)AdjustHelper.Calc((decimal?)product.ProductNum, way, content).Value;
                    }
                }
            }
        }

        /// <summary>
        /// 报关产品申报总金额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetProductDeclareAmount_Click(object sender, RoutedEventArgs e)
        {
            // Chooses the kind of adjustment from the clicked control's CommandParameter, in the
            // same way as SetProductNum_Click.
            AdjustWay AdjustWay = AdjustHelper.GetAdjustWay(((ICommandSource)e.OriginalSource).CommandParameter);

            var content = 0.0;
            if (InputDialog.ShowInputDialog("将报关总金额" + AdjustHelper.GetAdjustWayTitle(AdjustWay), ref content))
            {
                foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                {
                    //报关总金额
                    var declareAmount = item.DeclareAmount;
                    //变化后的报关总金额
                    var addProductDeclareTotalAmount = AdjustHelper.Calc(declareAmount, AdjustWay, content, 2);
                    foreach (var product in item.DeclareProducts)
                    {
                        // With no usable ratio, either because the parcel total is 0 or the
                        // product's own amount is 0, the product receives the whole new total
                        // rather than a share of it.
                        if (declareAmount == 0 || product.ProductDeclareTotalAmount == 0)
                        {
                            product.ProductDeclareTotalAmount = Math.Round(addProductDeclareTotalAmount, 2);
                        }
                        else
                        {
                            // Keeps each product's share of the total. With a parcel total of 10,
                            // products of 4 and 6, and a new total of 20, they become 4/10×20 = 8
                            // and 6/10×20 = 12. Rounding to 2 places can leave the sum a cent away
                            // from the new total.
                            product.ProductDeclareTotalAmount = Math.Round((product.ProductDeclareTotalAmount / declareAmount) * addProductDeclareTotalAmount, 2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 报关产品重量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetProductWeight_Click(object sender, RoutedEventArgs e)
        {
            AdjustWay way = AdjustHelper.GetAdjustWay(((ICommandSource)e.OriginalSource).CommandParameter);

            var content = 0.0;
            if (InputDialog.ShowInputDialog($"将报关重量{AdjustHelper.GetAdjustWayTitle(way)}", ref content))
            {
                foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                {
                    foreach (var product in item.DeclareProducts)
                    {
                        // Each product's weight is adjusted on its own and rounded to 2 decimal
                        // places; there is no proportional split as for amounts.
                        product.ProductWeight = AdjustHelper.Calc(product.ProductWeight, way, content, 2);
                    }
                }
            }
        }
                
        private void SetLogisticsService_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The Header is a LogisticsManager when the menu was built from enabled channels.
                // Any other Header is taken to mean that no channel is enabled, so the user is
                // sent to pick a logistics company instead.
                var item = ((MenuItem)e.OriginalSource).Header;

                if (item is API.Contract.Entity.LogisticsManager)
                {
                    API.Contract.Entity.LogisticsManager logisticsManager = (API.Contract.Entity.LogisticsManager)item;

                    foreach (var order in this.SelectDatas)
                    {
                        // Only the service id is stored on each order; the channel's other fields
                        // are not copied.
                        order.LogisticsServiceId = logisticsManager.SeqId;
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("您还没有启用一个物流渠道，请先选择一个物流公司启用渠道！");

                    new SelectLogisticsCompany(false).ShowDialog();
                }
            }
        }

        private void CopyOrderId_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                List<Int64> txt = new List<Int64>();
                foreach (var item in this.SelectDatas)
                {
                    txt.Add(item.TradeOrderId);
                }
                // One trade order id per line, in the order the rows were selected.
                ClipboardUtility.SetText(string.Join(Environment.NewLine, txt));

                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        private void CopyMessage_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                List<String> txt = new List<string>();
                foreach (var item in this.SelectDatas)
                {
                    txt.Add(item.Message);
                }
                // Messages are joined one per line; a null message becomes an empty line.
                ClipboardUtility.SetText(string.Join(Environment.NewLine, txt));
            }
            MessageBoxHelper.ShowMessage("复制成功");
        }

        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Filter for the channel list: only enabled LogisticsManager entries are shown. The
            // cast assumes the source holds only that type.
            API.Contract.Entity.LogisticsManager logisticsManager = (API.Contract.Entity.LogisticsManager)e.Item;

            if (logisticsManager.IsEnable)
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }

        #region

        /// <summary>
        /// （工具栏）物流配置方式管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogisticsManager_Click(object sender, RoutedEventArgs e)
        {
            // Opens the logistics-configuration window modally; this window waits until it closes.
            new LogisticsManager().ShowDialog();
        }

        /// <summary>
        /// （工具栏）新建渠道
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CreateLogistics_Click(object sender, RoutedEventArgs e)
        {
            // Opens a new-channel-rule editor for this window's shop type.
            new ChannelRule(this.ShopType).ShowDialog();
        }

        /// <summary>
        /// （工具栏）渠道设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogisticsSetter_Click(object sender, RoutedEventArgs e)
        {
            // The same rule manager that RefreshLogistics_Click opens when no channel rule exists.
            new ChannelRuleManager(this.ShopType).ShowDialog();
        }
        #endregion
        /// <summary>
        /// 手机填补
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwallowPhone_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                if (MessageBoxHelper.Confirm("确定将选中项中电话少于5位的收件人用手机填充?"))
                {
                    foreach (var item in this.SelectDatas)
                    {
                        // A phone that is null, empty or shorter than 5 characters, such as "123",
                        // is replaced by the mobile number, even if the mobile is itself empty.
                        // Receiver must be non-null.
                        if (string.IsNullOrEmpty(item.Receiver.Phone) || item.Receiver.Phone.Length < 5)
                        {
                            item.Receiver.Phone = item.Receiver.Mobile;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 电话填补
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwallowMobile_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                if (MessageBoxHelper.Confirm("确定将选中项中手机少于5位的收件人用电话填充?"))
                {
                    foreach (var item in this.SelectDatas)
                    {
                        // The reverse rule: a mobile that is missing or shorter than 5 characters
                        // takes the phone value.
                        if (string.IsNullOrEmpty(item.Receiver.Mobile) || item.Receiver.Mobile.Length < 5)
                        {
                            item.Receiver.Mobile = item.Receiver.Phone;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 物流物品是否拼接SKU店铺简称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IsPrintSku_Click(object sender, RoutedEventArgs e)
        {
            ((MenuItem)sender).IsChecked = !((MenuItem)sender).IsChecked;
            // The menu item does not toggle itself, so the handler flips it and stores the new
            // state as "True" or "False". The preference is saved even when nothing is selected.
            _viewModel.SavePrintSku(((MenuItem)sender).IsChecked.ToString());
            if (CheckIsSelect() && ((MenuItem)sender).IsChecked)
            {
                //拼接SKU店铺简称
                foreach (var item in this.SelectDatas)
                {
                    foreach (var product in item.DeclareProducts)
                    {
                        // The Contains check keeps the store code from being appended twice when
                        // this is run again. A null CategoryEnDesc would make Contains throw.
                        if (!String.IsNullOrWhiteSpace(product.StoreCode) && !product.CategoryEnDesc.Contains(product.StoreCode))
                        {
                            // For example, a name of "Phone case" with store code "AB" becomes
                            // "Phone case(AB)". Unchecking the option does not remove suffixes
                            // already added.
                            product.CategoryEnDesc = product.CategoryEnDesc + "(" + product.StoreCode + ")";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 邮编格式化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PostcodeFormatting_Click(object sender, RoutedEventArgs e)
        {
            // Only the menu item tagged "Japan" does anything. There is no selection check, so
            // with no selection the loop is simply empty.
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Japan")
            {
                foreach (var item in this.SelectDatas)
                {
                    // The change applies only to receivers whose country is JP, compared
                    // case-insensitively, and whose trimmed postcode has exactly 7 characters.
                    if (item.Receiver != null && !String.IsNullOrWhiteSpace(item.Receiver.Postcode) && !String.IsNullOrWhiteSpace(item.Receiver.Country) && item.Receiver.Country.ToUpper() == "JP" && item.Receiver.Postcode.Trim().Length == 7)
                    {
                        // Inserts a hyphen after the third character, so "1234567" becomes
                        // "123-4567". An already-hyphenated code has 8 characters and is skipped,
                        // which makes the action safe to repeat.
                        item.Receiver.Postcode = item.Receiver.Postcode.Insert(3, "-");
                    }
                }
            }
        }

        /// <summary>
        /// 设置退件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetIsRefundp_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The menu item's Tag must parse as a bool: "True" selects Destruction and "False"
                // selects Sendback. Any other text makes Boolean.Parse throw.
                UndeliverableDecision undeliverableDecision = Boolean.Parse(((MenuItem)e.OriginalSource).Tag.ToString()) ? UndeliverableDecision.Destruction : UndeliverableDecision.Sendback;
                foreach (var item in this.SelectDatas)
                {
                    item.SelectUndeliverableDecision = undeliverableDecision;
                }
            }
        }

        /// <summary>
        /// 消除电话间空格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EliminatePhone_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                foreach (var item in this.SelectDatas)
                {
                    if (!String.IsNullOrEmpty(item.Receiver.Phone))
                        item.Receiver.Phone = System.Text.RegularExpressions.Regex.Replace(item.Receiver.Phone, @"\s", "");
                    if (!String.IsNullOrEmpty(item.Receiver.Mobile))
                        item.Receiver.Mobile = System.Text.RegularExpressions.Regex.Replace(item.Receiver.Mobile, @"\s", "");
                }
            }
        }

        /// <summary>
        /// 复制交易订单号/物流网站订单号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            // The text to copy comes from the button's Tag, which is bound per row to the order or
            // tracking number.
            ClipboardUtility.SetText((sender as ImageButton).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }

        /// <summary>
        /// 显示菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Delegates to a shared static handler on CustomMenuItem so this window's context
            // menus behave like the others.
            CustomMenuItem.ContextMenu_Opened(sender, e);
        }

        /// <summary>
        /// 隐藏菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            // The closing counterpart of ContextMenu_Opened, also handled by CustomMenuItem.
            CustomMenuItem.ContextMenu_Closed(sender, e);
        }

        /// <summary>
        /// 设置特货
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetSpecialGoods_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // Same Yes/No/Cancel handling as the battery flags, written to
                // ContainsSpecialGoods.
                var isContains = MessageBoxHelper.ConfirmYesNoCancel("是否是特货？");
                if (isContains.HasValue)
                {
                    foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                    {
                        foreach (var product in item.DeclareProducts)
                        {
                            product.ContainsSpecialGoods = isContains.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 填写门牌号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputHouseNumber_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var content = string.Empty;
                if (InputDialog.ShowInputDialog("请输入门牌号", ref content))
                {
                    foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                    {
                        // The same house number is written to every selected receiver.
                        item.Receiver.HouseNumber = content;
                    }
                }
            }
        }

        /// <summary>
        /// （工具栏）自动生成门牌号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GenerateHouseNumber_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                foreach (var item in listView.GetSelectedItems<LogisticsOrderInfo>())
                {
                    // Matches each run of digits. The (?is) flags do not affect a digit class.
                    Regex regex = new Regex(@"(?is)[\d]+");
                    // StreetAddress2 is used when it has text; otherwise the main street address
                    // is used.
                    if (!string.IsNullOrWhiteSpace(item.Receiver.StreetAddress2))
                    {
                        var result = regex.Matches(item.Receiver.StreetAddress2);
                        // Takes the last digit run: "Flat 12, 45 Main St" gives "45". With no
                        // digits, LastOrDefault yields null and HouseNumber is cleared. Matches
                        // returns a collection rather than null, so the non-null branch is the one
                        // taken.
                        item.Receiver.HouseNumber = result != null ? result.Cast<Match>().Select(s => s.Value).LastOrDefault() : null;
                    }
                    else
                    {
                        var result = regex.Matches(item.Receiver.StreetAddress);
                        item.Receiver.HouseNumber = result != null ? result.Cast<Match>().Select(s => s.Value).LastOrDefault() : null;
                    }
                }
            }
        }
        #endregion

    }

}
