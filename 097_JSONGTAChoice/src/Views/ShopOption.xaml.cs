/*
 * Implements a per-shop options dialog whose nested ViewModel edits the shop's display name and
 * its ChoiceShopSetting. The window binds to the ViewModel. Save_Click runs UpdateSetting through
 * ThreadProxy: it first validates and stores a changed nickname, then saves the product settings.
 * Those settings go either to the current shop alone, or to every associated Taobao shop when
 * AllShopProductSettingConsistent is set. Any exception thrown during saving comes back in the
 * ThreadProxy result and is shown in a message box; success closes the dialog with DialogResult
 * true.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Automation;
using System.Windows.Controls.Primitives;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using System.ComponentModel;
using JSON.GTA.BLL;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// ShopOption.xaml 的交互逻辑
    /// </summary>
    public partial class ShopOption : BaseWindow
    {
        /// <summary>
        /// 视图模型。
        /// </summary>
        private class ViewModel : NotifyPropertyBase, IDataErrorInfo
        {
            private OnlineShop _currentShop;
            private ChoiceShopSetting _data;
            private bool _isWaiting;
            private string _waitMessage;
            private bool _autoRepeatProduct;
            private bool _autoSyncProduct;
            private string _displayShopName;
            private string _shopPath;

            public ViewModel(OnlineShop shop)
            {
                if (shop == null) { throw new ArgumentNullException("shop"); }
                _currentShop = shop;
                DisplayShopName = _currentShop.Nickname;
                ShopPath = _currentShop.GetShopDBPath(true);
                // Data is what DeSerialization returns for the shop setting's own Serialization
                // output, and the form binds to that object. This requires shop.Setting to be a
                // ChoiceShopSetting, otherwise the as-cast yields null and the call throws.
                Data = (shop.Setting as ChoiceShopSetting).DeSerialization((shop.Setting as ChoiceShopSetting).Serialization()) as ChoiceShopSetting;
            }

            public ChoiceShopSetting Data
            {
                get
                {
                    return _data;
                }
                set
                {
                    if (_data != value)
                    {
                        _data = value;
                        this.OnPropertyChanged("Data");
                    }
                }
            }

            /// <summary>
            /// 是否正在等待。
            /// </summary>
            public bool IsWaiting
            {
                get
                {
                    return _isWaiting;
                }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                    }
                }
            }

            /// <summary>
            /// 等待提示消息。
            /// </summary>
            public string WaitMessage
            {
                get
                {
                    return _waitMessage;
                }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        this.OnPropertyChanged("WaitMessage");
                    }
                }
            }

            /// <summary>
            /// 自动重复上传产品。
            /// </summary>
            public bool AutoRepeatProduct
            {
                get
                {
                    return _autoRepeatProduct;
                }
                set
                {
                    if (_autoRepeatProduct != value)
                    {
                        _autoRepeatProduct = value;
                        this.OnPropertyChanged("AutoRepeatProduct");
                    }
                }
            }

            /// <summary>
            /// 自动同步产品。
            /// </summary>
            public bool AutoSyncProduct
            {
                get
                {
                    return _autoSyncProduct;
                }
                set
                {
                    if (_autoSyncProduct != value)
                    {
                        _autoSyncProduct = value;
                        this.OnPropertyChanged("AutoSyncProduct");
                    }
                }
            }

            /// <summary>
            /// 显示网店名称。
            /// </summary>
            public string DisplayShopName
            {
                get
                {
                    return _displayShopName;
                }
                set
                {
                    if (_displayShopName != value)
                    {
                        // Stored trimmed, with null becoming empty, so validation and the saved
                        // nickname never carry leading or trailing spaces.
                        _displayShopName = value == null ? string.Empty : value.Trim();
                        this.OnPropertyChanged("DisplayShopName");
                    }
                }
            }

            /// <summary>
            /// 网店数据路径。
            /// </summary>
            public string ShopPath
            {
                get
                {
                    return _shopPath;
                }
                private set
                {
                    if (_shopPath != value)
                    {
                        _shopPath = value;
                        this.OnPropertyChanged("ShopPath");
                    }
                }
            }

            /// <summary>
            /// 更新店铺显示名称
            /// </summary>
            public void UpdateShopDisplayName()
            {
                // Nothing is validated or written when the name is unchanged, which also skips the
                // duplicate-name lookup against AccountBLL.
                if (DisplayShopName != _currentShop.Nickname)
                {
                    var accountBLL = new AccountBLL();
                    // Reuses the IDataErrorInfo rules, so saving enforces the same checks the
                    // bound field shows.
                    var error = this["DisplayShopName"];
                    if (string.IsNullOrEmpty(error))
                    {
                        if (!accountBLL.UpdateShopForName(_currentShop, DisplayShopName, ""))
                        {
                            // The exception message becomes the text of the message box in
                            // Save_Click's callback.
                            throw new Exception("更新网店别名失败！");
                        }
                    }
                    else
                    {
                        throw new Exception(error);
                    }
                }
            }

            /// <summary>
            /// 更新设置数据。
            /// </summary>
            public void UpdateSetting()
            {
                // The name is saved first; if it fails validation or storage, the exception stops
                // the settings from being saved.
                UpdateShopDisplayName();
                UpdateShopSetting();
            }

            private void UpdateShopSetting()
            {
                if (Data.AllShopProductSettingConsistent)
                {
                    // With the consistency flag on, the edited product setting is pushed to every
                    // associated Taobao shop, not only the current one.
                    var shops = AppContext.AssociatedShops.Where(s => s.ShopType == JSON.GTA.API.Contract.ShopType.Taobao).ToArray();
                    foreach (var shop in shops)
                    {
                        UpdateShopSetting(shop);
                    }
                }
                else
                {
                    UpdateShopSetting(_currentShop);
                }
            }

            private void UpdateShopSetting(OnlineShop shop)
            {
                var setting = shop.Setting as ChoiceShopSetting;
                // Only the consistency flag and ProductSetting are taken from Data; other fields
                // of each shop's setting are left as they were.
                if (Data.AllShopProductSettingConsistent || (shop == _currentShop))
                {
                    setting.AllShopProductSettingConsistent = Data.AllShopProductSettingConsistent;
                    setting.ProductSetting = Data.ProductSetting;
                }
                var accountBLL = new AccountBLL();
                if (!accountBLL.UpdateShopForSetting(shop, setting))
                {
                    throw new Exception("保存网店设置失败。");
                }
                // Assigned back only after a successful store, so a failed save throws before
                // shop.Setting is touched.
                shop.Setting = setting;
            }

            /// <summary>
            /// 打开网店数据文件路径。
            /// </summary>
            internal void OpenShopDataPath()
            {
                ProcessHelper.OpenDirectory(ShopPath);
            }

            public string Error
            {
                get { return this.GetError(); }
            }

            public string this[string columnName]
            {
                get
                {
                    if (columnName == "DisplayShopName")
                    {
                        // Rules are checked in order and the first failure wins. For example, an
                        // empty name gives the empty-name message, and 51 characters gives the
                        // length message. A name already used by another shop, as reported by
                        // ExistForShopNickname, gives the repeat message.
                        if (string.IsNullOrWhiteSpace(DisplayShopName)) { return Lang.DispalyShopNameEmptyMessage; }
                        if (DisplayShopName.Length > 50) { return Lang.InvalidLengthDispalyShopNameMessage; }
                        if (new AccountBLL().ExistForShopNickname(_currentShop, DisplayShopName)) { return Lang.RepeatShopNickName; }
                    }
                    return string.Empty;
                }
            }
        }

        private readonly ViewModel _viewModel;
        /// <summary>
        /// 当前网店实体。
        /// </summary>
        private OnlineShop _shop;

        public ShopOption(OnlineShop shop)
        {
            InitializeComponent();
            _shop = shop;
            // The title shows the nickname followed by the shop identity in brackets, for example
            // "Name(123)", placed into the localized title format.
            this.Title = string.Format(Lang.ShopOptionTitleFormat, string.Format("{0}({1})", shop.Nickname, shop.ShopIdentity));
            // The same ViewModel instance is kept in _viewModel so the click handlers act on
            // exactly what the form is bound to.
            this.DataContext = _viewModel = new ViewModel(shop);
        }

        private void OpenShopDataPath_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.OpenShopDataPath();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.IsWaiting = true;
            _viewModel.WaitMessage = "正在保存数据，请不要关闭...";
            // UpdateSetting runs through ThreadProxy, and the callback receives any exception it
            // throws as result.Error.
            ThreadProxy.Execute(new Action(() =>
            {
                _viewModel.UpdateSetting();
            }), (result) =>
            {
                // WaitMessage is left as set; only IsWaiting is cleared before the outcome is
                // handled.
                _viewModel.IsWaiting = false;
                if (result.Error == null)
                {
                    // Setting DialogResult closes a window shown as a dialog. On error, the window
                    // stays open so the user can correct the input and save again.
                    this.DialogResult = true;
                }
                else
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            });
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
