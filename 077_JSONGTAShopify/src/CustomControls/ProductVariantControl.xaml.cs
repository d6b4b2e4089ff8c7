/*
 * Edits a Shopify product's variant options and the variant rows built from them, inside a WPF
 * user control. Up to three options are held in VariantOption; handlers add, reorder and delete
 * options and fill them with values from a picker dialog. Generating expands the options' values
 * into every combination as VariantInfo rows and carries over fields from the previous rows. Other
 * handlers set or swap row images, copy the first row's fields to all other rows, and build SKUs
 * from a template through a callback handed to the GenerateSku window. Every change to either list
 * replaces the whole read-only collection, so bindings receive a new value rather than an in-place
 * edit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Shopify.ViewModel;
using JSON.GTA.Controls;
using JSON.GTA.Utilities;
using System.Text.RegularExpressions;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Views;

namespace JSON.GTA.Shopify.CustomControls
{
    /// <summary>
    /// ProductVariantControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductVariantControl : System.Windows.Controls.UserControl
    {

        #region  DependencyProperty
        /// <summary>
        /// Product is read only when the batch edit window is opened, which receives it as its
        /// argument.
        /// </summary>
        public static readonly DependencyProperty ProductProperty =
            DependencyProperty.Register("Product", typeof(ShopifyProduct), typeof(ProductVariantControl), new PropertyMetadata(null));

        public ShopifyProduct Product
        {
            get { return (ShopifyProduct)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }

        /// <summary>
        /// 依赖属性：VariantOption
        /// </summary>
        public static readonly System.Windows.DependencyProperty VariantOptionProperty =
            System.Windows.DependencyProperty.Register("VariantOption", typeof(ReadOnlyCollection<ShopifyVariantOption>), typeof(ProductVariantControl), new System.Windows.PropertyMetadata(null));
        public ReadOnlyCollection<ShopifyVariantOption> VariantOption
        {
            get { return (ReadOnlyCollection<ShopifyVariantOption>)GetValue(VariantOptionProperty); }
            set { SetValue(VariantOptionProperty, value); }
        }

        /// <summary>
        /// 依赖属性：VariantInfo
        /// </summary>
        public static readonly System.Windows.DependencyProperty VariantInfoProperty =
            System.Windows.DependencyProperty.Register("VariantInfo", typeof(ReadOnlyCollection<ShopifyVariantInfo>), typeof(ProductVariantControl), new System.Windows.PropertyMetadata(null));
        public ReadOnlyCollection<ShopifyVariantInfo> VariantInfo
        {
            get { return (ReadOnlyCollection<ShopifyVariantInfo>)GetValue(VariantInfoProperty); }
            set { SetValue(VariantInfoProperty, value); }
        }

        #endregion

        #region

        /// <summary>
        /// Shop read once from AppContext.CurrentShop when the control is built; it goes into every
        /// SelectImageEventArgs raised for image selection.
        /// </summary>
        private readonly OnlineShop _currentShop;
        #endregion

        public ProductVariantControl()
        {
            InitializeComponent();

            this._currentShop = AppContext.CurrentShop;
        }

        /// <summary>
        /// Copies the current options into a new list and appends one blank option, so the property
        /// is replaced rather than mutated.
        /// </summary>
        private void AddProperty_Click(object sender, RoutedEventArgs e)
        {
            var optionNewList = new List<ShopifyVariantOption>();
            if (VariantOption != null && VariantOption.Any())
            {
                optionNewList.AddRange(VariantOption);
            }

            //最多三个

            optionNewList.Add(new ShopifyVariantOption());

            // Any option without a label gets a default label by its position, for the first three
            // slots only; these labels are what DisplaySkuModels later exposes as SerialNames for
            // SKU template tokens.
            for (int i = 0; i < optionNewList.Count; i++)
            {
                if (String.IsNullOrWhiteSpace(optionNewList[i].OptionNumber))
                {
                    switch (i)
                    {
                        case 0:
                            optionNewList[i].OptionNumber = "规格一";
                            break;

                        case 1:
                            optionNewList[i].OptionNumber = "规格二";
                            break;

                        case 2:
                            optionNewList[i].OptionNumber = "规格三";
                            break;
                    }
                }
            }

            // The count is checked after labelling, so a fourth entry is rejected, the new list is
            // dropped and the property keeps its previous collection.
            if (optionNewList.Count > 3)
            {
                MessageBoxHelper.ShowMessage("规格项不能超过3个");
                return;
            }

            // SetCurrentValue changes the effective value without removing a binding set on the
            // property, so a two-way binding from the owner still works.
            this.SetCurrentValue(VariantOptionProperty, new ReadOnlyCollection<ShopifyVariantOption>(optionNewList));
        }

        /// <summary>
        /// The hyperlink's Tag must hold the option being edited. The picker is opened with that
        /// option's name, and on confirmation the picked values are merged into the option's value
        /// list.
        /// </summary>
        private void SelectPropertys_Click(object sender, RoutedEventArgs e)
        {
            var item = (((Hyperlink)sender).Tag as ShopifyVariantOption);
            var window = new SelectCommonProperty(item.OptionName);
            if (window.ShowDialog() == true)
            {
                // An existing option name is kept; the picker's name is used only when the option
                // has none yet.
                if (String.IsNullOrWhiteSpace(item.OptionName))
                {
                    item.OptionName = window.PropertyName;
                }

                List<ShopifyVariantOptionValue> valueList = new List<ShopifyVariantOptionValue>();
                if (item.OptionValues != null && item.OptionValues.Any())
                {
                    // Existing blank values are dropped. A picked value is added only if no
                    // existing value matches it after upper-casing, so picking "red" next to "Red"
                    // adds nothing. Picked values are not checked against each other.
                    valueList.AddRange(item.OptionValues.Where(s => !String.IsNullOrWhiteSpace(s.OptionValue)));
                    foreach (var pickedValue in window.Values)
                    {
                        if (!item.OptionValues.Contains(s => s.OptionValue.ToUpper() == pickedValue.ToUpper()))
                        {
                            valueList.Add(new ShopifyVariantOptionValue() { OptionValue = pickedValue });
                        }
                    }
                }
                else
                {
                    foreach (var pickedValue in window.Values)
                    {
                        valueList.Add(new ShopifyVariantOptionValue() { OptionValue = pickedValue });
                    }
                }
                item.OptionValues = new ReadOnlyCollection<ShopifyVariantOptionValue>(valueList);

                // OptionValue holds the values joined by commas, for example "Red,Blue";
                // judgePriceProperty tests this string, not the list.
                item.OptionValue = String.Join(",", item.OptionValues.Select(s => s.OptionValue));
            }
        }

        /// <summary>
        /// Moves the tagged option one place toward the front; the first option stays where it is,
        /// and the list is still reassigned.
        /// </summary>
        private void UpArrow_Click(object sender, RoutedEventArgs e)
        {
            var list = new List<ShopifyVariantOption>(VariantOption);
            var item = (((ImageButton)sender).Tag as ShopifyVariantOption);
            int index = list.IndexOf(item);
            if (index > 0)
            {
                list.Remove(item);
                list.Insert(index - 1, item);
            }
            this.SetCurrentValue(VariantOptionProperty, new ReadOnlyCollection<ShopifyVariantOption>(list));
        }

        /// <summary>
        /// Moves the tagged option one place toward the end when it is not already last.
        /// </summary>
        private void DownArrow_Click(object sender, RoutedEventArgs e)
        {
            var list = new List<ShopifyVariantOption>(VariantOption);
            var item = (((ImageButton)sender).Tag as ShopifyVariantOption);

            int index = list.IndexOf(item);
            if (index < list.Count - 1)
            {
                list.Remove(item);
                list.Insert(index + 1, item);
            }
            this.SetCurrentValue(VariantOptionProperty, new ReadOnlyCollection<ShopifyVariantOption>(list));
        }

        /// <summary>
        /// Removes the tagged option from a copy of the list; an empty or null list yields an empty
        /// collection.
        /// </summary>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var list = new List<ShopifyVariantOption>();
            var item = (((ImageButton)sender).Tag as ShopifyVariantOption);

            if (VariantOption != null && VariantOption.Any())
            {
                list.AddRange(VariantOption);
            }
            
            list.Remove(item);
            this.SetCurrentValue(VariantOptionProperty, new ReadOnlyCollection<ShopifyVariantOption>(list));
        }

        /// <summary>
        /// Rebuilds VariantInfo as every combination of option values. With no options the rows are
        /// cleared first, and validation then throws, so the user sees the error message.
        /// </summary>
        private void GeneratePriceProperty_Click(object sender, RoutedEventArgs e)
        {
            if (VariantOption == null || !VariantOption.Any())
            {
                this.SetCurrentValue(VariantInfoProperty, null);
            }

            // The previous rows are kept so values the user already entered can be carried into
            // the new rows.
            ReadOnlyCollection<ShopifyVariantInfo> Old = VariantInfo;

            try
            {
                {
                    //输入验证
                    judgePriceProperty(VariantOption);

                    List<ShopifyVariantInfo> newPrice = new List<ShopifyVariantInfo>();

                    // Options whose OptionValues is null are left out of the combination, so they
                    // add no segment to variant names.
                    var propertyList = VariantOption.Select(v => v.OptionValues).Where(o => o != null).ToList();

                    if (propertyList.Count > 0)
                    {
                        Descartes(propertyList, 0, newPrice, null);

                        if (Old != null && Old.Any())
                        {
                            foreach (var item in newPrice)
                            {
                                // Rows are matched by VariantName with spaces removed, so "Red /
                                // S" matches "Red/S". A matched row copies all its fields, image
                                // included.
                                var oldItem = Old.FirstOrDefault(s => s.VariantName?.Replace(" ", "") == item.VariantName?.Replace(" ", ""));

                                if (oldItem != null)
                                {
                                    item.Sku = oldItem.Sku;
                                    item.Barcode = oldItem.Barcode;
                                    item.Price = oldItem.Price;
                                    item.InventoryQuantity = oldItem.InventoryQuantity;
                                    item.Weight = oldItem.Weight;
                                    item.WeightUnit = oldItem.WeightUnit;
                                    item.RequiresShipping = oldItem.RequiresShipping;
                                    item.InventoryPolicy = oldItem.InventoryPolicy;
                                    item.ComparePrice = oldItem.ComparePrice;
                                    item.Image = oldItem.Image;
                                }
                                else
                                {
                                    // A new combination with no old match takes its defaults from
                                    // the first old row, but not its image.
                                    item.Sku = Old.ElementAt(0).Sku;
                                    item.Barcode = Old.ElementAt(0).Barcode;
                                    item.Price = Old.ElementAt(0).Price;
                                    item.InventoryQuantity = Old.ElementAt(0).InventoryQuantity;
                                    item.Weight = Old.ElementAt(0).Weight;
                                    item.WeightUnit = Old.ElementAt(0).WeightUnit;
                                    item.RequiresShipping = Old.ElementAt(0).RequiresShipping;
                                    item.InventoryPolicy = Old.ElementAt(0).InventoryPolicy;
                                    item.ComparePrice = Old.ElementAt(0).ComparePrice;
                                }
                            }
                        }

                        // Rows are assigned only when at least one option had values; otherwise
                        // VariantInfo keeps whatever it held.
                        this.SetCurrentValue(VariantInfoProperty, new ReadOnlyCollection<ShopifyVariantInfo>(newPrice));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Throws when there are no options, or when any named option has a null OptionValue
        /// string. All such names are collected into one message, one per line. An empty string
        /// passes.
        /// </summary>
        public void judgePriceProperty(ReadOnlyCollection<ShopifyVariantOption> VariantOption)
        {
            if (VariantOption == null || VariantOption.Count < 1)
            {
                throw new Exception("必须要有一项规格才能生成!");
            }

            var checkMessage = new List<string>();
            foreach (var item in VariantOption)
            {
                if (!String.IsNullOrWhiteSpace(item.OptionName) && item.OptionValue == null)
                {
                    checkMessage.Add(String.Format("规格名:{0}，规格值不能为空", item.OptionName));
                }
            }

            if (checkMessage.Count > 0)
            {
                throw new Exception(String.Join("\r\n", checkMessage));
            }
        }

        /// <summary>
        /// 递归做规格转列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="count"></param>
        /// <param name="result"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string Descartes(List<ReadOnlyCollection<ShopifyVariantOptionValue>> list, int count, List<ShopifyVariantInfo> result, string data)
        {
            // Recursive cartesian product over list from index count onward. data is the name
            // built so far, joined by "/". Example: [Red, Blue] and [S, M] add rows named Red/S,
            // Red/M, Blue/S and Blue/M to result, in that order.
            string loopResultData = data;
            var glistvalue = list[count];
            if (glistvalue != null)
            {
                foreach (ShopifyVariantOptionValue s in glistvalue)
                {
                    // Not the last level: extend the prefix with this value and recurse into the
                    // next collection.
                    if ((count + 1) < list.Count)
                    {
                        if (string.IsNullOrWhiteSpace(data))
                        {
                            var d = s.OptionValue;
                            loopResultData += Descartes(list, count + 1, result, d);
                        }
                        else
                        {
                            var d = String.Join("/", data, s.OptionValue);
                            loopResultData += Descartes(list, count + 1, result, d);
                        }
                    }
                    else
                    {
                        // Last level: each value completes one name and one row. An empty
                        // collection at any level yields no rows for that branch.
                        if (string.IsNullOrWhiteSpace(data))
                        {
                            result.Add(new ShopifyVariantInfo() { VariantName = s.OptionValue });
                        }
                        else
                        {
                            result.Add(new ShopifyVariantInfo() { VariantName = String.Join("/", data, s.OptionValue) });
                        }
                    }
                }
            }
            return loopResultData;
        }

        /// <summary>
        /// Raised to ask the host for images; the handler fills Images or sets Cancel on the args.
        /// </summary>
        public event EventHandler<SelectImageEventArgs> SelectImage;

        /// <summary>
        /// Returns the first image the handler supplied. It returns null when no handler is
        /// attached, when the request is cancelled, or when Images is null.
        /// </summary>
        private string OnSelectImages(SelectImageType type)
        {
            if (SelectImage != null)
            {
                var newEventArgs = new SelectImageEventArgs(_currentShop, type);

                SelectImage.Invoke(this, newEventArgs);
                if (!newEventArgs.Cancel && newEventArgs.Images != null)
                {
                    return newEventArgs.Images.FirstOrDefault();
                }
            }
            return null;
        }

        /// <summary>
        /// The button's Tag must be the variant row; its image is replaced only when a non-blank
        /// URL comes back.
        /// </summary>
        private void selectLocalImage_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_PriceSelectLocalImage);
            var url = OnSelectImages(SelectImageType.Local);
            if (!string.IsNullOrWhiteSpace(url))
            {
                ((ShopifyVariantInfo)((ImageButton)sender).Tag).Image = ShopifyImage.Create(url);
            }
        }

        private void selectOnlineImage_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_PriceSelectOnlineImage);
            var url = OnSelectImages(SelectImageType.Online);
            if (!string.IsNullOrWhiteSpace(url))
            {
                ((ShopifyVariantInfo)((ImageButton)sender).Tag).Image = ShopifyImage.Create(url);
            }
        }

        /// <summary>
        /// Clears the image of the row held in the button's Tag.
        /// </summary>
        private void removeImage_Click(object sender, RoutedEventArgs e)
        {
            ((ShopifyVariantInfo)((ImageButton)sender).Tag).Image = null;
        }

        /// <summary>
        /// Starts a move drag whose payload is the image's Tag; Image_Drop reads it back as a
        /// ShopifyVariantInfo.
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                var image = (JSON.GTA.Controls.Image)sender;
                if (image.Tag != null)
                {
                    DragDrop.DoDragDrop(image, image.Tag, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Swaps images between the dragged row and the row bound to the drop target. Dropping on
        /// the same row, or a payload that is not a row, does nothing.
        /// </summary>
        private void Image_Drop(object sender, DragEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_ImageDrop);
            ShopifyVariantInfo target = null;

            var sourceImage = e.Data.GetData(typeof(ShopifyVariantInfo)) as ShopifyVariantInfo;

            var targetImage = (JSON.GTA.Controls.Image)sender;

            if (targetImage.DataContext is ShopifyVariantInfo)
            {
                target = targetImage.DataContext as ShopifyVariantInfo;
            }

            if (sourceImage != null && target != null && sourceImage != target)
            {
                //交换
                var tempImage = target.Image;
                target.Image = sourceImage.Image;
                sourceImage.Image = tempImage;
            }
        }

        /// <summary>
        /// Watermarking is allowed only for images whose completed URL is an absolute file URI. Web
        /// images and unparsable addresses are refused and the box is unchecked.
        /// </summary>
        private void waterMark_Checked(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_WaterMark);
            var checkbox = ((CheckBox)sender);
            var image = checkbox.Tag as ShopifyImage;
            try
            {
                if (checkbox.IsChecked == true && image != null)
                {
                    var uri = StringUtility.CompletionUri(image.ImageUrl);
                    Uri newUri;
                    if (Uri.TryCreate(uri, UriKind.Absolute, out newUri))
                    {
                        if (!newUri.IsFile)
                        {
                            MessageBoxHelper.ShowMessage("网络图片不能添加水印！");
                            checkbox.IsChecked = false;
                        }
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("无效的图片地址，不能加水印");
                        checkbox.IsChecked = false;
                    }
                }
            }
            finally
            {
                // The finally block always copies the box's final state into IsWatermark,
                // including after a refusal or an exception.
                if (image != null)
                {
                    image.IsWatermark = checkbox.IsChecked == true;
                }
            }
        }

        /// <summary>
        /// Copies the first row's SKU to every other row; with zero or one row nothing changes. The
        /// batch handlers below follow the same pattern for other fields.
        /// </summary>
        private void BatchSku_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchSku);
            if (VariantInfo != null)
            {
                if (VariantInfo.Count > 1)
                {
                    for (int i = 1; i < VariantInfo.Count; i++)
                    {
                        VariantInfo[i].Sku = VariantInfo.First().Sku;
                    }
                }
            }
        }

        private void BatchBarcode_Click(object sender, RoutedEventArgs e)
        {
            // Same first-row copy, applied to Barcode.
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchBarcode);
            if (VariantInfo != null)
            {
                if (VariantInfo.Count > 1)
                {
                    for (int i = 1; i < VariantInfo.Count; i++)
                    {
                        VariantInfo[i].Barcode = VariantInfo.First().Barcode;
                    }
                }
            }
        }

        private void BatchStock_Click(object sender, RoutedEventArgs e)
        {
            // Same first-row copy, applied to InventoryQuantity.
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchStock);

            if (VariantInfo != null)
            {
                if (VariantInfo.Count > 1)
                {
                    for (int i = 1; i < VariantInfo.Count; i++)
                    {
                        VariantInfo[i].InventoryQuantity = VariantInfo.First().InventoryQuantity;
                    }
                }
            }
        }

        private void BatchPolicy_Click(object sender, RoutedEventArgs e)
        {
            // Same first-row copy, applied to InventoryPolicy.
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchPolicy);

            if (VariantInfo != null)
            {
                if (VariantInfo.Count > 1)
                {
                    for (int i = 1; i < VariantInfo.Count; i++)
                    {
                        VariantInfo[i].InventoryPolicy = VariantInfo.First().InventoryPolicy;
                    }
                }
            }
        }

        private void BatchPrice_Click(object sender, RoutedEventArgs e)
        {
            // Same first-row copy, applied to Price.
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchPrice);

            if (VariantInfo != null)
            {
                if (VariantInfo.Count > 1)
                {
                    for (int i = 1; i < VariantInfo.Count; i++)
                    {
                        VariantInfo[i].Price = VariantInfo.First().Price;
                    }
                }
            }
        }

        private void BatchComparePrice_Click(object sender, RoutedEventArgs e)
        {
            // Same first-row copy, applied to ComparePrice.
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchComparePrice);

            if (VariantInfo != null)
            {
                if (VariantInfo.Count > 1)
                {
                    for (int i = 1; i < VariantInfo.Count; i++)
                    {
                        VariantInfo[i].ComparePrice = VariantInfo.First().ComparePrice;
                    }
                }
            }
        }

        private void BatchShipping_Click(object sender, RoutedEventArgs e)
        {
            // Same first-row copy, applied to RequiresShipping.
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchShipping);

            if (VariantInfo != null)
            {
                if (VariantInfo.Count > 1)
                {
                    for (int i = 1; i < VariantInfo.Count; i++)
                    {
                        VariantInfo[i].RequiresShipping = VariantInfo.First().RequiresShipping;
                    }
                }
            }
        }

        private void BatchWeight_Click(object sender, RoutedEventArgs e)
        {
            // Weight and its unit are copied together, so each value keeps the unit it was entered
            // in.
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchWeight);
            if (VariantInfo != null)
            {
                if (VariantInfo.Count > 1)
                {
                    for (int i = 1; i < VariantInfo.Count; i++)
                    {
                        VariantInfo[i].Weight = VariantInfo.First().Weight;
                        VariantInfo[i].WeightUnit = VariantInfo.First().WeightUnit;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the chosen images, in order, to rows that have no image yet. Example: three such
        /// rows and two URLs fill the first two rows; extra URLs are ignored.
        /// </summary>
        private void AddImages_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_ImportImage);
            var window = new SelectLocalOrNetworkImage() { };

            if (window.ShowDialog() == true)
            {
                var urls = window.Value;
                if (VariantInfo != null)
                {
                    var list = VariantInfo.Where(s => s.Image == null);
                    if (list != null && list.Count() > 0)
                    {
                        if (urls.Length > 0)
                        {
                            var variantList = list.ToArray();
                            for (int i = 0; i < variantList.Length; i++)
                            {
                                if (urls.Length > i)
                                {
                                    variantList[i].Image = ShopifyImage.Create(urls[i]);
                                }

                            }
                        }
                    }
                }
            }
        }

        private void ClearImages_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_ClearAllImage);
            // Clears every row's image only after the user confirms.
            if (VariantInfo != null && VariantInfo.Count > 0 && MessageBoxHelper.ConfirmYesNo("确定清空所有图片！"))
            {
                foreach (var item in VariantInfo)
                {
                    item.Image = null;
                }
            }
        }

        /// <summary>
        /// Opens the SKU generator with a flat model of the options and passes ConvertMethods as
        /// the callback that writes SKUs back into the rows.
        /// </summary>
        private void GenerateSku_Click(object sender, RoutedEventArgs e)
        {
            if (VariantOption != null && VariantOption.Count() > 0)
            {
                new GenerateSku(DisplaySkuModels(VariantOption), this.ConvertMethods).ShowDialog();
            }
            else
            {
                MessageBoxHelper.ShowMessage("请先填写规格");
            }
        }

        /// <summary>
        /// Maps each option to a model: OptionName becomes Names, the position label becomes
        /// SerialNames, and each value becomes an entry whose Name and Value are both the value
        /// text.
        /// </summary>
        public DisplaySkuModel[] DisplaySkuModels(ReadOnlyCollection<ShopifyVariantOption> variantOption)
        {
            var options = new List<DisplaySkuModel>();
            foreach (var p in variantOption)
            {
                var option = new DisplaySkuModel();
                option.Names = p.OptionName;
                option.SerialNames = p.OptionNumber;
                var pvs = new List<DisplaySkuModelValue>();
                if (p.OptionValues != null)
                {
                    if (p.OptionValues?.Count > 0)
                    {
                        foreach (var pv in p.OptionValues)
                        {
                            var pva = new DisplaySkuModelValue();
                            pva.Name = pva.Value = pv.OptionValue;
                            pvs.Add(pva);
                        }
                    }
                }

                option.Values = pvs?.ToArray();

                options.Add(option);
            }

            return options.ToArray();
        }

        /// <summary>
        /// Runs on the UI dispatcher because it sets Sku on bound rows. The lambda's arguments are
        /// the same four parameters passed through Invoke.
        /// </summary>
        public void ConvertMethods(string BuildFormat,
            ReadOnlyCollection<DisplaySkuModel> displaySkuModels, int start, string format)
        {
            Application.Current.Dispatcher.Invoke(new Action<string, ReadOnlyCollection<DisplaySkuModel>, int, string>
                ((ags1, ags2, ags3, ags4) =>
                {
                    var itemAttrValues = new List<DisplaySkuModelValue>();
                    // Flattens all option values, so each part of a variant name can be looked up
                    // by its text.
                    foreach (var item in ags2)
                    {
                        itemAttrValues.AddRange(item.Values);
                    }
                    foreach (var item in VariantInfo)
                    {
                        var buildStr = ags1;
                        if (item.VariantName != null)
                        {
                            // Splits a name such as "Red/S" into its parts. Each part that matches
                            // a value replaces the "[label]" token of the option owning that
                            // value, found by reference through Values.Contains.
                            var properties = item.VariantName.Split(new[] { "\r\n", "/" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var property in properties)
                            {
                                var attrValueItem = itemAttrValues != null ? itemAttrValues.FirstOrDefault(av => av.Name.Trim() == property.Trim()) : null;
                                if (attrValueItem != null)
                                {
                                    buildStr = buildStr.Replace(string.Format("[{0}]", displaySkuModels.FirstOrDefault(o => o.Values.Contains(attrValueItem)).SerialNames), attrValueItem.Value);
                                }
                            }
                        }
                        // The counter is incremented before use, so ags3 - 1 gives the current
                        // row's number. With start 1 and format "000", the rows get 001, 002 and
                        // so on in row order.
                        ags3++;

                        // Every "[digits,digits]" token becomes the formatted counter. CJK
                        // ideographs, the listed symbols and the double quote are then removed,
                        // and finally any bracketed token without a hyphen is dropped and spaces
                        // are stripped.
                        buildStr = Regex.Replace(buildStr, @"\[\d+,\d+\]", String.Format("{0:" + ags4 + "}", ags3 - 1));
                        buildStr = Regex.Replace(buildStr, @"[\u4e00-\u9fa5]", "");
                        buildStr = Regex.Replace(buildStr, @"[&*^%$#@\x22]+", "");
                        item.Sku = Regex.Replace(buildStr, @"\[[^\]-]+\]", "").Replace(" ", "");
                    }
                }), BuildFormat, displaySkuModels, start, format);
        }

        /// <summary>
        /// Opens the batch price and stock editor on the bound product and waits until it closes.
        /// </summary>
        private void BatchEdit_Click(object sender, RoutedEventArgs e)
        {
            new BatchEditPriceAndStock(this.Product).ShowDialog();
        }
    }
}
