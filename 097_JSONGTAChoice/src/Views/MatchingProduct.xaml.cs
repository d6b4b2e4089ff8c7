/*
 * Runs a three-step WPF dialog that turns one captured product into a ChoiceProductInfo draft and
 * saves it to one or more shops. The nested view model converts the CaptureProduct at
 * construction. It then holds the main, detail and SKU images, plus the attribute and SKU mappings
 * the user edits. It also holds the HTML detail, built from a header, centre and tail taken from
 * an XML template file. The window moves currentVisibilityLayer from 1 to 3: step 1 can download
 * and watermark main images, step 2 maps captured properties to category attributes through
 * execute, and step 3 matches SKU properties before Save builds the SKU grid and writes the draft.
 * Long work runs through ThreadProxy.Execute, whose callbacks clear IsWaiting and show errors.
 * Several choices persist in small text files under the capture Setting folder or through
 * SettingBLL.
 */
using System;
using CaptureValues = JSON.GTA.Ali.CaptureData.CaptureValues;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using JSON.GTA.Ali;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.CaptureData;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.Views;
using JSON.GTA.ComponentModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using System.Data;
using AttributeOption = JSON.GTA.Ali.CaptureData.CaptureDataViewModels.AttributeOption;
using AttributeOptionType = JSON.GTA.Ali.CaptureData.CaptureDataViewModels.AttributeOptionType;
using PropertyOption = JSON.GTA.Ali.CaptureData.CaptureDataViewModels.PropertyOption;
using ProductBLL = JSON.GTA.Choice.BLL.ProductBLL;
using ProductCategoryBLL = JSON.GTA.Choice.BLL.ProductCategoryBLL;

namespace JSON.GTA.Choice.Views
{
    public partial class MatchingProduct : BaseWindow
    {
        /// <summary>
        /// Holds all the state the window binds to and does the conversion, image, template,
        /// mapping and SKU work. Every bindable property raises PropertyChanged only when the new
        /// value differs from the stored one under !=. For the collection properties that is a
        /// reference comparison, so adding or removing items inside a collection raises nothing
        /// from these setters.
        /// </summary>
        private class CaptureDataViewModels : INotifyPropertyChanged
        {
            /// <summary>
            /// NonSerialized keeps the handler list out of any serialized form of the view model.
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            /// <summary>
            /// Explicit add and remove accessors route subscriptions into _propertyChanged, the
            /// same delegate OnPropertyChanged reads.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            /// <summary>
            /// Raises PropertyChanged with this object as sender; with no subscribers it does
            /// nothing.
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            private ObservableCollection<ImageInfo> _mainImages;
            public ObservableCollection<ImageInfo> MainImages
            {
                get { return _mainImages; }
                set { if (this._mainImages != value) { this._mainImages = value; this.OnPropertyChanged("MainImages"); } }
            }

            private bool _isWaiting;
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set { if (_isWaiting != value) { _isWaiting = value; OnPropertyChanged("IsWaiting"); } }
            }

            private string _waitMessage;
            public string WaitMessage
            {
                get { return _waitMessage; }
                set { if (_waitMessage != value) { _waitMessage = value; OnPropertyChanged("WaitMessage"); } }
            }

            /// <summary>
            /// Starts true so the first visit to the SKU step runs InidSkuData. OpenSkuAttrMatch
            /// then clears it, so later visits keep the matches already built instead of rebuilding
            /// them.
            /// </summary>
            public bool IsChangeCategory { get; set; } = true;

            private CaptureProduct _oldProduct;

            public CaptureProduct OldProduct
            {
                get { return _oldProduct; }
                set { if (this._oldProduct != value) { this._oldProduct = value; this.OnPropertyChanged("OldProduct"); } }
            }

            /// <summary>
            /// Pool of URLs that the image pickers (CapureDataImageEditor) offer. GetAllImage fills
            /// it once, at construction.
            /// </summary>
            private ObservableCollection<string> _allImages;

            public ObservableCollection<string> AllImages
            {
                get { return _allImages; }
                set { if (this._allImages != value) { this._allImages = value; this.OnPropertyChanged("AllImages"); } }
            }

            /// <summary>
            /// Labels of the three steps. The window sets CaptureDataSelect to index 0, 1 or 2 as
            /// currentVisibilityLayer moves through 1, 2 and 3.
            /// </summary>
            private string[] _captureData = new string[] { "编辑基本信息", "设置系统属性", "设置规格属性" };

            public string[] CaptureDatas
            {
                get { return _captureData; }
                set { if (_captureData != value) { _captureData = value; OnPropertyChanged("CaptureDatas"); } }
            }

            private string _captureDataSelect;

            public string CaptureDataSelect
            {
                get { return _captureDataSelect; }
                set { if (_captureDataSelect != value) { _captureDataSelect = value; OnPropertyChanged("CaptureDataSelect"); } }
            }

            private ChoiceProductInfo _aliProductConvert;
            /// <summary>
            /// 转换后的产品数据
            /// </summary>
            public ChoiceProductInfo AliProductConvert
            {
                get { return _aliProductConvert; }
                set { if (_aliProductConvert != value) { _aliProductConvert = value; OnPropertyChanged("AliProductConvert"); } }
            }

            private bool _isPlusWaterImage;

            public bool IsPlusWaterImage
            {
                get { return _isPlusWaterImage; }
                set
                {
                    if (_isPlusWaterImage != value)
                    {
                        _isPlusWaterImage = value;
                        OnPropertyChanged("IsPlusWaterImage");
                      
                        // Each change replaces CaptureIsPlusWaterImage.txt under
                        // AliCaptureSettingPath with True or False. AliCaptureSettingPath must
                        // already be set, which the constructor does. An IO error here propagates
                        // out of the setter.
                        System.IO.File.WriteAllText(FilePath(), value.ToString());
                    }
                }
            }

            private string FilePath()
            {
                return System.IO.Path.Combine(this.AliCaptureSettingPath, "CaptureIsPlusWaterImage.txt");
            }

            /// <summary>
            /// Supplied by the window's creator and assigned right after construction, so the
            /// constructor must not use it. BtAddHtml_Click invokes it with true and the current
            /// list; UpdateTemplate invokes it with false and the template to edit.
            /// </summary>
            public CaptureDelegate.CallBackDetailTemplates DetailTemplateCallBack { get; set; }

            /// <summary>
            /// 当前店铺
            /// </summary>
            public OnlineShop CurrentShop { get; private set; }
            /// <summary>
            ///店铺组 
            /// </summary>
            public OnlineShop[] OnlineShops { get; private set; }

            /// <summary>
            /// The order matters. Conversion runs first, then a category saved by an earlier
            /// SaveAliProductDraft may override it, then the shops, paths and image lists are set
            /// up. GetAllImage comes last because it reads OldProduct.
            /// </summary>
            public CaptureDataViewModels(CaptureProduct product, OnlineShop[] toShops)
            {
                _settingBLL = SettingBLL.CreateInstance();
                this.AliProductConvert = ConvertData(product, 1);
                // choiceCaptureCategoryId is a field initializer, so it is already set when the
                // body runs. A non-blank stored value replaces the converted CategoryId; a blank
                // one keeps the category that came with the capture.
                string json = _settingBLL.GetSetting(choiceCaptureCategoryId);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    this.AliProductConvert.CategoryId = json.ToInt64(0);
                   
                }


                this.CaptureDataSelect = this.CaptureDatas[0]; this.OnlineShops = toShops;
                // First() throws InvalidOperationException on an empty toShops, so callers must
                // pass at least one shop. The first shop becomes CurrentShop, which is used for
                // categories, translation and the ProductBLL used on save.
                this.CurrentShop = toShops.First();
                this.OldProduct = product;
                _categoryBLL = ProductCategoryBLL.CreateInstance(CurrentShop);
                // aliFilePath is the Capture folder under the platform path for
                // ShopType.AliExpress. TemporaryPath under it receives downloaded images. Setting
                // under it holds the flag files written by IsPlusWaterImage, WidthImage,
                // IsDetailImage and RecordIsOrNoPreservation.
                this.aliFilePath = Path.Combine(OnlineShop.GetPlatformPath(ShopType.AliExpress), "Capture");
                imageTemporaryPath = Path.Combine(aliFilePath, "TemporaryPath");
                AliCaptureSettingPath = Path.Combine(aliFilePath, "Setting");
                if (!File.Exists(AliCaptureSettingPath))
                {
                    // CreateDirectory does nothing when the folder already exists, so the settings
                    // files can be written afterwards in either case.
                    Directory.CreateDirectory(AliCaptureSettingPath);
                }
                // Template XML under the program folder. Every template method either checks
                // File.Exists before loading it or runs after such a check.
                xmlFile = Path.Combine(AppUtility.ExecPath, "Capture", "CaptureXml", "DetailMoudl.xml");
                // MainImages and DetailsImages start from the captured URLs, one ImageInfo per
                // string. Null arrays give empty collections rather than null ones.
                MainImages = new ObservableCollection<ImageInfo>(GetImageImage(product.ProductImg));
                DetailsImages =  new ObservableCollection<ImageInfo>(GetImageImage(product.DeteilImage));
                GetAllImage();
               
            }

            /// <summary>
            /// Called after a successful save. It empties the download folder by deleting and
            /// recreating it, and it deletes the WatermarkImages folder of AppContext.CurrentShop's
            /// platform. Any exception is swallowed, so a locked file only leaves the folders
            /// partly cleaned.
            /// </summary>
            public void DeleteImageTempporary()
            {
                try
                {
                    //删除缓存图片
                    if (System.IO.Directory.Exists(this.imageTemporaryPath))
                    {
                        System.IO.Directory.Delete(this.imageTemporaryPath, true);
                    }
                    //重新创建目录
                    System.IO.Directory.CreateDirectory(this.imageTemporaryPath);

                    //删除上传店铺时生成的水印图片，与商品保存分开
                    string waterMarkPath = Path.Combine(AppUtility.ExecPath, "Platforms", AppContext.CurrentShop.ShopType.ToString(), "WatermarkImages");
                    if (Directory.Exists(waterMarkPath))
                    {
                        Directory.Delete(waterMarkPath, true);
                    }
                }
                catch (Exception)
                {
                }
            }
           
            /// <summary>
            /// Null or empty input gives an empty list. Each string becomes the ImageUri of a fresh
            /// ImageInfo, in input order.
            /// </summary>
            private  List<ImageInfo> GetImageImage(string[] images)
            {
                List<ImageInfo> imagesInfoList = new List<ImageInfo>();
                if (images!=null&& images.Any())
                {
                    foreach (var item in images)
                    {
                        imagesInfoList.Add(new ImageInfo() { ImageUri =item});
                    }
                  
                }
                return imagesInfoList;
            }
            /// <summary>
            /// Builds the draft field by field inside one try. The first exception stops the
            /// remaining steps, and the product is returned as filled so far. The helpers run in a
            /// fixed order: SKU prices, properties, custom properties, source, then unit.
            /// </summary>
            public static ChoiceProductInfo ConvertData(CaptureProduct captureProduct,int SelectedIndex)
            {
                

                ChoiceProductInfo aliProduct = new ChoiceProductInfo();
                try
                {
                    aliProduct.ProLocalId = captureProduct.ProductLocalId;
                    aliProduct.Subject = captureProduct.Subject;
                    aliProduct.CategoryId = captureProduct.CategoryId;
                    aliProduct.CategoryName = captureProduct.CategoryName;
                    // Only the first six captured images become product images. For example, 9
                    // captured images give 6 here, while MainImages still lists all 9. A null
                    // ProductImg makes ToList throw, which ends the conversion before any later
                    // field is set.
                    if (captureProduct.ProductImg?.Length > 6)
                    {
                        aliProduct.Images = AliProductImage.Create(captureProduct.ProductImg.Take(6).ToList());
                    }
                    else
                    {
                        aliProduct.Images = AliProductImage.Create(captureProduct.ProductImg.ToList());
                    }
                    
                    // Default unit id, which GetProductUnit replaces when the captured unit name
                    // is found.
                    aliProduct.UnitID = 100000015;
                    // PackageType is true only when IsPackSale equals 1; any other value gives
                    // false.
                    aliProduct.PackageType = captureProduct.IsPackSale == 1 ? true : false;
                    // PackSaleCount goes through its text form. Text that is not a non-negative
                    // whole number makes uint.Parse throw, which ends the conversion here.
                    aliProduct.LotNum = uint.Parse(captureProduct.PackSaleCount.ToString());


                    // Zero package dimensions and a zero weight are replaced by 1. For example,
                    // PackageHeigth 0 gives PackageHeight 1, while 12 stays 12. Parsing the text
                    // form also throws on anything that is not a whole number.
                    aliProduct.PackageHeight = int.Parse(captureProduct.PackageHeigth.ToString()) == 0 ? 1 : int.Parse( captureProduct.PackageHeigth.ToString());
                    aliProduct.PackageLength = int.Parse(captureProduct.PackageLength.ToString()) == 0 ? 1 : int.Parse(captureProduct.PackageLength.ToString());
                    aliProduct.PackageWidth = int.Parse(captureProduct.PackageWidth.ToString()) == 0 ? 1 : int.Parse(captureProduct.PackageWidth.ToString());
                    aliProduct.GrossWeight = captureProduct.ProductWeight == 0 ? 1 : captureProduct.ProductWeight;
                    // The first three helpers catch their own errors. GetProductSouce and
                    // GetProductUnit do not, so their exceptions land in this method's catch.
                    GetProductSkuPrice(aliProduct, captureProduct);
                    GetProductProperty(aliProduct, captureProduct);
                    GetProductCustomProperty(aliProduct, captureProduct);
                    GetProductSouce(aliProduct, captureProduct);
                    GetProductUnit(aliProduct, captureProduct);
                   
                }
                catch
                {
                }
                return aliProduct;
            }

            /// <summary>
            /// Compares the trimmed ProductUnit with EnName, CnName and EnNames of every unit in
            /// UnitBLL.Instance.Units, and the first match wins. A blank or unmatched unit leaves
            /// the UnitID already set.
            /// </summary>
            public static void GetProductUnit(ChoiceProductInfo aliProduct, CaptureProduct captureProduct)
            {
                ReadOnlyCollection<AliUnit> ReadOnlyCollection = UnitBLL.Instance.Units;
                if (!string.IsNullOrWhiteSpace(captureProduct.ProductUnit))
                {
                    var model = ReadOnlyCollection.FirstOrDefault(p => p.EnName == captureProduct.ProductUnit?.Trim() ||
                    p.CnName == captureProduct.ProductUnit?.Trim() || p.EnNames == captureProduct.ProductUnit?.Trim());
                    if (model != null)
                    {
                        aliProduct.UnitID = model.Id;
                    }
                }
            }


