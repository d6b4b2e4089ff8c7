/*
 * Models one node of a bindable search-condition tree that raises PropertyChanged for each
 * observable state change. Children live in an ObservableCollection, and the code keeps each
 * child's Parent and CurrentShop consistent whether children are added one by one or the whole
 * collection is replaced. A shop set on any node flows down to its whole subtree. CountCalc
 * tallies products down the tree while each node's Filter passes, and CountClear resets every
 * tally. The shared Refresh command lets subclasses reload their data through LoadDatas and
 * exposes the running work through Task.
 */
using GTA.Collect.Model;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Tasks;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace JSON.GTA.Choice.BLL
{
    /// <summary>
    /// 表示搜索条件
    /// </summary>
    public class SearchItem : INotifyPropertyChanged
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SearchItem()
        {
            // The setter gives the collection created here the handler that keeps Parent and
            // CurrentShop in step with Add and Remove calls.
            ChildNodes = new ObservableCollection<SearchItem>();
        }
        /// <summary>
        /// This handles incremental edits: removed children lose their Parent, and added ones get
        /// this node as Parent and inherit its shop. Unlike the ChildNodes setter, a removal here
        /// leaves the child's CurrentShop as it was. ChildNodesChanged then fires once per
        /// collection event.
        /// </summary>
        private void ChildNodes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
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
                    // Assigning CurrentShop recurses through the added item's own children, so a
                    // whole subtree added at once picks up the shop.
                    item.CurrentShop = this.CurrentShop;
                }
            }
            OnChildNodesChanged();
        }
        /// <summary>
        /// 下级节点变更事件
        /// </summary>
        public event EventHandler ChildNodesChanged;
        private void OnChildNodesChanged()
        {
            if (this.ChildNodesChanged != null)
                this.ChildNodesChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// 父节点
        /// </summary>
        public SearchItem Parent { get; private set; }
        private ObservableCollection<SearchItem> _childNodes;
        /// <summary>
        /// 下级搜索条件
        /// </summary>
        public ObservableCollection<SearchItem> ChildNodes
        {
            // Replacing the whole collection moves the change handler to the new list.
            get { return this._childNodes; }
            protected set
            {
                // Reassigning the same instance does nothing, which keeps the handler from being
                // subscribed twice.
                if (this._childNodes != value)
                {
                    if (this._childNodes != null)
                    {
                        // Old children are fully detached, with Parent and CurrentShop cleared,
                        // before the field changes, so none of them still points into this tree.
                        this._childNodes.CollectionChanged -= ChildNodes_CollectionChanged;
                        foreach (var item in this._childNodes)
                        {
                            item.Parent = null;
                            item.CurrentShop = null;
                        }
                    }
                    this._childNodes = value;
                    this.OnPropertyChanged("ChildNodes");
                    if (this._childNodes != null)
                    {
                        this._childNodes.CollectionChanged += ChildNodes_CollectionChanged;
                        foreach (var item in this._childNodes)
                        {
                            // Items already in the new collection are adopted the same way the
                            // handler adopts later additions.
                            item.Parent = this;
                            item.CurrentShop = this.CurrentShop;
                        }
                    }
                    // This is raised for a replacement as well as for edits, so a listener needs
                    // only this one event.
                    OnChildNodesChanged();
                }
            }
        }
        /// <summary>
        /// 属性变更事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 激活属性变更事件
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private GTATask _task;
        /// <summary>
        /// 获取或设置当前搜索条件的任务，如正在加载数据
        /// </summary>
        public GTATask Task
        {
            get { return this._task; }
            set
            {
                if (this._task != value)
                {
                    this._task = value;
                    this.OnPropertyChanged("Task");
                }
            }
        }
        /// <summary>
        /// 获取或设置搜索条件关键词
        /// </summary>
        public virtual object Tag { get; protected set; }
        private bool _isSelected;
        /// <summary>
        /// 获取或设置是否被选中
        /// </summary>
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                if (this._isSelected != value)
                {
                    _isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }
        private bool _isExpanded = true;
        /// <summary>
        /// 获取或设置是否已展开树的分支
        /// </summary>
        public bool IsExpanded
        {
            get { return this._isExpanded; }
            set
            {
                if (this._isExpanded != value)
                {
                    _isExpanded = value;
                    this.OnPropertyChanged("IsExpanded");
                }
            }
        }
        private bool _isVisible = true;
        /// <summary>
        /// 获取或设置树节点是否可见
        /// </summary>
        public bool IsVisible
        {
            get { return this._isVisible; }
            set
            {
                if (this._isVisible != value)
                {
                    this._isVisible = value;
                    this.OnPropertyChanged("IsVisible");
                }
            }
        }
        /// <summary>
        /// 判断产品是否满足筛选条件
        /// </summary>
        /// <param name="value">产品</param>
        /// <returns>true 产品满足条件 false 不满足</returns>
        public virtual bool Filter(ChoiceProductSimply value)
        {
            // With no condition of its own, a node accepts any product and acts purely as a
            // grouping node.
            return true;
        }
        /// <summary>
        /// 加载搜索条件对应的数据
        /// </summary>
        /// <param name="isRefresh">是否刷新</param>
        /// <returns>执行当前操作的UI任务</returns>
        protected virtual GTATask LoadDatas(bool isRefresh)
        {
            return null;
        }
        private bool _isLoadDatas = true;
        /// <summary>
        /// 获取或设置搜索条件是否加载数据
        /// </summary>
        public bool IsLoadDatas
        {
            get { return this._isLoadDatas; }
            set
            {
                if (this._isLoadDatas != value)
                {
                    this._isLoadDatas = value;
                    this.OnPropertyChanged("IsLoadDatas");
                }
            }
        }
        static void RefreshExecuted(SearchItem item)
        {
            // The returned task replaces Task and raises its change notice; the base LoadDatas
            // returns null, which clears Task.
            item.Task = item.LoadDatas(true);
        }

        static bool RefreshCanExecute(SearchItem item)
        {
            return item.CanRefreshDatas;
        }
        /// <summary>
        /// One command instance serves every node, with the node passed as the command parameter.
        /// It can run only on nodes whose subclass turns CanRefreshDatas on, since the base
        /// property is always false.
        /// </summary>
        public static RelayCommand<SearchItem> Refresh = new RelayCommand<SearchItem>(RefreshExecuted, RefreshCanExecute);

        /// <summary>
        /// 判定产品是否可以刷新
        /// </summary>
        public virtual bool CanRefreshDatas
        {
            get { return false; }
        }
        /// <summary>
        /// 当前查询的数据仓库
        /// </summary>
        public virtual OnlineShop CurrentShop
        {
            get { return _currentShop; }
            set
            {
                // An equal shop stops the propagation, so a subtree that already holds the shop is
                // not walked again.
                if (this._currentShop != value)
                {
                    this._currentShop = value;
                    foreach (var item in ChildNodes)
                    {
                        item.CurrentShop = this.CurrentShop;
                    }
                }
            }
        }
        private OnlineShop _currentShop;
        private bool _hasContextMenu;

        /// <summary>
        /// 获取或设置是否有右键菜单
        /// </summary>
        public bool HasContextMenu
        {
            get { return _hasContextMenu; }
            private set
            {
                if (_hasContextMenu != value)
                {
                    _hasContextMenu = value;
                    this.OnPropertyChanged("HasContextMenu");
                }
            }
        }

        private ContextMenuItem[] _contextMenuItems;
        /// <summary>
        /// 获取或设置当前节点右键菜单数据
        /// </summary>
        public ContextMenuItem[] ContextMenuItems
        {
            get { return _contextMenuItems; }
            protected set
            {
                if (_contextMenuItems != value)
                {
                    _contextMenuItems = value;
                    // HasContextMenu is derived here rather than set by callers. It is true only
                    // for a non-null array with at least one entry, so an empty array gives false.
                    // It is updated before the ContextMenuItems notice is raised.
                    HasContextMenu = _contextMenuItems != null && _contextMenuItems.Length > 0;
                    this.OnPropertyChanged("ContextMenuItems");
                }
            }
        }
        private int _count;
        /// <summary>
        /// 返回此搜索条件满足的产品个数
        /// </summary>
        public int Count
        {
            get { return _count; }
        }
        /// <summary>
        /// 设置节点中满足条件的个数
        /// </summary>
        /// <param name="isAdd">True为加，False为减</param>
        protected void SetCount(bool isAdd)
        {
            if (isAdd)
            {
                // Interlocked keeps concurrent CountCalc calls from losing updates. For example,
                // two threads each adding a product to a node at 3 leave it at 5. The Count notice
                // is raised on whichever thread made the call.
                Interlocked.Increment(ref _count);
            }
            else
            {
                Interlocked.Decrement(ref _count);
            }
            this.OnPropertyChanged("Count");
        }
        /// <summary>
        /// 设置节点中满足条件的个数
        /// </summary>
        /// <param name="value">值</param>
        protected void SetCount(int value)
        {
            // This overwrites the tally outright; CountClear uses it with 0.
            Interlocked.Exchange(ref _count, value);
            this.OnPropertyChanged("Count");
        }

        /// <summary>
        /// 统计符合条件的个数
        /// </summary>
        /// <param name="value">产品信息</param>
        /// <param name="isAdd">True为加，False为减</param>
        public virtual void CountCalc(ChoiceProductSimply value, bool isAdd = true)
        {
            // The base Filter accepts everything, so a plain SearchItem counts every value, null
            // included, and hands it to all children. A child is visited only when this node
            // passed, so a product rejected here is counted by no descendant.
            if (Filter(value))
            {
                SetCount(isAdd);
                if (ChildNodes != null)
                {
                    foreach (var item in ChildNodes)
                    {
                        item.CountCalc(value, isAdd);
                    }
                }
            }
        }
        /// <summary>
        /// 将统计值置0
        /// </summary>
        public void CountClear()
        {
            // This zeroes this node and its whole subtree without filtering, leaving the tree
            // ready for a fresh round of CountCalc.
            SetCount(0);
            if (ChildNodes != null)
            {
                foreach (var item in ChildNodes)
                {
                    item.CountClear();
                }
            }
        }
    }
}
