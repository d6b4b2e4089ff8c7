/*
 * Flat, bindable summary of a Shopyy product used in online product lists. Each backing field sits
 * behind a setter that stores the value and raises PropertyChanged only when the new value differs
 * from the old one. ProductConverSimply builds one from a full ShopyyProduct by copying matching
 * members one by one, so the summary shares no event subscribers with its source. ProductIdentity
 * is the one plain auto-property and never notifies.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// Shopyy在线产品，用于刊登、上传在线产品管理
    /// </summary>
    public class ShopyyProductSimply : INotifyPropertyChanged
    {
        /// <summary>
        /// Applies to the event's delegate field, so binary serialization leaves listeners out.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Raises only when at least one handler is attached; with none attached, the setters
            // just store values.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #region 自身属性

        /// <summary>
        /// Defaults to 0 until assigned, since an int cannot be null.
        /// </summary>
        private int _proLocalId;

        /// 商品本地流水号
        public int ProLocalId
        {
            get { return _proLocalId; }
            set { if (_proLocalId != value) { _proLocalId = value; OnPropertyChanged("ProLocalId"); } }
        }

        /// <summary>
        /// Nullable, so the absence of a platform ID is kept apart from 0. The lifted != treats two
        /// nulls as equal, so assigning null a second time raises no event.
        /// </summary>
        private Nullable<long> _productId;

        /// 平台商品ID
        public Nullable<long> ProductId
        {
            get { return _productId; }
            set { if (_productId != value) { _productId = value; OnPropertyChanged("ProductId"); } }
        }

        private String _subject;

        /// 标题
        public String Subject
        {
            get { return _subject; }
            // String != compares contents, not references, so an equal title built separately
            // raises no event.
            set { if (_subject != value) { _subject = value; OnPropertyChanged("Subject"); } }
        }

        /// <summary>
        /// Nullable, so having no state at all stays distinct from Offline, which is the enum's
        /// zero value.
        /// </summary>
        private Nullable<ProductOnlineStatus> _rackStatus;

        /// 商品目前网上的状态
        public Nullable<ProductOnlineStatus> RackStatus
        {
            get { return _rackStatus; }
            set { if (_rackStatus != value) { _rackStatus = value; OnPropertyChanged("RackStatus"); } }
        }

        /// <summary>
        /// Not nullable: a new instance starts at None, the enum's zero value, until a status is
        /// assigned.
        /// </summary>
        private ProductLocalStatus _localStatus;

        /// 产品的本地状态
        public ProductLocalStatus LocalStatus
        {
            get { return _localStatus; }
            set { if (_localStatus != value) { _localStatus = value; OnPropertyChanged("LocalStatus"); } }
        }

        private String _image;

        /// (备用)用以判断产品图片是否有更新;
        public String Image
        {
            get { return _image; }
            set { if (_image != value) { _image = value; OnPropertyChanged("Image"); } }
        }

        /// <summary>
        /// Compared as text; null and the empty string count as different values, so switching
        /// between them raises an event.
        /// </summary>
        private String _storeCode;

        /// 所属shopyy平台
        public String StoreCode
        {
            get { return _storeCode; }
            set { if (_storeCode != value) { _storeCode = value; OnPropertyChanged("StoreCode"); } }
        }

        private String _categoryName;

        /// 所属类目
        public String CategoryName
        {
            get { return _categoryName; }
            set { if (_categoryName != value) { _categoryName = value; OnPropertyChanged("CategoryName"); } }
        }

        private long _categoryId;

        /// 产品种类ID
        public long CategoryId
        {
            get { return _categoryId; }
            set { if (_categoryId != value) { _categoryId = value; OnPropertyChanged("CategoryId"); } }
        }

        private String _brandName;

        /// 所属品牌
        public String BrandName
        {
            get { return _brandName; }
            set { if (_brandName != value) { _brandName = value; OnPropertyChanged("BrandName"); } }
        }

        /// <summary>
        /// Int32 counts start at 0, and the setter adds no range check, so a negative stock is
        /// stored as given.
        /// </summary>
        private Int32 _stockNum;

        /// 库存数
        public Int32 StockNum
        {
            get { return _stockNum; }
            set { if (_stockNum != value) { _stockNum = value; OnPropertyChanged("StockNum"); } }
        }

        /// <summary>
        /// Plain double comparison applies. NaN is never equal to itself, so assigning NaN raises
        /// the event on every assignment, while 0 and -0 compare equal and raise nothing.
        /// </summary>
        private double _price;

        /// 零售价
        public double Price
        {
            get { return _price; }
            set { if (_price != value) { _price = value; OnPropertyChanged("Price"); } }
        }

        private double _weight;

        /// 重量（单位g）
        public double Weight
        {
            get { return _weight; }
            set { if (_weight != value) { _weight = value; OnPropertyChanged("Weight"); } }
        }

        private Int32 _buyCounts;

        /// 购买数量
        public Int32 BuyCounts
        {
            get { return _buyCounts; }
            set { if (_buyCounts != value) { _buyCounts = value; OnPropertyChanged("BuyCounts"); } }
        }

        private Int32 _wishListCounts;

        /// 收藏数
        public Int32 WishListCounts
        {
            get { return _wishListCounts; }
            set { if (_wishListCounts != value) { _wishListCounts = value; OnPropertyChanged("WishListCounts"); } }
        }

        /// <summary>
        /// Counts such as VisitCounts are copied from the source product and are not computed here.
        /// </summary>
        private Int32 _visitCounts;

        /// 浏览量
        public Int32 VisitCounts
        {
            get { return _visitCounts; }
            set { if (_visitCounts != value) { _visitCounts = value; OnPropertyChanged("VisitCounts"); } }
        }

        private Int32 _commentCounts;

        /// 评论次数
        public Int32 CommentCounts
        {
            get { return _commentCounts; }
            set { if (_commentCounts != value) { _commentCounts = value; OnPropertyChanged("CommentCounts"); } }
        }

        /// <summary>
        /// The average score is held as a double, so the same NaN and signed-zero rules as Price
        /// apply.
        /// </summary>
        private double _commentValue;

        /// 商品平均得分
        public double CommentValue
        {
            get { return _commentValue; }
            set { if (_commentValue != value) { _commentValue = value; OnPropertyChanged("CommentValue"); } }
        }

        /// 产品编码
        public String ProductIdentity { get; set; }

        private Boolean _isDiyRemark;

        /// 是否可定制留言
        public Boolean IsDiyRemark
        {
            get { return _isDiyRemark; }
            set { if (_isDiyRemark != value) { _isDiyRemark = value; OnPropertyChanged("IsDiyRemark"); } }
        }

        private Boolean _isBookable;

        /// 是否可预定
        public Boolean IsBookable
        {
            get { return _isBookable; }
            set { if (_isBookable != value) { _isBookable = value; OnPropertyChanged("IsBookable"); } }
        }

        private Boolean _isSaleMode;

        /// 活动模式是否开启
        public Boolean IsSaleMode
        {
            get { return _isSaleMode; }
            set { if (_isSaleMode != value) { _isSaleMode = value; OnPropertyChanged("IsSaleMode"); } }
        }

        /// <summary>
        /// Boolean flags raise only on a real flip between true and false.
        /// </summary>
        private Boolean _isFreeShipping;

        /// 是否免运费
        public Boolean IsFreeShipping
        {
            get { return _isFreeShipping; }
            set { if (_isFreeShipping != value) { _isFreeShipping = value; OnPropertyChanged("IsFreeShipping"); } }
        }

        /// <summary>
        /// Non-nullable DateTime: it starts at DateTime.MinValue until set, unlike the platform
        /// times below, which start null.
        /// </summary>
        private DateTime _localUpdateTime;

        /// 本地更新时间
        public DateTime LocalUpdateTime
        {
            get { return _localUpdateTime; }
            set { if (_localUpdateTime != value) { _localUpdateTime = value; OnPropertyChanged("LocalUpdateTime"); } }
        }

        /// <summary>
        /// Nullable DateTime comparison is lifted: two nulls are equal, and null against any date
        /// differs, so setting a first date always raises.
        /// </summary>
        private Nullable<DateTime> _createTime;

        /// 平台创建日期
        public Nullable<DateTime> CreateTime
        {
            get { return _createTime; }
            set { if (_createTime != value) { _createTime = value; OnPropertyChanged("CreateTime"); } }
        }

        private Nullable<DateTime> _onlineTime;

        /// 上架时间
        public Nullable<DateTime> OnlineTime
        {
            get { return _onlineTime; }
            set { if (_onlineTime != value) { _onlineTime = value; OnPropertyChanged("OnlineTime"); } }
        }

        private Nullable<DateTime> _offlineTime;

        /// 下架时间
        public Nullable<DateTime> OfflineTime
        {
            get { return _offlineTime; }
            set { if (_offlineTime != value) { _offlineTime = value; OnPropertyChanged("OfflineTime"); } }
        }

        /// <summary>
        /// Separate from LocalUpdateTime; this class does not keep the two in step.
        /// </summary>
        private Nullable<DateTime> _modifyTime;

        /// 最近更新时间
        public Nullable<DateTime> ModifyTime
        {
            get { return _modifyTime; }
            set { if (_modifyTime != value) { _modifyTime = value; OnPropertyChanged("ModifyTime"); } }
        }

        /// <summary>
        /// SaleStartTime and SaleEndTime have independent setters. Nothing here checks that the
        /// start precedes the end or ties either one to IsSaleMode.
        /// </summary>
        private Nullable<DateTime> _saleStartTime;

        /// 活动的开始时间
        public Nullable<DateTime> SaleStartTime
        {
            get { return _saleStartTime; }
            set { if (_saleStartTime != value) { _saleStartTime = value; OnPropertyChanged("SaleStartTime"); } }
        }

        private Nullable<DateTime> _saleEndTime;

        /// 活动的结束时间
        public Nullable<DateTime> SaleEndTime
        {
            get { return _saleEndTime; }
            set { if (_saleEndTime != value) { _saleEndTime = value; OnPropertyChanged("SaleEndTime"); } }
        }

        private String _productSource;

        /// 预留来源存储
        public String ProductSource
        {
            get { return _productSource; }
            set { if (_productSource != value) { _productSource = value; OnPropertyChanged("ProductSource"); } }
        }
        /// <summary>
        /// Uses the same change test as the others, so repeating an identical error message raises
        /// no second event.
        /// </summary>
        private String _errorMessage;
        /// <summary>
        /// 错误信息
        /// </summary>
        public String ErrorMessage
        {
            get { return _errorMessage; }
            set { if (_errorMessage != value) { _errorMessage = value; OnPropertyChanged("ErrorMessage"); } }
        } 
        #endregion

        /// <summary>
        /// Copies the summary members from a full ShopyyProduct into a new instance. A null product
        /// throws NullReferenceException on the first member read. Each assignment in the
        /// initializer runs a notifying setter, but the new object has no listeners yet, so nothing
        /// is raised. Two members are renamed on the way: Category fills CategoryName and StockNums
        /// fills StockNum.
        /// </summary>
        public static ShopyyProductSimply ProductConverSimply(ShopyyProduct product)
        {
            ShopyyProductSimply productSimple = new ShopyyProductSimply() { 
                CategoryName = product.Category,
                VisitCounts = product.VisitCounts,
                CommentCounts = product.CommentCounts,
                BuyCounts = product.BuyCounts,
                ErrorMessage = product.ErrorMessage,
                Image = product.Image,
                WishListCounts = product.WishListCounts,
                LocalStatus = product.LocalStatus,
                CreateTime = product.CreateTime,
                RackStatus = product.RackStatus,
                ModifyTime = product.ModifyTime,
                ProductId = product.ProductId,
                ProLocalId = product.ProLocalId,
                IsBookable = product.IsBookable,
                IsDiyRemark = product.IsDiyRemark,
                IsFreeShipping = product.IsFreeShipping,
                StoreCode = product.StoreCode,
                StockNum = product.StockNums,//api 拼错了,不管
                Subject = product.Subject,
                LocalUpdateTime = product.LocalUpdateTime,
                OfflineTime = product.OfflineTime,
                Weight = product.Weight,
                ProductIdentity = product.ProductIdentity,
                Price = product.Price,
                BrandName = product.BrandName,
                CommentValue = product.CommentValue,
                IsSaleMode = product.IsSaleMode,
                OnlineTime = product.OnlineTime,
                ProductSource = product.ProductSource,
                SaleEndTime = product.SaleEndTime,
                SaleStartTime = product.SaleStartTime,
                CategoryId = product.CategoryId
            };
            // Every member copied is a value type or a string, so later reassignments on the
            // source product do not show up in this object.
            return productSimple;
        }
    }
}
