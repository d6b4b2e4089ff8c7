/*
 * Lets the user choose which SKUs of one discount product stay enabled, and leaves the product
 * untouched until the choice is confirmed. The window binds to a view model that copies the
 * product and each of its SKUs into new objects, so edits land only on the copy. Only Ok_Click,
 * through Set, copies each SKU's IsEnable back onto the original product and then calls
 * UpdateSkuQuantity on it. A locked window disables the OK button, so nothing can be written back.
 */
namespace JSON.GTA.Lazada.Views
{
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Lazada.Entity.Marketing;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class EditDiscountProductSku : BaseWindow
    {
        private readonly EditDiscountProductSkuViewModel _viewModel;

        public EditDiscountProductSku(FlexiComboProduct product, bool isLock)
        {
            this.InitializeComponent();
            // When locked, the copy can still be changed on screen, but OK is the only path to
            // Set, so the original never changes.
            if (isLock)
            {
                this.btnOk.IsEnabled = false;
            }
            base.DataContext = this._viewModel = new EditDiscountProductSkuViewModel(product);
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Set returns false when every SKU is disabled, and the window then stays open so the
            // user can correct the selection.
            if (this._viewModel.Set())
            {
                base.DialogResult = true;
            }
        }

        public class EditDiscountProductSkuViewModel : INotifyPropertyChanged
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

            public EditDiscountProductSkuViewModel(FlexiComboProduct product)
            {
                this.OriginalItem = product;
                // Copying the fields into new objects means that toggling checkboxes and then
                // cancelling leaves the caller's product unchanged.
                this.Item = new FlexiComboProduct {
                    ImageUrl = product.ImageUrl,
                    Price = product.Price,
                    ProductId = product.ProductId,
                    ProductUrl = product.ProductUrl,
                    ProName = product.ProName,
                    Sku = product.Sku,
                    SpecialPrice = product.SpecialPrice,
                    Stock = product.Stock
                };
                List<FlexiComboProductSku> list = new List<FlexiComboProductSku>();
                foreach (FlexiComboProductSku sku in product.ProductSkus)
                {
                    list.Add(new FlexiComboProductSku { IsEnable = sku.IsEnable, Price = sku.Price, ImageUrl = sku.ImageUrl, ProductId = sku.ProductId, ProName = sku.ProName, Sku = sku.Sku, SkuId = sku.SkuId, SkuName = sku.SkuName, SpecialPrice = sku.SpecialPrice, Stock = sku.Stock, ErrorMessage = sku.ErrorMessage });
                }
                this.Item.ProductSkus = new ObservableCollection<FlexiComboProductSku>(list);
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public bool Set()
            {
                // At least one SKU must remain enabled; otherwise a message is shown, nothing is
                // written back, and false is returned.
                if (this.Item.ProductSkus.Where<FlexiComboProductSku>(s => s.IsEnable).Any<FlexiComboProductSku>())
                {
                    foreach (FlexiComboProductSku sku in this.Item.ProductSkus)
                    {
                        // Copy and original are matched by SkuId, so the order of the two
                        // collections does not matter.
                        this.OriginalItem.ProductSkus.FirstOrDefault<FlexiComboProductSku>(s => (s.SkuId == sku.SkuId)).IsEnable = sku.IsEnable;
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("请至少保留一个规格！");
                    return false;
                }
                // Called only after every flag has been copied back, so it sees the final
                // selection.
                this.OriginalItem.UpdateSkuQuantity();
                return true;
            }

            public FlexiComboProduct Item { get; set; }

            public FlexiComboProduct OriginalItem { get; private set; }
        }
    }
}
