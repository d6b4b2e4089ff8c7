/*
 * Edits a shop's display nickname and opens the folder that holds its shop database. The nested
 * view model starts from the shop's Nickname and validates the edited name through IDataErrorInfo:
 * it must be non-blank, at most 50 characters and not reported as existing by AccountBLL. Save
 * sets IsWaiting and hands UpdateShopDisplayName to ThreadProxy. DefaultCallBack then clears the
 * flag, reports the error or success, and closes the window on success.
 */
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopyy.Views
{
    /// <summary>
    /// 网店设置
    /// </summary>
    public partial class ShopOption : BaseWindow
    {
        private ViewModel _viewModels;

        public ShopOption(OnlineShop currentShop)
        {
            InitializeComponent();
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
            // IsWaiting stays true until DefaultCallBack runs, however the update ends.
            _viewModels.IsWaiting = true;
            ThreadProxy.Execute(_viewModels.UpdateShopDisplayName, DefaultCallBack);
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModels.IsWaiting = false;
            // An exception from the update, including a validation message, is expected here as
            // result.Error and leaves the window open for another try.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                MessageBoxHelper.ShowMessage("修改成功");
                // An unchanged name also reaches this branch, because the update then does
                // nothing.
                this.DialogResult = true;
            }
        }

        private class ViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            /// <summary>
            /// The shop whose Nickname is the baseline for both the starting value and the change
            /// check.
            /// </summary>
            private OnlineShop _shop;

            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            private bool _isWaiting;

            private String _displayShopName;

            public ViewModel(OnlineShop shop)
            {
                _shop = shop;
                this.DisplayShopName = shop.Nickname;
            }

            public void OpenShopDb()
            {
                ControlLibrary.ProcessHelper.OpenDirectory(_shop.GetShopDBPath(true));
            }

            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public Boolean IsWaiting
            {
                get { return _isWaiting; }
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
            /// 店铺名
            /// </summary>
            public String DisplayShopName
            {
                get { return _displayShopName; }
                set
                {
                    if (_displayShopName != value)
                    {
                        _displayShopName = value;
                        this.OnPropertyChanged("DisplayShopName");
                    }
                }
            }
            /// <summary>
            /// 编辑店铺信息
            /// </summary>
            public void UpdateShopDisplayName()
            {
                // Skips validation and the AccountBLL call when the name equals the current
                // Nickname, so saving unchanged text counts as success.
                if (this.DisplayShopName != _shop.Nickname)
                {
                    // Error re-reads the indexer, so the existence lookup is repeated just before
                    // writing; a failed check is thrown with its message text.
                    if (string.IsNullOrEmpty(Error))
                    {
                        // A false result becomes an exception, so the callback reports it like any
                        // other error.
                        if (!new AccountBLL().UpdateShopForName(_shop, DisplayShopName, string.Empty))
                        {
                            throw new Exception("更新网店别名失败！");
                        }
                    }
                    else
                    {
                        throw new Exception(this.Error);
                    }
                }
            }

            #region IDataErrorInfo
            public String Error
            {
                get
                {
                    // Joins the non-empty messages of the listed properties; with only
                    // DisplayShopName listed, this is that one message or an empty string.
                    return String.Join(Environment.NewLine, new String[] { this["DisplayShopName"] }.Where(item=>!string.IsNullOrEmpty(item)) );
                }
            }
            public String this[String columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "DisplayShopName":
                            {
                                // Checks run in order and stop at the first hit. A 60-character
                                // name gets the length message without any AccountBLL lookup, and
                                // a whitespace-only name gets the empty-name message.
                                if (String.IsNullOrWhiteSpace(DisplayShopName))
                                {
                                    return "网店别名不能为空";
                                }
                                else if (DisplayShopName.Length > 50)
                                {
                                    return "网店别名不能超过50个字符";
                                }
                                else
                                {
                                    // Reached only for a non-blank name of 1 to 50 characters;
                                    // this query runs each time the indexer is read, including
                                    // through Error.
                                    if (new AccountBLL().ExistForShopNickname(_shop, DisplayShopName))//验证店铺显示名称是否存在
                                    {
                                        return "已存在该网店别名";
                                    }
                                }
                                break;
                            }
                    }
                    // Any other column name, and a name that passes every check, yields an empty
                    // string, which IDataErrorInfo consumers treat as no error.
                    return String.Empty;
                }
            }
            #endregion
        }
    }
}
