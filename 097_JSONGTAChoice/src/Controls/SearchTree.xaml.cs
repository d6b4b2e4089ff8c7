/*
 * Wraps a TreeView of SearchItem nodes and keeps the nodes' IsSelected flags in step with the
 * SelectedItem dependency property. Setting ItemsSource copies it to the inner treeView and
 * derives SelectedItem by searching for the first node already flagged IsSelected. Setting
 * SelectedItem walks the nodes to flag the chosen one and clear the others. When the user picks a
 * node in the TreeView, SelectedItem is updated. The SelectedItemChanged event is raised only for
 * nodes whose Tag text equals one fixed literal.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Choice.BLL;
using JSON.GTA.ControlLibrary;
using System.Collections;


namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// SearchTree.xaml 的交互逻辑
    /// </summary>
    public partial class SearchTree : UserControl
    {
        public SearchTree()
        {
            this.InitializeComponent();
        }



        public IEnumerable<SearchItem> ItemsSource
        {
            get { return (IEnumerable<SearchItem>)GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable<SearchItem>), typeof(SearchTree), new UIPropertyMetadata(null, OnItemsSourceChanged));
        private static void OnItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs after ItemsSource changes. The tree is pushed to treeView before SelectedItem
            // is derived, and assigning SelectedItem then triggers OnSelectedItemChanged, which
            // re-flags the nodes.
            var tree = sender as SearchTree;
            if (tree != null)
            {
                var itemsSource = tree.ItemsSource;
                tree.treeView.ItemsSource = itemsSource;
                tree.SelectedItem = GetSelectedItem(itemsSource);
            }
        }
        /// <summary>
        /// Depth-first, pre-order search that returns the first node with IsSelected set, so a
        /// selected parent wins over its children; null items or no flagged node give null.
        /// Example: with roots A (unselected, whose child A1 is selected) and B (selected), the
        /// result is A1.
        /// </summary>
        static SearchItem GetSelectedItem(IEnumerable<SearchItem> items)
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (item.IsSelected)
                    {
                        return item;
                    }
                    else
                    {
                        var selectedItem = GetSelectedItem(item.ChildNodes);
                        if (selectedItem != null)
                        {
                            return selectedItem;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the nodes comparing by reference: the matching node gets IsSelected true, and
        /// every other visited node gets false and has its children searched. A null selectedItem
        /// matches nothing, so every node reached is cleared.
        /// </summary>
        static bool SetSelectedItem(IEnumerable<SearchItem> items, SearchItem selectedItem)
        {
            if (items == null)
            {
                return false;
            }
            foreach (var item in items)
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
            get { return (SearchItem)this.GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        public static readonly DependencyProperty SelectedItemProperty =
           DependencyProperty.Register("SelectedItem", typeof(SearchItem), typeof(SearchTree), new UIPropertyMetadata(null, OnSelectedItemChanged));
        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var tree = sender as SearchTree;
            if (tree != null)
            {
                // Re-flags the nodes in ItemsSource to match the new SelectedItem, so a selection
                // set from code or binding shows up on the nodes themselves.
                SetSelectedItem(tree.ItemsSource, tree.SelectedItem);
            }
        }

        /// <summary>
        /// Raised with the tree as sender and a new RoutedEventArgs that carries no routed event.
        /// </summary>
        public event EventHandler<RoutedEventArgs> SelectedItemChanged;
        private void OnSelectedItemChanged()
        {
            if (this.SelectedItemChanged != null)
                this.SelectedItemChanged(this, new RoutedEventArgs());
        }

        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null NewValue leaves SelectedItem unchanged.
            if (e.NewValue != null)
            {
                this.SelectedItem = e.NewValue as SearchItem;
                // For the node whose Tag text is that literal, listeners are notified first and
                // the node's IsSelected flag is then cleared, so it does not stay flagged after
                // the notification.
                if(SelectedItem?.Tag.ToString()=="采集箱"){
                    this.OnSelectedItemChanged();
                    this.SelectedItem.IsSelected = false;
                }
          
            }

        }
    }
}
