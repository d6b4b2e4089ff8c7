/*
 * Lets the user tick values of up to two variation attributes, then changes the price and/or stock
 * of every matching variation in place. The constructor turns each attribute into a group of
 * checkable values. It keeps one slot per attribute position, so positions 0 and 1 line up with a
 * variation's first and second value. On confirm, Modif_Click filters the variations through
 * CheckIsChanged, which reads the ticked values through SelectedValuesOf. It then applies
 * CalcHelper.Calc with the chosen modes and closes the dialog with a true DialogResult. The
 * select-all and inverse links change which values are ticked.
 */
using JSON.GTA.Shopee.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// BatchEditSku.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditSku : BaseWindow
    {
        /// <summary>
        /// The variations this dialog edits; their Price and Stock are written directly, so the
        /// caller sees the new values on the same objects.
        /// </summary>
        readonly ReadOnlyCollection<ShopeeVariation> proVariation;
        /// <summary>
        /// One entry per attribute position, null where the attribute was null or had no values, so
        /// SelectedValuesOf can look groups up by position.
        /// </summary>
        readonly List<AttrItem> _attrByIndex;

        public BatchEditSku(ReadOnlyCollection<ShopeeVariationAttr> shopeeVariations, ReadOnlyCollection<ShopeeVariation> variations)
        {
            if (variations == null)
            {
                throw new ArgumentNullException("variations");
            }
            proVariation = variations;
            InitializeComponent();
            // Both combo boxes list every CalcMode and start on the first one, so the casts in
            // Modif_Click begin with a selection.
            this.calcMode.ItemsSource = Enum.GetValues(typeof(CalcMode));
            this.calcMode.SelectedIndex = 0;
            this.cbInventoryMode.ItemsSource = Enum.GetValues(typeof(CalcMode));
            this.cbInventoryMode.SelectedIndex = 0;

            _attrByIndex = new List<AttrItem>();
            if (shopeeVariations != null)
            {
                foreach (var item in shopeeVariations)
                {
                    AttrItem group = null;
                    if (item != null && item.Values?.Any() == true)
                    {
                        var attrValueItems = new List<AttrValueItem>();
                        foreach (var val in item.Values)
                        {
                            attrValueItems.Add(new AttrValueItem(val.Value));
                        }
                        group = new AttrItem()
                        {
                            AttrName = item.Name,
                            Children = attrValueItems,
                        };
                    }
                    // Null is still added for an empty attribute to keep later positions aligned;
                    // for example attributes [Color with values, empty, Size] give [group, null,
                    // group].
                    _attrByIndex.Add(group);
                }
            }
            // The view shows only real groups, while the null placeholders stay in _attrByIndex
            // for position lookups.
            attrItems.ItemsSource = _attrByIndex.Where(g => g != null).ToList();
        }

        private class AttrItem
        {
            public string AttrName { get; set; }

            public List<AttrValueItem> Children { get; set; }
        }

        private class AttrValueItem : INotifyPropertyChanged
        {
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    this._propertyChanged += value;
                }
                remove
                {
                    this._propertyChanged -= value;
                }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// 属性值
            /// </summary>
            public string SkuProperty { get; private set; }

            /// <summary>
            /// 是否勾选
            /// </summary>
            private bool _isSelected;

            /// <summary>
            /// 是否勾选
            /// </summary>
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    if (_isSelected != value)
                    {
                        _isSelected = value;
                        // Raised only on an actual change, so bound check boxes refresh when
                        // SelectAll_Click or Inverse_Click set the flag from code.
                        OnPropertyChanged("IsSelected");
                    }
                }
            }

            public AttrValueItem(string value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this.SkuProperty = value;
            }
        }

        private void Modif_Click(object sender, RoutedEventArgs e)
        {
            var calcMode = (CalcMode)this.calcMode.SelectedItem;
            var invenMode = (CalcMode)this.cbInventoryMode.SelectedItem;

            var needChangeItems = new List<ShopeeVariation>();
            foreach (var item in this.proVariation)
            {
                // A variation joins the batch only if its values pass the ticked filters of both
                // attribute groups.
                if (CheckIsChanged(item.VariationValue1, item.VariationValue2))
                {
                    needChangeItems.Add(item);
                }
            }
            if (needChangeItems.Count > 0)
            {
                double val;
                bool valResult = double.TryParse(this.calcValue.Text, out val);

                int stock;
                bool stockResult = int.TryParse(this.tbInventory.Text, out stock);
                // Either field alone is enough, and a field that does not parse is skipped below;
                // for example price "1.5" with an empty stock box changes only prices.
                if (!valResult && !stockResult)
                {
                    MessageBoxHelper.ShowMessage("请输入修改的值");
                    this.calcValue.SelectAll();
                    this.calcValue.Focus();
                    return;
                }
                if (MessageBoxHelper.Confirm(string.Format("确定按勾选属性修改<B>{0}</B>项的价格和库存？", needChangeItems.Count)))
                {
                    foreach (var item in needChangeItems)
                    {
                        if (valResult)
                        {
                            // Price uses the price mode with 2 passed as the last argument, while
                            // stock below uses the inventory mode without that argument.
                            item.Price = CalcHelper.Calc(item.Price, calcMode, val, 2);
                        }
                        if (stockResult)
                        {
                            item.Stock = CalcHelper.Calc(item.Stock, invenMode, stock);
                        }
                    }
                    // Setting DialogResult closes the dialog; declining the confirmation leaves it
                    // open with nothing changed.
                    DialogResult = true;
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请先选中属性");
            }
        }

        private bool CheckIsChanged(string variation1, string variation2)
        {
            // Starts false and stays false when the first value is blank; the second check below
            // runs only if the first one passed.
            bool isChanged = false;
            if (!string.IsNullOrWhiteSpace(variation1))
            {
                // The first attribute's group; with nothing ticked in it (or no group),
                // every value counts as chosen, so the attribute does not filter.
                var changedVariation = SelectedValuesOf(0);
                // Example: with Red ticked under the first attribute and nothing ticked under the
                // second, Red/S and Red/M match while Blue/S does not.
                if (changedVariation.Length == 0 || changedVariation.Contains(v => v.SkuProperty == variation1))
                {
                    isChanged = true;
                }
                else
                {
                    isChanged = false;
                }
            }

            if (!string.IsNullOrWhiteSpace(variation2) & isChanged)
            {
                // The second attribute's group, looked up by the attribute's position.
                var changedVariation = SelectedValuesOf(1);
                if (changedVariation.Length == 0 || changedVariation.Contains(v => v.SkuProperty == variation2))
                {
                    isChanged = true;
                }
                else
                {
                    isChanged = false;
                }
            }
            return isChanged;
        }

        private AttrValueItem[] SelectedValuesOf(int attrIndex)
        {
            // A position past the end, or a null placeholder, yields an empty array, which
            // CheckIsChanged treats as no filter.
            var group = attrIndex < this._attrByIndex.Count ? this._attrByIndex[attrIndex] : null;
            return group == null ? new AttrValueItem[0] : group.Children.Where(c => c.IsSelected).ToArray();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // False closes the dialog; variations are only changed in Modif_Click before it sets
            // true.
            DialogResult = false;
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            var l = sender as System.Windows.Documents.Hyperlink;
            // The link's Tag is expected to hold its AttrItem; any other Tag leaves the values
            // untouched.
            var item = l.Tag as AttrItem;
            if (item != null)
            {
                foreach (var ci in item.Children)
                {
                    ci.IsSelected = true;
                }
            }
        }

        private void Inverse_Click(object sender, RoutedEventArgs e)
        {
            var l = sender as System.Windows.Documents.Hyperlink;
            var item = l.Tag as AttrItem;
            if (item != null)
            {
                foreach (var ci in item.Children)
                {
                    // Flips each value, so ticked values become unticked and the rest become
                    // ticked.
                    ci.IsSelected = !ci.IsSelected;
                }
            }
        }

        private void scroll_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The vertical scroll bar is shown only once the element named Content grows past 400
            // units tall, and is hidden otherwise.
            if (Content.ActualHeight > 400)
            {
                this.scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
            }
            else
            {
                this.scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }
        }
    }
}
