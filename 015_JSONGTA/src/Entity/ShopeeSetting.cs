/*
 * Holds Shopee publish options as observable properties: price handling, title and description
 * editing, translation scope, pre-order, condition, weight, size, spec names, item codes and
 * stock. Every setter compares the new value with its backing field and raises PropertyChanged
 * with the property's name only on a real change. Two members add behaviour: ConvertTailSet rounds
 * a price according to TailSet, and the LiteralTranslation setter rewrites TranslationScope. Title
 * and description edits are delegated to two EditManner instances created with this object; their
 * own changes raise events on those instances, not here.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace JSON.GTA.Entity
{
    /// <summary>
    ///     虾皮 发布设置
    /// </summary>
    public class ShopeeSetting : INotifyPropertyChanged
    {
        /// <summary>
        ///     PropertyChanged 事件的属性更改通知处理程序。
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>属性更改事件</summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Subscriptions are kept in a plain delegate field marked NonSerialized, so
            // serializers that honour the attribute do not store the handlers.
            add => _propertyChanged += value;
            remove => _propertyChanged -= value;
        }

        /// <summary>
        ///     引发 PropertyChanged 事件。
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Property names are passed as literal strings, so renaming a property also needs the
            // matching string changed, or listeners will hear the old name.
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        //价格设置
        private ShopeeImportPriceEnum _importPrice;


        /// <summary>导入价格</summary>
        public ShopeeImportPriceEnum ImportPrice
        {
            // The field has no initialiser, so ImportPrice starts at its enum's zero value; enums
            // compare by value, so reassigning the same member raises nothing.
            get => _importPrice;
            set
            {
                if (_importPrice != value)
                {
                    _importPrice = value;
                    OnPropertyChanged("ImportPrice");
                }
            }
        }

        /// <summary>
        /// 转换成尾数设置后的价格
        /// </summary>
        /// <param name="price">价格</param>
        /// <returns>转换后的价格</returns>
        public double ConvertTailSet(double price)
        {

            // A zero price skips all rounding. KeepTwo uses Math.Round's default to-even midpoint
            // rule, so 0.125 gives 0.12. RoundOff sends midpoints away from zero, so 12.5 gives 13
            // and -12.5 gives -13. TakeUpTheWhole takes the ceiling, so 12.01 gives 13. Integer
            // takes the floor, so 12.99 gives 12 and -12.1 gives -13.
            if (price != 0)
            {
                //保留两位小数
                if (TailSet == ShopeeTailSetEnum.KeepTwo)
                  return  Math.Round(price, 2);


                //四舍五入到整位
                if (TailSet == ShopeeTailSetEnum.RoundOff)
                    return Math.Round(price, 0, MidpointRounding.AwayFromZero);


                //满一取整
                if (TailSet == ShopeeTailSetEnum.TakeUpTheWhole)
                    return  Math.Ceiling(price);


                //去整取一
                if (TailSet == ShopeeTailSetEnum.Integer)
                    return  Math.Floor(price);
            }

            // Reached for a zero price and for any TailSet outside the four handled members,
            // returning the price unrounded.
            return price;

        }


        /// <summary>
        /// No initialiser, so TailSet starts at the enum's zero value. ConvertTailSet reads it on
        /// every call, so a change takes effect on the next conversion.
        /// </summary>
        private ShopeeTailSetEnum _tailSet;

        /// <summary>尾数设置</summary>
        public ShopeeTailSetEnum TailSet
        {
            get => _tailSet;
            set
            {
                if (_tailSet != value)
                {
                    _tailSet = value;
                    OnPropertyChanged("TailSet");
                }
            }
        }
    

        //标题设置 

        #region 标题设置
        /// <summary>
        ///     是否设置标题
        /// </summary>
        private bool _titleSetting;

        /// <summary>是否设置标题</summary>
        public bool TitleSetting
        {
            // TitleSetting, IsTitleEditManner and TitleEditManner are independent: setting one
            // neither changes nor checks the others. No member of this class runs a title through
            // TitleEditManner.Converter.
            get => _titleSetting;
            set
            {
                if (_titleSetting != value)
                {
                    _titleSetting = value;
                    OnPropertyChanged("TitleSetting");
                }
            }
        }

        /// <summary>
        ///     是否修改
        /// </summary>
        private bool _isTitleEditManner;

        /// <summary>是否修改</summary>
        public bool IsTitleEditManner
        {
            get => _isTitleEditManner;
            set
            {
                if (_isTitleEditManner != value)
                {
                    _isTitleEditManner = value;
                    OnPropertyChanged("IsTitleEditManner");
                }
            }
        }

        /// <summary>
        /// 标题方式
        /// </summary>
        private EditManner _titleEditManner = new EditManner();

        /// <summary>标题方式</summary>
        public EditManner TitleEditManner
        {
            // The instance is created together with this object, so the getter returns a usable
            // EditManner unless a caller assigns null.
            get => _titleEditManner;
            set
            {
                // Compared by reference: assigning a different EditManner raises TitleEditManner
                // even if its settings are equal. Changing ModifyWay, OldText or NewText on the
                // current one raises only that object's own event.
                if (_titleEditManner != value)
                {
                    _titleEditManner = value;
                    OnPropertyChanged("TitleEditManner");
                }
            }
        }


        #endregion

        /// <summary>
        /// 直译
        /// </summary>
        private bool _literalTranslation;

        /// <summary>直译</summary>
        public bool LiteralTranslation
        {
            get => _literalTranslation;
            set
            {
                if (_literalTranslation != value)
                {
                    // The field is updated and its own notification raised before TranslationScope
                    // is rewritten, so a LiteralTranslation handler still sees the old scope.
                    _literalTranslation = value;
                  
                    OnPropertyChanged("LiteralTranslation");
                    //覆盖翻译范围
                    if (LiteralTranslation)
                    {
                        // Turning the flag on selects title, description and properties. Each
                        // assignment is a new array, so the reference check in TranslationScope
                        // always passes and its notification always follows.
                        TranslationScope = new[]
                        {
                            TranslatePropertyType.Title,
                            TranslatePropertyType.Description,
                            TranslatePropertyType.Property
                        };
                    }
                    else
                    {
                        // Turning the flag off empties the scope and discards any hand-chosen
                        // selection. Setting TranslationScope later does not change
                        // LiteralTranslation back.
                        TranslationScope = new TranslatePropertyType[0];
                    }
                }
            }
        }

        /// <summary>
        /// 翻译范围
        /// </summary>
        private IEnumerable _translationScope = new TranslatePropertyType[0];

        /// <summary>翻译范围</summary>
        public IEnumerable TranslationScope
        {
            // The scope is an untyped IEnumerable compared by reference. Any new collection raises
            // the event even with equal contents, and changes made inside the current collection
            // raise nothing.
            get => _translationScope;
            set
            {
                if (_translationScope != value)
                {
                    _translationScope = value;
                    OnPropertyChanged("TranslationScope");
                }
            }
        }


        //详情设置

        #region 详情设置

        /// <summary>
        /// 详情设置
        /// </summary>
        private bool _detailSet;

        /// <summary>详情设置</summary>
        public bool DetailSet
        {
            // DetailSet, IsDetailEditManner and DetailEditManner work like the title group and are
            // likewise set independently of one another.
            get => _detailSet;
            set
            {
                if (_detailSet != value)
                {
                    _detailSet = value;
                    OnPropertyChanged("DetailSet");
                }
            }
        }

        /// <summary>
        ///     是否修改
        /// </summary>
        private bool _IsDetailEditManner;
        /// <summary>是否修改</summary>
        public bool IsDetailEditManner
        {
            get => _IsDetailEditManner;
            set
            {
                if (_IsDetailEditManner != value)
                {
                    _IsDetailEditManner = value;
                    OnPropertyChanged("IsDetailEditManner");
                }
            }
        }

        /// <summary>
        /// 描述方式
        /// </summary>
        private EditManner _detailEditManner = new EditManner();
        /// <summary>描述方式</summary>
        public EditManner DetailEditManner
        {
            get => _detailEditManner;
            set
            {
                // Handlers attached to the previous EditManner stay on that object, so after a
                // swap they no longer hear about changes to the description rule in use.
                if (_detailEditManner != value)
                {
                    _detailEditManner = value;
                    OnPropertyChanged("DetailEditManner");
                }
            }
        }

        #endregion

        //预售商品

        #region 预售商品

        /// <summary>
        /// 预售商品
        /// </summary>
        private bool _preSet;
        /// <summary>预售商品</summary>
        public bool PreSet
        {
            // PreSet and PreDays are stored separately, so PreDays keeps its value while PreSet is
            // false.
            get => _preSet;
            set
            {
                if (_preSet != value)
                {
                    _preSet = value;
                    OnPropertyChanged("PreSet");
                }
            }
        }

        /// <summary>
        /// 时间
        /// </summary>
        private int? _preDays;
        /// <summary>时间</summary>
        public int? PreDays
        {
            get => _preDays;
            set
            {
                // Nullable comparison: null to 5 or 5 to null counts as a change, while null to
                // null does not. No range check applies to the day count.
                if (_preDays != value)
                {
                    _preDays = value;
                    OnPropertyChanged("PreDays");
                }
            }
        }
        #endregion

        //商品状况
        #region 商品状况

        /// <summary>
        /// 商品状况
        /// </summary>
        private ProductCondition _productCondition;
        /// <summary>商品状况</summary>
        public ProductCondition ProductCondition
        {
            get => _productCondition;
            set
            {
                // ProductCondition starts at its enum's zero value and is compared by value like
                // the other enum settings.
                if (_productCondition != value)
                {
                    _productCondition = value;
                    OnPropertyChanged("ProductCondition");
                }
            }
        }
        #endregion

        //商品重量

        #region 商品重量
        /// <summary>
        /// 商品重量
        /// </summary>
        private bool _weightSetting;

        /// <summary>商品重量</summary>
        public bool WeightSetting
        {
            // The flag does not require or clear LogisticsWeight, so switching it off keeps the
            // stored weight.
            get => _weightSetting;
            set
            {
                if (_weightSetting != value)
                {
                    _weightSetting = value;
                    OnPropertyChanged("WeightSetting");
                }
            }
        }

          /// <summary>
        /// 物流体积重量
        /// </summary>
        private int? _logisticsWeight;

        /// <summary>物流体积重量</summary>
        public int? LogisticsWeight
        {
            get => _logisticsWeight;
            set
            {
                // Any int, including zero or a negative, is accepted and announced; only null
                // means no weight is set.
                if (_logisticsWeight != value)
                {
                    _logisticsWeight = value;
                    OnPropertyChanged("LogisticsWeight");
                }
            }
        }
        #endregion

        //产品尺寸设置

        #region 产品尺寸设置

        /// <summary>
        /// 产品尺寸设置
        /// </summary>
        private bool _sizeSetting;

        /// <summary>产品尺寸设置</summary>
        public bool SizeSetting
        {
            // The flag does not validate or reset SizeLength, SizeWidth or SizeHeight. Each
            // dimension notifies on its own, so filling in all three raises three events.
            get => _sizeSetting;
            set
            {
                if (_sizeSetting != value)
                {
                    _sizeSetting = value;
                    OnPropertyChanged("SizeSetting");
                }
            }
        }


        /// <summary>
        /// 商品长度
        /// </summary>
        private int? _sizeLength;

        /// <summary>商品长度</summary>
        public int? SizeLength
        {
            get => _sizeLength;
            set
            {
                if (_sizeLength != value)
                {
                    _sizeLength = value;
                    OnPropertyChanged("SizeLength");
                }
            }
        }
        /// <summary>
        /// 商品宽度
        /// </summary>
        private int? _sizeWidth;

        /// <summary>商品宽度</summary>
        public int? SizeWidth
        {
            get => _sizeWidth;
            set
            {
                if (_sizeWidth != value)
                {
                    _sizeWidth = value;
                    OnPropertyChanged("SizeWidth");
                }
            }
        }

        /// <summary>
        /// 商品高度
        /// </summary>
        private int? _sizeHeight;

        /// <summary>商品高度</summary>
        public int? SizeHeight
        {
            get => _sizeHeight;
            set
            {
                if (_sizeHeight != value)
                {
                    _sizeHeight = value;
                    OnPropertyChanged("SizeHeight");
                }
            }
        }

        #endregion

        //规格名称替换

        #region 规格名称替换
        /// <summary>
        /// 规格名称替换
        /// </summary>
        private bool _specificationName;

        /// <summary>规格名称替换</summary>
        public bool SpecificationName
        {
            // A plain on/off flag despite its name; it holds no name text itself.
            get => _specificationName;
            set
            {
                if (_specificationName != value)
                {
                    _specificationName = value;
                    OnPropertyChanged("SpecificationName");
                }
            }
        }
        #endregion

        //商品货号设置

        #region 商品货号设置
        /// <summary>
        /// 商品货号设置
        /// </summary>
        private bool _commodityCode;

        /// <summary>商品货号设置</summary>
        public bool CommodityCode
        {
            // Switching this flag does not touch CommodityCodeGenerateRules, which keeps its
            // template either way.
            get => _commodityCode;
            set
            {
                if (_commodityCode != value)
                {
                    _commodityCode = value;
                    OnPropertyChanged("CommodityCode");
                }
            }
        }

        /// <summary>
        /// 商品货号设置
        /// </summary>
        private string _commodityCodeGenerateRules = "[主商品货号]-[规格1]-[规格2]";

        /// <summary>商品货号设置</summary>
        public string CommodityCodeGenerateRules
        {
            get => _commodityCodeGenerateRules;
            set
            {
                // The default template holds three bracketed placeholders joined by hyphens.
                // Nothing in this class expands them, and any string, including null, is stored as
                // given.
                if (_commodityCodeGenerateRules != value)
                {
                    _commodityCodeGenerateRules = value;
                    OnPropertyChanged("CommodityCodeGenerateRules");
                }
            }
        }
        #endregion

        //库存设置
        #region 库存设置
        /// <summary>
        /// 库存设置
        /// </summary>
        private bool _inventorySettings = true;

        /// <summary>库存设置</summary>
        public bool InventorySettings
        {
            // A new object starts with stock handling enabled and a count of 99.
            get => _inventorySettings;
            set
            {
                if (_inventorySettings != value)
                {
                    _inventorySettings = value;
                    OnPropertyChanged("InventorySettings");
                }
            }
        }

        /// <summary>
        /// 库存数量
        /// </summary>
        private int _inventoryCount = 99;

        /// <summary>库存数量</summary>
        public int InventoryCount
        {
            get => _inventoryCount;
            set
            {
                // No range check: zero or negative counts are stored and announced like any other
                // value.
                if (_inventoryCount != value)
                {
                    _inventoryCount = value;
                    OnPropertyChanged("InventoryCount");
                }
            }
        }

        #endregion
    }
}
