/*
 * Loads the Arise product category tree for one shop in the background and tracks the chosen
 * category as a chain of up to five levels, SelectedItem1 through SelectedItem5, which a view
 * binds to. The constructor builds the category BLL and starts LoadDatas. Its callback, which
 * RefreshCategory also uses, fills Categories and then re-applies the category stored in
 * _selectedCategory, so a selection requested before the load finishes is applied once data
 * arrives. SetSelectedCategoryById walks the tree depth first and writes each level through the
 * private SetSelectedCategory, and every level setter also raises a change for SelectedPath.
 * GetSelectedCategory reads the chain back by returning its highest-numbered filled level.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Windows;
using System.ComponentModel;
using System.Text;
namespace JSON.GTA.Arise.Views
{
    using Lang = JSON.GTA.Arise.Properties.Lang;
    /// <summary>
    /// SelectProductCategory.xaml 的交互逻辑
    /// </summary>
    public class SelectProductCategoryViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Created once in the constructor from the shop; every load, refresh and keyword search
        /// goes through it.
        /// </summary>
        private readonly ProductCategoryBLL _categoryBLL;
        /// <summary>
        /// The attribute keeps the subscriber list out of serialization; the explicit
        /// PropertyChanged event below adds and removes handlers through this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Replaced as a whole by LoadDatasCallback; arrays compare by reference here, so only a
        /// different array instance raises a change.
        /// </summary>
        private AriseProductCategory[] _categories;
        /// <summary>
        ///  Ali平台产品分类信息
        /// </summary>
        public AriseProductCategory[] Categories
        {
            get { return _categories; }
            set
            {
                if (_categories != value)
                {
                    _categories = value;
                    OnPropertyChanged("Categories");
                }
            }
        }

        /// <summary>
        /// Set by LoadDatas and RefreshCategory before background work starts and cleared again in
        /// LoadDatasCallback, together with WaitMessage.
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

        /// <summary>
        /// Level 1 of the selection chain; each level setter also raises SelectedPath, because the
        /// path text depends on all five levels.
        /// </summary>
        private AriseProductCategory _selectedItem1;
        /// <summary>
        /// 获取或设置选择的分类项
        /// </summary>
        public AriseProductCategory SelectedItem1
        {
            get { return _selectedItem1; }
            set
            {
                if (_selectedItem1 != value)
                {
                    _selectedItem1 = value;
                    OnPropertyChanged("SelectedItem1");
                    OnPropertyChanged("SelectedPath");
                }
            }
        }

        private AriseProductCategory _selectedItem2;
        /// <summary>
        /// 获取或设置选择的分类项
        /// </summary>
        public AriseProductCategory SelectedItem2
        {
            get { return _selectedItem2; }
            set
            {
                if (_selectedItem2 != value)
                {
                    _selectedItem2 = value;
                    OnPropertyChanged("SelectedItem2");
                    OnPropertyChanged("SelectedPath");
                }
            }
        }

        private AriseProductCategory _selectedItem3;
        /// <summary>
        /// 获取或设置选择的分类项
        /// </summary>
        public AriseProductCategory SelectedItem3
        {
            get { return _selectedItem3; }
            set
            {
                if (_selectedItem3 != value)
                {
                    _selectedItem3 = value;
                    OnPropertyChanged("SelectedItem3");
                    OnPropertyChanged("SelectedPath");
                }
            }
        }

        private AriseProductCategory _selectedItem4;
        /// <summary>
        /// 获取或设置选择的分类项
        /// </summary>
        public AriseProductCategory SelectedItem4
        {
            get { return _selectedItem4; }
            set
            {
                if (_selectedItem4 != value)
                {
                    _selectedItem4 = value;
                    OnPropertyChanged("SelectedItem4");
                    OnPropertyChanged("SelectedPath");
                }
            }
        }

        private AriseProductCategory _selectedItem5;
        /// <summary>
        /// 获取或设置选择的分类项
        /// </summary>
        public AriseProductCategory SelectedItem5
        {
            get { return _selectedItem5; }
            set
            {
                if (_selectedItem5 != value)
                {
                    _selectedItem5 = value;
                    OnPropertyChanged("SelectedItem5");
                    OnPropertyChanged("SelectedPath");
                }
            }
        }

        /// <summary>
        ///  获取完整的分类名称
        /// </summary>
        public string SelectedPath
        {
            // Builds the path from level 1 downward and stops at the first null level, so a gap
            // hides every later level. Example: levels A, B, null, D give "A >> B", and a null
            // level 1 gives an empty string. Each part is the category's ToString() text.
            get
            {
                StringBuilder builder = new StringBuilder();
                string splitString = " >> ";
                if (SelectedItem1 != null)
                {
                    builder.Append(SelectedItem1.ToString());
                    if (SelectedItem2 != null)
                    {
                        builder.Append(splitString);
                        builder.Append(SelectedItem2.ToString());
                        if (SelectedItem3 != null)
                        {
                            builder.Append(splitString);
                            builder.Append(SelectedItem3.ToString());
                            if (SelectedItem4 != null)
                            {
                                builder.Append(splitString);
                                builder.Append(SelectedItem4.ToString());
                                if (SelectedItem5 != null)
                                {
                                    builder.Append(splitString);
                                    builder.Append(SelectedItem5.ToString());
                                }
                            }
                        }
                    }
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Last category passed to SetSelectedCategory; LoadDatasCallback re-applies it after every
        /// load or refresh.
        /// </summary>
        public AriseProductCategory _selectedCategory;

        /// <summary>
        /// The load starts immediately, so Categories is still null when the constructor returns; a
        /// selection made right away is kept in _selectedCategory until the data arrives.
        /// </summary>
        public SelectProductCategoryViewModel(OnlineShop onlineShop)
        {
            _categoryBLL = ProductCategoryBLL.CreateInstance(onlineShop);
            LoadDatas();
        }

        /// <summary>
        ///  加载分类数据
        /// </summary>
        public void LoadDatas()
        {
            // The busy state is raised before the background call so the view shows
            // Lang.LoadingDatasMessage for the whole load.
            IsWaiting = true;
            WaitMessage = Lang.LoadingDatasMessage;
            ThreadProxy.Execute<AriseProductCategory[]>(getCategorys,
                LoadDatasCallback);
        }

        /// <summary>
        /// Passed to ThreadProxy.Execute; LoadDatasCallback reads its return value from
        /// result.Result.
        /// </summary>
        private AriseProductCategory[] getCategorys()
        {
            return _categoryBLL.GetLocalCategoryList();
        }

        private void LoadDatasCallback(ThreadProxyCallbackResult result)
        {
            // The busy state is cleared before the error check, so the view leaves it on both
            // success and failure.
            IsWaiting = false;
            WaitMessage = string.Empty;
            if (result.HasError)
            {
                // On error, Categories and the selection levels keep their previous values.
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // The "as" cast yields null if Result is not a category array; SetSelectedCategory
            // then skips the tree walk because Categories is null.
            Categories = result.Result as AriseProductCategory[];
            SetSelectedCategory(_selectedCategory);
        }

        /// <summary>
        /// Stores the category even when the data is not loaded yet. The tree walk runs only when
        /// both the category and Categories are non-null, so a null category leaves the current
        /// levels untouched.
        /// </summary>
        public void SetSelectedCategory(AriseProductCategory category)
        {
            _selectedCategory = category;
            if (_selectedCategory != null && Categories != null)
            {
                // Starts at level 0 because SetSelectedCategoryById increments before use, which
                // makes the top-level items level 1.
                this.SetSelectedCategoryById(this.Categories, _selectedCategory.CategoryId, 0);
            }
        }

        /// <summary>
        /// Depth-first search by CategoryId that returns true when a match exists under
        /// categoryList. Items whose Children pass IsEmptyAndGreaterThanZero are only searched
        /// through and are never matched themselves; only the other items are compared by id. If
        /// nothing matches, no level changes. Example: a match three levels deep sets
        /// SelectedItem3, clears levels 4 and 5, then sets levels 2 and 1 as the calls return.
        /// </summary>
        public bool SetSelectedCategoryById(AriseProductCategory[] categoryList, long categoryId, int level)
        {
            level++;
            foreach (AriseProductCategory item in categoryList)
            {
                if (item.Children.IsEmptyAndGreaterThanZero())
                {
                    if (this.SetSelectedCategoryById(item.Children.ToArray(), categoryId, level))
                    {
                        // The deeper level is set first and ancestors are set while the recursion
                        // unwinds. Levels below the matched depth are cleared where it is found.
                        this.SetSelectedCategory(item, level);
                        return true;
                    }
                }
                else if (item.CategoryId == categoryId)
                {
                    this.SetSelectedCategory(item, level);
                    // Clearing deeper levels drops a longer chain left by an earlier selection.
                    // For a level above 5 this loop does not run, and the switch ignores that
                    // level.
                    for (int deeper = level + 1; deeper <= 5; deeper++)
                        this.SetSelectedCategory(null, deeper);
                    return true;
                }
            }
            // Returning false lets the caller go on to the next sibling.
            return false;
        }

        /// <summary>
        /// Maps a 1-based level to its property and silently ignores any other level, so nothing
        /// below level 5 of the tree can be shown.
        /// </summary>
        private void SetSelectedCategory(AriseProductCategory category, int level)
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
                case 5:
                    this.SelectedItem5 = category;
                    break;
            }
        }

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var handler = _propertyChanged;
            if (handler != null)
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


        /// <summary>
        /// Checks from level 5 down and returns the first non-null level, whether or not the levels
        /// above it are filled; returns null when all five are null.
        /// </summary>
        internal AriseProductCategory GetSelectedCategory()
        {
            if (SelectedItem5 != null)
            {
                return SelectedItem5;
            }
            if (SelectedItem4 != null)
            {
                return SelectedItem4;
            }
            if (SelectedItem3 != null)
            {
                return SelectedItem3;
            }
            if (SelectedItem2 != null)
            {
                return SelectedItem2;
            }
            return SelectedItem1;
        }
        /// <summary>
        /// Reuses LoadDatasCallback, so the refreshed list replaces Categories and the stored
        /// selection is re-applied exactly as after the first load.
        /// </summary>
        internal void RefreshCategory()
        {
            IsWaiting = true;
            WaitMessage = Formats.RefreshProductCategory;
            // refreshCategory receives null as its argument here.
            ThreadProxy.Execute<AriseProductCategory, AriseProductCategory[]>(
               refreshCategory,
               null,
               LoadDatasCallback);
        }

        public AriseProductCategory[] refreshCategory(AriseProductCategory parentCategory)
        {
            return _categoryBLL.refreshCategory();
        }

        private string SetRefreshCategoryProgress()
        {
            return WaitMessage = Formats.RefreshProductCategory;
        }

        /// <summary>
        /// Uses the BLL's local keyword lookup and leaves Categories and the selection levels
        /// unchanged.
        /// </summary>
        public AriseProductCategory[] searchCategoryKeyword(string keyword)
        {
            return _categoryBLL.GetLocalCategoryKeyWordList(keyword);
        }
    }
}
