/*
 * Builds a flat, change-notifying summary of a TikTok product from a full TikTokProductInfo, for
 * list display. ProductConverSimply copies the scalar fields across and derives the rest: IsVideo
 * comes from the first video entry, TotalStock sums every stock entry of every SKU, and MinPrice,
 * MaxPrice and SkuCode come from the SKU list. Every property except ProductIdentity goes through
 * a setter that stores the value and raises OnPropertyChanged only when the value differs from the
 * current one, so bound views refresh only on real changes. The summary keeps the same SourceList
 * array as the source product, so edits to its elements are shared between the two.
 */
namespace JSON.GTA.TikTok.Entity
{
    #region 命名空间

    using JSON.GTA.API.Contract;
    using JSON.GTA.Entity;
    using JSON.GTA.TikTok.Entity.Enum;
    using System;
    using System.Linq;

    #endregion

    /// <summary>
    /// 获取TikTok平台上存在的商品的简要信息。
    /// </summary>
    public class TikTokProductSimply : NotifyPropertyBase
    {
        /// <summary>
        /// Backing fields for the notifying properties. In this class each field is written only by
        /// its property's setter, so every stored change passes through the equality check and the
        /// notification.
        /// </summary>
        private int _id;
        private TikTokOnlineStatus? _onlineStatus;
        private string _onlineId;
        private MarkCollection _marks;
        private TikTokLocalState _localState;
        private string _image;
        private string _subject;
        private string _categoryName;
        private string _brandName;
        private DateTime? _onlineCreateTime;
        private DateTime? _onlineUpdateTime;
        private string _errorMessage;
        private decimal _minPrice;
        private decimal _maxPrice;
        private int _totalStock;
        private decimal _packageweight;
        private string _skuCode;
        private ShopProductSource[] _sourceList;
        private DateTime _localCreateTime;
        private DateTime _localUpdateTime;
        private TikTokWarrantyPeriodEnum? _warrantyperiod;
        private bool _hasIdentityCode;

        #region TikTok商品属性信息

        /// <summary>
        /// 商品ID
        /// </summary>
        public int Id
        {
            get { return _id; }
            set
            {
                // Ints compare by value, so assigning the same Id again raises no PropertyChanged
                // event.
                if (_id != value)
                {
                    _id = value;
                    this.OnPropertyChanged(nameof(Id));
                }
            }
        }

        /// <summary>
        /// 平台商品状态
        /// </summary>
        public TikTokOnlineStatus? OnlineStatus
        {
            get { return _onlineStatus; }
            set
            {
                // The lifted nullable comparison treats null and any status as different. Clearing
                // a set status to null notifies, while assigning null to a status that is already
                // null does not.
                if (_onlineStatus != value)
                {
                    _onlineStatus = value;
                    this.OnPropertyChanged(nameof(OnlineStatus));
                }
            }
        }
        /// <summary>
        /// Returns true when OnlineId contains at least one non-whitespace character; null, "" and
        /// "   " all give false.
        /// </summary>
        public bool GetOnlineId()
        {
            return !string.IsNullOrWhiteSpace(OnlineId);
        }
        /// <summary>
        /// 商品在平台上的ID
        /// </summary>
        public string OnlineId
        {
            get { return _onlineId; }
            set
            {
                if (_onlineId != value)
                {
                    _onlineId = value;
                    this.OnPropertyChanged(nameof(OnlineId));
                }
            }
        }
        /// <summary>
        /// 商家中心Product ID
        /// </summary>
        public string ProductIdentity { get; set; }

        /// <summary>
        /// 商品标记
        /// </summary>
        public MarkCollection Marks
        {
            get { return _marks; }
            set
            {
                if (this._marks != value)
                {
                    this._marks = value;
                    this.OnPropertyChanged(nameof(Marks));
                }
            }
        }

        /// <summary>
        /// 商品的本地状态
        /// </summary>
        public TikTokLocalState LocalState
        {
            get { return _localState; }
            set
            {
                if (_localState != value)
                {
                    _localState = value;
                    this.OnPropertyChanged(nameof(LocalState));
                }
            }
        }

