/*
 * Shows one page of any item sequence together with a row of page-number buttons. Setting
 * ItemsSource counts the items into Total, which recomputes PageCount. Changes to PageCount and
 * CurrentPageIndex clamp the page and rebuild the buttons, and the visible slice is exposed
 * through DisplayItems. The window fields _startIndex and _endIndex are shared between the slice
 * builder and the collection-change handler, which patches DisplayItems in place for edits near
 * the visible page. Page buttons set CurrentPageIndex through their Tag, so every navigation path
 * passes through the same clamp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.ERP.ERPOrder.Controls
{
    /// <summary>
    ///PagingControl.xaml 的交互逻辑
    /// </summary>
    public partial class PagingControl : UserControl
    {
        /// <summary>
        /// _startIndex and _endIndex bound the displayed slice as a half-open range [start, end) of
        /// ItemsSource positions. They are set only when CreateDisplayItemsSource starts
        /// enumerating; the initial 0..20 matches page 1 at the default PageSize of 20.
        /// </summary>
        private int _startIndex = 0;

        private int _endIndex = 20;

        public PagingControl()
        {
            InitializeComponent();

        }

        //数据总数量
        public int Total
        {
            get { return (int)GetValue(TotalProperty); }
            set { SetValue(TotalProperty, value); }
        }
        public static readonly DependencyProperty TotalProperty =
            DependencyProperty.Register("Total", typeof(int), typeof(PagingControl), new PropertyMetadata(default(int), OnTotalChanged));

        private static void OnTotalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PagingControl).OnTotalChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// A change to Total only recomputes PageCount; if the current page now lies past the end,
        /// OnPageCountChanged moves it back.
        /// </summary>
        private void OnTotalChanged(int oldValue, int newValue)
        {
            SetValue(PageCountProperty, CalcPageCount());
        }

        //当前页码
        public int CurrentPageIndex
        {
            get { return (int)GetValue(CurrentPageIndexProperty); }
            set { SetValue(CurrentPageIndexProperty, value); }
        }
        public static readonly DependencyProperty CurrentPageIndexProperty =
            DependencyProperty.Register("CurrentPageIndex", typeof(int), typeof(PagingControl), new UIPropertyMetadata(1, new PropertyChangedCallback(_onCurrentPageIndexChanged)));

        private static void _onCurrentPageIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PagingControl).OnCurrentPageIndexChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// Out-of-range values are clamped by setting the property again, which re-enters this
        /// method; when the clamped value is in range, that nested call builds the buttons. With
        /// PageCount 0 the page falls back to 1. The slice is rebuilt on every pass, so a clamp
        /// rebuilds it more than once.
        /// </summary>
        protected virtual void OnCurrentPageIndexChanged(int oldValue, int newValue)
        {
            if (newValue < 1)
            {
                CurrentPageIndex = 1;
            }
            else if (newValue > PageCount)
            {
                if (PageCount > 0)
                {
                    CurrentPageIndex = PageCount;
                }
                else
                {
                    CurrentPageIndex = 1;
                }
            }
            else
            {
                CreatePagingButton();
            }

            OnDisplayItemsChanged();
        }

        //总页码
        public int PageCount
        {
            get { return (int)GetValue(PageCountProperty); }
            set { SetValue(PageCountProperty, value); }
        }
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(PagingControl), new UIPropertyMetadata(0, new PropertyChangedCallback(_onPageCountChanged)));

        private static void _onPageCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PagingControl).OnPageCountChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// PageCount already holds the new value here. If it shrank below the current page, the
        /// control moves to the last page and that change rebuilds the buttons; otherwise the
        /// buttons are rebuilt here.
        /// </summary>
        protected virtual void OnPageCountChanged(int oldValue, int newValue)
        {
            if (newValue < CurrentPageIndex)
            {
                CurrentPageIndex = PageCount;
            }
            else
            {
                CreatePagingButton();
            }
        }

        //分页数量
        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }
        public static readonly DependencyProperty PageSizeProperty =
            DependencyProperty.Register("PageSize", typeof(int), typeof(PagingControl), new UIPropertyMetadata(20, new PropertyChangedCallback(_onPageSizeChanged)));

        private static void _onPageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PagingControl).OnPageSizeChanged((int)e.OldValue, (int)e.NewValue);
        }

        /// <summary>
        /// A new page size moves every window boundary, so both the page count and the visible
        /// slice are recomputed. The buttons are rebuilt only if the count actually changes.
        /// </summary>
        protected virtual void OnPageSizeChanged(int oldValue, int newValue)
        {
            SetValue(PageCountProperty, CalcPageCount());
            OnDisplayItemsChanged();
        }

        //数据集合
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(PagingControl), new UIPropertyMetadata(null, new PropertyChangedCallback(OnItemsSourceChanged)));

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PagingControl).OnItemsSourceChanged(e.OldValue as IEnumerable, e.NewValue as IEnumerable);
        }

        /// <summary>
        /// The old collection is unhooked before the new one is hooked, so edits to a replaced
        /// source no longer reach this control. Items are counted by full enumeration because
        /// IEnumerable gives no count; setting Total then recomputes PageCount when it changed.
        /// </summary>
        protected void OnItemsSourceChanged(IEnumerable oldVaue, IEnumerable newValue)
        {
            if (oldVaue is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)oldVaue).CollectionChanged -= ItemsSource_CollectionChanged;
            }

            OnDisplayItemsChanged();

            if (newValue is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)newValue).CollectionChanged += ItemsSource_CollectionChanged;
            }

            int total = 0;
            if (newValue != null)
            {
                foreach (var item in newValue)
                {
                    total++;
                }
            }
            SetValue(TotalProperty, total);
        }

        /// <summary>
        /// Total is adjusted for each action and written back once at the end. Edits after the
        /// visible window change only the count; edits before or inside it patch or rebuild
        /// DisplayItems.
        /// </summary>
        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int total = Total;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    total += e.NewItems.Count;

                    // Inserts landing inside the visible window are applied in place. Example: page 2
                    // at size 20 covers indexes 20..39, so index 25 becomes position 5. The tail
                    // is then trimmed back to PageSize. An insert before the window shifts the
                    // whole page, so the page is rebuilt.
                    if (e.NewStartingIndex >= _startIndex && e.NewStartingIndex < _endIndex)
                    {
                        foreach (var newItem in e.NewItems)
                        {
                            DisplayItems.Insert((e.NewStartingIndex - _startIndex), newItem);
                        }

                        var maxIndex = PageSize;
                        while (DisplayItems.Count > maxIndex)
                        {
                            DisplayItems.RemoveAt(maxIndex);
                        }
                    }
                    else if (e.NewStartingIndex < _startIndex)
                    {
                        OnDisplayItemsChanged();
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Move:
                    // Move reports both old and new items, so the count nets to zero; Remove
                    // reports only old items.
                    if (e.NewItems != null)
                    {
                        total += e.NewItems.Count;
                    }
                    total -= e.OldItems.Count;

                    // The fresh page is merged into DisplayItems rather than replacing it. At each
                    // position whose item differs by reference, the fresh item is inserted, which
                    // pushes stale entries toward the end, where the final loop trims them.
                    // Example: on page 2 at size 20, removing index 3 shifts the page by one; the
                    // 20 fresh items end up at the front in order and the 20 stale ones after them
                    // are cut off.
                    if (e.OldStartingIndex < _endIndex
                        || (e.NewStartingIndex >= _startIndex && e.NewStartingIndex < _endIndex))
                    {
                        foreach (var oldItem in e.OldItems)
                        {
                            DisplayItems.Remove(oldItem);
                        }

                        var list = CreateDisplayItemsSource();
                        int index = 0;
                        foreach (var newItem in list)
                        {
                            if (index >= DisplayItems.Count)
                            {
                                DisplayItems.Add(newItem);
                            }
                            else if (newItem != DisplayItems[index])
                            {
                                DisplayItems.Insert(index, newItem);
                            }

                            index++;
                        }

                        while (DisplayItems.Count > index)
                        {
                            DisplayItems.RemoveAt(index);
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Only the first replaced item is handled, and only when it is on the current
                    // page; IndexOf finds it by Equals. Replace leaves the count unchanged.
                    var itemIndex = DisplayItems.IndexOf(e.OldItems[0]);
                    if (itemIndex >= 0)
                    {
                        DisplayItems[itemIndex] = e.NewItems[0];
                    }
                    break;
                // A Reset carries no item lists, so the count comes from enumerating ItemsSource
                // again and the page is rebuilt from scratch.
                case NotifyCollectionChangedAction.Reset:
                    total = 0;
                    foreach (var newItem in ItemsSource)
                    {
                        total++;
                    }

                    OnDisplayItemsChanged();

                    break;
            }


            // Writing Total recomputes PageCount only if the value changed.
            SetValue(TotalProperty, total);
        }

        /// <summary>
        /// Full rebuilds assign a fresh collection, while incremental edits change the current one,
        /// so anything bound here must handle both kinds of change.
        /// </summary>
        public ObservableCollection<object> DisplayItems
        {
            get { return (ObservableCollection<object>)GetValue(DisplayItemsProperty); }
            set { SetValue(DisplayItemsProperty, value); }
        }
        public static readonly DependencyProperty DisplayItemsProperty =
            DependencyProperty.Register("DisplayItems", typeof(ObservableCollection<object>), typeof(PagingControl), new UIPropertyMetadata(null));

        protected void OnDisplayItemsChanged()
        {
            // The ObservableCollection constructor enumerates the iterator at once, and that is
            // when the window fields are updated.
            SetValue(DisplayItemsProperty, new ObservableCollection<object>(CreateDisplayItemsSource().OfType<object>()));
        }

        /// <summary>
        /// This is an iterator, so the window fields are assigned on the first MoveNext, not when
        /// the method is called. Each call walks the source from its start, skips positions below
        /// _startIndex and stops at _endIndex; page 3 at size 20 yields positions 40..59.
        /// </summary>
        private IEnumerable CreateDisplayItemsSource()
        {
            _endIndex = CurrentPageIndex * PageSize;
            _startIndex = _endIndex - PageSize;

            if (ItemsSource != null)
            {
                int currentIndex = 0;
                foreach (var item in ItemsSource)
                {
                    if (currentIndex < _startIndex)
                    {
                        currentIndex++;
                        continue;
                    }

                    if (currentIndex == _endIndex)
                    {
                        break;
                    }

                    yield return item;
                    currentIndex++;
                }
            }
        }

        /// <summary>
        /// The row is a previous arrow; page 1, an ellipsis and the current page once past page 3
        /// (pages 1 to 3 otherwise); then either an ellipsis and the last page or the remaining
        /// pages; and a next arrow. With 10 pages, page 5 gives &lt; 1 … 5 … 10 &gt; and page 9
        /// gives &lt; 1 … 9 10 &gt;.
        /// </summary>
        private void CreatePagingButton()
        {
            pagingButton.Children.Clear();
            AddPagingButton(CurrentPageIndex - 1, "<");

            if (CurrentPageIndex > 3)
            {
                AddPagingButton(1, false);
                this.pagingButton.Children.Add(IsInlines(true, CurrentPageIndex));
                AddPagingButton(CurrentPageIndex, false);
            }
            else
            {
                // Math.Min stops small page counts from showing buttons past the end; with
                // PageCount 0 no number buttons appear.
                var maxIndex = Math.Min(3, PageCount);
                for (int i = 1; i < maxIndex + 1; i++)
                {
                    AddPagingButton(i, false);
                }
            }

            var lastStart = Math.Max(CurrentPageIndex, 3);
            // The trailing ellipsis is added only when at least three pages follow lastStart, so
            // its jump target lastStart + 3 never passes PageCount.
            if (PageCount - lastStart > 2)
            {
                this.pagingButton.Children.Add(IsInlines(false, lastStart));
                AddPagingButton(PageCount, false);
            }
            else
            {
                for (int i = Math.Max(lastStart, 3); i < PageCount; i++)
                {
                    AddPagingButton(i + 1, false);
                }
            }

            AddPagingButton(CurrentPageIndex + 1, ">");
        }


        /// <summary>
        /// An ellipsis button jumps three pages back or forward from index through its Tag. The
        /// back target is at least 1 because it is built only when the current page is above 3.
        /// </summary>
        public System.Windows.Controls.RadioButton IsInlines(bool isForward, int index)
        {
            System.Windows.Controls.RadioButton page = new System.Windows.Controls.RadioButton();
            Style macStyle;

            if (isForward)
            {
                macStyle = this.Resources["BoxRadioButton2"] as Style;
            }
            else
            {
                macStyle = this.Resources["BoxRadioButton3"] as Style;
            }

            page.Style = macStyle;
            page.Click += new RoutedEventHandler(this.GoPage1_Click);
            page.Content = "...";

            if (isForward)
            {
                page.Tag = index - 3;
            }
            else
            {
                page.Tag = index + 3;
            }

            return page;
        }

        /// <summary>  
        /// page1左快按事件  
        /// </summary>  
        /// <param name="sender">The source of the event.</param>  
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>  
        private void GoPage1_Click(object sender, RoutedEventArgs e)
        {
            RadioButton rbt = sender as RadioButton;

            if (rbt.Tag is int)
            {
                this.CurrentPageIndex = (int)rbt.Tag;
            }
        }

        /// <summary>
        /// The current page's button is only marked checked and gets no tag or click handler. Other
        /// buttons are disabled when outside 1..PageCount, which turns off the arrows on the first
        /// and last pages.
        /// </summary>
        private void AddPagingButton(int pageIndex, string displayText)
        {
            RadioButton rbt = new RadioButton();
            rbt.Content = displayText;
            Style macStyle = this.Resources["BoxRadioButton1"] as Style;
            rbt.Style = macStyle;
            if (pageIndex == CurrentPageIndex)
            {
                rbt.IsChecked = true;
            }
            else
            {
                rbt.Click += new RoutedEventHandler(this.GoPage_Click);
                rbt.IsChecked = false;
                rbt.Tag = pageIndex;
                rbt.IsEnabled = pageIndex > 0 && pageIndex <= PageCount;
            }
            this.pagingButton.Children.Add(rbt);
        }



        private void AddPagingButton(int pageIndex, bool isFirst = false)
        {
            AddPagingButton(pageIndex, pageIndex.ToString());
        }


        /// <summary>
        /// Both click handlers only set CurrentPageIndex; clamping and redrawing happen in that
        /// property's change callback.
        /// </summary>
        private void GoPage_Click(object sender, RoutedEventArgs e)
        {

            RadioButton rbt = sender as RadioButton;

            if (rbt.Tag is int)
            {
                this.CurrentPageIndex = (int)rbt.Tag;
            }
        }

        /// <summary>
        /// Ceiling division with a minimum of one page: 45 items at size 20 gives 2 plus 1 for the
        /// remainder, so 3, and 0 items gives 1. A PageSize of 0 with items present divides by
        /// zero.
        /// </summary>
        private int CalcPageCount()
        {
            var pageSize = PageSize;
            var itemCount = Total;

            if (itemCount <= pageSize)
            {
                return 1;
            }

            var pageCount = itemCount / pageSize;

            if (itemCount % pageSize > 0)
            {
                pageCount++;
            }

            return pageCount;
        }
    }
}
