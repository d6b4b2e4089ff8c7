/*
 * Base node of a search tree that a UI binds to through property change events. Each node owns an
 * ObservableCollection of children and keeps it in step with two links. When children are added,
 * removed or the whole collection is replaced, their Parent is set or cleared and this node's
 * CurrentShop is copied down. Subclasses override Filter, LoadDatas and CanRefreshDatas, and the
 * shared static Refresh command calls LoadDatas(true) and stores the result in Task. Per-node
 * product counts use interlocked updates and are recomputed by walking down the tree.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using System.Threading;

namespace JSON.GTA.Arise.BLL
{
    public class SearchItem : INotifyPropertyChanged
    {
        public SearchItem()
        {
            // Assigning through the setter subscribes to the new collection, so children that
            // subclass constructors add later are linked to this node.
            ChildNodes = new ObservableCollection<SearchItem>();
        }

        /// <summary>
        /// Handles changes made inside the current collection. Removed children lose their Parent
        /// but keep their CurrentShop here. Added children take this node as Parent and inherit its
        /// shop, and then ChildNodesChanged is raised.
        /// </summary>
        void ChildNodes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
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
            OnChildNodesChanged();
        }
        /// <summary>
        /// Raised after any change to the children, including replacement of the whole collection.
        /// </summary>
        public event EventHandler ChildNodesChanged;

        private void OnChildNodesChanged()
        {
            if (ChildNodesChanged != null)
                ChildNodesChanged(this, EventArgs.Empty);
        }

        public SearchItem Parent { get; private set; }

        private ObservableCollection<SearchItem> _childNodes;

        public ObservableCollection<SearchItem> ChildNodes
        {
            get { return _childNodes; }
            // The handler moves from the old collection to the new one, so only the current
            // collection drives Parent updates. Old children are detached and lose their shop, and
            // new ones are attached and take this node's shop. Assigning the same instance does
            // nothing.
            protected set
            {
                if (_childNodes != value)
                {
                    if (_childNodes != null)
                    {
                        _childNodes.CollectionChanged -= ChildNodes_CollectionChanged;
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
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private GTATask _task;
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
        /// Tag
        /// </summary>
        public virtual object Tag { get; protected set; }

        private bool _isSelected;
        /// <summary>
        /// 是否已经选中
        /// </summary>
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

        private bool _isExpanded = true;
        /// <summary>
        /// 是否已经展开
        /// </summary>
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

        private bool _isVisible = true;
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

        public virtual bool Filter(AriseProductSimply value)
        {
            return true;
        }
        protected virtual GTATask LoadDatas(bool isRefresh)
        {
            return null;
        }
        /// <summary>
        /// Both handlers receive the node as the command parameter, so one static command serves
        /// every node.
        /// </summary>
        private static void RefreshExecuted(SearchItem item) { item.Task = item.LoadDatas(true); }

        private static bool RefreshCanExecute(SearchItem item) { return item.CanRefreshDatas; }

        /// <summary>
        /// Shared by all nodes. The task from LoadDatas replaces Task, and a null result clears it.
        /// </summary>
        public static RelayCommand<SearchItem> Refresh = new RelayCommand<SearchItem>(RefreshExecuted, RefreshCanExecute);

        /// <summary>
        /// Off by default, which disables the Refresh command for nodes that do not override it.
        /// </summary>
        public virtual bool CanRefreshDatas
        {
            get
            {
                return false;
            }
        }

        private OnlineShop _currentShop;
        /// <summary>
        /// A new shop is pushed into every current child, and this repeats through the whole
        /// subtree. Setting the same shop again stops at this node.
        /// </summary>
        public virtual OnlineShop CurrentShop
        {
            get { return _currentShop; }
            set
            {
                if (_currentShop != value)
                {
                    _currentShop = value;
                    foreach (SearchItem item in ChildNodes)
                    {
                        item.CurrentShop = this.CurrentShop;
                    }
                }
            }
        }

        private bool _hasContextMenu;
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

        private ContextMenuItem[] _contextMenuItems;
        public ContextMenuItem[] ContextMenuItems
        {
            get { return _contextMenuItems; }
            protected set
            {
                if (_contextMenuItems != value)
                {
                    _contextMenuItems = value;
                    // HasContextMenu follows the array: it is true only for a non-null, non-empty
                    // array, and only this setter changes it.
                    HasContextMenu = _contextMenuItems != null && _contextMenuItems.Length != 0;
                    OnPropertyChanged("ContextMenuItems");
                }
            }
        }

        private int _count;
        /// <summary>
        /// Read-only from outside. It changes only through SetCount, whose interlocked updates keep
        /// concurrent changes from being lost.
        /// </summary>
        public int Count { get { return _count; } }

        /// <summary>
        /// Moves the count by one in either direction, then notifies the UI.
        /// </summary>
        protected void SetCount(bool isAdd)
        {
            if (isAdd)
                Interlocked.Increment(ref _count);
            else
                Interlocked.Decrement(ref _count);
            OnPropertyChanged("Count");
        }
        /// <summary>
        /// Overwrites the count. CountClear uses it to reset to zero.
        /// </summary>
        protected void SetCount(int value)
        {
            Interlocked.Exchange(ref _count, value);
            OnPropertyChanged("Count");
        }

        /// <summary>
        /// Counts the product here and goes on into the children only while Filter accepts it, and
        /// isAdd false reverses a prior count. Example: if the root and one child accept a product
        /// and the grandchild rejects it, two counts rise by one.
        /// </summary>
        public virtual void CountCalc(AriseProductSimply value, bool isAdd = true)
        {
            if (Filter(value))
            {
                SetCount(isAdd);
                if (ChildNodes != null)
                {
                    foreach (SearchItem child in ChildNodes)
                        child.CountCalc(value, isAdd);
                }
            }
        }

        /// <summary>
        /// Resets this node and all its descendants to zero. Counts then have to be rebuilt through
        /// CountCalc.
        /// </summary>
        public void CountClear()
        {
            SetCount(0);
            if (ChildNodes != null)
            {
                foreach (SearchItem child in ChildNodes)
                    child.CountClear();
            }
        }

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

        /// <summary>
        /// Starts as true, so nodes load data unless told otherwise, as the online branch is.
        /// </summary>
        private bool _isLoadDatas = true;
    }
}
