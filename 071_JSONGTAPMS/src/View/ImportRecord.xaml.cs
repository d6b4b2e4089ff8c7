/*
 * Window that shows the given import shop records in listView; its cancel button closes it with a
 * false result.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.PMS.View
{
    /// <summary>
    /// ImportRecord.xaml 的交互逻辑
    /// </summary>
     partial class ImportRecord : BaseWindow
    {
        public ImportRecord(List<PMSProductImportShopInfo> importShopInfos)
        {
            InitializeComponent();
            // The list is bound as given; items added to it later are not shown, because List
            // raises no change notifications.
            listView.ItemsSource = importShopInfos;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
