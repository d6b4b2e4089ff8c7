/*
 * Runs a dialog that rewrites the original price and available stock of a TikTok product's SKUs in
 * one of three modes: every SKU at once, SKUs filtered by ticked attribute values, or per value of
 * one chosen attribute. The window builds a ViewModel that groups the SKUs' sales attributes into
 * AttrInfo and AttrValueInfo trees, and restores the last edit mode and save-and-close choice from
 * SettingBLL. On OK, the window saves both choices and calls Calc, which dispatches on
 * SelectEditType and writes straight into the product's SKU objects. It then either closes with
 * DialogResult true or clears the inputs for another round.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.Entity;
using Domain = System.ComponentModel.DataAnnotations;

namespace JSON.GTA.TikTok.Views
{
    public partial class BatchEditPriceAndStock
    {
        /// <summary>
        /// Serves as the XAML DataContext; the handlers read the chosen mode and typed inputs from
        /// it rather than from the controls.
        /// </summary>
        private readonly ViewModel _viewModel;

        public BatchEditPriceAndStock(TikTokProductInfo product)
        {
            this.InitializeComponent();

            // The ViewModel constructor reads the saved settings, so SelectEditType already holds
            // its restored value when the bindings attach.
            this.DataContext = _viewModel=new ViewModel(product);

            // A product with a single SKU that has no sales attributes offers only whole-product
            // editing, since there is nothing to filter or group by; the ViewModel constructor
            // forces ALL under the same test.
            if (product.SkuInfo.Length == 1 && !product.SkuInfo[0].SalesAttributes.IsEmptyAndGreaterThanZero())
            {
                // A new EditType[1] holds one default element, which is ALL, the first enum
                // member.
                this.cmbEditType.ItemsSource = new EditType[1];
            }
            else
            {
                this.cmbEditType.ItemsSource = Enum.GetValues(typeof(EditType));
            }
            // Both pickers offer the same five arithmetic modes, but only Batch editing uses them;
            // ALL and Attr always assign the typed value.
            this.cmbPrice.ItemsSource = new CalcMode[] {CalcMode.Replace, CalcMode.Add, CalcMode.Subtract, CalcMode.Multiply, CalcMode.Divide};
            this.cmbStock.ItemsSource = new CalcMode[] { CalcMode.Replace, CalcMode.Add, CalcMode.Subtract, CalcMode.Multiply, CalcMode.Divide };
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Both settings are saved before Calc runs, so the chosen mode and close option
            // persist even when Calc throws and the dialog stays open.
            SettingBLL.CreateInstance().SaveSetting(this._viewModel.ProductPriceBatch, this._viewModel.SelectEditType.ToString());
            SettingBLL.CreateInstance().SaveSetting(this._viewModel.SaveAndCloseSettings, this._viewModel.IsSelected.ToString());
            try
            {
                // Any exception from the edit is shown as its message and returns here, so the
                // dialog neither closes nor clears its inputs.
                this._viewModel.Calc();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
                return;
            }
            // IsSelected is the save-and-close option: when set, DialogResult true closes the
            // dialog with the product already modified in place.
            if (this._viewModel.IsSelected)
            {
                this.DialogResult = true;
            }
            else
            {
                // With the dialog left open, the typed values are cleared; in Batch mode a
                // leftover value would otherwise be applied again, on the next OK, to SKUs that
                // were already changed.
                this._viewModel.Price = string.Empty;
                this._viewModel.Stock = string.Empty;
                // Only the selected attribute's per-value cells are cleared; cells typed under
                // another attribute keep their text.
                if (this._viewModel.SelectEditType == EditType.Attr)
                {
                    foreach (var attr in this._viewModel.SelectAttrInfo.Children)
                    {
                        attr.Price = string.Empty;
                        attr.Stock = string.Empty;
                    }
                }
            }

            MessageBoxHelper.ShowMessage("修改成功");
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it and returns false
            // to the caller.
            this.DialogResult = false;
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void AllSelect_Click(object sender, RoutedEventArgs e)
        {
            // Each attribute group's link carries its AttrInfo in Tag; a Tag of any other type
            // gives null, and the click then does nothing.
            var dataContext = ((System.Windows.Documents.Hyperlink)sender).Tag as AttrInfo;
            if (dataContext != null)
            {
                foreach (var expression in dataContext.Children)
                {
                    // Going through the IsSelected property raises PropertyChanged, so the bound
                    // check boxes update.
                    expression.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 反选
        /// </summary>
        private void UnSelect_Click(object sender, RoutedEventArgs e)
        {
            var dataContext = ((System.Windows.Documents.Hyperlink) sender).Tag as AttrInfo;
            if (dataContext != null)
            {
                foreach (var expression in dataContext.Children)
                {
                    // Each value is inverted on its own, so ticked values become unticked and
                    // unticked ones become ticked.
                    expression.IsSelected = !expression.IsSelected;
                }
            }
        }

        /// <summary>
        /// 修改模式
        /// </summary>
        private void cmbEditType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Exactly one input panel is shown per mode, and the attribute picker appears only in
            // Attr mode; Hidden, unlike Collapsed, keeps the hidden panels' layout space.
            switch (this._viewModel.SelectEditType)
            {
                case EditType.ALL:
                    this.allGrid.Visibility = Visibility.Visible;
                    this.batchGrid.Visibility = Visibility.Hidden;
                    this.attrGrid.Visibility = Visibility.Hidden;
                    this.cmbAttrName.Visibility = Visibility.Hidden;
                    break;
                case EditType.Batch:
                    this.allGrid.Visibility = Visibility.Hidden;
                    this.batchGrid.Visibility = Visibility.Visible;
                    this.attrGrid.Visibility = Visibility.Hidden;
                    this.cmbAttrName.Visibility = Visibility.Hidden;
                    break;
                case EditType.Attr:
                    this.allGrid.Visibility = Visibility.Hidden;
                    this.batchGrid.Visibility = Visibility.Hidden;
                    this.attrGrid.Visibility = Visibility.Visible;
                    this.cmbAttrName.Visibility = Visibility.Visible;
                    break;
            }
        }

        #region [====ViewModel====]

        /// <summary>修改方式</summary>
        enum EditType
        {
            /// <summary>
            /// The Display names label the three modes; ALL, being first, is also the enum's
            /// default value.
            /// </summary>
            [Domain.Display(Name = "全量修改")]
            ALL,
            [Domain.Display(Name = "按条件修改")]
            Batch,
            [Domain.Display(Name = "按属性修改")]
            Attr
        }
        /// <summary>
        /// Holds the dialog's inputs and the attribute tree, and performs the edit on the Product
        /// it was given; it keeps no copy, so every change lands directly in the caller's SKU
        /// objects.
        /// </summary>
        class ViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// These are the setting keys under which the last edit mode and the save-and-close
            /// choice are stored and read back.
            /// </summary>
            public SettingKeys ProductPriceBatch = SettingKeys.ProductPriceBatch;
            public SettingKeys SaveAndCloseSettings = SettingKeys.SAVE_AND_CLOSE_SETTINGS;

            public ViewModel(TikTokProductInfo product)
            {
                Product = product;

                // Groups sales attributes across SKUs: an attribute is keyed by Id and Name, and
                // each distinct ValueName and ValueId pair becomes one child. SKUs Red/S, Red/M
                // and Blue/S yield Color with Red and Blue, and Size with S and M.
                if (product.SkuInfo.IsEmptyAndGreaterThanZero())
                {
                    var list = new List<AttrInfo>();
                    foreach (var sku in product.SkuInfo)
                    {
                        if (sku.SalesAttributes.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var item in sku.SalesAttributes)
                            {
                                AttrInfo svInfo = list.FirstOrDefault(i => i.Attr.Id == item.Id && i.Attr.Name == item.Name);
                                if (svInfo == null)
                                {
                                    // The first SKU entry seen for an attribute becomes the
                                    // group's Attr, so its value fields describe that SKU only;
                                    // grouping uses just Id and Name.
                                    svInfo = new AttrInfo(item);
                                    list.Add(svInfo);
                                }
                                if (!svInfo.Children.Contains(o=>o.SkuProperty.ValueName==item.ValueName && o.SkuProperty.ValueId==item.ValueId))
                                {
                                    svInfo.Children.Add(new AttrValueInfo(item));
                                }
                            }
                        }
                    }
                    this.AttrInfos = list;
                    // The first attribute is preselected so Attr mode has a group to edit; with no
                    // attributes, SelectAttrInfo stays null.
                    if (AttrInfos.Any())
                    {
                        SelectAttrInfo = AttrInfos.First();
                    }
                }
                string setting;
                // This is the same single-plain-SKU test as in the window constructor. Otherwise
                // the mode saved by the last OK is restored, and with no saved value the field
                // keeps its default, ALL.
                if (product.SkuInfo.Length == 1 && !product.SkuInfo[0].SalesAttributes.IsEmptyAndGreaterThanZero())
                {
                    SelectEditType = EditType.ALL;
                }
                else if (!string.IsNullOrWhiteSpace(setting = SettingBLL.CreateInstance().GetSetting(ProductPriceBatch)))
                {
                    // The saved text is the enum name that Ok_Click wrote with ToString.
                    SelectEditType = setting.ToEmun(EditType.ALL);
                }
                // The saved value is the bool text that Ok_Click wrote; without one, IsSelected
                // keeps its initial true. Convert.ToBoolean throws FormatException on text that is
                // not a bool.
                if (!string.IsNullOrWhiteSpace(setting = SettingBLL.CreateInstance().GetSetting(SaveAndCloseSettings)))
                {
                    IsSelected = Convert.ToBoolean(setting);
                }
            }

            #region [====  PropertyChanged  ====]

            /// <summary>
            /// NonSerialized keeps subscribed handlers out of any binary serialization of this
            /// object.
            /// </summary>
            [NonSerialized] private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion

            /// <summary>商品</summary>
            public TikTokProductInfo Product { get; private set; }

            /// <summary>
            /// Starts true, so the dialog closes after OK unless a saved setting says otherwise.
            /// </summary>
            private bool _isSelected = true;
            public bool IsSelected
            {
                get { return this._isSelected; }
                set
                {
                    // Like every setter in these classes, this one raises PropertyChanged only
                    // when the value actually changes.
                    if (this._isSelected != value)
                    {
                        this._isSelected = value;
                        OnPropertyChanged("IsSelected");
                    }
                }
            }
            private EditType _selectEditType;
            public EditType SelectEditType
            {
                get { return this._selectEditType; }
                set
                {
                    if (this._selectEditType != value)
                    {
                        this._selectEditType = value;
                        OnPropertyChanged("SelectEditType");
                    }
                }
            }
            /// <summary>
            /// Price and Stock hold the raw text typed for the ALL and Batch modes; they are parsed
            /// only when Calc runs, and text that does not parse leaves that field unchanged.
            /// </summary>
            private string _price;
            public string Price
            {
                get { return this._price; }
                set
                {
                    if (this._price != value)
                    {
                        this._price = value;
                        OnPropertyChanged("Price");
                    }
                }
            }
            private string _discountPrice;
            public string DiscountPrice
            {
                get { return this._discountPrice; }
                set
                {
                    if (this._discountPrice != value)
                    {
                        this._discountPrice = value;
                        OnPropertyChanged("DiscountPrice");
                    }
                }
            }
            private string _stock;
            public string Stock
            {
                get { return this._stock; }
                set
                {
                    if (this._stock != value)
                    {
                        this._stock = value;
                        OnPropertyChanged("Stock");
                    }
                }
            }
            private List<AttrInfo> _attrInfos;
            public List<AttrInfo> AttrInfos
            {
                get { return this._attrInfos; }
                set
                {
                    if (this._attrInfos != value)
                    {
                        this._attrInfos = value;
                        OnPropertyChanged("AttrInfos");
                    }
                }
            }
            private AttrInfo _selectAttrInfo;
            public AttrInfo SelectAttrInfo
            {
                get { return this._selectAttrInfo; }
                set
                {
                    if (this._selectAttrInfo != value)
                    {
                        this._selectAttrInfo = value;
                        OnPropertyChanged("SelectAttrInfo");
                    }
                }
            }
            private CalcMode _selectPriceCalcMode;
            public CalcMode SelectPriceCalcMode
            {
                get { return this._selectPriceCalcMode; }
                set
                {
                    if (this._selectPriceCalcMode != value)
                    {
                        this._selectPriceCalcMode = value;
                        OnPropertyChanged("SelectPriceCalcMode");
                    }
                }
            }
            private CalcMode _selectDiscountCalcMode;
            public CalcMode SelectDiscountCalcMode
            {
                get { return this._selectDiscountCalcMode; }
                set
                {
                    if (this._selectDiscountCalcMode != value)
                    {
                        this._selectDiscountCalcMode = value;
                        OnPropertyChanged("SelectDiscountCalcMode");
                    }
                }
            }
            private CalcMode _selectStockCalcMode;
            public CalcMode SelectStockCalcMode
            {
                get { return this._selectStockCalcMode; }
                set
                {
                    if (this._selectStockCalcMode != value)
                    {
                        this._selectStockCalcMode = value;
                        OnPropertyChanged("SelectStockCalcMode");
                    }
                }
            }

            /// <summary>
            /// Dispatches on the current mode; each branch mutates Product.SkuInfo in place, and
            /// none returns a result.
            /// </summary>
            public void Calc()
            {
                switch (this.SelectEditType)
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
            /// Assigns the same values to every SKU. Price is parsed as decimal and stock as int,
            /// each on its own, so typing only a stock leaves all prices as they are. For example,
            /// Price "19.9" with an empty Stock sets every OriginalPrice to 19.9 and touches no
            /// stock.
            /// </summary>
            private void EditAll()
            {
                decimal price;
                bool hasPrice = decimal.TryParse(Price, out price);
                int stock;
                bool hasStock = int.TryParse(Stock, out stock);
                foreach (var sku in this.Product.SkuInfo)
                {
                    if (hasPrice)
                    {
                        sku.OriginalPrice = price;
                    }
                    var stockEntry = sku.StockInfo?.FirstOrDefault();
                    if (hasStock && stockEntry != null)
                    {
                        // Stock is written to the first StockInfo entry of each SKU only; a SKU
                        // without one is left as it is.
                        stockEntry.AvailableStock = stock;
                    }
                }
            }

            /// <summary>
            /// Collects the SKUs that match the ticked attribute values, asks for confirmation
            /// showing their count, and then applies the selected calculation modes to each SKU's
            /// current price and stock.
            /// </summary>
            private void EditBatch()
            {
                var list = new List<TikTokProductSku>();
                foreach (var sku in this.Product.SkuInfo)
                {
                    if (CheckIsChanged(sku))
                    {
                        list.Add(sku);
                    }
                }
                if (list.Count > 0)
                {
                    double price;
                    // Price is parsed as double here, matching the double handed to CalcHelper,
                    // whose result is converted back to decimal; the other modes parse decimal.
                    bool hasPrice = double.TryParse(this.Price, out price);
                    int stock;
                    bool hasStock = int.TryParse(this.Stock, out stock);
                    // Declining the confirmation leaves every SKU untouched.
                    if (MessageBoxHelper.Confirm($"确定按勾选属性修改<B>{list.Count}</B>项的价格和库存？"))
                    {
                        foreach (var sku in list)
                        {
                            if (hasPrice)
                            {
                                // The current price and the typed operand go through CalcHelper
                                // under SelectPriceCalcMode, so the change is relative to each
                                // SKU's own price.
                                sku.OriginalPrice = CalcHelper.Calc(sku.OriginalPrice.ToDouble(0), this.SelectPriceCalcMode, price, 2).ToDecimal(0);
                            }
                            var stockEntry = sku.StockInfo?.FirstOrDefault();
                            if (hasStock && stockEntry != null)
                            {
                                // Stock changes use SelectStockCalcMode on the first StockInfo
                                // entry only, as in EditAll; SKUs without one are skipped.
                                stockEntry.AvailableStock = CalcHelper.Calc(stockEntry.AvailableStock, this.SelectStockCalcMode, stock);
                            }
                        }
                    }
                }
                else
                {
                    // Reached when no SKU matched the ticked values.
                    MessageBoxHelper.ShowMessage("请先选中属性");
                }
            }

            /// <summary>
            /// Decides whether one SKU falls under the ticked values. Attributes are first filtered
            /// to those whose selected children pass IsEmptyAndGreaterThanZero. For each such
            /// attribute, the SKU's own value, looked up by Id and Name, must be among the selected
            /// children, compared by Name and ValueName; one miss returns false. When the filtered
            /// set fails that check, the SKU counts as matching. For example, with Color ticked Red
            /// and Size ticked S and M, Red/M matches and Blue/S does not.
            /// </summary>
            private bool CheckIsChanged(TikTokProductSku skuPropertyList)
            {
                var ponits = AttrInfos.Where(i => i.Children.Where(c => c.IsSelected).IsEmptyAndGreaterThanZero());
                if (ponits.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in ponits)
                    {
                        var productskuPropertyList = skuPropertyList.SalesAttributes.FirstOrDefault(i => i.Id == item.Attr.Id && i.Name == item.Attr.Name);
                        if (!item.Children.Where(c => c.IsSelected).Contains(i => i.SkuProperty.Name == productskuPropertyList.Name && i.SkuProperty.ValueName == productskuPropertyList.ValueName))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// 按属性修改
            /// </summary>
            private void EditAttr()
            {
                // Each value of the selected attribute carries its own Price and Stock text and
                // applies it as a plain replacement to the SKUs holding that value; a blank or
                // unparsable cell leaves those SKUs alone. SelectAttrInfo must be set, and the
                // constructor sets it only when attributes exist.
                foreach (var item in this.SelectAttrInfo.Children)
                {
                    decimal price;
                    bool hasPrice = decimal.TryParse(item.Price, out price);
                    int stock;
                    bool hasStock = int.TryParse(item.Stock, out stock);
                    // SKUs are matched on the attribute's Name and Id and on the value's
                    // ValueName. For example, a price of 10 under Size S sets OriginalPrice to 10
                    // on both Red/S and Blue/S.
                    foreach (var sku in this.Product.SkuInfo.Where(s=>s.SalesAttributes.Contains(k => k.Name == this.SelectAttrInfo.Attr.Name && k.Id == this.SelectAttrInfo.Attr.Id && k.ValueName == item.SkuProperty.ValueName && k.Id == item.SkuProperty.Id)))
                    {
                        if (hasPrice)
                        {
                            sku.OriginalPrice = price;
                        }
                        var stockEntry = sku.StockInfo?.FirstOrDefault();
                        if (hasStock && stockEntry != null)
                        {
                            stockEntry.AvailableStock = stock;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Groups one sales attribute with the distinct values found across the product's SKUs; the
        /// view model builds these groups, and Attr mode edits their Children. A null attribute is
        /// rejected.
        /// </summary>
        class AttrInfo
        {
            public AttrInfo(TikTokSaleAttribute attr)
            {
                if (attr == null) throw new ArgumentNullException("attr");
                Attr = attr;
                Children = new List<AttrValueInfo>();
            }

            /// <summary>属性</summary>
            public TikTokSaleAttribute Attr { get; private set; }
            /// <summary>属性值</summary>
            public List<AttrValueInfo> Children { get; private set; }
        }
        /// <summary>
        /// Represents one selectable attribute value: IsSelected drives the Batch filter in
        /// CheckIsChanged, while Price and Stock hold per-value text for Attr mode, which is
        /// cleared after a successful OK that keeps the dialog open.
        /// </summary>
        class AttrValueInfo : INotifyPropertyChanged
        {
            public AttrValueInfo(TikTokSaleAttribute value)
            {
                if (value == null) throw new ArgumentNullException("value");
                this.SkuProperty = value;
            }

            #region [==== PropertyChanged =====]

            [NonSerialized] private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion

            /// <summary>属性值</summary>
            public TikTokSaleAttribute SkuProperty { get; private set; }
            private bool _isSelected;
            public bool IsSelected
            {
                get { return this._isSelected; }
                set
                {
                    if (this._isSelected != value)
                    {
                        this._isSelected = value;
                        OnPropertyChanged("IsSelected");
                    }
                }
            }
            private string _price;
            /// <summary>价格</summary>
            public string Price
            {
                get { return this._price; }
                set
                {
                    if (this._price != value)
                    {
                        this._price = value;
                        OnPropertyChanged("Price");
                    }
                }
            }
            private string _stock;
            /// <summary>库存</summary>
            public string Stock
            {
                get { return this._stock; }
                set
                {
                    if (this._stock != value)
                    {
                        this._stock = value;
                        OnPropertyChanged("Stock");
                    }
                }
            }
        }

        #endregion
    }
}
