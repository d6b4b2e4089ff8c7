/*
 * Wraps a TreeView of SearchItem nodes and keeps a SelectedItem dependency property in step with
 * the IsSelected flags stored on those nodes. Assigning ItemsSource passes the collection to the
 * inner tree and sets SelectedItem to the first node already flagged, searching depth first.
 * Assigning SelectedItem walks the tree to flag the chosen node and clear the others. When the
 * user picks a node, the tree handler writes SelectedItem; for nodes whose Tag matches one fixed
 * literal, it also raises SelectedItemChanged and then clears that node's flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.TikTok.BLL;

namespace JSON.GTA.TikTok.Controls
{
    /// <summary>
    /// SearchTree.xaml 的交互逻辑
    /// </summary>
    public partial class SearchTree : UserControl
    {
        public SearchTree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered with a null default; its change callback is the only place the inner treeView
        /// receives its items.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource",
                typeof(IEnumerable<SearchItem>),
                typeof(SearchTree),
                new UIPropertyMetadata(null, OnItemsSourceChanged));

        public IEnumerable<SearchItem> ItemsSource
        {
            get { return (IEnumerable<SearchItem>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Reads the new collection back through the property instead of from e. Assigning
        /// SelectedItem here triggers OnSelectedItemChanged, which rewrites the flags across the
        /// new tree.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var searchTree = sender as SearchTree;
            if (searchTree != null)
            {
                var items = searchTree.ItemsSource;
                searchTree.treeView.ItemsSource = items;
                searchTree.SelectedItem = GetSelectedItem(items);
            }
        }

        /// <summary>
        /// Pre-order search: each node is tested before its children, so for roots A (whose child
        /// A1 is flagged) and B (flagged), A1 is returned. Returns null for a null collection or
        /// when no node is flagged.
        /// </summary>
        static SearchItem GetSelectedItem(IEnumerable<SearchItem> items)
        {
            if(items!=null)
            {
                foreach(var item in items)
                {
                    if (item.IsSelected) return item;
                    var selectedItem = GetSelectedItem(item.ChildNodes);
                    if (selectedItem != null) return selectedItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares with ==, sets the flag on a match and clears it elsewhere, descending only into
        /// the children of non-matching nodes. The walk stops as soon as a nested call returns
        /// true.
        /// </summary>
        static bool SetSelectedItem(IEnumerable<SearchItem> items,SearchItem selectedItem)
        {
            if (items == null) return false;
            foreach(var item in items)
            {
                if(item==selectedItem)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                    if (SetSelectedItem(item.ChildNodes, selectedItem)) return true;
                }
            }
            return false;
        }

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem",
            typeof(SearchItem),
            typeof(SearchTree),
            new UIPropertyMetadata(null, OnSelectedItemChanged));

        public SearchItem SelectedItem
        {
            get { return (SearchItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Any change of SelectedItem, from code, binding or the tree, ends up here. A null
        /// selection clears the flag on every node visited.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var searchTree = sender as SearchTree;
            if (searchTree != null)
            {
                SetSelectedItem(searchTree.ItemsSource, searchTree.SelectedItem);
            }
        }
        public event EventHandler<RoutedEventArgs> SelectedItemChanged;
        /// <summary>
        /// Raises the public event with a fresh RoutedEventArgs; it is called only from the tree
        /// handler below.
        /// </summary>
        void OnSelectedItemChanged()
        {
            if (SelectedItemChanged != null)
            {
                SelectedItemChanged(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// A null NewValue is skipped, so clearing the tree's selection leaves SelectedItem
        /// unchanged.
        /// </summary>
        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue != null)
            {
                SelectedItem = e.NewValue as SearchItem;
                // For nodes tagged with this literal, listeners are notified first and the node's
                // flag is then cleared, so the node does not stay marked in the item data.
                if(SelectedItem?.Tag.ToString()== "采集箱")
                {
                    OnSelectedItemChanged();
                    SelectedItem.IsSelected = false;
                }
            }
        }
    }
}
