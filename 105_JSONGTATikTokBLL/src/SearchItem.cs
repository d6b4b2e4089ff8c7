/*
 * A bindable tree node for a search sidebar. Each node keeps its parent link and shop in step with
 * its child collection, passes the shop down the tree, and raises PropertyChanged for the values a
 * view binds to. It also holds a per-node product count updated with Interlocked calls and an
 * optional context menu. A shared Refresh command runs a node's LoadDatas and stores the resulting
 * task. Subclasses supply the filter, the data loading and whether refresh is allowed.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.Entity;
using System.Collections.ObjectModel;
using JSON.GTA.Tasks;
using JSON.GTA.Commands;
using JSON.GTA.BasicLibrary;
using System.Threading;

namespace JSON.GTA.TikTok.BLL
{
    /// <summary>
    /// 搜索选项
    /// </summary>
    public class SearchItem : INotifyPropertyChanged
    {
        private ObservableCollection<SearchItem> _childNodes;
        private GTATask _task;
        /// <summary>
        /// New nodes start expanded and visible, with data loading switched on.
        /// </summary>
        private bool _isExpanded = true;
        private bool _isSelected;
        private bool _isVisible = true;
        private OnlineShop _currentShop;
        private bool _hasContextMenu;
        private ContextMenuItem[] _contextMenuItems;
        private int _count;
        private bool _isLoadDatas = true;

        public SearchItem()
        {
            // Goes through the ChildNodes setter, so the collection-changed handler is attached
            // from the start.
            this.ChildNodes = new ObservableCollection<SearchItem>();
        }

        private void ChildNodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Keeps Parent consistent as nodes are added or removed. Removed nodes lose their
            // parent but keep their shop. Added nodes take this node's shop, and their CurrentShop
            // setter passes it further down.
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
                    item.CurrentShop = this.CurrentShop;
                }
            }

            // Raised after every collection change, and also when the whole collection is
            // replaced.
            OnChildNodesChanged();
        }

        /// <summary>
        /// 当子节点集合改变后
        /// </summary>
        public event EventHandler ChildNodesChanged;

        private void OnChildNodesChanged()
        {
            if (ChildNodesChanged != null)
            {
                ChildNodesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 父容器
        /// </summary>
        public SearchItem Parent { get; private set; }

        /// <summary>
        /// 子元素集合
        /// </summary>
        public ObservableCollection<SearchItem> ChildNodes
        {
            get { return _childNodes; }
            // Replacing the collection moves the CollectionChanged handler to the new collection.
            protected set
            {
                // Compares references, so assigning the same collection again does nothing and
                // never attaches the handler twice.
                if (_childNodes != value)
                {
                    if (_childNodes != null)
                    {
                        _childNodes.CollectionChanged -= ChildNodes_CollectionChanged;
                        // Detached children lose both their parent and their shop.
                        foreach (SearchItem item in _childNodes)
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
                        foreach (SearchItem item in _childNodes)
                        {
                            item.Parent = this;
                            item.CurrentShop = this.CurrentShop;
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
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 线程任务
        /// </summary>
        public GTATask Task
        {
            get { return _task; }
            set
            {
                if (_task != value)
                {
                    _task = value;
                    OnPropertyChanged("Task");
                }
            }
        }

        /// <summary>
        /// 标签
        /// </summary>
        public virtual object Tag { get; protected set; }

        public bool IsSelected
        {
            get { return _isSelected; }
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
            get { return _isExpanded; }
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
            get { return _isVisible; }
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
        /// 筛选
        /// </summary>
        public virtual bool Filter(TikTokProductSimply value)
        {
            return true;
        }

        protected virtual GTATask LoadDatas(bool isRefresh)
        {
            return null;
        }

        /// <summary>
        /// Runs LoadDatas with refresh set. A null result clears Task, and the Task setter only
        /// notifies when the value actually changes.
        /// </summary>
        private static void RefreshExecuted(SearchItem item)
        {
            item.Task = item.LoadDatas(true);
        }

        /// <summary>
        /// The command is enabled only for nodes whose CanRefreshDatas is true.
        /// </summary>
        private static bool RefreshCanExecute(SearchItem item)
        {
            return item.CanRefreshDatas;
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public static RelayCommand<SearchItem> Refresh = new RelayCommand<SearchItem>(RefreshExecuted, RefreshCanExecute);

        /// <summary>
        /// 能够刷新数据
        /// </summary>
        public virtual bool CanRefreshDatas
        {
            get { return false; }
        }

        /// <summary>
        /// 店铺下所产生的元素都有效
        /// </summary>
        public virtual OnlineShop CurrentShop
        {
            get { return _currentShop; }
            set
            {
                if (_currentShop != value)
                {
                    _currentShop = value;

                    // Each child's setter repeats this step, so a change reaches the whole
                    // subtree. The equality check stops nodes that already hold the shop from
                    // recursing.
                    foreach (var item in this.ChildNodes)
                    {
                        item.CurrentShop = this.CurrentShop;
                    }
                }
            }
        }

        /// <summary>
        /// 存在上下文菜单
        /// </summary>
        public bool HasContextMenu
        {
            get { return _hasContextMenu; }
            private set
            {
                if (_hasContextMenu != value)
                {
                    _hasContextMenu = value;
                    OnPropertyChanged("HasContextMenu");
                }
            }
        }

        /// <summary>
        /// 上下文菜单展示项
        /// </summary>
        public ContextMenuItem[] ContextMenuItems
        {
            get { return _contextMenuItems; }
            protected set
            {
                if (_contextMenuItems != value)
                {
                    _contextMenuItems = value;
                    // HasContextMenu is updated before ContextMenuItems is announced, so listeners
                    // for either one see matching values. Null or an empty array means no menu.
                    HasContextMenu = _contextMenuItems != null && _contextMenuItems.Length > 0;
                    OnPropertyChanged("ContextMenuItems");
                }
            }
        }

        /// <summary>
        /// Read-only to callers; it changes only through SetCount, CountCalc and CountClear.
        /// </summary>
        public int Count
        {
            get { return _count; }
        }

        protected void SetCount(bool isAdd)
        {
            if (isAdd)
            {
                // Interlocked keeps the counter correct when counting runs on several threads.
                // PropertyChanged is raised on whichever thread made the change.
                Interlocked.Increment(ref _count);
            }
            else
            {
                Interlocked.Decrement(ref _count);
            }
            OnPropertyChanged("Count");
        }

        protected void SetCount(int value)
        {
            Interlocked.Exchange(ref _count, value);
            OnPropertyChanged("Count");
        }

        /// <summary>
        /// 统计
        /// </summary>
        public virtual void CountCalc(TikTokProductSimply value, bool isAdd = true)
        {
            // Uses the full Filter, ancestors included, and skips a node's whole subtree when the
            // node does not match. Passing isAdd false with the same product undoes an earlier
            // count.
            if (this.Filter(value))
            {
                SetCount(isAdd);
                if (this.ChildNodes != null)
                {
                    foreach (SearchItem item in this.ChildNodes)
                    {
                        item.CountCalc(value, isAdd);
                    }
                }
            }
        }

        /// <summary>
        /// 重置统计
        /// </summary>
        public void CountClear()
        {
            // Resets this node and, recursively, every descendant to zero.
            SetCount(0);
            if (this.ChildNodes != null)
            {
                foreach (SearchItem item in this.ChildNodes)
                {
                    item.CountClear();
                }
            }
        }

        public bool IsLoadDatas
        {
            get { return _isLoadDatas; }
            set
            {
                if (_isLoadDatas != value)
                {
                    _isLoadDatas = value;
                    OnPropertyChanged("IsLoadDatas");
                }
            }
        }
    }
}
