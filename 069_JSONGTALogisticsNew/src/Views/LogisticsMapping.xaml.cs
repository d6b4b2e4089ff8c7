/*
 * A dialog that edits a list of logistics mapping rows for one shop type through a
 * MappingViewModel, letting the user add or edit channels along the way and then submit the
 * mapping. After either channel dialog closes, each row's selected channel is looked up again by
 * SeqId in that row's own LogisticsBLL EnableLogistcsManagers, so the selection refers to an
 * object in the current list. Ok submits through ThreadProxy.Execute and closes with DialogResult
 * true only when no error came back.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using Garnevex.Logistics.Sdk.Enums;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// LogisticsMapping.xaml 的交互逻辑
    /// </summary>
    public partial class LogisticsMapping : BaseWindow
    {
        MappingViewModel _viewModel;

        public LogisticsMapping(List<LogisticsMappingModel> models, ShopType shopType)
        {
            this.InitializeComponent();
            this.DataContext = _viewModel = new MappingViewModel(models, shopType);
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            new SelectLogisticsCompany(false).ShowDialog();
            foreach (var item in _viewModel.Datas)
            {
                // Rows with no selection, or whose enabled list is null or empty, keep their
                // current SelectedLogistics.
                if (item.LogisticsBLL.EnableLogistcsManagers?.Any() == true && item.SelectedLogistics != null)
                {
                    // FirstOrDefaultForThread is given the old selection's SeqId, and its result
                    // becomes the row's selection.
                    item.SelectedLogistics = item.LogisticsBLL.EnableLogistcsManagers.FirstOrDefaultForThread(s => s.SeqId == item.SelectedLogistics.SeqId);
                }
            }
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink li = sender as Hyperlink;
            API.Contract.Entity.LogisticsManager lo = li.Tag as API.Contract.Entity.LogisticsManager;
            new AddLogisticsChannel(new Model.LogisticsCompany
            {
                CompanyEnum = (LogisticsCompanyEnum)lo.LogisticsCompany,
                Title = lo.CompanyName
            }, lo).ShowDialog();
            // The same re-selection pass as in Add_Click, run after the editor closes.
            foreach (var item in _viewModel.Datas)
            {
                if (item.LogisticsBLL.EnableLogistcsManagers?.Any() == true && item.SelectedLogistics != null)
                {
                    item.SelectedLogistics = item.LogisticsBLL.EnableLogistcsManagers.FirstOrDefaultForThread(s => s.SeqId == item.SelectedLogistics.SeqId);
                }
            }
        }

        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Only enabled channels pass this filter.
            if (((JSON.GTA.API.Contract.Entity.LogisticsManager)e.Item).IsEnable)
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }

        private void Look_Click(object sender, RoutedEventArgs e)
        {
            // Opens a fixed help page.
            WebUtility.OpenUrl(new Uri("http://help.example/dealInner.aspx?sys=1&id=102407"));
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.IsWaiting = true;
            _viewModel.WaitMessage = "正在处理，请稍后...";
            ThreadProxy.Execute(_viewModel.Submit, result =>
            {
                _viewModel.IsWaiting = false;
                _viewModel.WaitMessage = string.Empty;
                if (result.HasError)
                {
                    // Only the first line of the error message is shown, found by splitting on
                    // CRLF; a failure leaves the dialog open for another try.
                    MessageBoxHelper.ShowMessage(result.Error.Message.SplitExt("\r\n")[0]);
                }
                else
                {
                    this.DialogResult = true;
                }
            }, null);
        }
    }
}
