/*
 * WishProductModel only nests types: WishProduct, a change-notifying product record, plus
 * CountryShipping and the enums their data uses. A WishProduct starts with one default variant.
 * Its Variants getter hands back a freshly sorted array, Inventory sums that array on each read,
 * and setting Variants raises the Variants and Inventory notifications and rebuilds the
 * comma-joined VariantSkus. Setting MainImage also sets SmallMainImage to the same object. Reading
 * SmallMainImage may repoint that image at a remote thumbnail built from ProductID when the local
 * file it names is missing. CountryShipping writes its enum values to JSON as names, and the enums
 * carry Chinese Display labels.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.ComponentModel.DataAnnotations;

using System.IO;
using Newtonsoft.Json;
#pragma warning disable 1591

namespace MS.Wish
{
    /// <summary>
    /// Has no members of its own; the nested types are reached as WishProductModel.WishProduct and
    /// so on.
    /// </summary>
    public class WishProductModel
    {
        /// <summary>
        /// Each notifying setter stores the new value and raises PropertyChanged only when it
        /// differs from the stored one. Inventory is computed and is announced only through
        /// OnPropertyChangedInventory or the Variants setter.
        /// </summary>
        public class WishProduct : System.ComponentModel.INotifyPropertyChanged
        {
            /// <summary>
            /// NonSerialized keeps the handler list out of serialized field data; the explicit
            /// event accessors only add to it and remove from it.
            /// </summary>
            [System.NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            /// <summary>
            /// An auto-property, so changing it raises no PropertyChanged.
            /// </summary>
            public string ProductErpID { get; set; }
            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                { _propertyChanged += value; }
                remove
                { _propertyChanged -= value; }
            }
            /// <summary>
            /// Passes this instance as sender and does nothing when no handler is attached, which
            /// is the case while the constructor runs.
            /// </summary>
            protected void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Starts with a single default variant rather than null, so Inventory and VariantSkus
            /// have something to read. The assignment goes through the Variants setter, which sets
            /// VariantSkus here to that one variant's SKU with no comma.
            /// </summary>
            public WishProduct()
            {
                this.Variants = new WishProductVariants[] { new WishProductVariants() };
            }


            /// <summary>
            /// MyVar starts as "_", while MyVarTwo starts null and Judge starts false. None of
            /// these three raises PropertyChanged when set.
            /// </summary>
            private string myVar = "_";
            public string MyVar {  get { return myVar; } set { myVar = value; } }

            private string myVarTwo;
            public string MyVarTwo {  get { return myVarTwo; } set {  myVarTwo = value; } }

            private bool judge;
            public bool Judge {  get { return judge; } set {  judge = value; } }

            /// <summary>
            /// Assigning equal text does nothing, even as a different string instance, because
            /// string != compares content.
            /// </summary>
            private string _parentSku;
            public string ParentSku
            {
                get { return _parentSku; }
                set
                {
                    if (_parentSku != value)
                    {

                        _parentSku = value;
                        OnPropertyChanged("ParentSku");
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

            private string _description;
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

            /// <summary>
            /// The != check compares array references. Assigning a different array with the same
            /// images still notifies, while replacing an element inside the current array raises
            /// nothing. Both branches of the inner if store value as given.
            /// </summary>
            private WishProductImage[] _extraImage;
            public WishProductImage[] ExtraImage
            {
                get { return _extraImage; }
                set
                {
                    if (_extraImage != value)
                    {
                        if (value != null)
                        {
                            this._extraImage = value;
                        }
                        else
                        {

                            this._extraImage = null;
                        }

                        OnPropertyChanged("ExtraImage");
                    }
                }
            }
            /// <summary>
            /// Computed on every read from the Variants getter, which builds a sorted copy first;
            /// null Variants gives 0. Example: variants holding 3, 0 and 5 give 8. Enumerable.Sum
            /// over int is checked, so a total beyond int.MaxValue throws OverflowException.
            /// </summary>
            public int Inventory
            {
                get
                {
                    int sum = 0;
                    if (Variants != null)
                        sum = Variants.Sum(v => v.Inventory);

                    return sum;
                }
            }
            /// <summary>
            /// Inventory has no setter, so a change to a variant's stock reaches bindings only
            /// after this call raises the Inventory notification.
            /// </summary>
            public void OnPropertyChangedInventory()
            {
                OnPropertyChanged("Inventory");
            }
            private string _landingPageUrl;
            public string LandingPageUrl
            {
                get { return _landingPageUrl; }
                set
                {
                    if (_landingPageUrl != value)
                    {

                        _landingPageUrl = value;
                        OnPropertyChanged("LandingPageUrl");
                    }
                }
            }

            private string _name;
            public string Name
            {
                get { return _name; }
                set
                {
                    if (_name != value)
                    {

                        _name = value;
                        OnPropertyChanged("Name");
                    }
                }
            }

            private int _numSaves;
            public int NumSaves
            {
                get { return _numSaves; }
                set
                {
                    if (_numSaves != value)
                    {

                        _numSaves = value;
                        OnPropertyChanged("NumSaves");
                    }
                }
            }
            private int _numSold;
            public int NumSold
            {
                get { return _numSold; }
                set
                {
                    if (_numSold != value)
                    {

                        _numSold = value;
                        OnPropertyChanged("NumSold");
                    }
                }
            }
            /// <summary>
            /// Defaults to None, the first member of ReviewStatusEnum.
            /// </summary>
            private ReviewStatusEnum _reviewStatus;
            public ReviewStatusEnum ReviewStatus
            {
                get { return _reviewStatus; }
                set
                {
                    if (_reviewStatus != value)
                    {

                        _reviewStatus = value;
                        OnPropertyChanged("ReviewStatus");
                    }
                }
            }

            private string _tags;
            public string Tags
            {
                get { return _tags; }
                set
                {
                    if (_tags != value)
                    {

                        _tags = value;
                        OnPropertyChanged("Tags");
                    }
                }
            }

            private string _uPC;
            public string UPC
            {
                get { return _uPC; }
                set
                {
                    if (_uPC != value)
                    {

                        _uPC = value;
                        OnPropertyChanged("UPC");
                    }
                }
            }

            /// <summary>
            /// Changing ProductID raises only ProductID. The SmallMainImage getter reads
            /// _productID, so bindings see a new thumbnail URI only when they read SmallMainImage
            /// again.
            /// </summary>
            private string _productID;
            public string ProductID
            {
                get { return _productID; }
                set { if (_productID != value) { _productID = value; OnPropertyChanged("ProductID"); } }
            }

            /// <summary>
            /// Also sets SmallMainImage to the same object, so the two properties share one
            /// WishProductImage, and SmallMainImage notifies before MainImage. Because the
            /// SmallMainImage getter can rewrite ImageUri, that change also shows through
            /// MainImage. Setting SmallMainImage on its own leaves MainImage as it was.
            /// </summary>
            private WishProductImage _mainImage;
            public WishProductImage MainImage
            {
                get { return _mainImage; }
                set
                {
                    if (_mainImage != value)
                    {

                        _mainImage = value; SmallMainImage = value;
                        OnPropertyChanged("MainImage");
                    }
                }
            }
            private WishProductImage _smallMainImage;
            public WishProductImage SmallMainImage
            {
                // Acts only when ProductID is not blank and an image is set. The stored ImageUri
                // goes through StringUtility.CompletionUri and must parse as an absolute URI. Only
                // a file URI whose local path does not exist is replaced, with ProductID in place
                // of {0>, so ProductID p1 gives a URI ending in p1-tiny.jpg. Web URIs, unparseable
                // strings and existing files are left as they are.
                get
                {
                    if (!string.IsNullOrWhiteSpace(this._productID) && this._smallMainImage != null)
                    {
                        Uri uri;
                        if (Uri.TryCreate(StringUtility.CompletionUri(this._smallMainImage.ImageUri), UriKind.Absolute, out uri))
                        {
                            if (uri.IsFile && !File.Exists(uri.LocalPath))
                            {
                                // The shared image object is changed in place, and neither the
                                // image nor the product raises PropertyChanged for it. Every read
                                // repeats the file check.
                                _smallMainImage.ImageUri = string.Format("https://contestimg.wish.com/api/webimage/{0}-tiny.jpg", this._productID);
                            }
                        }
                    }
                    return _smallMainImage;
                }
                set
                {
                    if (_smallMainImage != value)
                    {

                        _smallMainImage = value;
                        OnPropertyChanged("SmallMainImage");
                    }
                }
            }


            /// <summary>
            /// The stored array keeps the order in which it was assigned; readers get a new array
            /// on each read.
            /// </summary>
            private WishProductVariants[] _variants;
            public WishProductVariants[] Variants
            {
                get
                {
                    // Orders by Enabled descending, then by VariantsID. LINQ ordering is stable,
                    // so ties keep their stored order. Replacing an element in the returned array
                    // does not touch _variants, but the variant objects themselves are shared.
                    if (this._variants != null)
                        return this._variants.OrderByDescending(v => v.Enabled).ThenBy(v => v.VariantsID).ToArray();
                    else
                        return this._variants;
                }
                set
                {
                    // Compared by array reference, so reassigning the same array does nothing even
                    // if its contents have changed.
                    if (_variants != value)
                    {

                        _variants = value;
                        OnPropertyChanged("Variants");
                        // Inventory is derived from Variants, so it is announced right after
                        // Variants.
                        OnPropertyChangedInventory();
                        // VariantSkus is rebuilt from the sorted getter, not from value, so SKUs
                        // appear in that order: variants sorted as S1 then S2 give "S1,S2".
                        // Setting null keeps the previous VariantSkus.
                        if (value != null)
                        {
                            VariantSkus = string.Join(",", Variants.Select(s => s.SKU));
                        }
                    }
                }
            }
            private string _variantSkus;
            /// <summary>
            /// Can also be set directly. It is not refreshed when a variant's SKU changes in place;
            /// only assigning Variants recomputes it.
            /// </summary>
            public string VariantSkus
            {
                get { return this._variantSkus; }
                set
                {
                    if (_variantSkus != value)
                    {

                        _variantSkus = value;
                        OnPropertyChanged("VariantSkus");
                    }
                }
            }
            private bool _isEnable;
            /// <summary>
            /// A product-level flag. Setting it does not change any variant's Enabled, which is the
            /// value the Variants ordering uses.
            /// </summary>
            public bool IsEnable
            {
                get { return _isEnable; }
                set
                {
                    if (_isEnable != value)
                    {

                        _isEnable = value;
                        OnPropertyChanged("IsEnable");
                    }
                }
            }




            private string _shippings;
            /// <summary>
            /// Held as one string; nothing in this class parses it or connects it to
            /// CountryShipping.
            /// </summary>
            public string Shippings
            {
                get { return this._shippings; }
                set
                {
                    if (_shippings != value)
                    {

                        _shippings = value;
                        OnPropertyChanged("Shippings");
                    }
                }
            }
            private double _shippingCost;
            /// <summary>
            /// Uses != on double, so assigning NaN over a stored NaN still raises PropertyChanged,
            /// because NaN never equals itself.
            /// </summary>
            public double ShippingCost
            {
                get { return _shippingCost; }
                set
                {
                    if (_shippingCost != value)
                    {

                        _shippingCost = value;
                        OnPropertyChanged("ShippingCost");
                    }
                }
            }
            private int _shippingMaxTime;
            /// <summary>
            /// Set independently of ShippingMinTime; neither setter compares the two values.
            /// </summary>
            public int ShippingMaxTime
            {
                get { return _shippingMaxTime; }
                set
                {
                    if (_shippingMaxTime != value)
                    {

                        _shippingMaxTime = value;
                        OnPropertyChanged("ShippingMaxTime");
                    }
                }
            }
            private int _shippingMinTime;
            public int ShippingMinTime
            {
                get { return _shippingMinTime; }
                set
                {
                    if (_shippingMinTime != value)
                    {

                        _shippingMinTime = value;
                        OnPropertyChanged("ShippingMinTime");
                    }
                }
            }

            private string _productErrorMessage;
            /// <summary>
            /// Same notify-on-change rule as the other setters; null and an empty string count as
            /// different values.
            /// </summary>
            public string ProductErrorMessage
            {
                get { return _productErrorMessage; }
                set
                {
                    if (_productErrorMessage != value)
                    {

                        _productErrorMessage = value;
                        OnPropertyChanged("ProductErrorMessage");
                    }
                }
            }



        }


        /// <summary>
        /// Carries one country's shipping choice and raises no change notification. Both enum
        /// members use StringEnumConverter, so Json.NET writes names such as "CustomPrice" and "US"
        /// instead of numbers and reads those names back.
        /// </summary>
        public class CountryShipping
        {
            /// <summary>
            /// A public field rather than a property. Json.NET still serializes it by default and
            /// applies the converter the same way. It defaults to ProductShipping.
            /// </summary>
            [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
            public ShippingType SelectShippingType;

            [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
            public ShippingCountryCode CountryCode { get; set; }
            /// <summary>
            /// Null when no price is given.
            /// </summary>
            public double? ShippingPrice { get; set; }


        }

        /// <summary>
        /// Values are implicit, from None = 0 to Null = 4, so None is the default for
        /// WishProduct.ReviewStatus. Null is an ordinary member and is not a null reference. The
        /// Display labels hold the shown text; for example, None is labeled as not published and
        /// Null as not synced.
        /// </summary>
        public enum ReviewStatusEnum
        {
            [Display(Name = "未发布")]
            None,
            [Display(Name = "待审核")]
            pending,
            [Display(Name = "批准")]
            approved,
            [Display(Name = "未通过")]
            rejected,
            [Display(Name = "未同步")]
            Null
        }
        /// <summary>
        /// Values are implicit by declaration order, starting at AE = 0, so inserting a member
        /// renumbers every later one. That matters wherever values are stored as numbers, although
        /// CountryShipping's JSON uses names. The Display labels hold each country's Chinese name.
        /// </summary>
        public enum ShippingCountryCode
        {
            [Display(Name = "阿联酋")]
            AE,
            [Display(Name = "阿尔巴尼亚")]
            AL,
            [Display(Name = "阿根廷")]
            AR,
            [Display(Name = "奥地利")]
            AT,
            [Display(Name = "澳大利亚")]
            AU,
            [Display(Name = "波黑")]
            BA,
            [Display(Name = "巴巴多斯")]
            BB,
            [Display(Name = "比利时")]
            BE,
            [Display(Name = "保加利亚")]
            BG,
            [Display(Name = "百慕大")]
            BM,
            [Display(Name = "巴西")]
            BR,
            [Display(Name = "加拿大")]
            CA,
            [Display(Name = "瑞士")]
            CH,
            [Display(Name = "智利")]
            CL,
            [Display(Name = "哥伦比亚")]
            CO,
            [Display(Name = "哥斯达黎加")]
            CR,
            [Display(Name = "塞浦路斯")]
            CY,
            [Display(Name = "捷克")]
            CZ,
            [Display(Name = "德国")]
            DE,
            [Display(Name = "丹麦")]
            DK,
            [Display(Name = "多米尼加共和国")]
            DO,
            [Display(Name = "厄瓜多尔")]
            EC,
            [Display(Name = "爱沙尼亚")]
            EE,
            [Display(Name = "埃及")]
            EG,
            [Display(Name = "西班牙")]
            ES,
            [Display(Name = "芬兰")]
            FI,
            [Display(Name = "法国")]
            FR,
            [Display(Name = "英国")]
            GB,
            [Display(Name = "希腊")]
            GR,
            [Display(Name = "中国香港")]
            HK,
            [Display(Name = "洪都拉斯")]
            HN,
            [Display(Name = "克罗地亚")]
            HR,
            [Display(Name = "匈牙利")]
            HU,
            [Display(Name = "印度尼西亚")]
            ID,
            [Display(Name = "爱尔兰")]
            IE,
            [Display(Name = "以色列")]
            IL,
            [Display(Name = "印度")]
            IN,
            [Display(Name = "意大利")]
            IT,
            [Display(Name = "牙买加")]
            JM,
            [Display(Name = "约旦")]
            JO,
            [Display(Name = "日本")]
            JP,
            [Display(Name = "韩国")]
            KR,
            [Display(Name = "科威特")]
            KW,
            [Display(Name = "列支敦士登")]
            LI,
            [Display(Name = "立陶宛")]
            LT,
            [Display(Name = "卢森堡")]
            LU,
            [Display(Name = "拉托维亚")]
            LV,
            [Display(Name = "摩洛哥")]
            MA,
            [Display(Name = "摩纳哥")]
            MC,
            [Display(Name = "摩尔多瓦")]
            MD,
            [Display(Name = "马其顿")]
            MK,
            [Display(Name = "墨西哥")]
            MX,
            [Display(Name = "马来西亚")]
            MY,
            [Display(Name = "荷兰")]
            NL,
            [Display(Name = "挪威")]
            NO,
            [Display(Name = "新西兰")]
            NZ,
            [Display(Name = "秘鲁")]
            PE,
            [Display(Name = "菲律宾")]
            PH,
            [Display(Name = "巴基斯坦")]
            PK,
            [Display(Name = "波兰")]
            PL,
            [Display(Name = "波多黎各")]
            PR,
            [Display(Name = "葡萄牙")]
            PT,
            [Display(Name = "罗马尼亚")]
            RO,
            [Display(Name = "塞尔维亚")]
            RS,
            [Display(Name = "俄罗斯")]
            RU,
            [Display(Name = "沙特阿拉伯")]
            SA,
            [Display(Name = "瑞典")]
            SE,
            [Display(Name = "新加坡")]
            SG,
            [Display(Name = "斯洛文尼亚")]
            SI,
            [Display(Name = "斯洛伐克")]
            SK,
            [Display(Name = "泰国")]
            TH,
            [Display(Name = "土耳其")]
            TR,
            [Display(Name = "中国台湾")]
            TW,
            [Display(Name = "乌克兰")]
            UA,
            [Display(Name = "美国")]
            US,
            [Display(Name = "委内瑞拉")]
            VE,
            [Display(Name = "维尔京群岛（英属）")]
            VG,
            [Display(Name = "维尔京群岛（美属）")]
            VI,
            [Display(Name = "越南")]
            VN,
            [Display(Name = "南非")]
            ZA
        }
        /// <summary>
        /// ProductShipping = 0 is the default. The labels read as use the product's shipping,
        /// custom shipping cost, and do not ship to this country.
        /// </summary>
        public enum ShippingType
        {
            [Display(Name = "使用产品运费")]
            ProductShipping,
            [Display(Name = "自定义运费")]
            CustomPrice,
            [Display(Name = "不运送此国家")]
            DisabledCountry
        }
    }
}
