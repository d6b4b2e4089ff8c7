/*
 * Base node of the product search tree. Adding a node to ChildNodes sets its Parent and copies
 * this node's shop, and setting CurrentShop later pushes the shop down the whole subtree. This
 * base Filter accepts every product. CountCalc adds or removes one product at each accepting node
 * and descends only through accepting nodes; CountClear zeroes the whole subtree. Count and
 * IsSelected raise PropertyChanged for binding.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.BLL
{
    /// <summary>
    /// A node of the product search tree: it filters the list rows and counts those it lets through.
    /// </summary>
    public class SearchItem : INotifyPropertyChanged
    {
        private bool _isSelected;
        private OnlineShop _currentShop;
        private int _count;

        public SearchItem()
        {
            ChildNodes = new ObservableCollection<SearchItem>();
            // Only NewItems is handled. A node added here gets its Parent and the current shop;
            // removing a node changes nothing on it.
            ChildNodes.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (SearchItem item in e.NewItems)
                    {
                        item.Parent = this;
                        // Copies the shop as it is at add time; later changes arrive through the
                        // CurrentShop setter.
                        item.CurrentShop = CurrentShop;
                    }
                }
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Private setter, assigned only by the parent's ChildNodes handler.
        /// </summary>
        public SearchItem Parent { get; private set; }

        public ObservableCollection<SearchItem> ChildNodes { get; private set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public object Tag { get; protected set; }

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

        public OnlineShop CurrentShop
        {
            get { return _currentShop; }
            set
            {
                // No equality check and no PropertyChanged: every assignment walks the whole
                // subtree.
                _currentShop = value;
                foreach (SearchItem item in ChildNodes)
                {
                    item.CurrentShop = value;
                }
            }
        }

        /// <summary>
        /// Accepts everything, so a plain SearchItem counts every product passed to CountCalc.
        /// </summary>
        public virtual bool Filter(JumiaProductSimply value)
        {
            return true;
        }

        public int Count
        {
            get { return _count; }
        }

        protected void SetCount(bool isAdd)
        {
            // Interlocked keeps the count exact when CountCalc runs on several threads;
            // PropertyChanged is raised on whichever thread made the change.
            if (isAdd)
                Interlocked.Increment(ref _count);
            else
                Interlocked.Decrement(ref _count);
            // Raised on every change, so bulk counting sends one notification per product per
            // node.
            OnPropertyChanged("Count");
        }

        public virtual void CountCalc(JumiaProductSimply value, bool isAdd = true)
        {
            // Example: a product accepted here and by one of two children adds 1 here and 1 to
            // that child; a second call with isAdd false undoes both.
            if (Filter(value))
            {
                SetCount(isAdd);
                foreach (SearchItem item in ChildNodes)
                {
                    item.CountCalc(value, isAdd);
                }
            }
        }

        /// <summary>
        /// Resets this node and, recursively, every descendant to 0, raising "Count" on each.
        /// </summary>
        public void CountClear()
        {
            Interlocked.Exchange(ref _count, 0);
            OnPropertyChanged("Count");
            foreach (SearchItem item in ChildNodes)
            {
                item.CountClear();
            }
        }
    }
}
