/*
 * Base tree node for the search panel, raising PropertyChanged for the values a view binds to.
 * Assigning ChildNodes, or adding and removing items in it, keeps each child's Parent and
 * CurrentShop in step with this node and raises ChildNodesChanged. Subclasses supply Filter,
 * LoadDatas and CanRefreshDatas. The static Refresh command calls LoadDatas(true) and stores the
 * returned task in Task. Counts are kept per node and changed across a whole subtree by CountCalc
 * and CountClear.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Lazada.BLL
{
    public class SearchItem : INotifyPropertyChanged
    {
        private ObservableCollection<SearchItem> _childNodes;
        private GTATask _task;
        /// <summary>
        /// Nodes start expanded and visible, and IsLoadDatas starts true.
        /// </summary>
        private bool _isExpanded = true;
        private bool _isVisible = true;
        private bool _isSelected;
        private OnlineShop _currentShop;
        private bool _hasContextMenu;
        private ContextMenuItem[] _contextMenuItems;
        private int _count;
        private bool _isLoadDatas=true;
        public SearchItem()
        {
            // Assigning through the property setter hooks the collection's change event, so items
            // added later get their Parent and shop.
            ChildNodes = new ObservableCollection<SearchItem>();
        }
        void ChildNodes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Removed items lose their Parent. Added items get this node as Parent and its shop,
            // which their own CurrentShop setter passes down their subtrees.
            if (e.OldItems != null)
            {
                foreach (SearchItem item in e.OldItems)
                {
                    item.Parent = null;
                }
            }
            if (e.NewItems != null)
            {
                foreach (SearchItem item in e.NewItems)
                {
                    item.Parent = this;
                    item.CurrentShop = CurrentShop;
                }
            }
            OnChildNodesChanged();
        }
        /// <summary>
        /// Raised after any change to which nodes are children, whether the collection was replaced
        /// or edited.
        /// </summary>
        public event EventHandler ChildNodesChanged;
        void OnChildNodesChanged()
        {
            if (ChildNodesChanged != null)
                ChildNodesChanged(this, EventArgs.Empty);
        }
        public SearchItem Parent { get; private set; }
        public ObservableCollection<SearchItem> ChildNodes
        {
            get
            {
                return _childNodes;
            }
            protected set
            {
                // Swapping collections first unhooks the old one and clears Parent and shop on its
                // items, then hooks the new one and adopts its items. Without the unhook, later
                // edits to the old collection would still relink items to this node.
                if (_childNodes != value)
                {
                    if (_childNodes != null)
                    {
                        _childNodes.CollectionChanged -= ChildNodes_CollectionChanged;
                        foreach (var item in _childNodes)
                        {
                            item.Parent = null;
                            item.CurrentShop = null;
                        }
                    }
                    _childNodes = value;
                    OnPropertyChanged("ChildNodes");
                    if (_childNodes != null)
                    {
                        _childNodes.CollectionChanged += ChildNodes_CollectionChanged;
                        foreach (var item in _childNodes)
                        {
                            item.Parent = this;
                            item.CurrentShop = CurrentShop;
                        }
                    }
                    OnChildNodesChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
      
        /// <summary>
        /// Holds the node's load task. As with the other setters here, PropertyChanged fires only
        /// when the value actually changes.
        /// </summary>
        public GTATask Task
        {
            get
            {
                return _task;
            }
            set
            {
                if (_task != value)
                {
                    _task = value;
                    OnPropertyChanged("Task");
                }
            }
        }
        public virtual Object Tag { get; protected set; }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }
        /// <summary>
        /// Accepts everything here; subclasses narrow it.
        /// </summary>
        public virtual bool Filter(LazadaProductSimply value)
        {
            return true;
        }
        /// <summary>
        /// 加载商品数据
        /// </summary>
        /// <param name="isRefresh">是否刷新</param>
        /// <returns></returns>
        protected virtual GTATask LoadDatas(bool isRefresh) { return null; }
        public static RelayCommand<SearchItem> Refresh = new RelayCommand<SearchItem>(RefreshExecuted, RefreshCanExecute);
        private static void RefreshExecuted(SearchItem item)
        {
            // Whatever LoadDatas returns replaces Task, so a null return clears any earlier task.
            item.Task = item.LoadDatas(true);
        }
        private static bool RefreshCanExecute(SearchItem item)
        {
            // Each node decides through CanRefreshDatas, which is false unless a subclass
            // overrides it.
            return item.CanRefreshDatas;
        }
        public virtual bool CanRefreshDatas { get { return false; } }

        #region public OnlineShop CurrentShop { get; set; }
        /// <summary>
        /// 当前店铺
        /// </summary>
        public virtual OnlineShop CurrentShop
        {
            get
            {
                return _currentShop;
            }
            set
            {
                // The equality check stops the walk when the shop is unchanged. Otherwise the new
                // shop is pushed to every descendant recursively.
                if (_currentShop != value)
                {
                    _currentShop = value;
                    foreach (SearchItem item in ChildNodes)
                    {
                        item.CurrentShop = CurrentShop;
                    }
                }
            }
        }
        #endregion

        #region public bool HasContextMenu { get; set; }
        /// <summary>
        /// 有否右松开菜单
        /// </summary>
        public bool HasContextMenu
        {
            get
            {
                return _hasContextMenu;
            }
            private set
            {
                if (_hasContextMenu != value)
                {
                    _hasContextMenu = value;
                    OnPropertyChanged("HasContextMenu");
                }
            }
        }
        #endregion

        #region public ContextMenuItem[] ContextMenuItems { get; set; }
        /// <summary>
        /// 右松开菜单
        /// </summary>
        public ContextMenuItem[] ContextMenuItems
        {
            get
            {
                return _contextMenuItems;
            }
            protected set
            {
                if (_contextMenuItems != value)
                {
                    _contextMenuItems = value;
                    // HasContextMenu follows the array: it is true only for a non-null, non-empty
                    // array.
                    HasContextMenu = _contextMenuItems != null && _contextMenuItems.Length > 0;
                    OnPropertyChanged("ContextMenuItems");
                }
            }
        }
        #endregion

        #region public int Count { get; }

        public int Count
        {
            get
            {
                return _count;
            }
        }
        protected void SetCount(bool isAdd)
        {
            // Interlocked keeps concurrent increments and decrements from being lost.
            // PropertyChanged is raised on whichever thread made the change.
            if (isAdd)
                Interlocked.Increment(ref _count);
            else
                Interlocked.Decrement(ref _count);
            OnPropertyChanged("Count");
        }
        protected void SetCount(int value)
        {
          // Used by CountClear to set a node to a fixed value.
          Interlocked.Exchange(ref _count, value);
          OnPropertyChanged("Count");
        }
     
        #endregion

        #region public void CountCalc(LazadaProductSimply value, bool isAdd = true) {}
        /// <summary>
        /// 计算数量
        /// </summary>
        /// <param name="value"></param>
        public virtual void CountCalc(LazadaProductSimply value, bool isAdd = true)
        {
            // A node's count changes only if it accepts the product, and its children are asked
            // only then. So calling again with isAdd false and the product unchanged undoes an
            // earlier add. Example: a product accepted by a group and one of its three children
            // raises the group and that child by one; the other two stay as they were.
            if (Filter(value))
            {
                SetCount(isAdd);
                if (ChildNodes != null)
                {

                    foreach (SearchItem item in ChildNodes)
                    {
                        item.CountCalc(value, isAdd);
                    }
                }
            }
        }

        public void CountClear()
        {
            // Resets this node and all its descendants to zero, whatever their filters.
            SetCount(0);
            if (ChildNodes != null)
            {
                foreach (SearchItem item in ChildNodes)
                {
                    item.CountClear();
                }
            }

        }
        #endregion

        #region public bool IsLoadDatas { get; set; }
        /// <summary>
        /// 是否需要重新加载
        /// </summary>
        public bool IsLoadDatas
        {
            get
            {
                return _isLoadDatas;
            }
            set
            {
                if (_isLoadDatas != value)
                {
                    _isLoadDatas = value;
                    OnPropertyChanged("IsLoadDatas");
                }
            }
        }
        #endregion
    }
}
