/*
 * Dialog for one online shop that lets the user change its display name and open the folder of its
 * local database. A private view model is the DataContext; it validates the name through
 * IDataErrorInfo and saves it through AccountBLL. Save runs UpdateShopDisplayName through
 * ThreadProxy, and IsWaiting stays true until DefaultCallBack reports the error or the success,
 * which closes the dialog with a true result.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using JSON.GTA.Entity;
using System.ComponentModel.DataAnnotations;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using System.Data;
using System.Data.SqlClient;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopify.Views
{
    /// <summary>
    /// ShopOption.xaml 的交互逻辑
    /// </summary>
    public partial class ShopOption : BaseWindow
    {
        private class ViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            private OnlineShop _shop;
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            private bool _isWaiting;
            private string _displayShopName;


            public ViewModel(OnlineShop shop)
            {
                this._shop = shop;

                // Starts from the shop's current nickname, so saving without edits performs no
                // update.
                DisplayShopName = shop.Nickname;
            }


            public void OpenShopDb()
            {
                // GetShopDBPath is called with true, and the resulting path is handed to
                // ProcessHelper.OpenDirectory.
                var dbPath = _shop.GetShopDBPath(true);
                ProcessHelper.OpenDirectory(dbPath);
            }

            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(String propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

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

            public string DisplayShopName
            {
                get { return _displayShopName; }
                set
                {
                    if (_displayShopName != value)
                    {
                        _displayShopName = value;
                        OnPropertyChanged("DisplayShopName");
                    }

                }
            }

            /// <summary>
            /// 更新网店名称
            /// </summary>
            public void UpdateShopDisplayName()
            {
                // An unchanged name skips both validation and the update, and the callback still
                // reports success.
                if (this.DisplayShopName != this._shop.Nickname)
                {
                    // Validation goes through Error, which runs the indexer and so queries
                    // AccountBLL again. Any message is thrown so that it reaches the save
                    // callback.
                    if (string.IsNullOrEmpty(this.Error))
                    {
                        //更改网店名称
                        if (!new AccountBLL().UpdateShopForName(this._shop, this.DisplayShopName
                            , string.Empty))
                        {
                            // A false return from UpdateShopForName becomes an exception for the
                            // same reason.
                            throw new Exception("更新网店别名失败！");
                        }
                    }
                    else
                    {
                        throw new Exception(this.Error);
                    }
                }
            }

            public string Error
            {
                get
                {
                    // Joins the non-empty messages from the indexer. Only DisplayShopName is
                    // checked, so an empty string means the name passed.
                    return string.Join(Environment.NewLine, new[]
                    {
                        this["DisplayShopName"]
                    }.Where(item => !string.IsNullOrEmpty(item)));
                }
            }


            public string this[string columnName]
            {
                get
                {
                    if (columnName == "DisplayShopName")
                    {
                        // Checks run in order and the first failing one wins: blank, then longer
                        // than 50 characters (51 fails, 50 passes), then a duplicate found by
                        // ExistForShopNickname, which is queried on every evaluation.
                        if (string.IsNullOrWhiteSpace(this.DisplayShopName))
                        {
                            return "网店别名不能为空";
                        }
                        else if (this.DisplayShopName.Length > 50)
                        {
                            return "网店别名不能超过50个字符";
                        }
                        if (new AccountBLL().ExistForShopNickname(this._shop, this.DisplayShopName))
                        {
                            return "已存在该网店别名";
                        }
                    }
                    // Any other property, and a valid name, report no error.
                    return string.Empty;
                }
            }
        }

        ViewModel _viewModels;
        public ShopOption(OnlineShop currentShop)
        {
            InitializeComponent();
            base.DataContext = new ViewModel(currentShop);
            // The cast keeps a typed reference to the same instance the bindings use.
            _viewModels = DataContext as ViewModel;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {

            _viewModels.OpenShopDb();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog with a false result.
            base.DialogResult = false;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            this._viewModels.IsWaiting = true;
            // DefaultCallBack receives the outcome of the update; null is passed as the tag.
            ThreadProxy.Execute(this._viewModels.UpdateShopDisplayName, DefaultCallBack, null);
        }
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // The waiting state is cleared before reporting, so the form is usable again after an
            // error. Only success sets DialogResult to true and closes the window.
            this._viewModels.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            MessageBoxHelper.ShowMessage("修改成功");
            base.DialogResult = true;
        }
    }
}
