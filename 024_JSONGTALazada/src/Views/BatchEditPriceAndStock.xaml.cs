/*
 * Dialog for editing the price, sale price and stock of a product's SKUs in one of three modes:
 * set every SKU, recalculate the SKUs that match ticked attribute values, or give each value of
 * one attribute its own figures. The constructor builds a private view model that groups the SKUs'
 * attribute values into AttrInfo/AttrValueInfo items bound by the XAML, and the mode combo
 * switches which input grid is visible. On OK the view model's Calc writes the results straight
 * into the LazadaSkuPrice objects of the product that was passed in, so the caller sees the
 * changes on that same object. A flag saved through SettingBLL decides whether OK closes the
 * dialog or clears the inputs for another round.
 */
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// BatchEditPriceAndStock.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditPriceAndStock : BaseWindow
    {
        #region Field

        /// <summary>
        /// Single view model created from the product; it is both the DataContext and the target
        /// the event handlers act on.
        /// </summary>
        private readonly ViewModel _viewModel;

        #endregion

        #region ctor

        public BatchEditPriceAndStock(LazadaProduct product)
        {
            InitializeComponent();
            _viewModel = new ViewModel(product);
            DataContext = _viewModel;
            // The mode combo lists every EditType value; the three calc-mode combos get the same
            // five CalcMode entries, which only the Batch mode applies.
            cmbEditType.ItemsSource = Enum.GetValues(typeof(EditType));
            cmbPrice.ItemsSource = new[] { CalcMode.Replace, CalcMode.Add, CalcMode.Subtract, CalcMode.Multiply, CalcMode.Divide };
            cmbSalePrice.ItemsSource = new[] { CalcMode.Replace, CalcMode.Add, CalcMode.Subtract, CalcMode.Multiply, CalcMode.Divide };
            cmbStock.ItemsSource = new[] { CalcMode.Replace, CalcMode.Add, CalcMode.Subtract, CalcMode.Multiply, CalcMode.Divide };
        }

        #endregion

        #region Event

        /// <summary>
        /// Applies the edit, then either closes the dialog or keeps it open with emptied inputs,
        /// depending on IsSelected.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The flag is stored before applying, so the next dialog opened starts with the same
            // choice even if the edit changes nothing.
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.AutoUpSelectedUncommitted, _viewModel.IsSelected.ToString());
            // Calc mutates the product's SKUs immediately; setting DialogResult afterwards only
            // closes the window and does not undo anything.
            _viewModel.Calc();
            //重置变量数据
            if (_viewModel.IsSelected)
            {
                // Setting DialogResult to true closes the modal window and reports success to the
                // caller.
                this.DialogResult = true;
            }
            else
            {
                // When the dialog stays open, the shared inputs are emptied so a following OK does
                // not apply the same values twice.
                _viewModel.Price = string.Empty;
                _viewModel.Stock = string.Empty;
                _viewModel.SalesPrice = string.Empty;
                // Per-value inputs exist only for the selected attribute in Attr mode; other
                // attributes' values keep whatever was typed into them.
                if (_viewModel.SelectEditType == EditType.Attr && _viewModel.SelectAttrInfo?.Values != null)
                {
                    foreach (var attr in _viewModel.SelectAttrInfo.Values)
                    {
                        attr.Price = string.Empty;
                        attr.SalePrice = string.Empty;
                        attr.Stock = string.Empty;
                    }
                }
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Ticks every value of the attribute carried in the clicked hyperlink's Tag, which drives
        /// the Batch matching in CheckIsChanged.
        /// </summary>
        private void AllSelect_Click(object sender, RoutedEventArgs e)
        {
            AttrInfo _tagInitem = (sender as Hyperlink).Tag as AttrInfo;
            if (_tagInitem != null)
            {
                foreach (AttrValueInfo valueInfo in _tagInitem.Values)
                {
                    valueInfo.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Flips each value's tick rather than clearing it, so with Red ticked and Blue not, one
        /// click leaves Blue ticked and Red not.
        /// </summary>
        private void UnSelect_Click(object sender, RoutedEventArgs e)
        {
            AttrInfo _tagInitem = (sender as Hyperlink).Tag as AttrInfo;
            if (_tagInitem != null)
            {
                foreach (AttrValueInfo valueInfo in _tagInitem.Values)
                {
                    valueInfo.IsSelected = !valueInfo.IsSelected;
                }
            }
        }

        /// <summary>
        /// Reads the mode from the view model instead of the event args, so it relies on
        /// SelectEditType already holding the new choice when this runs.
        /// </summary>
        private void cmbEditType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (_viewModel.SelectEditType)
            {
                case EditType.ALL:
                    allGrid.Visibility = Visibility.Visible;
                    batchGrid.Visibility = Visibility.Collapsed;
                    attrGrid.Visibility = Visibility.Collapsed;
                    // The attribute picker is only needed in Attr mode, where EditAttr works on
                    // SelectAttrInfo alone.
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
                default:
                    break;
            }
        }

        #endregion

        #region ViewModel

        /// <summary>
        /// Holds the inputs, chosen mode and attribute groups for the dialog and performs the edit
        /// on the product's SKUs.
        /// </summary>
        private class ViewModel : System.ComponentModel.INotifyPropertyChanged
        {
            #region Field

            private EditType _selectEditType;
            private string _price;
            private string _stock;
            private string _salesPrice;
            private List<AttrInfo> _attrInfos;
            private AttrInfo _selectAttrInfo;
            private CalcMode _selectPriceCalcMode;
            private CalcMode _selectSalePriceCalcMode;
            private CalcMode _selectStockCalcMode;
            /// <summary>
            /// Starts as true, so the dialog closes after OK unless a saved setting says otherwise.
            /// </summary>
            private bool _isSelected = true;

            #endregion

            #region ctor

            /// <summary>
            /// Groups SKU attribute values by position: SKUs (Red,S), (Red,M), (Blue,S) give Color
            /// with values Red and Blue and Size with values S and M.
            /// </summary>
            public ViewModel(LazadaProduct product)
            {
                Product = product;
                if (product.SkuPrices != null && product.SkuPrices.Any())
                {
                    var attrInfos = new List<AttrInfo>();
                    // The attribute count and names come from the first SKU; if its SkuAttributes
                    // is null the lifted comparison is false and no groups are built.
                    for (int i = 0; i < product.SkuPrices[0].SkuAttributes?.Count; i++)
                    {
                        var attrName = product.SkuPrices[0].SkuAttributes[i]?.AttrName;
                        // Takes the i-th attribute of every SKU, so the grouping assumes all SKUs
                        // list their attributes in the same order; Distinct removes repeated
                        // values.
                        var attrValues = product.SkuPrices.Select(s => s.SkuAttributes[i]?.AttrValue)?.Distinct();
                        attrInfos.Add(new AttrInfo()
                        {
                            Name = attrName,
                            Values = attrValues?.Select(s => new AttrValueInfo() { Value = s })?.ToList()
                        });
                    }
                    AttrInfos = attrInfos;
                    // The first group becomes the default for Attr mode, so the attribute picker
                    // starts with a selection.
                    if (AttrInfos.Any()) SelectAttrInfo = AttrInfos.First();

                    // The saved flag is read only when the product has SKUs; otherwise IsSelected
                    // keeps its default of true.
                    string setting = SettingBLL.CreateInstance().GetSetting(SettingKeys.AutoUpSelectedUncommitted);
                    // Convert.ToBoolean accepts the "True"/"False" text that Ok_Click writes with
                    // bool.ToString.
                    if (!string.IsNullOrWhiteSpace(setting)) IsSelected = Convert.ToBoolean(setting);
                }
            }

            #endregion

            /// <summary>
            /// When true, OK closes the dialog; when false, the dialog stays open with cleared
            /// inputs; the value is persisted on each OK.
            /// </summary>
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    if (_isSelected != value)
                    {
                        _isSelected = value;
                        OnPropertyChanged("IsSelected");
                    }
                }
            }

            #region INotifyPropertyChanged

            [field: NonSerialized]
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion

            #region Property

            /// <summary>
            /// The product whose SKU list every edit method changes in place.
            /// </summary>
            public LazadaProduct Product { get; private set; }

            public EditType SelectEditType
            {
                get { return _selectEditType; }
                set
                {
                    if (_selectEditType != value)
                    {
                        _selectEditType = value;
                        OnPropertyChanged("SelectEditType");
                    }
                }
            }

            public string Price
            {
                get { return _price; }
                set
                {
                    if (_price != value)
                    {
                        _price = value;
                        OnPropertyChanged("Price");
                    }
                }
            }

            public string Stock
            {
                get { return _stock; }
                set
                {
                    if (_stock != value)
                    {
                        _stock = value;
                        OnPropertyChanged("Stock");
                    }
                }
            }

            public string SalesPrice
            {
                get { return _salesPrice; }
                set
                {
                    if (_salesPrice != value)
                    {
                        _salesPrice = value;
                        OnPropertyChanged("SalesPrice");
                    }
                }
            }

            public List<AttrInfo> AttrInfos
            {
                get { return _attrInfos; }
                set
                {
                    if (_attrInfos != value)
                    {
                        _attrInfos = value;
                        OnPropertyChanged("AttrInfos");
                    }
                }
            }

            public AttrInfo SelectAttrInfo
            {
                get { return _selectAttrInfo; }
                set
                {
                    if (_selectAttrInfo != value)
                    {
                        _selectAttrInfo = value;
                        OnPropertyChanged("SelectAttrInfo");
                    }
                }
            }

            public CalcMode SelectPriceCalcMode
            {
                get { return _selectPriceCalcMode; }
                set
                {
                    if (_selectPriceCalcMode != value)
                    {
                        _selectPriceCalcMode = value;
                        OnPropertyChanged("SelectPriceCalcMode");
                    }
                }
            }

            public CalcMode SelectSalePriceCalcMode
            {
                get { return _selectSalePriceCalcMode; }
                set
                {
                    if (_selectSalePriceCalcMode != value)
                    {
                        _selectSalePriceCalcMode = value;
                        OnPropertyChanged("SelectSalePriceCalcMode");
                    }
                }
            }

            public CalcMode SelectStockCalcMode
            {
                get { return _selectStockCalcMode; }
                set
                {
                    if (_selectStockCalcMode != value)
                    {
                        _selectStockCalcMode = value;
                        OnPropertyChanged("SelectStockCalcMode");
                    }
                }
            }

            #endregion

            #region Method

            /// <summary>
            /// Dispatches to the edit routine for the chosen mode; any other value does nothing.
            /// </summary>
            public void Calc()
            {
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
                    default:
                        break;
                }
            }

            /// <summary>
            /// Overwrites the fields on every SKU, ignoring the calc modes; a field whose input is
            /// empty or not a number is left unchanged, e.g. Price "12.5" with empty Stock sets
            /// only Price.
            /// </summary>
            private void EditAll()
            {
                double price;
                bool p1 = double.TryParse(Price, out price);
                double salePrice;
                bool p2 = double.TryParse(SalesPrice, out salePrice);
                int stock;
                bool p3 = int.TryParse(Stock, out stock);
                // Inputs are parsed first, but nothing is written when the product has no SKU
                // list.
                if (Product.SkuPrices == null) return;
                foreach (var skuPrice in Product.SkuPrices)
                {
                    if (p1) skuPrice.Price = price;
                    if (p2) skuPrice.SpecialPrice = salePrice;
                    if (p3) skuPrice.Quantity = stock;
                }
            }

            /// <summary>
            /// Collects the SKUs that match the ticked attribute values, asks for confirmation with
            /// their count, then combines each SKU's current value with the input using the chosen
            /// calc mode.
            /// </summary>
            private void EditBatch()
            {
                if (Product.SkuPrices == null) return;
                List<LazadaSkuPrice> prices = new List<LazadaSkuPrice>();
                foreach (var skuPrice in Product.SkuPrices)//改变同一attr属性的条件
                {
                    // With no values ticked in any group, every SKU passes the check, so all of
                    // them are edited.
                    if (CheckIsChanged(skuPrice.SkuAttributes)) prices.Add(skuPrice);
                }
                // The "select attributes first" message appears only when no SKU passed the check.
                if (prices.Count > 0)
                {
                    double price;
                    bool p1 = double.TryParse(Price, out price);
                    double salePrice;
                    bool p2 = double.TryParse(SalesPrice, out salePrice);
                    int stock;
                    bool p3 = int.TryParse(Stock, out stock);
                    // Declining the confirmation leaves every SKU unchanged.
                    if (MessageBoxHelper.Confirm(string.Format("确定按勾选属性修改<B>{0}</B>项的价格和库存？", prices.Count)))
                    {
                        foreach (var skuPrice in prices)
                        {
                            if (p1) skuPrice.Price = CalcHelper.Calc(skuPrice.Price, SelectPriceCalcMode, price, 2);
                            if (p2)
                            {
                                // A SKU without a sale price keeps none; the calc mode is applied
                                // only to an existing SpecialPrice.
                                if (skuPrice.SpecialPrice.HasValue)
                                    skuPrice.SpecialPrice = CalcHelper.Calc(skuPrice.SpecialPrice.Value, SelectSalePriceCalcMode, salePrice, 2);
                            }
                            // Stock goes through the long overload of CalcHelper.Calc, with no
                            // rounding argument, unlike the two prices.
                            if (p3) skuPrice.Quantity = CalcHelper.Calc(skuPrice.Quantity, SelectStockCalcMode, (long)stock);
                        }
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("请先选中属性");
                }
            }

            /// <summary>
            /// Decides whether a SKU matches the ticks: every attribute it has must belong to a
            /// known group whose ticked values are either empty or include the SKU's value.
            /// </summary>
            private bool CheckIsChanged(System.Collections.ObjectModel.ReadOnlyCollection<LazadaAttribute> skuPropertyList)
            {
                if (skuPropertyList.IsEmptyAndGreaterThanZero())
                {
                    foreach (var skuProperty in skuPropertyList)
                    {
                        // Groups are matched by attribute name, so an attribute absent from
                        // AttrInfos makes the SKU fail.
                        var info = AttrInfos.FirstOrDefault(i => i.Name == skuProperty.AttrName);
                        if (info != null)
                        {
                            // Example: with Color ticked to Red only and nothing ticked in Size, a
                            // (Red,M) SKU passes both attributes and a (Blue,S) SKU fails on
                            // Color.
                            var selectedValues = info.Values.Where(c => c.IsSelected).ToArray();
                            //部分值未选中改变时
                            if (selectedValues.Length == 0 || selectedValues.Contains(v => v.Value == skuProperty.AttrValue)) continue;
                        }
                        // Reached when the group is missing or the SKU's value is not among the
                        // ticked ones.
                        return false;
                    }
                }
                // Returned when every attribute passed, and also when the extension check on the
                // list does not hold.
                return true;
            }

            /// <summary>
            /// 按属性
            /// </summary>
            private void EditAttr()
            {
                // Each value of the chosen attribute carries its own inputs, which replace the
                // fields of the SKUs having that value; no calc mode is used.
                if (SelectAttrInfo?.Values.IsEmptyAndGreaterThanZero() == true)
                {
                    foreach (var item in SelectAttrInfo.Values)
                    {
                        double price;
                        bool p1 = double.TryParse(item.Price, out price);
                        double salePrice;
                        bool p2 = double.TryParse(item.SalePrice, out salePrice);
                        int stock;
                        bool p3 = int.TryParse(item.Stock, out stock);
                        // Matches on both attribute name and value, so SKUs (Red,S) and (Red,M)
                        // both take the figures typed against Red.
                        var prices = Product.SkuPrices.Where(s => s.SkuAttributes.Contains(k => k.AttrName == SelectAttrInfo.Name && k.AttrValue == item.Value));
                        foreach (var skuPrice in prices)
                        {
                            // Only the fields whose text parsed are written; a value with empty
                            // inputs leaves its SKUs as they were.
                            if (p1) skuPrice.Price = price;
                            if (p2) skuPrice.SpecialPrice = salePrice;
                            if (p3) skuPrice.Quantity = stock;
                        }
                    }
                }
            }

            #endregion
        }

        #endregion

        #region 内部类

        /// <summary>
        /// One attribute group: the attribute name and its distinct values across all SKUs, built
        /// in the ViewModel constructor.
        /// </summary>
        private class AttrInfo
        {

            public string Name { get; set; }

            public List<AttrValueInfo> Values { get; set; }
        }

        /// <summary>
        /// One attribute value: its tick is used by Batch mode and its price, sale price and stock
        /// texts by Attr mode; change notification keeps the bound grid in step when handlers set
        /// them.
        /// </summary>
        private class AttrValueInfo : System.ComponentModel.INotifyPropertyChanged
        {
            public string Value { get; set; }

            private bool _isSelected;
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    if (_isSelected != value)
                    {
                        _isSelected = value;
                        OnPropertyChanged("IsSelected");
                    }
                }
            }

            private string _price;
            public string Price
            {
                get { return _price; }
                set
                {
                    if (_price != value)
                    {
                        _price = value;
                        OnPropertyChanged("Price");
                    }
                }
            }

            private string _salePrice;
            public string SalePrice
            {
                get { return _salePrice; }
                set
                {
                    if (_salePrice != value)
                    {
                        _salePrice = value;
                        OnPropertyChanged("SalePrice");
                    }
                }
            }

            private string _stock;
            public string Stock
            {
                get { return _stock; }
                set
                {
                    if (_stock != value)
                    {
                        _stock = value;
                        OnPropertyChanged("Stock");
                    }
                }
            }

            #region INotifyPropertyChanged

            [field: NonSerialized]
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion
        }

        /// <summary>
        /// The three edit modes; Calc and the visibility switch each handle all three.
        /// </summary>
        private enum EditType
        {
            [Display(Name = "全量修改")]
            ALL,
            [Display(Name = "按条件修改")]
            Batch,
            [Display(Name = "按属性修改")]
            Attr
        }

        #endregion
    }
}
