/*
 * Lets a user pick an Ali product category from a tree up to four levels deep, loaded for one
 * online shop through ProductCategoryBLL. LoadDatas and RefreshCategory show a wait state and hand
 * the fetch to ThreadProxy. Both fetches report back to LoadDatasCallback, which stores the tree
 * and then applies the category in _selectedCategory to it. Applying a category walks the tree and
 * fills SelectedItem1..4 with the path from the root to that category. Each level change also
 * raises a change notice for SelectedPath, and GetSelectedCategory returns the deepest filled
 * level.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// 选择产品目录视图模型。
    /// </summary>
    public class SelectProductCategoryViewModel : INotifyPropertyChanged
    {
        private readonly ProductCategoryBLL _categoryBLL;
        private AliProductCategory[] _categories;
        private bool _isWaiting;
        private string _waitMessage;
        private AliProductCategory _selectedItem1;
        private AliProductCategory _selectedItem2;
        private AliProductCategory _selectedItem3;
        private AliProductCategory _selectedItem4;
        /// <summary>
        /// Holds the category requested by SetSelectedCategory. It is kept even while Categories is
        /// still null, so LoadDatasCallback can apply it once the tree arrives.
        /// </summary>
        public AliProductCategory _selectedCategory;

        public SelectProductCategoryViewModel(OnlineShop onlineShop)
        {
            // The BLL instance is bound to this shop, so every fetch and keyword search below
            // reads that shop's category data.
            _categoryBLL = ProductCategoryBLL.CreateInstance(onlineShop);
            LoadDatas(false);
        }

        public void LoadDatas(bool isRefresh)
        {
            IsWaiting = true;
            WaitMessage = Lang.LoadingDatasMessage;
            // The isRefresh flag is passed through to getCategorys, and LoadDatasCallback receives
            // the result or the error.
            ThreadProxy.Execute<bool, AliProductCategory[]>(getCategorys, isRefresh, LoadDatasCallback);
        }

        private AliProductCategory[] getCategorys(bool isRefresh)
        {
            return _categoryBLL.GetLocalShopCategoryList(isRefresh);
        }

        private void LoadDatasCallback(ThreadProxyCallbackResult result)
        {
            // The wait state is cleared before the error check, so a failed load does not leave
            // the view stuck waiting.
            IsWaiting = false;
            WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // The earlier selection is re-applied after the new tree is stored, because
            // SetSelectedCategory does nothing while Categories is null.
            Categories = result.Result as AliProductCategory[];
            SetSelectedCategory(_selectedCategory);
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public AliProductCategory[] Categories
        {
            get
            {
                return _categories;
            }
            set
            {
                if (_categories != value)
                {
                    _categories = value;
                    this.OnPropertyChanged("Categories");
                }
            }
        }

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

        public AliProductCategory SelectedItem1
        {
            get
            {
                return _selectedItem1;
            }
            set
            {
                if (_selectedItem1 != value)
                {
                    _selectedItem1 = value;
                    this.OnPropertyChanged("SelectedItem1");
                    // SelectedPath is computed from all four levels, so it is re-announced on
                    // every level change.
                    this.OnPropertyChanged("SelectedPath");
                }
            }
        }

        public AliProductCategory SelectedItem2
        {
            get
            {
                return _selectedItem2;
            }
            set
            {
                if (_selectedItem2 != value)
                {
                    _selectedItem2 = value;
                    this.OnPropertyChanged("SelectedItem2");
                    this.OnPropertyChanged("SelectedPath");
                }
            }
        }

        public AliProductCategory SelectedItem3
        {
            get
            {
                return _selectedItem3;
            }
            set
            {
                if (_selectedItem3 != value)
                {
                    _selectedItem3 = value;
                    this.OnPropertyChanged("SelectedItem3");
                    this.OnPropertyChanged("SelectedPath");
                }
            }
        }

        public AliProductCategory SelectedItem4
        {
            get
            {
                return _selectedItem4;
            }
            set
            {
                if (_selectedItem4 != value)
                {
                    _selectedItem4 = value;
                    this.OnPropertyChanged("SelectedItem4");
                    this.OnPropertyChanged("SelectedPath");
                }
            }
        }

        public string SelectedPath
        {
            get
            {
                // Appends levels in order and stops at the first null level, using each item's
                // ToString. For example, with levels A and B set and level 3 null, the result is
                // "A >> B" even if level 4 is set. With level 1 null the result is an empty
                // string.
                var sbf = new StringBuilder();
                var sep = " >> ";
                if (SelectedItem1 != null)
                {
                    sbf.Append(SelectedItem1);
                    if (SelectedItem2 != null)
                    {
                        sbf.Append(sep);
                        sbf.Append(SelectedItem2);
                        if (SelectedItem3 != null)
                        {
                            sbf.Append(sep);
                            sbf.Append(SelectedItem3);
                            if (SelectedItem4 != null)
                            {
                                sbf.Append(sep);
                                sbf.Append(SelectedItem4);
                            }
                        }
                    }
                }
                return sbf.ToString();
            }
        }

        public void SetSelectedCategory(AliProductCategory category)
        {
            _selectedCategory = category;
            // A null category, or a tree not yet loaded, only records the request and leaves
            // SelectedItem1..4 unchanged.
            if (_selectedCategory != null && Categories != null)
            {
                SetSelectedCategoryById(Categories, _selectedCategory.ID, 0);
            }
        }

        /// <summary>
        /// Depth-first search that returns true once the category is found. The level argument is
        /// the depth of the caller: 0 from SetSelectedCategory, so the top list is level 1. Only
        /// entries whose ChildCategories is null are compared by ID. When a match comes back up,
        /// each ancestor writes itself into its own level. For example, a match at depth 3 clears
        /// level 4 and sets level 3, then the callers set levels 2 and 1.
        /// </summary>
        public bool SetSelectedCategoryById(AliProductCategory[] categoryList, long categoryId, int level)
        {
            level++;
            foreach (var category in categoryList)
            {
                if (category.ChildCategories != null)
                {
                    if (SetSelectedCategoryById(category.ChildCategories, categoryId, level))
                    {
                        SetSelectedCategory(category, level);
                        return true;
                    }
                }
                else if (category.ID == categoryId)
                {
                    // Levels below the matched one are cleared so a leftover deeper pick from an
                    // earlier selection cannot remain in the path.
                    for (var i = level + 1; i <= 4; i++)
                    {
                        SetSelectedCategory(null, i);
                    }
                    SetSelectedCategory(category, level);
                    return true;
                }
            }
            return false;
        }

        private void SetSelectedCategory(AliProductCategory category, int level)
        {
            // Levels outside 1..4 fall through the switch and are ignored, so deeper matches set
            // only their ancestors within four levels.
            switch (level)
            {
                case 1: SelectedItem1 = category; break;
                case 2: SelectedItem2 = category; break;
                case 3: SelectedItem3 = category; break;
                case 4: SelectedItem4 = category; break;
            }
        }

        /// <summary>
        /// Returns the deepest non-null level, checked from 4 upward. It returns null when nothing
        /// is selected.
        /// </summary>
        internal AliProductCategory GetSelectedCategory()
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
            else
            {
                return this.SelectedItem1;
            }
        }
        /// <summary>
        /// 刷新数据。
        /// </summary>
        internal void RefreshCategory()
        {
            IsWaiting = true;
            WaitMessage = Formats.RefreshProductCategory;
            // The null argument is ignored by refreshCategory, which always asks for a refreshed
            // list. The same callback then re-applies the current selection.
            ThreadProxy.Execute<AliProductCategory, AliProductCategory[]>(refreshCategory, null, LoadDatasCallback);
        }

        public AliProductCategory[] refreshCategory(AliProductCategory parentCategory)
        {
            return _categoryBLL.GetLocalShopCategoryList(true);
        }

        /// <summary>
        /// Runs synchronously on the caller's thread and does not touch Categories or the
        /// selection.
        /// </summary>
        public AliProductCategory[] searchCategoryKeyword(string keyword)
        {
            return _categoryBLL.GetLocalCategoryKeyWordList(keyword);
        }
    }
}
