/*
 * Creates or edits a product template in a modal dialog and saves it through the product basis
 * business layer. The constructor wraps either the given template or a fresh empty one in a
 * private view model that the XAML binds to. OK runs its checks in a fixed order: first the data's
 * own error text, then a unique template name, then a non-empty template. Only after all three
 * pass does it save, and a successful save closes the dialog with true.
 */
namespace JSON.GTA.Arise.Views
{
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using JSON.GTA.Utilities;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using JSON.GTA.API.Contract;
    using JSON.GTA.Arise.Entity;
    using JSON.GTA.Arise.BLL;

    /// <summary>
    /// ProductTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class ProductTemplate : BaseWindow
    {
        private ViewModel viewModel;

        public ProductTemplate(OnlineShop currentShop, ProductTemplateData productTemplateData = null)
        {
            InitializeComponent();
            DataContext = viewModel = new ViewModel(currentShop, productTemplateData);
        }

        /// <summary>
        /// 确定按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Error holds the template's validation message; any non-blank text stops the save and
            // is shown to the user as is.
            if (string.IsNullOrWhiteSpace(viewModel.Data.Error))
            {
                // Looks for another template with the same name. The ID check leaves out the
                // record being edited, so an existing template saved under its unchanged name
                // passes, while a new template named like an existing one is rejected.
                var templateItem = ProductBasisInfoBLL.CreateInstances().BasisItems
                    .Where(o => o.TemplateName == viewModel.Data.TemplateName && o.ID != viewModel.Data.ID).FirstOrDefault();

                if (templateItem != null)
                {
                    MessageBoxHelper.ShowMessage("模板名重复");
                    return;
                }

                if (viewModel.Data.IsNullError())
                {
                    MessageBoxHelper.ShowMessage("当前模板数据为空");
                    return;
                }

                try
                {
                    // SaveData reports success as a bool. On false the dialog stays open with no
                    // message, and an exception shows its message text instead.
                    var messageInfo = ProductBasisInfoBLL.CreateInstances().SaveData(viewModel.Data);
                    if (messageInfo)
                    {
                        this.DialogResult = true;
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBoxHelper.ShowMessage("保存失败", ex.Message);
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage(viewModel.Data.Error);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canecl_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, and nothing is
            // saved.
            this.Close();
        }

        private class ViewModel : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public ViewModel(OnlineShop currentShop, ProductTemplateData productTemplateData)
            {
                this.CurrentShop = currentShop;
                // A null template means create mode, so an empty instance is bound instead.
                if (productTemplateData != null)
                {
                    this.Data = productTemplateData;
                }
                else
                {
                    this.Data = new ProductTemplateData();
                }
            }

            private ProductTemplateData _data;

            public ProductTemplateData Data
            {
                get
                {
                    return _data;
                }
                set
                {
                    if (!object.ReferenceEquals(_data, value))
                    {
                        _data = value;
                        this.OnPropertyChanged("Data");
                    }
                }
            }

            /// <summary>
            /// Fixed list of the two delivery modes, exposed for binding; its setter compares array
            /// references only.
            /// </summary>
            private DeliverySelfType[] _deliverySelfTypes = new DeliverySelfType[] { DeliverySelfType.platform, DeliverySelfType.seller };

            public DeliverySelfType[] DeliverySelfTypes
            {
                get
                {
                    return _deliverySelfTypes;
                }
                set
                {
                    if (_deliverySelfTypes != value)
                    {
                        _deliverySelfTypes = value;
                        this.OnPropertyChanged("DeliverySelfTypes");
                    }
                }
            }

            /// <summary>
            /// Settable from outside, but readable only inside the view model.
            /// </summary>
            public OnlineShop CurrentShop
            {
                private get;
                set;
            }
        }

        /// <summary>
        /// Copies the progress text from the event onto the window's own progress message.
        /// </summary>
        private void _viewModel_ProgressMessage(object sender, ProgressMessageEventArgsBase e)
        {
            this.ProgressMessage = e.Message;
        }

        /// <summary>
        /// Shows or hides the window's progress bar according to the event's flag.
        /// </summary>
        private void _viewModel_IsShowProgressBar(object sender, IsShowProgressBarEventArgsBase e)
        {
            this.IsShowProgressBar = e.IsShow;
        }
    }
}
