/*
 * Edits the price, promotional price and stock of an AriseProduct's SKUs in place, using one of
 * three modes picked in cmbEditType. The nested ViewModel groups the SKUs' properties into
 * AttrInfo groups of AttrValueInfo rows for the grids. Ok_Click runs ViewModel.Calc, which
 * dispatches to EditAll (every SKU), EditBatch (SKUs matching the ticked values, using CalcMode
 * arithmetic) or EditAttr (separate inputs per value of one attribute). The chosen mode and the
 * close-after-save flag are written through SettingBLL on each OK and read back by the ViewModel
 * constructor. The SKU objects are changed directly, so edits from an earlier OK stay on the
 * product even if Cancel is pressed afterwards.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// 批量修改价格和库存
    /// </summary>
    public partial class BatchEditPriceAndStock : BaseWindow
    {
        private readonly ViewModel _viewModel;

        /// <summary>
        /// The test for a single SKU without properties matches the one in the ViewModel
        /// constructor, which forces ALL in that case, so the combo's only item agrees with the
        /// selected mode.
        /// </summary>
        public BatchEditPriceAndStock(AriseProduct product)
        {
            this.InitializeComponent();
            this.DataContext = _viewModel = new ViewModel(product);

            if (1 == product.ProductSkuInfos.Count && !product.ProductSkuInfos[0].ProductPropertys.IsEmptyAndGreaterThanZero())
            {
                this.cmbEditType.ItemsSource = new EditType[1] { EditType.ALL };
            }
            else
            {
                this.cmbEditType.ItemsSource = Enum.GetValues(typeof(EditType));

            }

            // The three combos get the same five modes, but only EditBatch reads
            // SelectPriceCalcMode, SelectDiscountCalcMode and SelectStockCalcMode; EditAll and
            // EditAttr always replace values.
            this.cmbPrice.ItemsSource = new CalcMode[] { CalcMode.Replace, CalcMode.Add, CalcMode.Subtract, CalcMode.Deduction, CalcMode.Add10Per };
            this.cmbStock.ItemsSource = new CalcMode[] { CalcMode.Replace, CalcMode.Add, CalcMode.Subtract, CalcMode.Deduction, CalcMode.Add10Per };
            this.cmbDisPrice.ItemsSource = new CalcMode[] { CalcMode.Replace, CalcMode.Add, CalcMode.Subtract, CalcMode.Deduction, CalcMode.Add10Per };
        }

        private void Ok_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Both settings are written before Calc runs, so they are kept even when Calc throws
            // and the edit is rejected.
            SettingBLL.CreateInstance().SaveSetting(this._viewModel.ProductPriceBatch, this._viewModel.SelectEditType.ToString());
            SettingBLL.CreateInstance().SaveSetting(this._viewModel.SaveAndCloseSettings, this._viewModel.IsSelected.ToString());

            try
            {
                // Calc throws when a promotional price is outside 5%-100% of the price. The
                // message is shown and the dialog stays open with the inputs untouched, so the
                // user can correct them.
                _viewModel.Calc();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
                return;
            }

            if (this._viewModel.IsSelected)
            {
                // Setting DialogResult closes a window opened with ShowDialog; the success message
                // box below is still shown afterwards.
                this.DialogResult = true;
            }
            else
            {
                // In keep-open mode the inputs are cleared for the next round. DiscountPrice and
                // the rows' DicPrice values are left as they are.
                this._viewModel.Price = string.Empty;
                this._viewModel.Stock = string.Empty;
                if (this._viewModel.SelectEditType == EditType.Attr)
                {
                    foreach (var item in this._viewModel.SelectAttrInfo.Children)
                    {
                        item.Price = string.Empty;
                        item.Stock = string.Empty;
                    }
                }
            }
            MessageBoxHelper.ShowMessage("修改成功");
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void AllSelect_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's Tag carries the AttrInfo group it belongs to. Any other Tag value
            // does nothing.
            var item = (sender as System.Windows.Documents.Hyperlink).Tag as AttrInfo;
            if (item != null)
            {
                foreach (var child in item.Children)
                {
                    child.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Each value's tick is flipped rather than cleared, so ticked values become unticked and
        /// unticked ones become ticked.
        /// </summary>
        private void UnSelect_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as System.Windows.Documents.Hyperlink).Tag as AttrInfo;
            if (item != null)
            {
                foreach (var child in item.Children)
                {
                    child.IsSelected = !child.IsSelected;
                }
            }
        }

        /// <summary>
        /// Exactly one of the three grids is shown for each mode, and the attribute picker is only
        /// visible in Attr mode, where EditAttr works on SelectAttrInfo.
        /// </summary>
        private void cmbEditType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (this._viewModel.SelectEditType)
            {
                case EditType.ALL:
                    allGrid.Visibility = System.Windows.Visibility.Visible;
                    batchGrid.Visibility = System.Windows.Visibility.Collapsed;
                    attrGrid.Visibility = System.Windows.Visibility.Collapsed;
                    cmbAttrName.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case EditType.Batch:
                    allGrid.Visibility = System.Windows.Visibility.Collapsed;
                    batchGrid.Visibility = System.Windows.Visibility.Visible;
                    attrGrid.Visibility = System.Windows.Visibility.Collapsed;
                    cmbAttrName.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case EditType.Attr:
                    allGrid.Visibility = System.Windows.Visibility.Collapsed;
                    batchGrid.Visibility = System.Windows.Visibility.Collapsed;
                    attrGrid.Visibility = System.Windows.Visibility.Visible;
                    cmbAttrName.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Holds the dialog's inputs, the attribute groups built from the product's SKUs, and the
        /// Calc logic that writes the results back into those SKUs.
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {

            public ViewModel(AriseProduct product)
            {
                this.Product = product;



                // AttrInfos and SelectAttrInfo are assigned only when this branch runs.
                if (product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                {
                    var attrs = new List<AttrInfo>();
                    foreach (var item in product.ProductSkuInfos)
                    {
                        if (item.ProductPropertys.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var vitem in item.ProductPropertys)
                            {
                                // Groups are keyed by AttrNameId and AttrName together. The first
                                // property seen for a key becomes the group's Attr, and only its
                                // name fields are compared later.
                                var attr = attrs.FirstOrDefault(i => i.Attr.AttrNameId == vitem.AttrNameId && i.Attr.AttrName == vitem.AttrName);
                                if (attr == null)
                                {
                                    attr = new AttrInfo(vitem);
                                    attrs.Add(attr);
                                }

                                // Each value appears once per attribute. The AriseProductProperty
                                // kept is the first SKU's instance; CheckIsChanged compares by
                                // value and id.
                                if (!attr.Children.Contains(o => o.SkuProperty.AttrValue == vitem.AttrValue && o.SkuProperty.AttrValueId == vitem.AttrValueId))
                                    attr.Children.Add(new AttrValueInfo(vitem));
                            }
                        }
                    }
                    this.AttrInfos = attrs;
                    // The first group is preselected so the Attr-mode grid opens showing one
                    // attribute's values.
                    if (this.AttrInfos.Any())
                        this.SelectAttrInfo = this.AttrInfos.First();
                }

                // A product with one SKU and no properties has nothing to group or filter by, so
                // ALL is forced and the saved mode is ignored.
                if (product.ProductSkuInfos.Count == 1 && !product.ProductSkuInfos[0].ProductPropertys.IsEmptyAndGreaterThanZero())
                {
                    SelectEditType = EditType.ALL;
                }
                else
                {
                    var value = SettingBLL.CreateInstance().GetSetting(this.ProductPriceBatch);
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        // Reads back the string written by SelectEditType.ToString() in Ok_Click,
                        // for example "Batch", with ALL passed as the fallback.
                        SelectEditType = value.ToEmun<EditType>(EditType.ALL);
                    }
                }

                var showSetting = SettingBLL.CreateInstance().GetSetting(this.SaveAndCloseSettings);
                if (!string.IsNullOrWhiteSpace(showSetting))
                {
                    // Ok_Click stores bool.ToString(), so the setting holds "True" or "False",
                    // which Convert.ToBoolean turns back into the flag.
                    this.IsSelected = Convert.ToBoolean(showSetting);
                }
            }

            /// <summary>
            /// Setting key under which the last edit mode is stored and read.
            /// </summary>
            public SettingKeys ProductPriceBatch = SettingKeys.ProductPriceBatch;


            #region Property
            public AriseProduct Product { get; private set; }

            /// <summary>
            /// Setting key for the close-after-save flag held in IsSelected.
            /// </summary>
            public SettingKeys SaveAndCloseSettings = SettingKeys.SaveAndCloseSettings;

            /// <summary>
            /// True means OK closes the dialog after a successful edit. It stays true unless a
            /// stored setting says otherwise.
            /// </summary>
            private bool _isSelected = true;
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

            EditType _selectEditType;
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

            string _price;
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

            private string _discountPrice;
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
                        OnPropertyChanged("DiscountPrice");
                    }
                }
            }

            string _stock;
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

            List<AttrInfo> _attrInfos;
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

            AttrInfo _selectAttrInfo;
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

            CalcMode _selectPriceCalcMode;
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

            CalcMode _selectDiscountCalcMode;
            public CalcMode SelectDiscountCalcMode
            {
                get { return _selectDiscountCalcMode; }
                set
                {
                    if (_selectDiscountCalcMode != value)
                    {
                        _selectDiscountCalcMode = value;
                        OnPropertyChanged("SelectDiscountCalcMode");
                    }
                }
            }

            CalcMode _selectStockCalcMode;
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

            #region PropertyChanged
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;


            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion

            #region Calc

            /// <summary>
            /// Only the mode currently shown is applied. Inputs typed in the other grids are
            /// ignored.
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
                }
            }

            /// <summary>
            /// Sets the same absolute price, promotional price and stock on every SKU. Each field
            /// is applied only when its input is usable, so a field left blank keeps its current
            /// value.
            /// </summary>
            void EditAll()
            {
                double price;
                // When the price does not parse, price stays 0, no SKU price is written and the
                // range check below is skipped.
                bool isPriceSuccess = double.TryParse(this.Price, out price);
                var discount = this.DiscountPrice.ToDouble();
                bool isDicSuccess = !string.IsNullOrWhiteSpace(this.DiscountPrice);

                int stock;
                // int.TryParse rejects values such as "12.5", and in that case no SKU's stock is
                // changed.
                bool isStockSuccess = int.TryParse(this.Stock, out stock);

                if (isPriceSuccess)
                {
                    // Example: a price of 100 gives a lower bound of 5, so a promotional price of
                    // 4 or 101 throws, while 0 is let through by the inner check.
                    if (discount < (0.05 * price).ToRound(4) || discount > price)
                    {
                        if (discount != 0)
                        {
                            throw new Exception("日常促销价需在零售价的5%-100%内");
                        }
                    }
                }

                foreach (var skuInfo in this.Product.ProductSkuInfos)
                {
                    if (isPriceSuccess)
                    {
                        skuInfo.SkuPrice = price;
                    }

                    // A blank promotional price leaves the existing value as it is.
                    if (isDicSuccess)
                    {
                        skuInfo.SkuDiscountPrice = discount;
                    }

                    if (isStockSuccess)
                    {
                        skuInfo.SkuStock = stock;
                    }
                }
            }

            /// <summary>
            /// Collects the SKUs that match the ticked values, asks for confirmation with their
            /// count, then applies CalcHelper.Calc with the selected mode to each field whose input
            /// parses.
            /// </summary>
            void EditBatch()
            {
                var list = new List<AriseProductSkuInfo>();
                foreach (var skuInfo1 in this.Product.ProductSkuInfos)
                {
                    if (CheckIsChanged(skuInfo1))
                    {
                        list.Add(skuInfo1);
                    }
                }

                // An empty list means no SKU matched the ticks, so a message is shown and nothing
                // is changed.
                if (list.Count > 0)
                {
                    double value1;
                    bool isPriceSuccess = double.TryParse(this.Price, out value1);

                    double value2;
                    bool isDicSuccess = double.TryParse(this.DiscountPrice, out value2);

                    int value3;
                    bool isStockSuccess = int.TryParse(this.Stock, out value3);

                    // Declining leaves every SKU unchanged, and the method returns normally.
                    if (MessageBoxHelper.Confirm(string.Format("确定按勾选属性修改<B>{0}</B>项的价格和库存？", list.Count)))
                    {
                        foreach (var skuInfo in list)
                        {
                            if (isPriceSuccess)
                            {
                                skuInfo.SkuPrice = CalcHelper.Calc(skuInfo.SkuPrice, this.SelectPriceCalcMode, value1, 2);
                            }
                            if (isDicSuccess)
                            {
                                // A SKU with no promotional price is skipped when the entered
                                // value is 0. Otherwise a missing value enters Calc as 0 through
                                // GetValueOrDefault.
                                if (skuInfo.SkuDiscountPrice.HasValue || value2 != 0)
                                {
                                    skuInfo.SkuDiscountPrice = CalcHelper.Calc(skuInfo.SkuDiscountPrice.GetValueOrDefault(), this.SelectDiscountCalcMode, value2, 2);
                                }
                            }
                            if (isStockSuccess)
                            {
                                skuInfo.SkuStock = CalcHelper.Calc(skuInfo.SkuStock, this.SelectStockCalcMode, value3);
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
            /// Keeps a SKU only if, for each group with ticked values, the SKU's value for that
            /// attribute is one of the ticked ones. Example: with Color {Red ticked, Blue} and Size
            /// {M ticked, L ticked}, Red/L passes and Blue/M fails. When no group has a ticked
            /// value, every SKU passes.
            /// </summary>
            bool CheckIsChanged(AriseProductSkuInfo skuPropertyList)
            {
                // attrList holds the groups whose ticked children pass IsEmptyAndGreaterThanZero;
                // groups with nothing ticked place no condition on the SKU.
                var attrList = this.AttrInfos.Where(i => i.Children.Where(c => c.IsSelected).IsEmptyAndGreaterThanZero());
                if (attrList.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in attrList)
                    {
                        // A SKU that lacks this attribute gives null here, so no ticked value
                        // matches and the SKU is excluded.
                        var product = skuPropertyList.ProductPropertys.FirstOrDefault(i => i.AttrNameId == item.Attr.AttrNameId && i.AttrName == item.Attr.AttrName);
                        // Compares AttrValue/AttrValueId, so every SKU holding a ticked value
                        // matches, not only the one whose instance the child holds.
                        if (!item.Children.Where(c => c.IsSelected).Contains(i => product != null && i.SkuProperty.AttrValue == product.AttrValue && i.SkuProperty.AttrValueId == product.AttrValueId))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Each value row of SelectAttrInfo carries its own price, promotional price and stock.
            /// These are written as absolute values to every SKU having that attribute value.
            /// </summary>
            void EditAttr()
            {
                foreach (var item in this.SelectAttrInfo.Children)
                {
                    double price;
                    bool isPriceSuccess = double.TryParse(item.Price, out price);

                    double discount;
                    // A blank or invalid DicPrice leaves discount at 0. The range check then lets
                    // the row through, and no promotional price is written.
                    bool isDicSuccess = double.TryParse(item.DicPrice, out discount);

                    if (isPriceSuccess)
                    {
                        // Rows are checked and applied one at a time, so if a later row throws,
                        // the SKUs updated for earlier rows keep their new values.
                        if (discount < (0.05 * price).ToRound(4) || discount > price)
                        {
                            if (discount != 0)
                            {
                                throw new Exception("日常促销价需在零售价的5%-100%内");
                            }
                        }
                    }

                    int stock;
                    bool isStockSuccess = int.TryParse(item.Stock, out stock);

                    // A SKU matches when one of its properties has the selected attribute's name
                    // and id and this row's value and value id. A SKU can match several rows only
                    // if it repeats the attribute.
                    foreach (var skuInfo in this.Product.ProductSkuInfos.Where(s => s.ProductPropertys.Contains(k => k.AttrName == this.SelectAttrInfo.Attr.AttrName && k.AttrNameId == this.SelectAttrInfo.Attr.AttrNameId && k.AttrValue == item.SkuProperty.AttrValue && k.AttrValueId == item.SkuProperty.AttrValueId)))
                    {
                        if (isPriceSuccess)
                        {
                            skuInfo.SkuPrice = price;
                        }

                        if (isDicSuccess)
                        {
                            skuInfo.SkuDiscountPrice = discount;
                        }

                        if (isStockSuccess)
                        {
                            skuInfo.SkuStock = stock;
                        }
                    }
                }
            }

            #endregion
        }

        #region EditType

        /// <summary>
        /// Enum.GetValues lists these in declaration order, which sets the order of the mode combo.
        /// The Display names are the labels for the three modes.
        /// </summary>
        private enum EditType
        {
            [Display(Name = "全量修改")]
            ALL,
            [Display(Name = "按条件修改")]
            Batch,
            [Display(Name = "按属性修改")]
            Attr,
        }

        #endregion

        #region Class

        /// <summary>
        /// One attribute and its distinct values collected across all SKUs. Attr is the first
        /// property instance seen for that attribute.
        /// </summary>
        private class AttrInfo
        {

            public AriseProductProperty Attr { get; private set; }

            public List<AttrValueInfo> Children { get; private set; }

            /// <summary>
            /// A null property is rejected, because grouping and matching both read Attr's name
            /// fields.
            /// </summary>
            public AttrInfo(AriseProductProperty attr)
            {
                if (attr == null) throw new ArgumentNullException("attr");
                this.Attr = attr;
                this.Children = new List<AttrValueInfo>();
            }
        }

        /// <summary>
        /// One distinct value of an attribute. IsSelected is the tick used by EditBatch, and Price,
        /// DicPrice and Stock are the per-value inputs used by EditAttr.
        /// </summary>
        private class AttrValueInfo : INotifyPropertyChanged
        {

            /// <summary>
            /// A null property is rejected, because matching reads SkuProperty's value fields.
            /// </summary>
            public AttrValueInfo(AriseProductProperty value)
            {
                if (value == null) throw new ArgumentNullException("value");
                this.SkuProperty = value;
            }

            /// <summary>
            /// The property instance from the first SKU that had this value. Matching compares its
            /// AttrValue and AttrValueId, not the instance itself.
            /// </summary>
            public AriseProductProperty SkuProperty { get; private set; }

            private bool _isSelected;
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    if (_isSelected != value)
                    {
                        _isSelected = value;
                        this.OnPropertyChanged("IsSelected");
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
                        this.OnPropertyChanged("Price");
                    }
                }
            }

            private string _dicPrice;
            public string DicPrice
            {
                get
                {
                    return _dicPrice;
                }
                set
                {
                    if (_dicPrice != value)
                    {
                        _dicPrice = value;
                        this.OnPropertyChanged("DicPrice");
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
                        this.OnPropertyChanged("Stock");
                    }
                }
            }

            #region PropertyChanged
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;


            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion

        }

        #endregion

    }
}
