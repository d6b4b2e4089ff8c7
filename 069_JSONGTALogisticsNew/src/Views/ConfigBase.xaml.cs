/*
 * A dialog that shows a logistics channel's configuration items through ConfigBaseViewModel.
 * Confirming gathers the error of every item that has one, one per line, and closes the dialog
 * only when there are none.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.LogisticsNew.Control;
using JSON.GTA.LogisticsNew.Model;
using System;
using System.Linq;
using System.Windows;
using JSON.GTA.LogisticsNew.BLL;
using System.Windows.Controls;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// ConfigBase.xaml 的交互逻辑
    /// </summary>
    public partial class ConfigBase : BaseWindow
    {
        public ConfigBaseViewModel ViewModel;
        public ConfigBase(LogisticsChannelConfigBase logisticsConfig)
        {
            InitializeComponent();
            DataContext = ViewModel = new ConfigBaseViewModel(logisticsConfig);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var error = string.Join(Environment.NewLine, ViewModel.Configs.Where(s => !string.IsNullOrWhiteSpace(s.Error)).Select(s => s.Error));
            if (string.IsNullOrWhiteSpace(error))
            {
                // On a window opened with ShowDialog, this closes it and makes ShowDialog return
                // true.
                DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage(error);
            }
        }
    }
}
