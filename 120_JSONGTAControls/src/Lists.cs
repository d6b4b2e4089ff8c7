using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace JSON.GTA.Controls
{
    /// <summary>A grid column that can filter its list by values (<see cref="FilterItems"/>).</summary>
    public class MultiFonctionGridViewColumn : GridViewColumn
    {
        public static readonly DependencyProperty MinWidthProperty =
            DependencyProperty.Register("MinWidth", typeof(double), typeof(MultiFonctionGridViewColumn),
                new PropertyMetadata(0.0, (d, e) => d.CoerceValue(WidthProperty)));

        static MultiFonctionGridViewColumn()
        {
            WidthProperty.OverrideMetadata(typeof(MultiFonctionGridViewColumn), new FrameworkPropertyMetadata(double.NaN, null,
                (d, value) => (double)value < ((MultiFonctionGridViewColumn)d).MinWidth ? ((MultiFonctionGridViewColumn)d).MinWidth : value));
        }

        /// <summary>The column is not made narrower than this.</summary>
        public double MinWidth
        {
            get { return (double)GetValue(MinWidthProperty); }
            set { SetValue(MinWidthProperty, value); }
        }

        public IList<FilterItem> FilterItems { get; set; }

        /// <summary>The column's range filter, kept with the list's column layout.</summary>
        public string FilterRange { get; set; }

        /// <summary>The item members the column sorts and filters by, where not its display path.</summary>
        public string SortFields { get; set; }

        public string FilterField { get; set; }

        public FilterType FilterType { get; set; }

        /// <summary>The direction the list is sorted by this column, none when another sorts it.</summary>
        public System.ComponentModel.ListSortDirection? SortDirection { get; set; }

        internal string Path
        {
            get
            {
                var binding = DisplayMemberBinding as Binding;
                return binding == null || binding.Path == null ? null : binding.Path.Path;
            }
        }
    }

    /// <summary>How a column filters: by the values it lists (ticked values) or by a key word (crux).</summary>
    public enum FilterType
    {
        ValueFilter,
        CruxFilter
    }

    /// <summary>
    /// The program's list view: the page decides per item through <see cref="Filter"/> (and the
    /// columns' ticked filter values), <see cref="Refresh"/> filters again, and the selection can be read
    /// as an array or set from one.
    /// </summary>
    public class MultiFonctionListView : ListView
    {
        public static readonly RoutedEvent ColumnHeaderClickEvent =
            EventManager.RegisterRoutedEvent("ColumnHeaderClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MultiFonctionListView));

        EventHandler<FilterEventArgs> filter;

        public MultiFonctionListView()
        {
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) =>
            {
                if (e.OriginalSource is GridViewColumnHeader)
                    RaiseEvent(new RoutedEventArgs(ColumnHeaderClickEvent, e.OriginalSource));
            }));
        }

        public event EventHandler<FilterEventArgs> Filter
        {
            add { filter += value; Refresh(); }
            remove { filter -= value; Refresh(); }
        }

        public event RoutedEventHandler ColumnHeaderClick
        {
            add { AddHandler(ColumnHeaderClickEvent, value); }
            remove { RemoveHandler(ColumnHeaderClickEvent, value); }
        }

        public new IList SelectedItems
        {
            get { return base.SelectedItems; }
            set
            {
                UnselectAll();
                if (value == null || SelectionMode == SelectionMode.Single)
                {
                    SelectedItem = value == null ? null : value.Cast<object>().FirstOrDefault();
                    return;
                }
                foreach (var item in value)
                    base.SelectedItems.Add(item);
            }
        }

        /// <summary>Whether any item is selected.</summary>
        public bool IsSelected()
        {
            return base.SelectedItems.Count > 0;
        }

        /// <summary>Filters the items again.</summary>
        public void Refresh()
        {
            var columns = (View as GridView)?.Columns.OfType<MultiFonctionGridViewColumn>().Where(c => c.FilterItems != null).ToList();
            if (filter == null && (columns == null || columns.Count == 0))
                Items.Filter = null;
            else
                Items.Filter = Accepts;
        }

        bool Accepts(object item)
        {
            var columns = (View as GridView)?.Columns.OfType<MultiFonctionGridViewColumn>();
            if (columns != null && columns.Any(c => !ColumnFilter.Accepts(item, c.Path, c.FilterItems)))
                return false;
            var args = new FilterEventArgs(item);
            filter?.Invoke(this, args);
            return args.Accepted;
        }

        public object[] GetSelectedItems()
        {
            return base.SelectedItems.Cast<object>().ToArray();
        }

        public T[] GetSelectedItems<T>()
        {
            return base.SelectedItems.OfType<T>().ToArray();
        }

        /// <summary>True when an item is selected; otherwise tells the user to select one.</summary>
        public bool CheckIsSelected()
        {
            if (base.SelectedItems.Count > 0)
                return true;
            ControlLibrary.MessageBoxHelper.ShowMessage("请先选择数据");
            return false;
        }
    }

    /// <summary>The program's list box.</summary>
    public class MultiFonctionListBox : ListBox
    {
    }
}
