/*
 * Selection and filtering lists. MultiSelectListBox and MultiListBox use Multiple selection;
 * MultiListBox also copies DataSource into ItemsSource and reads or replaces the selection through
 * SelectedDatas. ComboBoxFilter is editable: typed text, while no item is selected, becomes
 * SearchText, which sets Items.Filter and opens the drop-down. Subscribing to BottomHyperLink
 * before the template is applied makes OnApplyTemplate put a link under the drop-down list.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>A list box where a click ticks or unticks an item.</summary>
    public class MultiSelectListBox : ListBox
    {
        public MultiSelectListBox()
        {
            // In Multiple mode each click toggles one item without Ctrl, unlike Extended.
            SelectionMode = SelectionMode.Multiple;
        }
    }

    /// <summary>A multiple-selection list over <see cref="DataSource"/>; <see cref="SelectedDatas"/>
    /// reads or sets the ticked items.</summary>
    public class MultiListBox : ListBox
    {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(IEnumerable), typeof(MultiListBox),
                new PropertyMetadata(null, (d, e) => ((MultiListBox)d).ItemsSource = (IEnumerable)e.NewValue));

        public MultiListBox()
        {
            SelectionMode = SelectionMode.Multiple;
        }

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public IList SelectedDatas
        {
            // The getter builds a new list on each read, so adding to it does not change the
            // selection; assign through the setter instead.
            get { return SelectedItems.Cast<object>().ToList(); }
            set
            {
                // The setter replaces the whole selection; null just clears it.
                SelectedItems.Clear();
                if (value != null)
                    foreach (var item in value)
                        SelectedItems.Add(item);
            }
        }
    }

    /// <summary>An editable combo box whose list shows only the items whose display text contains
    /// the typed <see cref="SearchText"/>. <see cref="BottomHyperLink"/> adds a link under the list.</summary>
    public class ComboBoxFilter : ComboBox
    {
        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(ComboBoxFilter),
                new PropertyMetadata(null, (d, e) => ((ComboBoxFilter)d).ApplyFilter()));

        public static readonly RoutedEvent BottomHyperLinkEvent =
            EventManager.RegisterRoutedEvent("BottomHyperLink", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ComboBoxFilter));

        public ComboBoxFilter()
        {
            IsEditable = true;
            // With text search off, typing does not auto-select a matching item, which would set
            // SelectedItem and stop the typed text from reaching SearchText.
            IsTextSearchEnabled = false;
            // Text changes bubble up from the editable box. Only with no selection do they become
            // the filter, since picking an item writes its text into the box and would otherwise
            // narrow the list to that item.
            AddHandler(System.Windows.Controls.Primitives.TextBoxBase.TextChangedEvent,
                new TextChangedEventHandler((s, e) => { if (SelectedItem == null) SearchText = Text; }));
        }

        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        public event RoutedEventHandler BottomHyperLink
        {
            // The flag is only read in OnApplyTemplate, so a handler added after the template is
            // applied adds no link; removing handlers leaves the flag set.
            add { AddHandler(BottomHyperLinkEvent, value); HasBottomLinkHandler = true; }
            remove { RemoveHandler(BottomHyperLinkEvent, value); }
        }

        /// <summary>With a BottomHyperLink handler, a "显示/隐藏" link goes under the drop-down list.</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // PART_Popup is the standard ComboBox template's popup; a template without it, or with
            // an empty popup, gets no link.
            var popup = GetTemplateChild("PART_Popup") as Popup;
            var list = popup == null ? null : popup.Child;
            if (list == null || !HasBottomLinkHandler)
                return;
            var link = new Hyperlink(new Run("显示/隐藏"));
            // The drop-down closes before the event is raised.
            link.Click += (s, e) => { IsDropDownOpen = false; RaiseEvent(new RoutedEventArgs(BottomHyperLinkEvent, this)); };
            var text = new TextBlock(link) { Margin = new Thickness(4), Background = SystemColors.WindowBrush };
            // The list is detached first because an element can have only one parent before it
            // goes into the new panel.
            popup.Child = null;
            var panel = new DockPanel();
            DockPanel.SetDock(text, Dock.Bottom);
            // The link is added first and docked to the bottom, so the list, added last, fills the
            // rest.
            panel.Children.Add(text);
            panel.Children.Add(list);
            popup.Child = panel;
        }

        bool HasBottomLinkHandler { get; set; }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // A new source gets the current filter at once.
            ApplyFilter();
        }

        void ApplyFilter()
        {
            var text = SearchText;
            // A null or empty search shows every item. With DisplayMemberPath "Name" and search
            // "ab", an item named "Cable" matches, as the comparison ignores case.
            Items.Filter = string.IsNullOrEmpty(text) ? (Predicate<object>)null
                : item => DisplayText(item).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
            // Opens the list only while the control has keyboard focus, so setting SearchText from
            // code while elsewhere does not pop it open.
            if (!string.IsNullOrEmpty(text) && IsKeyboardFocusWithin)
                IsDropDownOpen = true;
        }

        string DisplayText(object item)
        {
            if (item == null)
                return string.Empty;
            if (string.IsNullOrEmpty(DisplayMemberPath))
                return item.ToString();
            // Only a direct public property is looked up; a dotted path like "A.B" finds none, so
            // every item's text is empty and no item matches a non-empty search.
            var value = item.GetType().GetProperty(DisplayMemberPath)?.GetValue(item);
            return value == null ? string.Empty : value.ToString();
        }
    }
}
