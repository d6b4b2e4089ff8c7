/*
 * A WPF user control that lists a product's SKU variants grouped by their first sales attribute,
 * and lets the user set variant images and batch-edit price, stock, seller code and identifier
 * code through dialogs. Assigning ProductSkus runs a property-changed callback that rebuilds
 * ProductSkusByGroups, a dictionary from attribute to the variants that share it. OnlineShop is
 * handed to the image-picking dialog and ProductInfo to the SKU-code dialog. Batch edits write
 * straight into the TikTokProductSku objects held by ProductSkus, so any other holder of those
 * objects sees the changes.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using JSON.GTA.TikTok.Views;
using JSON.GTA.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace JSON.GTA.TikTok.Controls
{
    /// <summary>
    /// ProductSkuPriceControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSkuPriceControl : UserControl
    {
        public ProductSkuPriceControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Has no change callback; it is only read when the image-picking dialog is opened.
        /// </summary>
        public static readonly DependencyProperty OnlineShopProperty =
          DependencyProperty.Register("OnlineShop", typeof(OnlineShop), typeof(ProductSkuPriceControl), new PropertyMetadata(null));

        public OnlineShop OnlineShop
        {
            get { return (OnlineShop)GetValue(OnlineShopProperty); }
            set { SetValue(OnlineShopProperty, value); }
        }

        /// <summary>
        /// Only read by AutoSku_Click, which hands it to the code-generation dialog.
        /// </summary>
        public static readonly DependencyProperty ProductInfoProperty =
          DependencyProperty.Register("ProductInfo", typeof(TikTokProductInfo), typeof(ProductSkuPriceControl), new PropertyMetadata(null));

        public TikTokProductInfo ProductInfo
        {
            get { return (TikTokProductInfo)GetValue(ProductInfoProperty); }
            set { SetValue(ProductInfoProperty, value); }
        }

        /// <summary>
        /// Each new assignment runs onProductSkuChange and regroups, but adding to or editing the
        /// existing sequence in place does not.
        /// </summary>
        public static readonly DependencyProperty ProductSkusProperty =
         DependencyProperty.Register("ProductSkus", typeof(IEnumerable<TikTokProductSku>), typeof(ProductSkuPriceControl), new PropertyMetadata(onProductSkuChange));

        public IEnumerable<TikTokProductSku> ProductSkus
        {
            get { return (IEnumerable<TikTokProductSku>)GetValue(ProductSkusProperty); }
            set { SetValue(ProductSkusProperty, value); }
        }

        /// <summary>
        /// PropertyMetadata needs a static callback, so this forwards to the instance method; a
        /// value of another type arrives there as null because of the as cast.
        /// </summary>
        private static void onProductSkuChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSkuPriceControl)d).onProductSkuChanged(e.NewValue as IEnumerable<TikTokProductSku>);
        }

        /// <summary>
        /// Only the first variant's SalesAttributes decide whether to group at all. For variants
        /// Red/S, Red/M and Blue/S the result is Red → [Red/S, Red/M] and Blue → [Blue/S].
        /// </summary>
        private void onProductSkuChanged(IEnumerable<TikTokProductSku> newValue)
        {
            if (newValue.IsEmptyAndGreaterThanZero())
            {
                Dictionary<TikTokSaleAttribute, TikTokProductSku[]> dictionary =
                    new Dictionary<TikTokSaleAttribute, TikTokProductSku[]>();
                if (newValue.FirstOrDefault().SalesAttributes.IsEmptyAndGreaterThanZero())
                {
                    // The anonymous-type key compares ValueName and ValueId by value, so separate
                    // attribute objects with equal name and id fall into one group.
                    foreach (var item in newValue.GroupBy(s => new { s.SalesAttributes[0].ValueName, s.SalesAttributes[0].ValueId }))
                    {
                        // The dictionary key is the attribute object of the group's first variant,
                        // not a new one.
                        dictionary.Add(item.FirstOrDefault().SalesAttributes[0], item.ToArray());
                    }
                }
                else
                {
                    // Without sales attributes, every variant goes under a single entry keyed by a
                    // fresh, empty attribute.
                    dictionary.Add(new TikTokSaleAttribute(), newValue.ToArray());
                }
                // SetCurrentValue changes the value without removing any binding set on
                // ProductSkusByGroups.
                SetCurrentValue(ProductSkusByGroupsProperty, dictionary);
            }
            else
            {
                SetCurrentValue(ProductSkusByGroupsProperty, null);
            }
        }
        /// <summary>
        /// Typed as object; it holds either the grouping dictionary built above or null.
        /// </summary>
        public static readonly DependencyProperty ProductSkusByGroupsProperty =
                DependencyProperty.Register("ProductSkusByGroups", typeof(object), typeof(ProductSkuPriceControl), new PropertyMetadata(null));

        public object ProductSkusByGroups
        {
            get { return GetValue(ProductSkusByGroupsProperty); }
            set { SetValue(ProductSkusByGroupsProperty, value); }
        }


        #region set sku image

        /// <summary>
        /// The clicked image's Tag carries the attribute whose SkuImg is changed. Only the first
        /// URL returned by the dialog is used, and cancelling leaves the image as it was.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Image sourceImg = (Image)sender;
            TikTokSaleAttribute tikTokSaleAttribute = sourceImg.Tag as TikTokSaleAttribute;
            NewAddImages selectImageWindow = new NewAddImages(null, OnlineShop);
            if (selectImageWindow.ShowDialog() == true)
            {
                tikTokSaleAttribute.SkuImg.ImgUrl = selectImageWindow.ImageUrls.FirstOrDefault();
                tikTokSaleAttribute.SkuImg.GetSize();
            }
        }
        /// <summary>
        /// Same flow as clicking the image, started from a hyperlink instead.
        /// </summary>
        private void ReplaceImage_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink sourceImg = (Hyperlink)sender;
            TikTokSaleAttribute tikTokSaleAttribute = sourceImg.Tag as TikTokSaleAttribute;
            NewAddImages selectImageWindow = new NewAddImages(null, OnlineShop);
            if (selectImageWindow.ShowDialog() == true)
            {
                tikTokSaleAttribute.SkuImg.ImgUrl = selectImageWindow.ImageUrls.FirstOrDefault();
                tikTokSaleAttribute.SkuImg.GetSize();
            }
        }
        /// <summary>
        /// Clears the image URL directly, with no dialog or confirmation.
        /// </summary>
        private void DeleteImage_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink sourceImg = (Hyperlink)sender;
            TikTokSaleAttribute tikTokSaleAttribute = sourceImg.Tag as TikTokSaleAttribute;
            tikTokSaleAttribute.SkuImg.ImgUrl = null;
        }

        #endregion

        /// <summary>
        /// The hyperlink's Tag picks the operation. The identifier-type case opens its own dialog
        /// and returns early. Every other case fills the BatchUpdate dialog with one label and one
        /// current value per variant, then writes the returned lines back in the same order.
        /// </summary>
        private void Barch_Clcik(object sender, RoutedEventArgs e)
        {
            var arg = sender as Hyperlink;
            if (arg.Tag.ToString() == "BatchEditIdentifierType")
            {
                BatchIdentityCodeType batchIdentityCodeType = new BatchIdentityCodeType();
                if (batchIdentityCodeType.ShowDialog() == true)
                {
                    foreach (TikTokProductSku item in ProductSkus)
                    {
                        // Variants whose Id is not empty keep their current identifier type.
                        if (item.Id.IsEmpty())
                        {
                            item.IdentifierCodeType = batchIdentityCodeType.SelectItem;
                        }
                    }
                }
                return;
            }
            // Both lists are filled in ProductSkus order, so dialog line i belongs to variant i.
            List<string> idTexts = new List<string>();
            List<string> content = new List<string>();
            foreach (TikTokProductSku item in ProductSkus)
            {
                if (item.SalesAttributes.IsEmptyAndGreaterThanZero())
                {
                    // The label joins all attribute value names with hyphens, e.g. "Red-M".
                    idTexts.Add(string.Join("-", item.SalesAttributes.Select(o => o.ValueName)));
                }
                else
                {
                    idTexts.Add("");
                }
                // A tag that matches no case adds nothing to content, so content can end up
                // shorter than idTexts.
                switch (arg.Tag.ToString())
                {
                    case "BatchEditSkuPrice":
                        content.Add(item.OriginalPrice.ToString());
                        break;
                    case "BatchEditSkuStock":
                        // The null-conditional chain yields null when the variant has no stock
                        // entry.
                        content.Add(item.StockInfo?.FirstOrDefault()?.AvailableStock.ToString());
                        break;
                    case "BatchEditSkuCode":
                        content.Add(item.SellerSku?.ToString());
                        break;
                    case "BatchEditIdentifierCode":
                        content.Add(item.IdentifierCode?.ToString());
                        break;
                }
            }
            BatchUpdate batchUpdate = new BatchUpdate(idTexts.ToList(), content.ToList(), true);
            if (batchUpdate.ShowDialog() == true)
            {
                // Returned lines are matched back to variants by position; pars counts the lines
                // used so far.
                string[] strings = batchUpdate.ContentText;
                int pars = 0;
                foreach (TikTokProductSku item in ProductSkus)
                {
                    // Once the lines run out, every remaining variant has the field reset. With
                    // three variants and two lines, the third variant's price becomes 0. pars is
                    // not advanced here, so all later variants land in this branch as well.
                    if (pars == strings.Count())
                    {

                        switch (arg.Tag.ToString())
                        {
                            case "BatchEditSkuPrice":
                                item.OriginalPrice = 0;
                                break;
                            case "BatchEditSkuStock":
                                // A variant without a stock entry is left as it is, here and in
                                // the parse branch below.
                                var stock = item.StockInfo?.FirstOrDefault();
                                if (stock != null)
                                    stock.AvailableStock = 0;
                                break;
                            case "BatchEditSkuCode":
                                item.SellerSku = null;
                                break;
                            case "BatchEditIdentifierCode":
                                // As with the identifier type, only variants with an empty Id are
                                // changed.
                                if (item.Id.IsEmpty())
                                {
                                    item.IdentifierCode = null;

                                }
                                break;
                        }
                        continue;
                    }
                    switch (arg.Tag.ToString())
                    {
                        case "BatchEditSkuPrice":
                            item.OriginalPrice = (strings[pars].ToDecimal(0));
                            break;
                        case "BatchEditSkuStock":
                            var stock = item.StockInfo?.FirstOrDefault();
                            if (stock != null)
                                stock.AvailableStock = (strings[pars].ToInt32(0));
                            break;
                        case "BatchEditSkuCode":
                            item.SellerSku = strings[pars];
                            break;
                        case "BatchEditIdentifierCode":
                            // The line is still consumed by pars++ when the Id is set, so later
                            // variants stay matched to their own lines.
                            if (item.Id.IsEmpty())
                            {
                                item.IdentifierCode = strings[pars];

                            }
                            break;
                    }

                    pars++;
                }
            }
        }

        /// <summary>
        /// The dialog's result is ignored; any effect comes from what the dialog does with
        /// ProductInfo.
        /// </summary>
        private void AutoSku_Click(object sender, RoutedEventArgs e)
        {
            AutoBuildSkuCode autoBuildSkuCode = new AutoBuildSkuCode(ProductInfo);
            autoBuildSkuCode.ShowDialog();
        }
    }
}
