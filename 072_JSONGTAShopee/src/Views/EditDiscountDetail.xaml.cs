/*
 * A modal dialog for editing the promotion price, discount, stock mode and enabled state of one
 * discount item's variants. The nested ViewModel builds a working copy of the passed item, with
 * its own variant list, and the window binds to that copy, so edits stay off the original while
 * the dialog is open. OK calls Clone, which checks that at least one variant is enabled and then
 * writes the copy's values back into the original item, adding variants picked during the session.
 * Batch-edit handlers push one price, discount or stock to every variant. Lost-focus handlers
 * recompute whichever of price or discount the user did not type.
 */
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// EditDiscountDetail.xaml 的交互逻辑
    /// </summary>
    public partial class EditDiscountDetail : BaseWindow
    {
        /// <summary>
        /// Supplies the current shop for the product-page link and is handed to the variant-picker
        /// dialog.
        /// </summary>
        private readonly MarketingBLL _marketingBLL;

        /// <summary>
        /// The same instance is the window's DataContext, so bindings and code-behind act on one
        /// copy.
        /// </summary>
        private readonly ViewModel _viewModel;

        /// <summary>
        /// Holds the original item and the editable copy, and owns the merge from copy back to
        /// original.
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {
            

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            /// <summary>
            /// The caller's item. Only Clone writes to it.
            /// </summary>
            public DiscountItem OriginalItem { get; private set; }

            /// <summary>
            /// Working copy shown in the grid. Batch edits, lost-focus recalculations and SetMode
            /// all change this object, not OriginalItem.
            /// </summary>
            public DiscountItem Item { get; set; }

            /// <summary>
            /// Batch stock mode, starting at Hide. cbmStock_SelectionChanged reads it to show or
            /// hide the batch stock input.
            /// </summary>
            private StockType _selectStockType = StockType.Hide;

            public StockType SelectStockType
            {
                get { return _selectStockType; }
                set
                {
                    if (_selectStockType != value)
                    {
                        _selectStockType = value;
                        OnPropertyChanged("SelectStockType");
                    }
                }
            }

            /// <summary>
            /// Copies the item's scalar fields into a new DiscountItem and rebuilds the variant
            /// list. An item without variants gets one variant row built from its own price and
            /// stock fields, so the grid and the batch handlers can work through ModeList either
            /// way.
            /// </summary>
            public ViewModel(DiscountItem originalItem)
            {
                OriginalItem = originalItem;

                Item = new DiscountItem
                {
                    DiscountPrice = originalItem.DiscountPrice,
                    HasMode = originalItem.HasMode,
                    ImageUrl = originalItem.ImageUrl,
                    IsNewAdd = originalItem.IsNewAdd,
                    ItemId = originalItem.ItemId,
                    ItemName = originalItem.ItemName,
                    PromotionPrice = originalItem.PromotionPrice,
                    PromotionStock = originalItem.PromotionStock,
                    NormalStock = originalItem.NormalStock,
                    OriginalPrice = originalItem.OriginalPrice,
                    PurchaseLimit = originalItem.PurchaseLimit,
                    Sku = originalItem.Sku,
                    UploadFailMessage = originalItem.UploadFailMessage,
                    SelectStockType = originalItem.SelectStockType,
                };
                // A fresh collection keeps variants added through SetMode off the original's list
                // until Clone merges them.
                Item.ModeList = new ObservableCollection<DiscountVariant>();
                if (originalItem.HasMode)
                {
                    foreach (var mode in originalItem.ModeList)
                    {
                        Item.ModeList.AddForThread(new DiscountVariant(Item)
                        {
                            ModelId = mode.ModelId,
                            ModelName = mode.ModelName,
                            NormalStock = mode.NormalStock,
                            OriginalPrice = mode.OriginalPrice,
                            PromotionPrice = mode.PromotionPrice,
                            PromotionStock = mode.PromotionStock,
                            Sku = mode.Sku,
                            DiscountPrice = mode.DiscountPrice,
                            SelectStockType = mode.SelectStockType,
                            IsEnable = mode.IsEnable,
                            UploadFailMessage = mode.UploadFailMessage,
                            IsNewAdd = mode.IsNewAdd
                        });
                    }
                }
                else
                {
                    // The stand-alone row has no ModelId. Clone's no-variant branch reads its
                    // values back from the first list entry.
                    Item.ModeList.AddForThread(new DiscountVariant(Item)
                    {
                        NormalStock = originalItem.NormalStock,
                        OriginalPrice = originalItem.OriginalPrice,
                        PromotionPrice = originalItem.PromotionPrice,
                        PromotionStock = originalItem.PromotionStock,
                        Sku = originalItem.Sku,
                        DiscountPrice = originalItem.DiscountPrice,
                        SelectStockType = originalItem.SelectStockType,
                        IsEnable = originalItem.IsEnable,
                        UploadFailMessage = originalItem.UploadFailMessage
                    });
                }
            }

            /// <summary>
            /// Returns false, leaving the dialog open, when no row is enabled. Variant rows are
            /// matched to the original by ModelId: a match has its editable fields overwritten, and
            /// a row with no match is added to the original with IsNewAdd forced to true. Original
            /// variants absent from the copy are left as they are.
            /// </summary>
            public bool Clone()
            {
                if (!Item.ModeList.Contains(s => s.IsEnable))
                {
                    MessageBoxHelper.ShowMessage("至少需要启用一个规格！");
                    return false;
                }
                if (Item.HasMode)
                {
                    foreach (var mode in Item.ModeList)
                    {
                        // Variants added through SetMode have no counterpart here, so they take
                        // the else branch below.
                        var m = OriginalItem.ModeList.FirstOrDefault(s => s.ModelId == mode.ModelId);
                        if (m != null)
                        {
                            m.PromotionPrice = mode.PromotionPrice;
                            m.PromotionStock = mode.PromotionStock;
                            m.DiscountPrice = mode.DiscountPrice;
                            m.SelectStockType = mode.SelectStockType;
                            m.IsEnable = mode.IsEnable;
                            m.IsNewAdd = mode.IsNewAdd;
                        }
                        else
                        {
                            OriginalItem.ModeList.AddForThread(new DiscountVariant(OriginalItem)
                            {
                                PromotionPrice = mode.PromotionPrice,
                                PromotionStock = mode.PromotionStock,
                                DiscountPrice = mode.DiscountPrice,
                                SelectStockType = mode.SelectStockType,
                                IsEnable = mode.IsEnable,
                                ModelId = mode.ModelId,
                                ModelName = mode.ModelName,
                                NormalStock = mode.NormalStock,
                                OriginalPrice = mode.OriginalPrice,
                                Sku = mode.Sku,
                                IsNewAdd = true
                            });
                        }
                    }
                    // Called only after the variant merge, never for items without variants.
                    OriginalItem.SetInterval();
                }
                else
                {
                    // For an item without variants, the constructor put exactly one row in
                    // ModeList. Its edited values go back onto the item itself.
                    OriginalItem.SelectStockType = Item.ModeList.FirstOrDefault().SelectStockType;
                    OriginalItem.PromotionPrice = Item.ModeList.FirstOrDefault().PromotionPrice;
                    OriginalItem.PromotionStock = Item.ModeList.FirstOrDefault().PromotionStock;
                    OriginalItem.IsEnable = Item.ModeList.FirstOrDefault().IsEnable;
                    OriginalItem.DiscountPrice = Item.ModeList.FirstOrDefault().DiscountPrice;
                }
                return true;
            }
            /// <summary>
            /// Adds each picked variation whose VariationId matches no existing ModelId, so picking
            /// the same variation twice adds one row. The name joins the non-blank values with a
            /// comma: "Red" and "XL" give "Red,XL", and "Red" with a blank second value gives
            /// "Red". Promotion price and discount are left unset for the user to fill.
            /// </summary>
            public void SetMode(List<ShopeeVariation> variations)
            {
                foreach (var variation in variations)
                {
                    if (!Item.ModeList.Contains(s => (s.ModelId == variation.VariationId)))
                    {
                        Item.ModeList.AddForThread(new DiscountVariant(Item)
                        {
                            ModelId = variation.VariationId.Value,
                            NormalStock = variation.Stock,
                            OriginalPrice = variation.Price,
                            Sku = variation.Sku,
                            ModelName = string.Join(",", (new List<string> { variation.VariationValue1, variation.VariationValue2 }).Where(s => !string.IsNullOrWhiteSpace(s))),
                        });
                    }
                }
            }
        }
        /// <summary>
        /// The stock combo lists every StockType value. The batch stock box starts at "0" before
        /// the view model is bound.
        /// </summary>
        public EditDiscountDetail(DiscountItem item, MarketingBLL marketingBLL)
        {
            InitializeComponent();
            _marketingBLL = marketingBLL;
            cbmStock.ItemsSource = Enum.GetValues(typeof(StockType));
            txt.Text = "0";
            DataContext = _viewModel = new ViewModel(item);
        }

        /// <summary>
        /// DialogResult is set only when Clone succeeds, so a failed check keeps the window open
        /// with edits intact.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.Clone())
            {
                DialogResult = true;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// The hyperlink's Tag carries the item id. The URL is built from that id plus the current
        /// shop's identity and site, and opened only when one was produced.
        /// </summary>
        private void Open_Click(object sender, RoutedEventArgs e)
        {
            var hl = (System.Windows.Documents.Hyperlink)sender;
            var href = WebUtility.GetHref(HrefFormats.店铺商品页, _marketingBLL.CurrentShop.ShopIdentity.ToString(), hl.Tag.ToString(), _marketingBLL.CurrentShop.ShopSite.ToString());

            if (href != null)
            {
                WebUtility.OpenUrl(href);
            }
        }

        #region 批量修改价格

        /// <summary>
        /// 批量修改价格
        /// </summary>
        private void BatchPrice(double price)
        {
            if (_viewModel.Item.ModeList.IsEmptyAndGreaterThanZero())
            {
                foreach (var mode in _viewModel.Item.ModeList)
                {
                    // Price is set first, then the discount is derived from it against the
                    // variant's original price.
                    mode.PromotionPrice = price;
                    mode.DiscountPrice = DiscountInfo.GetDiscount(mode.PromotionPrice, mode.OriginalPrice);
                }
            }
        }

        /// <summary>
        /// 批量修改折扣
        /// </summary>
        private void BatchDiscount(int discount)
        {
            if (_viewModel.Item.ModeList.IsEmptyAndGreaterThanZero())
            {
                foreach (var mode in _viewModel.Item.ModeList)
                {
                    // The reverse of BatchPrice: the discount is set and the promotion price is
                    // derived from it and the original price.
                    mode.DiscountPrice = discount;
                    mode.PromotionPrice = DiscountInfo.GetPromotionPrice(mode.DiscountPrice, mode.OriginalPrice);
                }
            }
        }

        /// <summary>
        /// A price box's Tag is either a variant row or a whole item. The variant is tried first
        /// and returns early, so only one recalculation runs.
        /// </summary>
        private void price_LostFocus(object sender, RoutedEventArgs e)
        {
            var txtbox = (TextBox)sender;
            var mode = txtbox.Tag as DiscountVariant;
            if (mode != null)
            {
                mode.DiscountPrice = DiscountInfo.GetDiscount(mode.PromotionPrice, mode.OriginalPrice);
                return;
            }
            var itm = txtbox.Tag as DiscountItem;
            if (itm != null)
            {
                itm.DiscountPrice = DiscountInfo.GetDiscount(itm.PromotionPrice, itm.OriginalPrice);
            }
        }

        /// <summary>
        /// Mirrors price_LostFocus: after a discount edit, the promotion price is rederived from
        /// it.
        /// </summary>
        private void txtDiscount_LostFocus(object sender, RoutedEventArgs e)
        {
            var txtbox = (TextBox)sender;
            var mode = txtbox.Tag as DiscountVariant;
            if (mode != null)
            {
                mode.PromotionPrice = DiscountInfo.GetPromotionPrice(mode.DiscountPrice, mode.OriginalPrice);
                return;
            }
            var itm = txtbox.Tag as DiscountItem;
            if (itm != null)
            {
                itm.PromotionPrice = DiscountInfo.GetPromotionPrice(itm.DiscountPrice, itm.OriginalPrice);
            }
        }

        #endregion

        #region 批量修改库存

        /// <summary>
        /// 批量修改库存
        /// </summary>
        private void BatchStock(int stock)
        {
            if (_viewModel.Item.ModeList.IsEmptyAndGreaterThanZero())
            {
                foreach (var mode in _viewModel.Item.ModeList)
                {
                    mode.PromotionStock = stock;
                    // A stock of 0 means Hide, and any other number means Override. For example,
                    // 50 gives PromotionStock 50 with Override on every row.
                    mode.SelectStockType = (stock == 0) ? StockType.Hide : StockType.Override;
                }
            }
        }

        #endregion

        /// <summary>
        /// In Hide mode the stock box is reset to "0" and collapsed, and the combo widens across
        /// three columns. Because the box still holds "0", a later batch edit applies stock 0 with
        /// Hide to every row.
        /// </summary>
        private void cbmStock_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_viewModel.SelectStockType == StockType.Hide)
            {
                txt.Text = "0";
                bor.Visibility = Visibility.Collapsed;
                txt.Visibility = Visibility.Collapsed;
                cbmStock.SetValue(Grid.ColumnSpanProperty, 3);
                cbmStock.Margin = new Thickness(0, 0, 8, 0);
            }
            else
            {
                cbmStock.SetValue(Grid.ColumnSpanProperty, 1);
                bor.Visibility = Visibility.Visible;
                txt.Visibility = Visibility.Visible;
                cbmStock.Margin = new Thickness(0);
            }
        }

        /// <summary>
        /// Each of the three boxes is applied only if it parses, price as double and discount and
        /// stock as int. Price runs before discount, but the TextChanged handlers disable one box
        /// while the other has text, so normally only one of the two applies. The stock box
        /// defaults to "0", so an untouched box resets every row's stock to 0 and Hide.
        /// </summary>
        private void BatchEdit_Click(object sender, RoutedEventArgs e)
        {
            double price;
            if (!string.IsNullOrWhiteSpace(this.price.Text) && double.TryParse(this.price.Text, out price))
            {
                BatchPrice(price);
            }
            int discount;
            if (!string.IsNullOrWhiteSpace(this.discount.Text) && int.TryParse(this.discount.Text, out discount))
            {
                BatchDiscount(discount);
            }
            int stock;
            if (!string.IsNullOrWhiteSpace(this.txt.Text) && int.TryParse(this.txt.Text, out stock))
            {
                BatchStock(stock);
            }
        }

        /// <summary>
        /// The picker receives the working copy, not the original. Variations it returns are merged
        /// only when it closes with OK.
        /// </summary>
        private void AddMode_Click(object sender, RoutedEventArgs e)
        {
            AddProductModel apm = new AddProductModel(_marketingBLL, _viewModel.Item.ItemId, _viewModel.Item);
            if (apm.ShowDialog() == true)
            {
                _viewModel.SetMode(apm.ShopeeVariations);
            }
        }

        /// <summary>
        /// Typing a batch price disables the batch discount box, and clearing it re-enables that
        /// box.
        /// </summary>
        private void Price_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(price.Text))
            {
                discount.IsEnabled = true;
            }
            else
                discount.IsEnabled = false;
        }

        /// <summary>
        /// Counterpart of Price_TextChanged, so price and discount cannot both be typed in a batch
        /// edit.
        /// </summary>
        private void discount_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(discount.Text))
            {
                price.IsEnabled = true;
            }
            else
                price.IsEnabled = false;
        }       

        /// <summary>
        /// 复制商品ID
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>        
        private void Copy_ProductID( object sender, System.Windows.RoutedEventArgs e )
        {
            // The button's Tag holds the product id. A null Tag passes null to the clipboard
            // helper.
            ClipboardUtility.SetText( ( sender as ImageButton ).Tag?.ToString() );
            MessageBoxHelper.ShowMessage( "复制成功" );
        }
        /// <summary>
        /// Same copy action, triggered by a mouse click on a TextBlock whose Tag holds the id.
        /// </summary>
        private void Copy_Clicknew( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            ClipboardUtility.SetText( ( sender as TextBlock ).Tag?.ToString() );
            MessageBoxHelper.ShowMessage( "复制成功" );
        }
    }
}
