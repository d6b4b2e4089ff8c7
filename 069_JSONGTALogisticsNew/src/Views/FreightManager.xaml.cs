/*
 * Lists freight templates through a LogisticsBLL instance that is also the DataContext, and runs
 * add, edit, delete, refresh and copy actions from the grid. Each long action sets IsWaiting and
 * WaitMessage, runs its work through ThreadProxy.Execute, and clears both in the completion
 * callback whether or not the work failed. Rows reach the handlers through the Hyperlink's Tag.
 */
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Utilities;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// FreightManager.xaml 的交互逻辑
    /// </summary>
    public partial class FreightManager : BaseWindow
    {
        LogisticsBLL _logisticsBLL;

        public FreightManager()
        {
            this.InitializeComponent();
            this.DataContext = _logisticsBLL = LogisticsBLL.CreateInstance();
            // The first data fetch waits for Loaded, so it starts only once the window has loaded.
            this.Loaded += new RoutedEventHandler(FreightManager_Loaded);
        }

        private void FreightManager_Loaded(object sender, RoutedEventArgs e)
        {
            _logisticsBLL.IsWaiting = true;
            _logisticsBLL.WaitMessage = "正在加载数据，请稍后...";
            // The result of UpdateTimeDownload is ignored, so a failed load only clears the wait
            // state and shows no message.
            ThreadProxy.Execute(_logisticsBLL.UpdateTimeDownload, result =>
            {
                _logisticsBLL.IsWaiting = false;
                _logisticsBLL.WaitMessage = string.Empty;
            }, null);
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // Add and edit share the CustomFreight dialog; Add uses the parameterless form, while
            // Update passes the clicked row.
            new CustomFreight().ShowDialog();
        }

        private void Update_Click(object sender, RoutedEventArgs e)
        {
            // Tag is the row's LogisticsFreightModel, bound with {Binding} in the template.
            new CustomFreight((sender as System.Windows.Documents.Hyperlink).Tag as LogisticsFreightModel).ShowDialog();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = sender as Hyperlink;
            LogisticsFreightModel freight = link.Tag as LogisticsFreightModel;
            if (MessageBoxHelper.ConfirmYesNo("确定删除(" + freight.Name + ")?"))
            {
                _logisticsBLL.IsWaiting = true;
                _logisticsBLL.WaitMessage = "正在删除，请稍后";
                ThreadProxy.Execute<bool>(() =>
                {
                    // DeleteFreight takes the row's SeqId; its bool return arrives as
                    // result.Result in the callback.
                    return _logisticsBLL.DeleteFreight(freight.SeqId);
                }, result =>
                {
                    _logisticsBLL.IsWaiting = false;
                    _logisticsBLL.WaitMessage = string.Empty;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        // A success message appears only when the returned value is a bool true; a
                        // false result gives no message.
                        if (result.Result is bool && (bool)result.Result == true)
                        {
                            MessageBoxHelper.ShowMessage("删除成功");
                        }
                    }
                }, null);
            }
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            _logisticsBLL.IsWaiting = true;
            _logisticsBLL.WaitMessage = "正在加载，请稍后...";
            ThreadProxy.Execute(() =>
            {
                // The result of GetFreights(true) replaces the whole Freights collection with a
                // new ObservableCollection rather than updating the old one in place.
                _logisticsBLL.Freights = new ObservableCollection<LogisticsFreightModel>(_logisticsBLL.GetFreights(true));
            }, result =>
            {
                _logisticsBLL.IsWaiting = false;
                _logisticsBLL.WaitMessage = string.Empty;
            }, null);
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = sender as Hyperlink;
            LogisticsFreightModel freight = link.Tag as LogisticsFreightModel;
            string text = string.Empty;
            // Nothing happens when the input dialog returns false.
            if (InputDialog.ShowInputDialog("模版名称", ref text))
            {
                // SeqId 0 makes the save create a new template; a copy is saved, so the row's own
                // object keeps its id and name.
                var copy = new LogisticsFreightModel { LogisticsFreightItems = freight.LogisticsFreightItems, Name = text, SeqId = 0 };
                _logisticsBLL.IsWaiting = true;
                _logisticsBLL.WaitMessage = "正在加载，请稍后...";
                ThreadProxy.Execute(() =>
                {
                    _logisticsBLL.SaveFreightData(copy);
                }, result =>
                {
                    _logisticsBLL.IsWaiting = false;
                    _logisticsBLL.WaitMessage = string.Empty;
                    // Only errors are reported; a successful copy shows no message.
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                }, null);
            }
        }
    }
}
