/*
 * Shows the child values of a multi-select product attribute in a list box and keeps the list's
 * selection and the attribute's selected-values array in step in both directions. A user selection
 * flows through SelectionChanged into ReadSelectedItems, which writes the array. Model changes and
 * ValueMappings flow the other way through the two BindSelectedItems overloads. listBox.Tag
 * doubles as a guard: it holds the current attribute only while no sync is running, and each sync
 * step nulls it first so the echo events the step causes are skipped.
 */
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace JSON.GTA.Arise.Controls
{
    /// <summary>
    /// ProductAttrNameForMulti.xaml 的交互逻辑
    /// </summary>
    public partial class ProductAttrNameForMulti : UserControl
    {

        /// <summary>
        /// Assigning a different list applies its target value ids as the selection. It only takes
        /// effect if ProductAttribute is already set, because setting ProductAttribute later does
        /// not replay these mappings.
        /// </summary>
        public static readonly DependencyProperty ValueMappingsProperty =
           DependencyProperty.Register("ValueMappings", typeof(List<CaptureAttrValueMapping>), typeof(ProductAttrNameForMulti), new PropertyMetadata(new PropertyChangedCallback(OnChangedValueMapping)));
        public List<CaptureAttrValueMapping> ValueMappings
        {
            get { return (List<CaptureAttrValueMapping>)GetValue(ValueMappingsProperty); }
            set {
                SetValue(ValueMappingsProperty, value);
            }
        }
        private static void OnChangedValueMapping(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttrNameForMulti).BindSelectedItems(e.NewValue as List<CaptureAttrValueMapping>);
        }
        /// <summary>
        /// For each mapping, selects the child of the current select-input attribute whose Id
        /// equals TargeAttrValueId, then writes that selection back to the attribute. It runs only
        /// while Tag still equals the attribute, meaning one is bound and no other sync is in
        /// progress. Enum attributes are not handled here.
        /// </summary>
        private void BindSelectedItems(List<CaptureAttrValueMapping> mappings)
        {
            if (mappings.IsEmptyAndGreaterThanZero())
            {
                if (this.ProductAttribute is ProductAttrNameForMultiSelectInput emi)
                {
                    if (this.listBox.Tag == emi)
                    {
                        // Clearing Tag makes the SelectionChanged events raised by the Clear and
                        // Add calls below skip ReadSelectedItems, so a half-built selection is not
                        // written to the model.
                        listBox.Tag = null;
                        listBox.SelectedItems.Clear();
                        foreach (var m in mappings)
                        {
                            ProductAttrValue attrValue = emi.Children.FirstOrDefault(s => s.Id == m.TargeAttrValueId);
                            listBox.SelectedItems.Add(attrValue);
                        }
                        emi.SelecedItems = this.listBox.SelectedItems.Cast<ProductAttrValue>().ToArray();
                        // Restoring Tag re-arms the two-way sync for the next user or model
                        // change.
                        listBox.Tag = emi;
                    }
                }
            }
        }
        public static readonly DependencyProperty ProductAttributeProperty =
          DependencyProperty.Register("ProductAttribute", typeof(ProductAttrName), typeof(ProductAttrNameForMulti), new PropertyMetadata(null, new PropertyChangedCallback(OnProductAttributeChanged)));
        public ProductAttrName ProductAttribute
        {
            get { return (ProductAttrName)GetValue(ProductAttributeProperty); }
            set {
                SetValue(ProductAttributeProperty, value);
            }
        }
        private static void OnProductAttributeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductAttrNameForMulti)d).OnProductAttributeChanged((ProductAttrName)e.NewValue, (ProductAttrName)e.OldValue);
        }
        /// <summary>
        /// Moves the model subscription and the SelectionChanged subscription from the old
        /// attribute to the new one, so at most one of each is attached at a time.
        /// </summary>
        private void OnProductAttributeChanged(ProductAttrName newValue, ProductAttrName oldValue)
        {
            if (oldValue != null)
            {
                // Detaching stops the old attribute's later changes from rewriting this list.
                // Detaching SelectionChanged also keeps the ItemsSource swap below, which clears
                // the selection, from being written into the new attribute.
                oldValue.PropertyChanged -= this.ProdutAttribute_PropertyChanged;
                this.listBox.SelectionChanged -= this.listBox_SelectionChanged;
            }
            if (newValue != null)
            {
                // Tag is set before the BindSelectedItems call below so that its Tag check passes
                // and the attribute's stored selection is pushed into the list.
                this.listBox.Tag = newValue;
                this.listBox.ItemsSource = newValue.Children;
                newValue.PropertyChanged += this.ProdutAttribute_PropertyChanged;
                this.listBox.SelectionChanged += this.listBox_SelectionChanged;
                this.BindSelectedItems();
            }
            else
            {
                // With no attribute the list is emptied and its error styling reset; the handlers
                // stay detached until a new attribute arrives.
                this.listBox.Tag = null;
                this.listBox.ItemsSource = null;
                UpdateErrorMessage(newValue);
            }
        }
        /// <summary>
        /// Only the SelectedItems property of the currently bound attribute triggers a refresh, so
        /// notifications from an attribute that has since been swapped out are ignored.
        /// </summary>
        private void ProdutAttribute_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.CheckAccess())
            {
                if (sender == this.ProductAttribute)
                {
                    if (e.PropertyName == "SelectedItems")
                        this.BindSelectedItems();
                }

               

            }
            else
            {
                // Off the UI thread, the handler is re-run synchronously on the control's
                // dispatcher, because the list box may only be touched from its own thread.
                this.Dispatcher.Invoke(new Action<object, System.ComponentModel.PropertyChangedEventArgs>(this.ProdutAttribute_PropertyChanged), sender, e);
            }
        }
        /// <summary>
        /// Copies the attribute's stored selection into the list box, for both select-input and
        /// enum attributes. A null array leaves nothing selected, and any other ProductAttrName
        /// kind is left untouched.
        /// </summary>
        private void BindSelectedItems()
        {
            ProductAttrName productAttribute = this.ProductAttribute;
            if (this.listBox.Tag == productAttribute)
            {
                if (productAttribute is ProductAttrNameForMultiSelectInput emi)
                {
                    listBox.Tag = null;
                    listBox.SelectedItems.Clear();
                    if (emi.SelecedItems != null)
                    {
                        foreach (var value in emi.SelecedItems)
                        {
                            this.listBox.SelectedItems.Add(value);
                        }
                    }
                    UpdateErrorMessage(productAttribute);
                    listBox.Tag = productAttribute;
                }
                else if (productAttribute is ProductAttrNameForMultiEnum emu)
                {
                    listBox.Tag = null;
                    listBox.SelectedItems.Clear();
                    if (emu.SelecedItems != null)
                    {
                        foreach (var value in emu.SelecedItems)
                        {
                            this.listBox.SelectedItems.Add(value);
                        }
                    }
                    UpdateErrorMessage(productAttribute);
                    listBox.Tag = productAttribute;
                }
            }
        }

        /// <summary>
        /// Ignores its argument and always clears the tooltip and makes the border transparent.
        /// </summary>
        private void UpdateErrorMessage(ProductAttrName productAttribute)
        {
            this.listBox.ToolTip = null;
            listBox.BorderBrush = Brushes.Transparent;
        }

        /// <summary>
        /// Writes the list box's current selection into the attribute as a new ProductAttrValue
        /// array. Tag is nulled around the write so that any SelectedItems notification it raises
        /// does not make BindSelectedItems rebuild the selection mid-change.
        /// </summary>
        private void ReadSelectedItems()
        {
            ProductAttrName productAttribute = this.ProductAttribute;
            if (this.listBox.Tag == productAttribute)
            {
                if (productAttribute is ProductAttrNameForMultiSelectInput emi)
                {
                    listBox.Tag = null;
                    emi.SelecedItems = this.listBox.SelectedItems.Cast<ProductAttrValue>().ToArray();
                    UpdateErrorMessage(productAttribute);
                    listBox.Tag = productAttribute;
                }
                else if (productAttribute is ProductAttrNameForMultiEnum emu)
                {
                    listBox.Tag = null;
                    emu.SelecedItems = this.listBox.SelectedItems.Cast<ProductAttrValue>().ToArray();
                    UpdateErrorMessage(productAttribute);
                    listBox.Tag = productAttribute;
                }
            }
        }

        /// <summary>
        /// Subscribed in OnProductAttributeChanged when an attribute is bound, and detached when it
        /// is replaced.
        /// </summary>
        protected void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ReadSelectedItems();
        }

        public ProductAttrNameForMulti()
        {
            InitializeComponent();
        }
    }
}
