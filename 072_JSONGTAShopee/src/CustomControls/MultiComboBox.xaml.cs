/*
 * Provides a multi-select drop-down over ProductAttrValue items that allows at most five
 * selections and can optionally accept typed custom values. The SelectedItemDatas property and the
 * PART_ListBox selection are kept in step in both directions. Setting the property reconciles the
 * list box by matching DisplayValueName and Id, and user selection changes write the current
 * selection back to the property. The IsRemove flag stops the SelectionChanged handler from
 * writing back while removals are done in code. SelectedItemText is always recomputed from
 * SelectedItemDatas as a comma-joined list of display names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// MultiComboBox.xaml 的交互逻辑
    /// </summary>
    public partial class MultiComboBox : System.Windows.Controls.UserControl
    {
        public MultiComboBox()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty IsCustomProperty = DependencyProperty.Register("IsCustom", typeof(bool), typeof(MultiComboBox), new PropertyMetadata(false, new PropertyChangedCallback(IsCustomCallback)));

        public bool IsCustom
        {
            get { return (bool)GetValue(IsCustomProperty); }
            set { SetValue(IsCustomProperty, value); }
        }

        private static void IsCustomCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = (MultiComboBox)d;
            // ToBoolean converts the boxed new value, and only true shows the custom-entry panel.
            if (e.NewValue.ToBoolean() == true)
            {
                o.PART_Custom.Visibility = Visibility.Visible;
            }
            else
            {
                o.PART_Custom.Visibility = Visibility.Collapsed;
            }
              
        }

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IEnumerable<ProductAttrValue>), typeof(MultiComboBox));

        public IEnumerable<ProductAttrValue> Items
        {
            get { return (IEnumerable<ProductAttrValue>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public static readonly DependencyProperty SelectedItemTextProperty = DependencyProperty.Register("SelectedItemText", typeof(String), typeof(MultiComboBox));

        public String SelectedItemText
        {
            get { return (String)GetValue(SelectedItemTextProperty); }
            set { SetValue(SelectedItemTextProperty, value); }
        }

        public static readonly DependencyProperty SelectedItemDatasProperty = DependencyProperty.Register("SelectedItemDatas", typeof(IEnumerable<ProductAttrValue>), typeof(MultiComboBox), new PropertyMetadata(new PropertyChangedCallback(SelectedItemDatasEventArg)));

        public IEnumerable<ProductAttrValue> SelectedItemDatas
    {
        get { return (IEnumerable<ProductAttrValue>)GetValue(SelectedItemDatasProperty); }
        set { SetValue(SelectedItemDatasProperty, value); }
    }


    private static void SelectedItemDatasEventArg(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var o = d as MultiComboBox;
        // When IsEmptyAndGreaterThanZero accepts the new sequence, the existing selection is
        // reconciled with it; otherwise the list box selection is cleared completely.
        if (LinqExtension.IsEmptyAndGreaterThanZero<ProductAttrValue>(e.NewValue as IEnumerable<ProductAttrValue>))
        {
            var newItems = (e.NewValue as IEnumerable<ProductAttrValue>).ToList();
            // The selection is copied with ToList first because items are removed from
            // SelectedItems inside the loop.
            foreach (var old in o.PART_ListBox.SelectedItems.OfType<ProductAttrValue>().ToList())
            {
                if (!newItems.Any(p => p.DisplayValueName == old.DisplayValueName && p.Id == old.Id))
                {
                    // IsRemove is raised around each removal so that the SelectionChanged handler
                    // does not push a half-reconciled list back into SelectedItemDatas.
                    o.IsRemove = true;
                    o.PART_ListBox.SelectedItems.Remove(old);
                    o.IsRemove = false;
                }
            }
            foreach (var item in newItems)
            {
                // Existing selections that are absent from the new value are removed above, so a
                // smaller set narrows the list box selection.
                if (o.PART_ListBox.SelectedItems.OfType<ProductAttrValue>().IndexOf(p => (p.DisplayValueName == item.DisplayValueName && p.Id == item.Id)) < 0)
                {
                    o.PART_ListBox.SelectedItems.Add(item);
                }
            }
        }
        else
        {
            o.PART_ListBox.SelectedItems.Clear();

        }


        // The text comes from the property value and not from the list box; for example, selected
        // values "A" and "B" give "A,B", and a null value gives null.
        if (o.SelectedItemDatas != null)
        {
            o.SelectedItemText = string.Join(",", o.SelectedItemDatas.Select(k => k.DisplayValueName));
        }
        else
        {
            o.SelectedItemText = null;
        }
    }

    /// <summary>
    /// Set only around removals done in code; while true, PART_ListBox_SelectionChanged ignores the
    /// change.
    /// </summary>
    bool IsRemove;
        private void PART_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsRemove)
            {

                var listSelect = PART_ListBox.SelectedItems.OfType<ProductAttrValue>().ToList();
                // Selecting a sixth item removes the first newly added item and shows a warning,
                // so SelectedItemDatas keeps the previous five.
                if (listSelect.Count() > 5)
                {
                    
                    IsRemove = true;
                    PART_ListBox.SelectedItems.Remove(e.AddedItems[0]);
                    MessageBoxHelper.ShowMessage("选择项不能超过5项");
                    IsRemove = false;
                    return;
                }
                // SetValue stores a new list, which runs SelectedItemDatasEventArg and refreshes
                // SelectedItemText.
                this.SetValue(MultiComboBox.SelectedItemDatasProperty, listSelect);
            }
           
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Blank or whitespace-only input is rejected before the duplicate check.
            if (string.IsNullOrWhiteSpace(this._textBox.Text))
            {
                MessageBoxHelper.ShowMessage("添加失败","添加值为空",false);
                return;
            }
            // Duplicates are detected by an exact, case-sensitive match on ValueName.
            if (this.Items.FirstOrDefault(o => o.ValueName == this._textBox.Text) != null)
            {
                MessageBoxHelper.ShowMessage("添加失败","添加值重复",false);
                return;
            }
            var list = Items.ToList();
            list.Add(new ProductAttrValue() {
                DisplayValueName = _textBox.Text,
                ValueName = _textBox.Text
            });
            // A new ReadOnlyCollection replaces Items so the change is seen as a new value, and
            // SetCurrentValue keeps any binding on Items in place.
            this.SetCurrentValue(ItemsProperty, new ReadOnlyCollection<ProductAttrValue>(list));

            // Clearing the box readies it for the next custom value.
            _textBox.Text = string.Empty;

        }
     
    }
}
