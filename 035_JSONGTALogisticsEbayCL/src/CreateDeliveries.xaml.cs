/*
 * Confirms a batch of logistics packages with the remote service. The constructor collects each
 * order's package id, and OK hands ConfirmPackagesOrder and those ids to ThreadProxy.
 * loginCallback then reports the outcome and closes the dialog on success. The request body
 * carries the third stored credential as customerId, a timestamp, a sign built from that
 * timestamp, and the package ids in their original order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Microsoft.Win32;
using System.Collections;
using System.Collections.ObjectModel;

namespace JSON.GTA.Logistics.EbayCL
{
    /// <summary>
    /// CreateDeliveries.xaml 的交互逻辑
    /// </summary>
    public partial class CreateDeliveries : BaseWindow
    {
        /// <summary>
        /// Can be called from any thread. Off the UI thread it re-invokes itself through the
        /// Dispatcher, so the window is always created and shown on the UI thread. It returns true
        /// only when the dialog result is true.
        /// </summary>
        internal static Boolean ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, JSON.GTA.API.Contract.ShopType type)
        {
            if (Application.Current.IsUIThread())
            {
                var dialog = new CreateDeliveries(datas, type);
                return dialog.ShowDialog() == true;
            }
            else
                return (Boolean)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>, JSON.GTA.API.Contract.ShopType, Boolean>(CreateDeliveries.ShowDialog), datas, type);
        }
        
        public List<string> PackageID;
        public CreateDeliveries(ReadOnlyCollection<LogisticsOrder2> datas, JSON.GTA.API.Contract.ShopType type)
        {
            InitializeComponent();
            // Ids are read once, in the order of datas, from each order's OldLogistics.PackageId,
            // so later changes to the orders are not picked up.
            PackageID = datas.Select(o => o.OldLogistics.PackageId).ToList();
           
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            ThreadProxy.Execute(this.ConfirmPackagesOrder, PackageID, this.loginCallback);
        }
        /// <summary>
        /// Returns true once the web call completes, and any failure surfaces as an exception
        /// rather than as false.
        /// </summary>
        public bool ConfirmPackagesOrder(List<string> list)
        {
            var cus = Helper.GetCusPas();
            // packageIds is an ArrayList so the ids can be appended after the anonymous object is
            // built. cus[2] is the same stored entry that LoginWindow shows in txtEbayID.
            var data = new { customerId = cus[2], sign = "JSON-" + Helper.Tmestamp().ToString(), timestamp = Helper.Tmestamp(), data = new { packageIds = new ArrayList() } };
            foreach (var p in list)
            {
                data.data.packageIds.Add(p);
            }
            try
            {
                string res = Helper.Webclient(Helper.Url + "ConfirmPackages", Helper.QueryParams(), JsonConvert.SerializeObject(data));
                Helper.LoggerInfo("交运Package", "shopId:" + JsonConvert.SerializeObject(data), JsonConvert.SerializeObject(res));
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        void loginCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                this.IsShowProgressBar = false;
                return;
            }
            MessageBoxHelper.ShowMessage("交运成功");
            // Setting DialogResult closes the modal window and makes ShowDialog return true. The
            // progress bar is only reset on the error path because the window goes away here.
            this.DialogResult = true;
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
