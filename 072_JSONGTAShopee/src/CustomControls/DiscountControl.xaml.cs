/*
 * Lists the discount campaigns of a MarketingBLL and runs actions on them. The MarketingBLL is
 * assigned through a dependency property, which sets the DataContext and subscribes to its
 * category-change and init-end events so that both refresh the list. The list view's filter asks
 * MarketingBLL.Filter whether each item is shown. Toolbar buttons and per-row hyperlinks first
 * record the function use. They then either open a dialog and resynchronise when it returns true,
 * or run a MarketingBLL operation on a background thread through ThreadProxy. DefaultCallBack
 * finishes every background call and clears the IsWait and WaitMessage state that the actions
 * share on MarketingBLL.
 */
using JSON.GTA.ComponentModel;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.Shopee.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// Interaction logic for DiscountControl.xaml
    /// </summary>
    public partial class DiscountControl : UserControl
    {
        public DiscountControl()
        {
            InitializeComponent();
        }

        public MarketingBLL MarketingBLL
        {
            get { return (MarketingBLL)GetValue(MarketingBLLProperty); }
            set { SetValue(MarketingBLLProperty, value); }
        }

        public static readonly DependencyProperty MarketingBLLProperty =
            DependencyProperty.Register("MarketingBLL", typeof(MarketingBLL), typeof(DiscountControl), new PropertyMetadata(new PropertyChangedCallback(MarketingChannel)));

        /// <summary>
        /// Static change callback required by the registration; it forwards the new and old values
        /// to the instance overload of the same name.
        /// </summary>
        protected static void MarketingChannel(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DiscountControl).MarketingChannel(e.NewValue, e.OldValue);
        }

        /// <summary>
        /// Only a non-null new value is acted on, so clearing the property leaves the DataContext
        /// and any attached handlers as they were.
        /// </summary>
        void MarketingChannel(Object newValue, Object oldValue)
        {
            if (newValue != null)
            {
                this.DataContext = newValue;
                // The handlers are attached through the property getter, which already returns
                // newValue because WPF raises the callback after storing the value.
                MarketingBLL.SelectedCategoryChanged += MarketingBLL_SelectedCategoryChanged;
                MarketingBLL.InitEndChanged += MarketingBLL_InitEndChanged;
            }
        }

        void MarketingBLL_InitEndChanged(object sender, EventArgs e)
        {
            RefreshCollection();
        }



        void MarketingBLL_SelectedCategoryChanged(object sender, ChangedEventArgs<MarketingBLL.Category> e)
        {
            // The toolbar Delete button is disabled while the selected category is in the 进行中 or
            // 已完成 state, and enabled for any other state.
            if (this.MarketingBLL.SelectedCategory.LocalState == DiscountStatus.进行中|| this.MarketingBLL.SelectedCategory.LocalState==DiscountStatus.已完成)
            {
                this.toolDelete.IsEnabled = false;
            }
            else
            { 
                this.toolDelete.IsEnabled = true;
            }
            RefreshCollection();
        }

        void RefreshCollection()
        {
            // Until the control reports IsInitialized, refresh requests are dropped, so events
            // raised before the XAML tree exists leave the list view untouched.
            if (this.IsInitialized)
            { listView.Refresh(); }
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            // IsChecked is a nullable bool, so both unchecked and indeterminate states clear the
            // selection.
            if (checkBox.IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }



        private void listView_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            // With no MarketingBLL assigned, Accepted keeps whatever default the event args carry.
            if (this.MarketingBLL != null)
            {
                e.Accepted = this.MarketingBLL.Filter(e.Item);
            }
        }

        private void Download_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.SPDiscountDownload);
            download();
        }

        void download()
        {
            // The wait flag and message are set before the background InitDiscount starts, and
            // DefaultCallBack clears them when it ends.
            this.MarketingBLL.IsWait = true;
            this.MarketingBLL.WaitMessage = "正在同步折扣活动，请稍后...";
            ThreadProxy.Execute(this.MarketingBLL.InitDiscount, DefaultCallBack);
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // The wait state is cleared before the error check, so the busy indicator goes away
            // even when the call failed; on error the message is shown and the refresh is skipped.
            this.MarketingBLL.IsWait = false;
            this.MarketingBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            this.RefreshCollection();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.SPDiscountAdd);
            // A null DiscountInfo with false opens the dialog for a new campaign; Copy passes an
            // existing one with true, and Edit passes one with false.
            EditDiscount editDiscount = new EditDiscount(this.MarketingBLL, null, false);
            bool? result = editDiscount.ShowDialog();
            if (result == true)
            {
                download();
            }
        }

   
        List<DiscountInfo> DiscountInfos
        {
            get
            {

                // The selection is copied into a new list at the moment of reading, and any
                // selected item that is not a DiscountInfo is dropped.
                return listView.SelectedItems.OfType<DiscountInfo>().ToList();
            }
        }



        bool IsSelect()
        {
            if (this.listView.SelectedItems.Count > 0)
            {
                return true;
            }
            else
            {
                // Returns false after prompting when nothing is selected, so callers stop before
                // confirming.
                MessageBoxHelper.ShowMessage("请选择要操作的活动！");
                return false;
            }
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.SPDiscountDelete);
            if (IsSelect())
            {
                String message = string.Empty;
                // For batch delete the prompt depends on the selected category's state and not on
                // each item, so only the 未开始 category gets the explanatory text.
                if (this.MarketingBLL.SelectedCategory.LocalState == DiscountStatus.未开始)
                {
                    message = "当前折扣活动未开始，确定删除活动？";
                }
                if (MessageBoxHelper.Confirm(message))
                {
                    // The selected items are captured through DiscountInfos before the work is
                    // handed to the background thread.
                    ThreadProxy.Execute(this.MarketingBLL.DeleteDiscount, this.DiscountInfos, this.DefaultCallBack);
                }
            }
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.SPDiscountCopy);
            // Each row hyperlink carries its DiscountInfo in Tag, so the row actions read the item
            // from the sender instead of from the selection.
            DiscountInfo info = (sender as Hyperlink).Tag as DiscountInfo;
            EditDiscount editDiscount = new EditDiscount(this.MarketingBLL, info, true);
            bool? result = editDiscount.ShowDialog();
            if (result == true)
            {
                download();
            }
        }

        /// <summary>
        /// 锁定折扣率
        /// </summary>
        private void Lock_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.SPDiscountLock);
            DiscountInfo info = (sender as Hyperlink).Tag as DiscountInfo;
            LockDiscountInfo win = new LockDiscountInfo(info,this.MarketingBLL);
            // The lock dialog's result is not checked, and no resynchronisation follows it.
            win.ShowDialog();
        }


        /// <summary>
        /// 删除
        /// </summary>
        private void DeleteSelect_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.SPDiscountSingleDelete);
            DiscountInfo info = (sender as Hyperlink).Tag as DiscountInfo;

            String message = string.Empty;
            // Single delete checks the row's own Status, whereas batch delete checks the category
            // state.
            if (info.Status == DiscountStatus.未开始)
            {
                message = "当前折扣活动未开始，确定删除活动？";
            }
            if (MessageBoxHelper.Confirm(message))
            {
                this.MarketingBLL.IsWait = true;
                this.MarketingBLL.WaitMessage = "正在删除，请稍后...";
                ThreadProxy.Execute(this.MarketingBLL.DeleteDiscount, new List<DiscountInfo>() { info }, this.DefaultCallBack);
            }
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.SPDiscountEdit);
            DiscountInfo info = (sender as Hyperlink).Tag as DiscountInfo;

            EditDiscount editDiscount = new EditDiscount(this.MarketingBLL, info, false);
            bool? result = editDiscount.ShowDialog();
            if (result == true)
            {
                download();
            }
        }

        /// <summary>
        /// 提前结束
        /// </summary>
        private void End_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.SPDiscountEnd);
            DiscountInfo info = (sender as Hyperlink).Tag as DiscountInfo;
            String message = string.Empty;
            // Only a campaign in the 进行中 state can be ended; for any other status the click does
            // nothing after recording.
            if (info.Status == DiscountStatus.进行中)
            {
                if (MessageBoxHelper.Confirm("当前折扣活动正在进行中，确定结束活动？"))
                {
                    this.MarketingBLL.IsWait = true;
                    this.MarketingBLL.WaitMessage = "正在结束，请稍后...";
                    ThreadProxy.Execute(this.MarketingBLL.EndDiscount, info, this.DefaultCallBack);
                }
            }


        }
    }
}
