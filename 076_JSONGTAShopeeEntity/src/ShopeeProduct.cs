/*
 * Holds one Shopee product listing for data binding and validation. Most setters store a value and
 * raise PropertyChanged only when the value differs, and several of them cascade. Setting Images
 * rebuilds or refills the picture-slot array BindingPictureControl. Setting VariationAttr
 * recomputes IsVariation, turning IsSuppSizechart off blanks SizeChart, and changing CategoryId
 * fires CategoryUpdate. The IDataErrorInfo indexer checks one named property per call. Its limits
 * depend on the StoreType and ShopSite of AppContext.CurrentShop, so a current shop must be
 * present whenever Images is set or validation runs. TextCount and ImageCount are derived from
 * DescriptionInfo on every read, which is why the DescriptionInfo setter also notifies for them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using JSON.GTA.API.Contract;
using JSON.GTA.ComponentModel;


namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// Shopee 产品
    /// </summary>
    public class ShopeeProduct : IPlatformProduct, INotifyPropertyChanged, IDataErrorInfo, ITranslate
    {
        /// <summary>
        /// The NonSerialized attribute targets the backing delegate field, so bound subscribers are
        /// left out when the product is serialized. Because the attribute must sit on a field, the
        /// event needs explicit add and remove accessors over that field.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Callers pass literal property names, and a binding refreshes only when the string
        /// exactly matches the property it watches. With no subscribers, the call does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Conditions is fixed here to NEW and USED and is never reassigned, because its setter is
        /// private. imageControlList starts empty, so maxCount is 2 and the cap of 9 does not
        /// apply. This gives two slots named "* 封面图片" and "image 2". Index 0 always carries the
        /// cover label, and every later slot i is named "image {i+1}".
        /// </summary>
        public ShopeeProduct()
        {
            Conditions = new ProductConditionType[] { ProductConditionType.NEW, ProductConditionType.USED };
            List<JSON.GTA.Entity.ProductImageModel> imageControlList = new List<JSON.GTA.Entity.ProductImageModel>();
            int maxCount = 2 + imageControlList.Count;
            if (maxCount > 9) maxCount = 9;
            for (int i = 0; i < maxCount; i++)
            {
                imageControlList.Add(new JSON.GTA.Entity.ProductImageModel() { Name = i == 0 ? "* 封面图片" : string.Format("image {0}", i + 1) });
            }
            BindingPictureControl = imageControlList.ToArray();
        }

        private JSON.GTA.Entity.MappingModel _captureMappingInfo;
        /// <summary>
        /// Notifies only when a different MappingModel instance is assigned.
        /// </summary>
        public JSON.GTA.Entity.MappingModel CaptureMappingInfo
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
        public int ShopId { get; set; }

        public bool IsImport { get; set; }

        /// <summary>
        /// GetProductOnlineId returns this identity only when ProductId is null.
        /// </summary>
        public string ProductIdentity { get; set; }

        private MarkCollection _marks;
        public MarkCollection Marks
        {
            get { return _marks; }
            set { if (_marks != value) { _marks = value; OnPropertyChanged("Marks"); } }
        }

        /// <summary>
        /// Always reports Shopee, whatever ImportSoure holds.
        /// </summary>
        public ShopType FromShopType
        {
            get { return ShopType.Shopee; }
        }

        /// <summary>
        /// Derived from ProductId, and it raises no notification of its own. Bindings see it change
        /// only if they also react to ProductId.
        /// </summary>
        public bool IsOnline { get { return this.ProductId.HasValue; } }

        public ShopType ImportSoure { get; set; }


        private CnscProductPublishedResult[] _pushSite;
        /// <summary>
        /// Array properties like this one compare array references. Editing elements inside the
        /// existing array raises nothing, so only assigning a new array notifies bindings.
        /// </summary>
        public CnscProductPublishedResult[] PushSites
        {
            get { return _pushSite; }
            set { if (_pushSite != value) { _pushSite = value; OnPropertyChanged("PushSites"); } }
        }

        private ShopeeProductSource[] _sourceList;
        public ShopeeProductSource[] SourceList
        {
            get { return _sourceList; }
            set { if (_sourceList != value) { _sourceList = value; OnPropertyChanged("SourceList"); } }
        }

        private JSON.GTA.Entity.ProductImageModel[] _bindingPictureControl;
        public JSON.GTA.Entity.ProductImageModel[] BindingPictureControl
        {
            get { return _bindingPictureControl; }
            set { if (_bindingPictureControl != value) { _bindingPictureControl = value; OnPropertyChanged("BindingPictureControl"); } }
        }

        private ShopeeProImage[] _images;
        /// <summary>
        /// The setter keeps BindingPictureControl in step with the image list. It dereferences
        /// AppContext.CurrentShop to choose the slot cap, so a current shop must exist before
        /// Images is assigned. Assigning the same array reference skips all of the work below.
        /// </summary>
        public ShopeeProImage[] Images
        {
            get
            {
                return _images;
            }
            set
            {
                if (_images != value)
                {
                    _images = value;
                    OnPropertyChanged("Images");
                    // The default cap is 9 slots. Site value 208 and ShopeeTH raise it to 20,
                    // matching the existing site note.
                    int ShopeeMaxImageCount = 9;
                    if ((int)AppContext.CurrentShop.ShopSite == 208 || AppContext.CurrentShop.ShopSite == ShopSite.ShopeeTH)//菲律宾或者泰国
                    {
                        ShopeeMaxImageCount = 20;
                    }
                    // The slot list is rebuilt only for two or more images, so a single image or
                    // null keeps the slots already there, emptied first. Slot count is the image count plus one
                    // empty slot, capped at the site limit: for example, 5 images give 6 slots and
                    // 25 images on a 20-image site give 20.
                    if (value != null && value.Length > 1)
                    {
                        List<JSON.GTA.Entity.ProductImageModel> imageControlList = new List<JSON.GTA.Entity.ProductImageModel>();
                        // value is known to be non-null here, so maxCount is the image count plus
                        // one empty slot. The loop adds only indices below the cap, which is how
                        // the count is clamped.
                        int maxCount = 1 + (value != null ? value.Length : 0);
                        for (int i = 0; i < maxCount; i++)
                        {
                            if (i < ShopeeMaxImageCount)
                            {
                                imageControlList.Add(new JSON.GTA.Entity.ProductImageModel() { Name = i == 0 ? "* 封面图片" : string.Format("image {0}", i + 1) });
                            }
                        }
                        BindingPictureControl = imageControlList.ToArray();
                    }
                    else if (BindingPictureControl != null)
                    {
                        foreach (var slot in BindingPictureControl)
                        {
                            slot.ImageUri = null;
                            slot.IsWatermark = false;
                        }
                    }
                    // Copies ImageUri and IsWatermark from each non-null image into the slot at
                    // the same index. A null entry leaves its slot blank. For example, 5 images
                    // fill slots 0 to 4, and slot 5 stays empty.
                    for (var i = 0; value != null && i < value.Length; i++)
                    {
                        // Stops when there are more images than slots. For example, 12 images on a
                        // 9-slot site copy only the first 9.
                        if (i >= BindingPictureControl.Length) break;
                        if (value[i] != null)
                        {
                            BindingPictureControl[i].ImageUri = value[i].ImageUri;
                            BindingPictureControl[i].IsWatermark = value[i].IsWatermark;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns whole seconds elapsed since the Unix epoch in UTC, truncated to a long and then
        /// converted to int through a string. Two reads within the same second return the same
        /// number.
        /// </summary>
        public int RandomNumber
        {
            get
            {
                return Convert.ToInt32(Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString());
            }
        }
        /// <summary>
        /// Returns the first image's URI. It is null when Images is null, empty, or starts with a
        /// null entry.
        /// </summary>
        public string Image
        {
            get
            {
                if (Images == null || Images.Length <= 0) return null;
                return Images[0]?.ImageUri;
            }
        }

        private string _videoUrl;
        public string VideoUrl
        {
            get { return _videoUrl; }
            set
            {
                if (_videoUrl != value)
                {
                    _videoUrl = value;
                    OnPropertyChanged("VideoUrl");
                }
            }
        }

        private string _thumbnailUrl;
        public string ThumbnailUrl
        {
            get { return _thumbnailUrl; }
            set
            {
                if (_thumbnailUrl != value)
                {
                    _thumbnailUrl = value;
                    OnPropertyChanged("ThumbnailUrl");
                }
            }
        }

        private string _videoUploadId;
        public string VideoUploadId
        {
            get { return _videoUploadId; }
            set
            {
                if (_videoUploadId != value)
                {
                    _videoUploadId = value;
                    OnPropertyChanged("ProductId");
                }
            }
        }

        private int _duration;
        public int Duration
        {
            get { return _duration; }
            set { if (_duration != value) { _duration = value; OnPropertyChanged("Duration"); } }
        }
        private ProductDescriptionType _descriptionType;
        public ProductDescriptionType DescriptionType
        {
            get { return _descriptionType; }
            set { if (_descriptionType != value) { _descriptionType = value; OnPropertyChanged("DescriptionType"); } }
        }

        /// <summary>
        /// TranslateAble marks the property for the ITranslate handling, as it does on Subject,
        /// VariationAttr and Variations.
        /// </summary>
        private ReadOnlyCollection<ExtendedDescriptionMode> _descriptionInfo;
        [TranslateAble]
        public ReadOnlyCollection<ExtendedDescriptionMode> DescriptionInfo
        {
            get { return _descriptionInfo;}
            set
            {
                if (_descriptionInfo != value)
                {
                    _descriptionInfo = value;
                    // TextCount and ImageCount are computed from DescriptionInfo, so both are
                    // announced whenever the collection is replaced. Edits to entries inside the
                    // collection raise nothing.
                    OnPropertyChanged("DescriptionInfo");
                    OnPropertyChanged("TextCount");
                    OnPropertyChanged("ImageCount");
                }
            }
        }

        /// <summary>
        /// Lets callers refresh the TextCount binding after editing text entries in place, which
        /// the DescriptionInfo setter cannot detect.
        /// </summary>
        public void SetTextCount()
        {
            OnPropertyChanged("TextCount");
        }

        private int _textCount;
        /// <summary>
        /// The getter ignores the stored field and sums the Text lengths of text-type entries,
        /// skipping null Text. For example, text entries "abc" and "de" plus one image give 5. It
        /// returns 0 when DescriptionInfo fails IsEmptyAndGreaterThanZero.
        /// </summary>
        public int TextCount
        {
            get
            {
                if (DescriptionInfo.IsEmptyAndGreaterThanZero())
                {
                    var dec = DescriptionInfo.Where(s => s.FieldType == DescrFieldType.text);
                    if (dec.IsEmptyAndGreaterThanZero())
                        return dec.Where(o => o.Text != null).Sum(s => s.Text.Length);
                }
                return 0;

            }
            set { if (_textCount != value) { _textCount = value; OnPropertyChanged("TextCount"); } }
        }

        private int _imageCount;
        /// <summary>
        /// Counts the image-type entries in DescriptionInfo on each read, and returns 0 when the
        /// collection fails IsEmptyAndGreaterThanZero. The validator limits this count to 12 in
        /// extended mode.
        /// </summary>
        public int ImageCount
        {
            get
            {
                if (DescriptionInfo.IsEmptyAndGreaterThanZero())
                {
                    var dec = DescriptionInfo.Where(s => s.FieldType == DescrFieldType.image);
                    if (dec.IsEmptyAndGreaterThanZero())
                        return dec.Count();
                }
                return 0;
            }
            set { if (_imageCount != value) { _imageCount = value; OnPropertyChanged("ImageCount"); } }
        }


        private string _subject;
        [TranslateAble]
        public string Subject
        {
            // The value is trimmed both on set and on read, so bindings and validation never see
            // surrounding whitespace.
            get { return _subject?.Trim(); }
            set
            {
                // The comparison uses the untrimmed incoming value. Assigning " a " over a stored
                // "a" counts as a change, stores "a" again and raises Subject.
                if (_subject != value)
                {
                    _subject = value;
                    _subject = _subject?.Trim();
                    OnPropertyChanged("Subject");
                }
            }
        }


        private long? _productId;
        /// <summary>
        /// A null ProductId means the product has no online id. IsOnline, GetProductOnlineId and
        /// the PushSites logic elsewhere key off this value.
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

        private ProductOnlineStatus? _onlineStatus;
        public ProductOnlineStatus? OnlineStatus
        {
            get { return _onlineStatus; }
            set
            {
                if (_onlineStatus != value)
                {
                    _onlineStatus = value;
                    OnPropertyChanged("OnlineStatus");
                }
            }
        }

        private ProductLocalStatus _localStatus;
        public ProductLocalStatus LocalStatus
        {
            get { return _localStatus; }
            set { if (_localStatus != value) { _localStatus = value; OnPropertyChanged("LocalStatus"); } }
        }

        public ProductConditionType[] Conditions { get; private set; }

        private ProductConditionType _condition;
        public ProductConditionType Condition
        {
            get { return _condition; }
            set { if (_condition != value) { _condition = value; OnPropertyChanged("Condition"); } }
        }

        private int _proLocalId;
        public int ProLocalId
        {
            get { return _proLocalId; }
            set { if (_proLocalId != value) { _proLocalId = value; OnPropertyChanged("ProLocalId"); } }
        }

        private string _detail;
        public string Detail
        {
            // Trimmed on set and on read, the same as Subject. Validation of Detail applies only
            // when DescriptionType is normal.
            get { return _detail?.Trim(); }
            set
            {
                if (_detail != value)
                {
                    _detail = value;
                    _detail = _detail?.Trim();
                    OnPropertyChanged("Detail");
                }
            }
        }

        /// <summary>
        /// A public delegate field rather than an event, so any holder can replace or invoke it.
        /// OnCategoryUpdate raises it with a null sender and EventArgs.Empty.
        /// </summary>
        public EventHandler CategoryUpdate;
        public void OnCategoryUpdate()
        {
            if (CategoryUpdate != null)
            {
                CategoryUpdate(null, EventArgs.Empty);
            }
        }

        private long _categoryId;
        public long CategoryId
        {
            get { return _categoryId; }
            set
            {
                if (_categoryId != value)
                {
                    _categoryId = value;
                    OnPropertyChanged("CategoryId");
                    // Fires after PropertyChanged, so handlers already see the new CategoryId.
                    OnCategoryUpdate();
                }
            }
        }

        private long _brandId;
        public long BrandId
        {
            get { return _brandId; }
            set { if (_brandId != value) { _brandId = value; OnPropertyChanged("BrandId"); } }
        }


        private string _brandName;
        public string BrandName
        {
            get { return _brandName; }
            set { if (_brandName != value) { _brandName = value; OnPropertyChanged("BrandName"); } }
        }

        private bool _isSuppSizechart;
        public bool IsSuppSizechart
        {
            get { return _isSuppSizechart; }
            set
            {
                if (_isSuppSizechart != value)
                {
                    _isSuppSizechart = value;
                    OnPropertyChanged("IsSuppSizechart");
                    if (!IsSuppSizechart)//若站点不支持尺码图， 则给个空字符串， 否则一旦之前填写了尺码图传送时会报错
                    {
                        SizeChart = "";
                    }
                }
            }
        }


        private string _categoryName;
        public string CategoryName
        {
            get { return _categoryName; }
            set { if (_categoryName != value) { _categoryName = value; OnPropertyChanged("CategoryName"); } }
        }

        private double _discountprice;
        public double DiscountPrice
        {
            get { return _discountprice; }
            set { if (_discountprice != value) { _discountprice = value; OnPropertyChanged("DiscountPrice"); } }
        }

        private double _price;
        public double Price
        {
            get { return _price; }
            set { if (_price != value) { _price = value; OnPropertyChanged("Price"); } }
        }


        /// <summary>
        /// A plain auto-property with no change notification, unlike Price.
        /// </summary>
        public double MaxPrice { get; set; }

        private double _originalPrice;
        public double OriginalPrice
        {
            get { return _originalPrice; }
            set { if (_originalPrice != value) { _originalPrice = value; OnPropertyChanged("OriginalPrice"); } }
        }

        private string _currency;
        public string Currency
        {
            get { return _currency; }
            set { if (_currency != value) { _currency = value; OnPropertyChanged("Currency"); } }
        }

        private int _stock;
        public int Stock
        {
            get { return _stock; }
            set { if (_stock != value) { _stock = value; OnPropertyChanged("Stock"); } }
        }


        private string _sku;
        public string Sku
        {
            get { return _sku; }
            set { if (_sku != value) { _sku = value; OnPropertyChanged("Sku"); } }
        }

        private double _weight;
        public double Weight
        {
            get { return _weight; }
            set { if (_weight != value) { _weight = value; OnPropertyChanged("Weight"); } }
        }

        private ShopeeWholesale[] _wholesales;
        public ShopeeWholesale[] Wholesales
        {
            get { return _wholesales; }
            set { if (_wholesales != value) { _wholesales = value; OnPropertyChanged("Wholesales"); } }
        }

        private ShopeeLogistics[] _logistics;
        public ShopeeLogistics[] Logistics
        {
            get { return _logistics; }
            set { if (_logistics != value) { _logistics = value; OnPropertyChanged("Logistics"); } }
        }

        private ShopeeLogisticsInfo[] _logisticsData;
        public ShopeeLogisticsInfo[] LogisticsData
        {
            get { return _logisticsData; }
            set { if (_logisticsData != value) { _logisticsData = value; OnPropertyChanged("LogisticsData"); } }
        }

        private ShopeeAttribute[] _attributes;
        public ShopeeAttribute[] Attributes
        {
            get { return _attributes; }
            set { if (_attributes != value) { _attributes = value; OnPropertyChanged("Attributes"); } }
        }

        private ReadOnlyCollection<ShopeeVariationAttr> _variationAttr;
        [TranslateAble]
        public ReadOnlyCollection<ShopeeVariationAttr> VariationAttr
        {
            get { return _variationAttr; }
            set
            {
                if (_variationAttr != value)
                {
                    _variationAttr = value;
                    OnPropertyChanged("VariationAttr");
                    // IsVariation ends up true only when the first attribute has at least one
                    // value. For example, a single attribute with an empty Values list gives
                    // false, and a null or empty collection also gives false.
                    if (VariationAttr.IsEmptyAndGreaterThanZero())//只要是有规格属性， 就是多变体
                    {
                        this.IsVariation = VariationAttr != null && VariationAttr.Any() && VariationAttr[0]?.Values?.Any() == true;
                    }
                    else
                    {
                        this.IsVariation = false;
                    }
                }
            }
        }


        private ReadOnlyCollection<ShopeeVariation> _variations;
        [TranslateAble]
        public ReadOnlyCollection<ShopeeVariation> Variations
        {
            get { return _variations; }
            set { if (_variations != value) { _variations = value; OnPropertyChanged("Variations"); } }
        }

        private string _variationIds;
        public string VariationIds
        {
            get { return _variationIds; }
            set { if (_variationIds != value) { _variationIds = value; OnPropertyChanged("VariationIds"); } }
        }

  


        private double _packageLength;
        public double PackageLength
        {
            get { return _packageLength; }
            set { if (_packageLength != value) { _packageLength = value; OnPropertyChanged("PackageLength"); } }
        }


        private double _packageWidth;
        public double PackageWidth
        {
            get { return _packageWidth; }
            set { if (_packageWidth != value) { _packageWidth = value; OnPropertyChanged("PackageWidth"); } }
        }


        private double _packageHeight;
        public double PackageHeight
        {
            get { return _packageHeight; }
            set { if (_packageHeight != value) { _packageHeight = value; OnPropertyChanged("PackageHeight"); } }
        }

        private bool _isPreorder;
        public bool IsPreorder
        {
            get { return _isPreorder; }
            set { if (_isPreorder != value) { _isPreorder = value; OnPropertyChanged("IsPreorder"); } }
        }


        /// <summary>
        /// New products default to 3 days.
        /// </summary>
        private int _shipToDays = 3;
        /// <summary>
        /// 准备天数
        /// </summary>

        public int ShipToDays
        {
            get { return _shipToDays; }
            set { if (_shipToDays != value) { _shipToDays = value; OnPropertyChanged("ShipToDays"); } }
        }

        private string _sizeChart;
        public string SizeChart
        {
            get { return _sizeChart; }
            set { if (_sizeChart != value) { _sizeChart = value; OnPropertyChanged("SizeChart"); } }
        }

        private bool _isVariation;
        public bool IsVariation
        {
            get { return _isVariation; }
            set { if (_isVariation != value) { _isVariation = value; OnPropertyChanged("IsVariation"); } }
        }


        public int Sales { get; set; }

        public int Views { get; set; }

        public int Likes { get; set; }

        public DateTime? OnlineCreateTime { get; set; }

        public DateTime? OnlineUpdateTime { get; set; }



        private DateTime _updateTime;
        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set { if (_updateTime != value) { _updateTime = value; OnPropertyChanged("UpdateTime"); } }
        }

        private bool _isSingle;
        public bool IsSingle
        {
            get { return _isSingle; }
            set { if (_isSingle != value) { _isSingle = value; OnPropertyChanged("IsSingle"); } }
        }


        public float RatingStar { get; set; }

        public int CmtCount { get; set; }

        public int DiscountId { get; set; }

        public object Source { get; set; }


        private string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { if (_errorMessage != value) { _errorMessage = value; OnPropertyChanged("ErrorMessage"); } }
        }

        #region validation
        /// <summary>
        /// Validates one property by name and returns the first failing message, or an empty string
        /// when the value is valid or the name is not listed. Several rules read
        /// AppContext.CurrentShop, so the result can change when the shop switches even though the
        /// product is unchanged.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    // Title limits are measured with SubjectLength, where Han characters weigh
                    // 1.43. Transshipment allows 350 on TW, ID and site 208, 255 on MX, ES, Br and
                    // TH, and 250 elsewhere. Global allows 180. Domestic allows 255 on MX and CO
                    // and 120 elsewhere. Any other store type has no length check.
                    case "Subject":
                        if (string.IsNullOrWhiteSpace(Subject))
                        {
                            return "产品标题不能为空!";//Non-empty product name is required!
                        }
                        else           //字符计算方式参考https://seller.my.shopee.cn/edu/article/34?lang=zh
                        {
                            switch (AppContext.CurrentShop.StoreType)
                            {
                                // The braced block breaks out of the switch only when its site
                                // matches. Otherwise control continues to the next if in the same
                                // case section, which is ordinary sequential flow and not
                                // fall-through.
                                case StoreType.ShopeeTransshipment:
                                    {
                                        if (AppContext.CurrentShop.ShopSite == ShopSite.ShopeeTW || AppContext.CurrentShop.ShopSite == ShopSite.ShopeeID ||
                                            (int)AppContext.CurrentShop.ShopSite == 208)
                                        {
                                            if (ShopeeProduct.SubjectLength(Subject) > 350)
                                                return "标题字符不能超过350个"; //The length of product name exceed the maximum length
                                            break;
                                        }
                                    }
                                    if (AppContext.CurrentShop.ShopSite == ShopSite.ShopeeMX || AppContext.CurrentShop.ShopSite == ShopSite.ShopeeES || AppContext.CurrentShop.ShopSite == ShopSite.ShopeeBr ||
                                        AppContext.CurrentShop.ShopSite == ShopSite.ShopeeTH)
                                    {
                                        if (ShopeeProduct.SubjectLength(Subject) > 255)
                                            return "标题字符不能超过255个"; //The length of product name exceed the maximum length
                                        break;
                                    }
                                    if (ShopeeProduct.SubjectLength(Subject) > 250)
                                    {
                                        return "标题字符不能超过250个"; //The length of product name exceed the maximum length
                                    }
                                    break;
                                case StoreType.ShopeeGlobal:
                                    // For example, 130 Han characters measure ceil(185.9) = 186
                                    // and fail here, while 100 Han characters measure 143 and
                                    // pass.
                                    if (ShopeeProduct.SubjectLength(Subject) > 180)
                                    {
                                        return "标题字符不能超过180个"; //The length of product name exceed the maximum length
                                    }
                                    break;
                                case StoreType.ShopeeDomestic:
                                    if (AppContext.CurrentShop.ShopSite == ShopSite.ShopeeMX || AppContext.CurrentShop.ShopSite == ShopSite.ShopeeCO)
                                    {
                                        if (ShopeeProduct.SubjectLength(Subject) > 255)
                                            return "标题字符不能超过255个";
                                    }
                                    else
                                    {
                                        if (ShopeeProduct.SubjectLength(Subject) > 120)
                                            return "标题字符不能超过120个";
                                    }
                                    break;
                            }
                        }
                        break;
                    // Checked only in normal description mode. A blank Detail is rejected, and the
                    // length is measured with SubjectLength against a single upper bound of 5000.
                    // The per-site ranges in the message are not checked individually.
                    case "Detail":
                        if (DescriptionType == ProductDescriptionType.normal)
                        {
                            if (string.IsNullOrWhiteSpace(Detail))
                            {
                                return "产品详情不能为空!";//Non-empty product description is required!
                            }
                            else
                            {
                                if (DescriptionType == ProductDescriptionType.normal)
                                {
                                        if (ShopeeProduct.SubjectLength(Detail) > 5000)
                                        {
                                            return "产品详情超长,各站点字符限制如下:TH(泰国):25-5000, SG(新加坡):20-3000, MY(马拉西亚):20-3000, TW(中国台湾):3-3000, VN(越南):100-3000, ID(印度尼西亚):20-3000, PH(菲律宾):20-3000,不支持HTML";
                                        }
                                }
                            }
                        }
                        break;
                    // In extended mode, an empty DescriptionInfo is an error, more than 12 image
                    // entries are rejected, and the text entries together may hold 5000
                    // characters. Unlike Detail, this sum uses raw string Length, so Han
                    // characters count as 1.
                    case "DescriptionInfo":
                        if (DescriptionType == ProductDescriptionType.extended)
                        {
                            if (DescriptionInfo.IsEmptyAndGreaterThanZero())
                            {
                                var desImgInfo = DescriptionInfo.Where(s => s.FieldType == DescrFieldType.image);
                                if (desImgInfo.IsEmptyAndGreaterThanZero())
                                {
                                    if (desImgInfo.Count() > 12)
                                    {
                                        return "描述图片不能超过12张";
                                    }
                                }
                                var desTextInfo = DescriptionInfo.Where(s => s.FieldType == DescrFieldType.text);
                                if (desTextInfo.IsEmptyAndGreaterThanZero())
                                {
                                    int stringLength = desTextInfo.Where(o => o.Text != null).Sum(s => s.Text.Length);
                                    if (stringLength > 5000)
                                    {
                                        return "产品详情超长,各站点字符限制如下:TH(泰国):25-5000, SG(新加坡):20-3000, MY(马拉西亚):20-3000, TW(中国台湾):3-3000, VN(越南):100-3000, ID(印度尼西亚):20-3000, PH(菲律宾):20-3000,不支持HTML";
                                    }
                                }
                            }
                            else
                            {
                                return "产品详情不能为空!";//Non-empty product description is required!
                            }
                        }
                        break;
                    // More than 50 combinations are rejected first. Otherwise the non-blank Error
                    // texts of the variations are joined with newlines, which gives an empty
                    // string, meaning valid, when no variation reports an error.
                    case "Variations": {
                        if (this.Variations != null && this.Variations.Count > 50) {
                            return "组合规格数量不能超过50!"; // Combinations quantity should not exceed 50!
                        }
                        if (Variations?.Any() == true) {
                            return string.Join(Environment.NewLine, Variations.Where(s => !string.IsNullOrWhiteSpace(s.Error)).Select(s => s.Error));
                        }
                    }
                        break;
                    case "VariationAttr": {
                        if (this.VariationAttr != null) {
                            // Only the first two attributes are size-checked, with at most 50
                            // values each. After that, the attribute Error texts are joined the
                            // same way as for Variations.
                            if (this.VariationAttr.Count > 0 && this.VariationAttr[0].Values.Count() > 50) {
                                return "规格一数量不能超过50!"; // The quantity of specification 1 should not exceed 50
                            }
                            if (this.VariationAttr.Count > 1 && this.VariationAttr[1].Values.Count() > 50) {
                                return "规格二数量不能超过50!"; // The quantity of specification 2 should not exceed 50
                            }
                        }
                        if (VariationAttr?.Any() == true) {
                            return string.Join(Environment.NewLine, VariationAttr.Where(s => !string.IsNullOrWhiteSpace(s.Error)).Select(s => s.Error));
                        }
                    }
                        break;

                    case "Price":
                        // Price and Stock are checked only when there are no variations, since
                        // variations carry their own values. Negative values fail, and zero
                        // passes.
                        if ((Variations == null || !Variations.Any()) && Price < 0)
                        {
                            return "请输入正确的产品价格！";//Please enter the correct product price!
                        }
                        break;
                    case "Stock":
                        if ((Variations == null || !Variations.Any()) && Stock < 0)
                        {
                            return "请输入正确的产品库存！";//Please enter the correct product stock!
                        }
                        break;
                    case "Weight":
                        // Unlike Price, zero also fails here.
                        if (Weight <= 0)
                        {
                            return "请输入重量！";//Please enter the weight!
                        }
                        break;
                    case "Attributes":
                        // Each attribute error is prefixed with "商品属性" before the messages are
                        // joined.
                        if (Attributes?.Any() == true)
                        {
                            string message = string.Join(Environment.NewLine,
                                Attributes.Where(s => !string.IsNullOrWhiteSpace(s.Error)).Select(s => "商品属性" + s.Error));
                            return message;
                        }
                        break;
                    case "Logistics":
                        if (Logistics == null || !Logistics.Any())
                        {
                            // Global stores may have no logistics selected, while every other
                            // store type requires at least one.
                            if (AppContext.CurrentShop.StoreType != StoreType.ShopeeGlobal)
                            {
                                return "请为该产品选择一个发货的物流方式！";//Please choose a logistic name!
                            }
                        }
                        break;
                    case "PackageLength":
                        // All three package dimensions share the site rules in StoreTypePackage.
                        // The Chinese name is passed in only to label the message.
                        return StoreTypePackage(PackageLength, "长度");
                    case "PackageWidth":
                        return StoreTypePackage(PackageWidth, "宽度");
                    case "PackageHeight":
                        return StoreTypePackage(PackageHeight, "高度");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取小数点后几位数
        /// </summary>
        /// <param name="decimalV"></param>
        /// <returns></returns>
        public int GetNumberOfDecimalPlaces(double decimalV)
        {
            // Counts significant fractional digits from the number's default string form,
            // stripping trailing zeros. For example, 12.5 gives "12.5" and returns 1, while 3
            // gives "3", has no fractional part and returns 0.
            string[] strArray = decimalV.ToString().Split('.');
            if (strArray.Length == 2)//有小数
            {
                if (strArray[1].Length > 0)//小数长度大于0
                {
                    // Walks backward from the last fractional digit until it finds a non-zero
                    // digit.
                    int len = strArray[1].Length - 1;
                    do//去掉末尾的0

                    {
                        if (strArray[1][len] != '0')//如果不是0结束
                        {
                            break;
                        }
                        else
                        {
                            len--;//减去一位末尾的0
                        }
                    }
                    while (len >= 0);
                    // The result is the index of the last non-zero digit plus one. When every
                    // fractional digit is 0, len ends at -1 and the method returns 0.
                    return len + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// 根据不同的站点验证小数点问题
        /// </summary>
        /// <param name="package"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public string StoreTypePackage(double package, string name)
        {
            // Transshipment allows one decimal place on CO, Br, MY, MX, ES and site 208, and none
            // on other sites. Domestic and Global allow one. For example, 10.25 on a Domestic shop
            // has 2 places and returns "长度:仅支持1位小数". Other store types always pass.
            int decimalPoint = GetNumberOfDecimalPlaces(package);//传入要判断的值
            switch (AppContext.CurrentShop.StoreType)
            {
                case StoreType.ShopeeTransshipment:
                    if (AppContext.CurrentShop.ShopSite == ShopSite.ShopeeCO || AppContext.CurrentShop.ShopSite == ShopSite.ShopeeBr ||
                        AppContext.CurrentShop.ShopSite == ShopSite.ShopeeMY || AppContext.CurrentShop.ShopSite == ShopSite.ShopeeMX ||
                        AppContext.CurrentShop.ShopSite == ShopSite.ShopeeES || (int)AppContext.CurrentShop.ShopSite == 208)
                    {
                        if (decimalPoint > 1)
                        {
                            return $"{name}:仅支持1位小数";//组装
                        }
                    }
                    else
                    {
                        if (decimalPoint > 0)
                        {
                            // This message does not include the dimension name, so all three
                            // dimensions report the same text.
                            return $"不支持小数点";//组装
                        }
                    }
                    break;
                case StoreType.ShopeeDomestic:
                    if (decimalPoint > 1)
                    {
                        return $"{name}:仅支持1位小数";//组装
                    }
                    break;
                case StoreType.ShopeeGlobal:
                    if (decimalPoint > 1)
                    {
                        return $"{name}:仅支持1位小数";//组装
                    }
                    break;
            }
            return string.Empty;
           
        }

        public static int SubjectLength(string word)
        {
            Regex mReg = new Regex("[\u4e00-\u9fa5]");//判断是不是中文
            StringBuilder chineseChars = new StringBuilder();//存储中文
            StringBuilder otherChars = new StringBuilder();//存储英文
            int length = 0;
            // The whole word is tested first, so text without Han characters skips the
            // per-character scan.
            if (mReg.IsMatch(word) && AppContext.CurrentShop.ShopSite != ShopSite.ShopeeVN)
            {
                for (int i = 0; i < word.Length; i++)
                {
                    if (mReg.IsMatch(word[i].ToString()))
                    {
                        chineseChars.Append(word[i]);
                    }
                    else
                    {
                        otherChars.Append(word[i]);
                    }
                }
                // For example, "abc中文" has 3 other characters and 2 Han characters: 3 + ceil(2.86)
                // = 6.
                length = otherChars.Length + (int)Math.Ceiling(chineseChars.Length * 1.43);//英文数量加上中文数量X1.43后取最大整数

            }
            else
            {
               length = word.Length;
            }

            return length;
        }

        public string Error
        {
            get
            {
                return this.GetError();
            }
        }

        public int? MutualCount { get; set; }

        /// <summary>
        /// Prefers the numeric online id and falls back to ProductIdentity, which may be null.
        /// </summary>
        public string GetProductOnlineId()
        {
            if (ProductId.HasValue) return ProductId.Value.ToString();
            return ProductIdentity;
        }
        /// <summary>
        /// When variations are present, the lowest variation price wins and Price is ignored. For
        /// example, variations priced 12.5 and 9.9 give 9.9.
        /// </summary>
        public double GetMinPrice()
        {
            double price = this.Price;
            if (this.Variations.IsEmptyAndGreaterThanZero())
            {
                price = this.Variations.Min(o => o.Price);
            }
            return price;
        }
        /// <summary>
        /// Collects slot URIs in slot order and skips blank slots, such as the trailing empty slot
        /// the Images setter adds. A null or empty slot array gives an empty array, never null.
        /// </summary>
        public string[] GetImages()
        {
            var imges=new List<string>();
            if (this.BindingPictureControl.IsEmptyAndGreaterThanZero())
            {
                foreach (var image in this.BindingPictureControl)
                {
                    if(!string.IsNullOrWhiteSpace(image?.ImageUri))imges.Add(image.ImageUri);
                }
            }
            return imges.ToArray();
        }
        #endregion
    }

}
