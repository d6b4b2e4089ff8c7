/*
 * A WPF dialog that shows one logistics company's print configuration alongside label
 * (PrintTemplate) and stamp (PrintStamp) templates, and lets the user add, edit or delete those
 * templates. The constructor builds the view model, which loads the company's ChannelConfigInfo
 * through ThreadProxy and shows a wait overlay via IsWaiting/WaitMessage while it does. Edit
 * dialogs that return true lead to setOldLabel, which re-selects the current item from the
 * LogisticsBLL collections by SeqId. Deletes are confirmed and then handed to LogisticsBLL through
 * ThreadProxy. Save only checks the per-config Error strings and closes with true when none are
 * set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using Garnevex.Logistics.Sdk.Enums;
using JSON.GTA.LogisticsNew.Model.Print;
using JSON.GTA.Utilities;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// NewPrintManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class NewPrintManagerView : JSON.GTA.ControlLibrary.BaseWindow
    {
        /// <summary>
        /// The same instance is the window's DataContext, so XAML bindings and these handlers share
        /// one state.
        /// </summary>
        public NewPrintManagerViewViewModel viewModel;
        /// <summary>
        /// Passes straight through to CompanyInfo, so it throws NullReferenceException while
        /// CompanyInfo is null, either before the load finishes or after it fails.
        /// </summary>
        public List<LogisticsChannelConfigBase> PrintConfig
        {
            get
            {
                return this.viewModel.CompanyInfo.PrintConfig;
            }
        }
        public NewPrintManagerView(ShopType shopType, LogisticsCompanyEnum selectCompany)
        {
            InitializeComponent();

            // One assignment sets both the field and the DataContext, so the bindings never see a
            // different view model from the handlers.
            this.DataContext = this.viewModel = new NewPrintManagerViewViewModel(shopType, selectCompany);

        }
        //保存
        private void save_Click(object sender, RoutedEventArgs e)
        {
            //格式验证
            if (this.viewModel.CompanyInfo == null)
            {
                // CompanyInfo is null while loading or after a failed load, so Save is ignored
                // rather than closing the dialog.
                return;
            }
            // Configs with a blank Error are skipped and the rest are joined with CRLF; two
            // configs with errors "A" and "B" give "A\r\nB", and a list with no errors gives an
            // empty string.
            string error = string.Join("\r\n", this.viewModel.CompanyInfo.PrintConfig.Where(o => !string.IsNullOrWhiteSpace(o.Error))
                .Select(o => o.Error));
            if (string.IsNullOrWhiteSpace(error))
            {
                // The label and stamp templates listed here are kept by their own editors, so
                // nothing is written here; 保存 closes the window.
                this.DialogResult = true;
                return;
            }

            // The dialog stays open so the listed errors can be corrected.
            JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(error);
        }

        //取消
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void AddPick_Click(object sender, RoutedEventArgs e)
        {
            // The label editor is opened with no template; the selection is refreshed only when it
            // returns true, not on cancel or close.
            bool? result = new PrintLabelsEdit(null).ShowDialog();
            if (result == true)
            {
                setOldLabel();
            }
        }
        //面单编辑
        private void EditLabel_Click(object sender, RoutedEventArgs e)
        {
            // The clicked Hyperlink's Tag carries the row's PrintTemplate, which is handed to the
            // editor.
            bool? result = new PrintLabelsEdit((sender as System.Windows.Documents.Hyperlink).Tag as JSON.GTA.LogisticsNew.Model.Print.PrintTemplate).ShowDialog();
            if (result == true)
            {
                setOldLabel();
            }
        }
        //面单删除
        private void DeleteLabel_Click(object sender, RoutedEventArgs e)
        {
            JSON.GTA.LogisticsNew.Model.Print.PrintTemplate pt = (sender as System.Windows.Documents.Hyperlink).Tag as JSON.GTA.LogisticsNew.Model.Print.PrintTemplate;
            // The label name is shown in the confirmation so the user can check which template
            // goes.
            if (JSON.GTA.ControlLibrary.MessageBoxHelper.Confirm($"确定删除配货面单({pt.Name})?")) {
                // DeleteLabels runs through ThreadProxy with the template's SeqId; no callback
                // follows, so the selection is not refreshed here.
                JSON.GTA.Utilities.ThreadProxy.Execute(viewModel.LogisticsBLL.DeleteLabels, pt.SeqId);
            }
        }

        private void AddShippingPick_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as AddPick_Click, but with the stamp editor.
            bool? result = new ShippingLabelEdit(null).ShowDialog();
            if (result == true)
            {
                setOldLabel();
            }
        }
        //加打编辑
        private void EditShippingLabel_Click(object sender, RoutedEventArgs e)
        {
            // The Tag holds a PrintStamp here, not a PrintTemplate.
            bool? result = new ShippingLabelEdit((sender as System.Windows.Documents.Hyperlink).Tag as JSON.GTA.LogisticsNew.Model.Print.PrintStamp).ShowDialog();
            if (result == true)
            {
                setOldLabel();
            }
        }

        /// <summary>
        /// After an edit, the selected objects are replaced by whatever the LogisticsBLL
        /// collections hold for the same SeqId, so the bound detail shows current data. The two
        /// selections are checked independently, and whatever the lookup returns, including null,
        /// becomes the new selection.
        /// </summary>
        private void setOldLabel()
        {
            if (viewModel != null)
            {
                //选中的是加打项，则刷新被选中的对象
                if (viewModel.SelectShippingLabel != null)
                {
                    // The SeqId is read from the old selection inside the lambda before the
                    // property is overwritten with the lookup result.
                    viewModel.SelectShippingLabel = viewModel.LogisticsBLL.PrintStamps.FirstOrDefaultForThread(s => s.SeqId == viewModel.SelectShippingLabel.SeqId);
                }
                //选中的是配货项，则刷新被选中的对象
                if (viewModel.SelectLabel != null)
                {
                    viewModel.SelectLabel = viewModel.LogisticsBLL.PrintLabels.FirstOrDefaultForThread(s => s.SeqId == viewModel.SelectLabel.SeqId);
                }
            }
        }

        private void DeleteShippingLabel_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors DeleteLabel_Click for stamps, calling DeleteStamp instead of DeleteLabels.
            JSON.GTA.LogisticsNew.Model.Print.PrintStamp pt = (sender as System.Windows.Documents.Hyperlink).Tag as JSON.GTA.LogisticsNew.Model.Print.PrintStamp;
            if (JSON.GTA.ControlLibrary.MessageBoxHelper.Confirm($"确定删除加打面单({pt.Name})?"))
            {
                JSON.GTA.Utilities.ThreadProxy.Execute(viewModel.LogisticsBLL.DeleteStamp, pt.SeqId);
            }
        }
    }
    /// <summary>
    /// 界面视图模型
    /// </summary>
    public class NewPrintManagerViewViewModel : INotifyPropertyChanged
    {
        private bool _isWaiting;
        private string _waitMessage;
        private PrintTemplate _selectLabelItem;
        private PrintStamp _selectShippingLabel;
        private JSON.GTA.LogisticsNew.Model.ChannelConfigInfo _companyInfo;
        private JSON.GTA.LogisticsNew.BLL.LogisticsBLL _logisticsBLL;

        /// <summary>
        /// The explicit accessors store handlers in a field so that field can carry [NonSerialized]
        /// below.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        /// <summary>
        /// Keeps the handler list out of binary serialization of the view model.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// The null check skips raising when nothing has subscribed yet.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// This setter and those below raise PropertyChanged only when != reports a change, so
        /// assigning the current value notifies nothing.
        /// </summary>
        public bool IsWaiting
        {
            get
            {
                return this._isWaiting;
            }
            set
            {
                if (this._isWaiting != value)
                {
                    this._isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }
        public string WaitMessage
        {
            get
            {
                return this._waitMessage;
            }
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }
        public PrintTemplate SelectLabel
        {
            get
            {
                return this._selectLabelItem;
            }
            set
            {
                if (this._selectLabelItem != value)
                {
                    this._selectLabelItem = value;
                    OnPropertyChanged("SelectLabel");
                }
            }
        }
        public PrintStamp SelectShippingLabel
        {
            get
            {
                return this._selectShippingLabel;
            }
            set
            {
                if (this._selectShippingLabel != value)
                {
                    this._selectShippingLabel = value;
                    OnPropertyChanged("SelectShippingLabel");
                }
            }
        }
        public JSON.GTA.LogisticsNew.Model.ChannelConfigInfo CompanyInfo
        {
            get
            {
                return this._companyInfo;
            }
            set
            {
                if (this._companyInfo != value)
                {
                    this._companyInfo = value;
                    OnPropertyChanged("CompanyInfo");
                }
            }
        }
        /// <summary>
        /// These are plain auto-properties and raise no change notification; they are set once in
        /// the constructor.
        /// </summary>
        public ShopType ShopType { get; set; }
        public LogisticsCompanyEnum SelectCompany { get; set; }
        public JSON.GTA.LogisticsNew.BLL.LogisticsBLL LogisticsBLL
        {
            get
            {
                return this._logisticsBLL;
            }
            set
            {
                if (this._logisticsBLL != value)
                {
                    this._logisticsBLL = value;
                    OnPropertyChanged("LogisticsBLL");
                }
            }
        }
        private System.Collections.ObjectModel.ReadOnlyCollection<JSON.GTA.LogisticsNew.Model.LogisticsConfig> _submitConfig;
        public System.Collections.ObjectModel.ReadOnlyCollection<JSON.GTA.LogisticsNew.Model.LogisticsConfig> SubmitConfig
        {
            get
            {
                return this._submitConfig;
            }
            set
            {
                if (this._submitConfig != value)
                {
                    this._submitConfig = value;
                    OnPropertyChanged("SubmitConfig");
                }
            }
        }
        /// <summary>
        /// 创建一个新窗口视图模型
        /// </summary>
        /// <param name="shopType"></param>
        public NewPrintManagerViewViewModel(ShopType shopType, LogisticsCompanyEnum selectCompany)
        {
            // The BLL must exist before the load starts, because init calls GetLogistics on it.
            LogisticsBLL = JSON.GTA.LogisticsNew.BLL.LogisticsBLL.CreateInstance();

            ShopType = shopType;
            SelectCompany = selectCompany;
            // The wait state is set before the load is queued so the overlay appears for the whole
            // load.
            this.IsWaiting = true;
            this.WaitMessage = "正在加载数据....";
            // The callback clears the wait state whether or not init failed, then reports any
            // error.
            JSON.GTA.Utilities.ThreadProxy.Execute(init, (result) =>
            {
                IsWaiting = false;
                WaitMessage = "";
                // Load errors are only shown; CompanyInfo stays null, so later uses of PrintConfig
                // will fail and Save does nothing.
                if (result.HasError)
                {
                    JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            });
        }

        /// <summary>
        /// Runs through ThreadProxy; assigning CompanyInfo raises the change that fills the bound
        /// configuration views.
        /// </summary>
        public void init()
        {
            this.CompanyInfo = LogisticsBLL.GetLogistics(this.SelectCompany);

        }
    }
}