            /// <summary>
            /// Sets a one-item SourceList holding CaptureUrl and a title. The title comes from the
            /// first host fragment, in the order listed, that the URL contains, so a URL holding
            /// two fragments gets the earlier one's title. Unmatched URLs use the display name of
            /// CaptureUrlType. A null CaptureUrl throws at the first Contains, which inside
            /// ConvertData skips GetProductUnit.
            /// </summary>
            public static void GetProductSouce(ChoiceProductInfo aliProduct, CaptureProduct captureProduct)
            {
                ChoiceProductSource[] resourceList = new ChoiceProductSource[1];
                ChoiceProductSource result = new ChoiceProductSource();
                result.Uri = captureProduct.CaptureUrl;

                if (result.Uri.Contains("aliexpress.com"))
                {
                    result.Title = "速卖通";
                }
                else if (result.Uri.Contains("ebay.com"))
                {
                    result.Title = "eBay";
                }
                else if (result.Uri.Contains("taobao.com"))
                {
                    result.Title = "淘宝";
                }
                else if (result.Uri.Contains("tmall.com"))
                {
                    result.Title = "天猫";
                }
                else if (result.Uri.Contains("dhgate.com"))
                {
                    result.Title = "敦煌";
                }
                else if (result.Uri.Contains("1688.com"))
                {
                    result.Title = "1688";
                }
                else
                {
                    
                    result.Title = captureProduct.CaptureUrlType.GetDisplayName();
                }
                resourceList[0] = result;
                aliProduct.SourceList = resourceList;
            }


            /// <summary>
            /// 获取产品的自定义属性
            /// </summary>
            /// <param name="aliProduct"></param>
            /// <param name="captureProduct"></param>
            public static void GetProductCustomProperty(ChoiceProductInfo aliProduct, CaptureProduct captureProduct)
            {
                try
                {
                    // Copies every captured category property as a free name/value pair. When
                    // CagegoryProperty is null, CustomPropertyList is left unset. InitDatas later
                    // rebuilds this list from the same source, and execute keeps only the pairs
                    // chosen as custom information.
                    List<AliProductCustomProperty> customPropertys = new List<AliProductCustomProperty>();
                    AliProductCustomProperty result = null;
                    if (captureProduct.CagegoryProperty != null)
                    {
                        foreach (ProductProperty item in captureProduct.CagegoryProperty)
                        {
                            result = new AliProductCustomProperty();
                            result.Name = item.PropertyName;
                            result.Value = item.PropertyValueName;
                            customPropertys.Add(result);
                        }
                        aliProduct.CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(customPropertys);
                    }
                }
                catch
                {
                }
            }
            /// <summary>
            /// 获取产品的单价
            /// </summary>
            /// <param name="aliProduct"></param>
            /// <param name="captureProduct"></param>
            public static void GetProductSkuPrice(ChoiceProductInfo aliProduct, CaptureProduct captureProduct)
            {
                // Returns without touching the SKU lists unless PriceSkuList passes
                // IsEmptyAndGreaterThanZero. Each captured SKU row becomes one
                // ChoiceProductSkuPrice with its StoreCode and Price. The property pairs of all
                // rows are also collected, then reduced to distinct pairs for SkuPropertyList.
                if (!captureProduct.PriceSkuList.IsEmptyAndGreaterThanZero()) { return; }
                try
                {
                    ChoiceProductSkuPrice[] reuslt = new ChoiceProductSkuPrice[captureProduct.PriceSkuList.Length];
                    List<AliProductSkuProperty> aliProductSkuPropertyList = new List<AliProductSkuProperty>();
                    for (int i = 0; i < captureProduct.PriceSkuList.Length; i++)
                    {
                        AliProductSkuProperty aliProductSkuProperty = null;
                        for (int j = 0; j < captureProduct.PriceSkuList[i].SkuPropertyList.Length; j++)
                        {
                            var propertyId = captureProduct.PriceSkuList[i].SkuPropertyList[j].PropertyId.ToInt64(0);
                            var propertyValueId = captureProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueId.ToInt64(0);
                            aliProductSkuProperty = new AliProductSkuProperty(propertyId, propertyValueId);
                            aliProductSkuProperty.CustomImage = AliProductImage.Create(captureProduct.PriceSkuList[i].SkuPropertyList[j].AttrValueImage);
                            aliProductSkuPropertyList.Add(aliProductSkuProperty);
                        }
                        ChoiceProductSkuPrice price = new ChoiceProductSkuPrice(aliProductSkuPropertyList);
                        price.SkuCode = captureProduct.PriceSkuList[i].StoreCode;
                        price.SupplyPrice = captureProduct.PriceSkuList[i].Price;
                        reuslt[i] = price;
                    }
                    List<AliProductSkuProperty> aliProductSkuPropertyclass = new List<AliProductSkuProperty> { };
                    for (int i = 0; i < aliProductSkuPropertyList.Count; i++)
                    {
                        // Keeps the first occurrence of each AttrId/AttrValueId pair. For example,
                        // SKUs Red/S and Red/M yield Red, S and M rather than Red twice.
                        if (aliProductSkuPropertyclass.FirstOrDefault(p => p.AttrId == aliProductSkuPropertyList[i].AttrId && p.AttrValueId == aliProductSkuPropertyList[i].AttrValueId) == null)
                        {
                            aliProductSkuPropertyclass.Add(aliProductSkuPropertyList[i]);
                        }
                    }
                    aliProduct.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(aliProductSkuPropertyclass);

                    // These lists are provisional. Once MatchPropertys exists,
                    // SetAliProductSkuProper, which SaveAliProductDraft calls first, replaces
                    // SkuPropertyList and SkuPriceList with the grid built from the user's
                    // matches.
                    aliProduct.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(reuslt.ToList());
                }
                catch
                {
                }
            }
           
            /// <param name="aliProduct"></param>
            /// <param name="captureProduct"></param>
            public static void GetProductProperty(ChoiceProductInfo aliProduct, CaptureProduct captureProduct)
            {
                try
                {
                    // Returns without setting PropertyList unless CagegoryProperty passes
                    // IsEmptyAndGreaterThanZero.
                    if (!captureProduct.CagegoryProperty.IsEmptyAndGreaterThanZero())
                    {
                        return;
                    }

                    List<AliProductProperty> aliProductPropertyList = new List<AliProductProperty>();

                   
                    // With both PropertyId and PropertyValueId, a property becomes an id pair;
                    // with only PropertyValueId, that value id is paired with PropertyValueName;
                    // with no PropertyValueId, it is dropped. For example, id 10 with value id 20
                    // gives (10, 20), and value id 20 alone gives (20, name).
                    for (int i = 0; i < captureProduct.CagegoryProperty.Length; i++)
                    {
                        if (captureProduct.CagegoryProperty[i].PropertyId != null)
                        {
                            if (captureProduct.CagegoryProperty[i].PropertyValueId != null)
                            {
                                // PropertyValueId goes through ToString and long.Parse. A value
                                // that is not a whole number throws, and through the catch leaves
                                // PropertyList unset.
                                aliProductPropertyList.Add(new AliProductProperty((captureProduct.CagegoryProperty[i].PropertyId ?? 0),
                                    long.Parse(captureProduct.CagegoryProperty[i].PropertyValueId.ToString())));
                                continue;
                            }
                        }

                        if (captureProduct.CagegoryProperty[i].PropertyValueId != null)
                        {

                            aliProductPropertyList.Add(new AliProductProperty((captureProduct.CagegoryProperty[i].PropertyValueId ?? 0),
                                captureProduct.CagegoryProperty[i].PropertyValueName));
                        }

                    }


                    if (aliProductPropertyList != null)
                    {
                        aliProduct.PropertyList = new ReadOnlyCollection<AliProductProperty>(aliProductPropertyList);
                    }
                }
                catch
                {
                }
            }
            /// <summary>
            /// Translates the whole converted product on a worker with a TranslatorBLL for
            /// CurrentShop. The callback only clears the wait state and does not inspect the
            /// result.
            /// </summary>
            public void TranslateAli()
            {
                IsWaiting = true;
                WaitMessage = "正在翻译...";
                ThreadProxy.Execute(() =>
                {
                    TranslatorBLL translatorBLL = new TranslatorBLL(CurrentShop);
                    translatorBLL.Translate(AliProductConvert);
                    
                }, result =>
                {
                    IsWaiting = false;
                    WaitMessage = string.Empty;
                });
            }
            /// <summary>
            /// 翻译单个产品属性
            /// </summary>
            /// <param name="data"></param>
            public void Translate(MatchSkuPropertyData data)
            {
                // Same pattern for one SKU match: data is handed to ThreadProxy as the argument of
                // the worker delegate, which translates it for CurrentShop.
                IsWaiting = true;
                WaitMessage = "正在翻译...";
                ThreadProxy.Execute(Data =>
                {
                    TranslatorBLL translatorBLL = new TranslatorBLL(CurrentShop);
                    translatorBLL.Translate(Data);

                }, data, result =>
                {
                    IsWaiting = false;
                    WaitMessage = string.Empty;
                });
            }
            /// <summary>
            /// Wraps the current EditorHtml as the only detail of a single DeTailLocale with
            /// LocaleType Init, replacing any earlier DetailSourceList. SaveAliProductDraft calls
            /// it after the SKU step, so the saved detail is the latest composed HTML.
            /// </summary>
            public void SetProductDetail()
            {
                DeTailLocale deTailLocale = new DeTailLocale();

                deTailLocale.LocaleType = Locale.Init;
                deTailLocale.WebDetail = new List<ProductDetailNew>();
                deTailLocale.WebDetail.Add(new ProductDetailNewForHtml() { Contents = this.EditorHtml });
                this.AliProductConvert.DetailSourceList = new ReadOnlyCollection<DeTailLocale>(new DeTailLocale[] { deTailLocale });
            }

            /// <summary>
            /// The getter reads SettingKeys.CaptureMarketImageIndex on every access. It returns 0
            /// when the setting is missing, unparsable or the read throws. The setter compares
            /// against _selectMarketImageIndex, which starts at 0, and then stores the value.
            /// SaveAliProductDraft treats the index as 1-based, with 0 meaning no market image is
            /// derived.
            /// </summary>
            public int SelectMarketImageIndex
            {
                get
                {
                    try
                    {
                        int value;
                        if (int.TryParse(SettingBLL.CreateInstance().GetSetting(SettingKeys.CaptureMarketImageIndex), out value))
                        {
                            return value;
                        }
                    }
                    catch { }
                    return 0;
                }
                set
                {
                    if (_selectMarketImageIndex != value)
                    {
                        _selectMarketImageIndex = value;
                        OnPropertyChanged("SelectMarketImageIndex");
                        try
                        {
                            SettingBLL.CreateInstance().SaveSetting(SettingKeys.CaptureMarketImageIndex, value.ToString());
                        }
                        catch { }
                    }
                }
            }

