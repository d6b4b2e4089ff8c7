/*
 * Edits a shop's display nickname and shows the folder of its local database. The window creates a
 * view model from the shop, and the fields are bound to it. The view model also acts as the
 * validator through IDataErrorInfo. Save runs UpdateShopDisplayName through ThreadProxy.
 * Validation failures and update failures are thrown as exceptions, which DefaultCallBack shows as
 * messages. On success the dialog closes with DialogResult true.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.Properties;
using JSON.GTA.Utilities;

namespace JSON.GTA.TikTok.Views
{
    public partial class ShopOption : BaseWindow
    {
        private ViewModel _viewModels;

        public ShopOption(OnlineShop currentShop)
        {
            this.InitializeComponent();
            this.DataContext = _viewModels = new ViewModel(currentShop);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            this._viewModels.OpenShopDb();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// IsWaiting is set before starting and is reset by DefaultCallBack, whether the update
        /// succeeds or fails.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            this._viewModels.IsWaiting = true;
            ThreadProxy.Execute(this._viewModels.UpdateShopDisplayName, this.DefaultCallBack);
        }

        /// <summary>
        /// The message text is the exception thrown by UpdateShopDisplayName, either the validation
        /// text or the update-failure text.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this._viewModels.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }

            MessageBoxHelper.ShowMessage("修改成功");
            this.DialogResult = true;
        }


        /// <summary>
        /// 视图逻辑
        /// </summary>
        private class ViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            private OnlineShop _shop;
            /// <summary>
            /// The path is read once here, while OpenShopDb asks the shop for it again each time.
            /// </summary>
            public ViewModel(OnlineShop shop)
            {
                this._shop = shop;
                this.ShopPath = shop.GetShopDBPath(true);
                this.DisplayShopName = shop.Nickname;
            }

            public void OpenShopDb()
            {
                ControlLibrary.ProcessHelper.OpenDirectory(this._shop.GetShopDBPath(true));
            }

            #region
            /// <summary>
            /// 更改通知
            /// </summary>
            [field: NonSerialized]
            private event PropertyChangedEventHandler _propertyChanged;

            /// <summary>
            /// 更改通知
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }

            /// <summary>
            /// 更改通知
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion


            private bool _isWaiting;
            public bool IsWaiting
            {
                get { return this._isWaiting; }
                set
                {
                    if (this._isWaiting != value)
                    {
                        this._isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                    }
                }
            }
            private string _displayShopName;
            public string DisplayShopName
            {
                get { return this._displayShopName; }
                set
                {
                    if (this._displayShopName != value)
                    {
                        this._displayShopName = value;
                        this.OnPropertyChanged("DisplayShopName");
                    }
                }
            }

            private string _shopPath;
            public string ShopPath
            {
                get { return this._shopPath; }
                // The setter is private, so only the constructor sets the path.
                private set
                {
                    if (this._shopPath != value)
                    {
                        this._shopPath = value;
                        this.OnPropertyChanged("ShopPath");
                    }
                }
            }


            /// <summary>
            /// Returns without doing anything when the name is unchanged; the callback still
            /// reports success and closes. When Error is not empty, it is thrown as the message.
            /// </summary>
            public void UpdateShopDisplayName()
            {
                if (this.DisplayShopName != this._shop.Nickname)
                {
                    if (string.IsNullOrEmpty(this.Error))
                    {
                        if (!new AccountBLL().UpdateShopForName(this._shop, this.DisplayShopName, string.Empty))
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
            /// <summary>
            /// 整体错误信息
            /// </summary>
            public string Error
            {

                // Joins the non-empty messages from the indexer with line breaks. Only
                // DisplayShopName is checked, so an empty string means the name is valid.
                get
                {
                    return string.Join(Environment.NewLine, (from item in new[] { this["DisplayShopName"] }
                                                             where !string.IsNullOrEmpty(item)
                                                             select item).ToList());
                }
            }



            /// <summary>
            /// 验证属性
            /// </summary>
            /// <param name="columnName"></param>
            /// <returns></returns>
            public string this[string columnName]
            {
                // Returns the first failing rule: blank name, then more than 50 characters, then a
                // duplicate nickname. Each check of the name creates a new AccountBLL and calls
                // ExistForShopNickname. Other column names always return an empty string.
                get
                {
                    if (columnName == "DisplayShopName")
                    {
                        if (string.IsNullOrWhiteSpace(this.DisplayShopName))
                        {
                            return "网店别名不能为空";
                        }

                        if (this.DisplayShopName.Length > 50)
                        {
                            return "网店别名不能超过50个字符";
                        }

                        if (new AccountBLL().ExistForShopNickname(_shop, this.DisplayShopName))
                        {
                            return "已存在该网店别名";
                        }
                    }

                    return string.Empty;
                }
            }
            #endregion
        }


    }
}
