/*
 * A user control that picks one or more attribute values from a list box and can append custom
 * values to its item list. The IsMultipleSelected and IsCustom properties switch the list box
 * selection mode and show or hide the custom-entry area. Selection flows both ways: writing
 * SelectedItemDatas updates the list box selection, and user clicks in the list box write a fresh
 * list back into SelectedItemDatas. Each SelectedItemDatas change also rebuilds SelectedItemText.
 * The IsRemove flag is shared between the two directions so that removals made by code are not
 * echoed back as user selections.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.TikTok.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.TikTok.Controls
{
    /// <summary>
    /// MultiComboBoxControl.xaml 的交互逻辑
    /// </summary>
    public partial class MultiComboBoxControl : UserControl
    {
        /// <summary>
        /// Set only around each SelectedItems.Remove call in the SelectedItemDatas callback, so
        /// PART_ListBox_SelectionChanged skips those changes instead of writing a half-updated
        /// selection back into SelectedItemDatas.
        /// </summary>
        private bool IsRemove;

        public static readonly DependencyProperty IsMultipleSelectedProperty = DependencyProperty.Register("IsMultipleSelected", typeof(bool), typeof(MultiComboBoxControl), new PropertyMetadata(false, new PropertyChangedCallback(IsMultipleSelectedCallback)));

        public bool IsMultipleSelected
        {
            get { return (bool)GetValue(IsMultipleSelectedProperty); }
            set { SetValue(IsMultipleSelectedProperty, value); }
        }

        /// <summary>
        /// Only the list box selection mode changes. Items that are already selected stay as the
        /// list box leaves them, and SelectedItemDatas is not rebuilt.
        /// </summary>
        private static void IsMultipleSelectedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiComboBoxControl multiComboBoxControl = d as MultiComboBoxControl;
            // Only a true result selects Multiple mode; false or null both fall through to Single
            // mode.
            bool? iscase = e.NewValue.ToBoolean();
            if (iscase == true)
            {
                multiComboBoxControl.PART_ListBox.SelectionMode = SelectionMode.Multiple;
            }
            else
            {
                multiComboBoxControl.PART_ListBox.SelectionMode = SelectionMode.Single;
            }
        }

        public static readonly DependencyProperty IsCustomProperty = DependencyProperty.Register("IsCustom", typeof(bool), typeof(MultiComboBoxControl), new PropertyMetadata(false, new PropertyChangedCallback(IsCustomCallback)));

        public bool IsCustom
        {
            get { return (bool)GetValue(IsCustomProperty); }
            set { SetValue(IsCustomProperty, value); }
        }

        /// <summary>
        /// Shows PART_Custom for true and collapses it otherwise, so the Button_Click path is
        /// reachable only while IsCustom is true.
        /// </summary>
        private static void IsCustomCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiComboBoxControl multiComboBoxControl = d as MultiComboBoxControl;
            bool? iscase = e.NewValue.ToBoolean();
            if (iscase == true)
            {
                multiComboBoxControl.PART_Custom.Visibility = Visibility.Visible;
            }
            else
            {
                multiComboBoxControl.PART_Custom.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// There is no change callback, so replacing Items does not touch the current selection or
        /// SelectedItemText.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IEnumerable<TikTokAttributesValue>), typeof(MultiComboBoxControl));
        public IEnumerable<TikTokAttributesValue> Items
        {
            get { return (IEnumerable<TikTokAttributesValue>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }


        public static readonly DependencyProperty SelectedItemTextProperty = DependencyProperty.Register("SelectedItemText", typeof(string), typeof(MultiComboBoxControl));
        public string SelectedItemText
        {
            get { return (string)GetValue(SelectedItemTextProperty); }
            set { SetValue(SelectedItemTextProperty, value); }
        }


        public static readonly DependencyProperty SelectedItemDatasProperty = DependencyProperty.Register("SelectedItemDatas", typeof(IEnumerable<TikTokAttributesValue>), typeof(MultiComboBoxControl), new PropertyMetadata(new PropertyChangedCallback(SelectedItemDatasEventArg)));

        public IEnumerable<TikTokAttributesValue> SelectedItemDatas
        {
            get { return (IEnumerable<TikTokAttributesValue>)GetValue(SelectedItemDatasProperty); }
            set { SetValue(SelectedItemDatasProperty, value); }
        }

        /// <summary>
        /// Pushes a new SelectedItemDatas value into the list box according to its current
        /// selection mode, then regenerates SelectedItemText from the stored value.
        /// </summary>
        private static void SelectedItemDatasEventArg(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiComboBoxControl thisObj = d as MultiComboBoxControl;
            switch (thisObj.PART_ListBox.SelectionMode)
            {
                case SelectionMode.Single:
                    // Single mode can show one item, so each item is assigned in turn and the last
                    // one in the sequence ends up selected. For example, a value of [A, B] leaves
                    // B selected.
                    if (((IEnumerable<TikTokAttributesValue>)e.NewValue).IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in (IEnumerable<TikTokAttributesValue>)e.NewValue)
                        {
                            thisObj.PART_ListBox.SelectedItem = item;
                        }
                    }
                    else
                    {
                        thisObj.PART_ListBox.SelectedItem = null;
                    }
                    break;
                case SelectionMode.Multiple:
                    if (((IEnumerable<TikTokAttributesValue>)e.NewValue).IsEmptyAndGreaterThanZero())
                    {
                        // Selections absent from the new value are removed, so a smaller set
                        // narrows the list box selection.
                        foreach (var old in thisObj.PART_ListBox.SelectedItems.OfType<TikTokAttributesValue>().ToList())
                        {
                            // Matching is by Name and Id together rather than by reference, so an
                            // equal-valued object from another list counts as already selected.
                            if (!((IEnumerable<TikTokAttributesValue>)e.NewValue).Contains(o => o.Name == old.Name && o.Id == old.Id))
                            {
                                thisObj.IsRemove = true;
                                thisObj.PART_ListBox.SelectedItems.Remove(old);
                                thisObj.IsRemove = false;
                            }
                        }
                        foreach (var item in (IEnumerable<TikTokAttributesValue>)e.NewValue)
                        {
                            // An item is added only when no current selection has the same Name
                            // and Id, so entries already selected are not added twice.
                            if (thisObj.PART_ListBox.SelectedItems.OfType<TikTokAttributesValue>().IndexOf(o => o.Name == item.Name && o.Id == item.Id) < 0)
                            {
                                thisObj.PART_ListBox.SelectedItems.Add(item);
                            }
                        }
                    }
                    else
                    {
                        thisObj.PART_ListBox.SelectedItems.Clear();
                    }
                    break;
                // Extended mode is not handled, so in that mode the list box is left as it is and
                // only the text below is refreshed.
                default:
                    break;
            }
            // This reads the stored property rather than e.NewValue. For selected names "Red" and
            // "Blue" the text becomes "Red,Blue"; an empty list gives an empty string and null
            // gives null.
            if (thisObj.SelectedItemDatas != null)
            {
                thisObj.SelectedItemText = string.Join(",", thisObj.SelectedItemDatas.Select(o => o.Name));
            }
            else
            {
                thisObj.SelectedItemText = null;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MultiComboBoxControl()
        {
            this.InitializeComponent();
        }


        /// <summary>Handles the SelectionChanged event of the PART_ListBox control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void PART_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While IsRemove is true the change came from the SelectedItemDatas callback, so
            // nothing is written back.
            if (!IsRemove)
            {
                List<TikTokAttributesValue> arrayList = new List<TikTokAttributesValue>();
                // Any mode without a case here, such as Extended, leaves the list empty, so
                // SelectedItemDatas becomes an empty list.
                switch (PART_ListBox.SelectionMode)
                {
                    case SelectionMode.Single:
                        if (PART_ListBox.SelectedItem != null)
                        {
                            arrayList.Add(PART_ListBox.SelectedItem as TikTokAttributesValue);
                        }
                        break;
                    case SelectionMode.Multiple:
                        if (PART_ListBox.SelectedItems?.Count > 0)
                        {
                            arrayList.AddRange(PART_ListBox.SelectedItems.OfType<TikTokAttributesValue>().ToList());
                        }
                        break;
                }

                // A new list instance is written each time, so the SelectedItemDatas callback runs
                // and SelectedItemText is rebuilt from the user's choice.
                this.SetValue(SelectedItemDatasProperty, arrayList);
            }
        }

        /// <summary>
        /// Appends the text in _textBox to Items as a new value. Blank text and names that already
        /// exist are rejected with a message box.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_textBox.Text))
            {
                MessageBoxHelper.ShowMessage("添加失败", "添加值为空", false);
                return;
            }
            // The duplicate check uses an exact, case-sensitive match on Name only. With Items
            // named "S" and "M", entering "M" is rejected but "m" is accepted.
            if (Items.IsEmptyAndGreaterThanZero() && Items.FirstOrDefault(o => o.Name == _textBox.Text) != null)
            {
                MessageBoxHelper.ShowMessage("添加失败", "添加值重复", false);
                return;
            }
            List<TikTokAttributesValue> list = new List<TikTokAttributesValue>();
            if (Items.IsEmptyAndGreaterThanZero())
            {
                list.AddRange(Items);
            }
            // Custom entries get the Id "-1", which separates them from values that came with
            // Items. For example, Items [S, M] plus the text "L" gives [S, M, L] with L's Id set
            // to "-1".
            list.Add(new TikTokAttributesValue() { Name = _textBox.Text, Id = "-1" });

            // SetCurrentValue replaces the value without removing a binding set on Items.
            SetCurrentValue(ItemsProperty, list.ToReadOnlyCollection());
            _textBox.Text = string.Empty;
        }
    }
}
