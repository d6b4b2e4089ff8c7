/*
 * Wraps a TreeView of SearchItem nodes and keeps each node's IsSelected flag in step with a
 * SelectedItem dependency property. Assigning ItemsSource hands the items to the inner tree and
 * adopts the first node already flagged as selected, searched depth-first. Each change to
 * SelectedItem walks the tree, setting the flag on the matching node and clearing it on the nodes
 * visited before it is found. A user selection in the tree feeds back into SelectedItem. The
 * SelectedItemChanged event is raised only for nodes whose Tag text equals one fixed string, and
 * that node is deselected right afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Utilities;

namespace JSON.GTA.Arise.Controls
{
    /// <summary>
    /// SearchTree.xaml 的交互逻辑
    /// </summary>
    public partial class SearchTree : UserControl
    {
        /// <summary>
        /// Changes run OnItemsSourceChanged, which also recomputes SelectedItem from the new items.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable<SearchItem>), typeof(SearchTree), new UIPropertyMetadata(null, new PropertyChangedCallback(OnItemsSourceChanged)));

        public SearchTree()
        {
            InitializeComponent();
        }

        public IEnumerable<SearchItem> ItemsSource
        {
            get { return (IEnumerable<SearchItem>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        static void OnItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SearchTree st = sender as SearchTree;
            if (st != null)
            {
                IEnumerable<SearchItem> ItemsSource = st.ItemsSource;
                st.treeView.ItemsSource = ItemsSource;
                st.SelectedItem = GetSelectedItem(ItemsSource);
            }
        }

        /// <summary>
        /// Pre-order search: a parent is checked before its children, and the first flagged node in
        /// enumeration order wins. A null child list ends that branch.
        /// </summary>
        static SearchItem GetSelectedItem(IEnumerable<SearchItem> items)
        {
            if (items != null)
            {
                foreach (SearchItem item in items)
                {
                    if (item.IsSelected)
                        return item;

                    SearchItem result = GetSelectedItem(item.ChildNodes);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets IsSelected on the node that is reference-equal to selectedItem and clears it on
        /// each other node visited. It recurses only into the children of non-matching nodes, so
        /// the matching node's own children are not visited. A true result from a child branch
        /// stops the walk and leaves later siblings unvisited.
        /// </summary>
        static bool SetSelectedItem(IEnumerable<SearchItem> items, SearchItem selectedItem)
        {
            if (items == null)
                return false;

            foreach (SearchItem item in items)
            {
                if (item == selectedItem)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                    if (SetSelectedItem(item.ChildNodes, selectedItem))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public SearchItem SelectedItem
        {
            get { return (SearchItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Dependency property callbacks fire only when the value actually changes, so reassigning
        /// the same node does not walk the tree again.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
                    DependencyProperty.Register("SelectedItem", typeof(SearchItem), typeof(SearchTree), new UIPropertyMetadata(null, new PropertyChangedCallback(OnSelectedItemChanged)));

        static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SearchTree st = sender as SearchTree;
            if (st != null)
            {
                SetSelectedItem(st.ItemsSource, st.SelectedItem);
            }
        }

        public event EventHandler<RoutedEventArgs> SelectedItemChanged;

        /// <summary>
        /// Instance method that raises the public event. It is separate from the static
        /// dependency-property callback that has the same name.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            if (this.SelectedItemChanged != null)
            {
                this.SelectedItemChanged(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// A null NewValue is ignored, so SelectedItem keeps its last node.
        /// </summary>
        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue != null)
            {
                this.SelectedItem = e.NewValue as SearchItem;
                // Tag is converted with ToString and compared to a fixed string. Only for that tag
                // is the event raised, and the node's IsSelected is cleared after listeners have
                // run.
                if (SelectedItem?.Tag.ToString() == "采集箱")
                {
                    this.OnSelectedItemChanged();
                    SelectedItem.IsSelected = false;
                }
            }
        }
    }
}
