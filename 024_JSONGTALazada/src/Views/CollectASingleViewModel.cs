/*
 * Turns one captured product into a Lazada draft product through a sequence of steps: the
 * constructor seeds the draft from the capture, then FirstConvrt, SecondData, ThirdConvrt,
 * ThirdNext and FourthConvrt fill in the category, product attributes and SKU prices, and
 * SaveProdcut writes the draft to one or more shops. The steps hand data to each other through
 * fields. FirstConvrt sets ProductConvert.CategoryId, which SecondData uses to load Category,
 * PrductAttrs and PropertyOptions; ThirdConvrt reads PropertyOptions; ThirdNext builds
 * MatchPropertys from PrductAttrs; FourthConvrt turns the chosen matches into SkuPrices and
 * CaptureSkuMappings. Attribute and SKU value choices are saved through ProductCategoryBLL as the
 * steps run, and InItData and ThirdNext query it with the same keys to preselect values. Bound
 * properties raise PropertyChanged on change, and IDataErrorInfo reports a missing Template.
 */
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using HtmlAgilityPack;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using MessageBoxHelper = JSON.GTA.ControlLibrary.MessageBoxHelper;
using System.Web;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// Holds the draft LazadaProduct and the working state the steps need to fill it. Each instance
    /// works on the single CaptureProduct given to its constructor.
    /// </summary>
    public class CollectASingleViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Set to the first shop passed in, the same object as CurrentShop; only the brand file
        /// path reads it through this property.
        /// </summary>
        public OnlineShop OnlineShop { get; set; }

        private ProductBLL _productBLL;

        private readonly string fileSavePath;

        #region 基本信息
        /// <summary>
        /// The single-shop save path takes the mapping site, the target currency and the import
        /// record upload from this shop.
        /// </summary>
        public OnlineShop CurrentShop;
        /// <summary>
        /// All target shops; when there is more than one, SaveProdcut saves one draft per shop in
        /// this array's order.
        /// </summary>
        public OnlineShop[] OnlineShops { get; private set; }

        public BasicTemplateBLL BasicTemplateBLL { get; private set; }
        private CaptureProduct CaptureProduct;

        /// <summary>
        /// Labels for the three steps; the constructor selects the first as CaptureDataSelect.
        /// </summary>
        private string[] _captureData = new string[] { "编辑基本信息", "设置系统属性", "设置规格属性" };

        public string[] CaptureDatas
        {
            get { return _captureData; }
            set
            {
                if (_captureData != value)
                {
                    _captureData = value;
                    OnPropertyChanged("CaptureDatas");
                }
            }
        }

        /// <summary>
        /// 类目品牌数据选择
        /// </summary>
        private string _captureDataSelect;

        public string CaptureDataSelect
        {
            get { return _captureDataSelect; }
            set
            {
                if (_captureDataSelect != value)
                {
                    _captureDataSelect = value;
                    OnPropertyChanged("CaptureDataSelect");
                }
            }
        }

        #endregion

        /// <summary>
        /// Bound to the first shop in the constructor and used for category, attribute and mapping
        /// lookups by every step.
        /// </summary>
        private ProductCategoryBLL _productCategoryBLL;
        #region 产品属性
        private List<PropertyOptionsAttr> _propertyOptions;
        public List<AttributeOption> AttributeOptions { get; private set; }
        /// <summary>
        /// ThirdConvrt clears and rebuilds CaptureAttrMappings on each call. FourthConvrt adds to
        /// CaptureSkuMappings without clearing it. SaveProdcut attaches both lists to the saved
        /// mapping info.
        /// </summary>
        private List<CaptureAttrMapping> CaptureAttrMappings = new List<CaptureAttrMapping>();
        private List<CaptureAttrMapping> CaptureSkuMappings = new List<CaptureAttrMapping>();

        /// <summary>
        /// Filled by ThirdNext with one entry per SKU attribute that has child values; FourthConvrt
        /// reads the entries whose IsChoose is set.
        /// </summary>
        private List<MatchSkuPropertyData> _matchPropertys;
        /// <summary>
        /// 产品属性
        /// </summary>
        public ProductAttr[] PrductAttrs { get; set; }
        /// <summary>
        /// 当前类目
        /// </summary>
        public LazadaProductCategory Category { get; private set; }
        /// <summary>
        /// 产品属性
        /// </summary>
        public List<LazadaAttribute> AttributeList { get; set; }
        /// <summary>
        /// 匹配的规格属性和类目属性
        /// </summary>
        public List<MatchSkuPropertyData> MatchPropertys
        {
            get { return _matchPropertys; }
            set
            {
                if (_matchPropertys != value)
                {
                    _matchPropertys = value;
                    this.OnPropertyChanged("MatchPropertys");
                }
            }
        }

        /// <summary>
        /// Holds a visibility name as text for binding. InItData switches it to "Visible" when no
        /// property options were built, and nothing in this class sets it back.
        /// </summary>
        private string _isShowMatch = "Collapsed";

        public string IsShowMatch
        {
            get { return _isShowMatch; }
            set
            {
                if (_isShowMatch != value)
                {
                    _isShowMatch = value;
                    OnPropertyChanged("IsShowMatch");
                }
            }
        }

        public List<PropertyOptionsAttr> PropertyOptions
        {
            get { return _propertyOptions; }
            private set
            {
                if (_propertyOptions != value)
                {
                    _propertyOptions = value;
                    this.OnPropertyChanged("PropertyOptions");
                }
            }
        }

        #endregion
        #region 产品主图
        /// <summary>
        /// 所有图片
        /// </summary>
        private ObservableCollection<LazadaProImage> _allImages;
        /// <summary>
        /// 选择的图片
        /// </summary>
        private ObservableCollection<LazadaProImage> _images;

        /// <summary>
        /// 所有图片
        /// </summary>
        public ObservableCollection<LazadaProImage> AllImages
        {
            get { return _allImages; }
            set
            {
                if (_allImages != value)
                {
                    _allImages = value;
                    this.OnPropertyChanged("AllImages");
                }
            }
        }

        /// <summary>
        /// 选择的图片
        /// </summary>
        public ObservableCollection<LazadaProImage> Images
        {
            get { return _images; }
            set
            {
                if (_images != value)
                {
                    _images = value;
                    this.OnPropertyChanged("Images");
                }
            }
        }



        #endregion
        #region 产品要素
        /// <summary>
        /// The draft that every step writes into and SaveProdcut saves; its prices are changed and
        /// then restored during saving.
        /// </summary>
        private LazadaProduct _productConvert;
        private List<string> _brands;
        private ProductTemplate _template;

        public LazadaProduct ProductConvert
        {
            get { return _productConvert; }
            set
            {
                if (_productConvert != value)
                {
                    _productConvert = value;
                    this.OnPropertyChanged("ProductConvert");
                }
            }
        }
        public List<String> Brands
        {
            get { return _brands; }
            set
            {
                if (_brands != value)
                {
                    _brands = value;
                    OnPropertyChanged("Brands");
                }
            }
        }
        public ProductTemplate Template
        {
            get { return _template; }
            set
            {
                if (_template != value)
                {
                    _template = value;
                    OnPropertyChanged("Template");
                }
            }
        }
        #endregion

        #region 属性改变通知
        /// <summary>
        /// Listeners are kept in a non-serialized field, so serializing the view model does not try
        /// to serialize the bound views.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// 绑定属性通知.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// 属性改变通知.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Without any listener the notification is skipped; every setter below calls this only
            // when the new value differs from the old one (reference comparison for lists and
            // collections).
            if (_propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// No object-level error is reported; validation goes only through the column indexer
        /// below.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        public string this[string columnName]
        {
            get
            {
                // Template is the only column validated; every other column name yields an empty
                // string, which means valid.
                if (columnName == "Template" && Template == null)
                {
                    return "请选择产品模板";
                }
                return string.Empty;
            }
        }

        public CollectASingleViewModel(OnlineShop[] toShops, CaptureProduct captureProduct)
        {
            // toShops must hold at least one shop, because First throws on an empty array.
            var toOnlineShop = toShops.First();
            OnlineShop = toShops.First();
            OnlineShops = toShops;
            CurrentShop = toOnlineShop;
            CaptureProduct = captureProduct;
            // All three BLL instances are bound to the first shop, even when SaveProdcut later
            // saves to several shops.
            _productBLL = ProductBLL.CreateInstance(toOnlineShop);
            _productCategoryBLL = ProductCategoryBLL.CreateInstance(toOnlineShop);
            BasicTemplateBLL = BasicTemplateBLL.CreateInstance(toOnlineShop);
            CaptureDataSelect = CaptureDatas[0];


            // The selectable image list starts with every captured main image, while
            // GetProductCovert caps the draft's own images at 8.
            Images = new ObservableCollection<LazadaProImage>(GetImageImage(captureProduct.ProductImg));
            // Builds ProductConvert before GetAllImage runs; neither depends on the other's
            // result.
            GetProductCovert(captureProduct);
            GetAllImage();

            // An empty template is the fallback when no setting is saved or its JSON fails to
            // parse; the parse error is swallowed.
            Template = new ProductTemplate();
            var jsonTemplate = SettingBLL.CreateInstance().GetSetting(SettingKeys.LazadaBasicData);
            if (!string.IsNullOrWhiteSpace(jsonTemplate))
            {
                try
                {
                    // Reads back the JSON that SaveBasicInfo writes under the same setting key.
                    Template = JsonConvert.DeserializeObject<ProductTemplate>(jsonTemplate);
                }
                catch { }
            }

            // The file name is the shop site followed by LazadaBrand.txt, inside the Lazada
            // platform folder; if the file is missing, Brands stays null.
            string pathLogisticsStatus = System.IO.Path.Combine(OnlineShop.GetPlatformPath(ShopType.Lazada), string.Format(CurrentShop.ShopSite.ToString() + @"LazadaBrand.txt"));
            if (System.IO.File.Exists(pathLogisticsStatus))
            {
                // Blank lines are dropped, duplicates removed and the rest sorted, so lines
                // "Nike", "", "Adidas", "Nike" become ["Adidas", "Nike"].
                var brand = System.IO.File.ReadAllLines(pathLogisticsStatus)?.Where(o => !string.IsNullOrWhiteSpace(o))?.Distinct()?.OrderBy(o => o)?.ToList();
                // Added after sorting, so "No Brand" is always the last entry, even if the file
                // already contains it.
                brand.Add("No Brand");
                Brands = brand;
            }
        }

        public void TranslateAli()
        {
            IsWaiting = true;
            WaitMessage = "正在翻译...";
            TranslatorBLL _translatorBLL = new TranslatorBLL();
            // IsWaiting is cleared whether or not the translation succeeds; the subject changes
            // only on success.
            _translatorBLL.AsyncTranslate(ProductConvert.Subject, false, (isSuccess, result) =>
            {
                if (isSuccess)
                {
                    ProductConvert.Subject = result;
                }
                IsWaiting = false;
                WaitMessage = string.Empty;
            });
        }

        /// <summary>
        /// The first step: copies the chosen template's category and brand into the draft.
        /// SecondData relies on the CategoryId set here. The method always returns true.
        /// </summary>
        public bool FirstConvrt()
        {
            ProductConvert.CategoryId = Template.CategoryID;
            ProductConvert.Brand = Template.Brand;
            return true;
        }

        private void GetAllImage()
        {
            // Main images and detail images are added as they are, with no duplicate check between
            // them; SKU value images are added only when not already present. With main [a, b],
            // detail [b] and SKU images [b, c], the result is [a, b, b, c].
            List<string> allimages = new List<string>();
            if (CaptureProduct.ProductImg != null)
                allimages.AddRange(CaptureProduct.ProductImg);
            if (CaptureProduct.DeteilImage != null)
                allimages.AddRange(CaptureProduct.DeteilImage);
            if (CaptureProduct.PriceSkuList != null)
            {
                foreach (var item in CaptureProduct.PriceSkuList)
                {
                    if (item.SkuPropertyList != null && item.SkuPropertyList.Count() > 0)
                    {
                        foreach (var srcPropery in item.SkuPropertyList)
                        {
                            // Null SKU properties and blank image URLs are skipped.
                            if (srcPropery != null && !string.IsNullOrWhiteSpace(srcPropery.AttrValueImage) && !allimages.Contains(srcPropery.AttrValueImage))
                            {
                                allimages.Add(srcPropery.AttrValueImage);
                            }
                        }
                    }
                }
            }

            AllImages = new ObservableCollection<LazadaProImage>(GetImageImage(allimages.ToArray()));
        }

        /// <summary>
        /// Wraps each URL in a LazadaProImage, keeping the input order; a null or empty array
        /// yields an empty list.
        /// </summary>
        public List<LazadaProImage> GetImageImage(string[] images)
        {
            List<LazadaProImage> result = new List<LazadaProImage>();
            if (images != null && images.Any())
            {
                foreach (string item in images)
                {
                    result.Add(new LazadaProImage(item));
                }
            }
            return result;
        }

        private void GetProductCovert(CaptureProduct captureProduct)
        {
            // Starts a fresh draft on each call, copying only subject, description, package sizes,
            // weight and images from the capture.
            ProductConvert = new LazadaProduct();
            ProductConvert.Subject = captureProduct.Subject;
            ProductConvert.Description = captureProduct.ProductDeteil;
            //包装高度，单位：cm。
            ProductConvert.PackageHeight = captureProduct.PackageHeigth;
            //包装长度，单位：cm。
            ProductConvert.PackageLength = captureProduct.PackageLength;
            //包装重量，单位：kg。
            ProductConvert.PackageWeight = captureProduct.ProductWeight;
            //包装宽度，单位：cm。
            ProductConvert.PackageWidth = captureProduct.PackageWidth;
            //PhotoPrimaries
            if (captureProduct.ProductImg != null && captureProduct.ProductImg.Length > 8)
            {
                // A capture with 12 main images gives the draft its first 8, in capture order.
                ProductConvert.Images = LazadaProImage.Create(captureProduct.ProductImg.Take(8).ToArray());
            }
            else
            {
                // A null image array becomes an empty one, so LazadaProImage.Create always
                // receives an array.
                ProductConvert.Images = LazadaProImage.Create(captureProduct.ProductImg ?? new string[0]);
            }
        }

        /// <summary>
        /// The second step: needs ProductConvert.CategoryId from FirstConvrt. Any failure,
        /// including an unknown category, is shown in a message box rather than thrown, and the
        /// wait state is cleared in every case.
        /// </summary>
        internal void SecondData()
        {
            IsWaiting = true;
            WaitMessage = "正在初始化数据...";
            try
            {
                // Rebuilt from scratch on every call; captured properties with a null name are
                // skipped.
                AttributeList = new List<LazadaAttribute>();
                if (CaptureProduct.CagegoryProperty != null)
                {
                    foreach (ProductProperty item in CaptureProduct.CagegoryProperty)
                    {
                        if (item.PropertyName != null)
                        {
                            AttributeList.Add(new LazadaAttribute { AttrName = item.PropertyName, AttrValue = item.PropertyValueName });
                        }
                    }
                }
                // Looks the category up by the id FirstConvrt copied from the template; only the
                // first match is used.
                Category = _productCategoryBLL.SelectCategory(ProductConvert.CategoryId).FirstOrDefault();
                if (Category == null)
                {
                    throw new Exception("没有类目，请刷新类目。");
                }
                // Runs only when the category exists, because InItData needs Category.CategoryId.
                InItData();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
            finally
            {
                IsWaiting = false;
                WaitMessage = string.Empty;
            }
        }

        private void InItData()
        {

            try
            {
                // PrductAttrs keeps both product and SKU attributes; ThirdNext later reads the SKU
                // ones from it.
                this.PrductAttrs = _productCategoryBLL.GetAttrs(Category.CategoryId);
                AttributeOption optionMapper = new AttributeOption();
                // Only product-type attributes become the selectable options that PropertyOptions
                // entries point to.
                this.AttributeOptions = optionMapper.Mapping(PrductAttrs.Where(o => o.AttributeType == AttributeTypeEnum.Product).ToArray());

                // Groups captured values by attribute name, keeping first-seen order and dropping
                // repeats: Color=Red, Color=Blue, Color=Red gives "Color": [Red, Blue].
                var optionsDictionary = new Dictionary<string, List<string>>();
                if (AttributeList != null && AttributeList.Count() > 0)
                {
                    foreach (LazadaAttribute att in AttributeList)
                    {
                        List<string> optionValues;
                        if (!optionsDictionary.TryGetValue(att.AttrName, out optionValues))
                        {
                            optionValues = new List<string>();
                            optionsDictionary.Add(att.AttrName, optionValues);
                        }
                        if (!optionValues.Contains(att.AttrValue))
                        {
                            optionValues.Add(att.AttrValue);
                        }
                    }
                }
                var propertyOptions = new List<PropertyOptionsAttr>();
                foreach (var name in optionsDictionary)
                {
                    // The stored mapping is looked up by category, source name and the first value
                    // only, the same key ThirdConvrt saves under with Values[0].
                    var model = _productCategoryBLL.SelectMapping(ProductConvert.CategoryId, name.Key, name.Value[0]);
                    //这个第一种情况，本地数据库中此类目没有映射关系维护 加入空配置
                    if (model == null)
                    {
                        // With no stored mapping, the option whose name equals the source name is
                        // preselected; when none matches, the first option in AttributeOptions is
                        // used.
                        var attributeOption = AttributeOptions.FirstOrDefault(o => o.Name == name.Key);
                        if (attributeOption == null)
                            propertyOptions.Add(new PropertyOptionsAttr(ProductConvert.CategoryId, name.Key, name.Value, AttributeOptions[0]));
                        else
                            propertyOptions.Add(new PropertyOptionsAttr(ProductConvert.CategoryId, name.Key, name.Value, attributeOption));
                    }
                    //第二种情况,数据库中建立了此关系，但是lazada这边类目下没有目标属性。
                    else
                    {
                        // With a stored mapping, the option is found by comparing its first
                        // ProductAttr name with the stored target name.
                        var attributeOption = AttributeOptions.FirstOrDefault(o => o.ProductAttr?.FirstOrDefault()?.Name == model.TargetAttrName);
                        if (attributeOption == null)
                            propertyOptions.Add(new PropertyOptionsAttr(ProductConvert.CategoryId, name.Key, name.Value, AttributeOptions[0]));
                        else
                        {
                            // Pairs the first source value with the stored target value so the
                            // entry opens with that value preselected.
                            var targeAttrValueName = new Dictionary<string, string>();
                            targeAttrValueName.Add(name.Value[0], model.TargetAttrValue);
                            propertyOptions.Add(new PropertyOptionsAttr(ProductConvert.CategoryId, name.Key, name.Value, attributeOption, targeAttrValueName));
                        }
                    }
                }
                PropertyOptions = propertyOptions;

                // With no captured category properties there are no options, and the match panel
                // is shown instead.
                if (PropertyOptions == null || PropertyOptions.Count() == 0)
                {
                    IsShowMatch = "Visible";
                }
            }
            catch (Exception )
            {
                throw;
            }
        }
        /// <summary>
        /// 属性映射转换
        /// </summary>
        internal void ThirdConvrt()
        {
            //保存到本地
            CaptureAttrMappings.Clear();
            // Where does not return null, so the null check below always passes; an empty result
            // just leaves LazadaAttributes empty.
            var lazadaAttributes = PropertyOptions.Where(o => o.SelectedAttributeOption.Id != -1).ToList();
            if (lazadaAttributes != null)
            {
                var productAtrr = new List<LazadaAttribute>();
                foreach (var test in lazadaAttributes)
                {
                    // Only the first ProductAttr of the selected option is read; options with no
                    // properties are skipped completely.
                    var productAttrs = test.SelectedAttributeOption.ProductAttr[0].GetProperties()?.ToList();

                    if (productAttrs != null)
                    {
                        if (productAttrs != null && productAttrs.Count() != 0)
                        {
                            // Only the first source value and the first target property are saved,
                            // under the same category, name and first value key that InItData
                            // queries.
                            _productCategoryBLL.SaveLazadaProductMapping(new LazadaProductMapping
                            {
                                ProductCategoryId = ProductConvert.CategoryId,
                                SourceAttrName = test.Name,
                                SourceAttrValue = test.Values[0],
                                TargetAttrName = productAttrs[0].AttrName,
                                TargetAttrValue = productAttrs[0].AttrValue,
                            });
                            // Every property of the option goes to the draft, even though only the
                            // first one is recorded in the mapping.
                            productAtrr.AddRange(productAttrs);

                            CaptureAttrMappings.Add(new CaptureAttrMapping
                            {
                                SourceAttrName = test.Name,
                                TargeAttrName = productAttrs[0].AttrName,
                                CaptureAttrValueMappings = new List<CaptureAttrValueMapping>() {
                                    new CaptureAttrValueMapping{
                                        SourceAttrValueName=test.Values[0],
                                        TargeAttrValueName=productAttrs[0].AttrValue
                                    }
                                }
                            });
                        }
                    }

                }
                // Replaces the draft's product attributes on each call rather than adding to them.
                ProductConvert.LazadaAttributes = productAtrr?.ToArray();
            }
        }

        /// <summary>
        /// Builds one match entry for each SKU attribute (other than tax_class) that has child
        /// values, and preselects values saved earlier for the same category and label. Needs
        /// PrductAttrs from SecondData and must run before FourthConvrt.
        /// </summary>
        internal void ThirdNext()
        {
            //匹配规格属性和类目属性
            var skuAttrs = PrductAttrs.Where(o => o.AttributeType == AttributeTypeEnum.Sku && o.Name != "tax_class");
            // When the category has no SKU attributes, MatchPropertys is left as it was.
            var matchs = skuAttrs?.ToArray();

            if (matchs != null)
            {
                if (matchs != null && matchs.Count() != 0)
                {
                    List<MatchSkuPropertyData> matchPropertys = new List<MatchSkuPropertyData>();
                    //根据规格属性赛选类目属性

                    if (CaptureProduct.FilterSkuPropertys != null && CaptureProduct.FilterSkuPropertys.Count() > 0)
                    {
                        // 将所有规定规格融合到一起
                        List<ProductProperty> filterSkuPropertys = new List<ProductProperty>();
                        // Collects every SKU's properties into one list, which each match entry
                        // keeps as SkuPriceProperties.
                        if (CaptureProduct.PriceSkuList != null)
                        {
                            foreach (var priceSku in CaptureProduct.PriceSkuList)
                            {
                                if (priceSku.SkuPropertyList != null)
                                    filterSkuPropertys.AddRange(priceSku.SkuPropertyList);
                            }
                        }
                        foreach (var item in matchs)
                        {
                            // Attributes without child values produce no entry; when the capture
                            // has no filter properties, MatchPropertys becomes an empty list.
                            if (item.Children != null && item.Children.Count != 0)
                            {
                                MatchSkuPropertyData meng = new MatchSkuPropertyData();

                                meng.Name = item.Name;
                                meng.Lable = item.Label;
                                meng.ListStr = item.Children?.Select(o => o.Value).ToList();
                                meng.Filters = CaptureProduct.FilterSkuPropertys;
                                meng.SkuPriceProperties = filterSkuPropertys;
                                // Each stored name is a comma-separated list of source property
                                // names saved earlier for this category and label.
                                var names = _productCategoryBLL.ReadAttributeName(ProductConvert.CategoryId, meng.Lable);

                                foreach (var name in names)
                                {
                                    bool isExit = true;
                                    List<ProductProperty> productProperties = new List<ProductProperty>();
                                    // A stored name is used only when every part of it is among
                                    // the capture's filter properties: "Color,Size" matches when
                                    // both Color and Size exist, and Filter then holds those two
                                    // properties in that order.
                                    var splitNames = name.SplitExt(",");
                                    for (int i = 0; i < splitNames.Length; i++)
                                    {
                                        var sourceAttrName = splitNames[i];
                                        var property = meng.Filters.FirstOrDefault(o => o.PropertyName == sourceAttrName);
                                        if (property == null)
                                        {
                                            isExit = false;
                                            break;
                                        }
                                        else
                                        {
                                            productProperties.Add(property);
                                        }
                                    }
                                    // The first stored name that matches fully ends the loop,
                                    // whether or not stored values are found for it.
                                    if (isExit && productProperties.IsEmptyAndGreaterThanZero())
                                    {
                                        meng.Filter = productProperties.ToArray();
                                        //读取本地数据库是否有对应属性和值
                                        var resourceds = _productCategoryBLL.ReadAttributeValue(ProductConvert.CategoryId, item.Label, name);
                                        // When the stored values for this name are reported empty,
                                        // the entry keeps its Filter but gets no preselected
                                        // values.
                                        if (!resourceds.IsEmptyAndGreaterThanZero())
                                        {
                                            break;
                                        }
                                        //设置本地属性和值
                                        foreach (var aliProductProperty in resourceds)
                                        {
                                            // A stored value is applied only when the entry has a
                                            // value equal to the saved source name and the saved
                                            // target value is one of its allowed values; otherwise
                                            // SelectedValue becomes null for that value.
                                            var matchSkuPropertyDataValues = meng.Values.FirstOrDefault(o => o.Value == aliProductProperty.AttrName);
                                            if (matchSkuPropertyDataValues != null)
                                            {
                                                matchSkuPropertyDataValues.SelectedValue = matchSkuPropertyDataValues.Values.FirstOrDefault(c => c == aliProductProperty.AttrValue);
                                            }
                                        }
                                        break;
                                    }
                                }
                                matchPropertys.Add(meng);
                            }
                        }
                    }
                    MatchPropertys = matchPropertys;
                }
            }
        }

        /// <summary>
        /// Maps a size code to its Lazada form, ignoring case: "xl" and "XL" both give "int:xl".
        /// Any other text, and null or blank input, is returned unchanged.
        /// </summary>
        public string Convert(string item)
        {
            if (!string.IsNullOrWhiteSpace(item))
            {
                Dictionary<string, string> sizeKeyValues = new Dictionary<string, string>();
                sizeKeyValues.Add("S", "int:s");
                sizeKeyValues.Add("M", "int:m");
                sizeKeyValues.Add("L", "int:l");
                sizeKeyValues.Add("XL", "int:xl");
                sizeKeyValues.Add("XXL", "int:xxl");
                sizeKeyValues.Add("XXXL", "int:xxxl");
                sizeKeyValues.Add("XXS", "int:xxs");
                sizeKeyValues.Add("XS", "int:xs");
                if (sizeKeyValues.ContainsKey(item.ToUpper()))
                {
                    return sizeKeyValues[item.ToUpper()];
                }
            }
            return item;
        }
        /// <summary>
        /// 属性值转换
        /// </summary>
        internal void FourthConvrt()
        {
            // The fourth step: builds SKU prices from the chosen match entries; when none are
            // chosen it falls back to a single SKU.
            var Matchs = MatchPropertys?.Where(o => o.IsChoose)?.ToList();
            if (Matchs != null && Matchs.Count() > 0)
            {
                List<LazadaSkuPrice> skuPrices = new List<LazadaSkuPrice>();

                // With one chosen attribute, each value that has a target value selected becomes
                // its own SKU.
                if (Matchs.Count() == 1)
                {
                    foreach (var item in Matchs[0].Values.Where(o => !string.IsNullOrWhiteSpace(o.SelectedValue)).ToList())
                    {
                        var skuprice = new LazadaSkuPrice();
                        var attributes = new List<LazadaAttribute>();
                        attributes.Add(new LazadaAttribute
                        {
                            AttrName = Matchs[0].Name,
                            Label = Matchs[0].Lable,
                            AttrValue = item.SelectedValue
                        });

                        skuprice.SkuAttributes = new System.Collections.ObjectModel.ReadOnlyCollection<LazadaAttribute>(attributes);
                        skuprice.Available = 9999;
                        skuprice.Quantity = 9999;
                        // A value can stand for several captured values joined by commas, which
                        // are matched against each captured SKU's property values.
                        var vals = item.Value.Split(',').ToList();
                        var imgs = new List<LazadaProImage>();
                        if (!string.IsNullOrWhiteSpace(item.Image))
                        {
                            imgs.Add(new LazadaProImage(item.Image));
                        }
                        skuprice.Price = CaptureProduct.ProductPrice;
                        if (CaptureProduct.PriceSkuList != null)
                        {
                            foreach (var skuItem in CaptureProduct.PriceSkuList)
                            {
                                // A captured SKU matches when it has as many properties as there
                                // are values and each of its values is among them. There is no
                                // break, so if several match, the last one sets price, seller SKU
                                // and stock.
                                if (vals.Count() == skuItem.SkuPropertyList.Count())
                                {
                                    bool isOk = true;
                                    foreach (var propertie in skuItem.SkuPropertyList)
                                    {
                                        if (!vals.Contains(propertie.PropertyValueName))
                                        {
                                            isOk = false;
                                            break;
                                        }
                                    }
                                    if (isOk)
                                    {
                                        // A zero price falls back to the activity price; with no
                                        // matching SKU, the product price and quantity 9999 stay.
                                        skuprice.Price = skuItem.Price == 0 ? skuItem.ActivityPrice : skuItem.Price;
                                        skuprice.SellerSku = skuItem.StoreCode;
                                        skuprice.Quantity = skuItem.Stock;
                                    }
                                }
                            }
                        }
                        skuprice.ImageUrls = imgs?.ToArray();
                        skuprice.ProductUrl = CaptureProduct.CaptureUrl;
                        skuPrices.Add(skuprice);
                    }
                }
                else
                {
                    // With several chosen attributes, every combination of their chosen values
                    // becomes a SKU: two attributes with 2 and 3 chosen values give 6 SKUs.
                    List<List<int>> all = new List<List<int>>();
                    foreach (var item in Matchs)
                    {
                        all.Add(Conversion(item.Choose.Count()));
                    }
                    var alls = AllCombinationsOf(all);
                    foreach (var item in alls)
                    {
                        List<string> vals = new List<string>();
                        List<LazadaAttribute> attributes = new List<LazadaAttribute>();
                        var skuPrice = new LazadaSkuPrice();
                        var imgs = new List<LazadaProImage>();
                        // For each combination, item[i] is the index of the chosen value of the
                        // i-th attribute, so the SKU gets one attribute per chosen match.
                        for (int i = 0; i < all.Count(); i++)
                        {
                            var index = item[i];
                            attributes.Add(new LazadaAttribute()
                            {
                                Label = Matchs[i].Lable,
                                AttrName = Matchs[i].Name,
                                AttrValue = Matchs[i].Choose[index].SelectedValue
                            });
                            // The captured values of all parts are pooled so a captured SKU can be
                            // matched against the whole combination.
                            vals.AddRange(Matchs[i].Choose[index].Value.Split(',').ToList());
                            // Images are taken from the chosen values, each URL at most once per
                            // SKU.
                            if (!string.IsNullOrWhiteSpace(Matchs[i].Choose[index].Image) && imgs.FirstOrDefault(o => o.ImageUri == Matchs[i].Choose[index].Image) == null)
                            {
                                imgs.Add(new LazadaProImage(Matchs[i].Choose[index].Image));
                            }
                        }
                        skuPrice.Price = CaptureProduct.ProductPrice;
                        if (CaptureProduct.PriceSkuList != null)
                        {
                            foreach (var skuItem in CaptureProduct.PriceSkuList)
                            {
                                if (skuItem.SkuPropertyList.Count() == vals.Count())
                                {
                                    bool isOk = true;
                                    foreach (var propertie in skuItem.SkuPropertyList)
                                    {
                                        if (!vals.Contains(propertie.PropertyValueName))
                                        {
                                            isOk = false;
                                            break;
                                        }
                                    }
                                    if (isOk)
                                    {
                                        // Here the first matching captured SKU sets the price and
                                        // the loop stops; seller SKU and stock are not copied in
                                        // this branch.
                                        skuPrice.Price = skuItem.Price == 0 ? skuItem.ActivityPrice : skuItem.Price;
                                        break;
                                    }
                                }
                            }
                        }
                        #region 假数据展示
                        // Quantity and availability are fixed at 9999 for every combination.
                        skuPrice.Available = 9999;
                        skuPrice.Quantity = 9999;
                        #endregion
                        skuPrice.ImageUrls = imgs?.ToArray();
                        skuPrice.ProductUrl = CaptureProduct.CaptureUrl;
                        skuPrice.SkuAttributes = new System.Collections.ObjectModel.ReadOnlyCollection<LazadaAttribute>(attributes);
                        skuPrices.Add(skuPrice);
                    }
                }
                // Replaces any SKU prices from an earlier call.
                ProductConvert.SkuPrices = new System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice>(skuPrices);
                if (Matchs.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in Matchs)
                    {
                        List<LazadaAttribute> attrs = new List<LazadaAttribute>();
                        if (item.Values.IsEmptyAndGreaterThanZero())
                        {
                            // The source name is the Filter property names sorted and joined by
                            // commas, so Filter [Size, Color] is stored as "Color,Size", the form
                            // ThirdNext splits on.
                            CaptureAttrMapping match = new CaptureAttrMapping
                            {
                                TargeAttrName = item.Lable,
                                SourceAttrName = string.Join(",", item.Filter.OrderBy(o => o.PropertyName).Select(o => o.PropertyName).ToArray())
                            };

                            match.CaptureAttrValueMappings = new List<CaptureAttrValueMapping>();
                            foreach (var vItem in item.Values)
                            {
                                // Values with no target value selected are left out of both the
                                // saved attribute list and the mapping.
                                if (!string.IsNullOrWhiteSpace(vItem.SelectedValue))
                                {
                                    attrs.Add(new LazadaAttribute
                                    {
                                        AttrName = vItem.Value,
                                        AttrValue = vItem.SelectedValue
                                    });
                                    match.CaptureAttrValueMappings.Add(new CaptureAttrValueMapping()
                                    {
                                        CustomImage = vItem.Image,
                                        SourceAttrValueName = vItem.Value,
                                        TargeAttrValueName = vItem.SelectedValue
                                    });
                                }
                            }
                            // A mapping is added only when it holds at least one value pair, which
                            // happens only when some value has a target selected.
                            if (match.CaptureAttrValueMappings.IsEmptyAndGreaterThanZero())
                            {
                                CaptureSkuMappings.Add(match);
                            }
                        }
                        // Saves the selected pairs under category, label and the sorted name key,
                        // which ThirdNext reads back through ReadAttributeName and
                        // ReadAttributeValue.
                        _productCategoryBLL.SaveAttribute(ProductConvert.CategoryId, item.Lable, string.Join(",", item.Filter.OrderBy(o => o.PropertyName).Select(o => o.PropertyName).ToArray()), attrs);
                    }
                }
            }
            else
            {
                // With no chosen attributes, one SKU is made at the product price, or at the first
                // captured SKU's price when the capture reports SKU prices.
                var skuPrice = new LazadaSkuPrice();
                List<LazadaSkuPrice> skuPrices = new List<LazadaSkuPrice>();
                skuPrice.Price = CaptureProduct.ProductPrice;
                if (CaptureProduct.PriceSkuList.IsEmptyAndGreaterThanZero())
                {
                    skuPrice.Price = CaptureProduct.PriceSkuList.FirstOrDefault().Price;
                }
                skuPrice.Available = 9999;
                skuPrice.Quantity = 9999;
                skuPrices.Add(skuPrice);
                ProductConvert.SkuPrices = new System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice>(skuPrices);
            }

        }
        /// <summary>
        /// Returns the indexes 0 to a-1: Conversion(3) gives [0, 1, 2], and zero or a negative
        /// count gives an empty list.
        /// </summary>
        public static List<int> Conversion(int a)
        {
            List<int> b = new List<int>();
            for (int i = 0; i < a; i++)
            {
                b.Add(i);
            }
            return b;
        }
        /// <summary>
        /// Returns the Cartesian product of the sets, one list per combination with one element
        /// from each set in set order. At least one set is required, since sets[0] is read
        /// directly; any empty set makes the result empty.
        /// </summary>
        public static List<List<T>> AllCombinationsOf<T>(List<List<T>> sets)
        {
            var combinations = new List<List<T>>();

            foreach (var value in sets[0])
                combinations.Add(new List<T> { value });

            foreach (var set in sets.Skip(1))
                combinations = AddExtraSet(combinations, set);

            return combinations;
        }
        /// <summary>
        /// Extends each existing combination with each value of the new set. Values vary in the
        /// outer loop, so [[0],[1]] extended by [0,1,2] gives [0,0],[1,0],[0,1],[1,1],[0,2],[1,2].
        /// </summary>
        private static List<List<T>> AddExtraSet<T>(List<List<T>> combinations, List<T> set)
        {
            return
                (from value in set
                 from combination in combinations
                 select new List<T>(combination) { value })
                .ToList();
        }
        /// <summary>
        /// 设置模板值
        /// </summary>
        /// <param name="templateName"></param>
        public void SetProductBasicInfo(string templateName)
        {
            // Finds the saved template by its file name; when none matches, the current Template
            // is left unchanged.
            ProductTemplate productTemplate = BasicTemplateBLL.BasisItems.FirstOrDefaultForThread(s => s.FileName == templateName);
            if (productTemplate != null)
            {
                // Only category id and brand are copied; CategoryName keeps its current value.
                Template.CategoryID = productTemplate.CategoryID;
                Template.Brand = productTemplate.Brand;
            }
        }
        /// <summary>
        /// 基础数据删除
        /// </summary>
        /// <param name="id"></param>
        public void DeleteFilterFile(Guid id)
        {
            try
            {
                // Any exception from the delete reaches the caller.
                BasicTemplateBLL.DeleteInfo(id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves the draft to each target shop, or to CurrentShop alone. Every SKU price is
        /// converted from USD to the shop's currency before a save and set back afterwards, so the
        /// draft keeps its USD prices.
        /// </summary>
        internal void SaveProdcut()
        {
            // LocalId is reset to 0 before saving.
            ProductConvert.LocalId = 0;
            if (OnlineShops.Length > 1)
            {
                foreach (var item in OnlineShops)
                {
                    // A fresh mapping is built for each shop's site, then given the template's
                    // category and the attribute and SKU mappings from ThirdConvrt and
                    // FourthConvrt.
                    ProductConvert.CaptureMappingInfo = MappingManager.GetMapping(new MappingModel
                    {
                        SourceProductInfo = CaptureProduct,
                        TargePlatFormType = PlatFormType.Lazada,
                        TargetSite = item.ShopSite
                    });

                    ProductConvert.CaptureMappingInfo.TargeCategoryId = Template.CategoryID;
                    ProductConvert.CaptureMappingInfo.TargeCategoryName = Template.CategoryName;
                    ProductConvert.CaptureMappingInfo.CaptureAttrMappings = CaptureAttrMappings;
                    ProductConvert.CaptureMappingInfo.CaptureSkuMappings = CaptureSkuMappings;

                    // Holds the USD prices in SKU order so they can be put back after this shop's
                    // save.
                    List<double> list = new List<double>();
                    if (ProductConvert.SkuPrices.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var p in ProductConvert.SkuPrices)
                        {
                            list.Add(p.Price);
                            // Rounded to two decimals: a 10 USD price is converted for this shop
                            // and then set back to 10 before the next shop is processed.
                            p.Price = RateHelper.Current.GetRateConverPrice(p.Price, "USD", item.ToCurrency()).ToRound(2);
                        }
                    }

                    _productBLL.SaveDrafBoxByShop(ProductConvert,item);
                    if (ProductConvert.SkuPrices.IsEmptyAndGreaterThanZero())
                    {
                        // Restored by index, which relies on SkuPrices keeping the same order
                        // during the save.
                        for (int i = 0; i < ProductConvert.SkuPrices.Count(); i++)
                        {
                            ProductConvert.SkuPrices[i].Price = list[i];
                        }
                    }
                }
                // The count in the message is fixed at 1 and all shop nicknames are listed. This
                // path does not upload an import record.
                MessageBoxHelper.ShowMessage(string.Format("已成功导入{0}个产品到{1}店铺，请至该店铺进行查看",1, string.Join(",", OnlineShops.Select(o=>o.Nickname).ToList())));
            }
            else
            {
                // Single-shop path: the mapping uses CurrentShop's site.
                ProductConvert.CaptureMappingInfo = MappingManager.GetMapping(new MappingModel
                {
                    SourceProductInfo = CaptureProduct,
                    TargePlatFormType = PlatFormType.Lazada,
                    TargetSite = CurrentShop.ShopSite
                });

                ProductConvert.CaptureMappingInfo.TargeCategoryId = Template.CategoryID;
                ProductConvert.CaptureMappingInfo.TargeCategoryName = Template.CategoryName;
                ProductConvert.CaptureMappingInfo.CaptureAttrMappings = CaptureAttrMappings;
                ProductConvert.CaptureMappingInfo.CaptureSkuMappings = CaptureSkuMappings;
                List<double> list = new List<double>();
                if (ProductConvert.SkuPrices.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in ProductConvert.SkuPrices)
                    {
                        // Prices are converted in place and restored from list after saving, so
                        // running the save again converts from the original USD prices.
                        list.Add(item.Price);
                        item.Price = RateHelper.Current.GetRateConverPrice(item.Price, "USD",CurrentShop.ToCurrency()).ToRound(2);
                    }
                }
                // The USD prices are put back whatever the result, and the import record and
                // message follow only when the save reports success.
                bool isSaved = _productBLL.SaveDraftBox(ProductConvert);
                for (int i = 0; i < list.Count; i++)
                {
                    ProductConvert.SkuPrices[i].Price = list[i];
                }
                if (isSaved)
                {
                    // Records the capture's local id as imported for the current shop.
                    CaptureBLL.CreateInstance(this.CurrentShop).UploadImportRecord(new int[] { CaptureProduct.ProductLocalId });
                    MessageBoxHelper.ShowMessage(string.Format("已成功导入{0}个产品到{1}店铺，请至该店铺进行查看", 1, CurrentShop.Nickname));
                }
            }
        }
        /// <summary>
        /// 所有图片移除
        /// </summary>
        /// <param name="images"></param>
        public void RemoveImage(LazadaProImage[] images)
        {
            // Removes each given image from the selected list; images not in the list are passed
            // to RemoveForThread like the others.
            foreach (LazadaProImage item in images)
            {
                Images.RemoveForThread(item);
            }
        }
        /// <summary>
        /// 主图的添加
        /// </summary>
        /// <param name="newImages"></param>
        internal void SetMianImage(LazadaProImage[] newImages)
        {
            try
            {
                foreach(LazadaProImage img in newImages)
                {
                    // Images are compared by URI, so adding an image already shown under another
                    // object does not add it twice.
                    if (!Images.Contains(m => m.ImageUri == img.ImageUri))
                    {
                        Images.AddForThread(img);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 保存为产品基础数据
        /// </summary>
        /// <param name="templateName"></param>
        public void SaveAsProductBasisData(string templateName)
        {
            // A blank name defaults to the Chinese name of the template's category; an unknown
            // category stops with a message and nothing is saved.
            if (string.IsNullOrWhiteSpace(templateName))
            {
                var category = _productCategoryBLL.SelectCategory(Template.CategoryID).FirstOrDefault();
                if (category != null)
                {
                    templateName = category.CategoryCnName;
                }
                else
                {
                    MessageBoxHelper.ShowMessage("类目无效");
                    return;
                }
            }
            // The placeholder "请选择" is cleared so the dialog opens with an empty name.
            templateName = templateName == "请选择" ? "" : templateName;
            // Cancelling the dialog saves nothing; on confirm, templateName holds the name the
            // user entered.
            if (InputDialog.ShowInputDialog("请输入产品模板名称", ref templateName))
            {
                ProductTemplate templateInfo = GetProductBasicInfo();
                templateInfo.FileName = templateName;
                // When saving fails, the dialog is shown again with the entered name, and this
                // repeats until a save succeeds or the user cancels.
                if (!BasicTemplateBLL.SaveData(templateInfo))
                {
                    SaveAsProductBasisData(templateName);
                }
            }
        }
        /// <summary>
        /// 获取产品基础信息
        /// </summary>
        /// <returns></returns>
        internal ProductTemplate GetProductBasicInfo()
        {
            // Returns a new template with the current category and brand, so the saved object is
            // separate from the live Template.
            return new ProductTemplate
            {
                CategoryID = Template.CategoryID,
                CategoryName = Template.CategoryName,
                Brand = Template.Brand
            };
        }

        public void SaveBasicInfo()
        {
            try
            {
                // Stores the current Template as JSON under the key the constructor reads on
                // startup; failures are swallowed.
                SettingBLL.CreateInstance().SaveSetting(SettingKeys.LazadaBasicData, JsonConvert.SerializeObject(Template));
            }
            catch { }
        }

        private bool _isWaiting;
        /// <summary>
        /// Set while TranslateAli or SecondData is working, and cleared when each finishes.
        /// </summary>
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }
        private string _waitMessage;

        /// <summary>
        /// Text shown during the wait; it is set to an empty string when the wait ends.
        /// </summary>
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }
    }
}
