/*
 * Three list controls. ImageWithUrlListBox copies its property into ItemsSource.
 * OperateListViewCollapsable rebuilds its grouping whenever GroupFunc, IsHeaderVisible or
 * ItemsSource changes: Regroup clears the old grouping and, if a delegate is set, adds a group
 * style (an expander with a header, or a bare presenter) and a group description that calls the
 * delegate for each item. SpecifiedDomainControl adds nothing to ContentControl.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>Lists the images (with their addresses) in <see cref="ImageWithUrls"/>.</summary>
    public class ImageWithUrlListBox : ListBox
    {
        /// <summary>
        /// The copy runs one way: setting ItemsSource directly later leaves ImageWithUrls
        /// unchanged, so the two can differ.
        /// </summary>
        public static readonly DependencyProperty ImageWithUrlsProperty =
            DependencyProperty.Register("ImageWithUrls", typeof(IEnumerable), typeof(ImageWithUrlListBox),
                new PropertyMetadata(null, (d, e) => ((ImageWithUrlListBox)d).ItemsSource = (IEnumerable)e.NewValue));

        public IEnumerable ImageWithUrls
        {
            get { return (IEnumerable)GetValue(ImageWithUrlsProperty); }
            set { SetValue(ImageWithUrlsProperty, value); }
        }
    }

    /// <summary>
    /// A list whose items fall into groups that fold: <see cref="GroupFunc"/> gives each item's
    /// group name; <see cref="IsHeaderVisible"/> shows or hides the group headers.
    /// </summary>
    public class OperateListViewCollapsable : ListView
    {
        /// <summary>
        /// Each change regroups at once; setting it to null removes all grouping.
        /// </summary>
        public static readonly DependencyProperty GroupFuncProperty =
            DependencyProperty.Register("GroupFunc", typeof(Delegate), typeof(OperateListViewCollapsable),
                new PropertyMetadata(null, (d, e) => ((OperateListViewCollapsable)d).Regroup()));
        /// <summary>
        /// Defaults to true, so groups get expander headers unless this is turned off; each change
        /// rebuilds the group style.
        /// </summary>
        public static readonly DependencyProperty IsHeaderVisibleProperty =
            DependencyProperty.Register("IsHeaderVisible", typeof(bool), typeof(OperateListViewCollapsable),
                new PropertyMetadata(true, (d, e) => ((OperateListViewCollapsable)d).Regroup()));

        /// <summary>Groups fold under an expander headed by the group name, or without headers stand open.</summary>
        static Style GroupContainerStyle(bool withHeader)
        {
            FrameworkElementFactory tree;
            if (withHeader)
            {
                // The expander starts open and its header binds to Name of the view's group, which
                // is the value GroupFunc returned for that group's items.
                tree = new FrameworkElementFactory(typeof(Expander));
                tree.SetValue(Expander.IsExpandedProperty, true);
                tree.SetBinding(Expander.HeaderProperty, new Binding("Name"));
                tree.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            }
            else
                tree = new FrameworkElementFactory(typeof(ItemsPresenter));
            var style = new Style(typeof(GroupItem));
            // The template replaces the whole GroupItem look, so nothing of the default group
            // container remains.
            style.Setters.Add(new Setter(TemplateProperty, new ControlTemplate(typeof(GroupItem)) { VisualTree = tree }));
            return style;
        }

        public Delegate GroupFunc
        {
            get { return (Delegate)GetValue(GroupFuncProperty); }
            set { SetValue(GroupFuncProperty, value); }
        }

        public bool IsHeaderVisible
        {
            get { return (bool)GetValue(IsHeaderVisibleProperty); }
            set { SetValue(IsHeaderVisibleProperty, value); }
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // Runs after the base so the grouping is put on the view of the new source.
            Regroup();
        }

        void Regroup()
        {
            // Clearing first keeps repeated calls from stacking group descriptions and styles.
            Items.GroupDescriptions.Clear();
            GroupStyle.Clear();
            if (GroupFunc == null)
                return;
            GroupStyle.Add(new GroupStyle { ContainerStyle = GroupContainerStyle(IsHeaderVisible) });
            Items.GroupDescriptions.Add(new FuncGroupDescription(GroupFunc));
        }

        class FuncGroupDescription : GroupDescription
        {
            readonly Delegate func;

            public FuncGroupDescription(Delegate func)
            {
                this.func = func;
            }

            /// <summary>
            /// DynamicInvoke passes the item as the only argument, so the delegate must take
            /// exactly one parameter the item fits, or grouping throws. Items whose returned values
            /// are equal share a group: a delegate returning a word's first letter puts "apple" and
            /// "avocado" under "a".
            /// </summary>
            public override object GroupNameFromItem(object item, int level, CultureInfo culture)
            {
                return func.DynamicInvoke(item);
            }
        }
    }

    /// <summary>A section of a shop settings page; the page uses no member of it.</summary>
    public class SpecifiedDomainControl : ContentControl
    {
    }
}
