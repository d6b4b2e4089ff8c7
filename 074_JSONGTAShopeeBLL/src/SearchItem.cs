/*
 * A tree node for a search panel that keeps its parent links, shop and counts consistent and
 * raises change notifications for bindings. Assigning or editing ChildNodes re-parents the
 * children and copies this node's shop onto them. Setting CurrentShop cascades through the whole
 * subtree, so a shop set on the root reaches every descendant. Counting walks down from a node,
 * adjusting each node whose Filter accepts the product, and CountClear zeroes the subtree.
 * Refreshing goes through the single static Refresh command: it checks a node's CanRefreshDatas
 * and stores what LoadDatas(true) returns in Task, and the base class allows no refresh and loads
 * nothing.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Shopee.BLL
{
    public class SearchItem : INotifyPropertyChanged
    {
        private ObservableCollection<SearchItem> _childNodes;
        private GTATask _task;
        /// <summary>
        /// Nodes start expanded and visible, and IsLoadDatas also starts true.
        /// </summary>
        private bool _isSelected, _isExpanded = true, _isVisible = true;
        private OnlineShop _currentShop;
        private bool _hasContextMenu, _isLoadDatas = true;
        private ContextMenuItem[] _contextMenuItems;

        public SearchItem()
        {
            // The setter subscribes to the assigned collection. Adding or removing items in it
            // re-parents them and pushes this node's shop down.
            this.ChildNodes = new ObservableCollection<SearchItem>();
        }

        /// <summary>
        /// Keeps Parent and CurrentShop in step with edits to the current collection. Removed items
        /// lose their parent, and added items get this node as parent plus this node's shop, which
        /// cascades further through their own CurrentShop setter. A replace fills both lists, so
        /// the old item is detached before the new one is attached.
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
            // ChildNodesChanged fires after every edit, including edits that only removed items.
            OnChildNodesChanged();
        }
        public event System.EventHandler ChildNodesChanged;
        private void OnChildNodesChanged()
        {
            if (ChildNodesChanged != null)
                ChildNodesChanged(this, System.EventArgs.Empty);
        }
        /// <summary>
        /// 搜索节点的父节点
        /// </summary>
        public SearchItem Parent { get; private set; }
        /// <summary>
        /// 搜索节点的子节点
        /// 注:设置子节点的时候,会自动将父节点设为自己
        /// </summary>
        public ObservableCollection<SearchItem> ChildNodes
        {
            get { return this._childNodes; }
            // Assigning the same instance does nothing. Otherwise the setter unsubscribes from the
            // old collection so its later edits no longer touch this node, clears Parent and
            // CurrentShop on the old children, then subscribes to and adopts the new collection.
            protected set
            {
                if (this._childNodes != value)
                {
                    if (this._childNodes != null)
                    {
                        this._childNodes.CollectionChanged -= ChildNodes_CollectionChanged;
                        foreach (SearchItem item in this._childNodes)
                        {
                            item.Parent = null;
                            item.CurrentShop = null;
                        }
                    }
                    this._childNodes = value;
                    // The ChildNodes notification is raised before the new children are adopted,
                    // so a listener reacting to it can still see children whose Parent is not yet
                    // this node.
                    OnPropertyChanged("ChildNodes");
                    if (this._childNodes != null)
                    {
                        this._childNodes.CollectionChanged += ChildNodes_CollectionChanged;
                        foreach (SearchItem item in this._childNodes)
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

        /// <summary>
        /// Holds the task returned by the last refresh; a null from LoadDatas replaces any earlier
        /// task.
        /// </summary>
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

        /// <summary>
        /// Only derived code can set Tag; the base class never assigns it.
        /// </summary>
        public virtual object Tag { get; protected set; }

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
        /// The base Filter accepts every value, so a plain SearchItem counts each product passed to
        /// CountCalc, including null.
        /// </summary>
        public virtual bool Filter(ShopeeProductSimply value)
        {
            return true;
        }
        protected virtual GTATask LoadDatas(bool isRefresh)
        {
            return null;
        }
        /// <summary>
        /// 刷新动作
        /// </summary>
        private static void RefreshExecuted(SearchItem item)
        {
            // The command parameter is the node to refresh. Its LoadDatas runs with isRefresh
            // true, and the returned task, or null, is stored in Task.
            item.Task = item.LoadDatas(true);
        }
        /// <summary>
        /// 确定是否能刷新
        /// </summary>
        private static bool RefreshCanExecute(SearchItem item)
        {
            return item.CanRefreshDatas;
        }
        /// <summary>
        /// 指示当前节点能否刷新
        /// </summary>
        public virtual bool CanRefreshDatas
        {
            // Base nodes report false, so the Refresh command stays disabled for them unless a
            // subclass overrides this.
            get { return false; }
        }

        /// <summary>
        /// 搜索节点对应的店铺
        /// </summary>
        public virtual OnlineShop CurrentShop
        {
            get { return this._currentShop; }
            // Assigning the same shop stops the cascade, and a new shop is written to every
            // descendant depth first. Setting null, as the ChildNodes setter does for detached
            // children, clears the shop of the whole subtree. No property notification is raised
            // for this property.
            set
            {
                if (this._currentShop != value)
                {
                    this._currentShop = value;
                    foreach (var item in ChildNodes)
                    {
                        item.CurrentShop = CurrentShop;
                    }
                }
            }
        }

        /// <summary>
        /// 指示是否含有上下文菜单
        /// </summary>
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
        /// <summary>
        /// 当用户右击该节点时所要呈现的菜单集
        /// </summary>
        public ContextMenuItem[] ContextMenuItems
        {
            get { return this._contextMenuItems; }
            // HasContextMenu is true only for a non-null array with at least one item, so an empty
            // array hides the menu the same way null does. Its notification is raised before the
            // ContextMenuItems notification.
            protected set
            {
                if (this._contextMenuItems != value)
                {
                    this._contextMenuItems = value;
                    this.HasContextMenu = this._contextMenuItems != null && this._contextMenuItems.Length > 0;
                    OnPropertyChanged("ContextMenuItems");
                }
            }
        }

        /// <summary>
        /// Changed only through Interlocked calls, so CountCalc running on several threads at once
        /// does not lose increments.
        /// </summary>
        int _count;
        /// <summary>
        /// 对应的数量
        /// </summary>
        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// isAdd false undoes an earlier add of the same product. There is no lower bound, so an
        /// unmatched decrement makes the count negative.
        /// </summary>
        protected void SetCount(bool isAdd)
        {
            if (isAdd)
                System.Threading.Interlocked.Increment(ref _count);
            else
                System.Threading.Interlocked.Decrement(ref _count);
            // The notification is raised on whichever thread changed the count.
            OnPropertyChanged("Count");
        }

        /// <summary>
        /// CountClear uses this to reset a node before a recount.
        /// </summary>
        protected void SetCount(int value)
        {
            System.Threading.Interlocked.Exchange(ref _count, value);
            OnPropertyChanged("Count");
        }

        /// <summary>
        /// A node that rejects the product ends the walk there, so none of its descendants see it.
        /// </summary>
        public virtual void CountCalc(ShopeeProductSimply value, bool isAdd = true)
        {
            if (Filter(value))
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
        /// Zeroes this node and every descendant, and each node raises its own Count notification.
        /// </summary>
        public void CountClear()
        {
            SetCount(0);
            if (this.ChildNodes != null)
            {
                foreach (SearchItem item in this.ChildNodes)
                {
                    item.CountClear();
                }
            }
        }
        /// <summary>
        /// 指示是否要在节点选择的同时加载数据
        /// 
        /// 注:该属性是为了方便回调,禁止在子类中使用
        /// </summary>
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

        /// <summary>
        /// One command instance is shared by every node. The node to act on arrives as the command
        /// parameter, so bindings must pass the item itself.
        /// </summary>
        public static RelayCommand<SearchItem> Refresh = new RelayCommand<SearchItem>(RefreshExecuted, RefreshCanExecute);
    }
}
