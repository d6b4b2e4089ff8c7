/*
 * Turns one captured source product into a ShopeeProduct draft, lets the user map captured
 * attributes and SKU properties onto the target category, and saves the draft for one or several
 * shops. The constructor loads the stored ShopeeSetting and default basis info, converts the
 * capture with ConvertData and builds the image lists. InitDatas loads the category and its
 * attributes and proposes attribute matches in PropertyOptions. execute turns the chosen matches
 * into product attributes and stored mappings and rebuilds the two-level SKU grouping. Save
 * expands that grouping into priced variations, applies settings through MerchantCode in the
 * single-shop case, converts USD prices and writes the draft. All of these steps edit the one
 * ShopeeProductConvert instance and use BLL objects created for the first shop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.BLL;
using JSON.GTA.BasicLibrary;

using System.Text.RegularExpressions;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Views;
using JSON.GTA.Utilities;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.CaptureData;
using Newtonsoft.Json;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopee.ViewModel
{
    /// <summary>
    /// Implements INotifyPropertyChanged for binding, and IDataErrorInfo so the bound view can flag
    /// a missing SelectBasisInfo.
    /// </summary>
    public class CollectASingleViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// _productCategoryBLL and _productBLL are created once in the constructor for the first
        /// shop in toShops. Every category, attribute and mapping lookup below goes through them,
        /// even when several shops are targeted.
        /// </summary>
        private ProductCategoryBLL _productCategoryBLL;
        private ProductBLL _productBLL;
        /// <summary>
        /// Every shop the draft is saved to; Save branches on whether there is more than one.
        /// </summary>
        public OnlineShop[] OnlineShops;
        /// <summary>
        /// Step labels for the capture screen; the constructor selects the first one as
        /// CaptureDataSelect.
        /// </summary>
        private string[] _captureData = new string[] { "编辑基本信息", "设置系统属性", "设置规格属性" };

        /// <summary>
        /// Deserialized from the stored setting in the constructor and left null when nothing is
        /// stored. Each use below checks for null before reading it.
        /// </summary>
        private ShopeeSetting ShopeeSetting;

        private string _captureDataSelect;
        public OnlineShop CurrentShop { get; private set; }
        /// <summary>
        /// Holds only New and USED; the constructor uses the first entry as the default condition.
        /// </summary>
        public ProductConditionType[] Conditions { get; private set; }
        public String[] CaptureDatas
        {
            get
            {
                return _captureData;
            }
            set
            {
                // The change event is raised only when a different array instance is assigned.
                if (_captureData != value)
                {
                    _captureData = value;
                    OnPropertyChanged("CaptureDatas");
                }
            }
        }

        public String CaptureDataSelect
        {
            get
            {
                return _captureDataSelect;
            }
            set
            {
                if (_captureDataSelect != value)
                {
                    _captureDataSelect = value;
                    OnPropertyChanged("CaptureDataSelect");
                }
            }
        }

        /// <summary>
        /// Runs the translation of ShopeeProductConvert from English to zh through ThreadProxy and
        /// shows the wait overlay meanwhile. The completion callback only resets the wait state.
        /// </summary>
        public void TranslateAli()
        {
            this.IsWaiting = true;
            this.WaitMessage = "正在翻译...";
            ThreadProxy.Execute(() =>
            {
                new TranslatorBLL().Translate(this.ShopeeProductConvert, LanguagesEnum.English, LanguagesEnum.zh);

            }, result =>
            {
                this.IsWaiting = false;
                this.WaitMessage = string.Empty;
            });
        }

        /// <summary>
        /// Collects every image URL of OldProduct into AllImages: main images, then detail images,
        /// then per-SKU property images. Only the SKU images are checked against what was already
        /// added, so a URL present in both the main and detail lists appears twice. It reads
        /// OldProduct, so it must run after OldProduct is set.
        /// </summary>
        private void GetAllImage()
        {
            List<string> allImage = new List<string>();
            if (OldProduct.ProductImg != null)
            {
                allImage.AddRange(OldProduct.ProductImg);
            }
            if (OldProduct.DeteilImage != null)
            {
                allImage.AddRange(OldProduct.DeteilImage);
            }
            if (OldProduct.PriceSkuList != null)
            {
                foreach (var item in OldProduct.PriceSkuList)
                {
                    if (item.SkuPropertyList != null && item.SkuPropertyList.Count() > 0)
                    {
                        foreach (var o in item.SkuPropertyList)
                        {
                            if (o != null && !string.IsNullOrWhiteSpace(o.AttrValueImage))
                            {
                                if (!allImage.Contains(o.AttrValueImage))
                                    allImage.Add(o.AttrValueImage);
                            }
                        }
                    }
                }
            }
            // AllImages is replaced with a new collection rather than edited, so bindings are
            // notified through the property setter.
            this.AllImages = new ObservableCollection<ShopeeProImage>(this.GetImageImage(allImage.ToArray()));
        }

        /// <summary>
        /// toShops must hold at least one shop. First throws on an empty array, and the category,
        /// product and template BLLs are all bound to that first shop.
        /// </summary>
        public CollectASingleViewModel(CaptureProduct captureProduct, OnlineShop[] toShops)
        {
            // The stored Shopee settings are JSON. A blank value leaves ShopeeSetting null, which
            // switches off every settings-driven step in Save and MerchantCode.
            var setting = SettingBLL.CreateInstance().GetSetting(SettingKeys.ShopeeSetting);
            if (!string.IsNullOrWhiteSpace(setting))
            {
                ShopeeSetting = JsonConvert.DeserializeObject<ShopeeSetting>(setting);
            }
            this.OnlineShops = toShops;
            this.CurrentShop = toShops.First();
            this._productCategoryBLL = ProductCategoryBLL.CreateInstance(this.CurrentShop);
            this._productBLL = ProductBLL.CreateInstance(this.CurrentShop);
            this.CaptureDataSelect = CaptureDatas[0];
            this.Conditions = new ProductConditionType[] { ProductConditionType.New, ProductConditionType.USED };
            this.BasicTemplateBLL = BasicTemplateBLL.CreateInstance(this.CurrentShop);
            // A default instance is assigned before loading, so SelectBasisInfo is non-null here
            // even when no basis data is stored or the stored data fails to parse.
            this.SelectBasisInfo = new BasisProductConfigInfo();

            var data = SettingBLL.CreateInstance().GetSetting(SettingKeys.ProductBasisData);

            if (!string.IsNullOrWhiteSpace(data))
            {
                try
                {
                    this.SelectBasisInfo = JsonConvert.DeserializeObject<BasisProductConfigInfo>(data);
                }
                catch
                {
                    // If the stored JSON fails to deserialize, the default instance from above is
                    // kept and only its Condition is set to New.
                    this.SelectBasisInfo.Condition = this.Conditions[0];
                }
            }
            // ConvertData reads only its argument, so it does not depend on OldProduct, which is
            // assigned a few lines later.
            this.ShopeeProductConvert = this.ConvertData(captureProduct);
            // Sets the draft's condition to New as a default; InputProductBasisData or
            // MerchantCode may overwrite it later.
            this.ShopeeProductConvert.Condition = this.Conditions[0];
            // MainImages starts with only the capture's main images. AllImages, built next, is the
            // larger set of every image URL in the capture.
            this.MainImages = new ObservableCollection<ShopeeProImage>(this.GetImageImage(captureProduct.ProductImg));
            this.OldProduct = captureProduct;
            // Must follow the OldProduct assignment because GetAllImage reads OldProduct.
            this.GetAllImage();
        }

        public BasicTemplateBLL BasicTemplateBLL { get; private set; }

        /// <summary>
        /// Drives the wait overlay; TranslateAli and InitDatas set it around their work and clear
        /// it at the end.
        /// </summary>
        private bool _isWaiting = false;
        ///// <summary>
        ///// 获取或设置是否需要显示等待窗体
        ///// </summary>
        public bool IsWaiting
        {
            get
            {
                return this._isWaiting;
            }
            set
            {
                if (this._isWaiting != value)
                {
                    this._isWaiting = value;
                    this.OnPropertyChanged("IsWaiting");
                }
            }
        }

        private String _waitMessage;
        //获取或设置等待提示信息
        public String WaitMessage
        {
            get
            {
                return this._waitMessage;
            }
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }


        /// <summary>
        /// Wraps each URL in a ShopeeProImage. A null array yields an empty list instead of
        /// throwing, so a capture without main images gives an empty MainImages.
        /// </summary>
        public List<ShopeeProImage> GetImageImage(String[] images)
        {
            List<ShopeeProImage> imageList = new List<ShopeeProImage>();
            if (images != null)
            {
                foreach (var image in images)
                {
                    imageList.Add(new ShopeeProImage(image));
                }
            }
            return imageList;
        }

        private ObservableCollection<ShopeeProImage> _allImages;
        public ObservableCollection<ShopeeProImage> AllImages
        {
            get
            {
                return this._allImages;
            }
            set
            {
                if (this._allImages != value)
                {
                    this._allImages = value;
                    this.OnPropertyChanged("AllImages");
                }
            }
        }

        private ObservableCollection<ShopeeProImage> _mainImages;
        //获取或设置拍图主图
        public ObservableCollection<ShopeeProImage> MainImages
        {
            get
            {
                return this._mainImages;
            }
            set
            {
                if (this._mainImages != value)
                {
                    this._mainImages = value;
                    this.OnPropertyChanged("MainImages");
                }
            }
        }


        /// <summary>
        /// Pulls the src value of every img tag out of an HTML fragment. The pattern accepts
        /// double, single or no quotes and ends the URL at whitespace, a quote or an angle bracket;
        /// for example '&lt;img class=a src="x.jpg"/&gt;' yields x.jpg. Matching ignores case.
        /// </summary>
        public string[] GetHtmlImageUrlList(string sHtmlText)
        {
            // Empty input returns a one-element array holding an empty string, not an empty array.
            // ConvertData calls this only with non-blank detail text.
            if (string.IsNullOrEmpty(sHtmlText)) return new string[] { "" };
            Regex regImg = new Regex(@"<img\b[^<>]*?\bsrc[\s\t\r\n]*=[\s\t\r\n]*[""']?[\s\t\r\n]*(?<imgUrl>[^\s\t\r\n""'<>]+)[^<>]*?/?[\s\t\r\n]*>", RegexOptions.IgnoreCase);
            MatchCollection matches = regImg.Matches(sHtmlText);
            int i = 0;
            // The array is sized to the match count, so text without img tags gives an empty
            // array.
            string[] sUrlList = new string[matches.Count];
            foreach (Match match in matches)
            {
                sUrlList[i++] = match.Groups["imgUrl"].Value;
            }
            return sUrlList;
        }

        /// <summary>
        /// 数据转换
        /// </summary>
        protected ShopeeProduct ConvertData(CaptureProduct captureProduct)
        {
            // Copies the capture into a new ShopeeProduct. Any exception is shown in a message box
            // and the partly filled product is still returned, so the caller always gets a
            // non-null product.
            ShopeeProduct product = new ShopeeProduct();
            try
            {
                product.Subject = captureProduct.Subject;
                product.CategoryId = captureProduct.CategoryId;
                product.CategoryName = captureProduct.CategoryName;
                product.Images = GetImages(captureProduct.ProductImg.ToList());
                // Package dimensions go through ToString and double.Parse, and a zero is replaced
                // by 1. A capture with PackageHeigth 0 therefore yields PackageHeight 1, and the
                // weight follows the same zero-to-1 rule.
                product.PackageHeight = double.Parse(captureProduct.PackageHeigth.ToString()) == 0 ? 1 : double.Parse(captureProduct.PackageHeigth.ToString());
                product.PackageLength = double.Parse(captureProduct.PackageLength.ToString()) == 0 ? 1 : double.Parse(captureProduct.PackageLength.ToString());
                product.PackageWidth = double.Parse(captureProduct.PackageWidth.ToString()) == 0 ? 1 : double.Parse(captureProduct.PackageWidth.ToString());
                product.Weight = captureProduct.ProductWeight == 0 ? 1 : captureProduct.ProductWeight;
                // The description starts as the normal type. The detail HTML becomes one text
                // block with the tags stripped, followed by one image block for each img URL.
                product.DescriptionType = ProductDescriptionType.normal;
                if (!string.IsNullOrWhiteSpace(captureProduct.ProductDeteil))
                {
                    List<ExtendedDescriptionMode> extendedDescriptionModes = new List<ExtendedDescriptionMode>();
                    // Tags are removed with the simple pattern '<[^>]+>' and &nbsp; becomes a
                    // space, so '<p>Red&nbsp;cup</p>' becomes 'Red cup'. If only markup was
                    // present, no text block is added.
                    string deteil = Regex.Replace(captureProduct.ProductDeteil, "<[^>]+>", "").Replace("&nbsp;", " ");
                    if (!string.IsNullOrWhiteSpace(deteil))
                    {
                        extendedDescriptionModes.Add(new ExtendedDescriptionMode()
                        {
                            FieldType = DescrFieldType.Text,
                            Text = deteil
                        });
                    }
                    // The image URLs are read from the original HTML, not from the stripped text,
                    // so the tag removal above does not lose them.
                    var urls = GetHtmlImageUrlList(captureProduct.ProductDeteil);
                    if (urls.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in urls)
                        {
                            extendedDescriptionModes.Add(new ExtendedDescriptionMode()
                            {
                                FieldType = DescrFieldType.Image,
                                ImageUrl = item
                            });
                        }
                    }
                    product.DescriptionInfo =
                          new System.Collections.ObjectModel.ReadOnlyCollection<ExtendedDescriptionMode>(extendedDescriptionModes);
                }
                // The price is copied unchanged; Save treats it as USD when converting it to the
                // shop currency.
                product.Price = captureProduct.ProductPrice;

                // Fills SourceList from the capture URLs; a blank CaptureUrl leaves SourceList
                // unset.
                GetProductSouce(product, captureProduct);
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
            return product;
        }

        /// <summary>
        /// CaptureUrl may hold several URLs joined by '$$'. Empty pieces are dropped, and each
        /// remaining URL becomes one source. Its Title comes from the first domain in the check
        /// chain that the URL contains, otherwise from the display name of CaptureUrlType. The
        /// order of the checks matters only when a URL contains more than one of the listed
        /// domains.
        /// </summary>
        public static void GetProductSouce(ShopeeProduct aliProduct, CaptureProduct captureProduct)
        {

            if (!string.IsNullOrWhiteSpace(captureProduct.CaptureUrl))
            {
                string[] urls = captureProduct.CaptureUrl.Split(new string[] { "$$" }, StringSplitOptions.RemoveEmptyEntries);
                ShopeeProductSource[] shopeeProductSources = new ShopeeProductSource[urls.Count()];

                for (int i = 0; i < urls.Count(); i++)
                {
                    ShopeeProductSource model = new ShopeeProductSource();
                    if (urls[i].Contains("aliexpress.com"))
                    {
                        model.Title = "速卖通";
                    }
                    else if (urls[i].Contains("ebay.com"))
                    {
                        model.Title = "eBay";
                    }
                    else if (urls[i].Contains("taobao.com"))
                    {
                        model.Title = "淘宝";
                    }
                    else if (urls[i].Contains("tmall.com"))
                    {
                        model.Title = "天猫";
                    }
                    else if (urls[i].Contains("dhgate.com"))
                    {
                        model.Title = "敦煌";
                    }
                    else if (urls[i].Contains("1688.com"))
                    {
                        model.Title = "1688";
                    }
                    else if (urls[i].Contains("xiapibuy.com"))
                    {
                        model.Title = "Shopee";
                    }
                    else
                    {
                        model.Title = captureProduct.CaptureUrlType.GetDisplayName();
                    }

                    model.Uri = urls[i].ToString();
                    shopeeProductSources[i] = model;
                }
                aliProduct.SourceList = shopeeProductSources;
            }
        }

        /// <summary>
        /// NonSerialized keeps the handler list out of binary serialization of the view model.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Explicit accessors store the handlers in the NonSerialized field above.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged synchronously on whichever thread sets the property.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Joins the non-blank per-property errors. Only SelectBasisInfo is checked, so the result
        /// is either empty or that single message.
        /// </summary>
        public string Error
        {
            get
            {
                string[] errors = new string[] { this["SelectBasisInfo"] };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns a message only for SelectBasisInfo when it is null. Every other name or state
        /// returns an empty string, which IDataErrorInfo treats as valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "SelectBasisInfo" && SelectBasisInfo == null)
                {
                    return "请选择一项配置信息！";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The single draft that every step edits in place. ConvertData creates it, InitDatas and
        /// execute fill its attributes, and Save builds its variations and writes it to the draft
        /// box.
        /// </summary>
        private ShopeeProduct _shopeeProductConvert;
        //获取或设置转化请求的产品对象
        public ShopeeProduct ShopeeProductConvert
        {
            get
            {
                return this._shopeeProductConvert;
            }
            set
            {
                if (this._shopeeProductConvert != value)
                {
                    this._shopeeProductConvert = value;
                    this.OnPropertyChanged("ShopeeProductConvert");
                }
            }
        }

        /// <summary>
        /// The source capture. It is read for images, SKU price, code and stock lookups, and is
        /// passed to MappingManager when saving.
        /// </summary>
        private CaptureProduct _oldProduct;
        //获取或设置拍图产品数据
        public CaptureProduct OldProduct
        {
            get
            {
                return this._oldProduct;
            }
            set
            {
                if (this._oldProduct != value)
                {
                    this._oldProduct = value;
                    this.OnPropertyChanged("OldProduct");
                }
            }
        }

        public CallBackDetailTemplates DetailTemplateCallBack { get; set; }

        /// <summary>
        /// Category attributes loaded in GetProductProperty, which turns them into
        /// AttributeOptions.
        /// </summary>
        private ProductAttr[] productAttributes { get; set; }

        /// <summary>
        /// Filled by InitDatas from the capture's category properties, one single-value variation
        /// attribute per named property.
        /// </summary>
        private List<ShopeeVariationAttr> productPropertyList;

        /// <summary>
        /// Result of GatherShopeeVariationAttrs. Verify and Save dereference it, so execute, which
        /// calls GatherShopeeVariationAttrs, must have run first or they throw on null.
        /// </summary>
        private GatherShopeeVariationAttr _gatherShopeeVariationAttrss;

        public GatherShopeeVariationAttr GatherShopeeVariationAttrss
        {
            get
            {
                return _gatherShopeeVariationAttrss;
            }
            private set
            {
                if (this._gatherShopeeVariationAttrss != value)
                {
                    this._gatherShopeeVariationAttrss = value;
                    this.OnPropertyChanged("GatherShopeeVariationAttrss");
                }
            }
        }


        /// <summary>
        /// One entry per captured attribute name, built by initDatas with a proposed target
        /// attribute. execute reads the selected options back from it.
        /// </summary>
        private List<PropertyOptionsAttr> _propertyOptions;

        public List<PropertyOptionsAttr> PropertyOptions
        {
            get { return _propertyOptions; }
            private set
            {
                if (this._propertyOptions != value)
                {
                    this._propertyOptions = value;
                    this.OnPropertyChanged("PropertyOptions");
                }
            }
        }


        private List<AttributeOption> _valueOptions;
        public List<AttributeOption> ValueOptions
        {
            get { return _valueOptions; }
            set
            {
                if (this._valueOptions != value)
                {
                    this._valueOptions = value;
                    this.OnPropertyChanged("ValueOptions");
                }
            }
        }


        /// <summary>
        /// Target attribute choices built from productAttributes. initDatas uses the first entry as
        /// the fallback, so the list must be non-empty whenever a name has no match.
        /// </summary>
        public List<AttributeOption> AttributeOptions { get; private set; }


        /// <summary>
        /// Holds a visibility name as text. initDatas switches it to Visible when no attribute
        /// matches could be proposed.
        /// </summary>
        private string _isShowMatch = "Collapsed";

        public string IsShowMatch
        {
            get
            {
                return _isShowMatch;
            }
            set
            {
                if (_isShowMatch != value)
                {
                    _isShowMatch = value;
                    OnPropertyChanged("IsShowMatch");
                }
            }
        }

        /// <summary>
        /// Deletes a stored basis template by id through BasicTemplateBLL; exceptions propagate to
        /// the caller.
        /// </summary>
        public void DeleteFilterFile(Guid id)
        {
            try
            {
                BasicTemplateBLL.DeleteInfo(id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Set by InitDatas from the converted product's category id. GetProductProperty reads it,
        /// so initDatas runs only after it is assigned.
        /// </summary>
        public ProductCategory Category { get; private set; }

        /// <summary>
        /// Entry point for attribute matching. It first seeds VariationAttr from the capture's
        /// category properties, then loads the category and the matching proposals. Errors,
        /// including a missing category, are shown in a message box instead of being thrown, and
        /// the wait state is cleared in finally in every case.
        /// </summary>
        public void InitDatas()
        {
            IsWaiting = true;
            WaitMessage = "正在初始化数据...";
            try
            {
                productPropertyList = new List<ShopeeVariationAttr>();
                if (OldProduct.CagegoryProperty != null)
                {
                    foreach (var item in OldProduct.CagegoryProperty)
                    {
                        // Each category property becomes a variation attribute with exactly one
                        // value, which initDatas relies on when it reads Values[0].
                        if (item.PropertyName != null)
                            productPropertyList.Add(new ShopeeVariationAttr
                            {
                                Name = item.PropertyName,
                                Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]{
                                      new VariationValue{ Value=item.PropertyValueName}})
                            });
                    }
                    // When no property had a name, VariationAttr is left as it was.
                    if (productPropertyList != null && productPropertyList.Count > 0)
                    {
                        ShopeeProductConvert.VariationAttr =
                              new System.Collections.ObjectModel.ReadOnlyCollection<ShopeeVariationAttr>(productPropertyList);
                    }
                }

                // SelectCategory takes an array of ids; only the first result is used.
                Category = _productCategoryBLL.SelectCategory(new long[] { this.ShopeeProductConvert.CategoryId }).FirstOrDefault();
                if (Category == null)
                {
                    // Thrown only to reach the catch below, which shows the message and skips the
                    // attribute loading.
                    throw new InvalidOperationException("没有类目！请刷新类目");
                }
                initDatas();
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

        /// <summary>
        /// Groups the VariationAttr values by name, then looks up a stored target mapping for each
        /// name. For example, Color=Red, Color=Blue and Size=M give {Color:[Red,Blue], Size:[M]},
        /// and the mapping lookup for Color uses only its first value, Red.
        /// </summary>
        private void initDatas()
        {
            try
            {
                // Attributes for Category are loaded first because every branch below picks from
                // AttributeOptions.
                GetProductProperty();
                Dictionary<string, List<String>> productAttrValus = new Dictionary<string, List<string>>();
                if (ShopeeProductConvert.VariationAttr != null)
                {
                    foreach (var item in ShopeeProductConvert.VariationAttr)
                    {
                        List<string> values;
                        if (!productAttrValus.TryGetValue(item.Name, out values))
                        {
                            values = new List<string>();
                            productAttrValus.Add(item.Name, values);
                        }
                        // A value repeated under one name is kept once. Only the first value of
                        // each attribute is read, which matches the single-value entries InitDatas
                        // builds.
                        if (!values.Contains(item.Values[0].Value))
                            values.Add(item.Values[0].Value);
                    }
                }
                List<PropertyOptionsAttr> objProperty = new List<PropertyOptionsAttr>();
                foreach (var name in productAttrValus)
                {
                    var shopee = _productCategoryBLL.SelectMapping(ShopeeProductConvert.CategoryId, name.Key, name.Value[0]);

                    // With no stored mapping, or one without a country site, the option whose name
                    // equals the captured name is used, otherwise the first option.
                    if (shopee == null || shopee.CountrySite == null)
                    {

                        var attrOption = AttributeOptions.FirstOrDefault(o => o.Name == name.Key);
                        if (attrOption == null)
                        {
                            objProperty.Add(new PropertyOptionsAttr(ShopeeProductConvert.CategoryId, name.Key, name.Value, this.AttributeOptions[0], null));
                        }
                        else
                        {
                            objProperty.Add(
                              new PropertyOptionsAttr(ShopeeProductConvert.CategoryId, name.Key, name.Value, attrOption, null)
                              );
                        }
                    }
                    else
                    {
                        // With a stored mapping, the option with the mapped target id is used,
                        // together with a one-entry dictionary from the first captured value to
                        // the stored target value. If no option has that id, the first option is
                        // used without a dictionary.
                        var item = this.AttributeOptions.FirstOrDefault(o => o.Id == shopee.TargetAttrId);
                        if (item == null)
                        {
                            objProperty.Add(new PropertyOptionsAttr(ShopeeProductConvert.CategoryId, name.Key, name.Value, this.AttributeOptions[0], null));
                        }
                        else
                        {
                            Dictionary<string, string> dic = new Dictionary<string, string>();
                            dic.Add(name.Value[0], shopee.TargetAttrValue);
                            objProperty.Add(
                                  new PropertyOptionsAttr(ShopeeProductConvert.CategoryId, name.Key, name.Value, item, dic));
                        }
                    }
                }

                this.PropertyOptions = objProperty;
                // IsShowMatch becomes Visible only when no captured attribute names were found.
                if (this.PropertyOptions == null || this.PropertyOptions.Count == 0)
                    IsShowMatch = "Visible";

            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Loads the attributes of Category and maps them to AttributeOptions. Category must be
        /// non-null, which InitDatas checks before calling initDatas.
        /// </summary>
        private void GetProductProperty()
        {
            productAttributes = _productCategoryBLL.GetAttrs(this.Category.CategoryId, false);
            AttributeOptions = new AttributeOption().Mapping(productAttributes);
        }

        /// <summary>
        /// Removes each given image from MainImages through RemoveForThread.
        /// </summary>
        public void RemoveImage(ShopeeProImage[] images)
        {
            foreach (var item in images)
            {
                this.MainImages.RemoveForThread(item);
            }
        }

        /// <summary>
        /// Adds only images whose ImageUri is not yet in MainImages, so picking the same URL twice
        /// leaves one entry. Images are compared by URI, not as objects.
        /// </summary>
        public void SetMianImage(ShopeeProImage[] images)
        {
            try
            {
                foreach (var img in images)
                {
                    if (!this.MainImages.Contains(m => m.ImageUri == img.ImageUri))
                    {
                        this.MainImages.AddForThread(img);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Default listing settings (category, logistics, shipping days, pre-order, condition and
        /// the description image rule). InputProductBasisData applies them to the draft and
        /// SaveBasicInfo persists them.
        /// </summary>
        private BasisProductConfigInfo _selectBasisInfo;
        public BasisProductConfigInfo SelectBasisInfo
        {
            get
            {
                return _selectBasisInfo;
            }
            set
            {
                if (_selectBasisInfo != value)
                {
                    _selectBasisInfo = value;
                    this.OnPropertyChanged("SelectBasisInfo");
                }
            }
        }

        /// <summary>
        /// Stores SelectBasisInfo as JSON under ProductBasisData, the key the constructor reads
        /// back; any failure is ignored.
        /// </summary>
        public void SaveBasicInfo()
        {
            try
            {
                SettingBLL.CreateInstance().SaveSetting(SettingKeys.ProductBasisData, JsonConvert.SerializeObject(SelectBasisInfo));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Overwrites category, logistics, ship days, pre-order flag and condition on the given
        /// product from SelectBasisInfo. With JustText it also keeps only the text blocks of the
        /// description. It returns the same instance it was given and changes nothing when
        /// SelectBasisInfo is null.
        /// </summary>
        public ShopeeProduct InputProductBasisData(ShopeeProduct shopeeProduct)
        {
            if (SelectBasisInfo != null)
            {
                if (shopeeProduct.CategoryId != SelectBasisInfo.CategoryID)
                {
                    shopeeProduct.CategoryId = this.SelectBasisInfo.CategoryID;
                }
                shopeeProduct.Logistics = this.SelectBasisInfo.Logistics;
                shopeeProduct.ShipToDays = this.SelectBasisInfo.ShipToDays;
                shopeeProduct.IsPreorder = this.SelectBasisInfo.IsPreorder;
                shopeeProduct.Condition = this.SelectBasisInfo.Condition;

                // For example, a description made of a text block and two image blocks keeps only
                // the text block.
                if (SelectBasisInfo.IsRetainDescImg == DescRetainType.JustText && shopeeProduct.DescriptionInfo.IsEmptyAndGreaterThanZero())
                {
                    var newExtendedDescriptionModes = shopeeProduct.DescriptionInfo.Where(s => s.FieldType == DescrFieldType.Text);
                    shopeeProduct.DescriptionInfo =
                        new System.Collections.ObjectModel.ReadOnlyCollection<ExtendedDescriptionMode>(newExtendedDescriptionModes?.ToList());
                }
            }
            return shopeeProduct;
        }

        /// <summary>
        /// Wraps each URL in a ShopeeProImage; ConvertData passes the capture's main images.
        /// </summary>
        private ShopeeProImage[] GetImages(List<String> listStr)
        {
            List<ShopeeProImage> imageList = new List<ShopeeProImage>();
            foreach (var item in listStr)
            {
                imageList.Add(new ShopeeProImage(item));
            }
            return imageList.ToArray();
        }

        /// <summary>
        /// Applies the basis info to ShopeeProductConvert in place; the returned reference is the
        /// same object, so it is not kept.
        /// </summary>
        public void MainImageOperation()
        {
            ShopeeProduct shop = this.ShopeeProductConvert;
            InputProductBasisData(shop);
        }

        /// <summary>
        /// Builds the SKU grouping from the capture's FilterSkuPropertys. Each property becomes a
        /// variation attribute whose comma-separated value names become its values, and the image
        /// of a matching PriceSkuList entry is attached when one exists. Stored level mappings then
        /// fill SelectItem1 and SelectItem2.
        /// </summary>
        public void GatherShopeeVariationAttrs()
        {
            var gather = new GatherShopeeVariationAttr();

            if (this.OldProduct.FilterSkuPropertys != null)
            {
                List<ShopeeVariationAttr> listAttrs = new List<ShopeeVariationAttr>();
                foreach (var item in this.OldProduct.FilterSkuPropertys)
                {
                    List<VariationValue> values = new List<VariationValue>();
                    // 'Red,Blue' gives two values, Red and Blue. The split does not trim, so 'Red,
                    // Blue' gives ' Blue' with its leading space.
                    foreach (var ayitem in item.PropertyValueName.Split(','))
                    {
                        VariationValue value = new VariationValue();
                        value.Value = ayitem;
                        // Finds the first PriceSkuList entry that has a property with this name
                        // and value and takes that property's AttrValueImage. A miss gives null,
                        // and then no custom image is set.
                        var id = this.OldProduct.PriceSkuList.FirstOrDefault(o => o.SkuPropertyList?.FirstOrDefault(i => i?.PropertyName == item.PropertyName && i.PropertyValueName == ayitem) != null)?
                            .SkuPropertyList.FirstOrDefault(a => a.PropertyName == item.PropertyName && a.PropertyValueName == ayitem).AttrValueImage;
                        if (!string.IsNullOrWhiteSpace(id))
                        {
                            // Repeats the same lookup to build the image, so it yields the same
                            // URL as id above.
                            value.CustomImage = new ShopeeProImage(this.OldProduct.PriceSkuList
                                .FirstOrDefault(o => o.SkuPropertyList?.FirstOrDefault(i => i?.PropertyName == item.PropertyName && i.PropertyValueName == ayitem) != null)
                                .SkuPropertyList.FirstOrDefault(a => a.PropertyName == item.PropertyName && a.PropertyValueName == ayitem)
                                .AttrValueImage);

                        }
                        values.Add(value);
                    }

                    var attr = new ShopeeVariationAttr()
                    {
                        Name = item.PropertyName,
                        Values = new ReadOnlyCollection<VariationValue>(values)
                    };
                    listAttrs.Add(attr);
                }

                gather.ShopeeVariationAttr = listAttrs;
            }

            // The level mappings are consulted only for gathered attributes.
            // gather.ShopeeVariationAttr stays unset when FilterSkuPropertys is null.
            if (gather.ShopeeVariationAttr.IsEmptyAndGreaterThanZero())
            {
                //读取规格一的匹配数据
                var mappingList = _productCategoryBLL.GethopeeProductMapping(ShopeeProductConvert.CategoryId, "1", this._productCategoryBLL.CountriesCode);
                // Each stored mapping string is a comma list of attribute names. The first string
                // that names at least one gathered attribute decides SelectItem1; for example
                // 'Color,Style' with gathered Color and Size selects [Color].
                if (mappingList.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in mappingList)
                    {
                        List<ShopeeVariationAttr> attr1 = new List<ShopeeVariationAttr>();
                        foreach (var item1 in gather.ShopeeVariationAttr)
                        {
                            if (item.Split(',').Contains(item1.Name))
                            {
                                attr1.Add(item1);
                            }
                        }
                        if (attr1.IsEmptyAndGreaterThanZero())
                        {
                            gather.SelectItem1 = attr1.ToArray();
                            break;
                        }
                    }
                }

                //读取规格二的匹配数据
                var mappingList1 = _productCategoryBLL.GethopeeProductMapping(ShopeeProductConvert.CategoryId, "2", this._productCategoryBLL.CountriesCode);
                // Level two is chosen the same way and independently, so one attribute can end up
                // in both SelectItem1 and SelectItem2. Save reports that as a duplicate.
                if (mappingList1.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in mappingList1)
                    {
                        List<ShopeeVariationAttr> attr2 = new List<ShopeeVariationAttr>();
                        foreach (var item1 in gather.ShopeeVariationAttr)
                        {
                            if (item.Split(',').Contains(item1.Name))
                            {
                                attr2.Add(item1);
                            }
                        }
                        if (attr2.IsEmptyAndGreaterThanZero())
                        {
                            gather.SelectItem2 = attr2.ToArray();
                            break;
                        }
                    }
                }
            }
            // Assigned last, so the change notification carries the finished grouping.
            GatherShopeeVariationAttrss = gather;
        }

        /// <summary>
        /// Lookup that TranslationText consults before calling the translator.
        /// </summary>
        private Dictionary<string, string> TranslationDatas = new Dictionary<string, string>();

        /// <summary>
        /// Turns PropertyOptions into product attributes and stored mappings. Options whose
        /// selected option Id is -1 are instead listed as 'name: values' lines at the top of the
        /// description. It also rebuilds the SKU grouping and clears CaptureAttrMappings first, so
        /// running it twice does not duplicate entries.
        /// </summary>
        public void execute()
        {
            CaptureAttrMappings.Clear();
            this.GatherShopeeVariationAttrs();
            if (this.PropertyOptions != null)
            {
                List<ShopeeProductMapping> attMapp = new List<ShopeeProductMapping>();
                List<string> noAttrNames = new List<string>();
                List<ShopeeAttribute> attrs = new List<ShopeeAttribute>();
                foreach (var item in PropertyOptions)
                {
                    // Options with no value choices never produce an attribute; they are listed in
                    // the description only when their selected option id is -1.
                    if (item.ValueOptions == null || item.ValueOptions.Count() <= 0)
                    {
                        if (item.SelectedAttributeOption.Id == -1)
                        {
                            noAttrNames.Add(item.Name + ": " + string.Join(",", item.Values));
                        }
                        continue;
                    }
                    if (item.SelectedAttributeOption.Id == -1)
                    {
                        noAttrNames.Add(item.Name + ": " + string.Join(",", item.Values));
                    }
                    else
                    {
                        // Attributes are keyed by the AttrId of the option's first
                        // ShopeeAttribute. If one with that id was already collected, it is
                        // removed and this option's attributes are added, so the later option wins
                        // for that id.
                        var fistAttribute = attrs.FirstOrDefault(o => o.AttrId == item.ValueOptions[0].ShopeeAttribute[0].AttrId);
                        if (fistAttribute == null)
                        {
                            attrs.AddRange(item.ValueOptions[0].ShopeeAttribute);
                        }
                        else
                        {
                            attrs.Remove(fistAttribute);
                            attrs.AddRange(item.ValueOptions[0].ShopeeAttribute);
                        }

                        // Each matched option is saved as a ShopeeProductMapping keyed by
                        // category, source name, source value and country site. TargetAttrValue
                        // joins the selected values with commas, or is null when none is selected.
                        attMapp.Add(new ShopeeProductMapping()
                        {
                            ProductCategoryId = item.CategoryID,
                            SourceAttrName = item.Name,
                            SourceAttrValue = item.ValueOptions[0].Values,
                            TargetAttrId = item.ValueOptions[0].ShopeeAttribute[0].AttrId,
                            TargetAttrValue = item.ValueOptions[0].ShopeeAttribute[0].SelectValues.IsEmptyAndGreaterThanZero() ?
                                 string.Join(",", item.ValueOptions[0].ShopeeAttribute[0].SelectValues.Select(o => o.AttrValue)) : null,
                            CountrySite = this._productCategoryBLL.CountriesCode
                        });
                        // Only attributes with a positive AttrId go into CaptureAttrMappings. Each
                        // gets one value mapping built from the first selected value, or id 0 and
                        // a null name when none is selected.
                        if (item.ValueOptions[0].ShopeeAttribute[0].AttrId > 0)
                        {
                            CaptureAttrMappings.Add(new CaptureAttrMapping()
                            {
                                SourceAttrName = item.Name,
                                TargeAttrId = item.ValueOptions[0].ProductAttrs[0].Id,
                                TargeAttrName = item.ValueOptions[0].ProductAttrs[0].Name,
                                CaptureAttrValueMappings = new List<CaptureAttrValueMapping>()
                                {
                                    new CaptureAttrValueMapping()
                                    {
                                       SourceAttrValueName= item.ValueOptions[0].Values,
                                       TargeAttrValueId= item.ValueOptions[0].ShopeeAttribute[0].SelectValues.IsEmptyAndGreaterThanZero()?
                                       item.ValueOptions[0].ShopeeAttribute[0].SelectValues.FirstOrDefault().AttrValueId:0,
                                       TargeAttrValueName=item.ValueOptions[0].ShopeeAttribute[0].SelectValues.IsEmptyAndGreaterThanZero()?
                                      item.ValueOptions[0].ShopeeAttribute[0].SelectValues.FirstOrDefault().AttrValue:null
                                    }
                                }
                            });
                        }
                    }
                }
                // Replaces Attributes as a whole with the collected list.
                ShopeeProductConvert.Attributes = attrs.ToArray();
                var descriptionInfo = new List<ExtendedDescriptionMode>(this.ShopeeProductConvert.DescriptionInfo);
                // The unmatched-names text is inserted as the first description block even when
                // noAttrNames is empty; the block's text is then empty.
                descriptionInfo.Insert(0, new ExtendedDescriptionMode() { FieldType = DescrFieldType.Text, Text = String.Join("\r\n", noAttrNames) });
                this.ShopeeProductConvert.DescriptionInfo =
                                  new System.Collections.ObjectModel.ReadOnlyCollection<ExtendedDescriptionMode>(descriptionInfo);
                // All mappings are stored in one call after the loop.
                _productCategoryBLL.SaveProductMapping(attMapp);
            }
        }

        /// <summary>
        /// Filled by execute and copied into CaptureMappingInfo by Save; cleared at the start of
        /// each execute.
        /// </summary>
        List<CaptureAttrMapping> CaptureAttrMappings = new List<CaptureAttrMapping>();

        /// <summary>
        /// Filled by Save with one entry per SKU level, holding the sorted, comma-joined attribute
        /// names.
        /// </summary>
        List<CaptureAttrMapping> CaptureSkuMappings = new List<CaptureAttrMapping>();
        /// <summary>
        /// Returns false when the two value lists would give more than 50 combinations; 8 colours
        /// by 7 sizes is 56. If either list is null, the product is null, the comparison is false
        /// and the result is true, so a single level is never limited here.
        /// </summary>
        public bool Verify()
        {
            var count = this.GatherShopeeVariationAttrss.Values1?.Length * this.GatherShopeeVariationAttrss.Values2?.Length;
            if (count > 50)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the variations and saves the draft. It checks that no attribute name is used
        /// twice across both SKU levels, expands the non-blank values of Values1 and Values2 into
        /// every combination, then prices and stocks each one and saves once per shop or once in
        /// total. A duplicate name throws before anything is saved.
        /// </summary>
        public void Save()
        {
            CaptureSkuMappings.Clear();
            List<string> errors = new List<string>();
            List<string> skuNames = new List<string>();
            if (this.GatherShopeeVariationAttrss.SelectItem1.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in this.GatherShopeeVariationAttrss.SelectItem1)
                {
                    if (item.Name != null)
                    {
                        // skuNames is shared by both levels, so a name already seen in either
                        // level is reported.
                        if (skuNames.FirstOrDefault(o => o == item.Name) == null)
                        {
                            skuNames.Add(item.Name);
                        }
                        else
                        {
                            errors.Add(item.Name + "属性重复");
                        }
                    }
                }
                // The level entry records the names sorted alphabetically, whereas the stored
                // mapping saved further down keeps the selection order.
                CaptureSkuMappings.Add(new CaptureAttrMapping()
                {
                    TargeAttrName = "规格一",
                    SourceAttrName = String.Join(",", this.GatherShopeeVariationAttrss.SelectItem1.OrderBy((o) => o.Name).Select(o => o.Name))
                });
            }
            if (this.GatherShopeeVariationAttrss.SelectItem2.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in this.GatherShopeeVariationAttrss.SelectItem2)
                {
                    if (item.Name != null)
                    {
                        if (skuNames.FirstOrDefault(o => o == item.Name) == null)
                        {
                            skuNames.Add(item.Name);
                        }
                        else
                        {
                            errors.Add(item.Name + "属性重复");
                        }
                    }
                }

                CaptureSkuMappings.Add(new CaptureAttrMapping()
                {
                    TargeAttrName = "规格二",
                    SourceAttrName = String.Join(",", this.GatherShopeeVariationAttrss.SelectItem2.OrderBy((o => o.Name)).Select(o => o.Name))
                });
            }

            // Distinct collapses repeated messages when a name appears three or more times.
            if (errors.IsEmptyAndGreaterThanZero())
            {
                throw new Exception(string.Join("\r\n", errors.Distinct()));
            }

            // The VariationAttr set by InitDatas is discarded. It is rebuilt from the SKU levels
            // below, or left null when neither Values list exists.
            ShopeeProductConvert.VariationAttr = null;
            if ((this.GatherShopeeVariationAttrss.Values1 != null) || (this.GatherShopeeVariationAttrss.Values2 != null))
            {
                List<ShopeeVariation> vies = new List<ShopeeVariation>();
                var inventoryCount = 0;
                // With InventorySettings on, every variation gets the fixed InventoryCount instead
                // of the matched SKU's stock.
                if (ShopeeSetting != null && ShopeeSetting.InventorySettings)
                {
                    inventoryCount = ShopeeSetting.InventoryCount;
                }
                List<VariationValue[]> valueGroups = new List<VariationValue[]>();
                List<ShopeeVariationAttr> attrs = new List<ShopeeVariationAttr>();
                // Blank values are dropped before grouping, so a level whose values are all blank
                // adds no group, no stored mapping and no attribute.
                if (GatherShopeeVariationAttrss?.Values1?.Where(o => !string.IsNullOrWhiteSpace(o?.Value))?.IsEmptyAndGreaterThanZero() == true)
                {
                    VariationValue[] groupValues = this.GatherShopeeVariationAttrss.Values1.Where(o => !string.IsNullOrWhiteSpace(o?.Value)).ToArray();

                    valueGroups.Add(groupValues);
                    // Stores which attribute names formed level one under the key '1', the same
                    // key GatherShopeeVariationAttrs passes when it looks up level one.
                    _productCategoryBLL.SaveShopeeProductsMapping(new ShopeeProductMapping()
                    {
                        ProductCategoryId = this.ShopeeProductConvert.CategoryId,
                        SourceAttrName = "1",
                        CountrySite = this._productCategoryBLL.CountriesCode,
                        SourceAttrValue = String.Join(",", this.GatherShopeeVariationAttrss.SelectItem1.Select(o => o.Name))
                    });
                    // The level's attribute name is every selected name joined by commas, for
                    // example 'Color,Style'.
                    attrs.Add(new ShopeeVariationAttr() { Name = String.Join(",", this.GatherShopeeVariationAttrss.SelectItem1.Select(o => o.Name)), Values = new ReadOnlyCollection<VariationValue>(groupValues) });
                }

                if (GatherShopeeVariationAttrss?.Values2?.Where((o) => !string.IsNullOrWhiteSpace(o?.Value)).IsEmptyAndGreaterThanZero() == true)
                {
                    VariationValue[] groupValues = this.GatherShopeeVariationAttrss.Values2.Where(o => !string.IsNullOrWhiteSpace(o?.Value)).ToArray();

                    valueGroups.Add(groupValues);

                    // Level two mirrors level one, using the key '2'.
                    _productCategoryBLL.SaveShopeeProductsMapping(new ShopeeProductMapping()
                    {
                        ProductCategoryId = this.ShopeeProductConvert.CategoryId,
                        SourceAttrName = "2",
                        CountrySite = this._productCategoryBLL.CountriesCode,
                        SourceAttrValue = String.Join(",", this.GatherShopeeVariationAttrss.SelectItem2.Select(o => o.Name))
                    });
                    attrs.Add(new ShopeeVariationAttr() { Name = String.Join(",", this.GatherShopeeVariationAttrss.SelectItem2.Select(o => o.Name)), Values = new ReadOnlyCollection<VariationValue>(groupValues) });
                }
                if (valueGroups.IsEmptyAndGreaterThanZero())
                {
                    // Each group becomes a list of its indexes; 3 colours and 2 sizes give [0,1,2]
                    // and [0,1], and AllCombinationsOf yields all 6 index pairs.
                    List<List<int>> sets = new List<List<int>>();
                    foreach (var item in valueGroups)
                    {
                        sets.Add(Conversion(item.Count()));
                    }

                    var newAttrValus = AllCombinationsOf<int>(sets);
                    foreach (var item in newAttrValus)
                    {
                        string attryVlaue1 = string.Empty;
                        string attryVlaue2 = string.Empty;
                        List<string> skuNames1 = new List<string>();
                        // Position i of a combination indexes group i. The first value goes to
                        // VariationValue1 and the second to VariationValue2; with one group
                        // VariationValue2 stays empty.
                        for (int i = 0; i < sets.Count(); i++)
                        {
                            var index = item[i];
                            if (string.IsNullOrWhiteSpace(attryVlaue1))
                            {
                                attryVlaue1 = valueGroups[i][index].Value;
                            }
                            else if (string.IsNullOrWhiteSpace(attryVlaue2))
                            {
                                attryVlaue2 = valueGroups[i][index].Value;
                            }
                            // The MatchValues of the chosen values are gathered to find the
                            // capture SKU that carries exactly these values.
                            skuNames1.AddRange(valueGroups[i][index].MatchValues);
                        }

                        // Default price when no capture SKU matches: the activity price if it is
                        // positive, else the regular price.
                        double p = (OldProduct.ActivityPrice > 0) ? OldProduct.ActivityPrice : OldProduct.ProductPrice;
                        int inventory = 0;
                        if (ShopeeSetting != null)
                        {
                            // When ImportPrice is ShopeeImportPriceEnum.ActivityPrice and the
                            // regular price is positive, p is set to the regular price.
                            // ConvertTailSet is then applied to whichever price was chosen.
                            if ((ShopeeSetting.ImportPrice == ShopeeImportPriceEnum.ActivityPrice) && (OldProduct.ProductPrice > 0))
                            {
                                p = OldProduct.ProductPrice;
                            }
                            p = ShopeeSetting.ConvertTailSet(p);
                        }
                        string sku = string.Empty;
                        if (OldProduct.PriceSkuList.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var add in OldProduct.PriceSkuList)
                            {
                                // A capture SKU matches when it has as many properties as
                                // skuNames1 has entries and each of its value names is among them.
                                // The first match supplies price, SKU code and stock; skuNames1
                                // [Red, M] matches properties Red and M but not Red, M and Cotton.
                                if (add.SkuPropertyList.Count() == skuNames1.Count())
                                {
                                    bool iseuql = true;
                                    foreach (var skuProperty in add.SkuPropertyList)
                                    {
                                        if (!skuNames1.Contains(skuProperty.PropertyValueName))
                                        {
                                            iseuql = false;
                                            break;
                                        }
                                    }
                                    if (iseuql)
                                    {
                                        p = (add.ActivityPrice > 0) ? add.ActivityPrice : add.Price;
                                        if (ShopeeSetting != null)
                                        {
                                            if ((ShopeeSetting.ImportPrice == ShopeeImportPriceEnum.ActivityPrice) && (add.Price > 0))
                                            {
                                                p = add.Price;
                                            }
                                            p = ShopeeSetting.ConvertTailSet(p);
                                        }
                                        sku = add.StoreCode;
                                        inventory = add.Stock;
                                        break;
                                    }
                                }
                            }
                        }


                        // Stock is the fixed InventoryCount when InventorySettings is on,
                        // otherwise the matched SKU's stock, or 0 when nothing matched.
                        vies.Add(
                            new ShopeeVariation()
                            {
                                VariationValue1 = attryVlaue1,
                                VariationValue2 = attryVlaue2,
                                Price = p,
                                Sku = sku,
                                Stock = ShopeeSetting?.InventorySettings == true ? inventoryCount : inventory
                            });
                    }
                }
                // Variations and VariationAttr are replaced together; with no usable values both
                // become empty collections.
                ShopeeProductConvert.Variations =
                new ReadOnlyCollection<ShopeeVariation>(vies);
                ShopeeProductConvert.VariationAttr =
                new ReadOnlyCollection<ShopeeVariationAttr>
                (attrs);
            }


            // With several target shops the draft is saved once per shop. Prices are converted
            // from USD into each shop's currency before saving and then restored from usdPrice and usdPrices,
            // so each shop converts from the original USD amounts rather than from the previous
            // shop's result.
            if (OnlineShops.Length > 1)
            {
                foreach (var item in OnlineShops)
                {
                    List<Double> usdPrices = new List<double>();
                    var usdPrice = ShopeeProductConvert.Price;
                    // The price is converted from USD to the shop's currency given by ToCurrency
                    // and rounded to 2 decimals.
                    ShopeeProductConvert.Price = RateHelper.Current.GetRateConverPrice(ShopeeProductConvert.Price, "USD", item.ToCurrency(), false).ToRound(2);
                    if (ShopeeProductConvert.Variations.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var attr in ShopeeProductConvert.Variations)
                        {
                            usdPrices.Add(attr.Price);
                            attr.Price = RateHelper.Current.GetRateConverPrice(attr.Price, "USD", item.ToCurrency(), false).ToRound(2);
                        }
                    }
                    // The mapping info is rebuilt for each shop with that shop's site. It then
                    // receives the draft's category and the attribute and SKU mappings from
                    // execute and Save.
                    ShopeeProductConvert.CaptureMappingInfo = MappingManager.GetMapping(new MappingModel()
                    {
                        SourceProductInfo = OldProduct,
                        TargePlatFormType = global::GTA.Collect.Model.PlatFormType.ShopeeKRW,
                        TargetSite = item.ShopSite
                    });
                    ShopeeProductConvert.CaptureMappingInfo.TargeCategoryId = ShopeeProductConvert.CategoryId;
                    ShopeeProductConvert.CaptureMappingInfo.TargeCategoryName = ShopeeProductConvert.CategoryName;
                    ShopeeProductConvert.CaptureMappingInfo.CaptureSkuMappings = CaptureSkuMappings;
                    ShopeeProductConvert.CaptureMappingInfo.CaptureAttrMappings = CaptureAttrMappings;

                    // This path neither applies MerchantCode nor uploads the import record, and
                    // the result of the save is not checked.
                    var saved = _productBLL.SaveDraftBoxByShop(ShopeeProductConvert, item);

                    // Restores the USD prices; usdPrices lines up by index with Variations because both
                    // were walked in the same order above.
                    ShopeeProductConvert.Price = usdPrice;
                    if (ShopeeProductConvert.Variations.IsEmptyAndGreaterThanZero())
                    {
                        for (int i = 0; i < ShopeeProductConvert.Variations.Count(); i++)
                        {
                            ShopeeProductConvert.Variations[i].Price = usdPrices[i];
                        }
                    }
                }
            }
            else
            {
                // With a single shop, the mapping info uses CurrentShop's site.
                ShopeeProductConvert.CaptureMappingInfo = MappingManager.GetMapping(new MappingModel()
                {
                    SourceProductInfo = OldProduct,
                    TargePlatFormType = global::GTA.Collect.Model.PlatFormType.ShopeeKRW,
                    TargetSite = CurrentShop.ShopSite
                });
                ShopeeProductConvert.CaptureMappingInfo.TargeCategoryId = ShopeeProductConvert.CategoryId;
                ShopeeProductConvert.CaptureMappingInfo.TargeCategoryName = ShopeeProductConvert.CategoryName;
                ShopeeProductConvert.CaptureMappingInfo.CaptureSkuMappings = CaptureSkuMappings;
                ShopeeProductConvert.CaptureMappingInfo.CaptureAttrMappings = CaptureAttrMappings;

                // MerchantCode applies SKU codes and the settings-driven edits before the prices
                // are converted; its index argument is overwritten inside.
                MerchantCode(1, ShopeeProductConvert);
                // Prices are converted in place from USD to the current shop's currency and
                // rounded to 2 decimals.
                ShopeeProductConvert.Price = RateHelper.Current.GetRateConverPrice(ShopeeProductConvert.Price, "USD", this.CurrentShop.ToCurrency(), false).ToRound(2);
                if (ShopeeProductConvert.Variations.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in ShopeeProductConvert.Variations)
                    {
                        item.Price = RateHelper.Current.GetRateConverPrice(item.Price, "USD", this.CurrentShop.ToCurrency(), false).ToRound(2);
                    }
                }

                // The import record for the capture is uploaded only when the draft save succeeds.
                var saved = _productBLL.SaveDraftBox(ShopeeProductConvert);
                if (saved)
                {
                    CaptureBLL.CreateInstance(CurrentShop).UploadImportRecord(new int[] { OldProduct.ProductLocalId });
                }
            }
        }

        /// <summary>
        /// Returns 0 to a-1; a zero or negative a gives an empty list.
        /// </summary>
        public static List<int> Conversion(int a)
        {
            List<int> lists = new List<int>();
            for (int i = 0; i < a; i++)
            {
                lists.Add(i);
            }
            return lists;
        }

        /// <summary>
        /// Cartesian product of the lists. sets must be non-empty because sets[0] is read directly;
        /// Save calls it only with at least one group. Each added set multiplies the count, so
        /// sizes 3 and 2 give 6.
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
        /// The new set is the outer loop, so earlier positions vary fastest: [[0],[1]] with [0,1,2]
        /// gives [0,0],[1,0],[0,1],[1,1],[0,2],[1,2]. Each result is a copy with the new value
        /// appended.
        /// </summary>
        private static List<List<T>> AddExtraSet<T>(List<List<T>> combinations, List<T> set)
        {
            return (from value in set
                    from combination in combinations
                    select new List<T>(combination) { value }).ToList();
        }

        /// <summary>
        /// Reads the product-number range written in full-width brackets: '【5,3】' gives start 5 and
        /// end 3 and a zero-padded format of end digits, here '000'. Without a match both numbers
        /// stay 0 and the format is '0'.
        /// </summary>
        private void GrowProductId(string sku, out int start, out string format)
        {
            start = 0;
            int end = 0;
            if (!string.IsNullOrWhiteSpace(sku))
            {
                var match = Regex.Match(sku, @"\【\d+,\d+\】");
                if (match != null)
                {
                    var rangeVals = Regex.Matches(match.ToString(), @"\d+");
                    if (rangeVals != null && rangeVals.Count == 2)
                    {
                        int.TryParse(rangeVals[0].ToString(), out start);
                        int.TryParse(rangeVals[1].ToString(), out end);
                    }
                }
            }
            format = "0";
            // Each pass appends one '0', so the format has max(end, 1) digits.
            for (int i = 1; i < end; i++)
            {
                format = String.Format(format + "{0}", "0");
            }
        }
        /// <summary>
        /// Same as GrowProductId but for the ASCII-bracket range that numbers the variations;
        /// '[1,4]' gives start 1 and the format '0000'.
        /// </summary>
        private void GrowId(string sku, out int start, out string format)
        {
            start = 0;
            int end = 0;
            if (!string.IsNullOrWhiteSpace(sku))
            {
                var match = Regex.Match(sku, @"\[\d+,\d+\]");
                if (match != null)
                {
                    var rangeVals = Regex.Matches(match.ToString(), @"\d+");
                    if (rangeVals != null && rangeVals.Count == 2)
                    {
                        int.TryParse(rangeVals[0].ToString(), out start);
                        int.TryParse(rangeVals[1].ToString(), out end);
                    }
                }
            }
            format = "0";
            for (int i = 1; i < end; i++)
            {
                format = String.Format(format + "{0}", "0");
            }
        }

        /// <summary>
        /// 设置商家货号
        /// </summary>
        public void MerchantCode(int index, ShopeeProduct product)
        {
            // Fills the variation SKU codes from CommodityCodeGenerateRules, then applies the
            // other ShopeeSetting options to the product. With no settings it does nothing.
            if (ShopeeSetting != null)
            {
                // The rule is a template: '[规格一]' and '[规格二]' take the variation values, '[主商品货号]'
                // takes the product SKU, '[a,b]' a running number and '【a,b】' the product number.
                var rule = ShopeeSetting.CommodityCodeGenerateRules;
                if (!string.IsNullOrWhiteSpace(rule))
                {
                    int start;
                    string format;
                    GrowId(rule, out start, out format);
                    string productFormat;
                    // GrowProductId writes its start value into index, so the product number comes
                    // from the rule, not from the caller's argument.
                    GrowProductId(rule, out index, out productFormat);
                    if (product.Variations.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var variation in product.Variations)
                        {
                            if (!string.IsNullOrWhiteSpace(rule))
                            {
                                var skuTemp = rule;
                                skuTemp = skuTemp.Replace("[规格一]", variation.VariationValue1);
                                skuTemp = skuTemp.Replace("[规格二]", variation.VariationValue2);
                                skuTemp = skuTemp.Replace("[主商品货号]", product.Sku);
                                // start is increased before use and start-1 is printed, so the
                                // first variation gets the range start. The rule 'A-[规格一]-[1,3]'
                                // with variations Red and Blue gives 'A-Red-001' and 'A-Blue-002'.
                                start = start + 1;
                                skuTemp = Regex.Replace(skuTemp, @"\[\d+,\d+\]", string.Format("{0:" + format + "}", start - 1));
                                skuTemp = Regex.Replace(skuTemp, @"\【\d+,\d+\】", string.Format("{0:" + productFormat + "}", index));
                                // Any bracket token still left that has no '-' inside is removed,
                                // and all spaces are stripped.
                                variation.Sku = Regex.Replace(skuTemp, @"\[[^\]-]+\]", "").Replace(" ", "");

                            }

                        }
                    }


                }

                // The size and weight overrides use 0 when the stored value is missing.
                if (ShopeeSetting.SizeSetting)
                {
                    product.PackageLength = (double)ShopeeSetting.SizeLength.GetValueOrDefault();
                    product.PackageHeight = (double)ShopeeSetting.SizeHeight.GetValueOrDefault();
                    product.PackageWidth = (double)ShopeeSetting.SizeWidth.GetValueOrDefault();
                }
                if (ShopeeSetting.WeightSetting)
                {
                    product.Weight = (double)ShopeeSetting.LogisticsWeight.GetValueOrDefault();
                }
                // Only New and Old change the condition; any other value keeps the product's
                // current one.
                switch (ShopeeSetting.ProductCondition)
                {
                    case ProductCondition.New:
                        product.Condition = ProductConditionType.New;
                        break;
                    case ProductCondition.Old:
                        product.Condition = ProductConditionType.USED;
                        break;
                    default:
                        break;
                }
                if (ShopeeSetting.PreSet)
                {
                    product.ShipToDays = ShopeeSetting.PreDays.GetValueOrDefault();
                }

                if (ShopeeSetting.LiteralTranslation)
                {
                    // TranslationScope may hold items of other types; only TranslatePropertyType
                    // entries are acted on.
                    if (ShopeeSetting.TranslationScope.OfType<TranslatePropertyType>().Any())
                    {
                        foreach (var item in ShopeeSetting.TranslationScope)
                        {
                            if (item is TranslatePropertyType)
                            {

                                var type = (TranslatePropertyType)item;
                                switch (type)
                                {
                                    case TranslatePropertyType.Title:
                                        {
                                            // Title and description text go straight to the
                                            // translator with the last argument true; attribute
                                            // text goes through TranslationText.
                                            product.Subject = new TranslatorBLL().Translate(product.Subject, LanguagesEnum.auto, LanguagesEnum.zh, true);
                                        }
                                        break;
                                    case TranslatePropertyType.Describe:
                                        {
                                            foreach (var escription in product.DescriptionInfo)
                                            {
                                                if (escription.FieldType == DescrFieldType.Text)
                                                {
                                                    escription.Text = new TranslatorBLL().Translate(escription.Text, LanguagesEnum.auto, LanguagesEnum.zh, true);
                                                }
                                            }
                                        }
                                        break;
                                    case TranslatePropertyType.Attribute:
                                        {
                                            if (product.Attributes.IsEmptyAndGreaterThanZero())
                                            {
                                                foreach (var attr in product.Attributes)
                                                {
                                                    if (attr.SelectValues.IsEmptyAndGreaterThanZero())
                                                    {
                                                        foreach (var value in attr.SelectValues)
                                                        {
                                                            // Only values with AttrValueId 0 are translated;
                                                            // values with a non-zero id are left as chosen.
                                                            if (value.AttrValueId == 0)
                                                            {
                                                                value.AttrValue = TranslationText(value.AttrValue);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (product.VariationAttr.IsEmptyAndGreaterThanZero())
                                            {
                                                foreach (var variatior in product.VariationAttr)
                                                {
                                                    variatior.Name = TranslationText(variatior.Name);
                                                    if (variatior.Values.IsEmptyAndGreaterThanZero())
                                                    {
                                                        foreach (var value in variatior.Values)
                                                        {
                                                            value.Value = TranslationText(value.Value);
                                                        }
                                                    }
                                                }
                                            }

                                            if (product.Variations.IsEmptyAndGreaterThanZero())
                                            {
                                                foreach (var variatior in product.Variations)
                                                {
                                                    variatior.VariationValue1 = TranslationText(variatior.VariationValue1);
                                                    variatior.VariationValue2 = TranslationText(variatior.VariationValue2);
                                                }
                                            }

                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
                // The detail is cut to its first 3000 characters before the DetailEditManner
                // converter runs, so the converter can still change the final length.
                if (ShopeeSetting.DetailSet)
                {
                    if (!string.IsNullOrWhiteSpace(product.Detail))
                    {
                        if (product.Detail.Length > 3000)
                        {
                            product.Detail = product.Detail.Substring(0, 3000);
                        }
                        product.Detail = ShopeeSetting.DetailEditManner.Converter(product.Detail);
                    }
                }
                // The title is cut to 120 characters before TitleEditManner converts it; Subject
                // must be non-null when TitleSetting is on.
                if (ShopeeSetting.TitleSetting)
                {
                    if (product.Subject.Length > 120)
                    {
                        product.Subject = product.Subject.Substring(0, 120);
                    }
                    product.Subject = ShopeeSetting.TitleEditManner.Converter(product.Subject);
                }
                if (ShopeeSetting.SpecificationName)
                {
                    if (product.VariationAttr.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in product.VariationAttr)
                        {
                            // Names longer than 30 characters are cut to 29.
                            if (item.Name?.Length > 30)
                            {
                                item.Name = item.Name.Substring(0, 29);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blank or null text is returned unchanged. Otherwise a matching entry in TranslationDatas
        /// is returned as is, and any other text goes to the translator. The translation result is
        /// not added to TranslationDatas here.
        /// </summary>
        public string TranslationText(string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                if (!TranslationDatas.ContainsKey(text))
                {
                    return new TranslatorBLL().Translate(text, LanguagesEnum.auto, LanguagesEnum.zh, true);
                }
                else
                {
                    return TranslationDatas[text];
                }
            }
            return text;
        }

        /// <summary>
        /// Saves the current basis settings as a named template. A blank name defaults to the
        /// CatetoryCnName of the selected category and stops with a message when that category is
        /// not found; the '请选择' placeholder becomes empty before the input dialog opens. Cancelling
        /// saves nothing, a name already in BasisItems is rejected, and a failed SaveData re-opens
        /// the dialog with the same name.
        /// </summary>
        public void SaveAsProductBasisData(string templateName)
        {
            if (string.IsNullOrWhiteSpace(templateName))
            {
                var category = ProductCategoryBLL.CreateInstance(CurrentShop).SelectCategory(new long[] { SelectBasisInfo.CategoryID }).FirstOrDefault();
                if (category != null)
                {
                    templateName = category.CatetoryCnName;
                }
                else
                {
                    MessageBoxHelper.ShowMessage("类目无效");
                    return;
                }
            }
            templateName = templateName == "请选择" ? "" : templateName;
            if (InputDialog.ShowInputDialog("请输入产品模板名称", ref templateName))
            {
                var info = GetProductBasicInfo();
                info.FileName = templateName;
                if (BasicTemplateBLL.BasisItems.Where(m => m.FileName == info.FileName).Count() > 0)
                {
                    MessageBoxHelper.ShowMessage("已存在模板名称!");
                    return;
                }
                if (!BasicTemplateBLL.SaveData(info))
                {
                    SaveAsProductBasisData(templateName);
                }
            }
        }

        /// <summary>
        /// Copies category, condition, pre-order flag, logistics and ship days from SelectBasisInfo
        /// into a new instance, leaving its other fields at their defaults.
        /// </summary>
        public BasisProductConfigInfo GetProductBasicInfo()
        {
            return new BasisProductConfigInfo()
            {
                CategoryID = SelectBasisInfo.CategoryID,
                Condition = SelectBasisInfo.Condition,
                IsPreorder = SelectBasisInfo.IsPreorder,
                Logistics = SelectBasisInfo.Logistics,
                ShipToDays = SelectBasisInfo.ShipToDays
            };
        }

        /// <summary>
        /// Copies the named template's fields into the existing SelectBasisInfo, so the
        /// SelectBasisInfo property itself is not reassigned. An empty name does nothing; the name
        /// must exist in BasisItems.
        /// </summary>
        public void SetProductBasicInfo(string templateName)
        {
            if (!string.IsNullOrEmpty(templateName))
            {
                var info = BasicTemplateBLL.BasisItems.FirstOrDefaultForThread(s => s.FileName == templateName);
                SelectBasisInfo.CategoryID = info.CategoryID;
                SelectBasisInfo.Logistics = info.Logistics;
                SelectBasisInfo.Condition = info.Condition;
                SelectBasisInfo.IsPreorder = info.IsPreorder;
                SelectBasisInfo.ShipToDays = info.ShipToDays;
                SelectBasisInfo.IsRetainDescImg = info.IsRetainDescImg;
            }
        }

    }
}
