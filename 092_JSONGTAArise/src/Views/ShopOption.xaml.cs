/*
 * Edits the options of one Arise shop in a dialog: display name, automatic listing and sync flags,
 * picture size and minimum price. A global flag can also apply the same options to every
 * associated Arise shop. The window builds a private view model from the shop's AriseShopSetting
 * and binds to it. Save runs UpdateSetting through ThreadProxy and closes with DialogResult true
 * only if no error came back. UpdateSetting writes the settings first and the display name second,
 * and the name is checked by the same IDataErrorInfo indexer that implements the form's
 * validation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using System.ComponentModel;
using JSON.GTA.Utilities;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.BLL;
using JSON.GTA.BLL;

namespace JSON.GTA.Arise.Views
{
    using Lang = JSON.GTA.Arise.Properties.Lang;
    /// <summary>
    /// ShopOption.xaml 的交互逻辑
    /// </summary>
    public partial class ShopOption : BaseWindow
    {
        /// <summary>
        /// Used by the button handlers to save the options and open the data folder.
        /// </summary>
        private readonly ViewModel _viewModel;
        /// <summary>
        /// Kept so the banned-word manager can be given the shop directly.
        /// </summary>
        private OnlineShop _shop;
        public ShopOption(OnlineShop shop)
        {
            InitializeComponent();
            this._shop = shop;
            // The title shows the nickname with ShopIdentity in parentheses, for example
            // "Nick(123)", placed into Lang.ShopOptionTitleFormat.
            Title = string.Format(Lang.ShopOptionTitleFormat, string.Format("{0}({1})", shop.Nickname, shop.ShopIdentity));
            // Every ProductPictureSize value is offered, in enum order.
            this.cbxPictureSize.ItemsSource = Enum.GetValues(typeof(ProductPictureSize));
            // The view model constructor throws for a null shop or a non-Arise setting, so the
            // window cannot be built for those shops.
            this.DataContext = _viewModel = new ViewModel(shop);
        }
        private void OpenShopDataPath_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.OpenShopDataPath();
        }

        /// <summary>
        /// 违禁词动作
        /// </summary>
        private void TortActionSetting_Click(object sender, RoutedEventArgs e)
        {
            // The banned-word manager gets a callback that opens the TortActionSetting dialog;
            // both dialogs are shown modally.
            new BannedWordManager(_shop, () => new TortActionSetting().ShowDialog()).ShowDialog();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // The busy state and save message stay visible while UpdateSetting runs.
            _viewModel.IsWaiting = true;
            _viewModel.WaitMessage = "正在保存数据，请不要关闭...";
            ThreadProxy.Execute(() => _viewModel.UpdateSetting(), result =>
             {
                    // Only IsWaiting is reset, and WaitMessage keeps the save text. On failure the
                    // window stays open and shows the error message, such as a name validation
                    // message.
                    _viewModel.IsWaiting = false;
                    if (result.Error == null)
                    {
                        DialogResult = true;
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
             });
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// 视图模型
        /// </summary>
        private class ViewModel : NotifyPropertyBase, IDataErrorInfo
        {
            private OnlineShop _currentShop;

            /// <summary>
            /// Throws ArgumentNullException for a null shop and ArgumentException when Setting is
            /// not an AriseShopSetting. Otherwise it copies each option into the properties, so
            /// edits stay in the view model until they are saved.
            /// </summary>
            public ViewModel(OnlineShop shop)
            {
                if (shop == null)
                {
                    throw new ArgumentNullException("shop");
                }
                this._currentShop = shop;
                var setting = shop.Setting as AriseShopSetting;
                if (setting == null)
                {
                    throw new ArgumentException("无效的Miravia店铺");
                }
                DisplayShopName = this._currentShop.Nickname;
                ShopPath = this._currentShop.GetShopDBPath(true);
                // Read from the global ShopSettingBLL instance, not from this shop's settings.
                AllShopProductSettingConsistent = ShopSettingBLL.Current.AllShopForProduct;
                AutoRepeatProduct = setting.AutoRepeatProduct;
                AutoSyncProduct = setting.AutoSyncProduct;
                PictureSize = setting.PictureSize;
                IsMinPrice = setting.IsMinPrice;
                MinPrice = setting.MinPrice;
            }
            /// <summary>
            /// Set true by Save_Click before the background save and false in its callback.
            /// </summary>
            private bool _isWaiting;
            /// <summary>
            /// 获取或设置是否正在操作标识
            /// </summary>
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        OnPropertyChanged("IsWaiting");
                    }
                }
            }

            private string _waitMessage;
            /// <summary>
            /// 获取提示等待信息
            /// </summary>
            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        OnPropertyChanged("WaitMessage");
                    }
                }
            }

            private bool _autoRepeatProduct;
            /// <summary>
            /// 获取或设置是否自动铺货(此选项可以让上下架时长更随机)
            /// </summary>
            public bool AutoRepeatProduct
            {
                get { return _autoRepeatProduct; }
                set
                {
                    if (_autoRepeatProduct != value)
                    {
                        _autoRepeatProduct = value;
                        OnPropertyChanged("AutoRepeatProduct");
                    }
                }
            }

            private bool _autoSyncProduct;
            /// <summary>
            /// 获取或设置是否自动同步产品
            /// </summary>
            public bool AutoSyncProduct
            {
                get { return _autoSyncProduct; }
                set
                {
                    if (_autoSyncProduct != value)
                    {
                        _autoSyncProduct = value;
                        OnPropertyChanged("AutoSyncProduct");
                    }
                }
            }

            private string _displayShopName;
            /// <summary>
            /// 获取或设置店铺显示名字
            /// </summary>
            public string DisplayShopName
            {
                get { return _displayShopName; }
                set
                {
                    if (_displayShopName != value)
                    {
                        // The value is trimmed after the comparison, so input that differs only by
                        // extra spaces still raises a change. Null becomes an empty string, which
                        // the indexer then rejects as blank.
                        _displayShopName = value == null ? string.Empty : value.Trim();
                        OnPropertyChanged("DisplayShopName");
                    }
                }
            }

            private string _shopPath;
            /// <summary>
            /// 获取店铺数据存储路径
            /// </summary>
            public string ShopPath
            {
                get { return _shopPath; }
                // Set only in the constructor from GetShopDBPath(true); later changes to the shop
                // do not update it.
                private set
                {
                    if (_shopPath != value)
                    {
                        _shopPath = value;
                        OnPropertyChanged("ShopPath");
                    }
                }
            }
            /// <summary>
            /// 获取或设置图片尺寸
            /// </summary>
            public ProductPictureSize PictureSize
            {
                get { return _pictureSize; }
                set
                {
                    if (_pictureSize != value)
                    {
                        _pictureSize = value;
                        OnPropertyChanged("PictureSize");
                    }
                }
            }
            private ProductPictureSize _pictureSize;

            /// <summary>
            /// 获取或设置最低价
            /// </summary>
            public string MinPrice
            {
                get { return _minPrice; }
                set
                {
                    if (_minPrice != value)
                    {
                        _minPrice = value;
                        OnPropertyChanged("MinPrice");
                    }
                }
            }
            /// <summary>
            /// Saved together with MinPrice into the shop setting.
            /// </summary>
            public bool IsMinPrice
            {
                get
                {
                    return _isMinPrice;
                }
                set
                {
                    if (_isMinPrice != value)
                    {
                        _isMinPrice = value;
                        OnPropertyChanged("IsMinPrice");
                    }
                }
            }

            private string _minPrice;

            private bool _isMinPrice;
            /// <summary>
            /// 获取或设置所有网店采用刊登/管理的设置为一致
            /// </summary>
            public bool AllShopProductSettingConsistent
            {
                get { return _allShopProductSettingConsistent; }
                set
                {
                    if (_allShopProductSettingConsistent != value)
                    {
                        _allShopProductSettingConsistent = value;
                        OnPropertyChanged("AllShopProductSettingConsistent");
                    }
                }
            }
            private bool _allShopProductSettingConsistent;


            /// <summary>
            /// 更新店铺选项
            /// </summary>
            /// <exception cref="System.Exception"></exception>
            private void UpdateShopSetting()
            {
                // Each associated shop of type Arise gets the same values. An exception from one
                // shop stops the loop and leaves the later shops and the global flag unsaved.
                if (AllShopProductSettingConsistent)
                {
                    foreach (var item in AppContext.AssociatedShops.Where(s => s.ShopType == JSON.GTA.API.Contract.ShopType.Arise))
                    {
                        UpdateShopSetting(item);
                    }
                }
                else
                {
                    UpdateShopSetting(_currentShop);
                }
                // Stored only after every shop update has succeeded, because any failure throws
                // before this point.
                ShopSettingBLL.Current.AllShopForProduct = AllShopProductSettingConsistent;
                ShopSettingBLL.Current.Save();
            }

            private void UpdateShopSetting(OnlineShop shop)
            {
                // The direct cast throws InvalidCastException if a shop's Setting is not an
                // AriseShopSetting.
                var setting = (AriseShopSetting)shop.Setting;
                setting.AutoRepeatProduct = this.AutoRepeatProduct;
                setting.PictureSize = this.PictureSize;
                setting.MinPrice = this.MinPrice;
                setting.IsMinPrice = this.IsMinPrice;
                setting.AutoSyncProduct = AutoSyncProduct;
                var accountBLL = new AccountBLL();
                // A false result from the account store becomes an exception, which Save_Click
                // shows as a message.
                if (!accountBLL.UpdateShopForSetting(shop, setting))
                {
                    throw new Exception("保存网店设置失败");
                }
                shop.Setting = setting;
            }
            /// <summary>
            ///  更新店铺显示名称
            /// </summary>
            /// <exception cref="System.Exception"></exception>
            public void UpdateShopDisplayName()
            {
                // Nothing is stored when the name still equals the current Nickname, so an
                // unchanged name skips both validation and the update.
                if (this.DisplayShopName != _currentShop.Nickname)
                {
                    // Reuses the IDataErrorInfo rules, so saving applies the same blank, length
                    // and duplicate checks as the form; a non-empty message is thrown as the
                    // error.
                    var message = this["DisplayShopName"];
                    if (string.IsNullOrEmpty(message))
                    {
                        var accountBLL = new AccountBLL();
                        if (!accountBLL.UpdateShopForName(_currentShop, this.DisplayShopName))
                        {
                            throw new Exception("更新网店别名失败！");
                        }
                    }
                    else
                    {
                        throw new Exception(message);
                    }
                }
            }

            /// <summary>
            ///  更新店铺设置
            /// </summary>
            public void UpdateSetting()
            {
                // Settings are saved before the name is checked, so a rejected name still leaves
                // the settings stored while the dialog stays open.
                this.UpdateShopSetting();
                this.UpdateShopDisplayName();
            }

            internal void OpenShopDataPath()
            {
                // Opens the folder captured in the constructor.
                ProcessHelper.OpenDirectory(this.ShopPath);
            }

            #region IDataErrorInfo members

            public string Error
            {
                get { return ErrorDataInfoExt.GetError(this); }
            }

            /// <summary>
            /// Only DisplayShopName is validated, and any other column returns an empty string,
            /// meaning no error. Checks run in order and the first failure wins: blank, longer than
            /// 50 characters, then a nickname already used according to
            /// AccountBLL.ExistForShopNickname. Example: 50 characters pass the length check and 51
            /// fail. Each call creates a new AccountBLL for the duplicate check.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    if (columnName == "DisplayShopName")
                    {
                        if (string.IsNullOrWhiteSpace(this.DisplayShopName))
                        {
                            return Lang.DispalyShopNameEmptyMessage;
                        }
                        if (this.DisplayShopName.Length > 50)
                        {
                            return Lang.InvalidLengthDispalyShopNameMessage;
                        }
                        var accountBLL = new AccountBLL();
                        if (accountBLL.ExistForShopNickname(_currentShop, this.DisplayShopName))
                        {
                            return Lang.RepeatShopNickName;
                        }
                    }
                    return string.Empty;
                }
            }
            #endregion
        }
    }
}
