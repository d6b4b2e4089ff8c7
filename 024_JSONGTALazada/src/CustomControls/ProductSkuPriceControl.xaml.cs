/*
 * A WPF user control that holds the SKU price entries of a product and a list of tax options as
 * dependency properties, and its click handlers edit those entries. Deleting an entry builds a new
 * read-only collection from a copy and sets it as the control's current value. The batch handlers
 * take the first entry as a template and copy its price, special price, dates, tax, stock or
 * status onto every entry in place. Editing prices opens an EditMuiltStiePrice dialog on the
 * clicked entry or on the first entry.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// ProductSkuPriceControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSkuPriceControl : UserControl
    {
        /// <summary>
        /// 可选税收类型
        /// </summary>
        public static readonly DependencyProperty TaxesProperty = DependencyProperty.Register("Taxes", typeof(System.Collections.ObjectModel.ReadOnlyCollection<string>), typeof(ProductSkuPriceControl), new PropertyMetadata(null));
        /// <summary>
        /// 产品SKU规格
        /// </summary>
        public static readonly DependencyProperty SkuPricesProperty = DependencyProperty.Register("SkuPrices", typeof(System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice>), typeof(ProductSkuPriceControl), new PropertyMetadata(null));
        /// <summary>
        /// 可选税收类型
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> Taxes
        {
            // The default from the registration metadata is null, so this returns null until a
            // value is set or bound.
            get { return (System.Collections.ObjectModel.ReadOnlyCollection<string>)GetValue(TaxesProperty); }
            set { SetValue(TaxesProperty, value); }
        }
        /// <summary>
        /// 产品SKU价格集合
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice> SkuPrices
        {
            // Also null by default, which is why the edit handlers test for null before use.
            get { return (System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice>)GetValue(SkuPricesProperty); }
            set { SetValue(SkuPricesProperty, value); }
        }
        public ProductSkuPriceControl()
        {
            InitializeComponent();
        }

        //删除变体
        private void DeleteVariant_Click(object sender, RoutedEventArgs e)
        {
            // The list is copied because a ReadOnlyCollection cannot be changed; the removal
            // happens on this copy.
            List<LazadaSkuPrice> skuPricesCopy = new List<LazadaSkuPrice>(SkuPrices);
            // Each row's ImageButton carries its own SKU entry in Tag, so this is the entry to
            // delete.
            LazadaSkuPrice tagObj = (sender as ImageButton).Tag as LazadaSkuPrice;
            // At least one entry must remain; with exactly one entry the user gets a message and
            // nothing is removed.
            if (skuPricesCopy.Count() > 1)
            {
                string promptPrefix = "确定删除(";
                string separator = "|";
                // The prompt lists the entry's attributes as name：value pairs joined by "|", e.g.
                // attributes Color=Red and Size=M give "Color：Red|Size：M".
                if (MessageBoxHelper.ConfirmYesNo(promptPrefix + string.Join(separator, tagObj?.SkuAttributes?.Select(x => x?.AttrName + "：" + x?.AttrValue)) + ")规格？删除后若需要重新添加请重新选择规格！"))
                {
                    skuPricesCopy.Remove(tagObj);
                    // SetCurrentValue changes the effective value without replacing a binding on
                    // SkuPrices, so a bound source keeps its link to this property.
                    this.SetCurrentValue(SkuPricesProperty, new System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice>(skuPricesCopy));
                }

            }
            else
            {
                MessageBoxHelper.ShowMessage("规格最少为 1 ;");
            }
        }
        //设置普通价格
        private void EditPrice_Click(object sender, RoutedEventArgs e)
        {
            LazadaSkuPrice skuPrice = (sender as ImageButton).Tag as LazadaSkuPrice;
            // The dialog edits the clicked entry itself; false here and true in the special-price
            // handler is the only difference, and the dialog result is not checked.
            if (SkuPrices != null && SkuPrices.Any())
            {
                EditMuiltStiePrice p = new EditMuiltStiePrice(skuPrice, false);
                p.ShowDialog();
            }
        }

        //设置特价
        private void EditSpecialPrice_Click(object sender, RoutedEventArgs e)
        {
            LazadaSkuPrice skuPrice = (sender as ImageButton).Tag as LazadaSkuPrice;
            if (SkuPrices != null && SkuPrices.Any())
            {
                new EditMuiltStiePrice(skuPrice, true).ShowDialog();
            }
        }

        //统一设置普通价格
        private void BatchPrice_Click(object sender, RoutedEventArgs e)
        {
            if (SkuPrices != null && SkuPrices.Any())
            {
                // The first entry is the template: the dialog edits it, and its values are spread
                // to the others only when the dialog returns true.
                bool? dialogview = new EditMuiltStiePrice(SkuPrices.FirstOrDefault(), false).ShowDialog();
                if (dialogview == true)
                {
                    var price = SkuPrices.FirstOrDefault();
                    // The loop also visits the first entry, which just receives its own values
                    // again.
                    foreach (LazadaSkuPrice item in SkuPrices)
                    {
                        item.Price = price.Price;
                        item.SpecialPrice = price.SpecialPrice;
                        // Country-level prices are copied only when both entries have such a list,
                        // and are matched by CountryCode; e.g. if the template has codes A and B
                        // and an entry has only A, only A is updated and nothing is added.
                        if (price.VenturesSkuPrice != null && item.VenturesSkuPrice != null)
                        {
                            foreach (LazadaVenturesSkuPrice venturesPrice in price.VenturesSkuPrice)
                            {
                                foreach (LazadaVenturesSkuPrice venturesItem in item.VenturesSkuPrice)
                                {
                                    if (venturesPrice.CountryCode == venturesItem.CountryCode)
                                    {
                                        venturesItem.Price = venturesPrice.Price;
                                        venturesItem.SpecialPrice = venturesPrice.SpecialPrice;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        //统一设置特价
        private void BatchSpecialPrice_Click(object sender, RoutedEventArgs e)
        {
            if (SkuPrices != null && SkuPrices.Any())
            {
                bool? dialogview = new EditMuiltStiePrice(SkuPrices.FirstOrDefault(), true).ShowDialog();
                if (dialogview == true)
                {
                    var price = SkuPrices.FirstOrDefault();
                    foreach (LazadaSkuPrice item in SkuPrices)
                    {
                        // Unlike the normal-price batch, only the special price is copied and each
                        // entry's normal price is left as it was.
                        item.SpecialPrice = price.SpecialPrice;
                        if (price.VenturesSkuPrice != null && item.VenturesSkuPrice != null)
                        {
                            foreach (LazadaVenturesSkuPrice venturesPrice in price.VenturesSkuPrice)
                            {
                                foreach (LazadaVenturesSkuPrice venturesItem in item.VenturesSkuPrice)
                                {
                                    if (venturesPrice.CountryCode == venturesItem.CountryCode)
                                    {
                                        venturesItem.SpecialPrice = venturesPrice.SpecialPrice;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        //统一设置特价时间
        private void BatchTime_Click(object sender, RoutedEventArgs e)
        {
            // No dialog is shown; whatever start and end times the first entry currently holds are
            // copied to every entry.
            var price = SkuPrices.FirstOrDefault();
            foreach (LazadaSkuPrice item in SkuPrices)
            {
                item.SpecialFromTime = price.SpecialFromTime;
                item.SpecialToTime = price.SpecialToTime;
            }
        }
        //统一设置税收
        private void BatchTaxes_Click(object sender, RoutedEventArgs e)
        {
            var price = SkuPrices.FirstOrDefault();
            foreach (LazadaSkuPrice item in SkuPrices)
            {
                // The first entry's tax value is assigned to every entry.
                item.Taxes = price.Taxes;
            }
        }
        //统一设置库存
        private void BatchStock_Click(object sender, RoutedEventArgs e)
        {
            var price = SkuPrices.FirstOrDefault();
            foreach (LazadaSkuPrice item in SkuPrices)
            {
                // Stock quantity of the first entry becomes the quantity of every entry.
                item.Quantity = price.Quantity;
            }
        }
        //生成批量
        private void BatchGener_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The generation dialog opens only when this extension check passes; otherwise the
                // user is told the count cannot be 0.
                if (SkuPrices.IsEmptyAndGreaterThanZero())
                {
                    new GenerateSku(SkuPrices).ShowDialog();
                    // Called after the dialog closes, whatever its result.
                    AppContext.CurrentShop.GetShopDBPath(true);

                }
                else
                {
                    MessageBoxHelper.ShowMessage("规格数量不能为0");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog or the shop call is shown as a message instead of
                // leaving the handler.
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        //统一有效状态
        private void StatusEnabled_Click(object sender, RoutedEventArgs e)
        {
            // Sets every entry active in place; the collection itself is not replaced.
            foreach (LazadaSkuPrice item in SkuPrices)
            {
                item.Status = true;
            }
        }
        //统一失效状态
        private void StatusDisabled_Click(object sender, RoutedEventArgs e)
        {
            // Sets every entry inactive in place, the counterpart of the handler above.
            foreach (LazadaSkuPrice item in SkuPrices)
            {
                item.Status = false;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
