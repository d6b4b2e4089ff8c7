/*
 * Dialog for bulk-editing the price, compare price and inventory quantity of one product's
 * variants, in one of three modes picked from a combo box. The window builds a nested view model
 * from the product, which turns the product's option names and values into AttrInfo and
 * AttrValueInfo rows. Changing the mode swaps which of three input grids is visible. On OK the
 * chosen mode is saved as a setting and the view model writes the edit straight into the variant
 * objects. The dialog then closes with a true result only if the view model reports a change.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.Views
{
    /// <summary>
    /// BatchEditPriceAndStock.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditPriceAndStock : BaseWindow
    {
        /// <summary>
        /// Holds the inputs and performs the edit; it is also the DataContext, so bindings and the
        /// click handlers share one instance.
        /// </summary>
        private readonly ViewModel _viewModel;

        public BatchEditPriceAndStock(ShopifyProduct product)
        {
            InitializeComponent();
            DataContext = _viewModel = new ViewModel(product);
            
            #region init combox
            // Every EditType member is offered, in declaration order.
            cmbEditType.ItemsSource = Enum.GetValues(typeof(EditType));    
            // The price, compare-price and stock combos each get their own array of the same five
            // modes; the view model's calc modes are read only by EditBatch.
            cmbPrice.ItemsSource = new CalcMode[]
            {
                CalcMode.None,
                CalcMode.Add,
                CalcMode.Subtract,
                CalcMode.Multiply,
                CalcMode.Divide
            };
            cmbDisPrice.ItemsSource = new CalcMode[]
            {
                CalcMode.None,
                CalcMode.Add,
                CalcMode.Subtract,
                CalcMode.Multiply,
                CalcMode.Divide
            };
            cmbStock.ItemsSource = new CalcMode[]
            {
                CalcMode.None,
                CalcMode.Add,
                CalcMode.Subtract,
                CalcMode.Multiply,
                CalcMode.Divide
            };
            #endregion
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The mode is saved by its enum name before Calc runs, so it is stored even when the
            // edit is declined or changes nothing.
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.NotifyVariantEditType, _viewModel.SelectEditType.ToString());
            _viewModel.Calc();
            // In Batch mode Changed stays false when no variant matched or the confirm box was
            // declined, and the dialog then stays open.
            if (!_viewModel.Changed)
                return;
            // Setting DialogResult closes a window shown with ShowDialog and hands true back to
            // the caller.
            DialogResult = true;
            MessageBoxHelper.ShowMessage("修改成功");
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void AllSelect_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's Tag carries the AttrInfo row it belongs to; any other sender or Tag
            // is ignored.
            Hyperlink link = sender as Hyperlink;
            if (link != null)
            {
                AttrInfo ai = link.Tag as AttrInfo;
                if (ai != null)
                {
                    // IsSelected raises PropertyChanged, so bound controls refresh as the loop
                    // sets each value.
                    foreach (AttrValueInfo v in ai.Values)
                    {
                        v.IsSelected = true;
                    }
                }
            }
        }

        private void UnSelect_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = sender as Hyperlink;
            if (link != null)
            {
                AttrInfo ai = link.Tag as AttrInfo;
                if (ai != null)
                {
                    foreach (AttrValueInfo v in ai.Values)
                    {
                        // Inverts each value rather than clearing it: selected values become
                        // unselected and the rest become selected.
                        v.IsSelected = !v.IsSelected;
                    }
                }
            }
        }

        /// <summary>
        /// Shows exactly one input grid per mode; the attribute combo is visible only in Attr mode,
        /// where EditAttr works on the selected AttrInfo.
        /// </summary>
        private void cmbEditType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (_viewModel.SelectEditType)
            {
                case EditType.ALL:
                    allGrid.Visibility = Visibility.Visible;
                    batchGrid.Visibility = Visibility.Collapsed;
                    attrGrid.Visibility = Visibility.Collapsed;
                    cmbAttrName.Visibility = Visibility.Collapsed;
                    break;
                case EditType.Batch:
                    allGrid.Visibility = Visibility.Collapsed;
                    batchGrid.Visibility = Visibility.Visible;
                    attrGrid.Visibility = Visibility.Collapsed;
                    cmbAttrName.Visibility = Visibility.Collapsed;
                    break;
                case EditType.Attr:
                    allGrid.Visibility = Visibility.Collapsed;
                    batchGrid.Visibility = Visibility.Collapsed;
                    attrGrid.Visibility = Visibility.Visible;
                    cmbAttrName.Visibility = Visibility.Visible;
                    break;
            }
        }

        #region Class
        /// <summary>
        /// Binding source for the dialog; it copies option data from the product once, at
        /// construction, and later writes results into Product.Variants, so the caller sees the
        /// edits on the same product object.
        /// </summary>
        class ViewModel : System.ComponentModel.INotifyPropertyChanged
        {
            /// <summary>
            /// The event is backed by an explicit field so OnPropertyChanged can invoke it; field:
            /// NonSerialized keeps handlers out of binary serialization.
            /// </summary>
            [field: NonSerialized]
            private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
            private EditType _selectEditType;
            private string _price;
            private string _discountPrice;
            private string _stock;
            private List<AttrInfo> _attrInfos;
            private AttrInfo _selectAttrInfo;
            private CalcMode _selectPriceCalcMode;
            private CalcMode _selectDiscountCalcMode;
            private CalcMode _selectStockCalcMode;

            public ViewModel(ShopifyProduct product)
            {
                this.Product = product;
                // Option rows are built only when the product has a variant list; otherwise
                // AttrInfos stays null and SelectAttrInfo unset.
                if (product.Variants != null)
                {
                    List<AttrInfo> infos = new List<AttrInfo>();
                    if (this.Product.VariantOptions != null)
                    {                        
                        foreach (var item in this.Product.VariantOptions)
                        {
                            // Null options and options without values add no row.
                            if (item == null)
                                continue;
                            if (item.OptionValues?.Any() == true)
                            {
                                List<AttrValueInfo> values = new List<AttrValueInfo>();
                                foreach (var child in item.OptionValues)
                                {
                                    values.Add(new AttrValueInfo { Value = child.OptionValue });
                                }
                                // Rows follow VariantOptions order, and CheckIsChanged matches the
                                // i-th segment of a variant name against AttrInfos[i].
                                infos.Add(new AttrInfo { Name = item.OptionName, Values = values });
                            }
                        }
                    }                    
                    AttrInfos = infos;
                    if (AttrInfos.Any())
                    {
                        // The first option is preselected, so Attr mode has a row to work on
                        // before the user picks one.
                        SelectAttrInfo = AttrInfos.First();
                    }
                }
            }            

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    _propertyChanged += value;
                }

                remove
                {
                    _propertyChanged -= value;
                }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }


            public ShopifyProduct Product { get; private set; }

            /// <summary>
            /// Set only by Calc and EditBatch; Ok_Click closes the dialog with success only when it
            /// is true.
            /// </summary>
            public bool Changed { get; private set; }

            /// <summary>
            /// Each setter raises PropertyChanged only when the value differs, so assigning the
            /// current value does not notify bindings.
            /// </summary>
            public EditType SelectEditType
            {
                get
                {
                    return _selectEditType;
                }
                set
                {
                    if (_selectEditType != value)
                    {
                        _selectEditType = value;
                        OnPropertyChanged(nameof(SelectEditType));
                    }
                }
            }

            public string Price
            {
                get
                {
                    return _price;
                }
                set
                {
                    if (_price != value)
                    {
                        _price = value;
                        OnPropertyChanged(nameof(Price));
                    }
                }
            }

            public string DiscountPrice
            {
                get
                {
                    return _discountPrice;
                }
                set
                {
                    if (_discountPrice != value)
                    {
                        _discountPrice = value;
                        OnPropertyChanged(nameof(DiscountPrice));
                    }
                }
            }

            public string Stock
            {
                get
                {
                    return _stock;
                }
                set
                {
                    if (_stock != value)
                    {
                        _stock = value;
                        OnPropertyChanged(nameof(Stock));
                    }
                }
            }

            public List<AttrInfo> AttrInfos
            {
                get
                {
                    return _attrInfos;
                }
                set
                {
                    if (_attrInfos != value)
                    {
                        _attrInfos = value;
                        OnPropertyChanged(nameof(AttrInfos));
                    }
                }
            }

            public AttrInfo SelectAttrInfo
            {
                get
                {
                    return _selectAttrInfo;
                }
                set
                {
                    if (_selectAttrInfo != value)
                    {
                        _selectAttrInfo = value;
                        OnPropertyChanged(nameof(SelectAttrInfo));
                    }
                }
            }

            public CalcMode SelectPriceCalcMode
            {
                get
                {
                    return _selectPriceCalcMode;
                }
                set
                {
                    if (_selectPriceCalcMode != value)
                    {
                        _selectPriceCalcMode = value;
                        OnPropertyChanged(nameof(SelectPriceCalcMode));
                    }
                }
            }

            public CalcMode SelectDiscountCalcMode
            {
                get
                {
                    return _selectDiscountCalcMode;
                }
                set
                {
                    if (_selectDiscountCalcMode != value)
                    {
                        _selectDiscountCalcMode = value;
                        OnPropertyChanged(nameof(SelectDiscountCalcMode));
                    }
                }
            }

            public CalcMode SelectStockCalcMode
            {
                get
                {
                    return _selectStockCalcMode;
                }
                set
                {
                    if (_selectStockCalcMode != value)
                    {
                        _selectStockCalcMode = value;
                        OnPropertyChanged(nameof(SelectStockCalcMode));
                    }
                }
            }

            public void Calc()
            {
                // ALL and Attr always count as changed, even when no input parses; Batch starts
                // false and becomes true only after the user confirms inside EditBatch.
                Changed = SelectEditType != EditType.Batch;
                switch (SelectEditType)
                {
                    case EditType.ALL:
                        EditAll();
                        break;
                    case EditType.Batch:
                        EditBatch();
                        break;
                    case EditType.Attr:
                        EditAttr();
                        break;
                }
            }

            /// <summary>
            /// Absolute assignment: each field whose text parses is written to every variant, and
            /// an empty or non-numeric box leaves that field as it was. For example, Price "19.9"
            /// with Stock "" sets every variant's price to 19.9 and keeps all stock values.
            /// </summary>
            void EditAll()
            {
                bool isPrice = double.TryParse(Price, out var p);
                bool isDiscountPrice = double.TryParse(DiscountPrice, out var disp);
                // Stock must parse as an integer, so "5.5" leaves stock unchanged.
                bool isStock = int.TryParse(Stock, out var s);
                foreach (var item in Product.Variants)
                {
                    if (isPrice)
                        item.Price = p;
                    if (isDiscountPrice)
                        item.ComparePrice = disp;
                    if (isStock)
                        item.InventoryQuantity = s;
                }
            }
            /// <summary>
            /// Relative edit on matching variants: a variant is chosen when its name, split on "/"
            /// and line breaks, passes CheckIsChanged; each parsed input is then combined with the
            /// current field through CalcHelper using that field's CalcMode.
            /// </summary>
            void EditBatch()
            {
                List<ShopifyVariantInfo> items = new List<ShopifyVariantInfo>();
                foreach (ShopifyVariantInfo sv in Product.Variants)
                {
                    // RemoveEmptyEntries drops empty parts but keeps spaces, e.g. "Red / L" gives
                    // "Red " and " L"; CheckIsChanged trims each part before comparing.
                    string[] variation = sv.VariantName.Split(new string[] { "/", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (CheckIsChanged(variation))
                    {
                        items.Add(sv);
                    }
                }
                if (items.Count > 0)
                {
                    bool isPrice = double.TryParse(Price, out var p);
                    bool isStock = int.TryParse(Stock, out var s);
                    bool isDiscount = double.TryParse(DiscountPrice, out var d);
                    // Nothing is written until the user confirms; the count in the prompt is the
                    // number of matched variants.
                    if (MessageBoxHelper.Confirm(string.Format("确定按勾选属性修改<B>{0}</B>项的价格和库存？", items.Count)))
                    {
                        Changed = true;
                        foreach (ShopifyVariantInfo item in items)
                        {
                            // Fields whose input did not parse keep their value whatever CalcMode
                            // is selected.
                            if(isPrice)
                            {
                                item.Price = CalcHelper.Calc(item.Price, this.SelectPriceCalcMode, p, 2);
                            }
                            if (isDiscount)
                            {
                                item.ComparePrice = CalcHelper.Calc(item.ComparePrice, this.SelectDiscountCalcMode, d, 2);
                            }
                            if (isStock)
                            {
                                item.InventoryQuantity = CalcHelper.Calc(item.InventoryQuantity, this.SelectStockCalcMode, s);
                            }
                        }
                    }
                }
                else
                {
                    // Reached when no variant passes the filter, either because the selected
                    // values exclude them all or because a name has no non-blank segments.
                    MessageBoxHelper.ShowMessage("请先选中属性");
                }
            }
            /// <summary>
            /// Returns true when every non-blank segment i matches a selected value of
            /// AttrInfos[i], where an option with nothing selected accepts any segment. Example:
            /// Color {Red selected, Blue} and Size {S, L} with nothing selected; "Red / L" passes,
            /// while "Blue / L" fails at the first segment. With no selection anywhere every
            /// variant with a non-blank segment passes, and a name whose segments are all blank
            /// returns false.
            /// </summary>
            bool CheckIsChanged(string[] variation)
            {
                bool isValid = false;
                for (int i = 0; i < variation.Count(); i++)
                {
                    if (String.IsNullOrWhiteSpace(variation[i]))
                        continue;
                    var goods = AttrInfos[i].Values.Where(c => c.IsSelected == true).ToArray();
                    // The trimmed segment is compared with Value using ordinal, case-sensitive
                    // string equality.
                    if (goods.Length == 0 || goods.Contains(v => v.Value == variation[i].Trim()))
                    {
                        isValid = true;
                    }
                    else
                    {
                        isValid = false;
                        // Stops at the first mismatch, so a later matching segment cannot turn the
                        // result back to true.
                        return isValid;
                    }
                }
                return isValid;
            }
            /// <summary>
            /// Absolute edit per value of the selected option: each AttrValueInfo's own Price,
            /// DiscountPrice and Stock texts are parsed and written to every variant whose name
            /// contains that value as a substring. Values are processed in list order, so when one
            /// name contains two values, the later value's numbers overwrite the earlier ones.
            /// </summary>
            void EditAttr()
            {
                // Without a selected row, for example when the product has no options, nothing is
                // written, although Calc has already set Changed to true.
                if (SelectAttrInfo == null)
                    return;
                foreach (AttrValueInfo item in SelectAttrInfo.Values)
                {
                    bool isPrice = double.TryParse(item.Price, out var p);
                    bool isDiscount = double.TryParse(item.DiscountPrice, out var d);
                    bool isStock = int.TryParse(item.Stock, out var s);
                    var items = this.Product.Variants.Where(v => v.VariantName.Contains(item.Value));
                    foreach (ShopifyVariantInfo c in items)
                    {
                        if (isPrice)
                            c.Price = p;
                        if (isDiscount)
                            c.ComparePrice = d;
                        if (isStock)
                            c.InventoryQuantity = s;
                    }
                }
            }
        }
        /// <summary>
        /// One product option: its name and its values, in the order the product lists them.
        /// </summary>
        class AttrInfo
        {
            public string Name { get; set; }

            public List<AttrValueInfo> Values { get; set; }
        }
        /// <summary>
        /// One option value, with a selection flag used by Batch mode and its own price,
        /// compare-price and stock texts used by Attr mode; only IsSelected raises change
        /// notifications.
        /// </summary>
        class AttrValueInfo : System.ComponentModel.INotifyPropertyChanged
        {
            [field: NonSerialized]
            private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
            private bool _isSelected;

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    _propertyChanged += value;
                }

                remove
                {
                    _propertyChanged -= value;
                }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }

            public string Value { get; set; }

            public bool IsSelected
            {
                get
                {
                    return _isSelected;
                }
                set
                {
                    if (_isSelected != value)
                    {
                        _isSelected = value;
                        OnPropertyChanged(nameof(IsSelected));
                    }
                }
            }

            public string Price { get; set; }

            public string Stock { get; set; }

            public string DiscountPrice { get; set; }
        }
        /// <summary>
        /// The Display names are the labels for the three modes; Ok_Click saves the member name,
        /// not the label.
        /// </summary>
        enum EditType
        {
            [System.ComponentModel.DataAnnotations.Display(Name = "全量修改")]
            ALL,
            [System.ComponentModel.DataAnnotations.Display(Name = "按条件修改")]
            Batch,
            [System.ComponentModel.DataAnnotations.Display(Name = "按属性修改")]
            Attr
        }
        #endregion
    }
}
