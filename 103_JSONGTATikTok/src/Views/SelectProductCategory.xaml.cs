/*
 * Runs a modal window for picking a shop's product category from a tree of up to four levels. The
 * nested view model loads the tree through ThreadProxy and keeps one chosen item per level, and
 * the window closes only when a leaf is confirmed. The public SelectedItem property carries the
 * chosen category in both directions. Setting it before opening walks the tree to preselect the
 * path. Confirming writes the leaf back and sets DialogResult. Because loading finishes later, the
 * requested selection is stored and applied again after each load.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.ControlLibrary;
using JSON.GTA.TikTok.Properties;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using System.ComponentModel;

namespace JSON.GTA.TikTok.Views
{
    using Lang = JSON.GTA.TikTok.Properties.Lang;

    /// <summary>
    /// 选择商品分类窗口
    /// </summary>
    public partial class SelectProductCategory : BaseWindow
    {
        /// <summary>
        /// Created in the constructor and also used as DataContext, so code-behind and bindings
        /// share one instance.
        /// </summary>
        private readonly SelectProductCategoryViewModel _viewModel;

        public SelectProductCategory(OnlineShop onlineShop)
        {
            this.InitializeComponent();
            // Constructing the view model starts loading at once, so Categories stays null until
            // the load callback runs.
            this.DataContext = this._viewModel = new SelectProductCategoryViewModel(onlineShop);
        }
        /// <summary>
        /// Any change, from a caller or from SetCurrentValue on confirm, is forwarded to the view
        /// model through OnSelectedItemChange.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
             DependencyProperty.Register("SelectedItem", typeof(TikTokCategoryInfo),
            typeof(SelectProductCategory), new PropertyMetadata(null, OnSelectedItemChange));

        public TikTokCategoryInfo SelectedItem
        {
            get { return (TikTokCategoryInfo)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Passes the new value to SetSelectedCategory; if the tree is not loaded yet it is only
        /// stored and applied by LoadDatasCallback.
        /// </summary>
        private static void OnSelectedItemChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SelectProductCategory window = (SelectProductCategory)d;
            window._viewModel.SetSelectedCategory((TikTokCategoryInfo)e.NewValue);
        }


        /// <summary>
        /// Takes the deepest non-null level from the view model; a non-leaf or no selection keeps
        /// the window open and shows a message.
        /// </summary>
        private void Select_Click(object sender, RoutedEventArgs e)
        {
            var category = this._viewModel.GetSelectedCategory();
            if (category != null && category.IsLeaf)
            {
                SelectCategoryAndColseWindow(category);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择最后一级分类");
            }
        }

        /// <summary>
        /// SetCurrentValue updates the dependency property without replacing a binding on it.
        /// Setting DialogResult to true then closes the modal window, which passes through
        /// OnClosing.
        /// </summary>
        private void SelectCategoryAndColseWindow(TikTokCategoryInfo selectedCategory)
        {
            this.SetCurrentValue(SelectedItemProperty, selectedCategory);
            this.DialogResult = true;
        }

        /// <summary>
        /// The sender itself is taken as the category; if it is not a TikTokCategoryInfo, null is
        /// stored as SelectedItem and the window still closes.
        /// </summary>
        private void ProductSelectCategoryControl_SelectCategoryAndColseWindow(object sender, EventArgs e)
        {
            SelectCategoryAndColseWindow(sender as TikTokCategoryInfo);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// 数据加载中，窗口不允许关闭
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.IsShowProgressBar)
            {
                e.Cancel = true;
                MessageBoxHelper.ShowMessage(Lang.RunningNotCloseWindow);
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Enter runs the same search as the search button.
        /// </summary>
        private void search_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                search_Click(sender, e);
            }
        }

        /// <summary>
        /// Clearing the box to blank reloads the full tree without forcing a refresh, replacing any
        /// search result. Every edit hides the "no result" tip.
        /// </summary>
        private void CategoryKeytext_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.CategoryKeytext.Text))
            {
                this._viewModel.LoadDatas(false);
            }

            this.keywrodTip.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// A blank keyword does nothing. An empty or null result shows the tip and leaves the
        /// current list in place; otherwise the search result replaces Categories.
        /// </summary>
        private void search_Click(object sender, RoutedEventArgs e)
        {
            var keyword = this.CategoryKeytext.Text;
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                var categoryresult = this._viewModel.searchCategoryKeyword(keyword);
                if (categoryresult == null || categoryresult.Count() <= 0)
                {
                    this.keywrodTip.Visibility = System.Windows.Visibility.Visible;
                    return;
                }

                _viewModel.Categories = categoryresult;
            }

        }
        /// <summary>
        /// Passes true through LoadDatas so GetLocalShopCategoryList is asked for a refreshed list.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            this._viewModel.LoadDatas(true);
        }
        /// <summary>
        /// Keeps the selected entry visible, including when the selection is set in code by
        /// SetSelectedCategoryById.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listbox = (ListBox)sender;
            var selectItem = listbox.SelectedItem;
            if (selectItem != null)
            {
                listbox.ScrollIntoView(selectItem);
            }
        }
        /// <summary>
        /// A left double-click on a leaf confirms it directly, like Select but without a message
        /// for non-leaf items.
        /// </summary>
        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                ListBox listBox = (ListBox)sender;
                var selected = listBox.SelectedItem as TikTokCategoryInfo;
                if (selected != null && selected.IsLeaf)
                {
                    this.SetCurrentValue(SelectedItemProperty, selected);
                    this.DialogResult = true;
                }
            }
        }
        /// <summary>
        /// 视图逻辑
        /// </summary>
        public class SelectProductCategoryViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Created from the shop passed in; every load, refresh and search goes through it.
            /// </summary>
            private readonly ProductCategoryBLL _categoryBLL;

            public SelectProductCategoryViewModel(OnlineShop onlineShop)
            {
                _categoryBLL = ProductCategoryBLL.CreateInstance(onlineShop);
                LoadDatas(false);
            }

            /// <summary>
            /// 加载类目信息
            /// </summary>
            /// <param name="isRefresh"></param>
            public void LoadDatas(bool isRefresh)
            {
                this.IsWaiting = true;
                this.WaitMessage = Lang.LoadingDatasMessage;
                ThreadProxy.Execute<bool, TikTokCategoryInfo[]>(getCategorys, isRefresh, LoadDatasCallback);
            }


            private TikTokCategoryInfo[] getCategorys(bool isRefresh)
            {
                return _categoryBLL.GetLocalShopCategoryList(isRefresh);
            }

            /// <summary>
            /// On error the previous Categories stay as they were. On success the "as" cast gives
            /// null for any result that is not an array.
            /// </summary>
            private void LoadDatasCallback(ThreadProxyCallbackResult result)
            {
                this.IsWaiting = false;
                this.WaitMessage = string.Empty;

                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }

                this.Categories = result.Result as TikTokCategoryInfo[];


                // Applies the stored request again, because the new tree holds new item instances
                // and a selection made before loading had nothing to match.
                this.SetSelectedCategory(_selectedCategory);
            }


            #region 常规代码块

            /// <summary>
            /// 更改通知
            /// </summary>
            [field: NonSerialized]
            event PropertyChangedEventHandler _propertyChanged;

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


            /// <summary>
            /// The setter compares by reference, so assigning the same array raises no change
            /// notification.
            /// </summary>
            private TikTokCategoryInfo[] _categories;
            /// <summary>
            /// 获取或设置Categorys
            /// </summary>
            public TikTokCategoryInfo[] Categories
            {
                get { return this._categories; }
                set
                {
                    if (this._categories != value)
                    {
                        this._categories = value;
                        this.OnPropertyChanged("Categories");
                    }
                }
            }
            private bool _isWaiting;

            /// <summary>
            /// 获取或设置是否正在等待
            /// </summary>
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

            private string _waitMessage;
            /// <summary>
            /// 获取或设置WaitMessage
            /// </summary>
            public string WaitMessage
            {
                get { return this._waitMessage; }
                set
                {
                    if (this._waitMessage != value)
                    {
                        this._waitMessage = value;
                        this.OnPropertyChanged("WaitMessage");
                    }
                }
            }

            /// <summary>
            /// Each SelectedItemN setter also raises SelectedPath, because that property is
            /// computed from all four levels.
            /// </summary>
            private TikTokCategoryInfo _selectedItem1;
            /// <summary>
            /// 获取或设置SelectedItem1
            /// </summary>
            public TikTokCategoryInfo SelectedItem1
            {
                get { return this._selectedItem1; }
                set
                {
                    if (this._selectedItem1 != value)
                    {
                        this._selectedItem1 = value;
                        this.OnPropertyChanged("SelectedItem1");
                        this.OnPropertyChanged("SelectedPath");
                    }
                }
            }

            private TikTokCategoryInfo _selectedItem2;
            /// <summary>
            /// 获取或设置SelectedItem2
            /// </summary>
            public TikTokCategoryInfo SelectedItem2
            {
                get { return this._selectedItem2; }
                set
                {
                    if (this._selectedItem2 != value)
                    {
                        this._selectedItem2 = value;
                        this.OnPropertyChanged("SelectedItem2");
                        this.OnPropertyChanged("SelectedPath");
                    }
                }
            }

            private TikTokCategoryInfo _selectedItem3;
            /// <summary>
            /// 获取或设置SelectedItem3
            /// </summary>
            public TikTokCategoryInfo SelectedItem3
            {
                get { return this._selectedItem3; }
                set
                {
                    if (this._selectedItem3 != value)
                    {
                        this._selectedItem3 = value;
                        this.OnPropertyChanged("SelectedItem3");
                        this.OnPropertyChanged("SelectedPath");
                    }
                }
            }

            private TikTokCategoryInfo _selectedItem4;
            /// <summary>
            /// 获取或设置SelectedItem4
            /// </summary>
            public TikTokCategoryInfo SelectedItem4
            {
                get { return this._selectedItem4; }
                set
                {
                    if (this._selectedItem4 != value)
                    {
                        this._selectedItem4 = value;
                        this.OnPropertyChanged("SelectedItem4");
                        this.OnPropertyChanged("SelectedPath");
                    }
                }
            }

            /// <summary>
            /// Appends each level's ToString with " &gt;&gt; " and stops at the first null level.
            /// A=1, B=2, C=3 gives "A &gt;&gt; B &gt;&gt; C", while Item1=A, Item2=null, Item3=C
            /// gives only "A".
            /// </summary>
            public string SelectedPath
            {
                get
                {
                    StringBuilder buffer = new StringBuilder();

                    string spilit = " >> ";
                    if (this.SelectedItem1 != null)
                    {
                        buffer.Append(this.SelectedItem1);

                        if (this.SelectedItem2 != null)
                        {
                            buffer.Append(spilit);
                            buffer.Append(this.SelectedItem2);

                            if (this.SelectedItem3 != null)
                            {
                                buffer.Append(spilit);
                                buffer.Append(this.SelectedItem3);

                                if (this.SelectedItem4 != null)
                                {
                                    buffer.Append(spilit);
                                    buffer.Append(this.SelectedItem4);
                                }
                            }
                        }
                    }

                    return buffer.ToString();
                }
            }

            /// <summary>
            /// The last category requested through SetSelectedCategory, kept so a later load can
            /// apply it again.
            /// </summary>
            public TikTokCategoryInfo _selectedCategory;

            /// <summary>
            /// 设置选中的数据
            /// </summary>
            public void SetSelectedCategory(TikTokCategoryInfo category)
            {
                this._selectedCategory = category;

                if (this._selectedCategory != null && this.Categories != null)
                {
                    this.SetSelectedCategoryById(this.Categories, this._selectedCategory.Id, 0);
                }
            }

            /// <summary>
            /// 根据类目ID，设置选中的数据
            /// </summary>
            public bool SetSelectedCategoryById(TikTokCategoryInfo[] categoryList, string categoryId, int level)
            {
                level++;

                foreach (var item in categoryList)
                {
                    if (item.ChildCategories != null)
                    {
                        if (SetSelectedCategoryById(item.ChildCategories, categoryId, level))
                        {
                            this.SetSelectedCategory(item, level);
                            return true;
                        }
                    }
                    else
                    {
                        if (item.Id == categoryId)
                        {
                            this.SetSelectedCategory(item, level);
                            return true;
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Levels outside 1 to 4 fall through the switch and are ignored.
            /// </summary>
            private void SetSelectedCategory(TikTokCategoryInfo category, int level)
            {
                switch (level)
                {
                    case 1:
                        this.SelectedItem1 = category;
                        break;
                    case 2:
                        this.SelectedItem2 = category;
                        break;
                    case 3:
                        this.SelectedItem3 = category;
                        break;
                    case 4:
                        this.SelectedItem4 = category;
                        break;
                }
            }

            /// <summary>
            /// Returns the deepest level that is set, checking 4 down to 1. It is null when nothing
            /// is selected.
            /// </summary>
            internal TikTokCategoryInfo GetSelectedCategory()
            {
                if (this.SelectedItem4 != null)
                {
                    return this.SelectedItem4;
                }
                else if (this.SelectedItem3 != null)
                {
                    return this.SelectedItem3;
                }
                else if (this.SelectedItem2 != null)
                {
                    return this.SelectedItem2;
                }

                return this.SelectedItem1;
            }



            /// <summary>
            /// 刷新分类
            /// </summary>
            internal void RefreshCategory()
            {
                this.IsWaiting = true;
                this.WaitMessage = Formats.RefreshProductCategory;

                // 使用后台线程加载数据
                ThreadProxy.Execute<TikTokCategoryInfo, TikTokCategoryInfo[]>(this.refreshCategory, null, LoadDatasCallback);
            }

            /// <summary>
            /// The parent argument is not used; the call always asks for a refreshed full list.
            /// </summary>
            public TikTokCategoryInfo[] refreshCategory(TikTokCategoryInfo parentCategory)
            {
                return _categoryBLL.GetLocalShopCategoryList(true);
            }



            /// <summary>
            /// Passes the keyword straight to the business layer; the window treats a null or empty
            /// result as "not found".
            /// </summary>
            public TikTokCategoryInfo[] searchCategoryKeyword(string keyword)
            {
                return _categoryBLL.searchCategoryKeyword(keyword);
            }

        }

    }
}
