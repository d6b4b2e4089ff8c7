/*
 * Holds a condensed, list-oriented view of a product: ids, local and online status, subject,
 * locale, category, brand, model, SKU summaries, dates, marks and two market-image flags. Each
 * property except ProLocalId raises a change notice through NotifyPropertyBase when its value
 * changes. ProductConverSimply builds one from a full AriseProduct. It first lets SetMartetImages
 * flag which market images exist, then copies the fields, and finally derives stock, SKU codes and
 * price ranges from the product's SKU list. The market-image list starts with two entries in a
 * fixed order, white image then market image, and SetMartetImages depends on that order by index.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// Every instance gets its own two-entry market-image list from the field initializer, so flags
    /// set on one product leave other products untouched.
    /// </summary>
    public class AriseProductSimply : NotifyPropertyBase
    {
        /// <summary>
        /// 市场图片
        /// </summary>
        private List<MarketImageInfo> _marketImageInfos = new List<MarketImageInfo>()
        {
            new MarketImageInfo() { ImageType=MarketImageInfoType.WhiteImage },
            new MarketImageInfo(){ ImageType=MarketImageInfoType.MarketImage}
        };
        private System.Nullable<Int64> _productId;
        /// <summary>
        /// 产品本地信息状态  
        /// </summary>
        private ProductLocalStatus _localStatu;
        /// <summary>
        /// 产品状态
        /// </summary>
        private System.Nullable<ProductOnlineStatus> _productStatus;
        /// <summary>
        /// 标题
        /// </summary>
        private string _subject;
        /// <summary>
        /// 多语言
        /// </summary>
        private LocaleType _localeType;
        /// <summary>
        /// 是否有视频
        /// </summary>
        private bool _isVideo;

        #region 产品列表显示字段
        /// <summary>
        /// 图片url
        /// </summary>
        private string _image;
        /// <summary>
        /// 标记
        /// </summary>
        private MarkCollection _marks;
        /// <summary>
        /// 产品类目ID
        /// </summary>
        private long _categoryId;
        /// <summary>
        /// 产品类目名称
        /// </summary>
        private string _categoryName;
        /// <summary>
        /// 产品品牌
        /// </summary>
        private string _brand;
        /// <summary>
        /// 产品型号
        /// </summary>
        private string _model;
        /// <summary>
        /// SKU自编码
        /// </summary>
        private string _skuCodes;
        /// <summary>
        /// SKU最高价格
        /// </summary>
        private double _maxPrice;
        /// <summary>
        /// SKU最低价格
        /// </summary>
        private double _minPrice;
        /// <summary>
        /// SKU打折最高价格。主要针对SkuPrice是原价，该值主要针对打折价格的上限。
        /// </summary>
        private double? _maxDiscountPrice;
        /// <summary>
        /// SKU打折最低价格。主要针对SkuPrice是原价，该值主要针对打折价格的下限。
        /// </summary>
        private double? _minDiscountPrice;
        /// <summary>
        /// SKU库存总量
        /// </summary>
        private Int64 _skuTotalStock;

        /// <summary>
        /// 产品创建时间
        /// </summary>
        private System.Nullable<DateTime> _gmtCreate;
        /// <summary>
        /// 产品修改时间
        /// </summary>
        private System.Nullable<DateTime> _gmtModified;

        #endregion
        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime _createDate;
        /// <summary>
        /// 更新时间
        /// </summary>
        private DateTime _updateTime;
        /// <summary>
        /// 产品错误信息
        /// </summary>
        private string _errorMessage;
        /// <summary>
        /// 当前币种
        /// </summary>
        private string _currency;
        /// <summary>
        /// 产品条码
        /// </summary>
        public Int32 ProLocalId
        {
            // ProLocalId is a plain auto-property. Assigning it raises no change notice, unlike
            // the properties below, so a bound view does not refresh when only this value changes.
            get; set;
        }

        /// <summary>
        /// ProductId
        /// </summary>
        public System.Nullable<Int64> ProductId
        {
            get { return _productId; }
            set
            {
                // Both sides are nullable Int64, so null to null counts as equal and stays silent.
                // Null to a value, or a value to null, raises ProductId.
                if (_productId != value)
                {
                    _productId = value;
                    OnPropertyChanged("ProductId");

                }
            }
        }
        /// <summary>
        /// 产品本地信息状态
        /// </summary>
        public ProductLocalStatus LocalStatu
        {
            get { return _localStatu; }
            set
            {
                // Reassigning the same local status is silent.
                if (_localStatu != value)
                {
                    _localStatu = value;
                    OnPropertyChanged("LocalStatu");

                }
            }
        }
        /// <summary>
        /// 产品状态
        /// </summary>
        public System.Nullable<ProductOnlineStatus> ProductStatus
        {
            get { return _productStatus; }
            set
            {
                // Lifted comparison on a nullable enum: a status replacing null, or null replacing
                // a status, counts as a change.
                if (_productStatus != value)
                {
                    _productStatus = value;

                    OnPropertyChanged("ProductStatus");
                }
            }

        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Subject
        {
            get { return _subject; }
            set
            {
                // Ordinal value equality on strings: an identical subject raises nothing, while a
                // change of case does.
                if (_subject != value)
                {
                    _subject = value;
                    OnPropertyChanged("Subject");
                }
            }
        }
        /// <summary>
        /// 多语言
        /// </summary>
        public LocaleType LocaleType
        {
            get { return _localeType; }
            set
            {
                // The locale notifies under the name "LocaleType", the same as the property.
                if (_localeType != value)
                {
                    _localeType = value;

                    OnPropertyChanged("LocaleType");
                }
            }
        }
        /// <summary>
        /// 是否有视频
        /// </summary>
        public bool IsVideo
        {
            get
            {
                return _isVideo;
            }
            set
            {
                // Reassigning the same flag is silent. ProductConverSimply sets this flag from the
                // first video's address.
                if (_isVideo != value)
                {
                    _isVideo = value;
                    OnPropertyChanged("IsVideo");
                }
            }
        }
        /// <summary>
        /// 是否有市场图片
        /// </summary>
        public List<MarketImageInfo> MarketImageInfos
        {
            // SetMartetImages writes into this list by position, index 0 for the white image and
            // index 1 for the market image. A replacement list needs at least two entries in that
            // order, or those writes throw.
            get
            {
                return _marketImageInfos;
            }
            set
            {
                // Reference comparison only. Changing IsHave on an existing entry raises nothing
                // here; only assigning a different list object raises MarketImageInfos.
                if (_marketImageInfos != value)
                {
                    _marketImageInfos = value;
                    OnPropertyChanged("MarketImageInfos");
                }
            }
        }
        #region 产品列表

        /// <summary>
        /// 图片url
        /// </summary>
        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    OnPropertyChanged("Image");
                }
            }
        }

        /// <summary>
        /// 标记
        /// </summary>
        public MarkCollection Marks
        {

            get { return _marks; }
            set
            {
                // Also by reference, so editing the collection already held does not raise Marks.
                if (_marks != value)
                {

                    _marks = value;
                    OnPropertyChanged("Marks");
                }
            }
        }
        /// <summary>
        /// 产品类目ID
        /// </summary>
        public long CategoryId
        {
            get
            {
                return _categoryId;
            }
            set
            {
                if (_categoryId != value)
                {
                    // Assignment and notice share one line, but both run only when the id differs.
                    _categoryId = value; OnPropertyChanged("CategoryId");
                }
            }
        }
        /// <summary>
        ///  产品类目名称
        /// </summary>
        public string CategoryName
        {
            get
            {
                return _categoryName;
            }
            set
            {
                if (_categoryName != value)
                {
                    // Same value comparison as the other string properties.
                    _categoryName = value; OnPropertyChanged("CategoryName");
                }
            }
        }

        /// <summary>
        /// 产品品牌
        /// </summary>
        public string Brand
        {
            get
            {
                return _brand;
            }
            set
            {
                if (_brand != value)
                {
                    _brand = value;
                    OnPropertyChanged("Brand");
                }
            }
        }

        /// <summary>
        /// 产品型号
        /// </summary>
        public string Model
        {
            get { return _model; }
            set
            {
                // A null model replacing a non-null one raises Model.
                if (_model != value)
                {
                    _model = value;
                    OnPropertyChanged("Model");
                }
            }
        }

        /// <summary>
        /// SKU自编码
        /// </summary>
        public string SkuCodes
        {
            get
            {
                return _skuCodes;
            }
            set
            {
                // Holds the codes joined with ";" by ProductConverSimply, not a list, so consumers
                // split on ";" to get single codes back.
                if (_skuCodes != value)
                {
                    _skuCodes = value;
                    OnPropertyChanged("SkuCodes");
                }
            }
        }
        /// <summary>
        /// SKU最高价格
        /// </summary>
        public double MaxPrice
        {
            get
            {
                return _maxPrice;
            }
            set
            {
                // Doubles compare by exact value. NaN never equals itself, so assigning NaN again
                // raises MaxPrice every time.
                if (_maxPrice != value)
                {
                    _maxPrice = value;
                    OnPropertyChanged("MaxPrice");
                }
            }
        }
        /// <summary>
        /// SKU最低价格
        /// </summary>
        public double MinPrice
        {
            get
            {
                return _minPrice;
            }
            set
            {
                // For a converted product this is the lowest SkuPrice, and it stays 0 when the SKU
                // list failed the check.
                if (_minPrice != value)
                {
                    _minPrice = value;
                    OnPropertyChanged("MinPrice");
                }
            }
        }
        /// <summary>
        /// SKU打折最高价格。主要针对SkuPrice是原价，该值主要针对打折价格的上限。
        /// </summary>
        public double? MaxDiscountPrice
        {
            get { return _maxDiscountPrice; }
            set
            {
                // Null means no discount bound. Moving between null and a number raises the
                // notice.
                if (_maxDiscountPrice != value)
                {
                    _maxDiscountPrice = value;
                    OnPropertyChanged("MaxDiscountPrice");
                }
            }

        }
        /// <summary>
        /// SKU打折最低价格。主要针对SkuPrice是原价，该值主要针对打折价格的下限。
        /// </summary>
        public double? MinDiscountPrice
        {
            get
            {
                return _minDiscountPrice;
            }
            set
            {

                // Same nullable comparison as MaxDiscountPrice.
                if (_minDiscountPrice != value)
                {
                    _minDiscountPrice = value;
                    OnPropertyChanged("MinDiscountPrice");
                }
            }
        }

        /// <summary>
        /// SKU库存总量
        /// </summary>
        public Int64 SkuTotalStock
        {
            get { return _skuTotalStock; }
            set
            {
                // Stays 0 on a converted product whose SKU list failed the check.
                if (_skuTotalStock != value)
                {
                    _skuTotalStock = value;
                    OnPropertyChanged("SkuTotalStock");
                }
            }
        }
        /// <summary>
        /// 产品创建时间
        /// </summary>
        public System.Nullable<DateTime> GmtCreate
        {
            get { return _gmtCreate; }
            set
            {
                // Nullable dates follow the nullable rule, with null meaning no time is set.
                if (_gmtCreate != value)
                {
                    _gmtCreate = value;
                    OnPropertyChanged("GmtCreate");
                }
            }
        }
        /// <summary>
        /// 产品修改时间
        /// </summary>
        public System.Nullable<DateTime> GmtModified
        {
            get { return _gmtModified; }
            set
            {
                if (_gmtModified != value)
                {
                    _gmtModified = value;
                    OnPropertyChanged("GmtModified");
                }
            }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate
        {
            get { return _createDate; }
            set
            {
                // DateTime equality compares ticks only, so the same instant with a different Kind
                // counts as equal and raises nothing.
                if (_createDate != value)
                {
                    _createDate = value;
                    OnPropertyChanged("CreateDate");
                }
            }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set
            {
                // ProductConverSimply stamps this with the local clock on each conversion, so
                // every conversion raises UpdateTime.
                if (_updateTime != value)
                {
                    _updateTime = value;
                    OnPropertyChanged("UpdateTime");
                }
            }
        }
        /// <summary>
        /// 产品错误信息
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                // Copied from the product's ErrorMessage during conversion.
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        public string Currency
        {
            get { return _currency; }
            set
            {
                // ProductConverSimply never sets this, so a converted product's Currency stays
                // null until assigned.
                if (_currency!=value)
                {
                    _currency= value;
                    OnPropertyChanged("Currency");
                }
            }
        }

        #endregion
        /// <summary>
        /// 赋值市场图片
        /// </summary>
        /// <param name="models"></param>
        /// <param name="pro"></param>
        public static void SetMartetImages(AriseMarketImageInfo[] models, AriseProductSimply pro)
        {
            // If models fails the IsEmptyAndGreaterThanZero check, both flags are left as they
            // are.
            if (models.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in models)
                {
                    // A square image with a non-blank Url flags index 0, and a rectangular one
                    // flags index 1. Flags are only ever set to true here, never cleared, so a
                    // blank or missing entry leaves an earlier true in place.
                    if (item.ImageType == MarketImageType.square && !string.IsNullOrWhiteSpace(item.Url))
                    {
                        // Index 0 is the WhiteImage entry placed first by the field initializer.
                        pro.MarketImageInfos[0].IsHave = true;
                    }
                    if (item.ImageType == MarketImageType.rectangular && !string.IsNullOrWhiteSpace(item.Url))
                    {
                        // Index 1 is the MarketImage entry placed second by the field initializer.
                        pro.MarketImageInfos[1].IsHave = true;
                    }
                }
            }
        }
        /// <summary>
        /// 产品唯一标示
        /// </summary>
        public string ProductIdentity { get; set; }
        /// <summary>
        /// Builds a new simplified view from a full product. The product is read but not written.
        /// </summary>
        public static AriseProductSimply ProductConverSimply(AriseProduct product)
        {
            var simply = new AriseProductSimply();
            // Runs on the freshly created instance, so its default two-entry list receives the
            // flags.
            SetMartetImages(product.MarketImageList, simply);
            simply.Brand = product.Brand;
            simply.CategoryId = product.CategoryId;
            simply.CategoryName = product.CategoryName;
            simply.ErrorMessage = product.ErrorMessage;
            // The first image's address, or null when Images is null or empty.
            simply.Image = product.Images?.FirstOrDefault()?.ImageUri;
            simply.LocalStatu = product.LocalState;
            simply.Model = product.Model;
            simply.ProductStatus = product.ProductStatus;
            simply.ProLocalId = product.ProLocalId;
            simply.ProductId = product.ProductId;
            simply.LocaleType = product.LocaleType;
            simply.Subject = product.Subject;
            // The local current time, not a value taken from the product.
            simply.UpdateTime = DateTime.Now;
            simply.ProductIdentity = product.ProductIdentity;
            simply.Marks = product.Marks;
            simply.GmtCreate = product.GmtCreate;
            simply.GmtModified = product.GmtModified;
            // Only the first video entry counts. A product whose first video has a blank address
            // is reported as having no video, and a null or empty list gives false.
            simply.IsVideo = !string.IsNullOrWhiteSpace(product.VideoInfos?.FirstOrDefault()?.VideoUrl);
            // SKU figures are filled only when the SKU list passes the check. Otherwise stock and
            // prices stay 0, the codes null and the discount bounds null.
            if (product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                // Total stock across all SKUs; for example, stocks 5, 0 and 12 give 17.
                simply.SkuTotalStock = product.ProductSkuInfos.Sum(t => t.SkuStock);
                // Blank codes are dropped and the rest joined with ";". Codes "A1", "" and "B2"
                // give "A1;B2", and a list with no non-blank code gives an empty string.
                simply.SkuCodes = string.Join(";", product.ProductSkuInfos.Where(s => !string.IsNullOrWhiteSpace(s.SkuCode))?.Select(t => t.SkuCode));
                // Highest and lowest SkuPrice; prices 9.5, 12 and 7 give MaxPrice 12 and MinPrice
                // 7.
                simply.MaxPrice = product.ProductSkuInfos.Max(t => t.SkuPrice);
                simply.MinPrice = product.ProductSkuInfos.Min(t => t.SkuPrice);
                // The discount bounds are taken the same way from SkuDiscountPrice.
                simply.MaxDiscountPrice = product.ProductSkuInfos.Max(t => t.SkuDiscountPrice);
                simply.MinDiscountPrice = product.ProductSkuInfos.Min(t => t.SkuDiscountPrice);
            }
            return simply;
        }

    }
}