        /// <summary>
        /// 商品封面
        /// </summary>
        public string Image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    this.OnPropertyChanged(nameof(Image));
                }
            }
        }
        /// <summary>
        /// 商品标题
        /// </summary>
        public string Subject
        {
            get { return _subject; }
            set
            {
                if (_subject != value)
                {
                    _subject = value;
                    this.OnPropertyChanged(nameof(Subject));
                }
            }
        }

        /// <summary>
        /// 商品所属类目
        /// </summary>
        public string CategoryName
        {
            get { return _categoryName; }
            set
            {
                if (_categoryName != value)
                {
                    _categoryName = value;
                    this.OnPropertyChanged(nameof(CategoryName));
                }
            }
        }

        /// <summary>
        /// 品牌
        /// </summary>
        public string BrandName
        {
            get { return _brandName; }
            set
            {
                if (_brandName != value)
                {
                    _brandName = value;
                    this.OnPropertyChanged(nameof(BrandName));
                }
            }
        }
        /// <summary>
        /// 上架时间
        /// </summary>
        public DateTime? Onlinecreatetime
        {
            get { return _onlineCreateTime; }
            set
            {
                if (_onlineCreateTime != value)
                {
                    _onlineCreateTime = value;
                    this.OnPropertyChanged(nameof(Onlinecreatetime));
                }
            }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? OnlineUpdateTime
        {
            get { return _onlineUpdateTime; }
            set
            {
                if (_onlineUpdateTime != value)
                {
                    _onlineUpdateTime = value;
                    this.OnPropertyChanged(nameof(OnlineUpdateTime));
                }
            }
        }
        /// <summary>
        /// 审核失败原因
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    this.OnPropertyChanged(nameof(ErrorMessage));
                }
            }
        }

        /// <summary>
        /// 商品最低价格
        /// </summary>
        public decimal MinPrice
        {
            // MinPrice stays 0 when ProductConverSimply skips its SKU block, so a 0 here can come
            // from a product with no usable SKU list rather than from a price.
            get { return _minPrice; }
            set
            {
                if (_minPrice != value)
                {
                    _minPrice = value;
                    this.OnPropertyChanged(nameof(MinPrice));
                }
            }
        }

        /// <summary>
        /// 商品最高价格
        /// </summary>
        public decimal MaxPrice
        {
            get { return _maxPrice; }
            set
            {
                if (_maxPrice != value)
                {
                    _maxPrice = value;
                    this.OnPropertyChanged(nameof(MaxPrice));
                }
            }
        }

        /// <summary>
        /// 商品总库存
        /// </summary>
        public int TotalStock
        {
            // ProductConverSimply sets this from a derived sum rather than copying it; the setter
            // accepts any int without a range check.
            get { return _totalStock; }
            set
            {
                if (_totalStock != value)
                {
                    _totalStock = value;
                    this.OnPropertyChanged(nameof(TotalStock));
                }
            }
        }


        /// <summary>
        /// The package weight is copied from the source product as a decimal, with no conversion or
        /// rounding in this class.
        /// </summary>
        public decimal Packageweight
        {
            get { return _packageweight; }
            set
            {
                if (_packageweight != value)
                {
                    _packageweight = value;
                    this.OnPropertyChanged(nameof(Packageweight));
                }
            }
        }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string SkuCode
        {
            get
            {
                return this._skuCode;
            }
            set
            {
                if (this._skuCode != value)
                {
                    this._skuCode = value;
                    this.OnPropertyChanged(nameof(SkuCode));
                }
            }
        }
        /// <summary>
        /// Arrays compare by reference here. Assigning a different array with equal contents still
        /// raises a change, and editing elements of the current array raises none.
        /// </summary>
        public ShopProductSource[] SourceList
        {
            get { return _sourceList; }
            set
            {
                if (_sourceList != value)
                {
                    _sourceList = value;
                    this.OnPropertyChanged(nameof(SourceList));
                }
            }
        }

        /// <summary>
        /// 本地创建时间
        /// </summary>
        public DateTime LocalCreateTime
        {
            get
            {
                return _localCreateTime;
            }
            set
            {
                if (_localCreateTime != value)
                {
                    _localCreateTime = value;
                    this.OnPropertyChanged(nameof(LocalCreateTime));
                }
            }
        }
        /// <summary>
        /// 本地最后一次修改时间
        /// </summary>
        public DateTime LocalUpdateTime
        {
            get
            {
                return _localUpdateTime;
            }
            set
            {
                if (_localUpdateTime != value)
                {
                    _localUpdateTime = value;
                    this.OnPropertyChanged(nameof(LocalUpdateTime));
                }
            }
        }
        /// <summary>
        /// The warranty period is nullable, and null counts as a distinct value, so switching
        /// between null and a period raises a change.
        /// </summary>
        public TikTokWarrantyPeriodEnum? Warrantyperiod
        {
            get
            {
                return _warrantyperiod;
            }
            set
            {
                if (_warrantyperiod != value)
                {
                    _warrantyperiod = value;
                    this.OnPropertyChanged(nameof(Warrantyperiod));
                }
            }
        }
        public bool HasIdentityCode
        {
            get
            {
                return _hasIdentityCode;
            }
            set
            {
                if (_hasIdentityCode != value)
                {
                    _hasIdentityCode = value;
                    this.OnPropertyChanged(nameof(HasIdentityCode));
                }
            }
        }

        #endregion
        /// <summary>
        /// Backing field for IsVideo, declared outside the attribute region. ProductConverSimply
        /// derives this value instead of copying it.
        /// </summary>
        private bool _isVideo;
        public bool IsVideo
        {
            get { return _isVideo; }
            set
            {
                if (_isVideo != value)
                {
                    _isVideo = value;
                    this.OnPropertyChanged(nameof(IsVideo));
                }
            }
        }

        /// <summary>
        /// Applies the same whitespace test as GetOnlineId in expression-bodied form. Both read
        /// OnlineId at call time, so they reflect later changes to it.
        /// </summary>
        public bool GetOnlineIdHasValue() => !string.IsNullOrWhiteSpace(this.OnlineId);
        /// <summary>
        /// 对象转换
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public static TikTokProductSimply ProductConverSimply(TikTokProductInfo product)
        {
            // For IsVideo, the null-conditional chain yields null if Video, VideoInfos or the
            // first video entry is null, and null == false is false, so IsVideo is true only when
            // a first entry's MainUrl is not empty. TotalStock sums AvailableStock over every
            // StockInfo entry of every SKU. SKUs holding stock of [10, 5] and [3] give 18, a null
            // SkuInfo gives 0, and an SKU left with its default single stock entry adds 999. Each
            // SKU's StockInfo is read without a null check, so it must be non-null here.
            var productsimply = new TikTokProductSimply()
            {
                Id = product.Id,
                IsVideo = product.Video?.VideoInfos?.FirstOrDefault()?.MainUrl.IsEmpty() == false,
                LocalState = product.LocalState,
                Marks = product.Marks,
                OnlineStatus = product.OnlineStatus,
                OnlineId = product.OnlineId,
                ProductIdentity = product.ProductIdentity,
                Image = product.Image,
                BrandName = product.BrandName,
                CategoryName = product.CategoryName,
                ErrorMessage = product.ErrorMessage,
                LocalCreateTime = product.LocalCreateTime,
                LocalUpdateTime = product.LocalUpdateTime,
                Onlinecreatetime = product.Onlinecreatetime,
                OnlineUpdateTime = product.OnlineUpdateTime,
                Packageweight = product.Packageweight,
                Subject = product.Subject,
                SourceList = product.SourceList,
                Warrantyperiod = product.Warrantyperiod,
                TotalStock = product.SkuInfo?.Sum(s => s.StockInfo.Sum(k => k.AvailableStock)) ?? 0,
                HasIdentityCode = product.HasIdentityCode,
            };
            // MinPrice, MaxPrice and SkuCode are filled only when the SkuInfo check passes;
            // otherwise they keep their defaults of 0, 0 and null. Enumerable.Min and Max throw on
            // an empty sequence, so these calls need a non-empty SkuInfo.
            if (product.SkuInfo.IsEmptyAndGreaterThanZero())
            {
                // Prices come from OriginalPrice, not PriceIncludeVat. SKUs priced 9.99, 19.50 and
                // 12 give a MinPrice of 9.99 and a MaxPrice of 19.50.
                productsimply.MinPrice = product.SkuInfo.Min(t => t.OriginalPrice);
                productsimply.MaxPrice = product.SkuInfo.Max(t => t.OriginalPrice);
                // Null or blank SellerSku values are dropped before the join, so SKUs with "A1",
                // null, " " and "B2" give "A1,B2". If every value is blank, the result is an empty
                // string.
                productsimply.SkuCode = string.Join(",", product.SkuInfo.Select(s => s.SellerSku).Where(w => !string.IsNullOrWhiteSpace(w)));
            }
            // The source product is left unmodified, but the returned summary shares its
            // SourceList array.
            return productsimply;
        }
    }


}
