/*
 * Flattens a full ChoiceProductInfo into a lighter, change-notifying summary of one product for
 * list views. ProductConverSimply builds a new instance. It first lets SetDetailInfo mark which
 * detail sources exist, then copies the scalar fields, then derives the video flag, total stock,
 * SKU codes and price range from the product's collections. Every backed property setter compares
 * the incoming value with its field and only on a difference stores it and raises
 * OnPropertyChanged with the property's own name. Re-assigning an equal value therefore stays
 * silent. DetailSources starts as a two-item list in Web, Phone order, and SetDetailInfo relies on
 * that order when it writes by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.Entity.Enum;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// Each instance mirrors one product; apart from ProLocalId and ProductIdentity, which are
    /// plain auto-properties, every property notifies on a real change.
    /// </summary>
    public class ChoiceProductSimply:NotifyPropertyBase
    {

        /// <summary>
        /// 本地产品编号，也将用做操作索引
        /// </summary>
        public int ProLocalId { get; set; }

        #region
        private long? _productId;
        /// <summary>
        /// 线上产品编号
        /// </summary>
        public long? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                // Nullable comparison: null to a number, or a number to null, counts as a change
                // and notifies, while null to null does not.
                if (this._productId != value)
                {
                    this._productId = value;
                    OnPropertyChanged("ProductId");
                }
            }
        } 
        #endregion

        #region
        private ChoiceLocalState _localState;
        /// <summary>
        /// 本地产品状态
        /// </summary>
        public ChoiceLocalState LocalState 
        {
            get
            {
                return _localState;
            }
            set
            {
                // Enum values compare by value, so setting the current state again raises nothing
                // and listeners see only real transitions.
                if (this._localState != value)
                {
                    this._localState = value;
                    OnPropertyChanged("LocalState");
                }
            }
        }
        #endregion

        #region
        private ChoiceOnlineState? _productStatus;
        /// <summary>
        /// 线上产品状态
        /// </summary>
        public ChoiceOnlineState? OnlineState 
        {
            get
            {
                return _productStatus;
            }
            set
            {
                // Null means no online state is known yet; moving between null and any state
                // counts as a change and notifies.
                if (this._productStatus != value)
                {
                    this._productStatus = value;
                    OnPropertyChanged("OnlineState");
                }
            }
        } 
        #endregion

        #region
        private AliDiagnosis _Diagnosis;
        /// <summary>
        /// 诊断结果描述
        /// </summary>
        public AliDiagnosis Diagnosis
        {
            get
            {
                return _Diagnosis;
            }
            set
            {
                if (this._Diagnosis != value)
                {
                    this._Diagnosis = value;
                    OnPropertyChanged("Diagnosis");
                }
            }
        } 
        #endregion

        #region
        private string _subject;
        /// <summary>
        ///  阿里标题
        /// </summary>
        public string Subject 
        {
            get
            {
                return _subject;
            }
            set
            {
                // String != compares text, not references, so an equal title taken from another
                // object raises no notification.
                if (this._subject != value)
                {
                    this._subject = value;
                    OnPropertyChanged("Subject");
                }
            }
        } 
        #endregion

        #region
        private Locale _localeType;
        /// <summary>
        /// 标题本地化信息
        /// </summary>
        public Locale  LocaleType
        {
            get
            {
                return _localeType;
            }
            set
            {
                if (this._localeType  != value)
                {
                    this._localeType  = value;
                    OnPropertyChanged("LocaleType");
                }
            }
        }
        #endregion

        #region
        private string _image;
        /// <summary>
        /// 主图
        /// </summary>
        public string Image 
        {
            get
            {
                return _image;
            }
            set
            {
                if (this._image != value)
                {
                    this._image = value;
                    OnPropertyChanged("Image");
                }
            }
        } 
        #endregion

        #region
        private MarkCollection _marks;
        /// <summary>
        /// 标签
        /// </summary>
        public MarkCollection Marks
        {
            get
            {
                return _marks;
            }
            set
            {
                if (this._marks != value)
                {
                    this._marks = value;
                    OnPropertyChanged("Marks");
                }
            }
        }

        #endregion

        #region
        private long _categoryId;
        /// <summary>
        /// 类目Id
        /// </summary>
        public long CategoryId 
        {
            get
            {
                return _categoryId;
            }
            set
            {
                // The category id and CategoryName are set separately, and each notifies on its
                // own; nothing here keeps the two consistent.
                if (this._categoryId != value)
                {
                    this._categoryId = value;
                    OnPropertyChanged("CategoryId");
                }
            }
        } 
        #endregion

        #region
        private string _categoryName;
        /// <summary>
        /// 类目名
        /// </summary>
        public string CategoryName 
        {
            get
            {
                return _categoryName;
            }
            set
            {
                if (this._categoryName != value)
                {
                    this._categoryName = value;
                    OnPropertyChanged("CategoryName");
                }
            }
        } 
        #endregion

        #region
        private string _brand;
        /// <summary>
        /// 品牌
        /// </summary>
        public string Brand 
        {
            get
            {
                return _brand;
            }
            set
            {
                if (this._brand != value)
                {
                    this._brand = value;
                    OnPropertyChanged("Brand");
                }
            }
        } 
        #endregion

        #region
        private string _model;
        /// <summary>
        /// 型号，数码产品为必填
        /// </summary>
        public string Model
        {
            get
            {
                return _model;
            }
            set
            {
                if (this._model != value)
                {
                    this._model = value;
                    OnPropertyChanged("Model");
                }
            }
        } 
        #endregion

        #region
        /// <summary>
        /// ProductConverSimply fills this by joining the non-blank SKU codes with ';'. For example,
        /// codes "A1", " " and "B2" give "A1;B2". It stays null when the SKU list fails the guard
        /// there.
        /// </summary>
        private string _skuCodes;
        /// <summary>
        /// SKU编码(多个分号分隔) 
        /// </summary>
        public string SkuCodes 
        {
            get
            {
                return _skuCodes;
            }
            set
            {
                if (this._skuCodes != value)
                {
                    this._skuCodes = value;
                    OnPropertyChanged("SkuCodes");
                }
            }
        } 
        #endregion

        #region
        /// <summary>
        /// ProductConverSimply sets this to the highest SupplyPrice among the SKUs. It stays 0 when
        /// the SKU list fails the guard.
        /// </summary>
        private double _maxPrice;
        /// <summary>
        /// 最高价私域价
        /// </summary>
        public double MaxPrice 
        {
            get
            {
                return _maxPrice;
            }
            set
            {
                // Doubles are compared exactly, so 0.1 + 0.2 assigned over 0.3 counts as a change,
                // because the sum is 0.30000000000000004.
                if (this._maxPrice != value)
                {
                    this._maxPrice = value;
                    OnPropertyChanged("MaxPrice");
                }
            }
        } 
        #endregion

        #region
        private double _minPrice;
        /// <summary>
        /// 最低价私域价
        /// </summary>
        public double MinPrice 
        {
            get
            {
                return _minPrice;
            }
            set
            {
                if (this._minPrice != value)
                {
                    this._minPrice = value;
                    OnPropertyChanged("MinPrice");
                }
            }
        } 
        #endregion

        #region
        /// <summary>
        /// This is the sum of every SKU's WarehouseStocksCount, built in ProductConverSimply. For
        /// example, SKUs holding 10, 0 and 5 give 15.
        /// </summary>
        private long _skuTotalStock;
        /// <summary>
        /// skus总库存
        /// </summary>
        public long SkuTotalStock 
        {
            get
            {
                return _skuTotalStock;
            }
            set
            {
                if (this._skuTotalStock != value)
                {
                    this._skuTotalStock = value;
                    OnPropertyChanged("SkuTotalStock");
                }
            }
        } 
        #endregion

        #region
        private DateTime? _gmtCreate;
        /// <summary>
        /// 持久化时间
        /// </summary>
        public DateTime? GmtCreate 
        {
            get
            {
                return _gmtCreate;
            }
            set
            {
                    // DateTime? equality compares tick values, so two times that differ by less
                    // than a millisecond still count as a change and notify.
                    if (this._gmtCreate != value)
                    {
                        this._gmtCreate = value;
                        OnPropertyChanged("GmtCreate");
                    }
            }
        } 
        #endregion

        #region
        private DateTime? _gmtModified;
        /// <summary>
        /// 发布到渠道时间
        /// </summary>
        public DateTime? GmtModified 
        {
            get
            {
                return _gmtModified;
            }
            set
            {
                if (this._gmtModified != value)
                {
                    this._gmtModified = value;
                    OnPropertyChanged("GmtModified");
                }
            }
        } 
        #endregion

        #region
        private DateTime _createDate;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate 
        {
            get
            {
                return _createDate;
            }
            set
            {
                // CreateDate is copied from the source product, while UpdateTime is stamped at
                // conversion, so the two can differ even for a product that was never edited.
                if (this._createDate != value)
                {
                    this._createDate = value;
                    OnPropertyChanged("CreateDate");
                }
            }
        } 
        #endregion

        #region
        private DateTime _updateTime;
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime
        {
            get
            {
                return _updateTime;
            }
            set
            {
                if (this._updateTime != value)
                {
                    this._updateTime = value;
                    OnPropertyChanged("UpdateTime");
                }
            }
        } 
        #endregion

        #region
        private string _errorMessage;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage 
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                // Setting the same message twice raises nothing, so a view bound here refreshes
                // only when the error text actually changes.
                if (this._errorMessage != value)
                {
                    this._errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        } 
        #endregion

        #region
        private string _currency;
        /// <summary>
        /// 货币
        /// </summary>
        public string Currency 
        {
            get
            {
                return _currency;
            }
            set
            {
                if (this._currency != value)
                {
                    this._currency = value;
                    OnPropertyChanged("Currency");
                }
            }
        }
        #endregion

        #region
        private ProductStockType _productType;
        /// <summary>
        /// 计价类型
        /// </summary>
        public ProductStockType  ProductType 
        {
            get
            {
                return _productType;
            }
            set
            {
                if (this._productType != value)
                {
                    this._productType = value;
                    OnPropertyChanged("ProductType");
                }
            }
        }
        #endregion

        #region
        private string _msrEuId;
        /// <summary>       
        ///计量单位Id
        /// </summary>
        public string MsrEuId 
        {
            get
            {
                return _msrEuId;
            }
            set
            {
                if (this._msrEuId != value)
                {
                    this._msrEuId = value;
                    OnPropertyChanged("MsrEuId");
                }
            }
        } 
        #endregion

        #region
        private string _msrEuName;
        /// <summary>
        ///计量单位名称
        /// </summary>
        public string MsrEuName 
        {
            get
            {
                return _msrEuName;
            }
            set
            {
                if (this._msrEuName != value)
                {
                    this._msrEuName = value;
                    OnPropertyChanged("MsrEuName");
                }
            }
        } 
        #endregion

        #region
        private uint _lotNum;
        /// <summary>
        /// 成交量
        /// </summary>
        public uint LotNum 
        {
            get
            {
                return _lotNum;
            }
            set
            {
                // LotNum is unsigned, so negative source values cannot be held here.
                if (this._lotNum != value)
                {
                    this._lotNum = value;
                    OnPropertyChanged("LotNum");
                }
            }
        } 
        #endregion

        #region
        private string _sizeName;
        /// <summary>
        /// 规格
        /// </summary>
        public string SizeName 
        {
            get
            {
                return _sizeName;
            }
            set
            {
                if (this._sizeName != value)
                {
                    this._sizeName = value;
                    OnPropertyChanged("SizeName");
                }
            }
        } 
        #endregion

        #region
        private bool _isVideo;
        /// <summary>
        /// 是否具有视频
        /// </summary>
        public bool IsVideo 
        {
            get
            {
                return _isVideo;
            }
            set
            {
                // ProductConverSimply derives this flag from the product's first video entry
                // rather than copying a stored flag.
                if (this._isVideo != value)
                {
                    this._isVideo = value;
                    OnPropertyChanged("IsVideo");
                }
            }
        } 
        #endregion

        #region
        private ChoiceAuditFailureType? _auditFailure;
        /// <summary>
        /// 审核失败的原因
        /// </summary>
        public ChoiceAuditFailureType? AuditFailure 
        {
            get
            {
                return _auditFailure;
            }
            set
            {
                // Null means no failure reason is set; any move between null and a reason
                // notifies.
                if (this._auditFailure != value)
                {
                    this._auditFailure = value;
                    OnPropertyChanged("AuditFailure");
                }
            }
        } 
        #endregion

        #region
        private bool _auditStatus;
        /// <summary>
        /// 商品是否通过阿里的审核
        /// </summary>
        public bool AuditStatus 
        {
            get
            {
                return _auditStatus;
            }
            set
            {
                // This is an independent flag and is not kept in step with AuditFailure; each is
                // copied separately from the product.
                if (this._auditStatus != value)
                {
                    this._auditStatus = value;
                    OnPropertyChanged("AuditStatus");
                }
            }
        }
        #endregion

        #region
        /// <summary>
        /// The default list holds two entries in a fixed order: index 0 is Web and index 1 is
        /// Phone. SetDetailInfo writes IsHave by those indexes, so a replacement list must keep
        /// that order and hold at least two items, or those writes throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private List<DetailSourcesInfo> _detailSources = new List<DetailSourcesInfo>()
        {
            new DetailSourcesInfo()
            {
                SourceType=DetailSourcesType.Web
            },
            new DetailSourcesInfo()
            {
                SourceType=DetailSourcesType.Phone
            }
        };
        public List<DetailSourcesInfo> DetailSources
        {
            get
            {
                return _detailSources;
            }
            set
            {
                // Only a different list instance counts as a change, because lists compare by
                // reference. Flag changes on the items inside raise nothing from this property.
                if (this._detailSources != value)
                {
                    this._detailSources = value;
                    OnPropertyChanged("DetailSources");
                }
            }
        } 
        #endregion

        #region
        /// <summary>
        /// This is a plain auto-property, so setting it raises no change notification, unlike the
        /// backed properties above.
        /// </summary>
        public string ProductIdentity { get; set; }
        #endregion

        /// <summary>
        /// Sets the IsHave flags on pro's Web and Phone entries from the per-locale detail lists.
        /// When details fails the IsEmptyAndGreaterThanZero check, the method returns without
        /// touching either flag, so both keep their previous values.
        /// </summary>
        public static void SetDetailInfo(System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale> details, ChoiceProductSimply pro)
        {
            if (details.IsEmptyAndGreaterThanZero())
            {
                // The flags are combined across all locales. For example, with [web, none]
                // followed by [none, mobile], the result is Web=true and Phone=true.
                bool hasWeb = false, hasMobile = false;
                foreach (DeTailLocale item in details)
                {
                    // Once a flag is true, |= keeps it true for the rest of the loop. Each
                    // locale's WebDetail and MobileDetail go through the same guard as the outer
                    // list.
                    hasWeb |= item.WebDetail.IsEmptyAndGreaterThanZero();
                    hasMobile |= item.MobileDetail.IsEmptyAndGreaterThanZero();
                }
                // Both flags are written whenever this branch runs, so a false result clears a
                // flag that an earlier call had set to true.
                pro.DetailSources[0].IsHave = hasWeb;
                pro.DetailSources[1].IsHave = hasMobile;
            }
        }
        /// <summary>
        /// Builds a new summary from product. The product is only read here, and the result starts
        /// with its own fresh DetailSources entries from the field initializer.
        /// </summary>
        public static ChoiceProductSimply ProductConverSimply(ChoiceProductInfo product)
        {
            ChoiceProductSimply simply = new ChoiceProductSimply();
            // This runs first, on the brand-new instance, so the flags start from the
            // initializer's entries and never from an earlier summary.
            SetDetailInfo(product.DetailSourceList, simply);

            simply.Brand = product.Brand;
            simply.CategoryId = product.CategoryId;
            simply.CategoryName = product.CategoryName;
            simply.LotNum = product.LotNum;
            simply.MsrEuId = product.MsrEuId;
            simply.MsrEuName = product.MsrEuName;
            simply.ProductType = product.ProductType;
            simply.Currency = product.Currency;
            simply.ErrorMessage = product.ErrorMessage;
            simply.Image = product.Image;
            simply.LocalState = product.LocalState;
            simply.Model = product.Model;
            simply.OnlineState = product.OnlineState;
            simply.ProLocalId = product.ProLocalId;
            simply.ProductId = product.ProductId;
            simply.LocaleType = product.LocaleType;
            simply.Subject = product.Subject;
            // UpdateTime is stamped with the local clock at conversion instead of being copied, so
            // two conversions of the same product differ here.
            simply.UpdateTime = DateTime.Now;
            simply.CreateDate = product.CreateDate;
            simply.ProductIdentity = product.ProductIdentity;
            simply.Marks = product.Marks;
            simply.GmtCreate = product.GmtCreate;
            simply.GmtModified = product.GmtModified;
            simply.AuditStatus = product.AuditStatus;
            simply.AuditFailure = product.AuditFailure;
            // In the null-conditional chain, a null VideoInfos, an empty sequence or a null first
            // item yields null, and null > 0 is false. Only the first video is checked. For
            // example, a first MediaId of 0 gives false even if a later entry has 42.
            simply.IsVideo = product.VideoInfos?.FirstOrDefault()?.MediaId > 0;

            // Stock, SKU codes and the price range are derived only when the SKU list passes the
            // guard. Otherwise they keep the defaults of a new instance: 0 stock, null codes and 0
            // for both prices.
            if (product.SkuPriceList.IsEmptyAndGreaterThanZero())
            {
                // The sum is taken over every SKU, including SKUs whose code is blank and so is
                // left out of SkuCodes.
                simply.SkuTotalStock = product.SkuPriceList.Sum(o => o.WarehouseStocksCount);
                // Codes keep the list's order, and blank or whitespace-only codes are dropped so
                // no empty segment appears between the semicolons.
                simply.SkuCodes = string.Join(";",
                    product.SkuPriceList.Where(s => !string.IsNullOrWhiteSpace(s.SkuCode)).Select(t => t.SkuCode));
                // Max and Min run over the same list. For example, prices 9.9, 12.5 and 11 give
                // MaxPrice 12.5 and MinPrice 9.9; a single SKU makes both equal.
                simply.MaxPrice = product.SkuPriceList.Max(t => t.SupplyPrice);
                simply.MinPrice = product.SkuPriceList.Min(t => t.SupplyPrice);
            }



            return simply;
        }
    }
}
