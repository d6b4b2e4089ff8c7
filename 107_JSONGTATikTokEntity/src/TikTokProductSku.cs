/*
 * Represents one TikTok SKU with change notification and per-field validation through
 * IDataErrorInfo. A binding layer passes a property name to the indexer and gets back an error
 * message, or an empty string when the value passes. Price limits depend on
 * AppContext.CurrentShop.ShopSite, which is read on every validation call. The current shop must
 * therefore be set before any price is validated, and the result can change when the shop changes.
 * Setting IdentifierCodeType also raises a change for IdentifierCode, so views bound with
 * data-error validation re-check the code against the new type's length rule.
 */
namespace JSON.GTA.TikTok.Entity
{
    #region 命名空间

    using JSON.GTA.API.Contract;
    using JSON.GTA.Entity;
    using JSON.GTA.TikTok.Entity.Enum;
    using JSON.GTA.Utilities;
    using System;
    using System.ComponentModel;
    using AppContext = JSON.GTA.AppContext;

    #endregion
    /// <summary>
    /// TikTok SKU信息
    /// </summary>
    public class TikTokProductSku : NotifyPropertyBase, IDataErrorInfo
    {
        /// <summary>
        /// Backing fields. The setters compare strings and numbers by value and the arrays by
        /// reference.
        /// </summary>
        private int _prolocalId;
        private string _id;
        private string _sellerSku;
        private string _currency;
        private decimal _originalPrice;
        private decimal? _priceIncludeVat;
        /// <summary>
        /// A new SKU starts with one TikTokStockInfo, whose AvailableStock defaults to 999. An
        /// untouched SKU therefore already carries stock and adds 999 to a product summary's
        /// TotalStock.
        /// </summary>
        private TikTokStockInfo[] _stockInfo = new TikTokStockInfo[] { new TikTokStockInfo() };
        private string _identifierCode;
        private TikTokIdentifierCodeTypeEnum? _identifierCodeType;
        private TikTokSaleAttribute[] _salesAttributes;
        private string _outSkuId;
        /// <summary>
        /// 本地商品保存ID
        /// </summary>
        public int ProlocalId
        {
            get { return _prolocalId; }
            set
            {
                if (_prolocalId != value)
                {
                    _prolocalId = value;
                    this.OnPropertyChanged(nameof(ProlocalId));
                }
            }
        }
        /// <summary>
        /// SKU ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    this.OnPropertyChanged(nameof(Id));
                }
            }
        }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string SellerSku
        {
            get { return _sellerSku; }
            set
            {
                if (_sellerSku != value)
                {
                    _sellerSku = value;
                    this.OnPropertyChanged(nameof(SellerSku));
                }
            }
        }

        /// <summary>
        /// SKU配置货币
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set
            {
                if (_currency != value)
                {
                    _currency = value;
                    this.OnPropertyChanged(nameof(Currency));
                }
            }
        }

        /// <summary>
        /// SKU原价
        /// </summary>
        public decimal OriginalPrice
        {
            get { return _originalPrice; }
            set
            {
                if (_originalPrice != value)
                {
                    _originalPrice = value;
                    this.OnPropertyChanged(nameof(OriginalPrice));
                }
            }
        }

        /// <summary>
        /// SKU配置价格（VAT，增值税）
        /// </summary>
        public decimal? PriceIncludeVat
        {
            get { return _priceIncludeVat; }
            set
            {
                if (_priceIncludeVat != value)
                {
                    _priceIncludeVat = value;
                    this.OnPropertyChanged(nameof(PriceIncludeVat));
                }
            }
        }

        /// <summary>
        /// SKU库存信息
        /// </summary>
        public TikTokStockInfo[] StockInfo
        {
            get { return _stockInfo; }
            set
            {
                // Replacing the array notifies, but editing an entry inside it does not; each
                // TikTokStockInfo raises its own changes.
                if (_stockInfo != value)
                {
                    _stockInfo = value;
                    this.OnPropertyChanged(nameof(StockInfo));
                }
            }
        }

        /// <summary>
        /// SKU商品识别码
        /// </summary>
        public string IdentifierCode
        {
            get { return _identifierCode; }
            set
            {
                if (_identifierCode != value)
                {
                    _identifierCode = value;
                    this.OnPropertyChanged(nameof(IdentifierCode));
                }
            }
        }
        /// <summary>
        /// Builds a new four-item array on every read, in the order EAN, GTIN, ISBN, UPC, so
        /// changing one caller's copy does not affect another's. These are the four types whose
        /// lengths the indexer checks.
        /// </summary>
        public TikTokIdentifierCodeTypeEnum[] TikTokIdentifierCodeTypes
        {
            get
            {
                return new TikTokIdentifierCodeTypeEnum[]
                {
                    TikTokIdentifierCodeTypeEnum.EAN,
                    TikTokIdentifierCodeTypeEnum.GTIN,
                    TikTokIdentifierCodeTypeEnum.ISBN,
                    TikTokIdentifierCodeTypeEnum.UPC
                };
            }
        }
        /// <summary>
        /// SKU商品识别码类型
        /// </summary>
        public TikTokIdentifierCodeTypeEnum? IdentifierCodeType
        {
            get { return _identifierCodeType; }
            set
            {
                if (_identifierCodeType != value)
                {
                    _identifierCodeType = value;
                    this.OnPropertyChanged(nameof(IdentifierCodeType));
                   // IdentifierCode itself is unchanged here, but its validity depends on the
                   // type. A 12-character code passes under UPC and fails once the type becomes
                   // EAN, and this second notification surfaces that without any edit to the code.
                   this.OnPropertyChanged(nameof(IdentifierCode));
                }
            }
        }

        /// <summary>
        /// 规格列表
        /// </summary>
        public TikTokSaleAttribute[] SalesAttributes
        {
            get { return _salesAttributes; }
            set
            {
                if (_salesAttributes != value)
                {
                    _salesAttributes = value;
                    this.OnPropertyChanged(nameof(SalesAttributes));
                }
            }
        }

        /// <summary>
        /// 商家自定义SKU Code
        /// </summary>
        public string OuterSkuId
        {
            get { return _outSkuId; }
            set
            {
                if (_outSkuId != value)
                {
                    _outSkuId = value;
                    this.OnPropertyChanged(nameof(OuterSkuId));
                }
            }
        }
        /// <summary>
        /// Error delegates to GetError; the per-field messages come from the indexer below.
        /// </summary>
        public string Error => this.GetError();
        /// <summary>
        /// Column names are matched as literal strings equal to the property names, so renaming
        /// SellerSku, OriginalPrice or IdentifierCode needs the matching case updated. Any other
        /// name returns an empty string, and within a column the first failing rule's message is
        /// returned.
        /// </summary>
        public string this[string columnName]
        {
            get
            {

                switch (columnName)
                {
                    case "SellerSku":
                        // Values that IsEmpty reports as empty pass, and for the rest only length
                        // counts: 50 characters pass and 51 return the message.
                        if (!this.SellerSku.IsEmpty() && this.SellerSku.Length > 50) 
                            return "商品编码最多支持50个字符"; 
                        break;
                    case "OriginalPrice":
                        // Zero or negative prices fail on every site before any range check. The
                        // bounds below are inclusive: on the Philippines site 30 and 260000 pass
                        // and 29.99 fails, while 0 returns the generic prompt rather than the
                        // range message. Sites without a case here only get this positive check.
                        if (this.OriginalPrice <= 0)  return "请输入价格";  
                        switch(AppContext.CurrentShop.ShopSite)
                        {
                            case ShopSite.America: 
                                if (this.OriginalPrice < 0.01M || OriginalPrice>10000) 
                                    return "本站点：0.01-10000"; break;
                            case ShopSite.Brazil: 
                                if (OriginalPrice < 100 || OriginalPrice > 100000000) 
                                    return "本站点：100-100000000"; break;
                            case ShopSite.CN: 
                                if (OriginalPrice < 0.01M || OriginalPrice > 400000) 
                                    return "本站点：0.01-400000"; break;
                            case ShopSite.Indonesia:
                                if (OriginalPrice < 1 || OriginalPrice > 180000000) 
                                    return "本站点：1-180000000"; break;
                            case ShopSite.Kenya:
                                if (OriginalPrice < 0.01M || OriginalPrice > 320000)
                                    return "本站点：0.01-320000"; break;
                            case ShopSite.Philippines: 
                                if (OriginalPrice < 30 || OriginalPrice > 260000) 
                                    return "本站点：30-260000"; break;
                            case ShopSite.Vietnam: 
                                if (OriginalPrice < 0.01M || OriginalPrice > 5600)
                                    return "本站点：0.01-5600"; break;
                        }
                        break;
                    case "IdentifierCode":
                        // An empty code is valid whatever the type. A non-empty code must first
                        // match RegexKinds.CheckAscii; only then is its length checked against
                        // IdentifierCodeType, and with no type chosen only the pattern applies.
                        if (!this.IdentifierCode.IsEmpty())
                        {
                            if (!RegexHelper.IsMatch(RegexKinds.CheckAscii, this.IdentifierCode))
                                return "仅支持阿拉伯数字";
                            if (this.IdentifierCodeType != null)
                            {
                                // Required lengths are 14 for GTIN and EAN, 12 for UPC and 13 for
                                // ISBN. For example, a 13-character code under UPC returns the
                                // 12-digit message.
                                switch (this.IdentifierCodeType.Value)
                                {
                                    case TikTokIdentifierCodeTypeEnum.GTIN:
                                    case TikTokIdentifierCodeTypeEnum.EAN:
                                        if (this.IdentifierCode.Length != 14)
                                            return "仅支持14位阿拉伯数字！";
                                        break;
                                    case TikTokIdentifierCodeTypeEnum.UPC:
                                        if (this.IdentifierCode.Length != 12)
                                            return "仅支持12位阿拉伯数字！";
                                        break;
                                    case TikTokIdentifierCodeTypeEnum.ISBN:
                                        if (this.IdentifierCode.Length != 13)
                                            return "仅支持13位阿拉伯数字！";
                                        break;
                                }
                            }

                        }
                        break;
                }

                // Reached for columns without rules, such as Currency, and for values that passed.
                // An empty string means no error to IDataErrorInfo consumers.
                return string.Empty;
            }
        }
    }
}
