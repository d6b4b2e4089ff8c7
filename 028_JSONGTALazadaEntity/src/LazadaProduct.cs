/*
 * Represents one Lazada product for data binding, validation and translation. Most properties keep
 * a backing field and raise PropertyChanged only when the value changes. Image, Sites, IsOnlinePro
 * and IsMultiSite are computed from, or kept in step with, other properties. Validation runs
 * through the string indexer, which has rules for Subject, Brand and LazadaAttributes, and Error
 * joins the indexer's messages for a fixed list of names into one text. The helper methods read
 * the stored id, images and SKU prices to return the online id, all image URIs and the lowest
 * price.
 */
using JSON.GTA.ComponentModel;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Lazada.Entity
{
    public class LazadaProduct : INotifyPropertyChanged, IPlatformProduct, IDataErrorInfo, ITranslate
    {
        /// <summary>
        /// Handlers live in a NonSerialized field reached through explicit add and remove
        /// accessors, the same pattern LazadaAttribute uses.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged for the given name when any handler is attached. The ProductId
        /// setter calls this twice, once for itself and once for IsOnlinePro.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Starts as an empty read-only collection, so CascadeDatas is non-null until a caller
        /// assigns null.
        /// </summary>
        private ReadOnlyCollection<LazadaCascadeProp> _cascadeDatas = new List<LazadaCascadeProp>().ToReadOnlyCollection<LazadaCascadeProp>();
        private MappingModel _captureMappingInfo;
        public MappingModel CaptureMappingInfo
        {
            get
            {
                return _captureMappingInfo;
            }
            set
            {
                if (_captureMappingInfo != value)
                {
                    _captureMappingInfo = value;
                    this.OnPropertyChanged("CaptureMappingInfo");
                }
            }
        }

        /// <summary>
        /// There is no setter, so every instance reports ShopType.Lazada.
        /// </summary>
        public ShopType FromShopType
        {
            get
            {
                return ShopType.Lazada;
            }
        }

        /// <summary>
        /// Computed on each read from Images. It returns null when the array is null, empty, or
        /// starts with a null element, and otherwise returns the first element's ImageUri, which
        /// may itself be blank. The Images setter raises only "Images", and this value is simply
        /// recomputed on the next read.
        /// </summary>
        public string Image
        {
            get
            {
                LazadaProImage[] imgs = this.Images;
                if (imgs == null)
                {
                    return null;
                }
                LazadaProImage img = imgs.FirstOrDefault<LazadaProImage>();
                return (img == null) ? null : img.ImageUri;
            }
        }

        private LazadaProImage[] images;
        public LazadaProImage[] Images
        {
            get
            {
                return this.images;
            }
            set
            {
                // Arrays are compared by reference. Assigning a new array with the same contents
                // still raises the event, while changing elements in place raises none.
                if (this.images != value)
                {
                    this.images = value;
                    this.OnPropertyChanged("Images");
                }
            }
        }

        private string _promotionLongImage;

        public string PromotionLongImage
        {
            get { return _promotionLongImage; }
            set
            {
                if (_promotionLongImage != value)
                {
                    _promotionLongImage = value;
                    OnPropertyChanged("PromotionLongImage");
                }
            }
        }

        private string _promotionSquareImage;

        public string PromotionSquareImage
        {
            get { return _promotionSquareImage; }
            set
            {
                if (_promotionSquareImage != value)
                {
                    _promotionSquareImage = value;
                    OnPropertyChanged("PromotionSquareImage");
                }
            }
        }

        /// <summary>
        /// ProductIdentity, ShopId and Source are plain auto-properties that raise no
        /// PropertyChanged when set.
        /// </summary>
        public string ProductIdentity
        {
            get;
            set;
        }

        public int ShopId
        {
            get;
            set;
        }

        public object Source
        {
            get;
            set;
        }
        /// <summary>
        /// Builds a new array on each read, holding every LazadaSiteTypes value whose name differs
        /// from the name of the current shop's ShopSite. The comparison uses ToString names, so the
        /// two types must share member names. For example, with values A, B and C and a current
        /// site named B, the result is [A, C]. If no name matches, every value is returned.
        /// </summary>
        public LazadaSiteTypes[] Sites
        {
            get
            {
                var list = new List<LazadaSiteTypes>();
                foreach (LazadaSiteTypes item in Enum.GetValues(typeof(LazadaSiteTypes)).Cast<LazadaSiteTypes>().ToArray())
                {
                    if (item.ToString() != AppContext.CurrentShop.ShopSite.ToString())
                    {
                        list.Add(item);
                    }
                }

                return list.ToArray();
            }
        }

        private MarkCollection _marks;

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

        private int _localId;

        public int LocalId
        {
            get { return _localId; }
            set
            {
                if (_localId != value)
                {
                    _localId = value;
                    OnPropertyChanged("LocalId");
                }
            }
        }


        private string _subject;

        [TranslateAble]
        public string Subject
        {
            get { return _subject; }
            set
            {
                if (_subject != value)
                {
                    _subject = value;
                    OnPropertyChanged("Subject");
                }
            }
        }

        private long? _productId;

        /// <summary>
        /// A change here also raises IsOnlinePro, because that getter reads ProductId.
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
                    OnPropertyChanged("IsOnlinePro");
                }
            }
        }

        private bool _isOnlinePro;

        public bool IsOnlinePro
        {
            // True once ProductId is assigned, or when set to true explicitly.
            get { return ProductId != null || _isOnlinePro; }
            // Setting false only clears the stored flag, and while ProductId has a value the
            // getter still returns true. The event fires whenever the stored flag changes, even if
            // the reported value stays the same.
            set
            {
                if (_isOnlinePro != value)
                {
                    _isOnlinePro = value;
                    OnPropertyChanged("IsOnlinePro");
                }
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
                }
            }
        }

        private string _categoryName;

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

        private ProductOnlineStatus? _productStatus;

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

        private ProductLocalStatus _localStatus;

        public ProductLocalStatus LocalStatus
        {
            get { return _localStatus; }
            set
            {
                if (_localStatus != value)
                {
                    _localStatus = value;
                    OnPropertyChanged("LocalStatus");
                }
            }
        }


        private string _brand;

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

        private string _model;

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

        private string _description;

        [TranslateAble(IsHtml = true)]
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        private string _shortDescription;

        [TranslateAble(IsHtml = true)]
        public string ShortDescription
        {
            get { return _shortDescription; }
            set
            {
                if (_shortDescription != value)
                {
                    _shortDescription = value;
                    OnPropertyChanged("ShortDescription");
                }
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

        private DangerousGoodsEnum _dangerousGoods;
        public DangerousGoodsEnum DangerousGoods
        {
            get { return _dangerousGoods; }
            set
            {
                if (_dangerousGoods != value)
                {
                    _dangerousGoods = value;
                    OnPropertyChanged("DangerousGoods");
                }
            }
        }

        private string _packageContent;
        [TranslateAble]
        public string PackageContent
        {
            get { return _packageContent; }
            set
            {
                if (_packageContent != value)
                {
                    _packageContent = value;
                    OnPropertyChanged("PackageContent");
                }
            }
        }

        private double _packageWeight;

        public double PackageWeight
        {
            get { return _packageWeight; }
            set
            {
                // Because this is a double compared with !=, assigning NaN raises the event every
                // time, since NaN never equals itself.
                if (_packageWeight != value)
                {
                    _packageWeight = value;
                    OnPropertyChanged("PackageWeight");
                }
            }
        }

        private double _packageWidth;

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

        private double _packageHeight;

        public double PackageHeight
        {
            get { return _packageHeight; }
            set
            {
                if (_packageHeight != value)
                {
                    _packageHeight = value;
                    OnPropertyChanged("PackageHeight");
                }
            }
        }

        private double _packageLength;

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

        private System.Collections.IEnumerable _ventures;

        /// <summary>
        /// Assigning a different reference also recomputes IsMultiSite. It becomes true when the
        /// new value is non-null and has at least one element, and false otherwise. The Ventures
        /// event fires before IsMultiSite is updated, so a Ventures handler still sees the old
        /// flag.
        /// </summary>
        public System.Collections.IEnumerable Ventures
        {
            get { return _ventures; }
            set
            {
                if (_ventures != value)
                {
                    _ventures = value;
                    OnPropertyChanged("Ventures");
                    // Cast<LazadaSiteTypes> requires every element to be a LazadaSiteTypes value.
                    // Any other element type throws InvalidCastException while ToArray enumerates.
                    if ((value != null) && (value.Cast<LazadaSiteTypes>().ToArray()?.Length > 0))
                    {
                        IsMultiSite = true;
                    }
                    else
                    {
                        IsMultiSite = false;
                    }
                }
            }
        }

        private bool _isMultiSite;

        /// <summary>
        /// IsMultiSite also has a public setter. Whatever is set here is overwritten the next time
        /// Ventures receives a different reference.
        /// </summary>
        public bool IsMultiSite
        {
            get { return _isMultiSite; }
            set
            {
                if (_isMultiSite != value)
                {
                    _isMultiSite = value;
                    OnPropertyChanged("IsMultiSite");
                }
            }
        }

        private bool _autoAllocateStock;

        public bool AutoAllocateStock
        {
            get { return _autoAllocateStock; }
            set
            {
                if (_autoAllocateStock != value)
                {
                    _autoAllocateStock = value;
                    OnPropertyChanged("AutoAllocateStock");
                }
            }
        }

        private LazadaAttribute[] _lazadaAttrs;

        public LazadaAttribute[] LazadaAttributes
        {
            get { return _lazadaAttrs; }
            set
            {
                if (_lazadaAttrs != value)
                {
                    _lazadaAttrs = value;
                    OnPropertyChanged("LazadaAttributes");
                }
            }
        }

        private ReadOnlyCollection< LazadaSkuPrice> _skuPrices;

        /// <summary>
        /// GetMinPrice reads from SkuPrices. Like the other collections, it is compared by
        /// reference, so only a new collection instance raises the event.
        /// </summary>
        public ReadOnlyCollection<LazadaSkuPrice> SkuPrices
        {
            get { return _skuPrices; }
            set
            {
                if (_skuPrices != value)
                {
                    _skuPrices = value;
                    OnPropertyChanged("SkuPrices");
                }
            }
        }

        private ReadOnlyCollection<LazadaVariationInfo> _SkuVariationInfo;

        public ReadOnlyCollection<LazadaVariationInfo> SkuVariationInfo
        {
            get { return _SkuVariationInfo; }
            set
            {
                if (_SkuVariationInfo != value)
                {
                    _SkuVariationInfo = value;
                    OnPropertyChanged("SkuVariationInfo");
                }
            }
        }

        private DateTime _updateTime;

        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set
            {
                if (_updateTime != value)
                {
                    _updateTime = value;
                    OnPropertyChanged("UpdateTime");
                }
            }
        }

        /// <summary>
        /// 类目属性组合
        /// </summary>
        public ReadOnlyCollection<LazadaCascadeProp> CascadeDatas
        {
            get { return _cascadeDatas; }
            set
            {
                if (_cascadeDatas != value)
                {
                    _cascadeDatas = value;
                    OnPropertyChanged("CascadeDatas");
                }
            }
        }

        /// <summary>
        /// OnlineUpdateTime, TotalStock, ProductUrl, Price and SpecialPrice are auto-properties
        /// with no change notification. Price and SpecialPrice are strings, separate from the
        /// prices inside SkuPrices that GetMinPrice reads.
        /// </summary>
        public DateTime? OnlineUpdateTime
        {
            get;
            set;
        }

        public long TotalStock
        {
            get;
            set;
        }

        public string ProductUrl
        {
            get;
            set;
        }

        public string Price { get; set; }
        public string SpecialPrice { get; set; }

        private string _errorMessage;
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

        /// <summary>
        /// Returns ProductId as a digit string when it has a value, so 12345 gives "12345".
        /// Otherwise it falls back to ProductIdentity, which may be null.
        /// </summary>
        public string GetProductOnlineId()
        {
            if (ProductId != null)
            {
                return ProductId.Value.ToString();
            }
            return ProductIdentity;
        }

        /// <summary>
        /// Implements IDataErrorInfo.Error by asking the indexer about each listed name, dropping
        /// null or whitespace results, and joining the rest with Environment.NewLine. With a blank
        /// Subject and a blank Brand, the result is those two messages on separate lines. With no
        /// messages, it is an empty string.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Join(Environment.NewLine, (from t in new[]{
                                  this["Subject"],
                                  this["Brand"],
                                  this["PackageWeight"],
                                  this["PackageLength"],
                                  this["PackageWidth"],
                                  this["PackageHeight"],
                                  this["LazadaAttributes"]                                 
                                  }
                                                          where !string.IsNullOrWhiteSpace(t)
                                                          select t));
            }
        }

        /// <summary>
        /// ImportSoure, IsImport and MutualCount are plain auto-properties outside the notification
        /// pattern.
        /// </summary>
        public ShopType ImportSoure { get; set; }

        public bool IsImport { get; set; }
        public int? MutualCount { get; set; }

        /// <summary>
        /// Implements the per-property check of IDataErrorInfo. It returns a message for the named
        /// property, or string.Empty when the property passes or the name has no case. A new Regex
        /// is built on every call, matching one or more of the characters ~ ^ &lt; &gt; | and the
        /// double quote.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                Regex reg = new Regex("[~^<>|\"]+");
                switch (columnName)
                {
                    // Subject must be non-blank and at most 255 characters, so a 255-character
                    // title passes and a 256-character one fails. The blank check runs first, so a
                    // null Subject never reaches Length.
                    case "Subject":
                        if (string.IsNullOrWhiteSpace(Subject))
                        {
                            return "产品标题不能为空!";
                        }
                        if (Subject.Length > 255)
                        {
                            return "标题太长,不能超过255个字符!";
                        }
                        break;
                    case "Brand":
                        if (string.IsNullOrWhiteSpace(Brand)) return "品牌不能为空!";
                        break;                                    
                    // Fails when any attribute whose name is not propCascade or description_ms has
                    // a non-null AttrValue containing one of the regex characters. For example,
                    // the value "10<20" fails while "10-20" passes. A null LazadaAttributes array
                    // passes.
                    case "LazadaAttributes":
                        if (LazadaAttributes != null && LazadaAttributes.Where(s => s.AttrValue != null && s.AttrName != "propCascade" && reg.IsMatch(s.AttrValue) && s.AttrName != "description_ms").Any())
                        {
                            return "商品属性不能带特殊字符";
                        }
                        break;                   
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the smallest Price across SkuPrices when the IsEmptyAndGreaterThanZero guard
        /// passes. When the guard does not pass, it returns the starting value of 0.
        /// </summary>
        public double GetMinPrice()
        {
            double minPrice = 0;
            if (SkuPrices.IsEmptyAndGreaterThanZero())
            {
                minPrice = SkuPrices.Min(o => o.Price);
            }
            return minPrice;
        }

        public DateTime? PubLishTime { get; set; }

        /// <summary>
        /// Unlike Image, which gives only the first URI, this collects every non-blank ImageUri in
        /// array order and skips blank ones. The result is a new array, and it is empty when the
        /// guard on Images does not pass.
        /// </summary>
        public string[] GetImages()
        {
            var imageList = new List<string>();
            if (Images.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in Images)
                {
                    if (!string.IsNullOrWhiteSpace(item.ImageUri))
                    {
                        imageList.Add(item.ImageUri);
                    }
                }
            }
            return imageList.ToArray();
        }


        /// <summary>
        /// ErrorImages is a single string with no notification. Nothing in this class reads or
        /// fills it.
        /// </summary>
        public string ErrorImages { get; set; }
    }
}
