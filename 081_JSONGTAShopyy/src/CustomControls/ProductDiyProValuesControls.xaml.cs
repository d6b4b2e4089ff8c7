/*
 * Edits the ordered list of SKU option values held in the SkuOptionValues dependency property.
 * Add, delete and the arrow buttons copy the list, change the copy and store a new
 * ReadOnlyCollection with SetCurrentValue, so the property always gets a new instance and its
 * binding is kept. Each row's button finds its value through the ImageButton's Tag. The quote
 * buttons instead write into the existing items, copying the first value's weight or price to all
 * later ones.
 */
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Shopyy.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopyy.CustomControls
{
    public partial class ProductDiyProValuesControls : UserControl
    {
        #region - 公共属性 -

        /// <summary>
        /// SKU的属性值列表
        /// </summary>
        public static readonly DependencyProperty SkuOptionValuesProperty = DependencyProperty.Register(
            "SkuOptionValues",
            typeof(ReadOnlyCollection<ShopyySkuOptionValue>),
            typeof(ProductDiyProValuesControls), null);

        public ReadOnlyCollection<ShopyySkuOptionValue> SkuOptionValues
        {
            get { return (ReadOnlyCollection<ShopyySkuOptionValue>)GetValue(SkuOptionValuesProperty); }
            set { SetValue(SkuOptionValuesProperty, value); }
        }

        #endregion

        #region - 构造函数 -

        public ProductDiyProValuesControls()
        {
            InitializeComponent();
        }

        #endregion

        #region - 事件 -

        #region + 点击添加属性值 +

        private void AddPropertyValue_Click(object sender, RoutedEventArgs e)
        {
            // A null or empty property starts the copy empty, so the first click yields a one-item
            // list.
            var tagValues = new List<ShopyySkuOptionValue>();
            if (SkuOptionValues != null && SkuOptionValues.Any())
                tagValues.AddRange(SkuOptionValues);

            // The new value has default fields for the user to fill in.
            tagValues.Add(new ShopyySkuOptionValue());

            SetCurrentValue(SkuOptionValuesProperty, new ReadOnlyCollection<ShopyySkuOptionValue>(tagValues));
        }

        #endregion
        #region + 点击删除 +

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the list without the clicked item; if the Tag item is not in the list,
            // Remove does nothing and an unchanged copy is stored.
            var values = new List<ShopyySkuOptionValue>(this.SkuOptionValues);
            var image = sender as JSON.GTA.ControlLibrary.ImageButton;
            var v = image.Tag as ShopyySkuOptionValue;
            values.Remove(v);

            SetCurrentValue(SkuOptionValuesProperty, new ReadOnlyCollection<ShopyySkuOptionValue>(values));
        }

        #endregion

        #region + 点击上箭头 +

        /// <summary>
        /// 上移子类
        /// </summary>
        private void UpArrow_Click(object sender, RoutedEventArgs e)
        {
            var values = new List<ShopyySkuOptionValue>(this.SkuOptionValues);
            var image = sender as JSON.GTA.ControlLibrary.ImageButton;
            var v = image.Tag as ShopyySkuOptionValue;
            // Moves the item one place up by removing it and reinserting it one index earlier. For
            // [A, B, C] and B, index 1 gives [A, C] and then [B, A, C]. The first item, at index
            // 0, stays where it is.
            int index = values.IndexOf(v);
            if (index > 0)
            {
                values.Remove(v);
                values.Insert(index - 1, v);
            }

            // A new collection is stored even when nothing moved.
            SetCurrentValue(SkuOptionValuesProperty, new ReadOnlyCollection<ShopyySkuOptionValue>(values));
        }

        #endregion
        #region + 点击下箭头 +

        /// <summary>
        /// 下移子类
        /// </summary>
        private void DownArrow_Click(object sender, RoutedEventArgs e)
        {
            var values = new List<ShopyySkuOptionValue>(this.SkuOptionValues);
            var image = sender as JSON.GTA.ControlLibrary.ImageButton;
            var v = image.Tag as ShopyySkuOptionValue;
            // For [A, B, C] and B, index 1 is below Count - 1 = 2, so B is removed and reinserted
            // at 2, giving [A, C, B]. The last item stays put.
            int index = values.IndexOf(v);
            if (index < values.Count - 1)
            {
                values.Remove(v);
                values.Insert(index + 1, v);
            }

            SetCurrentValue(SkuOptionValuesProperty, new ReadOnlyCollection<ShopyySkuOptionValue>(values));
        }

        #endregion

        #region + 点击报价重量 +

        private void QuoteWeight_Click(object sender, RoutedEventArgs e)
        {
            // With no list, or with only one item, there is nothing to copy from the first entry.
            if (this.SkuOptionValues == null || this.SkuOptionValues.Count <= 1)
                return;

            for (int i = 1; i < this.SkuOptionValues.Count; i++)
            {
                // Items are changed in place rather than replaced, so the collection instance
                // stays the same. For example, weights [1.5, 2, 3] become [1.5, 1.5, 1.5].
                this.SkuOptionValues[i].SonWeight = this.SkuOptionValues.First().SonWeight;
            }
        }

        #endregion
        #region + 点击报价价格 +

        private void QuotePrice_Click(object sender, RoutedEventArgs e)
        {
            if (this.SkuOptionValues == null || this.SkuOptionValues.Count <= 1)
                return;

            for (int i = 1; i < this.SkuOptionValues.Count; i++)
            {
                // Same copy as for weight, applied to SonPrice.
                this.SkuOptionValues[i].SonPrice = this.SkuOptionValues.First().SonPrice;
            }
        }

        #endregion

        #endregion
    }
}
