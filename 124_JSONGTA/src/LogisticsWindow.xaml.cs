/*
 * Window that lists the loaded carrier plug-ins and runs one of them for the chosen carrier. It
 * can check the carrier account, send the current shop's orders awaiting shipment, query tracking,
 * or fetch print or PDF labels. Every action goes through Run, which builds a fresh plug-in
 * instance and shows any exception as a message. Tracking and labels use the package found from
 * the typed code among the orders kept in this run, or a packet built from the code itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics;

namespace JSON.GTA
{
    /// <summary>
    /// The carrier plug-ins beside the exe by company: their account, a package's tracking and its labels.
    /// </summary>
    public partial class LogisticsWindow : BaseWindow
    {
        /// <summary>
        /// Shared by all instances of this window. It is loaded when the first window is built and
        /// then reused for the rest of the process, so the folder is scanned only once.
        /// </summary>
        private static List<LogisticsPlugin> plugins;
        /// <summary>
        /// Filled only during that first load; each later window shows the same errors.
        /// </summary>
        private static readonly List<string> loadErrors = new List<string>();

        public LogisticsWindow()
        {
            InitializeComponent();
            if (plugins == null)
            {
                plugins = LogisticsPlugins.Load(AppUtility.ExecPath, loadErrors);
            }
            carriers.ItemsSource = plugins;
            errors.Text = string.Join(Environment.NewLine, loadErrors);
        }

        private LogisticsPacket Package
        {
            // Looked up on each read, so it follows the current text and any orders kept since. An
            // unknown code yields a packet with that code in every number field.
            get { return LogisticsPackages.Find(packageCode.Text); }
        }

        private static ShopType ShopType
        {
            // Falls back to the enum's default value when no shop is current.
            get { return AppContext.CurrentShop != null ? AppContext.CurrentShop.ShopType : default(ShopType); }
        }

        /// <summary>
        /// Runs a job on the picked company's plug-in, made for it now, so the statics its constructor sets are that company's.
        /// </summary>
        private void Run(Action<object> job)
        {
            var plugin = carriers.SelectedItem as LogisticsPlugin;
            if (plugin == null)
            {
                MessageBoxHelper.ShowMessage("请选择物流");
                return;
            }
            try
            {
                // Make runs on every action, so each job gets a new instance built for the
                // selected company.
                job(plugin.Make());
            }
            catch (Exception ex)
            {
                // Only the caught exception's own message is shown, not its inner exception's.
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        private void Account_Click(object sender, RoutedEventArgs e)
        {
            Run(made =>
            {
                var carrier = made as ILogistics4;
                if (carrier == null)
                {
                    MessageBoxHelper.ShowMessage("该物流没有账号设置");
                    return;
                }
                // Hands this window to the plug-in's account setup, then reports whether
                // ValidationLogin succeeds.
                carrier.SetAccouct(this);
                MessageBoxHelper.ShowMessage(carrier.ValidationLogin() ? "账号验证成功" : "账号验证失败");
            });
        }

        /// <summary>
        /// Hands the current shop's orders awaiting shipment to the chosen carrier's order window.
        /// </summary>
        private void CreateOrders_Click(object sender, RoutedEventArgs e)
        {
            Run(made =>
            {
                var orders = ShopOrders.AwaitingShipment(AppContext.CurrentShop);
                if (orders.Count == 0)
                {
                    MessageBoxHelper.ShowMessage("当前店铺没有待发货订单");
                    return;
                }
                (made as ILogistics2).CreateOrders(orders, ShopType);
                // Runs only if CreateOrders returned without throwing. Keep retains just the
                // orders the plug-in filled a NewLogistics for, which lets Package match their
                // waybill numbers later.
                LogisticsPackages.Keep(orders);
            });
        }

        private void Tracking_Click(object sender, RoutedEventArgs e)
        {
            Run(made =>
            {
                var result = (made as ILogistics2).QueryLogisticsInfo(Package, ShopType);
                MessageBoxHelper.ShowMessage(result == null ? "没有查到" : result.TrackingNumber + " " + result.ShippingWay);
            });
        }

        private void Labels_Click(object sender, RoutedEventArgs e)
        {
            Run(made => (made as ILogistics2).GetPrintLabels(new LogisticsPackage[] { Package }, ShopType));
        }

        private void PdfLabel_Click(object sender, RoutedEventArgs e)
        {
            Run(made =>
            {
                var carrier = made as ILogistics5;
                if (carrier == null)
                {
                    MessageBoxHelper.ShowMessage("该物流没有PDF标签");
                    return;
                }
                // Offers the typed package code as the default file name.
                var dialog = new Microsoft.Win32.SaveFileDialog { FileName = packageCode.Text + ".pdf", Filter = "PDF|*.pdf" };
                if (dialog.ShowDialog(this) == true)
                {
                    // Writes the file only when the dialog is confirmed, and looks up Package
                    // again after the dialog closes.
                    File.WriteAllBytes(dialog.FileName, carrier.GetPdfLabel(Package, ShopType));
                }
            });
        }
    }
}
