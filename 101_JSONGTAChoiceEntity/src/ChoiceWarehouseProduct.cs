/*
 * Holds one product's data for a warehouse-entry workflow and works out whether it is ready to
 * submit. Each property setter stores the new value and raises a change notification only when the
 * value differs. Setters for the fields that the computed ChoiceWarehouseStatus reads also raise a
 * notification for that status, so bound views read it again. The IDataErrorInfo indexer returns a
 * message for each of five fields, and Error hands the whole-object message to GetError. Copy
 * assigns every property through its setter, so the target raises notifications as it is filled;
 * Clone runs Copy on a new instance.
 */
using JSON.GTA.Choice.Entity.Enum;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 唯品商品
    /// </summary>
    public class ChoiceWarehouseProduct : NotifyPropertyBase, IDataErrorInfo
    {
        #region Private fields
        /// <summary>
        /// 扩展属性
        /// </summary>
        private string _extendFields;
        /// <summary>
        /// 报关单价 美元
        /// </summary>
        private decimal? _customsUnitPrice;
        /// <summary>
        /// 商品含包装毛重（单位g）
        /// </summary>
        private int? _tWeight;
        /// <summary>
        /// Backing field for the net weight; the property doc gives the unit as grams.
        /// </summary>
        private int? _nWeight;
        /// <summary>
        /// Backing field for the gross weight exposed as GWeight; it is stored as a nullable int
        /// like the other weights.
        /// </summary>
        private int? _gWeight;
        /// <summary>
        /// 包装材料类型
        /// </summary>
        private string _packageMaterial;
        /// <summary>
        /// Backing field for the colour text; nothing in the status or validation logic reads it.
        /// </summary>
        private string _color;
        /// <summary>
        /// Backing field for the single-item weight; it is one of the inputs the
        /// ChoiceWarehouseStatus getter checks, and the Weight rule in the indexer validates it.
        /// </summary>
        private int? _weight;
        /// <summary>
        /// The three dimension fields are stored as nullable ints and take no part in status or
        /// validation.
        /// </summary>
        private int? _height;
        private int? _width;
        private int? _length;
        /// <summary>
        /// 填uPC码或者商品码
        /// </summary>
        private string _whcbarCode;
        /// <summary>
        /// 商品编码
        /// </summary>
        private string _itemCode;
        /// <summary>
        /// Category name and id are kept as separate, independent fields; setting one does not
        /// update the other.
        /// </summary>
        private string _categoryName;
        private long? _categoryId;
        /// <summary>
        /// Brand name and brand id are likewise stored independently, and both may stay null.
        /// </summary>
        private string _brandName;
        private long? _brandId;
        /// <summary>
        /// Backing field for the product name; a null or empty value keeps the status at
        /// ToBeImproved.
        /// </summary>
        private string _title;
        /// <summary>
        /// A non-nullable long, so a new instance starts at 0 rather than null.
        /// </summary>
        private long _scitemId;
        private string _specification;
        /// <summary>
        /// Nullable flags, so null ("not set") can be told apart from false.
        /// </summary>
        private bool? _isHygroscopic;
        private bool? _isDanger;
        /// <summary>
        /// 包装标识 补充批次5
        /// </summary>
        private ChoiceBatteryType? _includeBattery;
        /// <summary>
        /// Nullable enum; null means no dangerous-goods value has been chosen.
        /// </summary>
        private ChoiceDangerousType? _dangerousType;
        /// <summary>
        /// 商品是否原箱
        /// </summary>
        private bool? _originBoxPackage;
        /// <summary>
        /// Nullable enum read by both the status getter and the validation indexer.
        /// </summary>
        private ChoiceFeature? _logisticsAttributes;
        #endregion Private fields
        #region properties

        /// <summary>
        /// 扩展属性
        /// </summary>
        /// <myDoc>
        /// 
        /// 扩展属性 (TestFields)
        /// Json属性中的testFields字段
        /// [临时字段]可能存储扩展后续如电池类型、危险品类型、渠道属性等信息，格式为json数组：例如：["CELL":"LI_ION","HANDLE_FORCE":"FRAGILE","WRAP_TYPE":"BUBBLE"]；如果不涉及则填null或者[]。CELL：电池类型，参考电池类型；HANDLE_FORCE：渠道属性，参考渠道属性；WRAPE_TYPE：包装类型，参考包装类型；暂定属性后续有变化再添加
        /// </myDoc>
        public string ExtendFields
        {
            get { return _extendFields; }
            set
            {
                // The inequality check suppresses notifications when the same value is assigned
                // again, for example during Copy.
                if (_extendFields != value)
                {
                    _extendFields = value;
                    // The string passed must match the property name exactly, or bound views will
                    // not refresh.
                    OnPropertyChanged("ExtendFields");
                }
            }
        }

        /// <summary>
        /// 报关单价 美元
        /// </summary>
        /// <myDoc>
        /// 
        /// 报关单价 (CustomsUnitPrice)
        /// Json属性中的customsUnitPrice字段
        /// 必填，double类型,4位小数，报关单价 美元
        /// </myDoc>
        public decimal? CustomsUnitPrice
        {
            get { return _customsUnitPrice; }
            set
            {
                // The lifted comparison treats null and a number as different, so clearing the
                // price still notifies.
                if (_customsUnitPrice != value)
                {
                    _customsUnitPrice = value;
                    OnPropertyChanged("CustomsUnitPrice");
                    // Price is one of the status inputs, so listeners must re-read
                    // ChoiceWarehouseStatus as well.
                    OnPropertyChanged("ChoiceWarehouseStatus");
                }
            }
        }

        /// <summary>
        /// 商品含包装毛重（单位g）
        /// </summary>
        /// <myDoc>
        /// 
        /// 商品含包装毛重（单位g） (TWeight)
        /// Json属性中的tWeight字段
        /// 商品含包装毛重（单位g）
        /// </myDoc>
        public int? TWeight
        {
            get { return _tWeight; }
            set
            {
                // Gross weight with packaging is not a status input, so only its own name is
                // raised.
                if (_tWeight != value)
                {
                    _tWeight = value;
                    OnPropertyChanged("TWeight");
                }
            }
        }

        /// <summary>
        /// 商品净重量（g）
        /// </summary>
        /// <myDoc>
        /// 
        /// 商品净重 (NWeight)
        /// Json属性中的nWeight字段
        /// 商品净重量（g）
        /// </myDoc>
        public int? NWeight
        {
            get { return _nWeight; }
            set
            {
                // Same pattern as the other weights: assign and notify only on a real change.
                if (_nWeight != value)
                {
                    _nWeight = value;
                    OnPropertyChanged("NWeight");
                }
            }
        }

        /// <summary>
        /// 毛重（单位Kg， 可为小数）优先传入此字段
        /// </summary>
        /// <myDoc>
        /// 
        /// 毛重（Kg） (GWeight)
        /// Json属性中的gWeight字段
        /// 毛重（单位Kg， 可为小数）优先传入此字段
        /// </myDoc>
        public int? GWeight
        {
            get { return _gWeight; }
            set
            {
                // GWeight is not a status input and is not validated by the indexer.
                if (_gWeight != value)
                {
                    _gWeight = value;
                    OnPropertyChanged("GWeight");
                }
            }
        }

        /// <summary>
        /// 请参考包装材料类型
        /// </summary>
        /// <myDoc>
        /// 包装材料声明 (PackageMaterial)
        /// Json属性中的packageMaterial字段
        /// 包装材料类型 ID 此处ID 为唯品ID 入参时还需转换
        /// </myDoc>
        public string PackageMaterial
        {
            get { return _packageMaterial; }
            set
            {
                // Plain string inequality, so a change in letter case alone counts as a change.
                if (_packageMaterial != value)
                {
                    _packageMaterial = value;
                    OnPropertyChanged("PackageMaterial");
                }
            }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        /// <myDoc>
        /// 
        /// 颜色 (Color)
        /// Json属性中的color字段
        /// 颜色
        /// </myDoc>
        public string Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        /// <summary>
        /// 商品裸重（单位g）
        /// </summary>
        /// <myDoc>
        /// 
        /// 单件商品重量（g） (Weight)
        /// Json属性中的weight字段
        /// 单件商品重量（单位g,不含包装材料）size=(1,8)
        /// </myDoc>
        public int? Weight
        {
            get { return _weight; }
            set
            {
                // Any change here can flip the computed status, for example from null to 500.
                if (_weight != value)
                {
                    _weight = value;

                    OnPropertyChanged("Weight");
                    // Weight feeds the status check, so the status notification is raised after
                    // its own.
                    OnPropertyChanged("ChoiceWarehouseStatus");
                }
            }
        }

        /// <summary>
        /// 单位Cm， 可为小数
        /// </summary>
        /// <myDoc>
        /// 
        /// 高度 (Height)
        /// Json属性中的height字段
        /// 商品的高（单位cm，可为小数）
        /// </myDoc>
        public int? Height
        {
            get { return _height; }
            set
            {
                // Dimension setters notify only their own names; the status does not depend on
                // them.
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        /// <summary>
        /// 单位Cm， 可为小数
        /// </summary>
        /// <myDoc>
        /// 
        /// 宽度 (Width)
        /// Json属性中的width字段
        /// 商品的宽（单位cm，可为小数）
        /// </myDoc>
        public int? Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// 单位Cm， 可为小数
        /// </summary>
        /// <myDoc>
        /// 
        /// 长度 (Length)
        /// Json属性中的长度字段
        /// 商品的长（单位cm，可为小数）
        /// </myDoc>
        public int? Length
        {
            get { return _length; }
            set
            {
                if (_length != value)
                {
                    _length = value;
                    OnPropertyChanged("Length");
                }
            }
        }

        /// <summary>
        /// 指UPC码或者商品码
        /// </summary>
        /// <myDoc>
        /// 
        /// 条形码 (WhcbarCode)
        /// Json属性中的条形码
        /// 条码
        /// </myDoc>
        public string WhcbarCode
        {
            get { return _whcbarCode; }
            set
            {
                // Barcode is stored as given; no format check is applied here.
                if (_whcbarCode != value)
                {
                    _whcbarCode = value;
                    OnPropertyChanged("WhcbarCode");
                }
            }
        }

        /// <summary>
        /// 商品编码
        /// </summary>
        /// <myDoc>
        /// 
        /// 商品编码 (ItemCode)
        /// Json属性中的itemCode字段
        /// 商品编码 length=(0,50) 建议与商品号（即ID）一致
        /// </myDoc>
        public string ItemCode
        {
            get { return _itemCode; }
            set
            {
                if (_itemCode != value)
                {
                    _itemCode = value;
                    OnPropertyChanged("ItemCode");
                    // ItemCode must be non-empty for Normal status, so the status is re-announced
                    // here.
                    OnPropertyChanged("ChoiceWarehouseStatus");
                }
            }
        }

        /// <myDoc>
        /// 
        /// 分类名（针对为纯数值的 两个字段）(CategoryName)
        /// Json属性中的categoryName字段
        /// 分类名
        /// </myDoc>
        public string CategoryName
        {
            get { return _categoryName; }
            set
            {
                if (_categoryName != value)
                {
                    // Category name changes raise only their own notification.
                    _categoryName = value;
                    OnPropertyChanged("CategoryName");
                }
            }
        }

        /// <myDoc>
        /// 
        /// 分类ID (CategoryId)
        /// Json属性中的categoryId字段
        /// 分类ID，
        /// </myDoc>
        public long? CategoryId
        {
            get { return _categoryId; }
            set
            {
                if (_categoryId != value)
                {
                    _categoryId = value;
                    OnPropertyChanged("CategoryId");
                }
            }
        }

        /// <summary>
        /// 品牌名称
        /// </summary>
        /// <myDoc>
        /// 
        /// 品牌名 (BrandName)
        /// Json属性中的brandName字段
        /// 品牌名称，非必填
        /// </myDoc>
        public string BrandName
        {
            get { return _brandName; }
            set
            {
                // Brand fields are optional and take no part in status or validation.
                if (_brandName != value)
                {
                    _brandName = value;
                    OnPropertyChanged("BrandName");
                }
            }
        }

        /// <summary>
        /// 品牌id
        /// </summary>
        /// <myDoc>
        /// 
        /// 品牌Id (BrandId)
        /// Json属性中的brandId字段
        /// 唯品品牌ID，没有可不传
        /// </myDoc>
        public long? BrandId
        {
            get { return _brandId; }
            set
            {
                if (_brandId != value)
                {
                    _brandId = value;
                    OnPropertyChanged("BrandId");
                }
            }
        }

        /// <summary>
        /// Sku为类型商品货名（长度小于100） (必填, 物品的名称, 字符串, 最大长度 30)
        /// </summary>
        /// <myDoc>
        /// 
        /// 货品名称 (Title)
        /// Json属性中的title字段
        /// 商品名 长度(0,100) 必填
        /// </myDoc>
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    // Assigning an empty string after a name switches the status back to
                    // ToBeImproved, hence the second notification.
                    _title = value;
                    OnPropertyChanged("Title");
                    OnPropertyChanged("ChoiceWarehouseStatus");
                }
            }
        }

        /// <summary>
        /// ScitemId has no doc and no validation; Copy passes it across like the other fields.
        /// </summary>
        public long ScitemId
        {
            get { return _scitemId; }
            set
            {
                if (_scitemId != value)
                {
                    _scitemId = value;
                    OnPropertyChanged("ScitemId");
                }
            }
        }

        /// <summary>
        /// spu为类型的需要填写，如香水50ml
        /// </summary>
        /// <myDoc>
        /// 
        /// 规格 (Specification)
        /// Json属性中的specification字段
        /// 如果类型属于seller:spu，则填写规格，如毫升数，肉斤数等
        /// </myDoc>
        public string Specification
        {
            get { return _specification; }
            set
            {
                // Specification is free text and is not validated.
                if (_specification != value)
                {
                    _specification = value;
                    OnPropertyChanged("Specification");
                }
            }
        }

        /// <summary>
        /// 易受潮标识  1-易受潮  0-非易受潮 （默认为0）
        /// </summary>
        /// <myDoc>
        /// 
        /// 易受潮标识 (IsHygroscopic)
        /// Json属性中的isHygroscopic字段
        /// [#ISHYGROSCOPIC]取值如下： true：是 false：不是
        /// </myDoc>
        public bool? IsHygroscopic
        {
            get { return _isHygroscopic; }
            set
            {
                // Comparing nullable bools distinguishes null, false and true as three states.
                if (_isHygroscopic != value)
                {
                    _isHygroscopic = value;
                    OnPropertyChanged("IsHygroscopic");
                }
            }
        }

        /// <myDoc>
        /// 
        /// 是否危险品 (IsDanger)
        /// Json属性中的isDanger字段
        /// 非许用危险品属性（需要了解危险品的定义）
        /// </myDoc>
        public bool? IsDanger
        {
            get { return _isDanger; }
            set
            {
                if (_isDanger != value)
                {
                    _isDanger = value;
                    OnPropertyChanged("IsDanger");
                }
            }
        }

        /// <summary>
        /// 包装标识（商品自带电池情况）1-CELL_FREE不含电池 2-CELL_RELATED随机自带电池 3-INCLUDE_BATTERY含电池
        /// </summary>
        /// <myDoc>
        /// 
        /// 包装标识 (IncludeBattery)
        /// Json属性中的includeBattery字段
        /// 商品自带电池情况： 1-CELL_FREE不含电池 2-CELL_RELATED随机自带电池 3-INCLUDE_BATTERY含电池
        /// </myDoc>
        public ChoiceBatteryType? IncludeBattery
        {
            get { return _includeBattery; }
            set
            {
                // Battery type is stored only; neither status nor validation reads it.
                if (_includeBattery != value)
                {
                    _includeBattery = value;
                    OnPropertyChanged("IncludeBattery");
                }
            }
        }

        /// <summary>
        /// 危险品标识 ：0：不是许用危险品  1：内装物品非危险品，外包装含危险性标签标识  2：内装物品为危险品
        /// </summary>
        /// <myDoc>
        /// 
        /// 危险品标识 (DangerousType)
        /// Json属性中的dangerousType字段
        /// 危险品标识 ：0：不是许用危险品  1：内装物品非危险品，外包装含危险性标签标识  2：内装物品为危险品
        /// </myDoc>
        public ChoiceDangerousType? DangerousType
        {
            get { return _dangerousType; }
            set
            {
                // Dangerous-goods type is stored only, independent of the IsDanger flag.
                if (_dangerousType != value)
                {
                    _dangerousType = value;
                    OnPropertyChanged("DangerousType");
                }
            }
        }

        /// <summary>
        /// 商品是否原箱：1-原箱包装品 2-非原箱包装
        /// </summary>
        /// <myDoc>
        /// 商品包装是否原箱 (OriginBoxPackage)
        /// Json属性中的originBoxPackage字段
        /// 商品包装是否原箱：1-原箱包装品 2-非原箱包装
        /// </myDoc>
        public bool? OriginBoxPackage
        {
            get { return _originBoxPackage; }
            set
            {
                if (_originBoxPackage != value)
                {
                    // Status only requires this value to be non-null, so false counts as answered
                    // just as true does.
                    _originBoxPackage = value;
                    OnPropertyChanged("OriginBoxPackage");
                    // Changing the value between null and either bool can flip the status, so it
                    // is re-announced.
                    OnPropertyChanged("ChoiceWarehouseStatus");
                }
            }
        }

        /// <summary>
        /// 物流属性。包含:1-普通、2-食品、4-化妆品、8-液体、16-粉末、32-生鲜食品、64-偏远地区、128-保健食品、256-水果、512-生鲜蔬菜、1024-木浆品、2048-酒广油（搜所有6.2的内容）
        /// </summary>
        /// <myDoc>
        /// 渠道属性 (LogisticsAttributes)
        /// Json属性中的logisticsAttributes字段
        /// 渠道属性值计算方式：Longitud = LOG_NORMAL+LOG_FOOD+LOG_COSMETIC+LOG_LIQUID+LOG_POWDER+LOG_FRESH+LOG_REMOTE+LOG_ SUPPLEMENT+ LOG_FRUIT+ LOG_VEGETABLE+ LOG_BOARD+ LOG_WINES_OIL
        /// </myDoc>
        public ChoiceFeature? LogisticsAttributes
        {
            get { return _logisticsAttributes; }
            set
            {
                // Enum values are compared directly, so a change in any flag bit counts as a
                // change.
                if (_logisticsAttributes != value)
                {
                    _logisticsAttributes = value;
                    OnPropertyChanged("LogisticsAttributes");
                    // LogisticsAttributes is a status input; moving to or from None or null
                    // changes the result.
                    OnPropertyChanged("ChoiceWarehouseStatus");
                }
            }
        }

        /// <summary>
        /// 如果是入仓货品状态
        /// </summary>
        public ChoiceWarehouseStatus ChoiceWarehouseStatus
        {
            get
            {
                // Lifted comparisons yield false when the operand is null, so a null Weight or
                // price fails. Worked case: Weight 500, OriginBoxPackage false, Title "Cup",
                // ItemCode "A1", price 1.5 and a non-None attribute give Normal; setting the price
                // to 0 gives ToBeImproved.
                if (this.Weight > 0 &&
                    this.OriginBoxPackage != null &&
                    string.IsNullOrEmpty(Title) == false &&
                    string.IsNullOrEmpty(ItemCode) == false &&
                    CustomsUnitPrice > 0 && LogisticsAttributes != ChoiceFeature.None && LogisticsAttributes != null)
                {
                    // Normal requires all six conditions at once; there is no partial state.
                    return ChoiceWarehouseStatus.Normal;
                }
                // Any single failing condition, including an attribute of ChoiceFeature.None,
                // lands here.
                return ChoiceWarehouseStatus.ToBeImproved;
            }
        }

        /// <summary>
        /// Holds a list reference; the property stores whatever list it is given.
        /// </summary>
        private List<ChoiceRelationProduct> _relationProducts;//货品同款商品
        /// <summary>
        /// 货品同款商品
        /// </summary>
        public List<ChoiceRelationProduct> RelationProducts
        {
            get { return _relationProducts; }
            set
            {
                // Reference comparison only, so adding or removing items in the same list raises
                // no notification.
                if (_relationProducts != value)
                {
                    _relationProducts = value;
                    OnPropertyChanged("RelationProducts");
                }
            }
        }

        /// <summary>
        /// Several links are stored in one comma-separated string; nothing here splits or checks
        /// them.
        /// </summary>
        private string _LogisticsPackagePic;//物流包装图片链接，多个时使用逗号隔开

        /// <summary>
        /// 物流包装图片链接，多个时使用逗号隔开
        /// </summary>
        public string LogisticsPackagePic
        {
            get { return _LogisticsPackagePic; }
            set
            {
                // Ordinary string comparison before storing and notifying.
                if (_LogisticsPackagePic != value)
                {
                    _LogisticsPackagePic = value;
                    OnPropertyChanged("LogisticsPackagePic");
                }
            }
        }
        /// <summary>
        /// Single link text for the sales packaging image.
        /// </summary>
        private string _SalesPackagePic;//销售包装图片链接
        /// <summary>
        /// 销售包装图片链接
        /// </summary>
        public string SalesPackagePic
        {
            get { return _SalesPackagePic; }
            set
            {
                // Notifies only its own name; image links do not affect the status.
                if (_SalesPackagePic != value)
                {
                    _SalesPackagePic = value;
                    OnPropertyChanged("SalesPackagePic");
                }
            }
        }
        #endregion properties
        #region IDataErrorInfo Members

        /// <summary>
        /// 错误消息
        /// </summary>
        public string Error
        {
            get
            {
                // The whole-object message comes from GetError; the per-property rules are in the
                // indexer below.
                return this.GetError();
            }
        }

        /// <summary>
        /// 索引错误消息
        /// </summary>
        /// <param name="columnName">列属性名</param>
        public string this[string columnName]
        {
            get
            {
                // Property names not listed fall through to an empty string, which means no error
                // for that property.
                switch (columnName)
                {
                    case "Title":
                        // This check uses IsNullOrWhiteSpace, while the status uses IsNullOrEmpty,
                        // so a Title of "  " gets a message here but still passes the status test.
                        if (string.IsNullOrWhiteSpace(this.Title))
                            return "货品名称不能为空";
                        break;
                    case "LogisticsAttributes":
                        // Only null is rejected here, so ChoiceFeature.None gives no message even
                        // though the status stays ToBeImproved.
                        if (this.LogisticsAttributes == null)
                            return "请选择物流属性";
                        break;
                    case "OriginBoxPackage":
                        // Either false or true clears this message; only an unanswered null is
                        // reported.
                        if (this.OriginBoxPackage == null)
                            return "请选择是否原箱";
                        break;
                    case "Weight":
                        // Null and non-positive values get different messages: null asks for
                        // input, while 0 or -5 reports that the weight must be above zero.
                        if (this.Weight == null)
                            return "请输入重量";
                        else if (Weight <= 0)
                            return "重量需大于0";
                        // Falling out of the switch after a passing check reaches the empty-string
                        // return.
                        break;
                    case "CustomsUnitPrice":
                        // Same two-step check as Weight: null first, then values of 0 or less such
                        // as 0.0000.
                        if (this.CustomsUnitPrice == null)
                            return "请输入货品声明价值";
                        else if (CustomsUnitPrice <= 0)
                            return "货品声明价值需大于0";
                        break;
                }
                // An empty string tells IDataErrorInfo consumers that the named property is valid.
                return string.Empty;
            }
        }

        #endregion IDataErrorInfo Members

        #region ICloneable and copy

        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <param name="choiceWarehouseProduct"></param>
        public void Copy(ChoiceWarehouseProduct choiceWarehouseProduct)
        {
            // Every assignment goes through a setter, so the target raises a notification for each
            // field that differs, and a status notification for each status input that changes.
            ExtendFields = choiceWarehouseProduct.ExtendFields;
            CustomsUnitPrice = choiceWarehouseProduct.CustomsUnitPrice;
            TWeight = choiceWarehouseProduct.TWeight;
            NWeight = choiceWarehouseProduct.NWeight;
            GWeight = choiceWarehouseProduct.GWeight;
            PackageMaterial = choiceWarehouseProduct.PackageMaterial;
            Color = choiceWarehouseProduct.Color;
            Weight = choiceWarehouseProduct.Weight;
            Height = choiceWarehouseProduct.Height;
            Width = choiceWarehouseProduct.Width;
            Length = choiceWarehouseProduct.Length;
            WhcbarCode = choiceWarehouseProduct.WhcbarCode;
            ItemCode = choiceWarehouseProduct.ItemCode;
            CategoryName = choiceWarehouseProduct.CategoryName;
            CategoryId = choiceWarehouseProduct.CategoryId;
            BrandName = choiceWarehouseProduct.BrandName;
            BrandId = choiceWarehouseProduct.BrandId;
            Title = choiceWarehouseProduct.Title;
            // ScitemId is copied like the rest, so a clone carries the same id.
            ScitemId = choiceWarehouseProduct.ScitemId;
            Specification = choiceWarehouseProduct.Specification;
            IsHygroscopic = choiceWarehouseProduct.IsHygroscopic;
            IsDanger = choiceWarehouseProduct.IsDanger;
            IncludeBattery = choiceWarehouseProduct.IncludeBattery;
            DangerousType = choiceWarehouseProduct.DangerousType;
            OriginBoxPackage = choiceWarehouseProduct.OriginBoxPackage;
            LogisticsAttributes = choiceWarehouseProduct.LogisticsAttributes;
            // Only the list reference is assigned, so source and copy share one list and item
            // changes show in both.
            RelationProducts = choiceWarehouseProduct.RelationProducts;
            // Image link strings are copied as-is, including any comma-separated list.
            LogisticsPackagePic = choiceWarehouseProduct.LogisticsPackagePic;
            SalesPackagePic = choiceWarehouseProduct.SalesPackagePic;
        }
        /// <summary>
        /// Clones this instance.
        /// </summary>
        public ChoiceWarehouseProduct Clone()
        {
            // A fresh instance starts with null fields and a ScitemId of 0 before Copy fills it.
            var clone = new ChoiceWarehouseProduct();
            // Copy runs on the new object, so notifications are raised on the clone, not on this
            // instance.
            clone.Copy(this);
            // The clone is independent for scalar fields but shares the RelationProducts list.
            return clone;
        }

        #endregion ICloneable and copy
    }
}
