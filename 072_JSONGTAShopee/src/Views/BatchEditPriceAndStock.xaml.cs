/*
 * Lets the user edit the prices and stocks of one product's variations in three ways. The first
 * sets every variation to one value. The second changes only variations whose attribute values are
 * ticked, using a chosen calculation mode. The third enters a price and stock for each value of a
 * single attribute. The window builds a ViewModel from the product and binds it as DataContext; on
 * OK the view model's Calc writes the results straight into the product's variation objects. A
 * saved setting decides whether OK then closes the dialog or clears the inputs so another round
 * can be entered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// BatchEditPriceAndStock.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditPriceAndStock : BaseWindow
    {
        #region 编辑类型

        /// <summary>
        /// The three edit modes; Calc dispatches on the selected one and
        /// cmbEditType_SelectionChanged shows the matching panel.
        /// </summary>
        private enum EditType
        {
            [System.ComponentModel.DataAnnotations.Display(Name = "全量修改")]
            ALL,
            [System.ComponentModel.DataAnnotations.Display(Name = "按条件修改")]
            Batch,
            [System.ComponentModel.DataAnnotations.Display(Name = "按属性修改")]
            Attr
        }
        #endregion

        #region 属性信息对象

        /// <summary>
        /// One variation attribute with the values the user can tick or fill in; built from the
        /// product in the ViewModel constructor.
        /// </summary>
        private class AttrInfo
        {
            public string Name { get; set; }
            public List<AttrValueInfo> Values { get; set; }
        }
        #endregion

        #region 属性值信息

        /// <summary>
        /// Per-value row state: IsSelected drives the Batch filter in CheckIsChanged, while Price
        /// and Stock hold the raw text typed for the Attr mode and are parsed only when Calc runs.
        /// </summary>
        private class AttrValueInfo : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public string Value { get; set; }

            private bool _isSelected;
            public bool IsSelected
            {
                get
                {
                    return _isSelected;
                }
                set
                {
                    // Raising PropertyChanged only on a real change still lets the select-all and
                    // invert links update the ticked boxes on screen.
                    if(_isSelected!=value)
                    {
                        _isSelected = value;
                        OnPropertyChanged("IsSelected");
                    }
                }
            }

            private string _price;
            public string Price
            {
                get
                {
                    return _price;
                }
                set
                {
                    if(_price!=value)
                    {
                        _price = value;
                        OnPropertyChanged("Price");
                    }
                }
            }

            private string _stock;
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
                        OnPropertyChanged("Stock");
                    }
                }
            }

        }
        #endregion

        #region 视图主视图模型

        /// <summary>
        /// Holds the input text and the chosen modes; every edit is written to the variations of
        /// the Product passed in, not to a copy.
        /// </summary>
        private class ViewModel:INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }


            public ShopeeProduct Product { get;private set; }

            private EditType _selectEditType;
            public EditType SelectEditType
            {
                get
                {
                    return _selectEditType;
                }
                set
                {
                    if(_selectEditType!=value)
                    {
                        _selectEditType = value;
                        OnPropertyChanged("SelectEditType");
                    }
                }
            }

            private bool _isSelected;
            public bool IsSelected
            {
                get
                {
                    return _isSelected;
                }
                set
                {
                    if(_isSelected!=value)
                    {
                        _isSelected = value;
                        OnPropertyChanged("IsSelected");
                    }
                }
            }

            /// <summary>
            /// Kept as text so that an empty or unparsable entry means this field is left unchanged
            /// in EditAll and EditBatch.
            /// </summary>
            private string _price;
            public string Price
            {
                get
                {
                    return _price;
                }
                set
                {
                    if(_price!=value)
                    {
                        _price = value;
                        OnPropertyChanged("Price");
                    }
                }
            }

            private string _stock;
            public string Stock
            {
                get
                {
                    return _stock;
                }
                set
                {
                    if(_stock!=value)
                    {
                        _stock = value;
                        OnPropertyChanged("Stock");
                    }
                }
            }

            private List<AttrInfo> _attrInfos;
            public List<AttrInfo> AttrInfos
            {
                get
                {
                    return _attrInfos;
                }
                set
                {
                    if(_attrInfos!=value)
                    {
                        _attrInfos = value;
                        OnPropertyChanged("AttrInfos");
                    }
                }
            }

            private AttrInfo _selectAttrInfo;
            public AttrInfo SelectAttrInfo
            {
                get
                {
                    return _selectAttrInfo;
                }
                set
                {
                    if(_selectAttrInfo!=value)
                    {
                        _selectAttrInfo = value;
                        OnPropertyChanged("SelectAttrInfo");
                    }
                }
            }

            private CalcMode _selectPriceCalcMode;
            public CalcMode SelectPriceCalcMode
            {
                get
                {
                    return _selectPriceCalcMode;
                }
                set
                {
                    if(_selectPriceCalcMode!=value)
                    {
                        _selectPriceCalcMode = value;
                        OnPropertyChanged("SelectPriceCalcMode");
                    }
                }
            }

            private CalcMode _selectStockCalcMode;
            public CalcMode SelectStockCalcMode
            {
                get
                {
                    return _selectStockCalcMode;
                }
                set
                {
                    if(_selectStockCalcMode!=value)
                    {
                        _selectStockCalcMode = value;
                        OnPropertyChanged("SelectStockCalcMode");
                    }
                }
            }

            /// <summary>
            /// IsSelected starts true and is then replaced by the stored setting. Attribute lists
            /// are built only when the product has variations; otherwise AttrInfos stays null and
            /// the stored setting is not read.
            /// </summary>
            public ViewModel(ShopeeProduct product)
            {
                IsSelected = true;
                Product = product;
                if(product.Variations!=null)
                {

                    List<AttrInfo> attrInfos = new List<AttrInfo>();
                    if(Product.VariationAttr!=null)
                    {
                        foreach (var arrt in Product.VariationAttr)
                        {
                            if(arrt!=null)
                            {
                                // Attributes that are null or have no values are left out of
                                // AttrInfos.
                                if (arrt.Values?.Any() == true)
                                {
                                    var vals = new List<AttrValueInfo>();
                                    foreach (var v in arrt.Values)
                                    {
                                        vals.Add(new AttrValueInfo {  Value=v.Value});
                                    }
                                    attrInfos.Add(new AttrInfo { Name = arrt.Name, Values = vals });
                                }
                            }
                        }
                    }

                    AttrInfos = attrInfos;

                    // Preselects the first attribute so the Attr mode has a target without any
                    // user action.
                    if(AttrInfos.Any())
                    {
                        SelectAttrInfo = AttrInfos.First();
                    }

                    // The stored text is what Ok_Click saves with bool.ToString, which
                    // Convert.ToBoolean reads back as "True" or "False".
                    var setting = SettingBLL.CreateInstance().GetSetting(SettingKeys.Gta_Shopee_BatchEditPriceAndStock_IsSelected);
                    if(!string.IsNullOrWhiteSpace(setting))
                    {
                        IsSelected = Convert.ToBoolean(setting);
                    }
                }

            }

            /// <summary>
            /// Dispatches to the edit for the chosen mode; Ok_Click calls it once per click.
            /// </summary>
            public void Calc()
            {
                switch(SelectEditType)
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
            /// Overwrites every variation directly and ignores the calculation modes. A field whose
            /// text fails to parse is skipped, so Price "" with Stock "20" sets each stock to 20
            /// and keeps all prices.
            /// </summary>
            private void EditAll()
            {
                double price;
                bool setPrice = double.TryParse(Price, out price);
                int stock;
                bool setStock = int.TryParse(Stock, out stock);
                foreach (var variation in Product.Variations)
                {
                    if(setPrice)
                    {
                        variation.Price = price;
                    }
                    if(setStock)
                    {
                        variation.Stock = stock;
                    }
                }
            }

            /// <summary>
            /// First collects the variations that pass the attribute filter. It then asks for
            /// confirmation, showing the count, before applying CalcHelper.Calc with the chosen
            /// price and stock modes to each of them.
            /// </summary>
            private void EditBatch()
            {
                List<ShopeeVariation> changedVariations = new List<ShopeeVariation>();

                foreach (var variation in Product.Variations)
                {
                    if (CheckIsChanged(variation.VariationValue1, variation.VariationValue2))
                    {
                        changedVariations.Add(variation);
                    }
                }

                // With no matching variation nothing is changed, and the user is told to tick
                // attribute values.
                if (changedVariations.Count > 0)
                {
                    double price;
                    bool setPrice = double.TryParse(Price, out price);
                    int stock;
                    bool setStock = int.TryParse(Stock, out stock);

                    // Declining the confirmation leaves every variation unchanged, but Ok_Click
                    // still carries on afterwards.
                    if (MessageBoxHelper.Confirm($"确定按勾选属性修改<B>{changedVariations.Count}</B>项的价格和库存？"))
                    {
                        foreach (var variation in changedVariations)
                        {
                            if (setPrice)
                            {
                                variation.Price = CalcHelper.Calc(variation.Price,SelectPriceCalcMode,price);
                            }
                            if (setStock)
                            {
                                variation.Stock = CalcHelper.Calc(variation.Stock, SelectStockCalcMode, stock);
                            }
                        }
                    }

                }
                else
                {
                    MessageBoxHelper.ShowMessage("请先选中属性");
                }
            }

            /// <summary>
            /// Decides whether a variation passes the Batch filter by testing its first value
            /// against the ticked values of AttrInfos[0] and its second value against those of
            /// AttrInfos[1].
            /// </summary>
            private bool CheckIsChanged(string variation1, string variation2)
            {
                // A variation whose first value is blank leaves the result false, so the second value is
                // never checked and the variation never matches.
                bool matches = false;
                if (!string.IsNullOrWhiteSpace(variation1))
                {
                    var selectedValues = AttrInfos[0].Values.Where(c => c.IsSelected).ToArray();
                    // No ticked value counts as no filter. With Red and Blue ticked, "Red" matches
                    // and "Green" does not; with nothing ticked, any value matches.
                    if (selectedValues.Length == 0 || selectedValues.Contains(v => v.Value == variation1))
                    {
                        matches = true;
                    }
                    else
                    {
                        matches = false;
                    }
                }

                // The second value is tested only after the first has matched, and a blank second
                // value keeps the first result.
                if (!string.IsNullOrWhiteSpace(variation2) && matches)
                {
                    var selectedValues = AttrInfos[1].Values.Where(c => c.IsSelected).ToArray();
                    if (selectedValues.Length == 0 || selectedValues.Contains(v => v.Value == variation2))
                    {
                        matches = true;
                    }
                    else
                    {
                        matches = false;
                    }
                }

                return matches;
            }

            /// <summary>
            /// Handles one attribute at a time: each of its values carries its own price and stock
            /// text, applied as plain overwrites to the variations that hold that value.
            /// </summary>
            private void EditAttr()
            {
                if (SelectAttrInfo == null)
                    return;
                foreach(var item in SelectAttrInfo.Values)
                {
                    // Parsing happens per value, so a row with an empty price but a stock entered
                    // updates only the stock.
                    double price;
                    bool setPrice = double.TryParse(item.Price, out price);
                    int stock;
                    bool setStock = int.TryParse(item.Stock, out stock);

                    // The selected attribute is matched by name against the first and second
                    // variation attributes to learn which variation value column to compare.
                    string varName1 = Product?.VariationAttr?[0]?.Name;
                    string varName2 = null;
                    if(Product.VariationAttr.Count>1)
                    {
                        varName2 = Product?.VariationAttr?[1]?.Name;
                    }
                    // Example: with attributes Color and Size and Size selected, the row for "M"
                    // changes every variation whose VariationValue2 is "M".
                    var changedVariations = Product.Variations.Where(s => SelectAttrInfo.Name == varName1 && s.VariationValue1 == item.Value
                                || SelectAttrInfo.Name == varName2 && s.VariationValue2 == item.Value);
                    foreach(var variation in changedVariations)
                    {
                        if(setPrice)
                        {
                            variation.Price = price;
                        }
                        if(setStock)
                        {
                            variation.Stock = stock;
                        }
                    }
                }
            }
        }
        #endregion

        #region 字段 _viewModel

        /// <summary>
        /// Shared by the OK handler, the edit-type handler and, through DataContext, the XAML
        /// bindings.
        /// </summary>
        private readonly ViewModel _viewModel;
        #endregion

        #region 构造函数 BatchEditPriceAndStock(ShopeeProduct product)

        public BatchEditPriceAndStock(ShopeeProduct product)
        {
            InitializeComponent();
            // The same instance serves as DataContext and as _viewModel, so the code-behind and
            // the bindings see the same state.
            DataContext = _viewModel = new ViewModel(product);

            cmbEditType.ItemsSource = Enum.GetValues(typeof(EditType));
            // Price and stock offer the same five calculation modes; only EditBatch uses them,
            // while EditAll and EditAttr overwrite.
            cmbPrice.ItemsSource = new CalcMode[] {  CalcMode.Override,CalcMode.Add,CalcMode.ReduceItem, CalcMode.ReducePercent, CalcMode.Increase};
            cmbStock.ItemsSource = new CalcMode[] { CalcMode.Override, CalcMode.Add, CalcMode.ReduceItem, CalcMode.ReducePercent, CalcMode.Increase };

        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The choice is saved before the edits run, so it persists even if Calc changes
            // nothing.
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.Gta_Shopee_BatchEditPriceAndStock_IsSelected, _viewModel.IsSelected.ToString());

            // Edits are applied here, before the dialog closes, so the product has already changed
            // whatever the dialog result turns out to be.
            _viewModel.Calc();
           


            // When IsSelected is true, OK closes the dialog; otherwise the dialog stays open for
            // another edit round.
            if (_viewModel.IsSelected)
            {
                DialogResult = true;
            }
            else
            {
                // Clearing the inputs keeps the applied values in the product. A second OK with
                // untouched fields then changes nothing, since empty text fails to parse.
                _viewModel.Price = string.Empty;
                _viewModel.Stock = string.Empty;

                // Only the per-value rows of the selected attribute are cleared, matching what
                // EditAttr read.
                if (_viewModel.SelectEditType == EditType.Attr && _viewModel.SelectAttrInfo != null)
                {
                    foreach (var item in _viewModel.SelectAttrInfo.Values)
                    {
                        item.Price = string.Empty;
                        item.Stock = string.Empty;
                    }
                }

                

            }



            

        }
        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// The hyperlink's Tag carries the AttrInfo whose values are all ticked; a Tag of any other
        /// type is ignored.
        /// </summary>
        private void AllSelect_Click(object sender, RoutedEventArgs e)
        {
            var attr = ((Hyperlink)sender).Tag as AttrInfo;
            if(attr!=null)
            {
                foreach(var v in attr.Values)
                {
                    v.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Inverts each tick of the tagged attribute rather than clearing it: ticked values become
        /// unticked and the others become ticked.
        /// </summary>
        private void UnSelect_Click(object sender, RoutedEventArgs e)
        {
            var attr = ((Hyperlink)sender).Tag as AttrInfo;
            if (attr != null)
            {
                foreach (var v in attr.Values)
                {
                    v.IsSelected = !v.IsSelected;
                }
            }
        }


        #endregion

        #region 事件处理

        /// <summary>
        /// Shows the panel for the mode held in the view model; the attribute-name combo box is
        /// visible only in Attr mode.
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

        #endregion
    }
}