            /// <summary>
            /// 获取编辑图片的目录
            /// </summary>
            /// <returns></returns>
            private string imagePath()
            {
                // Output folder for the padded and cut images made by GetImage11, GetImage34 and
                // fillImage. It is created on first use under _cache in the program folder.
                string path = Path.Combine(AppUtility.ExecPath, "_cache", "EditImage");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
            /// <summary>
            /// Returns a path or URL to a square image at least 800 on each side, or null on any
            /// failure. Smaller images are first padded on a white canvas by fillImage. An exact
            /// square is then returned as is; any other image is cut to a square of its shorter
            /// side. For example, 600×900 is padded to 800×900 and cut to 800×800, 1200×900 becomes
            /// 900×900, and 1000×1000 is unchanged.
            /// </summary>
            public string GetImage11(string imageUrl)
            {
                try
                {
                    byte[] imageData = ImageUtility.DownloadImage(imageUrl);
                    System.Drawing.Image imagecSize = ImageUtility.GetImageSize(imageData);
                    if (imagecSize.Width < 800 || imagecSize.Height < 800)
                    {
                        string savePath = Path.Combine(imagePath(), Guid.NewGuid().ToString() + ".jpg");
                        fillImage(imageData, imagecSize.Width < 800 ? 800 : imagecSize.Width,
                            imagecSize.Height < 800 ? 800 : imagecSize.Height, imagecSize.Width, imagecSize.Height, savePath);
                        // The padded file is read back through its local path, and imageUrl now
                        // names that file, so the checks below see the padded size.
                        imageData = ImageUtility.DownloadImage(savePath);
                        imageUrl = savePath;
                        imagecSize = ImageUtility.GetImageSize(imageData);
                    }
                    if (imagecSize.Width >= 800 && imagecSize.Height >= 800)
                    {

                        if (imagecSize.Width == imagecSize.Height)
                        {
                            return imageUrl;
                        }
                        else
                        {
                            // The shorter side decides the square: a landscape image keeps its
                            // height, a portrait one its width.
                            string savePath = Path.Combine(imagePath(), Guid.NewGuid().ToString() + ".jpg");
                            int width = 0;
                            int height = 0;
                            if (imagecSize.Width > imagecSize.Height || imagecSize.Height == imagecSize.Width)
                            {
                                height = imagecSize.Height;
                                width = height;
                            }
                            else if (imagecSize.Height > imagecSize.Width)
                            {
                                width = imagecSize.Width;
                                height = width;
                            }
                            ImageUtility.CutForCustom(imageData, savePath, width, height);
                            return savePath;
                        }
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }

            /// <summary>
            /// Unlike GetImage11 it has no try, so download or decode errors reach
            /// SaveAliProductDraft. Images narrower than 750 or shorter than 1000 are padded first.
            /// For example, 600×800 becomes a 750×1000 canvas, which already meets width ==
            /// height*3/4 (750 == 1000*3/4), so the padded file is returned.
            /// </summary>
            public string GetImage34(string imageUrl)
            {
                byte[] imageData = ImageUtility.DownloadImage(imageUrl);
                System.Drawing.Image imagecSize = ImageUtility.GetImageSize(imageData);
                if (imagecSize.Width < 750 || imagecSize.Height < 1000)
                {
                    string savePath = Path.Combine(imagePath(), Guid.NewGuid().ToString() + ".jpg");
                    fillImage(imageData, imagecSize.Width < 750 ? 750 : imagecSize.Width,
                        imagecSize.Height < 1000 ? 1000 : imagecSize.Height, imagecSize.Width, imagecSize.Height, savePath);
                    imageData = ImageUtility.DownloadImage(savePath);
                    imageUrl = savePath;
                    imagecSize = ImageUtility.GetImageSize(imageData);
                }
                if (imagecSize.Width >= 750 && imagecSize.Height >= 1000)
                {

                    // The arithmetic is integer, so height*3/4 truncates. For example, height 1001
                    // gives 750, so a 750×1001 image counts as 3:4 and is returned unchanged.
                    if (imagecSize.Width == imagecSize.Height * 3 / 4)
                    {
                        return imageUrl;
                    }
                    else
                    {
                        string savePath = Path.Combine(imagePath(), Guid.NewGuid().ToString() + ".jpg");
                        int width = 0;
                        int height = 0;
                        // An image wider than 3:4 keeps its height with width = height * 3 / 4;
                        // for example, 1500×1200 becomes 900×1200. A narrower one keeps its width
                        // with height = width * 4 / 3; for example, 750×1200 becomes 750×1000.
                        if (imagecSize.Width * 4 > imagecSize.Height * 3)
                        {
                            height = imagecSize.Height;
                            width = height * 3 / 4;
                        }
                        else if (imagecSize.Height > imagecSize.Width)
                        {
                            width = imagecSize.Width;
                            height = width * 4 / 3;
                        }
                        ImageUtility.CutForCustom(imageData, savePath, width, height);
                        return savePath;
                    }
                }
                return null;
            }

            /// <summary>
            /// Draws the source unscaled in the centre of a white width×height canvas and writes it
            /// as JPG to path. The offsets are half the size differences. For example, a 600×900
            /// source on an 800×900 canvas is drawn at (100, 0). Odd differences round down, so the
            /// spare pixel falls on the right or bottom edge.
            /// </summary>
            private void fillImage(byte[] datas, int width, int height, int sourceWidth, int sourceHeight, string path)
            {
                var differenceWidth = width - sourceWidth;
                var differenceHeight = height - sourceHeight;
                using (System.Drawing.Image sourceCuter = ImageUtility.GetImageSize(datas))
                {
                    System.Drawing.Size imageSize = new System.Drawing.Size(width, height);
                    System.Drawing.Bitmap bit = new System.Drawing.Bitmap(imageSize.Width, imageSize.Height);

                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bit))
                    {
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                        g.FillRectangle(System.Drawing.Brushes.White, 0, 0, imageSize.Width, imageSize.Height);
                        // There is no scaling, so the canvas must be at least the source size in
                        // both directions. Both callers ensure this by taking the larger of the
                        // minimum and the source side.
                        g.DrawImage(sourceCuter, differenceWidth / 2, differenceHeight / 2, sourceWidth, sourceHeight);





                        using (MemoryStream ms = new MemoryStream())
                        {

                            // The bitmap is encoded into memory first, then its bytes are copied
                            // into the file, which FileMode.Create overwrites if it exists.
                            bit.Save(ms, ImageUtility.GetFormate(FileType.Jpg));
                            using (MemoryStream copy = new MemoryStream(ms.ToArray()))
                            {

                                using (FileStream fs = new FileStream(path, FileMode.Create))
                                {

                                    copy.WriteTo(fs);
                                }
                            }

                        }
                    }
                }
            }
            /// <summary>
            /// Builds the final SKU grid and detail, picks market images, records the mappings,
            /// then saves to every target shop. It returns true only when every save reported
            /// success, and only then uploads the import record. SetAliProductSkuProper runs first
            /// and throws when SKU matching has errors, which stops the save before anything is
            /// written.
            /// </summary>
            public bool SaveAliProductDraft()
            {
                SetAliProductSkuProper();
                SetProductDetail();
                // The original id is kept for UploadImportRecord at the end, and the draft itself
                // is saved with ProLocalId 0.
                int productLocalId = AliProductConvert.ProLocalId;
                if (AliProductConvert.ProLocalId != 0)
                {
                    AliProductConvert.ProLocalId = 0;
                }
               

                // Ebay captures carry market images in Productmorekeyword1 as a JSON array: Name
                // "1" marks a rectangular image and "2" a square one, with the URL in Value. For
                // example, [{"Name":"2","Value":"u"}] gives one square image. XiaoGE captures use
                // ImageType and Url in the same way.
                if (OldProduct.CaptureUrlType == PlatFormType.Ebay && !string.IsNullOrWhiteSpace(OldProduct.Productmorekeyword1))
                {
                    try
                    {
                        List<ChoiceMarketImageInfo> imagesInfo = new List<ChoiceMarketImageInfo>();
                        // JArray.Parse throws on text that is not a JSON array, and the JObject
                        // cast throws on non-object items. Either ends in the empty catch, leaving
                        // MarketImageList as it was.
                        foreach (JObject jObject in JArray.Parse(OldProduct.Productmorekeyword1))
                        {
                            if (jObject.Value<string>("Name") == "1")
                            {
                                imagesInfo.Add(new ChoiceMarketImageInfo()
                                {
                                    Url = jObject.Value<string>("Value"),
                                    ImageType = ChoiceMarketImageType.rectangular
                                });
                            }
                            else if (jObject.Value<string>("Name") == "2")
                            {
                                imagesInfo.Add(new ChoiceMarketImageInfo()
                                {
                                    Url = jObject.Value<string>("Value"),
                                    ImageType = ChoiceMarketImageType.square
                                });
                            }
                        }
                        AliProductConvert.MarketImageList = imagesInfo.ToArray();
                    }
                    catch (Exception)
                    { }
                }
                else if (OldProduct.CaptureUrlType == PlatFormType.XiaoGE && !string.IsNullOrWhiteSpace(OldProduct.Productmorekeyword1))
                {
                    try
                    {
                        List<ChoiceMarketImageInfo> imagesInfo = new List<ChoiceMarketImageInfo>();
                        foreach (JObject jObject in JArray.Parse(OldProduct.Productmorekeyword1))
                        {
                            if (jObject.Value<string>("ImageType") == "1")
                            {
                                imagesInfo.Add(new ChoiceMarketImageInfo()
                                {
                                    Url = jObject.Value<string>("Url"),
                                    ImageType = ChoiceMarketImageType.rectangular
                                });
                            }
                            else if (jObject.Value<string>("ImageType") == "2")
                            {
                                imagesInfo.Add(new ChoiceMarketImageInfo()
                                {
                                    Url = jObject.Value<string>("Url"),
                                    ImageType = ChoiceMarketImageType.square
                                });
                            }
                        }
                        AliProductConvert.MarketImageList = imagesInfo.ToArray();
                    }
                    catch (Exception)
                    {
                        
                    }
                }
                else
                {

                    // Other captures derive both market images from one product image chosen by
                    // the 1-based SelectMarketImageIndex. For example, index 2 with 5 images uses
                    // Images[1]. Index 0, an index past the image count, or a blank URL leaves
                    // MarketImageList untouched.
                    if (SelectMarketImageIndex > 0 && AliProductConvert.Images.Length >= SelectMarketImageIndex)
                    {
                        string imageUrl = AliProductConvert.Images[this.SelectMarketImageIndex - 1]?.ImageUri;
                        if (!string.IsNullOrWhiteSpace(imageUrl))
                        {
                            string image_1_1_url = GetImage11(imageUrl);
                            string image_3_4_url = GetImage34(imageUrl);


                            AliProductConvert.MarketImageList = new ChoiceMarketImageInfo[]
                        {
                        new ChoiceMarketImageInfo{ ImageType =  ChoiceMarketImageType.rectangular, Url = image_3_4_url},
                        new ChoiceMarketImageInfo{ ImageType =  ChoiceMarketImageType.square, Url = image_1_1_url}
                        };
                        }
                    }
                }
                ProductBLL productBLL = ProductBLL.CreateInstance(CurrentShop);
                // Stores the chosen category so the next dialog starts with it, as read in the
                // constructor.
                _settingBLL.SaveSetting(choiceCaptureCategoryId, this.AliProductConvert.CategoryId.ToString());

                // Mapping info is built from the original product. It then receives the attribute
                // and SKU mappings collected by execute and SetAliProductSkuProper, plus the
                // target category.
                AliProductConvert.CaptureMappingInfo = CaptureData.AIMapping.MappingManager.GetMapping(new MappingModel { SourceProductInfo = OldProduct, TargePlatFormType = PlatFormType.AliChoice, TargetSite = ShopSite.Default });
                AliProductConvert.CaptureMappingInfo.CaptureAttrMappings = CaptureAttrMappings;
                AliProductConvert.CaptureMappingInfo.CaptureSkuMappings = CaptureSkuMappings;
                AliProductConvert.CaptureMappingInfo.TargeCategoryId = AliProductConvert.CategoryId;
                AliProductConvert.CaptureMappingInfo.TargeCategoryName = AliProductConvert.CategoryName;


                bool saved = true;
                // With several shops, the USD shops are saved before UpdateCurrency converts the
                // draft from "USD" to "CNY", and every other shop is saved after it. saved &=
                // stays false once any save fails, but the remaining shops are still tried. For
                // example, shops A(USD), B(CNY) and C(USD) give: A and C saved, conversion, then
                // B.
                if (OnlineShops.Length > 1)
                {

                    var usds = OnlineShops.Where(o => o.Currency == "USD");
                    if (usds.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in usds)
                        {
                            saved &= productBLL.SaveProduct(this.AliProductConvert, item);
                        }

                    }

                    ProductBLL.CreateInstance(CurrentShop).UpdateCurrency(this.AliProductConvert, "USD", "CNY");
                    foreach (var item in OnlineShops)
                    {
                        if (!(usds?.Contains(item) ?? false))
                        {
                          saved &= productBLL.SaveProduct(this.AliProductConvert, item);
                        }
                    }
                }
                else
                {

                    // With one shop, the draft is converted only when that shop's currency is CNY,
                    // and it is saved through EnsureLocalLatest rather than SaveProduct.
                    if (CurrentShop.Currency == "CNY")
                    {
                        ProductBLL.CreateInstance(CurrentShop).UpdateCurrency(this.AliProductConvert, "USD", CurrentShop.Currency);
                    }
                    saved = productBLL.EnsureLocalLatest(this.AliProductConvert, false, false, false, null);
                }
                if (saved)
                {
                    // Uses the id captured before ProLocalId was reset to 0.
                    CaptureBLL.CreateInstance(CurrentShop).UploadImportRecord(new int[] { productLocalId });
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Pools every image URL the pickers may offer, in this order: main images, detail
            /// images, SKU value images not already pooled, then each src value in the HTML detail.
            /// Main and detail lists are added as they are, so a URL present in both appears twice.
            /// </summary>
            private void GetAllImage()
            {
                List<string> allImages = new List<string>();
                if (OldProduct.ProductImg != null && OldProduct.ProductImg.Any())
                {
                    allImages.AddRange(OldProduct.ProductImg);
                }
                if (OldProduct.DeteilImage != null && OldProduct.DeteilImage.Any())
                {
                    allImages.AddRange(OldProduct.DeteilImage);
                }


                if (OldProduct.PriceSkuList != null)
                {
                    foreach (SkuPriceProperty price in OldProduct.PriceSkuList)
                    {
                        if (price.SkuPropertyList != null && price.SkuPropertyList.Count() > 0)
                        {
                            foreach (ProductProperty item in price.SkuPropertyList)
                            {
                                if (item != null && !string.IsNullOrWhiteSpace(item.AttrValueImage) && !allImages.Contains(item.AttrValueImage))
                                {
                                    allImages.Add(item.AttrValueImage);
                                }
                            }
                        }
                    }
                }
                if (!string.IsNullOrWhiteSpace(OldProduct.ProductDeteil))
                {
                    // The pattern only takes double-quoted src values. For example, src="a.jpg"
                    // adds a.jpg once the prefix and quotes are stripped.
                    MatchCollection imageMatch = Regex.Matches(OldProduct.ProductDeteil, "src=\"[^\"]+\"");
                    if (imageMatch.Count > 0)
                    {
                        foreach (var image in imageMatch)
                        {
                            if (!string.IsNullOrWhiteSpace(image?.ToString()))
                            {
                                allImages.Add(image?.ToString()?.Replace("src=", "")?.Replace("\"", ""));
                            }
                        }
                    }
                }
                AllImages = new ObservableCollection<string>(allImages.ToArray());
            }
            /// <summary>
            /// 操作图片
            /// </summary>
            /// <param name="images"></param>
            public void MainImageOperation(ImageInfo[] images, bool isPlusWater)
            {
                // Does nothing unless watermarking is on. WaitMessage shows progress such as
                // (2/5). A remote URI is first downloaded into TemporaryPath, then a file URI is
                // watermarked. Errors are kept on each image in IsUploadSuccess and Message
                // instead of stopping the loop, so the remaining images are still processed.
                if (isPlusWater)
                {
                    for (int n = images.Length, i = 0; i < n; i++)
                    {

                        WaitMessage = $"正在加水印({(i + 1)}/{n})";
                        try
                        {
                            // new Uri throws on a relative string. That lands in the catch below
                            // and marks only this image.
                            Uri uri = new Uri(images[i].ImageUri);
                            if (!uri.IsLoopback)
                            {
                                DownOneImage(images[i]);
                            }
                            Uri uri1;
                            // If TryCreate fails, uri1 is null and reading IsFile throws, which
                            // the catch records on this image.
                            Uri.TryCreate(images[i].ImageUri.CompletionUri(), UriKind.Absolute, out uri1);
                            if (uri1.IsFile)
                            {
                                WatermarkImages(images[i]);
                            }
                        }
                        catch (Exception ex)
                        {
                            images[i].IsUploadSuccess = false;
                            images[i].Message = ex.Message;
                        }
                    }



                }

            }


            /// <summary>
            /// 添加水印
            /// </summary>
            public void WatermarkImages(ImageInfo image)
            {
                try
                {
                    // IsWatermark prevents a second watermark when step 1 is repeated. The
                    // watermark is made for AppContext.CurrentShop from the file name and the
                    // draft's minimum price, and the image then points at the returned local file.
                    if (!image.IsWatermark)
                    {
                        ImageWaterMark water = ImageWaterMark.EnsureInstance(AppContext.CurrentShop);
                        Uri uri = new Uri(image.ImageUri);
                        Uri waterUri = water.WatermarkImages(uri, GetImageName(uri), AliProductConvert.GetMinPrice());
                        image.ImageUri = waterUri.LocalPath;
                        image.IsWatermark = true;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }

            /// <summary>
            /// 下载一张图片
            /// </summary>
            /// <param name="image"></param>
            private void DownOneImage(ImageInfo image)
            {
                // Only WebException is retried, up to 3 times (4 attempts in all); other
                // exceptions leave at once. The file name is a new GUID, so each download gets
                // its own file.
                int downTime = 0;
                while (true)
                {
                    try
                    {

                        using (WebClient webClient = new WebClient())
                        {
                            string filepath = Path.Combine(imageTemporaryPath, Guid.NewGuid().ToString("N") + ".jpg");
                            webClient.DownloadFile(image.ImageUri, filepath);
                            image.ImageUri = filepath;
                            image.IsDownloadSuccess = true;


                        }
                        break;
                    }
                    catch (WebException ex)
                    {
                        if (downTime < 3)
                        {
                            downTime++;
                            continue;
                        }
                        throw ex;
                    }
                }

            }
            /// <summary>
            /// 删除图片
            /// </summary>
            /// <param name="images"></param>
            public void RemoveImage(ImageInfo[] images)
            {
                // Runs on a worker from Delete_Click, so removal goes through RemoveForThread.
                foreach (var image in images)
                {
                    MainImages.RemoveForThread(image);
                }
            }
            public string GetImageName(Uri image)
            {
                return Path.GetFileNameWithoutExtension(image.LocalPath);
            }

            /// <summary>
            /// 设置主图
            /// </summary>
            public void SetMianImage(string[] images)
            {
                try
                {
                    // Adds each picked URL that MainImages does not already hold, through
                    // AddForThread because AddPicture_Click runs this on a worker. Duplicates are
                    // skipped silently.
                    foreach (var img in images)
                    {
                        if (!MainImages.Contains(m => m.ImageUri == img))
                        {
                            MainImages.AddForThread(new ImageInfo { ImageUri = img });
                        }
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            private ReadOnlyCollection<AliProductAttribute2ForSku> _skuAttributes;

            public ReadOnlyCollection<AliProductAttribute2ForSku> SkuAttributes
            {
                get { return _skuAttributes; }
                set { if (this._skuAttributes != value) { this._skuAttributes = value; this.OnPropertyChanged("SkuAttributes"); } }
            }

            /// <summary>
            /// A Visibility name kept as text for binding. InitDatas sets it to Collapsed when the
            /// capture has any category property.
            /// </summary>
            private string _isShowMatch = "Visible";

            public string IsShowMatch
            {
                get { return _isShowMatch; }
                set { if (_isShowMatch != value) { _isShowMatch = value; OnPropertyChanged("IsShowMatch"); } }
            }


            /// <summary>
            /// Raw name/value pairs from the capture, kept by InitDatas so that execute works from
            /// the full set each time step 2 is left.
            /// </summary>
            private List<AliProductCustomProperty> productPropertyList;

            /// <summary>
            /// Entry to step 2. It rebuilds the raw pairs, loads the local leaf category for
            /// CategoryId, then builds the attribute and property options. Errors show a message,
            /// and finally clears the wait state either way.
            /// </summary>
            public void InitDatas()
            {
                IsWaiting = true;
                WaitMessage = "正在初始化数据...";
                try
                {
                    productPropertyList = new List<AliProductCustomProperty> { };
                    if (OldProduct.CagegoryProperty != null)
                    {
                        foreach (var p in OldProduct.CagegoryProperty)
                        {
                            IsShowMatch = "Collapsed";
                            productPropertyList.Add(new AliProductCustomProperty { Name = p.PropertyName, Value = p.PropertyValueName });
                        }
                    }


                    // Resetting CustomPropertyList to every raw pair lets initDatas group over all
                    // of them, even after an earlier execute narrowed the list.
                    AliProductConvert.CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(productPropertyList);
                    // initDatas and execute key their mapping reads and writes on Category.ID, so
                    // the category must be loaded first.
                    this.Category = _categoryBLL.GetLocalLeafCategoryById(AliProductConvert.CategoryId);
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

            private AliProductAttribute2[] productAttributes
            {
                get;
                set;
            }
            /// <summary>
            /// Setting key under which the last used category id is read in the constructor and
            /// written on save.
            /// </summary>
            private SettingKeys choiceCaptureCategoryId =  SettingKeys.ChoiceCaptureCategoryId;

            /// <summary>
            /// Loads the category's attributes, builds AttributeOptions from them, and keeps the
            /// SKU attributes sorted by Spec. Each attribute is inserted before the first one with
            /// a larger Spec, so equal Specs keep their load order. For example, Specs 2, 1, 2 give
            /// 1, 2, 2, with the two 2s in their original order. When productAttributes is null,
            /// SkuAttributes keeps its old value.
            /// </summary>
            private void GetProductProperty()
            {

                productAttributes = _categoryBLL.GetProductAttributes(Category.ID, false, true);
                this.AttributeOptions = AttributeOption.Create(productAttributes);

                List<AliProductAttribute2ForSku> attributes = new List<AliProductAttribute2ForSku>();
                if (productAttributes != null)
                {
                    foreach (AliProductAttribute2 item in productAttributes)
                    {
                        AliProductAttribute2ForSku attribute = item as AliProductAttribute2ForSku;
                        if (attribute != null)
                        {
                            attribute.ConvertValues();
                            int index = 0;
                            for (; index < attributes.Count; index++)
                            {
                                if (attribute.Spec < attributes[index].Spec)
                                {
                                    break;
                                }
                            }
                            attributes.Insert(index, attribute);
                        }
                    }
                    this.SkuAttributes = new ReadOnlyCollection<AliProductAttribute2ForSku>(attributes.ToArray());
                }
            }
            /// <summary>
            /// 获取、生成产品映射的数据
            /// </summary>
            private void initDatas()
            {
                try
                {
                    this.GetProductProperty();
                    // Groups the custom properties by name with distinct values. For example,
                    // Color=Red, Color=Blue, Color=Red give Color → [Red, Blue].
                    Dictionary<string, List<string>> sourceProperties = new Dictionary<string, List<string>>();
                    if (AliProductConvert.CustomPropertyList != null)
                    {
                        foreach (AliProductCustomProperty cusProperty in AliProductConvert.CustomPropertyList)
                        {
                            List<string> values;
                            if (!sourceProperties.TryGetValue(cusProperty.Name, out values))
                            {
                                values = new List<string>();
                                sourceProperties.Add(cusProperty.Name, values);
                            }
                            if (!values.Contains(cusProperty.Value))
                            {
                                values.Add(cusProperty.Value);
                            }
                        }
                    }


                    List<PropertyOption> propertyOptions = new List<PropertyOption>();
                    MappingBLL mappingBLL = new MappingBLL();

                    // Each name starts on AttributeOptions[0]. A mapping stored earlier for this
                    // category and name changes that: a positive id selects the SelectedAttribute
                    // option for that attribute if it still exists, and -1 selects the Ignored
                    // option. Any other stored value, or a positive id with no matching option,
                    // keeps the first option.
                    foreach (var item in sourceProperties)
                    {
                        //已创建匹配属性
                        AttributeOption attributeOption = this.AttributeOptions[0];
                        var attrId = mappingBLL.ReadAttributeName(this.Category.ID, item.Key);
                        //选择匹配属性
                        if (attrId > 0)
                        {
                            var option = AttributeOptions.FirstOrDefault(o => o.OptionType == AttributeOptionType.SelectedAttribute && o.ProductAttribute.Id == attrId);
                            if (option != null)
                            {
                                attributeOption = option;
                            }
                        }
                        else if (attrId == -1)
                        {
                            attributeOption = AttributeOptions.FirstOrDefault(o => o.OptionType == AttributeOptionType.Ignored);
                        }


                        propertyOptions.Add(new PropertyOption(AliProductConvert.CategoryId, item.Key, item.Value)
                        {
                            SelectedAttributeOption = attributeOption,
                        });
                    }
                    this.PropertyOptions = propertyOptions;

                }
                catch (Exception ex)
                {
                    MessageBoxHelper.ShowMessage(ex.Message);
                }
            }

            /// <summary>
            /// Runs on a worker when leaving step 2, starting from the converted PropertyList and
            /// walking every raw pair. Pairs set to custom information are merged per name; ignored
            /// pairs are saved with attribute id -1; pairs matched to a category attribute add a
            /// CaptureAttrMapping and save their values. With no raw pairs it changes nothing.
            /// </summary>
            public void execute()
            {
                MappingBLL bll = new MappingBLL();
                if (productPropertyList != null && productPropertyList.Count > 0)
                {
                    List<AliProductProperty> aliProductPropertys = new List<AliProductProperty>();

                    if (AliProductConvert.PropertyList != null && AliProductConvert.PropertyList.Count > 0)
                    {
                        aliProductPropertys.AddRange(AliProductConvert.PropertyList);
                    }
                    List<AliProductCustomProperty> customPropertys = new List<AliProductCustomProperty>();

                    foreach (var customProperty in productPropertyList)
                    {
                        // initDatas creates one PropertyOption per distinct name, and this lookup
                        // relies on that. First throws when no option matches, and the error
                        // reaches matchProperCallBack.
                        var model = PropertyOptions.First(p => p.Name == customProperty.Name);

                        if (model.SelectedAttributeOption.OptionType == AttributeOptionType.CustomerInformation)
                        {
                            // Values chosen as custom information are merged per name; for
                            // example, Material=Cotton and Material=Silk become one custom
                            // property "Cotton,Silk". The first pair of a name is copied into the
                            // list and the copy's Value is extended, so a second run starts anew.
                            if (customPropertys.FirstOrDefault(i => i.Name == customProperty.Name) != null)
                            {
                                customPropertys.FirstOrDefault(i => i.Name == customProperty.Name).Value = customPropertys.FirstOrDefault(i => i.Name == customProperty.Name).Value + "," + customProperty.Value;
                            }
                            else
                            {
                                customPropertys.Add(new AliProductCustomProperty { Name = customProperty.Name, Value = customProperty.Value });
                            }
                        }
                        else if (model.SelectedAttributeOption.OptionType == AttributeOptionType.Ignored)
                        {
                            bll.SaveAttribute(Category.ID, customProperty.Name, customProperty.Value, -1, null);
                        }
                        else if (model.SelectedAttributeOption.OptionType == AttributeOptionType.SelectedAttribute)
                        {
                            // The value option is found by the raw value. Read() turns its
                            // attribute into properties, and its ListBox or CheckBox selection
                            // becomes the value mapping. For a CheckBox only the first selected
                            // item is recorded.
                            var valueOption = model.ValueOptions.First(v => v.Value == customProperty.Value);
                            var list = valueOption.ProductAttribute.Read();
                            var attrValus = new CaptureAttrMapping { SourceAttrName = model.Name, TargeAttrId = model.SelectedAttributeOption.ProductAttribute.Id, TargeAttrName = model.SelectedAttributeOption.ProductAttribute.Names.ToString(), CaptureAttrValueMappings = new List<CaptureAttrValueMapping>() };

                            switch (model.SelectedAttributeOption.ProductAttribute.AttributeShowTypeValue)
                            {
                                case AliProductAttributeShowTypes.ListBox:
                                    var listbox = valueOption.ProductAttribute as AliProductAttribute2ForListBox;
                                    if (listbox.SelectedItem != null && listbox.SelectedItem.Id > 0)
                                    {
                                        attrValus.CaptureAttrValueMappings.Add(new CaptureAttrValueMapping { SourceAttrValueName = customProperty.Value, TargeAttrValueName = listbox.SelectedItem.Names.ToString(), TargeAttrValueId = listbox.SelectedItem.Id });
                                    }
                                    break;
                                case AliProductAttributeShowTypes.CheckBox:
                                    var checkbox = valueOption.ProductAttribute as AliProductAttribute2ForCheckBox;
                                    if (checkbox.SelectedItems.IsEmptyAndGreaterThanZero())
                                    {
                                        attrValus.CaptureAttrValueMappings.Add(new CaptureAttrValueMapping { SourceAttrValueName = customProperty.Value, TargeAttrValueName = checkbox.SelectedItems[0].Names.ToString(), TargeAttrValueId = checkbox.SelectedItems[0].Id });
                                    }
                                    break;
                                default: break;
                            }
                            CaptureAttrMappings.Add(attrValus);
                            // For non-SKU attributes, the read properties replace any earlier ones
                            // with the same AttrId. For example, a captured (10, 20) is dropped
                            // when the user mapped attribute 10 to value 30.
                            if (!model.SelectedAttributeOption.IsSku)
                            {
                                aliProductPropertys.RemoveAll(p => list.Contains(l => l.AttrId == p.AttrId));
                                aliProductPropertys.AddRange(list);
                            }
                            //保存去AI数据映射
                            bll.SaveAttribute(Category.ID, customProperty.Name, customProperty.Value, model.SelectedAttributeOption.ProductAttribute.Id, list.ToList());
                        }
                    }

                    // Pairs not set to custom information drop out of CustomPropertyList here,
                    // while PropertyList gains the attribute values chosen above.
                    AliProductConvert.CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(customPropertys);
                    AliProductConvert.PropertyList = new ReadOnlyCollection<AliProductProperty>(aliProductPropertys);
                }
            }

            /// <summary>
            /// Leaf category loaded by InitDatas. Its ID keys the mappings read in initDatas and
            /// saved in execute.
            /// </summary>
            public AliProductCategory Category { get; private set; }

            private List<AttributeOption> _attributeOptions;
            public List<AttributeOption> AttributeOptions
            {
                get { return _attributeOptions; }
                set { if (this._attributeOptions != value) { this._attributeOptions = value; this.OnPropertyChanged("AttributeOptions"); } }
            }

            private List<PropertyOption> _propertyOptions;
            public List<PropertyOption> PropertyOptions
            {
                get { return _propertyOptions; }
                private set { if (this._propertyOptions != value) { this._propertyOptions = value; this.OnPropertyChanged("PropertyOptions"); } }
            }
            /// <summary>
            /// SKU属性
            /// </summary>
            private MatchSkuPropertyData[] _matchPropertys;

            /// <summary>
            /// One entry per SKU attribute, built by setSkuProperty. SetAliProductSkuProper reads
            /// the user's selected capture properties and value matches from it.
            /// </summary>
            public MatchSkuPropertyData[] MatchPropertys
            {
                get { return _matchPropertys; }
                set { if (_matchPropertys != value) { _matchPropertys = value; OnPropertyChanged("MatchPropertys"); } }
            }

            /// <summary>
            /// 初始化SKU数据
            /// </summary>
            public void InidSkuData()
            {
                // Shows the wait state and runs initData on a worker; the callback below clears it
                // and reports errors.
                IsWaiting = true;
                WaitMessage = "正在初始化数据...";
                ThreadProxy.Execute(initData, DefaultCallBack);
            }
            /// <summary>
            /// Unlike the window's DefaultCallBack, this one also clears WaitMessage.
            /// </summary>
            void DefaultCallBack(ThreadProxyCallbackResult result)
            {
                IsWaiting = false;
                WaitMessage = string.Empty;
                if (result != null && result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            }
            /// <summary>
            /// Gives every SKU attribute a MatchSkuPropertyData with the same candidate list and
            /// the full PriceSkuList. The candidates are the captured FilterSkuPropertys whose name
            /// and value are both non-blank. SkuAttributes must already be set by step 2's
            /// GetProductProperty; a null value throws here.
            /// </summary>
            private void setSkuProperty()
            {
                List<MatchSkuPropertyData> MatchSkuPropertyDatas = new List<MatchSkuPropertyData>();
                foreach (var s in SkuAttributes)
                {
                    MatchSkuPropertyData data = new MatchSkuPropertyData();
                    List<ProductProperty> captureProperties = new List<ProductProperty>();
                    if (OldProduct.FilterSkuPropertys!=null&&OldProduct.FilterSkuPropertys.Length!=0)
                    {
                        captureProperties.AddRange(OldProduct.FilterSkuPropertys.Where(o => !string.IsNullOrWhiteSpace(o.PropertyName) && !string.IsNullOrWhiteSpace(o.PropertyValueName)));
                    }
                    data.CapturePropertyList = captureProperties.ToArray();
                   
                    data.SkuAttribute = s;
                    data.CaptureSkuPricePro = OldProduct.PriceSkuList;
                    MatchSkuPropertyDatas.Add(data);
                }
                MatchPropertys = MatchSkuPropertyDatas.ToArray();
            }

            /// <summary>
            /// Restores earlier SKU matches from MappingBLL. For each SKU attribute other than id
            /// 200007763, each stored entry is a comma-joined list of source property names. The
            /// first entry whose every name exists among the candidates becomes SelectProperty. For
            /// example, a stored "Color,Size" needs both Color and Size among the captured SKU
            /// properties.
            /// </summary>
            private void initData()
            {
                try
                {
                    setSkuProperty();
                    if (MatchPropertys != null && MatchPropertys.Length != 0)
                    {
                        MappingBLL mappingBLL = new MappingBLL();
                        List<ProductProperty> captureList = MatchPropertys.FirstOrDefault().CapturePropertyList.ToList();

                        // The restore runs only when FilterSkuPropertys passes
                        // IsEmptyAndGreaterThanZero. Taking captureList from the first entry works
                        // because every entry got the same candidate list.
                        if (OldProduct.FilterSkuPropertys.IsEmptyAndGreaterThanZero())
                        {
                            foreach (MatchSkuPropertyData match in MatchPropertys)
                            {
                                if (match.SkuAttribute.Id != 200007763L)
                                {
                                    // Stored entries for this category and attribute are tried in
                                    // the order ReadAttributeName returns them.
                                    foreach (var attrNames in mappingBLL.ReadAttributeName(AliProductConvert.CategoryId, match.SkuAttribute.Id))
                                    {
                                        bool isfind = true;
                                        List<ProductProperty> propertyList = new List<ProductProperty>();
                                        foreach (var sourceAttrName in attrNames.SplitExt(","))
                                        {
                                            var targearProperty = captureList.FirstOrDefault(o => o.PropertyName == sourceAttrName);
                                            if (targearProperty == null)
                                            {
                                                isfind = false;
                                                break;
                                            }
                                            else
                                            {
                                                propertyList.Add(targearProperty);
                                            }
                                        }
                                        if (isfind && propertyList.IsEmptyAndGreaterThanZero())
                                        {
                                            match.SelectProperty = propertyList.ToArray();
                                            List<AliProductProperty> AliProductPropertys = mappingBLL.ReadAttributeValue(AliProductConvert.CategoryId, match.SkuAttribute.DisplayName, attrNames);
                                            // A null value list stops the search for this
                                            // attribute.
                                            if (AliProductPropertys == null)
                                            {
                                                break;
                                            }
                                            foreach (CaptureValues value in match.MatchAttributeValue)
                                            {
                                                // The stored pair whose AttrValue equals the capture
                                                // text gives an AttrValueId, and the target value
                                                // with that Id is selected. Without such a pair
                                                // nothing matches, and the value keeps its current
                                                // selection.
                                                var matchedValue = value.AliAttributeValue.FirstOrDefault(a => a.Id == AliProductPropertys.FirstOrDefault(o => o.AttrValue == value.CaptureAttributeValue)?.AttrValueId);
                                                if (matchedValue != null)
                                                {
                                                    value.SelectAliAttributeValue = matchedValue;
                                                   
                                                }
                                            }

                                            // Only the first complete match per attribute is
                                            // applied.
                                            break;
                                        }

                                    }
                                }
                            }
                        }

                        // Restores the IsCustom flag saved by RecordIsOrNoPreservation onto the
                        // first attribute with CustomizedName. The file holds True or False; any
                        // other text makes Convert.ToBoolean throw into the catch below.
                        if (System.IO.File.Exists(Route()))
                        {
                            var dataMac = MatchPropertys.Where(m => m.SkuAttribute.CustomizedName).FirstOrDefault();
                            if (dataMac != null)
                                dataMac.IsCustom = Convert.ToBoolean(System.IO.File.ReadAllText(Route(), Encoding.UTF8));
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBoxHelper.ShowMessage(ex.Message);
                }
            }

            /// <summary>
            /// 自定义名称设置的记录文件
            /// </summary>
            /// <returns></returns>
            private string Route()
            {
                return System.IO.Path.Combine(AliCaptureSettingPath, "RecordIsOrNoPreservation.txt");
            }

            /// <summary>
            /// Writes the IsCustom flag of the first CustomizedName attribute so that initData can
            /// restore it next time. Nothing is written when no attribute has CustomizedName.
            /// MatchPropertys must not be null here, which SetAliProductSkuProper checks before
            /// calling it.
            /// </summary>
            public void RecordIsOrNoPreservation()
            {
                var dataMac = MatchPropertys.Where(m => m.SkuAttribute.CustomizedName).FirstOrDefault();
                if (dataMac != null)
                    System.IO.File.WriteAllText(Route(), dataMac.IsCustom.ToString());
            }

            /// <summary>
            /// 设置Sku产品属性
            /// </summary>
            public void SetAliProductSkuProper()
            {
                // Does nothing before the SKU step has built MatchPropertys, which leaves the
                // lists from ConvertData. Otherwise it validates the matches and throws an
                // Exception carrying the messages. When validation passes, it records SKU mappings
                // and rebuilds SkuPropertyList and SkuPriceList as every combination of the chosen
                // values.
                if (MatchPropertys != null)
                {
                    RecordIsOrNoPreservation();
                    string message = string.Empty;

                    foreach (MatchSkuPropertyData data in MatchPropertys)
                    {
                        // The one error text compared here is left out of the messages, so it
                        // never blocks saving.
                        if (!string.IsNullOrWhiteSpace(data.Error) && data.Error != "自定义值只能输入[0-9]和英文半角字符")
                        {
                            message += data.Error + Environment.NewLine;
                        }
                    }
                    List<string> repeatlist = new List<string>();
                    List<string> chosenNames = new List<string>();
                    // A capture property name with a non-null value may be chosen under only one
                    // SKU attribute. For example, Color chosen under two attributes gives one
                    // duplicate line after Distinct. When any duplicate exists, these lines
                    // replace message, so other collected errors are not reported in that run.
                    foreach (MatchSkuPropertyData data in MatchPropertys)
                    {
                        if (data.SelectProperty.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var item in data.SelectProperty)
                            {
                                if (item.PropertyValueName != null)
                                {
                                    if (chosenNames.FirstOrDefault(o => o == item.PropertyName) == null)
                                    {
                                        chosenNames.Add(item.PropertyName);
                                    }
                                    else
                                    {
                                        repeatlist.Add(item.PropertyName + "属性重复选择");
                                    }
                                }
                            }
                        }
                    }
                    if (repeatlist.IsEmptyAndGreaterThanZero())
                    {
                        message = string.Join("\r\n", repeatlist.ToArray().Distinct());
                    }

                    if (string.IsNullOrWhiteSpace(message))
                    {
                        try
                        {
                            MappingBLL bll = new MappingBLL();
                            List<AliProductSkuProperty> property = new List<AliProductSkuProperty>();
                            Dictionary<AliProductSkuProperty, CaptureValues> aliexpressSku = new Dictionary<AliProductSkuProperty, CaptureValues>();
                            // The attribute with id 200007763 is not matched through capture
                            // values; its SelectedItems become SKU properties directly.
                            foreach (var attrbute in SkuAttributes)
                            {
                                if (attrbute.Id == 200007763L)
                                {
                                    if (attrbute.SelectedItems != null)
                                    {
                                        foreach (var values in attrbute.SelectedItems)
                                        {
                                            property.Add(new AliProductSkuProperty(attrbute.Id, values.Id));
                                        }
                                    }
                                }
                            }

                            // Each chosen target value becomes a SKU property with its custom name
                            // and image. The mapping names the source properties in name order,
                            // for example "Color,Size". It is recorded and saved only when
                            // SelectProperty is not empty.
                            foreach (MatchSkuPropertyData data in MatchPropertys)
                            {
                                if (data.MatchAttributeValue != null)
                                {
                                    CaptureAttrMapping attrMapping = new CaptureAttrMapping();
                                    attrMapping.SourceAttrName = string.Join(",", data.SelectProperty.OrderBy(o => o.PropertyName).Select(o => o.PropertyName));
                                    attrMapping.TargeAttrName = data.SkuAttribute.DisplayName;
                                    attrMapping.TargeAttrId = data.SkuAttribute.Id;
                                    attrMapping.CaptureAttrValueMappings = new List<CaptureAttrValueMapping>();
                                    var newproperty = new List<AliProductProperty>();
                                    foreach (var item in data.MatchAttributeValue)
                                    {
                                        // Values left unmatched or matched to id 0 are skipped and
                                        // take no part in the grid.
                                        if (item.SelectAliAttributeValue != null && item.SelectAliAttributeValue.Id != 0)
                                        {
                                            AliProductSkuProperty aliSkuProperty = new AliProductSkuProperty(data.SkuAttribute.Id, item.SelectAliAttributeValue.Id);
                                            aliSkuProperty.CustomAttrValue = item.CustomAttrValName;//设置自定义名称
                                            aliSkuProperty.CustomImage = item.CustomImage;
                                            property.Add(aliSkuProperty);
                                            // aliexpressSku is keyed by the new property object.
                                            // The lookups below search it by AttrId and
                                            // AttrValueId instead of by key.
                                            aliexpressSku.Add(aliSkuProperty, item);
                                            newproperty.Add(new AliProductProperty(data.SkuAttribute.Id, item.SelectAliAttributeValue.Id, item.CaptureAttributeValue));
                                            attrMapping.CaptureAttrValueMappings.Add(new CaptureAttrValueMapping()
                                            {
                                                CustomImage = item.CustomImage?.ImageUri,
                                                CustomName = item.CustomAttrValName,
                                                TargeAttrValueId = item.SelectAliAttributeValue.Id,
                                                TargeAttrValueName = item.SelectAliAttributeValue.Names.NameCn,
                                                SourceAttrValueName = item.CaptureAttributeValue
                                            });
                                        }
                                    }
                                    if (data.SelectProperty.IsEmptyAndGreaterThanZero())
                                    {
                                        CaptureSkuMappings.Add(attrMapping);
                                        bll.SaveAttribute(AliProductConvert.CategoryId, data.SkuAttribute.DisplayName, string.Join(",", data.SelectProperty.OrderBy(o => o.PropertyName).Select(o => o.PropertyName)), data.SkuAttribute.Id, newproperty.ToList());
                                    }
                                }
                            }
                            // Chosen properties are regrouped per SKU attribute in the order of
                            // skuAttr.Values, not the order the user picked them. Attributes with
                            // no chosen value are left out of the grid.
                            AliProductAttribute2ForSku[] attriList = SkuAttributes.ToArray();

                            List<AliProductSkuProperty> list = new List<AliProductSkuProperty>(property.Count);
                            List<List<AliProductSkuProperty>> skuProList = new List<List<AliProductSkuProperty>>();
                            foreach (AliProductAttribute2ForSku skuAttr in attriList)
                            {
                                List<AliProductSkuProperty> Skulist = new List<AliProductSkuProperty>();

                                foreach (AliProductAttributeValue2 skuAttrValue in skuAttr.Values)
                                {
                                    // Only values present in property, meaning chosen above, are
                                    // taken for each attribute.
                                    var all = property.FirstOrDefault(s => s.AttrId == skuAttr.Id && s.AttrValueId == skuAttrValue.Id);
                                    if (all != null)
                                    {
                                        Skulist.Add(all);
                                    }
                                }

                                if (Skulist.Count > 0)
                                {
                                    list.AddRange(Skulist);
                                    skuProList.Add(Skulist);
                                }
                            }
                            List<ChoiceProductSkuPrice> newSkuList = new List<ChoiceProductSkuPrice>();
                            if (skuProList.Count > 0)
                            {
                                // flags[i] counts the combinations of group i and every later
                                // group, so combination n takes item (n % flags[i]) / flags[i+1]
                                // from group i. For example, groups of 2 and 3 give flags [6, 3,
                                // 1]. For n = 4 that picks index (4 % 6) / 3 = 1 from the first
                                // group and (4 % 3) / 1 = 1 from the second; n runs over 0..5.
                                int[] flags = new int[skuProList.Count + 1];
                                flags[skuProList.Count] = 1;
                                for (int s = skuProList.Count - 1; s >= 0; s--)
                                {
                                    flags[s] = flags[s + 1] * skuProList[s].Count;
                                }
                                for (int n = 0; n < flags[0]; n++)
                                {
                                    AliProductSkuProperty[] skuPropertyTemps = new AliProductSkuProperty[skuProList.Count];
                                    for (int i = 0; i < skuProList.Count; i++)
                                    {
                                        skuPropertyTemps[i] = skuProList[i][(n % flags[i]) / flags[i + 1]];
                                    }
                                    // Each combination starts with the product's own price, weight
                                    // and package size, which a matching captured SKU row may
                                    // override below.
                                    var skuPrice = new ChoiceProductSkuPrice(skuPropertyTemps) { SupplyPrice = OldProduct.ProductPrice, PackagWeight = OldProduct.ProductWeight, PackageHeight = OldProduct.PackageHeigth, PackageLength = OldProduct.PackageLength, PackageWidth = OldProduct.PackageWidth };
                                    List<string> strSkuProValues = new List<string>();
                                    // Collects the capture texts behind this combination. A
                                    // CaptureAttributeValue that holds commas is split into its
                                    // parts.
                                    foreach (AliProductSkuProperty skuProperty in skuPrice.SkuPropertyList)
                                    {
                                        if (aliexpressSku.FirstOrDefault(o => o.Key.AttrId == skuProperty.AttrId && o.Key.AttrValueId == skuProperty.AttrValueId).Value != null)
                                        {
                                            strSkuProValues.AddRange(aliexpressSku.FirstOrDefault(o => o.Key.AttrId == skuProperty.AttrId && o.Key.AttrValueId == skuProperty.AttrValueId).Value.CaptureAttributeValue.Split(','));
                                        }
                                    }
                                    if (OldProduct.PriceSkuList != null)
                                    {
                                        foreach (SkuPriceProperty price in OldProduct.PriceSkuList)
                                        {
                                            // A captured row matches when it has as many
                                            // properties as there are collected texts and every
                                            // value name is among them. For example, texts [Red,
                                            // S] match a row Red/S but not Red/M. A matched price
                                            // of 0 falls back to ActivityPrice, and a later
                                            // matching row overwrites an earlier one.
                                            if (strSkuProValues.Count() == price.SkuPropertyList.Length)
                                            {
                                                bool isfind = true;
                                                foreach (ProductProperty skuProperty in price.SkuPropertyList)
                                                {

                                                    if (!strSkuProValues.Contains(skuProperty.PropertyValueName))
                                                    {
                                                        isfind = false;
                                                        break;
                                                    }
                                                }
                                                if (isfind)
                                                {
                                                    skuPrice.SupplyPrice = price.Price == 0 ? price.ActivityPrice : price.Price;
                                                    skuPrice.SkuCode = price.StoreCode;

                                                }
                                            }
                                        }
                                    }
                                    newSkuList.Add(skuPrice);
                                }
                                AliProductConvert.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(list);
                                AliProductConvert.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(newSkuList);
                            }
                            else
                            {
                                // With no chosen SKU values at all, a single SKU without
                                // properties carries the product price, or ActivityPrice when
                                // ProductPrice is 0.
                                AliProductConvert.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(list);
                                newSkuList.Add(new ChoiceProductSkuPrice(new AliProductSkuProperty[] { })
                                {
                                    SupplyPrice = OldProduct.ProductPrice == 0 ? OldProduct.ActivityPrice : OldProduct.ProductPrice,
                                    PackagWeight = OldProduct.ProductWeight,
                                    PackageHeight = OldProduct.PackageHeigth,
                                    PackageLength = OldProduct.PackageLength,
                                    PackageWidth = OldProduct.PackageWidth
                                });
                                AliProductConvert.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(newSkuList);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                    else
                    {
                        throw new Exception(message);
                    }
                }
            }
            /// <summary>
            /// Template chosen in the list. SelectTemplateChange and UpdateTemplate match it by
            /// Guid, GetImageWidth by TemplateName.
            /// </summary>
            private DetailTemplateEntity _selectDetailMoudlName;

            public DetailTemplateEntity SelectDetailMoudlName
            {
                get { return _selectDetailMoudlName; }
                set { if (this._selectDetailMoudlName != value) { this._selectDetailMoudlName = value; this.OnPropertyChanged("SelectDetailMoudlName"); } }
            }




            private ObservableCollection<DetailTemplateEntity> _detailMoudlNameList;

            public ObservableCollection<DetailTemplateEntity> DetailMoudlNameList
            {
                get { return _detailMoudlNameList; }
                set { if (this._detailMoudlNameList != value) { this._detailMoudlNameList = value; this.OnPropertyChanged("DetailMoudlNameList"); } }
            }
            /// <summary>
            /// Full detail HTML. HtmlChange keeps it equal to HeaderHtml + CentreHtml + TailHtml
            /// whenever one part changes, and SetProductDetail saves it.
            /// </summary>
            private string _editorHtml;

            public string EditorHtml
            {
                get { return _editorHtml; }
                set { if (_editorHtml != value) { _editorHtml = value; OnPropertyChanged("EditorHtml"); } }
            }

            private string _headerHtml;

            public string HeaderHtml
            {
                get { return _headerHtml; }
                set
                {
                    if (_headerHtml != value)
                    {

                        // The field is stored before HtmlChange runs, so the concatenation already
                        // sees the new header; the centre and tail setters follow the same order.
                        _headerHtml = value;

                        OnPropertyChanged("HeaderHtml");


                        HtmlChange("HeaderHtml", value);

                    }
                }
            }

            private string _centreHtml;

            public string CentreHtml
            {
                get { return _centreHtml; }
                set
                {
                    if (_centreHtml != value)
                    {

                        _centreHtml = value;
                        OnPropertyChanged("CentreHtml");
                        HtmlChange("CentreHtml", value);
                    }
                }
            }

            private string _tailHtml;

            public string TailHtml
            {
                get { return _tailHtml; }
                set
                {
                    if (_tailHtml != value)
                    {
                        _tailHtml = value;
                        OnPropertyChanged("TailHtml");


                        HtmlChange("TailHtml", value);
                    }
                }
            }
            private int _widthImage;

            public int WidthImage
            {
                get { return _widthImage; }
                set
                {
                    // Each change is written to Width.txt under the settings folder. SetDetailHtml
                    // prefers this width over the template width whenever it is not 0.
                    if (_widthImage != value)
                    {
                        _widthImage = value;
                        OnPropertyChanged("WidthImage");
                        File.WriteAllText(FileWidthPath(), value.ToString());
                    }
                }
            }

            private ObservableCollection<ImageInfo> _detailsImages;

            public ObservableCollection<ImageInfo> DetailsImages
            {
                get { return _detailsImages; }
                set { if (_detailsImages != value) { _detailsImages = value; OnPropertyChanged("DetailsImages"); } }
            }

            public string FileWidthPath()
            {
                return Path.Combine(this.AliCaptureSettingPath, "Width.txt");
            }

            /// <summary>
            /// 加载编辑模板
            /// </summary>
            public void HtmlChange(string name, string html)
            {
                // Recomposes EditorHtml from the three parts, taking the changed part from html;
                // any other name rebuilds from the stored parts. Null parts concatenate as empty
                // strings.
                switch (name)
                {
                    case "HeaderHtml":
                        EditorHtml = html + CentreHtml + TailHtml;
                        break;
                    case "TailHtml":
                        EditorHtml = HeaderHtml + CentreHtml + html;
                        break;
                    case "CentreHtml":
                        EditorHtml = HeaderHtml + html + TailHtml;
                        break;
                    default:
                        EditorHtml = HeaderHtml + CentreHtml + TailHtml;
                        break;
                }
            }

            private bool _isDetailImage;

            public bool IsDetailImage
            {
                get { return _isDetailImage; }
                set
                {
                    if (_isDetailImage != value)
                    {
                        _isDetailImage = value;
                        OnPropertyChanged("IsDetailImage");

                        File.WriteAllText(IsDetailImageFile(), value.ToString());
                    }
                }
            }

            private string IsDetailImageFile()
            {
                return Path.Combine(this.AliCaptureSettingPath, "CaptureIsIsDetailImage.txt");
            }

            /// <summary>
            /// Restores IsDetailImage from its file, ignoring content that bool.Parse rejects. A
            /// changed value also rewrites the same file through the setter.
            /// </summary>
            private void GetIsDetailImageFile()
            {
                string file = IsDetailImageFile();
                if (File.Exists(file))
                {
                    try
                    {
                        IsDetailImage = bool.Parse(File.ReadAllText(file));
                    }
                    catch { }
                }
            }

            /// <summary>
            /// 打开详情模板配置文件
            /// </summary>
            private XmlDocument LoadTemplateDocument()
            {
                XmlDocument document = new XmlDocument();
                // With no XmlResolver, DTDs and external entities referenced by the template file
                // are not fetched while loading.
                document.XmlResolver = null;
                document.Load(xmlFile);
                return document;
            }

            /// <summary>
            /// 加载默认模板和产品详情
            /// </summary>
            public void LoadDetails()
            {
                // Header and tail come from the first template whose Default element is "true", or
                // stay empty. With IsDetailImage set, the centre is built from DetailsImages, or
                // from the img tags of the captured HTML when there are no detail images.
                // Otherwise the captured HTML is used whole. Each template node must contain
                // Default, Header and Tail elements, or the lookup throws.
                string header = string.Empty;
                string tail = string.Empty;
                if (File.Exists(xmlFile))
                {
                    XmlDocument document = LoadTemplateDocument();
                    foreach (XmlNode node in document.SelectSingleNode("Templates").ChildNodes)
                    {
                        XmlElement element = (XmlElement)node;
                        if (element.GetElementsByTagName("Default")[0].InnerText == "true")
                        {
                            header = element.GetElementsByTagName("Header")[0].InnerText;
                            tail = element.GetElementsByTagName("Tail")[0].InnerText;
                            break;
                        }
                    }
                }
                HeaderHtml = header;
                TailHtml = tail;
                if (IsDetailImage)
                {
                    if (DetailsImages != null && DetailsImages.Any())
                    {
                        SetDetailHtml(DetailsImages.ToList());
                    }
                    else
                    {
                        SetDetailHtml(OldProduct.ProductDeteil);
                    }
                    return;
                }
                CentreHtml = OldProduct.ProductDeteil;
            }

            /// <summary>
            /// 用详情图片生成详情内容
            /// </summary>
            public void SetDetailHtml(List<ImageInfo> list)
            {
                // Builds one centred img block per image, with each URI as both alt and src. The
                // width is WidthImage when set, else the selected template's width; 0 omits the
                // attribute. For example, width 750 adds Width="750".
                if (list == null)
                {
                    return;
                }
                int width = WidthImage != 0 ? WidthImage : GetImageWidth();
                StringBuilder builder = new StringBuilder();
                foreach (ImageInfo image in list)
                {
                    builder.AppendFormat("<div style=\"text-align:center;\"><img title=\"aeProduct.getSubject()\" alt=\"{0}\" src=\"{0}\"", image.ImageUri);
                    if (width != 0)
                    {
                        builder.AppendFormat(" Width=\"{0}\"", width);
                    }
                    builder.Append(" /></div></br>");
                }
                CentreHtml = builder.ToString();
            }

            /// <summary>
            /// 按选中的模板刷新头部和尾部
            /// </summary>
            public void SelectTemplateChange()
            {
                // Without the file, the parts stay as they are. With it, header and tail become
                // those of the template whose Guid matches the selection, or empty when nothing is
                // selected or no Guid matches.
                if (!File.Exists(xmlFile))
                {
                    return;
                }
                string header = string.Empty;
                string tail = string.Empty;
                if (SelectDetailMoudlName?.Guid != null)
                {
                    XmlDocument document = LoadTemplateDocument();
                    foreach (XmlNode node in document.SelectSingleNode("Templates").ChildNodes)
                    {
                        XmlElement element = (XmlElement)node;
                        if (element.GetElementsByTagName("Guid")[0].InnerText == SelectDetailMoudlName.Guid)
                        {
                            header = element.GetElementsByTagName("Header")[0].InnerText;
                            tail = element.GetElementsByTagName("Tail")[0].InnerText;
                            break;
                        }
                    }
                }
                HeaderHtml = header;
                TailHtml = tail;
            }

            /// <summary>
            /// 获取选中模板的图片宽度
            /// </summary>
            public int GetImageWidth()
            {
                // Returns the Width of the template whose Name equals the selected TemplateName,
                // or 0 when none is selected or found. The loop does not stop at a match, so the
                // last template with that name wins. A Width that is not a 16-bit integer makes
                // Convert.ToInt16 throw.
                int width = 0;
                if (File.Exists(xmlFile))
                {
                    XmlDocument document = LoadTemplateDocument();
                    foreach (XmlNode node in document.SelectSingleNode("Templates").ChildNodes)
                    {
                        XmlElement element = (XmlElement)node;
                        if (SelectDetailMoudlName != null && element.GetElementsByTagName("Name")[0].InnerText == SelectDetailMoudlName.TemplateName)
                        {
                            width = Convert.ToInt16(element.GetElementsByTagName("Width")[0].InnerText);
                        }
                    }
                }
                return width;
            }

            /// <summary>
            /// 用原详情中的图片生成详情内容
            /// </summary>
            public void SetDetailHtml(string productDeteil)
            {
                // Keeps only the img tags of the captured HTML, each in its own centred block.
                // Blank input, or HTML without img tags, leaves CentreHtml unchanged.
                if (string.IsNullOrWhiteSpace(productDeteil))
                {
                    return;
                }
                MatchCollection images = Regex.Matches(productDeteil, "<img[^>]+>");
                if (images.Count == 0)
                {
                    return;
                }
                StringBuilder builder = new StringBuilder();
                foreach (Match image in images)
                {
                    if (!string.IsNullOrWhiteSpace(image.Value))
                    {
                        builder.Append("<div style=\"text-align:center;\">").Append(image.Value).Append("</div>").Append("</br>");
                    }
                }
                CentreHtml = builder.ToString();
            }

            /// <summary>
            /// 编辑模板
            /// </summary>
            public void UpdateTemplate(DetailTemplateEntity template)
            {
                // Invokes the callback with false and the template, then reloads the list and
                // refreshes header and tail from the file. A missing file shows the path and
                // leaves the parts unchanged.
                DetailTemplateCallBack.Invoke(false, null, template);
                LoadTemplatesList(false);
                if (!File.Exists(xmlFile))
                {
                    UserInterfaceFactory.Message.ShowMessage("路径:" + xmlFile + " 文件丢失");
                    return;
                }
                string header = string.Empty;
                string tail = string.Empty;
                XmlDocument document = LoadTemplateDocument();
                foreach (XmlNode node in document.SelectSingleNode("Templates").ChildNodes)
                {
                    XmlElement element = (XmlElement)node;
                    if (SelectDetailMoudlName != null && element.GetElementsByTagName("Guid")[0].InnerText == SelectDetailMoudlName.Guid)
                    {
                        header = element.GetElementsByTagName("Header")[0].InnerText;
                        tail = element.GetElementsByTagName("Tail")[0].InnerText;
                        break;
                    }
                }
                HeaderHtml = header;
                TailHtml = tail;
            }

            /// <summary>
            /// 加载模板列表
            /// </summary>
            public void LoadTemplatesList(bool isLoad = false)
            {
                // The list always starts with a placeholder entry marked IsEmpty. A missing file
                // returns before DetailMoudlNameList is replaced, so the previous list stays.
                List<DetailTemplateEntity> templates = new List<DetailTemplateEntity>();
                templates.Add(new DetailTemplateEntity { TemplateName = "请选择", IsEmpty = true });
                if (!File.Exists(xmlFile))
                {
                    return;
                }
                XmlDocument document = LoadTemplateDocument();
                XmlNode root = document.SelectSingleNode("Templates");

                //已选模板仍然存在时保持选中，否则选中默认模板
                bool keepSelection = !isLoad && SelectDetailMoudlName != null
                    && root.ChildNodes.Cast<XmlNode>().Any(n => ((XmlElement)n).GetElementsByTagName("Guid")[0].InnerText == SelectDetailMoudlName.Guid);
                string selectedGuid = keepSelection ? SelectDetailMoudlName.Guid : null;

                foreach (XmlNode node in root.ChildNodes)
                {
                    XmlElement element = (XmlElement)node;
                    DetailTemplateEntity template = new DetailTemplateEntity
                    {
                        TemplateName = element.GetElementsByTagName("Name")[0].InnerText,
                        Guid = element.GetElementsByTagName("Guid")[0].InnerText,
                        IsEmpty = false
                    };
                    templates.Add(template);
                    bool isSelected = keepSelection
                        ? template.Guid == selectedGuid
                        : element.GetElementsByTagName("Default")[0].InnerText == "true";
                    if (isSelected)
                    {
                        SelectDetailMoudlName = template;
                    }
                }
                DetailMoudlNameList = new ObservableCollection<DetailTemplateEntity>(templates);
                // isLoad also rebuilds the centre from DetailsImages, replacing whatever
                // CentreHtml held.
                if (isLoad)
                {
                    SetDetailHtml(DetailsImages.ToList());
                }
            }

            private string xmlFile;

            public string AliCaptureSettingPath;

            public string aliFilePath;

            private readonly string imageTemporaryPath;//图片缓存目录
            private readonly ProductCategoryBLL _categoryBLL;
            private SettingBLL _settingBLL;
            private int _selectMarketImageIndex;
            /// <summary>
            /// Mappings attached to CaptureMappingInfo on save. execute and SetAliProductSkuProper
            /// append to them on each call.
            /// </summary>
            private List<CaptureAttrMapping> CaptureAttrMappings = new List<CaptureAttrMapping>();
            private List<CaptureAttrMapping> CaptureSkuMappings = new List<CaptureAttrMapping>();
        }

        /// <summary>
        /// 当前可见UI层(1:编辑基本信息 2：设置系统属性 3：设置SKU属性)
        /// </summary>
        private int currentVisibilityLayer = 1;
        /// <summary>
        /// This same instance is the DataContext, so bindings and handlers share one view model.
        /// </summary>
        private CaptureDataViewModels _captureViewModels;
        private ChooseDetailImage chooseDetailImage;

        /// <summary>
        /// DetailTemplateCallBack is set after the view model exists and before any handler can use
        /// it.
        /// </summary>
        public MatchingProduct(CaptureProduct capturePro, OnlineShop[] toShops, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            InitializeComponent();

            this.DataContext = this._captureViewModels = new CaptureDataViewModels(capturePro, toShops);
            _captureViewModels.DetailTemplateCallBack = detailTemplates;
        }



        /// <summary>
        /// Shows a 260×260 preview of the clicked image in a popup centred on Root. StaysOpen false
        /// closes it on the next click outside.
        /// </summary>
        private void LockImage_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            ImageInfo image = link.Tag as ImageInfo;
            var color = (Color)ColorConverter.ConvertFromString("#F1F2F7");
            Border border = new Border
            {
                BorderBrush = Brushes.Silver,
                Background = new SolidColorBrush(color),
                BorderThickness = new Thickness(1),

            };
            JSON.GTA.Controls.Image imageControl = new JSON.GTA.Controls.Image
            {
                Stretch = Stretch.Uniform,
                UriSource = image.ImageUri,
                Width = 260,
                Height = 260,
            };
            border.Child = imageControl;
            Popup popup = new Popup
            {
                StaysOpen = false,
                PlacementTarget = this.Root,
                Placement = PlacementMode.Center,
                Child = border,
            };
            popup.IsOpen = true;
        }

        /// <summary>
        /// 删除产品主图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveMainImage_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            ImageInfo image = link.Tag as ImageInfo;
            if (image != null)
            {
                this._captureViewModels.MainImages.RemoveForThread(image);
            }
        }





        /// <summary>
        /// 图片选中事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            JSON.GTA.Controls.Image img = sender as JSON.GTA.Controls.Image;
            var imageInfo = img.Tag as ImageInfo;
            if (imageInfo != null)
            {
                // Toggles selection for Delete_Click, which removes every main image with IsSelect
                // set.
                imageInfo.IsSelect = !imageInfo.IsSelect;
            }
        }
        /// <summary>
        /// 编辑详情模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditorHtml_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            DetailTemplateEntity moudlName = link.Tag as DetailTemplateEntity;
            _captureViewModels.UpdateTemplate(moudlName);
        }
        /// <summary>
        /// 删除描述配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Deletedescribe_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            DetailTemplateEntity moudlName = link.Tag as DetailTemplateEntity;
            // Deletes the template on a worker. The callback reloads the list before reporting any
            // error, so the list is refreshed either way.
            ThreadProxy.Execute(new TemplateViewModel(false, null, moudlName).Delete, relust =>
            {                              
                _captureViewModels.LoadTemplatesList();
                if (relust.HasError)
                {
                    MessageBoxHelper.ShowMessage(relust.Error.Message);
                }
            });
        }
        /// <summary>
        /// 默认款式新增
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtAddHtml_Click(object sender, RoutedEventArgs e)
        {
            // Asks the owner to add a template, passing true with a copy of the current list, or
            // null before any list exists, and then reloads the list.
            _captureViewModels.DetailTemplateCallBack.Invoke(true, _captureViewModels.DetailMoudlNameList == null ? null : _captureViewModels.DetailMoudlNameList.ToList(),null);
            _captureViewModels.LoadTemplatesList();//加载配置属性.
        }

        /// <summary>
        /// 删除详情操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteDetail_Click(object sender, RoutedEventArgs e)
        {
            chooseDetailImage.Delete_Click();
        }
        /// <summary>
        /// 添加产品详情图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtAddImage_Click(object sender, RoutedEventArgs e)
        {
            // Adds picked images to DetailsImages, skipping URIs already there. One message is
            // shown if any were skipped. Plain Add works here because the handler runs on the UI
            // thread.
            CapureDataImageEditor editor = new CapureDataImageEditor(_captureViewModels.AllImages.ToArray());
            if (editor.ShowDialog() == true)
            {
                bool isRepeat = false;
                foreach (var imageUri in editor.SelectImage)
                {
                    if (this._captureViewModels.DetailsImages.FirstOrDefault(p => p.ImageUri == imageUri) == null)
                    {
                        this._captureViewModels.DetailsImages.Add(new ImageInfo { ImageUri = imageUri });
                    }
                    else
                    {
                        isRepeat = true;
                    }

                }
                if (isRepeat)
                {
                    MessageBoxHelper.ShowMessage("添加的图片有重复");
                }
            }

        }

        private void BtAllSelect_Click(object sender, RoutedEventArgs e)
        {
            chooseDetailImage.SelectAll_Click();
        }

        private void BtReverseSelection_Click(object sender, RoutedEventArgs e)
        {
            chooseDetailImage.Inverse_Click();
        }
        private void AddMainImagesImg(string imageurl)
        {
            // new Uri throws on a relative or malformed string. ImageName is the file name without
            // its extension.
            ImageInfo image = new ImageInfo() { ImageUri = imageurl, ImageName = _captureViewModels.GetImageName(new Uri(imageurl)) };
            this._captureViewModels.MainImages.AddForThread(image);
        }

        /// <summary>
        /// OnlineImageBank adds its picks inside its own branch. The other two types fill
        /// args.Images, which the loop below adds as absolute URIs unless cancelled.
        /// </summary>
        private void AddImages(SelectImageType type)
        {
            SelectImageUriEventArgs args = new SelectImageUriEventArgs(AppContext.CurrentShop, type);
            if (args.Type == SelectImageType.OnlineImageBank)
            {
                string[] imagetemp;
                args.Cancel = !JSON.GTA.Ali.Views.ImageManage.SelectOnlineImages(args.CurrentShop, out imagetemp, false);
                if (!args.Cancel)
                {
                    for (int i = 0; i < imagetemp.Length; i++)
                    {
                        AddMainImagesImg(imagetemp[i]);
                    }
                }
            }
            else if (args.Type == SelectImageType.LocalImage)
            {
                IEnumerable<Uri> images;
                args.Cancel = !SelectImageHelper.SelectLocalImages(out images, true, true, true);
                args.Images = images;
            }
            else
            {
                IEnumerable<Uri> images;
                args.Cancel = !SelectImageHelper.SelectOnlineImages(out images, true);
                args.Images = images;
            }
            if (!args.Cancel && args.Images != null)
            {
                foreach (var image in args.Images)
                {
                    AddMainImagesImg(image.AbsoluteUri);
                }
            }
        }
        #region Variant
      

        /// <summary>
        /// The image source comes from the CaptureImageSource setting, with "1" when blank. 1 picks
        /// from AllImages through the editor and adds them on a worker, 2 takes local files, 3
        /// network images, and 4 the online bank; other values do nothing.
        /// </summary>
        private void AddPicture_Click(object sender, RoutedEventArgs e)
        {

            string imageType = SettingBLL.CreateInstance().GetSetting(SettingKeys.CaptureImageSource);
            if (string.IsNullOrWhiteSpace(imageType))
            {
                imageType = "1";
            }
            try
            {
                switch (imageType)
                {
                    case "1":
                        {
                            CapureDataImageEditor editor = new CapureDataImageEditor(_captureViewModels.AllImages.ToArray());
                            if (editor.ShowDialog() == true)
                            {
                                this._captureViewModels.IsWaiting = true;
                                ThreadProxy.Execute(this._captureViewModels.SetMianImage, editor.SelectImage.ToArray(), DefaultCallBack);
                            }
                        }
                        break;
                    case "2":
                        AddImages(SelectImageType.LocalImage);
                        break;
                    case "3":
                        AddImages(SelectImageType.NetworkSelectImage);
                        break;
                    case "4":
                        AddImages(SelectImageType.OnlineImageBank);
                        break;
                    default: break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears only IsWaiting and shows any error from the worker.
        /// </summary>
        void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this._captureViewModels.IsWaiting = false;

            if (result != null && result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            menu.IsOpen = true;
        }

        /// <summary>
        /// The menu item's Tag is the source code saved to CaptureImageSource and read by
        /// AddPicture_Click. setMenuCheck ticks items for 1 to 3 only.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            string imageType = ((MenuItem)sender).Tag as string;
            setMenuCheck(imageType);
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.CaptureImageSource, imageType);

        }

        private void setMenuCheck(string tag)
        {
            if (tag == "1")
            {
                menuItem1.IsChecked = true;
                menuItem2.IsChecked = false;
                menuItem3.IsChecked = false;

            }
            else if (tag == "2")
            {
                menuItem1.IsChecked = false;
                menuItem2.IsChecked = true;
                menuItem3.IsChecked = false;

            }
            else if (tag == "3")
            {
                menuItem1.IsChecked = false;
                menuItem2.IsChecked = false;
                menuItem3.IsChecked = true;
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // ToArray takes a snapshot of the selection here, before the worker starts removing
            // items from MainImages. With nothing selected, nothing happens.
            var selectImages = _captureViewModels.MainImages.Where(s => s.IsSelect);
            if (selectImages.IsEmptyAndGreaterThanZero())
            {
                this._captureViewModels.IsWaiting = true;
                ThreadProxy.Execute(this._captureViewModels.RemoveImage, selectImages.ToArray(), DefaultCallBack);
            }
        }

        private void ClearImage_Click(object sender, RoutedEventArgs e)
        {
            this._captureViewModels.MainImages.Clear();
        }

        /// <summary>
        /// The folder dialog starts at the last saved folder. The chosen folder is stored again
        /// before the images are saved on a worker, and SaveError then reports success or failure.
        /// </summary>
        private void btnOtherSaveImage_Click(object sender, RoutedEventArgs e)
        {
            SettingBLL bll = SettingBLL.CreateInstance();
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = bll.GetSetting(SettingKeys.ImageSaveDirectory);
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _captureViewModels.IsWaiting = true;
                _captureViewModels.WaitMessage = "正在保存所有图片....";
                bll.SaveSetting(SettingKeys.ImageSaveDirectory, dialog.SelectedPath);
                ThreadProxy.Execute(this.SaveImage, dialog.SelectedPath, SaveError);

            }

        }

        /// <summary>
        /// Receives the result of SaveImage; with no error it reports success.
        /// </summary>
        public void SaveError(ThreadProxyCallbackResult result)
        {
            _captureViewModels.IsWaiting = false;
            _captureViewModels.WaitMessage = string.Empty;
            if (result.Error != null)
            {
                MessageBoxHelper.ShowMessage("图片保存失败!" + Environment.NewLine + result.Error.Message);
            }
            else
            {
                MessageBoxHelper.ShowMessage("图片保存成功!");
            }
        }

        /// <summary>
        /// Saves the main images, then the detail images, or, when there are none, the src URLs
        /// found in the captured HTML. Each URL is downloaded, converted to JPG and written under a
        /// new name; a failing URL is skipped without a message.
        /// </summary>
        public void SaveImage(string SelectedPath)
        {
            using (WebClient myWebClient = new WebClient())
            {
                //获取图片的Uri
                List<string> imagesUrls = new List<string>();
                foreach (var item in _captureViewModels.MainImages)
                {
                    imagesUrls.Add(item.ImageUri);
                }

                if (_captureViewModels.DetailsImages != null && _captureViewModels.DetailsImages.Any())
                {
                    foreach (var item in _captureViewModels.DetailsImages)
                    {
                        imagesUrls.Add(item.ImageUri);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(_captureViewModels.OldProduct?.ProductDeteil))
                {
                    MatchCollection images = Regex.Matches(_captureViewModels.OldProduct.ProductDeteil, "src=\"[^\"]+\"");
                    if (images.Count > 0)
                    {
                        foreach (var item in images)
                        {
                            if (!string.IsNullOrWhiteSpace(item?.ToString()))
                            {
                                imagesUrls.Add(item?.ToString()?.Replace("src=", "")?.Replace("\"", ""));
                            }
                        }
                    }
                }


                for (int i = 0; i < imagesUrls.Count; i++)
                {
                    // The extension is the first of .jpg, .jpeg, .png or .gif found anywhere in
                    // the URL, or none. For example, a.png?x=1 gets .png.
                    string MyImageFormat = string.Empty;
                    if (imagesUrls[i].Contains(".jpg"))
                    {
                        MyImageFormat = ".jpg";
                    }
                    else if (imagesUrls[i].Contains(".jpeg"))
                    {
                        MyImageFormat = ".jpeg";
                    }
                    else if (imagesUrls[i].Contains(".png"))
                    {
                        MyImageFormat = ".png";
                    }
                    else if (imagesUrls[i].Contains(".gif"))
                    {
                        MyImageFormat = ".gif";
                    }

                    try
                    {
                        System.IO.File.WriteAllBytes(GetNewFileName(SelectedPath, (i + 1).ToString(), MyImageFormat), ImageUtility.ConvertToJPG(ImageUtility.DownloadImage(imagesUrls[i])));

                    }
                    catch (Exception)
                    {
                    }

                }

            }
        }

        /// <summary>
        /// Draws names of the form prefix, 8 random characters, extension, repeating until one is
        /// not taken, so existing files are not overwritten. For example, the third image gets 3,
        /// eight characters, then .png.
        /// </summary>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            string fullName;

            do
            {
                fullName = System.IO.Path.Combine(imagePath, prefixName + StringUtility.BuildRandomString(8) + extensionName);
            }
            while (System.IO.File.Exists(fullName));

            return fullName;
        }

        private void TranslateAli_Click(object sender, RoutedEventArgs e)
        {
            this._captureViewModels.TranslateAli();
        }


        private void PrviousStep_Click(object sender, RoutedEventArgs e)
        {
            //当前层为3即sku属性层时回到产品属性层,为2时回到基本信息层.
            switch (this.currentVisibilityLayer)
            {
                // Going back to step 1 shows the image tools again and hides the attribute panel
                // and the previous button. Layer 1 itself takes no action.
                case 2:
                    this.isPlusWaterImage.Visibility = Visibility.Visible;
                    this.btnClearImage.Visibility = Visibility.Visible;
                    this._comboBox.Visibility = Visibility.Visible;
                    this._comboBox1.Visibility = Visibility.Visible;
                    this._comboBox2.Visibility = Visibility.Visible;
                    this.btnDeleteImg.Visibility = Visibility.Visible;
                    this.btnTranslation.Visibility = Visibility.Visible;
                    this.spProductAttr.Visibility = Visibility.Collapsed;
                    this.btnPreviousStep.Visibility = Visibility.Collapsed;
                    this.Add_picture.Visibility = Visibility.Visible;
                    this.Add_pictureSet.Visibility = Visibility.Visible;

                    this.currentVisibilityLayer--;
                    // CaptureDataSelect follows the layer: index 0 for layer 1 and index 1 for
                    // layer 2.
                    this._captureViewModels.CaptureDataSelect = this._captureViewModels.CaptureDatas[0];
                    break;

                case 3:
                    this.spProductAttr.Visibility = Visibility.Visible;
                    this.btnNextStep.Visibility = Visibility.Visible;
                    this.btnSave.Visibility = Visibility.Collapsed;
                    this.currentVisibilityLayer--;
                    this._captureViewModels.CaptureDataSelect = this._captureViewModels.CaptureDatas[1];
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Step 1 requires a real category rather than the placeholder name, then runs the
        /// watermark pass on a worker and continues in NextResult. Step 2 runs execute on a worker
        /// and continues in matchProperCallBack. Layer 3 has no next step.
        /// </summary>
        private void NextStep_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (this.currentVisibilityLayer)
                {
                    case 1:
                        {

                            if (this._productCategoryControl.SelectedCategoryName != "未知分类")
                            {
                                this._captureViewModels.IsWaiting = true;
                                ThreadProxy.Execute(() =>
                                {
                                    _captureViewModels.MainImageOperation(_captureViewModels.MainImages.ToArray(), _captureViewModels.IsPlusWaterImage);
                                }, NextResult);
                            }
                            else
                            {
                                MessageBoxHelper.ShowMessage("请选择有效的类目");
                            }
                        }
                        break;
                    case 2:
                        this._captureViewModels.WaitMessage = "正在处理产品属性...";
                        ThreadProxy.Execute(this._captureViewModels.execute, matchProperCallBack);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Only a successful execute moves on to step 3.
        /// </summary>
        private void matchProperCallBack(ThreadProxyCallbackResult result)
        {
            this._captureViewModels.IsWaiting = false;
            this._captureViewModels.WaitMessage = string.Empty;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    this._captureViewModels.CaptureDataSelect = this._captureViewModels.CaptureDatas[2];
                    OpenSkuAttrMatch();
                }
            }
        }
        /// <summary>
        /// Shows save and hides next. SKU data is built only on the first visit, since
        /// IsChangeCategory is then cleared, so going back and forward keeps MatchPropertys and the
        /// user's selections. currentVisibilityLayer becomes 3.
        /// </summary>
        private void OpenSkuAttrMatch()
        {
            this.spProductAttr.Visibility = Visibility.Collapsed;

            this.btnSave.Visibility = Visibility.Visible; //last step
            this.btnNextStep.Visibility = Visibility.Collapsed;

            if (this._captureViewModels.IsChangeCategory)
            {
                this._captureViewModels.InidSkuData();
                this._captureViewModels.IsChangeCategory = false;
            }

            this.currentVisibilityLayer++;
        }

        /// <summary>
        /// A null result neither reports nor advances, and an error keeps the dialog on step 1.
        /// </summary>
        void NextResult(ThreadProxyCallbackResult result)
        {
            this._captureViewModels.IsWaiting = false;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    this._captureViewModels.CaptureDataSelect = this._captureViewModels.CaptureDatas[1];
                    NextStep();
                }
            }
        }
        /// <summary>
        /// 处理数据下一步
        /// </summary>
        private void NextStep()
        {

            // Product images are replaced by the current MainImages, which point at downloaded or
            // watermarked files when watermarking ran. The count is not capped here;
            // LoadDetailInfo trims it to six at save.
            var images = _captureViewModels.MainImages.Select(m => m.ImageUri).ToArray();
            this._captureViewModels.AliProductConvert.Images = AliProductImage.Create(images);

            this.btnDeleteImg.Visibility = Visibility.Collapsed;
            this.isPlusWaterImage.Visibility = Visibility.Collapsed;
            this.btnClearImage.Visibility = Visibility.Collapsed;
            this.btnTranslation.Visibility = Visibility.Collapsed;
            this.spProductAttr.Visibility = Visibility.Visible;
            this.btnPreviousStep.Visibility = Visibility.Visible;
            this.Add_picture.Visibility = Visibility.Collapsed;
            this.Add_pictureSet.Visibility = Visibility.Collapsed;
            this.btnOtherSaveImage.Visibility = Visibility.Collapsed;
            this._comboBox.Visibility = Visibility.Collapsed;
            this._comboBox1.Visibility = Visibility.Collapsed;
            this._comboBox2.Visibility = Visibility.Collapsed;


            // InitDatas runs after the controls change and before the layer counter moves to 2.
            this._captureViewModels.InitDatas();
            this.currentVisibilityLayer++;
        }

        /// <summary>
        /// 保存产品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            _captureViewModels.IsWaiting = true;
            _captureViewModels.WaitMessage = "正在保存...";
            // The combo index is read here on the UI thread, since WPF controls may only be
            // accessed from their own thread and the save runs on a worker. The worker passes the
            // bool from SaveAliProductDraft to SaveCallBack.
            int index= _comboBox.SelectedIndex;
             ThreadProxy.Execute(()=> 
             {
                 LoadDetailInfo(index);
                 return this._captureViewModels.SaveAliProductDraft();

             }, SaveCallBack);
        }
        /// <summary>
        /// 加载详情数据
        /// </summary>
        private void LoadDetailInfo(int SelectedIndex)
        {
            // The default template and detail load only when nothing has been composed yet.
            if (string.IsNullOrWhiteSpace(_captureViewModels.EditorHtml))
            {
                this._captureViewModels.LoadDetails();
            }
                // Beyond six images, with combo index 0 the extra ones are prepended to the centre
                // as img tags; in every case only the first six stay product images. For example,
                // 8 images give 2 tags and a list of 6.
                if (_captureViewModels.AliProductConvert.Images?.Length > 6)
                {

                    if (SelectedIndex==0)
                    {
                        StringBuilder imageBuilder = new StringBuilder();
                        foreach (var item in _captureViewModels.AliProductConvert.Images.Skip(6))
                        {
                            imageBuilder.AppendFormat("<img class=\"detail-desc-decorate-image\" src=\"{0}\" />", item.ImageUri);
                        }
                        _captureViewModels.CentreHtml = imageBuilder.ToString() + _captureViewModels.CentreHtml;
                    }
                    _captureViewModels.AliProductConvert.Images = _captureViewModels.AliProductConvert.Images.Take(6).ToArray();
                }
            // Header and tail are then taken from the selected template, and become empty when
            // none is selected, even after LoadDetails set them from the default one.
            _captureViewModels.SelectTemplateChange();
        }

        /// <summary>
        /// Only a true result reports success, cleans the temporary and watermark folders, and
        /// closes with DialogResult true. A false result without an error shows nothing and keeps
        /// the window open.
        /// </summary>
        private void SaveCallBack(ThreadProxyCallbackResult result)
        {
            this._captureViewModels.IsWaiting = false;
            this._captureViewModels.WaitMessage = string.Empty;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage("保存失败！" + Environment.NewLine + result.Error.Message);
                }
                else
                {
                    if (Convert.ToBoolean(result.Result))
                    {
                        MessageBoxHelper.ShowMessage(string.Format("已成功导入1个产品到{0}店铺，请至该店铺进行查看", this._captureViewModels.CurrentShop.Nickname));
                        _captureViewModels.DeleteImageTempporary();
                        this.DialogResult = true;
                    }
                }
            }
        }

        /// <summary>
        /// The menu Tag is an index into AttributeOptions and is applied to every property row; an
        /// index out of range throws.
        /// </summary>
        private void BulkChanges_Click(object sender, RoutedEventArgs e)
        {
            int index = Convert.ToInt32(((MenuItem)e.OriginalSource).Tag);
            foreach (PropertyOption option in this._captureViewModels.PropertyOptions)
            {
                option.SelectedAttributeOption = this._captureViewModels.AttributeOptions[index];
            }
        }
        #endregion
        #region 方法

        /// <summary>
        /// SKU图片拖放交换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_Drop(object sender, DragEventArgs e)
        {
            // Swaps the custom images of the dragged and target SKU properties. The drag data must
            // be an AliProductSkuProperty, supplied by Image_MouseDown from the source control's
            // Tag. Dropping an image on itself changes nothing.
            FunctionRecord.Current.Record(GtaFunctions.EditCapturedProduct);
            AliProductSkuProperty draggedImage = null;
            AliProductSkuProperty SourceImage = e.Data.GetData(typeof(AliProductSkuProperty)) as AliProductSkuProperty;
            JSON.GTA.Controls.Image targetImageControl = (JSON.GTA.Controls.Image)sender;
            if (targetImageControl.DataContext is AliProductSkuProperty)
            {
                draggedImage = targetImageControl.DataContext as AliProductSkuProperty;
            }
            if (SourceImage != null && draggedImage != null && SourceImage != draggedImage)
            {
                var temp = draggedImage.CustomImage;
                draggedImage.CustomImage = SourceImage.CustomImage;
                SourceImage.CustomImage = temp;
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                JSON.GTA.Controls.Image imageControl = (JSON.GTA.Controls.Image)sender;
                if (imageControl.Tag != null)
                {
                    // Starts a move drag carrying the Tag; controls without a Tag cannot be
                    // dragged.
                    DragDrop.DoDragDrop(imageControl, imageControl.Tag, DragDropEffects.Move);
                }
            }
        }



        /// <summary>
        /// Set while ListBox_IsVisibleChanged selects the stored items. ListBox_SelectionChanged
        /// then ignores the partial selections each Add raises, so SelectProperty is not
        /// overwritten midway.
        /// </summary>
        private bool IsSelectionChanged;//用于快速显示数据.
        /// <summary>
        /// 初始化下拉属性页面.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_IsVisibleChanged(object sender, RoutedEventArgs e)
        {
            IsSelectionChanged = true;
            ListBox listBox = sender as ListBox;
            MatchSkuPropertyData data = listBox.DataContext as MatchSkuPropertyData;
            if (data.SelectProperty.IsEmptyAndGreaterThanZero())
            {
                foreach (ProductProperty property in data.SelectProperty)
                {
                    listBox.SelectedItems.Add(property);
                }
            }
            IsSelectionChanged = false;
        }
        /// <summary>
        /// 选中变化.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsSelectionChanged)
            {
                ListBox listBox = sender as ListBox;
                MatchSkuPropertyData data = listBox.DataContext as MatchSkuPropertyData;
                // SelectProperty becomes exactly the list box's current selection.
                data.SelectProperty = listBox.SelectedItems.OfType<ProductProperty>().ToArray();
            }
        }

        /// <summary>
        /// 填充.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Fill_Click(object sender, RoutedEventArgs e)
        {
            // Copies each capture value into its custom name; Empty_Click sets them back to an
            // empty string.
            MatchSkuPropertyData data = (sender as Button).Tag as MatchSkuPropertyData;
            if (data != null && data.MatchAttributeValue.IsEmptyAndGreaterThanZero())
            {

                foreach (CaptureValues value in data.MatchAttributeValue)
                {
                    value.CustomAttrValName = value.CaptureAttributeValue;
                }
            }
        }

        /// <summary>
        ///清空 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Empty_Click(object sender, RoutedEventArgs e)
        {
            MatchSkuPropertyData data = (sender as Button).Tag as MatchSkuPropertyData;
            if (data != null && data.MatchAttributeValue.IsEmptyAndGreaterThanZero())
            {

                foreach (CaptureValues value in data.MatchAttributeValue)
                {
                    value.CustomAttrValName = "";
                }
            }
        }

        /// <summary>
        /// 翻译
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Translate_Click(object sender, RoutedEventArgs e)
        {
            MatchSkuPropertyData data = (sender as Button).Tag as MatchSkuPropertyData;
            _captureViewModels.Translate(data);

        }


        /// <summary>
        /// The OnlineImageBank type falls into the last branch of productImages_SelectImage, which
        /// opens the image editor over AllImages. Only the first pick becomes the SKU value's
        /// custom image.
        /// </summary>
        private void selectImageBank_Click(object sender, RoutedEventArgs e)
        {
            SelectImageEventArgs args = new SelectImageEventArgs(AppContext.CurrentShop, SelectImageType.OnlineImageBank);
            this.productImages_SelectImage(this, args);
            string imageUrl = string.Empty;
            if (!args.Cancel && args.Images != null)
            {
                imageUrl = args.Images.FirstOrDefault();
            }
            if (!string.IsNullOrWhiteSpace(imageUrl))
            {
                (((ImageButton)sender).Tag as CaptureValues).CustomImage = AliProductImage.Create(imageUrl);
            }
        }
        /// <summary>
        /// Fills e.Images for the requested type: local files and network images arrive as absolute
        /// URIs, and any other type comes from the editor over AllImages. Closing the editor
        /// without confirming leaves Cancel and Images as they were.
        /// </summary>
        private void productImages_SelectImage(object sender, SelectImageEventArgs e)
        {
            if (e.Type == SelectImageType.LocalImage)
            {
                IEnumerable<Uri> ienumerableUris;
                e.Cancel = !SelectImageHelper.SelectLocalImages(out ienumerableUris, true, true, true);
                if (!e.Cancel)
                {
                    e.Images = ienumerableUris.Select(item => item.AbsoluteUri);
                }
            }
            else if (e.Type == SelectImageType.NetworkSelectImage)
            {
                IEnumerable<Uri> ienumerableUris;
                e.Cancel = !SelectImageHelper.SelectOnlineImages(out ienumerableUris, true);
                if (!e.Cancel)
                {
                    e.Images = ienumerableUris.Select(item => item.AbsoluteUri);
                }
            }
            else
            {
                CapureDataImageEditor editor = new CapureDataImageEditor(_captureViewModels.AllImages.ToArray());
                if (editor.ShowDialog() == true)
                {
                    e.Images = editor.SelectImage;
                }
            }


        }

        /// <summary>
        /// 本地图片(SKU层)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectLocalImage_Click(object sender, RoutedEventArgs e)
        {
            SelectImageEventArgs args = new SelectImageEventArgs(AppContext.CurrentShop, SelectImageType.LocalImage);
            this.productImages_SelectImage(this, args);
            string imageUrl = string.Empty;
            if (!args.Cancel && args.Images != null)
            {
                imageUrl = args.Images.FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    (((ImageButton)sender).Tag as CaptureValues).CustomImage = AliProductImage.Create(imageUrl);
                }
            }
        }
        /// <summary>
        /// 网图文件(SKU层)
        /// </summary>
        ///<param name="sender"></param>
        /// <param name="e"></param>
        private void selectOnlineImage_Click(object sender, RoutedEventArgs e)
        {
            SelectImageEventArgs args = new SelectImageEventArgs(AppContext.CurrentShop, SelectImageType.NetworkSelectImage);
            this.productImages_SelectImage(this, args);
            string imageUrl = string.Empty;
            if (!args.Cancel && args.Images != null)
            {
                imageUrl = args.Images.FirstOrDefault();
            }
            if (!string.IsNullOrWhiteSpace(imageUrl))
            {
                (((ImageButton)sender).Tag as CaptureValues).CustomImage = AliProductImage.Create(imageUrl);
            }
        }

        private void removeImage_Click(object sender, RoutedEventArgs e)
        {
            (((ImageButton)sender).Tag as CaptureValues).CustomImage = null;
        }

        /// <summary>
        /// Sku图片加水印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void waterMark_Checked(object sender, RoutedEventArgs e)
        {
            // Only local file images can be marked: a network image or an unparsable address
            // unchecks the box with a message. The finally block copies the final checkbox state
            // into IsWatermark whenever an image is present, so unchecking clears the flag.
            CheckBox skuImageCheckBox = (CheckBox)sender;
            AliProductImage skuImage = (skuImageCheckBox.Tag as CaptureValues).CustomImage;
            try
            {
                if (skuImageCheckBox.IsChecked == true && skuImage != null)
                {
                    Uri imageTempUri;
                    if (Uri.TryCreate(StringUtility.CompletionUri(skuImage.ImageUri), UriKind.Absolute, out imageTempUri))
                    {
                        if (!imageTempUri.IsFile)
                        {
                            MessageBoxHelper.ShowMessage("网络图片不能添加水印");
                            skuImageCheckBox.IsChecked = false;
                            return;
                        }
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("无效的图片地址，不能加水印");
                        skuImageCheckBox.IsChecked = false;
                    }
                }
            }
            finally
            {
                if (skuImage != null)
                {
                    skuImage.IsWatermark = skuImageCheckBox.IsChecked == true;
                }
            }
        }
        #endregion
    }
}
