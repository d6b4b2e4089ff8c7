 /*
  * Holds one product SKU's editable values: price, discounted price, stock, barcode, images,
  * external code, package size and weight, properties and listing state. Each setter stores a
  * value and raises OnPropertyChanged only when the value differs from the stored one. Status and
  * IsMarket are kept in step, because each setter assigns the other. Dependent values get extra
  * notifications: every package dimension also announces ProductStere, and SkuPrice also announces
  * SkuDiscountPrice. The IDataErrorInfo indexer checks single fields by name, and Error takes its
  * text from GetError.
  */
 using JSON.GTA.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.Verification;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 产品sku信息
    /// </summary>
    public class AriseProductSkuInfo : NotifyPropertyBase, IDataErrorInfo, ITranslate
    {
        /// <summary>
        /// sku id
        /// </summary>
        public long SkuId { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        private ProductSkuStatus _status;
        /// <summary>
        /// 状态
        /// </summary>
        public ProductSkuStatus Status
        {
            get
            {
                return this._status;
            }
            set
            {
                // The inequality guard is what ends the back-and-forth with IsMarket. Setting
                // Status to active sets IsMarket to true, and that setter assigns active back to
                // Status. The guard sees no change and stops there.
                if (this._status != value)
                {
                    this._status = value;
                    OnPropertyChanged("Status");
                    // The new value is read back through the Status getter. Values other than
                    // active and inactive leave IsMarket as it is.
                    switch (Status)
                    {
                        case ProductSkuStatus.active:
                            IsMarket = true;
                            break;
                        case ProductSkuStatus.inactive:
                            IsMarket = false;
                            break;
                    }
                }
            }
        }
        private double _skuPrice;
        /// <summary>
        /// SkuPrice
        /// </summary>
        public double SkuPrice
        {
            get
            {
                return this._skuPrice;
            }
            set
            {
                // The comparison and the stored value both use ToRound(2). An assignment that
                // rounds to the value already stored raises no notification.
                if (this._skuPrice != value.ToRound(2))
                {
                    this._skuPrice = value.ToRound(2);
                    OnPropertyChanged("SkuPrice");
                    // SkuDiscountPrice is announced as well because its validation in the indexer
                    // is measured against SkuPrice, so bound discount errors refresh when the
                    // price changes.
                    OnPropertyChanged("SkuDiscountPrice");
                }
            }
        }
        private int _skuStock;
        /// <summary>
        /// SkuStock
        /// </summary>
        public int SkuStock
        {
            get
            {
                return this._skuStock;
            }
            set
            {
                if (this._skuStock != value)
                {
                    this._skuStock = value;
                    OnPropertyChanged("SkuStock");
                }
            }
        }
        private double? _skuDiscountPrice;
        /// <summary>
        /// 促销销价
        /// </summary>
        public double? SkuDiscountPrice
        {
            get { return this._skuDiscountPrice; }
            set
            {
                if (this._skuDiscountPrice != value)
                {
                    // Null is stored as null without rounding, and only a non-null value goes
                    // through ToRound(2). The guard compares the raw incoming value, so an input
                    // that rounds to the stored value still notifies.
                    if (value != null)
                        this._skuDiscountPrice = value.Value.ToRound(2);
                    else
                        this._skuDiscountPrice = value;
                    OnPropertyChanged("SkuDiscountPrice");
                }

            }
        }
       /// <summary>
        /// 条形码
       /// </summary>
        private string _eanCode;
       /// <summary>
       /// 条形码
       /// </summary>
        public string EanCode
        {
            get { return this._eanCode; }
            set
            {
                if (this._eanCode != value)
                {
                    this._eanCode = value;
                    OnPropertyChanged("EanCode");
                }
            }
        }
       /// <summary>
        /// SkuImages
       /// </summary>
        private AriseProductImage[] _skuImages;
       /// <summary>
       /// SkuImages
       /// </summary>
        public AriseProductImage[] SkuImages
        {
            get { return this._skuImages; }
            set
            {
                if (this._skuImages != value)
                {
                    this._skuImages = value;
                    OnPropertyChanged("SkuImages");
                }
            }
        }
        private string _skuCode;
        /// <summary>
        /// 外部SKU编码
        /// </summary>
        [TranslateAble]
        public string SkuCode
        {
            get { return this._skuCode; }
            set
            {
                if (this._skuCode != value)
                {
                    this._skuCode = value;
                    OnPropertyChanged("SkuCode");
                }
            }
        }
        /// <summary>
        /// 计算商品体积
        /// </summary>
        public double ProductStere
        {
            get
            {
                // The volume is the product of the three package dimensions passed through
                // ToRound(2). For example, 10 × 20 × 5 gives 1000. It is computed on every read,
                // so the dimension setters must announce ProductStere for bindings to update.
                return (PackageLength * PackageWidth * PackageHeight).ToRound(2);
            }
        }
        private double _packageLength;
        /// <summary>
        /// 包装长
        /// </summary>
        public double PackageLength
        {
            get
            {
                return this._packageLength;
            }
            set
            {
                if (this._packageLength != value)
                {
                    this._packageLength = value;
                    OnPropertyChanged("PackageLength");
                    OnPropertyChanged("ProductStere");
                }
            }
        }
        private double _packageWidth;
        /// <summary>
        /// 包装宽
        /// </summary>
        public double PackageWidth
        {
            get
            {
                return this._packageWidth;
            }
            set
            {
                if (this._packageWidth != value)
                {
                    this._packageWidth = value;
                    OnPropertyChanged("PackageWidth");
                    OnPropertyChanged("ProductStere");
                }
            }
        }
        private double _packageHeight;
        /// <summary>
        /// 包装高
        /// </summary>
        public double PackageHeight
        {
            get
            {
                return this._packageHeight;
            }
            set
            {
                if (this._packageHeight != value)
                {
                    this._packageHeight = value;
                    OnPropertyChanged("PackageHeight");
                    OnPropertyChanged("ProductStere");
                }
            }
        }
        private double _packageWeight;
        /// <summary>
        /// 包裹重量
        /// </summary>
        public double PackagWeight
        {
            get
            {
                return this._packageWeight;
            }
            set
            {
                if (this._packageWeight != value)
                {
                    this._packageWeight = value;
                    OnPropertyChanged("PackagWeight");
                }
            }
        }
        private System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty> _productProperty;
        /// <summary>
        /// 产品属性列表
        /// </summary>
        [TranslateAble]
        [ValidateCollection]
        public System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty> ProductPropertys
        {
            get { return this._productProperty; }
            set
            {
                if (this._productProperty != value)
                {
                    this._productProperty = value;
                    OnPropertyChanged("ProductPropertys");
                }
            }
        }
        /// <summary>
        /// 是否上架
        /// </summary>
        private bool _isMarket = true;
        /// <summary>
        /// 是否上架
        /// </summary>
        public bool IsMarket
        {
            get
            {
                return this._isMarket;
            }
            set
            {
                if (this._isMarket != value)
                {
                    this._isMarket = value;
                    OnPropertyChanged("IsMarket");
                    // The new flag is read back through the IsMarket getter. True maps to Status
                    // active and false to inactive, which closes the loop described in the Status
                    // setter.
                    if (IsMarket)
                    {
                        Status = ProductSkuStatus.active;
                    }
                    else
                    {
                        Status = ProductSkuStatus.inactive;
                    }

                }
            }
        }

        // <summary>
        /// 获取整个对象的错误提示；
        /// </summary>
        public string Error
        {
            get
            {
                // The whole-object message is produced by GetError, not by this class's indexer
                // directly.
                return this.GetError();
            }
        }
        /// <summary>
        /// 某一个字段的错误提示
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string this[string columnName]
        {
            get
            {
                // Unknown column names fall through to string.Empty. A price, weight or any
                // package dimension that is zero or negative is reported, so a newly created SKU
                // with all zeros fails these checks.
                switch (columnName)
                {
                    case "SkuPrice":
                        if (SkuPrice <= 0)
                            return "价格需大于零";
                        break;
                    case "PackagWeight":
                        if (PackagWeight <= 0)
                            return "重量需大于零";
                        break;
                    case "PackageLength":
                        if (PackageLength <= 0)
                            return "长需大于零";
                        break;
                    case "PackageWidth":
                        if (PackageWidth <= 0)
                            return "宽需大于零";
                        break;
                    case "PackageHeight":
                        if (PackageHeight <= 0)
                            return "高需大于零";
                        break;
                    case "SkuDiscountPrice":
                        // The allowed discount band is from 5% of SkuPrice (through ToRound(4)) up
                        // to SkuPrice. With SkuPrice 100, a discount of 4 or 120 is flagged and 5
                        // to 100 passes. A null discount makes both lifted comparisons false, so
                        // it passes.
                        if (this.SkuDiscountPrice < (0.05 * SkuPrice).ToRound(4) || SkuDiscountPrice > SkuPrice)
                        {
                            // A discount of exactly 0 is exempt even though it lies below the 5%
                            // floor.
                            if (SkuDiscountPrice != 0)
                                return "日常促销价需在零售价的5%-100%内";
                        }
                        break;
                }
                return string.Empty;
            }
        }
    }
}
