/*
 * Holds one Shopyy product as a bindable entity that raises change notifications and validates its
 * own fields. Each stored property follows the same pattern: the setter compares the new value
 * with its private field, and only on a difference assigns it and calls OnPropertyChanged with the
 * property's name, so listeners hear only about real changes. The constructor fills two fixed
 * option arrays, and the read-only Image value is derived from OtherImages on every read.
 * Validation runs through the string indexer, which checks one named field and returns a message
 * or an empty string. Error calls that indexer for five fields in a fixed order and joins the
 * messages that are not blank.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ComponentModel;
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// Entity for a product on the Shopyy platform; the Subject property carries the TranslateAble
    /// attribute, and the IDataErrorInfo members sit in the validation region at the end of the
    /// class.
    /// </summary>
    public class ShopyyProduct : IPlatformProduct, INotifyPropertyChanged, IDataErrorInfo, ITranslate
    {
        /// <summary>
        /// The event is declared with explicit add and remove accessors so that the attribute can
        /// be placed on a plain delegate field; serializers that honour NonSerialized then skip the
        /// subscriber list and do not pull the listening objects into the serialized product.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Subscribing and unsubscribing combine delegates on the private field, so a handler added
        /// twice is called twice and each remove takes off one registration.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name, or does nothing when no handler is
        /// registered and the field is null; callers pass the name as a string literal, so a
        /// literal that does not match the property name leaves bindings to that property without
        /// refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null test is needed because a multicast delegate field with no subscribers is
            // null, and calling it would throw NullReferenceException.
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// ProductStatuss and ProductSkuSpecs have private setters, and these two assignments are
        /// the only places they are set, so every instance starts with its own new arrays holding
        /// these exact values in this order.
        /// </summary>
        public ShopyyProduct()
        {
            // Two choices, Online then Offline, the same enum that RackStatus uses.
            ProductStatuss = new ProductOnlineStatus[] { ProductOnlineStatus.Online, ProductOnlineStatus.Offline };
            // Three choices, Single, Multiple and DIY, the same enum that SpecType uses, which the
            // SkuOptions validation checks against Multiple.
            ProductSkuSpecs = new ProductSpecStatus[] { ProductSpecStatus.Single, ProductSpecStatus.Multiple,ProductSpecStatus.DIY};
        }

        #region 数据库属性
        /// <summary>
        /// Backing field for ProLocalId; like every int field here it starts at 0 until something
        /// assigns it.
        /// </summary>
        private int _localId;
        /// <summary>
        /// 本地ID
        /// </summary>
        public int ProLocalId
        {
            get { return _localId; }
            set
            {
                // Assigning the value the property already holds returns at once without raising
                // PropertyChanged, so writing 5 over 5 notifies nobody.
                if (_localId != value)
                {
                    _localId = value;
                    // The notification is raised after the field is updated, so a handler that
                    // reads ProLocalId sees the new value.
                    OnPropertyChanged("ProLocalId");
                }
            }
        }
        private int _storeId;
        /// <summary>
        /// 门店ID
        /// </summary>
        public int StoreId
        {
            get { return _storeId; }
            set
            {
                if (_storeId != value)
                {
                    _storeId = value;
                    OnPropertyChanged("StoreId");
                }
            }
        }
        private long _listOrder;
        /// <summary>
        /// 排序
        /// </summary>
        public long ListOrder
        {
            get { return _listOrder; }
            set
            {
                if (_listOrder != value)
                {
                    _listOrder = value;
                    OnPropertyChanged("ListOrder");
                }
            }
        }
        /// <summary>
        /// Nullable, so null is a distinct state; the lifted != treats null against null as equal
        /// and null against any number as different.
        /// </summary>
        private long? _productId;
        /// <summary>
        /// 商品ID 
        /// </summary>
        public long? ProductId
        {
            get { return _productId; }
            set
            {
                // For long? this fires when going from null to 0 and back again, even though both
                // may look empty in a view.
                if (_productId != value)
                {
                    _productId = value;
                    OnPropertyChanged("ProductId");
                }
            }
        }
        private int _goodsTypeId;
        /// <summary>
        /// 商品类别ID 
        /// </summary>
        public int GoodsTypeId
        {
            get { return _goodsTypeId; }
            set
            {
                if (_goodsTypeId != value)
                {
                    _goodsTypeId = value;
                    OnPropertyChanged("GoodsTypeId");
                }
            }
        }

        /// <summary>
        /// Required by the indexer's "Subject" case, which rejects null, empty and whitespace-only
        /// names.
        /// </summary>
        private string _subject;
        /// <summary>
        /// 产品名称
        /// </summary>
        [TranslateAble]
        public string Subject
        {
            get { return _subject; }
            set
            {
                // String != compares by content, so assigning an equal string built elsewhere
                // raises no notification.
                if (_subject != value)
                {
                    _subject = value;
                    OnPropertyChanged("Subject");
                }
            }
        }
        private string _category;
        /// <summary>
        /// 产品类别
        /// </summary>
        public string Category
        {
            get { return _category; }
            set
            {
                if (_category != value)
                {
                    _category = value;
                    OnPropertyChanged("Category");
                }
            }
        }
        private long _categoryId;
        /// <summary>
        ///  CategoryId 
        /// </summary>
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
        /// <summary>
        /// Required by the indexer's "CategoryPath" case; a value of only spaces fails that check.
        /// </summary>
        private string _categoryPath;
        /// <summary>
        /// 产品分类路径
        /// </summary>
        public string CategoryPath
        {
            get { return _categoryPath; }
            set
            {
                if (_categoryPath != value)
                {
                    _categoryPath = value;
                    OnPropertyChanged("CategoryPath");
                }
            }
        }
        private string _brandName;
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName
        {
            get { return _brandName; }
            set
            {
                if (_brandName != value)
                {
                    _brandName = value;
                    OnPropertyChanged("BrandName");
                }
            }
        }
        private long _brandId;
        /// <summary>
        /// brand_id品牌ID
        /// </summary>
        public long BrandId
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
        /// Required by the indexer's "StoreCode" case; blank or whitespace values produce the
        /// missing-code message.
        /// </summary>
        private string _storeCode;
        /// <summary>
        /// 店铺产品编号
        /// </summary>
        public string StoreCode
        {
            get { return _storeCode; }
            set
            {
                if (_storeCode != value)
                {
                    _storeCode = value;
                    OnPropertyChanged("StoreCode");
                }
            }
        }
        private string _groupCode;
        /// <summary>
        /// 产品多规格id
        /// </summary>
        public string GroupCode
        {
            get { return _groupCode; }
            set
            {
                if (_groupCode != value)
                {
                    _groupCode = value;
                    OnPropertyChanged("GroupCode");
                }
            }
        }
        private string _goodsTags;
        /// <summary>
        /// 产品关键字
        /// </summary>
        public string GoodsTags
        {
            get { return _goodsTags; }
            set
            {
                if (_goodsTags != value)
                {
                    _goodsTags = value;
                    OnPropertyChanged("GoodsTags");
                }
            }
        }
        /// <summary>
        /// Compared with the double != operator, so 0.5 then 0.5 raises nothing, but NaN never
        /// equals itself and assigning NaN over NaN notifies every time.
        /// </summary>
        private double _weight;
        /// <summary>
        /// 重量(千克)
        /// </summary>
        public double Weight
        {
            get { return _weight; }
            set
            {
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }
        /// <summary>
        /// Stored as a double with exact comparison; values from arithmetic that differ only in the
        /// last bits count as a change and notify.
        /// </summary>
        private double _price;
        /// <summary>
        /// 售价
        /// </summary>
        public double Price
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
        private double _marketPrice;
        /// <summary>
        /// 市场价
        /// </summary>
        public double MarketPrice
        {
            get { return _marketPrice; }
            set
            {
                if (_marketPrice != value)
                {
                    _marketPrice = value;
                    OnPropertyChanged("MarketPrice");
                }
            }
        }
        private double _costPrice;
        /// <summary>
        /// 成本价格
        /// </summary>
        public double CostPrice
        {
            get { return _costPrice; }
            set
            {
                if (_costPrice != value)
                {
                    _costPrice = value;
                    OnPropertyChanged("CostPrice");
                }
            }
        }
        private int _stockNums;
        /// <summary>
        /// 库存数量
        /// </summary>
        public int StockNums
        {
            get { return _stockNums; }
            set
            {
                if (_stockNums != value)
                {
                    _stockNums = value;
                    OnPropertyChanged("StockNums");
                }
            }
        }
        /// <summary>
        /// Nullable so that "not chosen" can be told apart from either status; the indexer's
        /// "RackStatus" case reports an error while this has no value.
        /// </summary>
        private ProductOnlineStatus? _rackStatus;
        /// <summary>
        /// 上架状态
        /// </summary>
        public ProductOnlineStatus? RackStatus
        {
            get { return _rackStatus; }
            set
            {
                // Comparison is on the lifted enum: null to Online notifies, Online to Online does
                // not.
                if (_rackStatus != value)
                {
                    _rackStatus = value;
                    OnPropertyChanged("RackStatus");
                }
            }
        }
        /// <summary>
        /// Not nullable, so a new instance holds the enum's default value, whatever member that is.
        /// </summary>
        private ProductLocalStatus _localStatus;
        /// <summary>
        /// 本地状态
        /// </summary>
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
        private string _detail;
        /// <summary>
        /// 产品介绍
        /// </summary>
        public string Detail
        {
            get { return _detail; }
            set
            {
                if (_detail != value)
                {
                    _detail = value;
                    OnPropertyChanged("Detail");
                }
            }
        }
        private string _miniDetail;
        /// <summary>
        /// 简单说明
        /// </summary>
        public string MiniDetail
        {
            get { return _miniDetail; }
            set
            {
                if (_miniDetail != value)
                {
                    _miniDetail = value;
                    OnPropertyChanged("MiniDetail");
                }
            }
        }
        private string _mainImage;
        /// <summary>
        /// 主图
        /// </summary>
        public string MainImage
        {
            get { return _mainImage; }
            set
            {
                if (_mainImage != value)
                {
                    _mainImage = value;
                    OnPropertyChanged("MainImage");
                }
            }
        }
        /// <summary>
        /// Image is derived from this array on every read; nothing here raises a notification named
        /// Image when this field is replaced.
        /// </summary>
        private ShopyyProImage[] _otherImages;
        /// <summary>
        /// 详情图
        /// </summary>
        public ShopyyProImage[] OtherImages
        {
            get { return _otherImages; }
            set
            {
                // Arrays compare by reference, so changing an element inside the current array
                // raises nothing; only assigning a different array instance notifies.
                if (_otherImages != value)
                {
                    _otherImages = value;
                    OnPropertyChanged("OtherImages");
                }
            }
        }
        private int _buyCounts;
        /// <summary>
        /// 购买次数
        /// </summary>
        public int BuyCounts
        {
            get { return _buyCounts; }
            set
            {
                if (_buyCounts != value)
                {
                    _buyCounts = value;
                    OnPropertyChanged("BuyCounts");
                }
            }
        }
        private int _wishListCounts;
        /// <summary>
        ///  收藏次数
        /// </summary>
        public int WishListCounts
        {
            get { return _wishListCounts; }
            set
            {
                if (_wishListCounts != value)
                {
                    _wishListCounts = value;
                    OnPropertyChanged("WishListCounts");
                }
            }
        }
        private int _visitCounts;
        /// <summary>
        /// 访问次数
        /// </summary>
        public int VisitCounts
        {
            get { return _visitCounts; }
            set
            {
                if (_visitCounts != value)
                {
                    _visitCounts = value;
                    OnPropertyChanged("VisitCounts");
                }
            }
        }
        private string _titleSeo;
        /// <summary>
        /// SEO标题
        /// </summary>
        public string TitleSeo
        {
            get { return _titleSeo; }
            set
            {
                if (_titleSeo != value)
                {
                    _titleSeo = value;
                    OnPropertyChanged("TitleSeo");
                }
            }
        }
        private string _keywordsSeo;
        /// <summary>
        /// SEO关键字
        /// </summary>
        public string KeywordsSeo
        {
            get { return _keywordsSeo; }
            set
            {
                if (_keywordsSeo != value)
                {
                    _keywordsSeo = value;
                    OnPropertyChanged("KeywordsSeo");
                }
            }
        }
        private string _descriptSeo;
        /// <summary>
        /// SEO描述
        /// </summary>
        public string DescriptSeo
        {
            get { return _descriptSeo; }
            set
            {
                if (_descriptSeo != value)
                {
                    _descriptSeo = value;
                    OnPropertyChanged("DescriptSeo");
                }
            }
        }
        /// <summary>
        /// Read by the "SkuOptions" validation: the limit on option count is applied only when this
        /// equals Multiple.
        /// </summary>
        private ProductSpecStatus _specType;
        /// <summary>
        /// 商品规格类型
        /// </summary>
        public ProductSpecStatus SpecType
        {
            get { return _specType; }
            set
            {
                if (_specType != value)
                {
                    _specType = value;
                    OnPropertyChanged("SpecType");
                }
            }
        }
        private string _goodsType;
        /// <summary>
        /// 商品类别
        /// </summary>
        public string GoodsType
        {
            get { return _goodsType; }
            set
            {
                if (_goodsType != value)
                {
                    _goodsType = value;
                    OnPropertyChanged("GoodsType");
                }
            }
        }
        /// <summary>
        /// The name is kept apart from the MutiSpecImages array, and the two are set independently.
        /// </summary>
        private string _mutiSpecImageName;
        /// <summary>
        /// 多规格图片名称
        /// </summary>
        public string MutiSpecImageName
        {
            get { return _mutiSpecImageName; }
            set
            {
                if (_mutiSpecImageName != value)
                {
                    _mutiSpecImageName = value;
                    OnPropertyChanged("MutiSpecImageName");
                }
            }
        }
        /// <summary>
        /// As with OtherImages, a different array instance notifies but editing elements in place
        /// does not.
        /// </summary>
        private ShopyyMutiSpecImages[] _mutiSpecImages;
        /// <summary>
        /// 多规格图片
        /// </summary>
        public ShopyyMutiSpecImages[] MutiSpecImages
        {
            get { return _mutiSpecImages; }
            set
            {
                if (_mutiSpecImages != value)
                {
                    _mutiSpecImages = value;
                    OnPropertyChanged("MutiSpecImages");
                }
            }
        }
        private string _templatePage;
        /// <summary>
        /// 模板页面
        /// </summary>
        public string TemplatePage
        {
            get { return _templatePage; }
            set
            {
                if (_templatePage != value)
                {
                    _templatePage = value;
                    OnPropertyChanged("TemplatePage");
                }
            }
        }
        private int _commentCounts;
        /// <summary>
        /// 评论数量
        /// </summary>
        public int CommentCounts
        {
            get { return _commentCounts; }
            set
            {
                if (_commentCounts != value)
                {
                    _commentCounts = value;
                    OnPropertyChanged("CommentCounts");
                }
            }
        }
        private int _commentValue;
        /// <summary>
        /// 评论级别
        /// </summary>
        public int CommentValue
        {
            get { return _commentValue; }
            set
            {
                if (_commentValue != value)
                {
                    _commentValue = value;
                    OnPropertyChanged("CommentValue");
                }
            }
        }
        private bool _isDiyRemark;
        /// <summary>
        /// 定制备注
        /// </summary>
        public bool IsDiyRemark
        {
            get { return _isDiyRemark; }
            set
            {
                if (_isDiyRemark != value)
                {
                    _isDiyRemark = value;
                    OnPropertyChanged("IsDiyRemark");
                }
            }
        }
        private bool _isBookable;
        /// <summary>
        /// 预约商品
        /// </summary>
        public bool IsBookable
        {
            get { return _isBookable; }
            set
            {
                if (_isBookable != value)
                {
                    _isBookable = value;
                    OnPropertyChanged("IsBookable");
                }
            }
        }
        private bool _isSaleMode;
        /// <summary>
        /// 商品销售模式
        /// </summary>
        public bool IsSaleMode
        {
            get { return _isSaleMode; }
            set
            {
                if (_isSaleMode != value)
                {
                    _isSaleMode = value;
                    OnPropertyChanged("IsSaleMode");
                }
            }
        }
        private bool _isFreeShipping;
        /// <summary>
        /// 是否包邮
        /// </summary>
        public bool IsFreeShipping
        {
            get { return _isFreeShipping; }
            set
            {
                if (_isFreeShipping != value)
                {
                    _isFreeShipping = value;
                    OnPropertyChanged("IsFreeShipping");
                }
            }
        }
        /// <summary>
        /// A non-nullable DateTime, so an unset instance holds DateTime.MinValue, unlike the
        /// nullable times below that start as null.
        /// </summary>
        private DateTime _localUpdateTime;
        /// <summary>
        /// 最后本地更新时间
        /// </summary>
        public DateTime LocalUpdateTime
        {
            get { return _localUpdateTime; }
            set
            {
                if (_localUpdateTime != value)
                {
                    _localUpdateTime = value;
                    OnPropertyChanged("LocalUpdateTime");
                }
            }
        }
        /// <summary>
        /// Nullable; null means no time recorded, and going from null to a time, or back, notifies.
        /// </summary>
        private DateTime? _createTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime
        {
            get { return _createTime; }
            set
            {
                if (_createTime != value)
                {
                    _createTime = value;
                    OnPropertyChanged("CreateTime");
                }
            }
        }
        private DateTime? _onlineTime;
        /// <summary>
        /// 上架时间
        /// </summary>
        public DateTime? OnlineTime
        {
            get { return _onlineTime; }
            set
            {
                if (_onlineTime != value)
                {
                    _onlineTime = value;
                    OnPropertyChanged("OnlineTime");
                }
            }
        }
        private DateTime? _offlineTime;
        /// <summary>
        /// 下架时间
        /// </summary>
        public DateTime? OfflineTime
        {
            get { return _offlineTime; }
            set
            {
                if (_offlineTime != value)
                {
                    _offlineTime = value;
                    OnPropertyChanged("OfflineTime");
                }
            }
        }
        private DateTime? _modifyTime;
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime? ModifyTime
        {
            get { return _modifyTime; }
            set
            {
                if (_modifyTime != value)
                {
                    _modifyTime = value;
                    OnPropertyChanged("ModifyTime");
                }
            }
        }
        /// <summary>
        /// Start and end of the special price are separate nullable fields, and the setters do not
        /// check that the start comes before the end.
        /// </summary>
        private DateTime? _saleStartTime;
        /// <summary>
        /// 特价开始时间
        /// </summary>
        public DateTime? SaleStartTime
        {
            get { return _saleStartTime; }
            set
            {
                if (_saleStartTime != value)
                {
                    _saleStartTime = value;
                    OnPropertyChanged("SaleStartTime");
                }
            }
        }
        private DateTime? _saleEndTime;
        /// <summary>
        /// 特价结束时间 
        /// </summary>
        public DateTime? SaleEndTime
        {
            get { return _saleEndTime; }
            set
            {
                if (_saleEndTime != value)
                {
                    _saleEndTime = value;
                    OnPropertyChanged("SaleEndTime");
                }
            }
        }
        private int _specialOfferId;
        /// <summary>
        /// 特价ID
        /// </summary>
        public int SpecialOfferId
        {
            get { return _specialOfferId; }
            set
            {
                if (_specialOfferId != value)
                {
                    _specialOfferId = value;
                    OnPropertyChanged("SpecialOfferId");
                }
            }
        }
        /// <summary>
        /// Kept as text, so the setter neither parses nor range-checks it; "0.8" and "0.80" are
        /// different values and swapping one for the other notifies.
        /// </summary>
        private string _discount;
        /// <summary>
        /// 折扣率
        /// </summary>
        public string Discount
        {
            get { return _discount; }
            set
            {
                if (_discount != value)
                {
                    _discount = value;
                    OnPropertyChanged("Discount");
                }
            }
        }
        /// <summary>
        /// Holds the raw JSON text described above; the setter does not parse it, so malformed text
        /// is stored as given.
        /// </summary>
        private string _ordinaryProperty;
        /// <summary>
        /// 普通属性,json为：[{k:v},{k1:v1}]
        /// </summary>
        public string OrdinaryProperty
        {
            get { return _ordinaryProperty; }
            set
            {
                if (_ordinaryProperty != value)
                {
                    _ordinaryProperty = value;
                    OnPropertyChanged("OrdinaryProperty");
                }
            }
        }
        /// <summary>
        /// A ReadOnlyCollection cannot be added to or removed from through this property; changing
        /// the SKU properties means assigning a new collection, which compares by reference and
        /// then notifies.
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuProperty> _skuPropertys;
        /// <summary>
        /// SKU属性
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuProperty> SkuPropertys
        {
            get { return _skuPropertys; }
            set
            {
                // Two distinct collection objects with the same items still count as different
                // here and raise a notification.
                if (_skuPropertys != value)
                {
                    _skuPropertys = value;
                    OnPropertyChanged("SkuPropertys");
                }
            }
        }
        /// <summary>
        /// The indexer's "SkuOptions" case limits this collection to five entries when SpecType is
        /// Multiple.
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuOption> _skuOptions;
        /// <summary>
        /// 规格选项
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<ShopyySkuOption> SkuOptions
        {
            get { return _skuOptions; }
            set
            {
                if (_skuOptions != value)
                {
                    _skuOptions = value;
                    OnPropertyChanged("SkuOptions");
                }
            }
        }
        /// <summary>
        /// Replaced as a whole like the other read-only collections; a null value is allowed by the
        /// setter.
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<ShopyyContactProduct> _contactProducts;
        /// <summary>
        /// 关联商品
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<ShopyyContactProduct> ContactProducts
        {
            get { return _contactProducts; }
            set
            {
                if (_contactProducts != value)
                {
                    _contactProducts = value;
                    OnPropertyChanged("ContactProducts");
                }
            }
        }

        private string _productSource;
        /// <summary>
        /// 商品来源
        /// </summary>
        public string ProductSource
        {
            get { return _productSource; }
            set
            {
                if (_productSource != value)
                {
                    _productSource = value;
                    OnPropertyChanged("ProductSource");
                }
            }
        }

        /// <summary>
        /// A plain stored message; it is separate from the computed Error property, which is
        /// rebuilt from the validation rules on every read.
        /// </summary>
        private string _errorMessage;
        /// <summary>
        /// 错误信息
        /// </summary>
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
        /// The SingleSku fields keep name, value, stock, barcode and code as separate values, and
        /// none of them is read by the validation.
        /// </summary>
        private string _singleSkuName;
        /// <summary>
        /// 单规格属性名
        /// </summary>
        public string SingleSkuName
        {
            get { return _singleSkuName; }
            set
            {
                if (_singleSkuName != value)
                {
                    _singleSkuName = value;
                    OnPropertyChanged("SingleSkuName");
                }
            }
        }

        private string _singleSkuValue;
        /// <summary>
        /// 单规格变量
        /// </summary>
        public string SingleSkuValue
        {
            get { return _singleSkuValue; }
            set
            {
                if (_singleSkuValue != value)
                {
                    _singleSkuValue = value;
                    OnPropertyChanged("SingleSkuValue");
                }
            }
        }

        /// <summary>
        /// Stock for the single-spec case, held apart from StockNums; the setter does not relate
        /// the two.
        /// </summary>
        private int _singleSkuStock;
        /// <summary>
        /// 单规格库存
        /// </summary>
        public int SingleSkuStock
        {
            get { return _singleSkuStock; }
            set
            {
                if (_singleSkuStock != value)
                {
                    _singleSkuStock = value;
                    OnPropertyChanged("SingleSkuStock");
                }
            }
        }
        private string _singleSkuBarcode;
        /// <summary>
        /// 单规格条码
        /// </summary>
        public string SingleSkuBarcode
        {
            get { return _singleSkuBarcode; }
            set
            {
                if (_singleSkuBarcode != value)
                {
                    _singleSkuBarcode = value;
                    OnPropertyChanged("SingleSkuBarcode");
                }
            }
        }

        /// <summary>
        /// Last of the stored properties; ShopId after it and the properties in the next region are
        /// auto-properties or computed values and raise no change notification.
        /// </summary>
        private string _singleSkuCode;
        /// <summary>
        /// 单规格编码
        /// </summary>
        public string SingleSkuCode
        {
            get { return _singleSkuCode; }
            set
            {
                if (_singleSkuCode != value)
                {
                    _singleSkuCode = value;
                    OnPropertyChanged("SingleSkuCode");
                }
            }
        }

        /// <summary>
        /// 企业ID
        /// </summary>
        public int ShopId { get; set; }
        #endregion

        #region 非数据库属性

        /// <summary>
        /// 第三方系统产品ID(京东商品ID， 淘宝商品ID，天猫商品ID,优购商品ID)
        /// </summary>
        public string ProductIdentity { get; set; }

        /// <summary>
        /// 是否导入到店铺
        /// </summary>
        public bool IsImport { get; set; }

        /// <summary>
        /// 产品状态集合
        /// </summary>
        public ProductOnlineStatus[] ProductStatuss { get; private set; }

        /// <summary>
        /// 产品规格
        /// </summary>
        public ProductSpecStatus[] ProductSkuSpecs { get; private set; }


        /// <summary>
        /// 第一张图
        /// </summary>
        public string Image
        {
            // Computed on each read, so it follows whatever OtherImages holds now.
            get
            {
                // Returns null when the array is null, when it is empty, or when its first element
                // is null; otherwise the first element's ImageUri, so an array of [a, b] yields
                // a's ImageUri.
                return this.OtherImages == null? null : this.OtherImages.FirstOrDefault()?.ImageUri;
            }
        }

        /// <summary>
        /// 来源
        /// </summary>
        public object Source { get; set; }

        /// <summary>
        /// 产品来源平台
        /// </summary>
        public ShopType FromShopType { get {return ShopType.Shopyy; } }

        /// <summary>
        /// 导入来源
        /// </summary>
        public ShopType ImportSoure { get; set; }

        #endregion

        #region 验证属性

        /// <summary>
        ///  针对字段进行验证
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string this[string columnName]
        {
            // IDataErrorInfo indexer: validates the single field named by columnName and returns
            // its message, or string.Empty when it passes; only five names have rules.
            get
            {
                // A null name skips the switch and reaches the final return, so it counts as valid
                // rather than throwing.
                if (columnName != null)
                {
                    // Names match case-sensitively; "subject" or any unlisted property name falls
                    // through to the empty result.
                    switch (columnName)
                    {
                        case "Subject":
                            // IsNullOrWhiteSpace treats null, "" and "   " alike, so all three
                            // yield the message.
                            if (string.IsNullOrWhiteSpace(Subject))
                                return "商品名称不能为空!";
                            break;
                        case "StoreCode":
                            // Same blank test for the store code; any non-whitespace character
                            // passes.
                            if (string.IsNullOrWhiteSpace(StoreCode))
                                return "商品编码不能为空!";
                            break;
                        case "CategoryPath":
                            // Only presence is checked; the text of the path is not checked
                            // against categories.
                            if(string.IsNullOrWhiteSpace(CategoryPath))
                                return "商品类目名称不能为空";
                            break;
                        case "RackStatus":
                            // Any assigned status passes, Online or Offline; only the unset null
                            // state fails.
                            if(!RackStatus.HasValue)
                                return "上下架状态必选";
                            break;
                        case "SkuOptions":
                            // All conditions must hold: SpecType Multiple with 6 options gives the
                            // message, Multiple with 5 passes, Single with 8 passes, and a null
                            // collection passes.
                            if (this.SpecType == ProductSpecStatus.Multiple &&this.SkuOptions != null && this.SkuOptions.Any() && this.SkuOptions.Count > 5)
                                return "规格项不能超过5个";
                            break;
                    }
                }
                // The empty string is the pass result, which Error filters out by testing for
                // blank text.
                return string.Empty;
            }
        }
        /// <summary>
        /// 对当前对象进行验证
        /// </summary>
        public string Error
        {
            // Recomputed on every read from the indexer rather than stored, so it tracks the
            // current values with no notification of its own.
            get
            {
                // Checks run in the order Subject, StoreCode, CategoryPath, RackStatus,
                // SkuOptions; blank results are dropped, so a blank Subject and a null RackStatus
                // give two lines joined by Environment.NewLine, and a product passing all five
                // gives an empty string.
                return string.Join(Environment.NewLine, new[] { this["Subject"],this["StoreCode"],
                this["CategoryPath"],this["RackStatus"],this["SkuOptions"]}.Where(t => !string.IsNullOrWhiteSpace(t)));
            }
        }

        #endregion



        /// <summary>
        /// 销售记录
        /// </summary>
        public int? MutualCount { get; set; }
    }
}
