/*
 * Holds one product listing for the AriseProduct shop type as a bindable model, where every stored
 * property raises PropertyChanged only when the new value differs, and arrays and collections are
 * compared by reference. Titles are kept per locale in SubjectList. Assigning SubjectList derives
 * Subject through GetSubject, while SetSubject builds a replacement list for one locale. Equals
 * decides identity by ProductId first and then by a nonzero ProLocalId. Clone builds a copy with
 * fresh nested objects, and the IDataErrorInfo indexer validates only Subject and Details.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.Verification;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 速卖通的产品
    /// </summary>
    public class AriseProduct : NotifyPropertyBase, IDataErrorInfo, ITranslate, IEquatable<AriseProduct>, IPlatformProduct, ICrossPlatform
    {
        #region 属性
        MappingModel _captureMappingInfo;
        /// <summary>
        /// 采集的信息
        /// </summary>
        public MappingModel CaptureMappingInfo
        {
            get { return _captureMappingInfo; }
            set
            {
                if (_captureMappingInfo != value)
                {
                    _captureMappingInfo = value;
                    OnPropertyChanged("CaptureMappingInfo");
                }
            }
        }

        /// <summary>
        /// Starts with a single detail entry for en_US, so Details is not null on a new instance;
        /// the Details check in the indexer reads only this first entry.
        /// </summary>
        AriseProductDetailInfo[] _details = new AriseProductDetailInfo[] { new AriseProductDetailInfo() { Locale = LocaleType.en_US } };
        /// <summary>
        /// Starts with one square and one rectangular market image slot, with only ImageType set
        /// here.
        /// </summary>
        AriseMarketImageInfo[] _marketImageList = new AriseMarketImageInfo[] { new AriseMarketImageInfo() { ImageType = MarketImageType.square }, new AriseMarketImageInfo() { ImageType = MarketImageType.rectangular } };
        AriseProductImage[] _images;
        /// <summary>
        /// 产品主图
        /// </summary>
        public AriseProductImage[] Images
        {
            get { return _images; }
            set
            {
                // As in every setter here, arrays are compared by reference, so replacing an
                // element inside the current array raises no PropertyChanged; a new array must be
                // assigned for bindings to notice.
                if (_images != value)
                {
                    _images = value;
                    OnPropertyChanged("Images");
                }
            }
        }
        /// <summary>
        /// A value of 0 is treated as having no local id, and Equals refuses to match two products
        /// on it.
        /// </summary>
        int _proLocalId;
        /// <summary>
        /// 本地产品ID
        /// </summary>
        public int ProLocalId
        {
            get { return _proLocalId; }
            set
            {
                if (_proLocalId != value)
                {
                    _proLocalId = value;
                    OnPropertyChanged("ProLocalId");
                }
            }
        }

        /// <summary>
        /// Null until an id is assigned; Equals and GetProductOnlineId both treat null as having no
        /// online id.
        /// </summary>
        long? _productId;
        /// <summary>
        /// 产品的外部ID
        /// </summary>
        public long? ProductId
        {
            get { return _productId; }
            set
            {
                if (_productId != value)
                {
                    _productId = value;
                    OnPropertyChanged("ProductId");
                }
            }
        }

        ProductOnlineStatus? _productStatus;

        /// <summary>
        /// 产品状态
        /// </summary>
        public ProductOnlineStatus? ProductStatus
        {
            get { return _productStatus; }
            set
            {
                if (_productStatus != value)
                {
                    _productStatus = value;
                    OnPropertyChanged("ProductStatus");
                }
            }
        }

        ProductLocalStatus _localState;
        /// <summary>
        /// 本地产品状态
        /// </summary>
        public ProductLocalStatus LocalState
        {
            get { return _localState; }
            set
            {
                if (_localState != value)
                {
                    _localState = value; OnPropertyChanged("LocalState");
                }
            }
        }

        string _brand;
        /// <summary>
        /// 当前站点速卖通的Brand
        /// </summary>
        public string Brand
        {
            get { return _brand; }
            set
            {
                if (_brand != value)
                {
                    _brand = value;
                    OnPropertyChanged("Brand");
                }
            }
        }

        string _model;
        /// <summary>
        /// 当前站点速卖通的Model
        /// </summary>
        public string Model
        {
            get { return _model; }
            set
            {
                if (_model != value)
                {
                    _model = value;
                    OnPropertyChanged("Model");
                }
            }
        }

        long _skuTotalStock;
        /// <summary>
        /// SKU数量
        /// </summary>
        public long SkuTotalStock
        {
            get { return _skuTotalStock; }
            set
            {
                if (_skuTotalStock != value)
                {
                    _skuTotalStock = value; OnPropertyChanged("SkuTotalStock");
                }
            }
        }


        /// <summary>
        /// Changing LocaleType does not refresh Subject; only assigning SubjectList recomputes
        /// Subject for the locale that is current at that moment.
        /// </summary>
        LocaleType _localeType;
        /// <summary>
        /// 商品的语言版本
        /// </summary>
        public LocaleType LocaleType
        {
            get { return _localeType; }
            set
            {
                if (_localeType != value)
                {
                    _localeType = value;
                    OnPropertyChanged("LocaleType");
                }
            }
        }

        string _subject;

        /// <summary>
        /// 标题
        /// </summary>
        [TranslateAble]
        public string Subject
        {
            get { return _subject; }
            set
            {
                if (_subject != value)
                {
                    _subject = value; OnPropertyChanged("Subject");
                }
            }
        }

        List<AriseProductSubject> _subjectList;
        /// <summary>
        /// 多语言标题
        /// </summary>
        public List<AriseProductSubject> SubjectList
        {
            get { return _subjectList; }
            set
            {
                // Reference comparison: adding to or editing the current list neither raises
                // SubjectList nor recomputes Subject.
                if (_subjectList != value)
                {
                    _subjectList = value;
                    OnPropertyChanged("SubjectList");
                    // Runs after SubjectList is stored and notified, and may in turn raise Subject
                    // when the chosen title differs from the current one.
                    Subject = GetSubject(value, this.LocaleType);
                }
            }
        }

        /// <summary>
        /// 获取标题
        /// </summary>
        /// <param name="subject"></param>
        /// <param name="type">如果不存在使用第一个，如果存在使用指定的语言</param>
        /// <returns></returns>
        public static string GetSubject(List<AriseProductSubject> subjects, LocaleType type)
        {
            // Prefers the entry whose Locale equals type and otherwise falls back to the first
            // entry. For example, [X:"A", en_US:"B"] gives "B" for en_US and "A" for any locale
            // not in the list.
            if (subjects.IsEmptyAndGreaterThanZero())
            {
                //如果指定的LocaleType存在，返回它
                var res = subjects.FirstOrDefault(s => (s.Locale == type));
                if (res == null)
                {
                    //如果不存在默认返回第一个
                    return subjects.FirstOrDefault().Subject;
                }
                else
                {
                    return res.Subject;
                }
            }
            // Returned when IsEmptyAndGreaterThanZero rejects the list, which makes a SubjectList
            // assignment set Subject to null.
            return null;
        }

        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="subject"></param>
        /// <param name="type">指定的输入标题附属于的语言</param>
        /// <returns></returns>
        public static List<AriseProductSubject> SetSubject(List<AriseProductSubject> subjects, string subject, LocaleType type)
        {
            // Builds a new list with the given title first, then every other locale's entry in its
            // original order, without modifying the input list. Example: [en_US:"Old", X:"Y"] with
            // "New" for en_US gives [en_US:"New", X:"Y"].
            var localizationSubjs = new List<AriseProductSubject>();
            //创建一个当前设置语言标题的型
            localizationSubjs.Add(
                new AriseProductSubject()
                {
                    Locale = type,
                    Subject = subject
                });
            //把语言集合中的标题加返回集合中,除了当前语言
            if (subjects.IsEmptyAndGreaterThanZero())
            {
                foreach (var tmpsubj in subjects)
                {
                    // Every entry of the target locale is dropped, so duplicates for that locale
                    // collapse into the single new entry.
                    if (tmpsubj.Locale != type)
                    {
                        localizationSubjs.Add(tmpsubj);
                    }
                }
            }
            return localizationSubjs;
        }

        AriseProductVideoInfo[] _videoInfo;
        /// <summary>
        /// 产品视频信息
        /// </summary>
        public AriseProductVideoInfo[] VideoInfos
        {
            get { return _videoInfo; }
            set
            {
                if (_videoInfo != value)
                {
                    _videoInfo = value;
                    OnPropertyChanged("VideoInfos");
                }
            }
        }

        /// <summary>
        /// 产品市场的主题图列表
        /// </summary>
        public AriseMarketImageInfo[] MarketImageList
        {
            get { return _marketImageList; }
            set
            {
                if (_marketImageList != value)
                {
                    _marketImageList = value;
                    OnPropertyChanged("MarketImageList");
                }
            }
        }

        DeliverySelfType _deliverySelf;
        /// <summary>
        /// 自己发货
        /// </summary>
        public DeliverySelfType DeliverySelf
        {
            get { return _deliverySelf; }
            set
            {
                if (_deliverySelf != value)
                {
                    _deliverySelf = value;
                    OnPropertyChanged("DeliverySelf");
                }
            }
        }

        /// <summary>
        /// 产品多国语言描述列表
        /// </summary>
        public AriseProductDetailInfo[] Details
        {
            get { return _details; }
            set
            {
                if (_details != value)
                {
                    _details = value;
                    OnPropertyChanged("Details");
                }
            }
        }

        /// <summary>
        /// 产品的币种
        /// </summary>
        /// <remarks>目前平台只有CNY,其他等平台来支持</remarks>
        public string CurrencyCode { get; set; }

        long _categoryId;

        /// <summary>
        /// 所属的平台级目录
        /// </summary>
        /// <remarks>速卖通是全球主题导购类目</remarks>
        public long CategoryId
        {
            get { return _categoryId; }
            set
            {
                if (_categoryId != value)
                {
                    // Only a change away from an already positive category clears the customs
                    // code. Going from 100 to 200 sets HsCode to null, while the first assignment
                    // from 0 to 100 keeps it. HsCode is cleared and notified before the new id is
                    // stored.
                    if (_categoryId > 0)
                    {
                        HsCode = null;
                    }

                    _categoryId = value;
                    OnPropertyChanged("CategoryId");
                }
            }
        }

        string _categoryName;
        /// <summary>
        /// 产品目录名称
        /// </summary>
        public string CategoryName
        {
            get { return _categoryName; }
            set
            {
                if (_categoryName != value)
                {
                    _categoryName = value;
                    OnPropertyChanged("CategoryName");
                }
            }
        }

        long _channelSellerId;
        /// <summary>
        ///频道卖家ID
        /// </summary>
        public long ChannelSellerId
        {
            get { return _channelSellerId; }
            set
            {
                if (_channelSellerId != value)
                {
                    _channelSellerId = value;
                    OnPropertyChanged("ChannelSellerId");
                }
            }
        }

        string _channel;
        /// <summary>
        /// 频道
        /// </summary>
        public string Channel
        {
            get { return _channel; }
            set
            {
                if (_channel != value)
                {
                    _channel = value;
                    OnPropertyChanged("Channel");
                }
            }
        }

        double _packageLength;
        /// <summary>
        /// 打包长度
        /// </summary>
        public double PackageLength
        {
            get { return _packageLength; }
            set
            {
                if (_packageLength != value)
                {
                    _packageLength = value;
                    OnPropertyChanged("PackageLength");
                }
            }
        }
        double _packageWidth;
        /// <summary>
        /// 打包宽度
        /// </summary>
        public double PackageWidth
        {
            get { return _packageWidth; }
            set
            {
                if (_packageWidth != value)
                {
                    _packageWidth = value;
                    OnPropertyChanged("PackageWidth");
                }
            }
        }
        double _packageHeight;
        /// <summary>
        /// 打包高度
        /// </summary>
        public double PackageHeight
        {
            get { return _packageHeight; }
            set
            {
                if (_packageHeight != value)
                {
                    _packageHeight = value; OnPropertyChanged("PackageHeight");
                }
            }
        }
        double _packageWeight;
        /// <summary>
        /// 打包重量
        /// </summary>
        public double PackagWeight
        {
            get { return _packageWeight; }
            set
            {
                if (_packageWeight != value)
                {
                    _packageWeight = value;
                    // The notification name matches the property's own spelling PackagWeight,
                    // which bindings must use.
                    OnPropertyChanged("PackagWeight");
                }
            }
        }

        /// <summary>
        /// Starts as an empty read-only collection rather than null; changing its contents means
        /// assigning a new collection.
        /// </summary>
        ReadOnlyCollection<AriseProductProperty> _productProperty = new ReadOnlyCollection<AriseProductProperty>(new List<AriseProductProperty>());
        /// <summary>
        /// 产品属性
        /// </summary>
        [TranslateAble()]
        [ValidateCollection]
        public ReadOnlyCollection<AriseProductProperty> ProductPropertys
        {
            get { return _productProperty; }
            set
            {
                if (_productProperty != value)
                {
                    _productProperty = value;
                    OnPropertyChanged("ProductPropertys");
                }
            }
        }


        /// <summary>
        /// Unlike ProductPropertys this has no initial value and stays null until SKUs are
        /// assigned.
        /// </summary>
        ReadOnlyCollection<AriseProductSkuInfo> _productSkuInfos;
        /// <summary>
        /// SKU价格
        /// </summary>
        [TranslateAble()]
        [ValidateCollection]
        public ReadOnlyCollection<AriseProductSkuInfo> ProductSkuInfos
        {
            get { return _productSkuInfos; }
            set
            {
                if (_productSkuInfos != value)
                {
                    _productSkuInfos = value;
                    OnPropertyChanged("ProductSkuInfos");
                }
            }
        }

        /// <summary>
        /// Clone passes this same instance to the copy, so marks are shared between a product and
        /// its clones.
        /// </summary>
        MarkCollection _marks;

        public MarkCollection Marks
        {
            get { return _marks; }
            set
            {
                if (_marks != value)
                {
                    _marks = value;
                    OnPropertyChanged("Marks");
                }
            }
        }

        string _errorMessage;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        DateTime? _gmtCreate;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? GmtCreate
        {
            get
            {
                return _gmtCreate;
            }
            set
            {
                if (_gmtCreate != value)
                {
                    _gmtCreate = value;
                    this.OnPropertyChanged("GmtCreate");
                }
            }
        }

        DateTime? _gmtModified;
        public DateTime? GmtModified
        {
            get
            {
                return _gmtModified;
            }
            set
            {
                if (_gmtModified != value)
                {
                    _gmtModified = value;
                    this.OnPropertyChanged("GmtModified");
                }
            }
        }

        DateTime _createDate;
        public DateTime CreateDate
        {
            get
            {
                return _createDate;
            }
            set
            {
                if (_createDate != value)
                {
                    _createDate = value;
                    this.OnPropertyChanged("CreateDate");
                }
            }
        }

        DateTime _updateTime;
        public DateTime UpdateTime
        {
            get
            {
                return _updateTime;
            }
            set
            {
                if (_updateTime != value)
                {
                    _updateTime = value;
                    this.OnPropertyChanged("UpdateTime");
                }
            }
        }

        bool _pointsSku;
        /// <summary>
        /// 竞价的product
        /// </summary>
        public bool PointsSku
        {
            get { return _pointsSku; }
            set
            {
                if (_pointsSku != value)
                {
                    _pointsSku = value;
                    OnPropertyChanged("PointsSku");
                }
            }
        }
        AriseProductSource[] _sourceList;

        /// <summary>
        /// 产品参考列表
        /// </summary>
        public AriseProductSource[] SourceList
        {
            get { return _sourceList; }
            set
            {
                if (_sourceList != value)
                {
                    _sourceList = value;
                    OnPropertyChanged("SourceList");
                }
            }
        }

        /// <summary>
        /// Starts as an empty instance; the CategoryId setter can replace it with null, and Clone
        /// always gives the copy a fresh instance.
        /// </summary>
        private ProductHsCodeInfo _hsCode = new ProductHsCodeInfo();
        /// <summary>
        /// 海关编码信息
        /// </summary>
        public ProductHsCodeInfo HsCode
        {
            get { return _hsCode; }
            set
            {
                if (_hsCode != value)
                {
                    _hsCode = value;
                    OnPropertyChanged("HsCode");
                }
            }
        }




        #endregion

        #region IPlatformModel

        public int ShopId { get; set; }


        public string ProductIdentity { get; set; }

        public string Image
        {
            get
            {
                // The first image's ImageUri, or null when there are no images; later images are
                // ignored here.
                return Images == null || Images.Length == 0 ? null : Images[0].ImageUri;
            }
        }

        [Obsolete]
        public object Source { get; set; }
        public ShopType ImportSoure { get; set; }
        public bool IsImport { get; set; }

        public int? MutualCount { get; set; }
        #endregion

        #region IEquatable

        public bool Equals(AriseProduct other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            // If either side has a ProductId, equal ids make the products equal. Unequal or
            // one-sided ids do not decide yet and fall through to the local id check.
            if (this.ProductId != null || other.ProductId != null)
            {
                if (this.ProductId == other.ProductId)
                {
                    return true;
                }
            }
            // A local id of 0 on either side never matches. Example: ProductIds 5 and 7 with
            // ProLocalId 3 on both are equal, while ProductIds both null with ProLocalId 0 on both
            // are not.
            if (this.ProLocalId == 0 || other.ProLocalId == 0)
            {
                return false;
            }
            if (this.ProLocalId == other.ProLocalId)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 方法
        public string GetProductOnlineId()
        {
            // Gives the platform id as text, or an empty string when there is none, so callers get
            // a non-null string either way.
            if (ProductId != null)
            {
                return ProductId.Value.ToString();
            }
            return string.Empty;
        }
        #endregion

        #region 实现接口

        public string this[string columnName]
        {
            get
            {
                // Only Subject and Details are validated; every other column name yields an empty
                // string, which means no error.
                switch (columnName)
                {
                    case "Subject":
                        if (string.IsNullOrEmpty(Subject))
                        {
                            return "标题不能为空";
                        }
                        break;
                    case "Details":
                        // Only the first detail entry is checked, so a filled entry in a later
                        // position does not clear this error.
                        var firstDetail = Details?.FirstOrDefault();
                        if (firstDetail == null || string.IsNullOrEmpty(firstDetail.WebDetail))
                        {
                            return "描述不能为空";
                        }
                        break;
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        #endregion

        public ShopType ShopType
        {
            // Constant: this type always reports itself as AriseProuduct.
            get { return ShopType.AriseProuduct; }
        }

        public ShopType? FromShopType { get; set; }

        /// <summary>
        /// Through IPlatformProduct, FromShopType always returns AriseProuduct, whatever the public
        /// nullable FromShopType property holds.
        /// </summary>
        ShopType IPlatformProduct.FromShopType
        {
            get { return ShopType.AriseProuduct; }
        }

        /// <summary>
        /// 获取sku中的最小Price
        /// </summary>
        /// <returns>返回最小价格</returns>
        public double GetMinPrice()
        {
            // Stays 0 when IsEmptyAndGreaterThanZero rejects the SKUs; otherwise it is the
            // smallest SkuPrice, so SKUs priced 12.5 and 9.9 give 9.9.
            double minPrice = 0;
            if (ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                minPrice = ProductSkuInfos.Min(o => o.SkuPrice);
            }
            return minPrice;
        }

        /// <summary>
        /// 克隆一个和源数据一样的产品
        /// </summary>
        /// <returns></returns>
        public AriseProduct Clone()
        {
            #region 复制产品属性
            // Each nested collection is rebuilt with new objects, so editing the copy's
            // properties, details, market images, SKUs, titles, sources or videos leaves this
            // product untouched. Null entries are skipped in properties, details, market images
            // and SKUs. A list that fails IsEmptyAndGreaterThanZero becomes an empty one in the
            // copy, except Images, which stays null when this product's Images is null.
            List<AriseProductProperty> productProertyList = new List<AriseProductProperty>();
            if (ProductPropertys.IsEmptyAndGreaterThanZero())
            {
                foreach (var oldProperty in ProductPropertys)
                {
                    if (oldProperty != null)
                    {
                        // Property images are recreated through AriseProductImage.Create from
                        // their ImageUri alone.
                        productProertyList.Add(new AriseProductProperty
                        {
                            AttrName = oldProperty.AttrName,
                            AttrNameId = oldProperty.AttrNameId,
                            AttrValue = oldProperty.AttrValue,
                            AttrValueId = oldProperty.AttrValueId,
                            PropertyValueDefinitionName = oldProperty.PropertyValueDefinitionName,
                            Images = oldProperty.Images?.Select(o => AriseProductImage.Create(o?.ImageUri)).ToArray()
                        });
                    }
                }
            }
            #endregion
            #region 复制产品描述
            List<AriseProductDetailInfo> detailList = new List<AriseProductDetailInfo>();
            if (Details.IsEmptyAndGreaterThanZero())
            {
                foreach (var oldDetail in Details)
                {
                    if (oldDetail != null)
                    {
                        // Only Locale and WebDetail are copied for each detail.
                        detailList.Add(new AriseProductDetailInfo()
                        {
                            Locale = oldDetail.Locale,
                            WebDetail = oldDetail.WebDetail,
                        });
                    }
                }
            }
            #endregion
            #region 复制产品营销图
            List<AriseMarketImageInfo> marketImageInfoList = new List<AriseMarketImageInfo>();
            if (MarketImageList.IsEmptyAndGreaterThanZero())
            {
                foreach (var oldMarketImageInfo in MarketImageList)
                {
                    if (oldMarketImageInfo != null)
                    {
                        marketImageInfoList.Add(new AriseMarketImageInfo()
                        {
                            ImageType = oldMarketImageInfo.ImageType,
                            Url = oldMarketImageInfo.Url,
                        });
                    }
                }
            }
            #endregion
            #region 复制产品SKU
            List<AriseProductSkuInfo> skuInfoList = new List<AriseProductSkuInfo>();

            if (ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                foreach (var oldSku in ProductSkuInfos)
                {
                    if (oldSku != null)
                    {
                        //复制每一个SKU的属性
                        List<AriseProductProperty> skuPropertyList = new List<AriseProductProperty>();
                        // Each SKU gets its own copy of its property list, copied field by field
                        // like the product-level properties.
                        if (oldSku.ProductPropertys.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var oldSkuProperty in oldSku.ProductPropertys)
                            {
                                if (oldSkuProperty != null)
                                {
                                    skuPropertyList.Add(new AriseProductProperty()
                                    {
                                        AttrName = oldSkuProperty.AttrName,
                                        AttrNameId = oldSkuProperty.AttrNameId,
                                        AttrValue = oldSkuProperty.AttrValue,
                                        AttrValueId = oldSkuProperty.AttrValueId,
                                        PropertyValueDefinitionName = oldSkuProperty.PropertyValueDefinitionName,
                                        Images = oldSkuProperty.Images?.Select(o => AriseProductImage.Create(o?.ImageUri)).ToArray()
                                    });
                                }
                            }
                        }
                        // The SKU copy carries prices, stock, codes, status, package sizes and
                        // images; any field not listed here keeps the default of a new
                        // AriseProductSkuInfo.
                        skuInfoList.Add(new AriseProductSkuInfo()
                        {
                            EanCode = oldSku.EanCode,
                            PackageHeight = oldSku.PackageHeight,
                            PackageLength = oldSku.PackageLength,
                            PackageWidth = oldSku.PackageWidth,
                            PackagWeight = oldSku.PackagWeight,
                            SkuCode = oldSku.SkuCode,
                            IsMarket = oldSku.IsMarket,
                            SkuDiscountPrice = oldSku.SkuDiscountPrice,
                            SkuPrice = oldSku.SkuPrice,
                            SkuStock = oldSku.SkuStock,
                            Status = oldSku.Status,
                            SkuImages = oldSku.SkuImages?.Select(o => AriseProductImage.Create(o?.ImageUri)).ToArray(),
                            ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(skuPropertyList)
                        });
                    }
                }
            }
            #endregion
            #region 复制标题
            List<AriseProductSubject> subjectList = new List<AriseProductSubject>();
            // Titles are copied entry by entry into a new list, which the copy's SubjectList
            // setter later uses to recompute Subject.
            if (SubjectList.IsEmptyAndGreaterThanZero())
            {
                foreach (var oldSubject in SubjectList)
                {
                    subjectList.Add(new AriseProductSubject()
                    {
                        Locale = oldSubject.Locale,
                        Subject = oldSubject.Subject
                    });
                }
            }
            #endregion
            #region 复制产品源
            List<AriseProductSource> sourceList = new List<AriseProductSource>();
            if (SourceList.IsEmptyAndGreaterThanZero())
            {
                foreach (var oldSource in SourceList)
                {
                    sourceList.Add(new AriseProductSource()
                    {
                        Index = oldSource.Index,
                        Remark = oldSource.Remark,
                        StateEnabled = oldSource.StateEnabled,
                        StateName = oldSource.StateName,
                        Title = oldSource.Title,
                        Uri = oldSource.Uri
                    });
                }
            }
            #endregion
            #region 复制视频
            List<AriseProductVideoInfo> videoList = new List<AriseProductVideoInfo>();
            if (VideoInfos.IsEmptyAndGreaterThanZero())
            {
                foreach (var oldVideo in VideoInfos)
                {
                    videoList.Add(new AriseProductVideoInfo()
                    {
                        MediaId = oldVideo.MediaId,
                        MediaType = oldVideo.MediaType,
                        PosterUrl = oldVideo.PosterUrl
                    });
                }
            }
            #endregion

            #region 复制海关代码
            // The copy always receives a new ProductHsCodeInfo, so if this product's HsCode was
            // cleared to null, the copy gets an empty one instead.
            var hsCodeInfo = new ProductHsCodeInfo();
            if (HsCode != null)
            {
                hsCodeInfo.HsCode = HsCode.HsCode;
                hsCodeInfo.Text = this.HsCode.Text;
            }
            #endregion

            // Ids, ProductStatus, LocalState, Model, LocaleType, package sizes and timestamps are
            // not set here, so by Equals the copy matches no product until it gets an id. Because
            // SubjectList is assigned after Subject, its setter replaces the copied Subject with
            // the title GetSubject picks for the copy's default LocaleType. CategoryId is set
            // while the copy's category is still 0, so it does not clear HsCode.
            return new AriseProduct()
            {
                CategoryId = CategoryId,
                CategoryName = CategoryName,
                Channel = Channel,
                ChannelSellerId = ChannelSellerId,
                Brand = Brand,
                CurrencyCode = CurrencyCode,
                MutualCount = MutualCount,
                DeliverySelf = DeliverySelf,
                ImportSoure = ImportSoure,
                IsImport = IsImport,
                PointsSku = PointsSku,
                Subject = Subject,
                Images = Images?.Select(o => AriseProductImage.Create(o?.ImageUri)).ToArray(),
                ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(productProertyList),
                Details = detailList.ToArray(),
                MarketImageList = marketImageInfoList.ToArray(),
                ProductSkuInfos = new ReadOnlyCollection<AriseProductSkuInfo>(skuInfoList),
                SubjectList = subjectList,
                SourceList = sourceList.ToArray(),
                VideoInfos = videoList.ToArray(),
                Marks = Marks,
                HsCode = hsCodeInfo
            };
        }

        /// <summary>
        /// 获取所有的产品图片（去掉重复的）
        /// </summary>
        /// <returns></returns>
        public string[] GetImages()
        {

            // Collects non-blank image URIs and removes repeats, so the URIs "a", " ", "a", "b"
            // yield a and b once each.
            List<string> imageList = new List<string>();
            if (Images.IsEmptyAndGreaterThanZero())
            {
                foreach (var image in Images)
                {
                    if (!string.IsNullOrWhiteSpace(image.ImageUri))
                    {
                        imageList.Add(image.ImageUri);
                    }
                }
            }

            //把重复的图片去掉
            return imageList.Distinct().ToArray();
        }
    }
}
