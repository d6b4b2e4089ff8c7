/*
 * Provides a tree node that holds its children in an observable collection, keeps the children's
 * Parent and CurrentShop in sync as they are added, removed or replaced, and raises
 * PropertyChanged for selection, expansion, visibility, count and context-menu state. Counting
 * runs top-down through CountCalc with interlocked updates, and CountClear resets a whole subtree.
 * Reloading goes through the static Refresh command, which checks a node's CanRefreshDatas and
 * stores the GTATask returned by its LoadDatas override in Task; the base class supplies no loader
 * and disallows refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Shopify.BLL
{
    public class SearchItem:INotifyPropertyChanged
    {
        public SearchItem()
        {
            // Assigned through the property setter so the collection-changed handler is attached
            // from the start.
            ChildNodes = new ObservableCollection<SearchItem>();
        }

        private void ChildNodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed children lose their Parent link; added ones adopt this node and its shop,
            // whose setter pushes the shop further down their own subtrees.
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    ((SearchItem)item).Parent = null;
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

        public event EventHandler ChildNodesChanged;
        private void OnChildNodesChanged()
        {
            if (this.ChildNodesChanged != null)
            {
                this.ChildNodesChanged(this, EventArgs.Empty);
            }
        }

        public SearchItem Parent { get; private set;}

        private ObservableCollection<SearchItem> _childNodes;

        public ObservableCollection<SearchItem> ChildNodes
        {
            get { return this._childNodes; }
            // Replacing the whole collection detaches the handler and clears Parent and
            // CurrentShop on the old children before wiring up the new ones, so children dropped
            // this way keep no link to this node.
            protected set
            {
                if (this._childNodes != value)
                {
                    if (this._childNodes != null)
                    {
                        this._childNodes.CollectionChanged -= ChildNodes_CollectionChanged;
                        foreach (var item in _childNodes)
                        {
                            item.Parent = null;
                            item.CurrentShop = null;
                        }
                    }
                    this._childNodes = value;
                    OnPropertyChanged("ChildNodes");
                    if (this._childNodes != null)
                    {
                        this._childNodes.CollectionChanged += ChildNodes_CollectionChanged;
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

        protected  void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private GTATask _task;

        public GTATask Task
        {
            get { return this._task; }
            set
            {
                if (this._task != value)
                {
                    this._task = value;
                    OnPropertyChanged("Task");
                }
            }
        }

        public virtual object Tag { get; protected set; }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                if (this._isSelected != value)
                {
                    this._isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        private bool _isExpanded = true;

        public bool IsExpanded
        {
            get { return this._isExpanded; }
            set
            {
                if (this._isExpanded != value)
                {
                    this._isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        private bool _isVisible = true;

        public bool IsVisible
        {
            get { return this._isVisible; }
            set
            {
                if (this._isVisible != value)
                {
                    this._isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        /// <summary>
        /// The base node matches everything; ProductSearchItem overrides this to combine its own
        /// rule with its ancestors' filters.
        /// </summary>
        public virtual bool Filter(ShopifyProductSimply value)
        {
            return true;
        }

        protected virtual GTATask LoadDatas(bool isRefresh)
        {
            return null;
        }

        /// <summary>
        /// Stores null when the node's LoadDatas starts nothing, which replaces any earlier task.
        /// </summary>
        private static void RefreshExecuted(SearchItem item)
        {
            item.Task = item.LoadDatas(true);
        }

        private static bool RefreshCanExecute(SearchItem item)
        {
            return item.CanRefreshDatas;
        }

        /// <summary>
        /// One command instance serves all nodes; the node itself is the command parameter, so
        /// CanExecute and Execute dispatch to that node's virtual members.
        /// </summary>
        public static RelayCommand<SearchItem> Refresh =
            new RelayCommand<SearchItem>(RefreshExecuted, RefreshCanExecute);

        public virtual bool CanRefreshDatas { get { return false;} }

        private OnlineShop _currentShop;

        /// <summary>
        /// Propagates recursively, so setting the root's shop updates every descendant, but only
        /// when the value changes; reassigning the same shop does not walk the tree.
        /// </summary>
        public virtual OnlineShop CurrentShop
        {
            get { return this._currentShop; }
            set
            {
                if (this._currentShop != value)
                {
                    this._currentShop = value;
                    foreach (SearchItem item in this.ChildNodes)
                    {
                        item.CurrentShop = this.CurrentShop;
                    }
                }
            }
        }

        private bool _hasContextMenu;

        public bool HasContextMenu
        {
            get { return this._hasContextMenu; }
            private set
            {
                if (this._hasContextMenu != value)
                {
                    this._hasContextMenu = value;
                    OnPropertyChanged("HasContextMenu");
                }
            }
        }

        private ContextMenuItem[] _contextMenuItems;

        public ContextMenuItem[] ContextMenuItems
        {
            get { return this._contextMenuItems; }
            protected set
            {
                if (this._contextMenuItems != value)
                {
                    this._contextMenuItems = value;

                    // Derived from the array: null or an empty array give false, one or more items
                    // give true.
                    HasContextMenu = this._contextMenuItems != null && this._contextMenuItems.Length>0;

                    OnPropertyChanged("ContextMenuItems");
                }
            }
        }

        private int _count;

        public int Count
        {
            get { return this._count; }
        }

        /// <summary>
        /// Interlocked keeps concurrent CountCalc calls from losing updates; the Count notification
        /// is raised on the calling thread.
        /// </summary>
        protected void SetCount(bool isAdd)
        {
            if (isAdd)
            {
                Interlocked.Increment(ref _count);
            }
            else
            {
                Interlocked.Decrement(ref _count);
            }
            OnPropertyChanged("Count");
        }


        /// <summary>
        /// Overwrites the count outright; CountClear calls it with zero.
        /// </summary>
        protected void SetCount(int value)
        {
            Interlocked.Exchange(ref _count, value);
            OnPropertyChanged("Count");
        }


        /// <summary>
        /// Adds or removes one for this node and recurses only when it matches. Example: adding a
        /// product that matches a node and one of its two children raises the node and that child
        /// by 1 and leaves the other child unchanged; calling again with isAdd false undoes both.
        /// </summary>
        public virtual void CountCalc(ShopifyProductSimply value, bool isAdd=true)
        {
            if (this.Filter(value))
            {
                SetCount(isAdd);
                if (this.ChildNodes != null)
                {
                    foreach (SearchItem item in this.ChildNodes)
                    {
                        item.CountCalc(value,isAdd);
                    }
                }
            }
        }
        
        /// <summary>
        /// Resets this node and all descendants to zero through SetCount(0), raising a Count
        /// notification on each.
        /// </summary>
        public  void CountClear()
        {
            SetCount(0);
            if (ChildNodes != null)
            {
                foreach (SearchItem item in ChildNodes)
                {
                    item.CountClear();
                }
            }
        }

        /// <summary>
        /// Starts true; the online-products node in CreateRootSearchItem is created with it set to
        /// false.
        /// </summary>
        private bool _isLoadDatas = true;

        public bool IsLoadDatas
        {
            get { return this._isLoadDatas; }
            set
            {
                if (this._isLoadDatas != value)
                {
                    this._isLoadDatas = value;
                    OnPropertyChanged("IsLoadDatas");
                }
            }
        }


    }
}
