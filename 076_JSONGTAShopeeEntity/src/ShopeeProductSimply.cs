/*
 * Defines a flattened, bindable summary of a listed Shopee product for display: identity,
 * category, pricing, stock, status, brand, marks, sources and video details. Most properties raise
 * PropertyChanged only when the assigned value differs from the backing field, while the counters,
 * the dates, ProductIdentity and VariationSkus are plain auto-properties that never notify.
 * ProductConverSimply builds an instance from a full ShopeeProduct, copying most fields directly
 * and working out the price range, the discounted price text and the joined variation SKU list
 * from the product's variations.
 */
using JSON.GTA.API.Contract;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// Shopee已刊登产品 
    /// </summary>
    public class ShopeeProductSimply : INotifyPropertyChanged
    {

        /// <summary>
        /// Applies to the compiler-generated delegate field, so handlers are not carried along by a
        /// formatter that honors NonSerialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached. Each notifying setter passes its own property
        /// name as a string literal, so renaming a property means changing that literal too, or
        /// bindings stop updating.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        private int _proLocalID;
        /// <summary>
        /// 本地产品编号
        /// </summary>
        public int ProLocalId
        {
            get { return _proLocalID; }
            set
            {
                if (_proLocalID != value)
                {
                    _proLocalID = value;
                    OnPropertyChanged("ProLocalId");
                }
            }
        }

        /// <summary>
        /// Null means no ID; the lifted != on long? treats null and any number as different, so
        /// moving between null and a value raises a notification.
        /// </summary>
        private long? _productId;
        /// <summary>
        /// 产品ID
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


        /// <summary>
        /// Arrays are compared by reference, so changing an element of the current array raises no
        /// notification; only assigning another array does.
        /// </summary>
        private CnscProductPublishedResult[] _pushSite;
        /// <summary>
        /// 刊登站点
        /// </summary>
        public CnscProductPublishedResult[] PushSites
        {
            get { return _pushSite; }
            set
            {
                if (_pushSite != value)
                {
                    _pushSite = value;
                    OnPropertyChanged("PushSites");
                }
            }
        }

        private MarkCollection _marks;
        /// <summary>
        /// 产品标记(已核对/未遍历)
        /// </summary>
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


        private string _subject;
        /// <summary>
        /// 产品标题
        /// </summary>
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

        private string _categoryName;
        /// <summary>
        /// 类目名称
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

        private long _categoryId;
        /// <summary>
        /// 类目ID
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

        private string _image;
        /// <summary>
        /// 产品图片
        /// </summary>
        public string Image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    OnPropertyChanged("Image");
                }
            }
        }

        private string _discountPrice;
        /// <summary>
        /// 在线价格区间(折后)
        /// </summary>
        public string DiscountPrice
        {
            get { return _discountPrice; }
            set
            {
                if (_discountPrice != value)
                {
                    _discountPrice = value;
                    OnPropertyChanged("DiscountPrice");
                }
            }
        }

        private string _currenty;
        /// <summary>
        /// 产品货币
        /// </summary>
        public string Currency
        {
            get { return _currenty; }
            set
            {
                if (_currenty != value)
                {
                    _currenty = value;
                    OnPropertyChanged("Currency");
                }
            }
        }

        /// <summary>
        /// Holds a ReadOnlyCollection wrapper; ProductConverSimply builds it around the source
        /// product's list, so later changes to that list show through here without any
        /// notification.
        /// </summary>
        private ReadOnlyCollection<ShopeeVariationAttr> _variationAttr;
        /// <summary>
        /// 变参属性
        /// </summary>
        public ReadOnlyCollection<ShopeeVariationAttr> VariationAttr
        {
            get { return _variationAttr; }
            set
            {
                if (_variationAttr != value)
                {
                    _variationAttr = value;
                    OnPropertyChanged("VariationAttr");
                }
            }
        }

        /// <summary>
        /// Price keeps the product's own price, while MinPrice and MaxPrice hold the range over the
        /// variations or, when there are none, both equal Price. A NaN never compares equal, so
        /// assigning NaN raises a notification every time.
        /// </summary>
        private double _price;
        /// <summary>
        /// 产品价格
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

        private double _maxPrice;
        public double MaxPrice
        {
            get { return _maxPrice; }
            set
            {
                if (_maxPrice != value)
                {
                    _maxPrice = value;
                    OnPropertyChanged("MaxPrice");
                }
            }
        }
        private double _minPrice;
        public double MinPrice
        {
            get { return _minPrice; }
            set
            {
                if (_minPrice != value)
                {
                    _minPrice = value;
                    OnPropertyChanged("MinPrice");
                }
            }
        }

        private int _stock;
        /// <summary>
        /// 产品库存
        /// </summary>
        public int Stock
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

        private int _shipToDays;
        /// <summary>
        /// 备货期
        /// </summary>
        public int ShipToDays
        {
            get { return _shipToDays; }
            set
            {
                if (_shipToDays != value)
                {
                    _shipToDays = value;
                    OnPropertyChanged("ShipToDays");
                }
            }
        }

        private string _sku;
        /// <summary>
        /// 产品SKU
        /// </summary>
        public string Sku
        {
            get { return _sku; }
            set
            {
                if (_sku != value)
                {
                    _sku = value;
                    OnPropertyChanged("Sku");
                }
            }
        }

        private double _weight;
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
        /// 产品销量
        /// </summary>
        public int Sales { get; set; }

        /// <summary>
        /// 产品浏览量
        /// </summary>
        public int Views { get; set; }

        /// <summary>
        /// 产品喜欢量
        /// </summary>
        public int Likes { get; set; }

        /// <summary>
        /// 产品评级星级
        /// </summary>
        public float RatingStar { get; set; }

        /// <summary>
        /// 产品评论数量
        /// </summary>
        public int CmtCount { get; set; }

        /// <summary>
        /// 产品活动ID
        /// </summary>
        public int DiscountId { get; set; }

        /// <summary>
        /// Nullable, unlike LocalStatus below, so having no online status is distinct from every
        /// enum member.
        /// </summary>
        private ProductOnlineStatus? _onlineStatus;

        /// <summary>
        /// 产品在线状态
        /// </summary>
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
        /// <summary>
        /// 产品本地状态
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

        /// <summary>
        /// 发布在线商品的日期
        /// </summary>
        public DateTime? OnlineCreateTime { get; set; }

        /// <summary>
        /// 更新商品的日期
        /// </summary>
        public DateTime? OnlineUpdateTime { get; set; }

        /// <summary>
        /// 最后修改(更新)时间
        /// </summary>
        public DateTime UpdateTime { get; set; }

        private ProductConditionType _condition;
        /// <summary>
        /// 商品类型（使用新包装）
        /// </summary>
        public ProductConditionType Condition
        {
            get { return _condition; }
            set
            {
                if (_condition != value)
                {
                    _condition = value;
                    OnPropertyChanged("Condition");
                }
            }
        }

        private long _brandId;
        /// <summary>
        /// 品牌ID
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

        /// <summary>
        /// 产品唯一标识
        /// </summary>
        public string ProductIdentity { get; set; }


        /// <summary>
        /// 产品变参SKU集合("Sku1;Sku2;...")
        /// </summary>
        public string VariationSkus { get; set; }


        private string _errorMessage;
        /// <summary>
        /// 错误消息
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
        /// 产品货源集合
        /// </summary>
        public ShopeeProductSource[] _sourceList;
        /// <summary>
        /// Compared by reference like the other arrays. The backing field _sourceList is public, so
        /// writing it directly skips this setter and raises no notification.
        /// </summary>
        public ShopeeProductSource[] SourceList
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
        /// 产品简要信息(精简型)
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public static ShopeeProductSimply ProductConverSimply(ShopeeProduct product)
        {
            // Every assignment below goes through the notifying setters, but the new instance has
            // no subscribers yet, so no handler runs during conversion. A null product throws
            // NullReferenceException on the first member access.
            var simply = new ShopeeProductSimply();
            simply.CategoryId = product.CategoryId;
            // Falls back to a marker plus the numeric ID; for example, CategoryId 123 with an
            // empty name gives "(未知类目)123".
            simply.CategoryName = string.IsNullOrEmpty(product.CategoryName) ? "(未知类目)" + product.CategoryId : product.CategoryName;
            simply.CmtCount = product.CmtCount;
            simply.Condition = product.Condition;
            simply.DiscountId = product.DiscountId;
            simply.ErrorMessage = product.ErrorMessage;
            simply.BrandId = product.BrandId;
            // PushSites and SourceList are arrays assigned by reference, so the summary and the
            // source product share the same array instances and element edits show in both.
            simply.PushSites = product.PushSites;
            simply.BrandName = product.BrandName;
            simply.Image = product.Image;
            simply.Likes = product.Likes;
            simply.LocalStatus = product.LocalStatus;
            simply.OnlineCreateTime = product.OnlineCreateTime;
            simply.OnlineStatus = product.OnlineStatus;
            simply.OnlineUpdateTime = product.OnlineUpdateTime;
            simply.ProductId = product.ProductId;
            simply.ProLocalId = product.ProLocalId;
            simply.RatingStar = product.RatingStar;
            simply.Sales = product.Sales;
            simply.ShipToDays = product.ShipToDays;
            simply.Sku = product.Sku;
            simply.Stock = product.Stock;
            simply.Subject = product.Subject;
            simply.UpdateTime = product.UpdateTime;
            simply.Views = product.Views;
            simply.Weight = product.Weight;
            simply.ProductIdentity = product.ProductIdentity;
            simply.Currency = product.Currency;
            simply.Marks = product.Marks;
            //变参处理

            if (product.VariationAttr.IsEmptyAndGreaterThanZero())
            {
                // ReadOnlyCollection wraps the list rather than copying it. When the
                // IsEmptyAndGreaterThanZero check fails, VariationAttr stays null rather than
                // becoming an empty collection.
                simply.VariationAttr = new ReadOnlyCollection<ShopeeVariationAttr>(product.VariationAttr);
            }

            // A null or empty Variations goes to the else branch, which keeps Min and Max from
            // throwing on an empty sequence. VariationSkus is only set in this branch, and blank
            // SKUs are dropped, so SKUs "A", " " and "B" join to "A;B"; if all are blank the
            // result is an empty string.
            if (product.Variations != null && product.Variations.Any())
            {
                //最低
                simply.MinPrice = product.Variations.Min(t => t.Price);
                //最高
                simply.MaxPrice = product.Variations.Max(t => t.Price);

                //计算产品在线价格区间
                var Top = product.Variations.Max(t => t.DiscountPrice);
                // Example: variation discount prices 9.5, 12 and 10 give Min 9.5 and Top 12, so
                // DiscountPrice becomes "9.50 - 12.00".
                var Min = product.Variations.Min(t => t.DiscountPrice);

                // The test holds exactly when the two values differ. When all variations share one
                // discount price, the text comes from the product's own DiscountPrice instead,
                // which need not equal that shared value. The "0.00" format uses the current
                // culture, so the decimal separator may be a comma.
                if (Math.Abs(Top - Min) > 0)
                    simply.DiscountPrice = Min.ToString("0.00") + " - " + Top.ToString("0.00");
                else
                    simply.DiscountPrice = product.DiscountPrice.ToString("0.00");

                //获得所有SKU
                simply.VariationSkus = string.Join(";", product.Variations.Select(s => s.Sku).Where(w => !string.IsNullOrWhiteSpace(w)));

            }
            else
            {
                // Without variations the range collapses to the single price; for example, Price
                // 25 gives MinPrice = MaxPrice = 25. The discount text comes from the product's
                // DiscountPrice, and VariationSkus stays null.
                simply.MaxPrice = simply.MinPrice = product.Price;
                simply.DiscountPrice = product.DiscountPrice.ToString("0.00");
            }
            // Set after the branch in both cases, so Price always mirrors the product's own price
            // whether or not there are variations.
            simply.Price = product.Price;
            simply.SourceList = product.SourceList;

            // 视频
            simply.VideoUrl = product.VideoUrl;
            // Video fields are copied unchanged, with null or empty values passing straight
            // through.
            simply.ThumbnailUrl = product.ThumbnailUrl;
            simply.VideoUploadId = product.VideoUploadId;

            // A new instance is returned on each call; it stays linked to the source only through
            // the shared arrays and the wrapped variation attribute list.
            return simply;
        }


        /// <summary>
        /// Video fields notify like the rest; within this class they are filled only by
        /// ProductConverSimply.
        /// </summary>
        private string _videoUrl;
        /// <summary>
        /// 产品视频路径
        /// </summary>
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
        /// <summary>
        /// 视频预览图
        /// </summary>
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
        /// <summary>
        /// 视频上传ID
        /// </summary>
        public string VideoUploadId
        {
            get { return _videoUploadId; }
            set
            {
                if (_videoUploadId != value)
                {
                    _videoUploadId = value;
                    OnPropertyChanged("VideoUploadId");
                }
            }
        }

    }
}
