/*
 * Edits a list of SKU options: adding, deleting, moving options up or down, and filling an
 * option's values from a dialog. Each list edit copies the current SkuOptions into a new List,
 * changes the copy, and stores a fresh ReadOnlyCollection through SetCurrentValue, so listeners
 * see a new instance rather than an in-place change. The option a button acts on is read from that
 * button's Tag. Value picking instead changes the option object itself, merging the dialog's
 * values into the ones it already has.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopyy.Entity;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace JSON.GTA.Shopyy.CustomControls
{
    /// <summary>
    /// 交互逻辑
    /// </summary>
    public partial class ProductDIYPropertyControls : UserControl
    {

        #region CustomizationProperty

        /// <summary>
        /// Defaults to null, which AddProperty_Click treats the same as an empty list.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SkuOptionsProperty = System.Windows.DependencyProperty.Register(
            "SkuOptions",
            typeof(ReadOnlyCollection<ShopyySkuOption>),
            typeof(ProductDIYPropertyControls),
            new System.Windows.PropertyMetadata(null));


        public ReadOnlyCollection<ShopyySkuOption> SkuOptions
        {
            get { return (ReadOnlyCollection<ShopyySkuOption>)GetValue(SkuOptionsProperty); }
            set { SetValue(SkuOptionsProperty, value); }
        }
        #endregion

        public ProductDIYPropertyControls()
        {
            InitializeComponent();
        }

        private void AddProperty_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var lsit = new System.Collections.Generic.List<ShopyySkuOption>();
            // A null collection and an empty one both leave the copy empty, so the first click
            // yields a one-item list.
            if (SkuOptions?.Any() == true)
            {
                lsit.AddRange(SkuOptions);
            }
            lsit.Add(new ShopyySkuOption());
            // SetCurrentValue changes the value without replacing a binding set on the property,
            // so the new collection can still flow out through that binding.
            this.SetCurrentValue(SkuOptionsProperty, new ReadOnlyCollection<ShopyySkuOption>(lsit));
        }

        private void DeleteItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var lsit = new System.Collections.Generic.List<ShopyySkuOption>(this.SkuOptions);
            var item = (sender as ImageButton).Tag as ShopyySkuOption;
            lsit.Remove(item);
            this.SetCurrentValue(SkuOptionsProperty, new ReadOnlyCollection<ShopyySkuOption>(lsit));
        }

        private void DownArrow_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var lsit = new System.Collections.Generic.List<ShopyySkuOption>(this.SkuOptions);
            var item = (sender as ImageButton).Tag as ShopyySkuOption;
            var index = lsit.IndexOf(item);
            // Moves down only when the option is not already last, e.g. with three options, index
            // 0 is reinserted at 1 while index 2 stays put.
            if (index < lsit.Count - 1)
            {
                lsit.Remove(item);
                lsit.Insert(index + 1, item);
            }
            // A new collection is published even when nothing moved.
            this.SetCurrentValue(SkuOptionsProperty, new ReadOnlyCollection<ShopyySkuOption>(lsit));
        }

        private void UpArrow_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var lsit = new System.Collections.Generic.List<ShopyySkuOption>(this.SkuOptions);
            var item = (sender as ImageButton).Tag as ShopyySkuOption;
            var index = lsit.IndexOf(item);
            // Index 1 is reinserted at 0, and an option already first stays where it is.
            if (index > 0)
            {
                lsit.Remove(item);
                lsit.Insert(index - 1, item);
            }
            this.SetCurrentValue(SkuOptionsProperty, new ReadOnlyCollection<ShopyySkuOption>(lsit));
        }

        private void SelectPropertys_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = ((System.Windows.Documents.Hyperlink)sender).Tag as ShopyySkuOption;
            // The dialog is opened with the option's current name.
            var window = new SelectCommonProperty(item.SonName);
            if (window.ShowDialog() == true)
            {
                // The dialog's name is taken only when the option has no name yet, so an existing
                // name is kept.
                if (string.IsNullOrWhiteSpace(item.SonName))
                {
                    item.SonName = window.PropertyName;
                }
                var list = new System.Collections.Generic.List<ShopyySkuOptionValue>();
                if (item.SonValues?.Any() == true)
                {
                    // Existing values with blank text are dropped, and the rest keep their order
                    // ahead of the new ones.
                    list.AddRange(item.SonValues.Where(s => !string.IsNullOrWhiteSpace(s.SonValue)));
                    foreach (var value in window.Values)
                    {
                        // Dialog values are compared with the option's original values after
                        // upper-casing, so an existing "Red" blocks "RED".
                        if (!item.SonValues.Contains(s => s.SonValue?.ToUpper() == value.ToUpper()))
                        {
                            list.Add(new ShopyySkuOptionValue() { SonValue = value });
                        }
                    }
                }
                else
                {
                    // With no existing values, every dialog value is added as given, with no
                    // duplicate check.
                    foreach (var value in window.Values)
                    {
                        list.Add(new ShopyySkuOptionValue() { SonValue = value });
                    }
                }
                item.SonValues = new ReadOnlyCollection<ShopyySkuOptionValue>(list);
                // The summary text joins the values with commas, e.g. "Red" and "Blue" give
                // "Red,Blue".
                item.SonValue = string.Join(",", item.SonValues.Select(s => s.SonValue));
            }
        }
    }
}
