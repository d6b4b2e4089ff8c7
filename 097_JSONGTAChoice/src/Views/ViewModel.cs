/*
 * Backs a bulk price and stock editor for one product's SKUs. The constructor groups the product's
 * SKU properties into attributes, each holding its values, and restores the saved edit type and
 * selection flag from settings. Calc then applies the typed Price and Stock text in one of three
 * ways. ALL overwrites every SKU. Batch applies a calculation mode to the SKUs matching the ticked
 * attribute values. Attr gives each value of the selected attribute its own price and stock. Stock
 * is written only to "jit_warehouse" entries and only when IsEditStock is on. Input text that
 * fails to parse leaves that field untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Choice.Views
{
    internal class ViewModel : INotifyPropertyChanged
    {
        public ViewModel(ChoiceProductInfo product)
        {
            this.Product = product;
            if (product.SkuPropertyList != null)
            {
                // Grouping example: properties colour=red, colour=blue and size=L give two
                // AttrInfo entries, colour with two children and size with one.
                var attrInfos = new List<AttrInfo>();

                foreach (var skuProperty in product.SkuPropertyList)
                {
                    // Properties missing either the attribute or the value are skipped, so they
                    // never appear in the selection lists.
                    if (skuProperty.Attr != null && skuProperty.AttrValue != null)
                    {
                        var attrInfo = attrInfos.FirstOrDefault(i => i.Attr.Id == skuProperty.AttrId);  //判断属性名是否已经存在，如："颜色分类"
                        if (attrInfo == null)
                        {
                            attrInfo = new AttrInfo(skuProperty.Attr);
                            attrInfos.Add(attrInfo);
                        }
                        // Values are added as encountered, so a value that appears on several
                        // properties gets a child for each occurrence.
                        attrInfo.Children.Add(new AttrValueInfo(skuProperty));
                    }
                }
                this.AttrInfos = attrInfos;
                if (this.AttrInfos.Any())
                {
                    // Defaults the attribute used by EditAttr to the first one found.
                    this.SelectAttrInfo = this.AttrInfos.First();
                }
            }

            string editType = SettingBLL.CreateInstance().GetSetting(GTA.Entity.SettingKeys.PublicItemsEditType);
            if (!string.IsNullOrWhiteSpace(editType))
            {
                // A saved edit type replaces the default. EditType.ALL is passed as the fallback
                // for ToEmun.
                this.SelectEditType = editType.ToEmun(EditType.ALL);
            }
            string strisSelected = SettingBLL.CreateInstance().GetSetting(GTA.Entity.SettingKeys.PublicItemBatch2Attr);
            if (!string.IsNullOrWhiteSpace(strisSelected))
            {
                // Convert.ToBoolean accepts only "true" or "false", ignoring case; any other saved
                // text throws FormatException here.
                this.IsSelected = Convert.ToBoolean(strisSelected);
            }
        }

        #region 属性

        /// <summary>
        /// The attribute keeps subscribed handlers out of binary serialization of the object.
        /// </summary>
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

        /// <summary>
        /// 阿里产品
        /// </summary>
        public ChoiceProductInfo Product { get; private set; }

        /// <summary>
        /// Gates every stock write in all three edit modes; prices are changed whether or not it is
        /// set.
        /// </summary>
        private bool _isEditStock;
        /// <summary>
        /// 是否编辑库存
        /// </summary>
        public bool IsEditStock
        {
            get
            {
                return _isEditStock;
            }
            set
            {
                if (_isEditStock != value)
                {
                    _isEditStock = value;
                    this.OnPropertyChanged("IsEditStock");
                }
            }
        }

        /// <summary>
        /// Starts true and is overwritten by the saved PublicItemBatch2Attr setting when one
        /// exists.
        /// </summary>
        private bool _isSelected = true;
        /// <summary>
        /// 是否选中
        /// </summary>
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
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }




        /// <summary>
        /// 所选编辑类型
        /// </summary>
        private EditType _selectEditType;
        /// <summary>
        /// 所选编辑类型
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
                    this.OnPropertyChanged("SelectEditType");
                }
            }
        }


        /// <summary>
        /// Raw input text. EditAll and EditBatch parse it with double.TryParse under the current
        /// culture, and text that fails leaves prices as they were.
        /// </summary>
        private string _price;
        /// <summary>
        /// 批发价
        /// </summary>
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
                    this.OnPropertyChanged("Price");
                }
            }
        }

        /// <summary>
        /// Parsed with int.TryParse, so a value such as "3.5" or blank text leaves stock unchanged.
        /// </summary>
        private string _stock;

        /// <summary>
        /// 库存
        /// </summary>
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
                    this.OnPropertyChanged("Stock");
                }
            }
        }

        /// <summary>
        /// Stays null when the product has no SkuPropertyList.
        /// </summary>
        private List<AttrInfo> _attrInfos;
        /// <summary>
        /// 属性列表
        /// </summary>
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
                    this.OnPropertyChanged("AttrInfos");
                }
            }
        }



        /// <summary>
        /// The attribute whose values EditAttr walks; null makes EditAttr do nothing.
        /// </summary>
        private AttrInfo _selectAttrInfo;
        /// <summary>
        /// 所选属性
        /// </summary>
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
                    this.OnPropertyChanged("SelectAttrInfo");
                }
            }
        }


        /// <summary>
        /// Read only by EditBatch, which passes it to CalcHelper.Calc along with the old price and
        /// the typed amount.
        /// </summary>
        GTA.Entity.CalcMode _selectPriceCalcMode;
        /// <summary>
        /// 批发价修改模式
        /// </summary>
        public GTA.Entity.CalcMode SelectPriceCalcMode
        {
            get
            {
                return this._selectPriceCalcMode;
            }
            set
            {
                if (this._selectPriceCalcMode != value)
                {
                    this._selectPriceCalcMode = value;
                    this.OnPropertyChanged("SelectPriceCalcMode");
                }
            }
        }

        /// <summary>
        /// Read only by EditBatch for the stock calculation, with the typed stock widened to long.
        /// </summary>
        GTA.Entity.CalcMode _selectStockCalcMode;
        /// <summary>
        /// 库存修改模式
        /// </summary>
        public GTA.Entity.CalcMode SelectStockCalcMode
        {
            get { return this._selectStockCalcMode; }
            set
            {
                if (this._selectStockCalcMode != value)
                {
                    this._selectStockCalcMode = value;
                    this.OnPropertyChanged("SelectStockCalcMode");
                }
            }
        }
        #endregion

        /// <summary>
        /// 开始计算
        /// </summary>
        public void Calc()
        {
            // Edit types other than these three fall through, and nothing is changed.
            switch (this.SelectEditType)
            {
                case EditType.ALL: this.EditAll(); break;
                case EditType.Batch: this.EditBatch(); break;
                case EditType.Attr: this.EditAttr(); break;
            }
        }

        /// <summary>
        /// 编辑所有属性
        /// </summary>
        private void EditAll()
        {
            double price;
            bool priceCanConvert = double.TryParse(this.Price, out price);
            int stock;
            bool stockCanConvert = int.TryParse(this.Stock, out stock);

            // Example: Price "12.5" and Stock "abc" set every SKU's SupplyPrice to 12.5 and leave
            // all stock as it was.
            foreach (var sku in this.Product.SkuPriceList)
            {
                if (priceCanConvert)
                {
                    sku.SupplyPrice = price;
                }
                if (this.IsEditStock && stockCanConvert)
                {
                    foreach (var stockP in sku.SkuWarehouseStocks)
                    {
                        // Only entries of this warehouse type are written; other warehouses keep
                        // their quantities.
                        if (stockP.WarehouseType == "jit_warehouse")
                        {
                            stockP.SellableQuantity = stock;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 批量修改SKU
        /// </summary>
        private void EditBatch()
        {
            List<ChoiceProductSkuPrice> selectedSkuList = new List<ChoiceProductSkuPrice>();
            // CheckIsChanged decides membership, so the confirmation can report the exact number
            // of SKUs affected.
            foreach (var sku in this.Product.SkuPriceList)
            {
                if (this.CheckIsChanged(sku.SkuPropertyList))
                {
                    selectedSkuList.Add(sku);
                }
            }
            if (selectedSkuList.Count > 0)
            {
                double price;
                bool priceCanConvert = double.TryParse(this.Price, out price);
                int stock;
                bool stockCanConvert = int.TryParse(this.Stock, out stock);
                // Price and stock are parsed before asking. Declining the confirmation leaves
                // every SKU untouched.
                if (MessageBoxHelper.Confirm(string.Format("确定按勾选属性修改<B>{0}</B>项的价格和库存？", selectedSkuList.Count)))
                {
                    foreach (var sku in selectedSkuList)
                    {
                        if (priceCanConvert)
                        {
                            // Unlike EditAll, the new price comes from the old one combined with
                            // the typed amount under SelectPriceCalcMode.
                            sku.SupplyPrice = GTA.BLL.CalcHelper.Calc(sku.SupplyPrice, this.SelectPriceCalcMode, (double)price, 2);
                        }
                        if (this.IsEditStock && stockCanConvert)
                        {
                            foreach (var stockP in sku.SkuWarehouseStocks)
                            {
                                if (stockP.WarehouseType == "jit_warehouse")
                                {
                                    stockP.SellableQuantity = GTA.BLL.CalcHelper.Calc(stockP.SellableQuantity, this.SelectStockCalcMode, (long)stock);
                                }
                            }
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
        /// 检查sku属性是否勾选
        /// </summary>
        /// <param name="skuPropertyList"></param>
        /// <returns></returns>
        private bool CheckIsChanged(System.Collections.ObjectModel.ReadOnlyCollection<AliProductSkuProperty> skuPropertyList)
        {
            // A SKU matches when every one of its properties passes. An attribute with no ticked
            // values accepts any value, and otherwise the SKU's value must be among those ticked.
            // A property whose attribute is not listed fails the SKU. Example: red ticked under
            // colour and nothing under size gives red/L true and blue/L false. An empty property
            // list returns true.
            foreach (var skuProperty in skuPropertyList)
            {
                var attrInfo = this.AttrInfos.FirstOrDefault(i => i.Attr.Id == skuProperty.AttrId);  //判断属性名是否已经存在，如："颜色分类"
                if (attrInfo != null)
                {
                    var selectedAttrInfos = attrInfo.Children.Where(c => c.IsSelected).ToArray();
                    if (selectedAttrInfos.Length == 0 || selectedAttrInfos.Contains(v => v.SkuProperty.AttrValueId == skuProperty.AttrValueId))
                    {
                        continue;
                    }
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// 编辑选中属性
        /// </summary>
        private void EditAttr()
        {
            // Each value of the selected attribute carries its own price and stock. They are
            // applied to every variant whose properties include this attribute with this value.
            // Nothing is changed when no attribute is selected.
            if (this.SelectAttrInfo == null)
                return;
            foreach (var item in this.SelectAttrInfo.Children)
            {
                double price;
                // Each value's text is parsed on its own, so a blank price on one value leaves
                // those SKUs' prices alone while other values still apply theirs.
                bool priceCanConvert = double.TryParse(item.Price, out price);
                int stock;
                bool stockCanConvert = int.TryParse(item.Stock, out stock);
                // A SKU belongs to this value when any of its properties has the selected
                // attribute's id and this value's id.
                foreach (var sku in this.Product.SkuPriceList.Where(s => s.SkuPropertyList.Contains(
                    k => k.AttrId == this.SelectAttrInfo.Attr.Id
                        && k.AttrValue.Id == item.SkuProperty.AttrValueId)))
                {
                    if (priceCanConvert)
                    {
                        sku.SupplyPrice = price;
                    }
                    if (this.IsEditStock && stockCanConvert)
                    {
                        foreach (var stockP in sku.SkuWarehouseStocks)
                        {
                            if (stockP.WarehouseType == "jit_warehouse")
                            {
                                stockP.SellableQuantity = stock;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One SKU attribute with the values found for it; a null attribute throws
    /// ArgumentNullException.
    /// </summary>
    internal class AttrInfo
    {
        public AttrInfo(AliProductAttribute2ForSku attr)
        {
            if (attr == null) throw new ArgumentNullException("attr");
            this.Attr = attr;
            this.Children = new List<AttrValueInfo>();
        }
        /// <summary>
        /// 属性
        /// </summary>
        public AliProductAttribute2ForSku Attr { get; private set; }
        /// <summary>
        /// 属性值列表
        /// </summary>
        public List<AttrValueInfo> Children { get; private set; }
    }

    /// <summary>
    /// One selectable attribute value. IsSelected feeds the Batch mode match in CheckIsChanged, and
    /// Price and Stock hold this value's own input for the Attr mode.
    /// </summary>
    internal class AttrValueInfo : INotifyPropertyChanged
    {
        public AttrValueInfo(AliProductSkuProperty value)
        {
            if (value == null) throw new ArgumentNullException("value");
            this.SkuProperty = value;
        }

        #region 属性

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
        /// <summary>
        /// 属性值
        /// </summary>
        public AliProductSkuProperty SkuProperty { get; private set; }

        /// <summary>
        /// Ticked values restrict the Batch mode to SKUs carrying them. When no value of the
        /// attribute is ticked, any value is accepted.
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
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
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Parsed with double.TryParse in EditAttr and written directly to SupplyPrice. It is not
        /// combined with a calculation mode.
        /// </summary>
        private string _price;
        /// <summary>
        /// 批发价
        /// </summary>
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
                    this.OnPropertyChanged("Price");
                }
            }
        }

        private string _stock;

        /// <summary>
        /// 库存
        /// </summary>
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
                    this.OnPropertyChanged("Stock");
                }
            }
        }
        #endregion
    }
}
