/*
 * Dialog for editing the sender address. The constructor binds a SendAddressInfo to the main grid,
 * creating an empty one when null is passed. Save writes it through Common.WriteAddess and closes
 * the window only when that returns true. The static ShowDialog moves onto the UI dispatcher when
 * it is called from another thread.
 */
using JSON.GTA.ControlLibrary;
using System;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Logistics.BeiE
{
    /// <summary>
    /// AddressInfo.xaml 的交互逻辑
    /// </summary>
    public partial class AddressInfo : BaseWindow
    {
        public SendAddressInfo _viewModel;


        public AddressInfo(SendAddressInfo address,string title)
        {
            InitializeComponent();
            Title = title;
            if (address == null)
            {
                address = new SendAddressInfo();
            }
            // The grid's DataContext and _viewModel are the same object, so Save writes whatever
            // state the bindings have left in it.
            mainGrid.DataContext = _viewModel = address;
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.WriteAddess(_viewModel))
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                // A failed write keeps the window open and shows the error text.
                MessageBoxHelper.ShowMessage("提示", ex.Message);
            }
        }

        private void CancelSavePickup_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }


        /// <summary>
        /// 打开设置窗口
        /// </summary>
        /// <returns></returns>
        public static bool? ShowDialog(SendAddressInfo address, Window owner, string title)
        {
            if (Application.Current.IsUIThread())
                return new AddressInfo(address, title)
                {
                    Owner = owner
                }.ShowDialog();
            // Off the UI thread, this calls itself again through the dispatcher, so the window is
            // always built on the UI thread. The boxed result is cast back to bool?.
            return Application.Current.Dispatcher.Invoke(new Func<SendAddressInfo, Window, string, bool?>(ShowDialog), address, owner, title) as bool?;
        }
    }
}
