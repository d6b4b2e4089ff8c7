/*
 * Provides a dialog for renaming a shop's display nickname and for opening the shop's database
 * folder. The window binds to a private view model built from the OnlineShop it is given. Save
 * sets the model's busy flag and passes UpdateShopDisplayName to ThreadProxy.Execute. The callback
 * then clears the flag and either shows the error message or reports success and closes with a
 * true DialogResult. The view model validates the name through IDataErrorInfo, and
 * UpdateShopDisplayName throws that same Error text when validation fails.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using System.ComponentModel;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// ShopOption.xaml 的交互逻辑
    /// </summary>
    public partial class ShopOption : BaseWindow
    {
        private ViewModel _viewModels;
        public ShopOption(OnlineShop currentShop)
        {
            InitializeComponent();
            // The view model is kept in a field as well as in DataContext so that the click
            // handlers can call it directly.
            this.DataContext = _viewModels = new ViewModel(currentShop);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            _viewModels.OpenShopDb();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before the work starts so bound controls can show a busy state.
            // DefaultCallBack is the only place that clears it.
            _viewModels.IsWaiting = true;
            ThreadProxy.Execute(_viewModels.UpdateShopDisplayName, DefaultCallBack, null);
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModels.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            MessageBoxHelper.ShowMessage("修改成功");
            // Only a successful save closes the dialog with true. After an error the window stays
            // open for another attempt.
            this.DialogResult = true;
        }

        private class ViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            public ViewModel(JSON.GTA.Entity.OnlineShop shop)
            {
                _shop = shop;
                // The field starts from the current nickname, so an untouched field counts as
                // unchanged and UpdateShopDisplayName does nothing.
                DisplayShopName = shop.Nickname;
            }

            private OnlineShop _shop;

            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            public void OpenShopDb()
            {
                //链接数据库路径
                string BIBusinessDBPath = _shop.GetShopDBPath(true);

                ProcessHelper.OpenDirectory(BIBusinessDBPath);
            }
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
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            private bool _isWaiting;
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
                        OnPropertyChanged("IsWaiting");
                    }
                }
            }

            private string _displayShopName;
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
                        _displayShopName = value;
                        OnPropertyChanged("DisplayShopName");
                    }
                }
            }

            public void UpdateShopDisplayName()
            {
                // An unchanged name also skips validation, so saving without edits never calls
                // AccountBLL.
                if (DisplayShopName != _shop.Nickname)
                {
                    if (string.IsNullOrEmpty(Error))
                    {
                        if (!(new AccountBLL()).UpdateShopForName(_shop, DisplayShopName, string.Empty))
                        {
                            // A false return from UpdateShopForName becomes an exception, so it
                            // leaves the method the same way a validation failure does.
                            throw new Exception("更新网店别名失败！");
                        }
                    }
                    else
                    {
                        throw new Exception(Error);
                    }
                }
            }

            public string Error
            {
                get
                {
                    // The single rule message is wrapped in an array and empty entries are
                    // dropped, so Error is either that message or an empty string.
                    return string.Join(Environment.NewLine, new string[] { this["DisplayShopName"] }.Where(item => !string.IsNullOrEmpty(item)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    // The rules are checked in order and the first match wins: blank or
                    // whitespace-only, then longer than 50 characters (a 51-character name gets
                    // the length message), then a nickname that AccountBLL.ExistForShopNickname
                    // reports as taken.
                    if (columnName == "DisplayShopName")
                    {
                        if (string.IsNullOrWhiteSpace(DisplayShopName))
                        {
                            return "网店别名不能为空";
                        }
                        else if (DisplayShopName.Length > 50)
                        {
                            return "网店别名不能超过50个字符";
                        }
                        else if ((new AccountBLL()).ExistForShopNickname(_shop, DisplayShopName))
                        {
                            return "已存在该网店别名";
                        }
                    }
                    return string.Empty;
                }
            }
        }
    }
}
