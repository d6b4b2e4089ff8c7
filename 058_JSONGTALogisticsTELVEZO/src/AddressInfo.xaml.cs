namespace JSON.GTA.Logistics.TELVEZO
{
    using System;
    using System.Windows;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Logistics;

    /// <summary>
    /// 提交界面填写地址信息界面
    /// </summary>
    public partial class AddressInfo : BaseWindow
    {
        /// <summary>
        /// 数据上下文
        /// </summary>
        public SendAddressInfo _viewModel;
        /// <summary>
        /// Holds "sender", "pickup" or "return" as passed by the caller; it is handed unchanged to
        /// Helper.WriteAddess to choose which address is saved.
        /// </summary>
        private string TyPe; //地址类型

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressInfo"/> class. 
        /// 填写地址信息
        /// </summary>
        /// <param name="address">地址信息</param>
        /// <param name="title">标题</param>
        /// <param name="type">地址类型</param>
        public AddressInfo(SendAddressInfo address, string title, string type)
        {
            InitializeComponent();
            Title = title;
            TyPe = type;
            // A null address means no saved file was found, so the form starts from an empty
            // SendAddressInfo instead of failing on the binding.
            if (address == null)
            {
                address = new SendAddressInfo();
            }

            // The same instance is both the grid's data context and _viewModel, so edits made in
            // the form are what Save_Click writes.
            mainGrid.DataContext = _viewModel = address;
        }

        /// <summary>
        /// The save_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window closes only when the write reports success; on false it stays open so
                // the user can correct the fields.
                if (Helper.WriteAddess(_viewModel, TyPe))
                {
                    Close();
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from the write is shown to the user and the window stays open, so
                // entered data is not lost.
                MessageBoxHelper.ShowMessage("提示", ex.Message);
            }
        }

        /// <summary>
        /// The cancel save pickup_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CancelSavePickup_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a modal window and makes ShowDialog return false.
            DialogResult = false;
        }

        /// <summary>
        /// The show dialog.
        /// </summary>
        /// <param name="address">
        /// The address.
        /// </param>
        /// <param name="owner">
        /// The owner.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <returns>
        /// The System.Nullable`1[T -> System.Boolean].
        /// </returns>
        public static bool? ShowDialog(SendAddressInfo address, Window owner, string title, string type)
        {
            // A WPF window must be created on the UI thread; callers on a worker thread are
            // marshalled through the dispatcher below.
            if (JSON.GTA.ApplicationExt.IsUIThread(Application.Current))
            {
                return new AddressInfo(address, title, type)
                {
                    Owner = owner
                }.ShowDialog();
            }

            // Re-enters this same method on the UI thread and waits for it, so the caller still
            // gets the dialog result.
            return Application.Current.Dispatcher.Invoke(new Func<SendAddressInfo, Window, string, string, bool?>(ShowDialog), address, owner, title, type) as bool?;
        }
    }
}
