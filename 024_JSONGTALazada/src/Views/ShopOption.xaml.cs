/*
 * A dialog for editing an online shop's display alias. A private ViewModel holding the shop is the
 * DataContext; it starts DisplayShopName from the shop's Nickname and validates it through
 * IDataErrorInfo. Saving sets IsWaiting and hands UpdateShopDisplayName to ThreadProxy.Execute.
 * DefaultCallBack then clears IsWaiting and either shows the error or shows a success message and
 * closes with DialogResult true. The hyperlink opens the directory of the shop's database path.
 */
using System;
using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Lazada.Views
{
    public partial class ShopOption
    {
        private ViewModel _viewModels;

        public ShopOption(JSON.GTA.Entity.OnlineShop currentShop)
        {
            this.InitializeComponent();

            this.DataContext = this._viewModels = new ViewModel(currentShop);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            this._viewModels.OpenShopDb();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Validation failures come out of UpdateShopDisplayName as exceptions, so they reach
            // DefaultCallBack through result.Error instead of being checked here.
            this._viewModels.IsWaiting = true;
            ThreadProxy.Execute(this._viewModels.UpdateShopDisplayName, this.DefaultCallBack, null);
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this._viewModels.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }

            MessageBoxHelper.ShowMessage("修改成功");
            // This is also reached when the alias was left unchanged, because
            // UpdateShopDisplayName then does nothing and raises no error.
            this.DialogResult = true;
        }

        private class ViewModel : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
        {
            private JSON.GTA.Entity.OnlineShop _shop;

            /// <summary>
            /// The PropertyChanged event stores its handlers in this field through explicit add and
            /// remove accessors; NonSerialized excludes the field from serialization.
            /// </summary>
            [NonSerialized]
            private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
            private bool _isWaiting;
            private string _displayShopName;

            public ViewModel(JSON.GTA.Entity.OnlineShop shop)
            {
                this._shop = shop;
                this.DisplayShopName = shop.Nickname;
            }

            public void OpenShopDb()
            {
                ProcessHelper.OpenDirectory(this._shop.GetShopDBPath(true));
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged  += value; }
                remove { _propertyChanged  -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                    if (_propertyChanged != null)
                        _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }

            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                        // Notifies only on a real change, so bindings are not re-evaluated for
                        // identical values.
                        if (_isWaiting != value)
                        {
                            _isWaiting = value;
                            OnPropertyChanged("IsWaiting");
                        }
                }
            }

            public string DisplayShopName
            {
                get { return  this._displayShopName; }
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
                // An unchanged alias skips both validation and the update. Otherwise, any
                // validation message is thrown, and a false return from UpdateShopForName becomes
                // an exception so the caller sees the failure.
                if (this.DisplayShopName != _shop.Nickname)
                    if (string.IsNullOrEmpty(Error))
                    {
                        if (!new JSON.GTA.BLL.AccountBLL().UpdateShopForName(this._shop, this.DisplayShopName,string.Empty))
                            throw new Exception("更新网店别名失败！");
                    }
                    else
                    {
                        throw new Exception(Error);
                    }
            }

            public string Error
            {
                get
                {
                    // Joins the non-empty messages of the validated properties; with only
                    // DisplayShopName checked, this is that message or an empty string.
                    return string.Join(Environment.NewLine, new[] {this["DisplayShopName"]}.Where(item => !string.IsNullOrEmpty(item)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    // Checks run in order and the first failure wins: blank, then longer than 50
                    // characters (51 fails, 50 passes), then an alias that ExistForShopNickname
                    // reports as already used. That lookup is repeated on every read of this
                    // indexer. Any other column name returns an empty string, meaning valid.
                    if (columnName == "DisplayShopName")
                    {
                        if (string.IsNullOrWhiteSpace(this.DisplayShopName))
                            return "网店别名不能为空";
                        if (this.DisplayShopName.Length > 50)
                            return "网店别名不能超过50个字符";
                        if (new JSON.GTA.BLL.AccountBLL().ExistForShopNickname(this._shop, this.DisplayShopName))
                            return "已存在该网店别名";
                    }
                    return string.Empty;
                }
            }
        }
    }
}
