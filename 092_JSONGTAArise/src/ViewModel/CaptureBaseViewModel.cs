/*
 * Captures a scraped product and turns it into draft products for one or more target shops, and
 * keeps the view state for that work. The constructor loads the detail-template list from an XML
 * file and the stored collect setting, and each later change to that setting is saved back through
 * OnSaveChanged. GetProductProperty must run first: it fills AttributeOptions, which
 * PropertyOptionsMethod indexes, and SkuAttributes, which MatchSkuMethod reads.
 * ProductPropertysMethod reads the PropertyOptions built by PropertyOptionsMethod, and
 * MatchSkuMethod fills Product.ProductSkuInfos, which Save converts per shop. Each call of
 * ProductPropertysMethod or MatchSkuMethod appends one mapping list to CaptureAttrMappingss or
 * CaptureSkuMappingss.
 */
#region
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Xml;
#endregion

namespace JSON.GTA.Arise.ViewModel
{
    /// <summary>
    /// The indexer always returns an empty string, so no single bound column ever reports a
    /// validation error; Error comes from GetError.
    /// </summary>
    public class CaptureBaseViewModel : NotifyPropertyBase, IDataErrorInfo
    {
        /// <summary>
        /// The key used both to read the stored setting JSON in the constructor and to write it in
        /// OnSaveChanged, so both sides use the same stored entry.
        /// </summary>
        private SettingKeys AriseCollectSettingKeys = SettingKeys.AriseCollectSetting;

        /// <summary>
        /// Stays in use when no stored setting exists; otherwise the constructor replaces it with
        /// the deserialized instance.
        /// </summary>
        private AriseCollectSetting _setting = new AriseCollectSetting();
        public MappingBLL mappingBLL;
        private SettingBLL settingBLL;
        /// <summary>
        /// The detail-template file under the executable folder; UpdateTemplate, LoadTemplatesList
        /// and SelectTemplateChange each read it. It has a Templates root whose children hold Guid,
        /// Name, Default, Header, Tail and Width elements.
        /// </summary>
        private string xmlFile;
        /// <summary>
        /// 速卖通目录
        /// </summary>
        private string aliFilePath;

        /// <summary>
        /// 速卖通采集设置目录
        /// </summary>
        private string AliCaptureSettingPath;

        /// <summary>
        /// 临时图片保存目录
        /// </summary>
        public string imageTemporaryPath;
        /// <summary>
        /// Created for CurrentShop, which is the first shop, so category and attribute lookups use
        /// that shop even when Save writes drafts to several shops.
        /// </summary>
        public ProductCategoryBLL _categoryBLL;
        private DetailTemplateEntity _selectDetailMoudlName;
        private ObservableCollection<DetailTemplateEntity> _detailMoudlNameList;
        private OnlineShop _currentShop;

        /// <summary>
        /// UpdateTemplate calls this with false, null and the template before it reloads the list.
        /// </summary>
        public CaptureData.CaptureDelegate.CallBackDetailTemplates DetailTemplateCallBack { get; set; }
        /// <summary>
        /// toShops must hold at least one shop, because First() throws InvalidOperationException on
        /// an empty array.
        /// </summary>
        public CaptureBaseViewModel(OnlineShop[] toShops, CaptureData.CaptureDelegate.CallBackDetailTemplates detailTemplateCallBack)
        {
            OnlineShops = toShops;
            CurrentShop = toShops.First();

            mappingBLL = new MappingBLL();
            _categoryBLL = ProductCategoryBLL.CreateInstance(CurrentShop);
            settingBLL = SettingBLL.CreateInstance();

            // The Setting and TemporaryPath folders both sit beneath the Capture folder of the
            // Alibaba platform path.
            aliFilePath = Path.Combine(OnlineShop.GetPlatformPath(ShopType.Alibaba), "Capture");
            AliCaptureSettingPath = Path.Combine(aliFilePath, "Setting");
            xmlFile = Path.Combine(AppUtility.ExecPath, "Capture", "CaptureXml", "DetailMoudl.xml");
            imageTemporaryPath = Path.Combine(aliFilePath, "TemporaryPath");
            // Runs while SelectDetailMoudlName is still null, so the entry marked Default becomes
            // the first selection.
            LoadTemplatesList();

            string str = settingBLL.GetSetting(this.AriseCollectSettingKeys);
            // A missing or blank stored value keeps the default setting instance.
            if (!string.IsNullOrWhiteSpace(str))
            {
                Setting = str.ToJsonData<AriseCollectSetting>();
            }
            // Attached after Setting may have been replaced, so the instance that is actually in
            // use is the one that calls back on save.
            Setting.OnSaveChanged = OnSaveChanged;
            this.DetailTemplateCallBack = detailTemplateCallBack;
        }

        /// <summary>
        /// Hands SaveSetting to ThreadProxy.Execute with the setting key and the setting serialized
        /// to JSON; the two trailing nulls are passed unchanged.
        /// </summary>
        public void OnSaveChanged(AriseCollectSetting ariseCollectSetting)
        {
            ThreadProxy.Execute(this.settingBLL.SaveSetting, this.AriseCollectSettingKeys, ariseCollectSetting.ToJsonData(), null, null);
        }

        /// <summary>
        /// Save raises one of these for each shop it writes to; nothing in this class resets them,
        /// so they add up across calls.
        /// </summary>
        public int successCount { get; set; }
        public int failureCount { get; set; }

        /// <summary>
        /// An instance assigned here later keeps whatever OnSaveChanged it already has, because
        /// only the constructor attaches the callback.
        /// </summary>
        public AriseCollectSetting Setting
        {
            get
            {
                return this._setting;
            }
            set
            {
                if (this._setting != value)
                {
                    this._setting = value;
                    this.OnPropertyChanged("Setting");
                }
            }
        }

        /// <summary>
        /// Set once in the constructor to the first shop; it is private, so the bound view cannot
        /// change it.
        /// </summary>
        public OnlineShop CurrentShop
        {
            get { return this._currentShop; }
            private set
            {
                if (this._currentShop != value)
                {
                    this._currentShop = value;
                    this.OnPropertyChanged("CurrentShop");
                }
            }
        }

        public OnlineShop[] OnlineShops { get; private set; }
        public DetailTemplateEntity SelectDetailMoudlName
        {
            get => _selectDetailMoudlName;
            set
            {
                if (_selectDetailMoudlName != value)
                {
                    _selectDetailMoudlName = value;
                    OnPropertyChanged("SelectDetailMoudlName");
                }
            }
        }
        public ObservableCollection<DetailTemplateEntity> DetailMoudlNameList
        {
            get => _detailMoudlNameList;
            set
            {
                if (_detailMoudlNameList != value)
                {
                    _detailMoudlNameList = value;
                    OnPropertyChanged("DetailMoudlNameList");
                }
            }
        }
        /// <summary>
        /// Notifies the callback, rebuilds the template list, then looks up the selected template's
        /// entry in the XML, or shows a message naming the path when the file does not exist.
        /// </summary>
        public void UpdateTemplate(DetailTemplateEntity template)
        {
            DetailTemplateCallBack(false, null, template);
            LoadTemplatesList();
            string header = string.Empty;
            string tail = string.Empty;
            if (File.Exists(xmlFile))
            {
                var doc = new XmlDocument();
                doc.Load(xmlFile);
                foreach (XmlElement xe in doc.SelectSingleNode("Templates").ChildNodes)
                {
                    // With no selection the loop matches nothing and header and tail stay empty.
                    if (SelectDetailMoudlName != null)
                        if (xe.GetElementsByTagName("Guid")[0].InnerText == this.SelectDetailMoudlName.Guid)
                        {
                            header = xe.GetElementsByTagName("Header")[0].InnerText;
                            tail = xe.GetElementsByTagName("Tail")[0].InnerText;
                            break;
                        }
                }
            }
            else
            {
                UserInterfaceFactory.Message.ShowMessage("路径:" + xmlFile + " 文件丢失");
            }
        }
        /// <summary>
        /// Rebuilds DetailMoudlNameList from the XML, always with the placeholder entry first, and
        /// decides which entry ends up selected. Every child of Templates is cast to XmlElement and
        /// must have Name, Guid and Default elements; a missing element makes InnerText throw. If
        /// the file does not exist, neither the list nor the selection changes.
        /// </summary>
        public void LoadTemplatesList(bool isLoad = false)
        {
            List<DetailTemplateEntity> list = new List<DetailTemplateEntity>();
            DetailTemplateEntity template = new DetailTemplateEntity()
            {
                TemplateName = "请选择",
                IsEmpty = true
            };
            list.Add(template);
            if (File.Exists(xmlFile))
            {
                var doc = new XmlDocument();
                doc.Load(xmlFile);
                XmlNode root = doc.SelectSingleNode("Templates");
                // With isLoad the entry marked Default is selected again, whatever was selected
                // before.
                if (isLoad)
                {
                    foreach (XmlNode xn in root.ChildNodes)
                    {
                        template = new DetailTemplateEntity();
                        XmlElement xe = (XmlElement)xn;
                        template.TemplateName = xe.GetElementsByTagName("Name")[0].InnerText;
                        template.Guid = xe.GetElementsByTagName("Guid")[0].InnerText;
                        template.IsEmpty = false;
                        list.Add(template);
                        // The match is exact and case-sensitive, so "True" is not a default; when
                        // several entries say "true", the last one wins, and when none does the
                        // selection stays as it was.
                        if (xe.GetElementsByTagName("Default")[0].InnerText == "true")
                        {
                            SelectDetailMoudlName = template;
                        }
                    }
                }
                else
                {
                    // Nothing selected yet: the Default entry is chosen, or the selection stays
                    // null if no entry is marked.
                    if (SelectDetailMoudlName == null)
                    {
                        foreach (XmlNode xn in root.ChildNodes)
                        {
                            XmlElement xe = (XmlElement)xn;
                            template = new DetailTemplateEntity();
                            template.TemplateName = xe.GetElementsByTagName("Name")[0].InnerText;
                            template.Guid = xe.GetElementsByTagName("Guid")[0].InnerText;
                            template.IsEmpty = false;
                            list.Add(template);
                            if (xe.GetElementsByTagName("Default")[0].InnerText == "true")
                            {
                                SelectDetailMoudlName = template;
                            }
                        }
                    }
                    else
                    {
                        // First pass only checks whether the selected Guid still exists in the
                        // file, so the second pass knows whether to keep it or fall back to
                        // Default.
                        bool selectionExists = false;
                        foreach (XmlNode xn in root.ChildNodes)
                        {
                            XmlElement xes = (XmlElement)xn;
                            if (xes.GetElementsByTagName("Guid")[0].InnerText == SelectDetailMoudlName.Guid)
                            {
                                selectionExists = true;
                            }
                        }
                        // The selection is replaced by the new object with the same Guid, so it
                        // points at an item of the new list. For example, with entries A and B
                        // where B is the default and A selected, A stays selected after a reload;
                        // if A was deleted from the file, B is selected.
                        if (selectionExists == true)
                        {
                            foreach (XmlNode xn in root.ChildNodes)
                            {
                                XmlElement xe = (XmlElement)xn;
                                template = new DetailTemplateEntity();
                                template.TemplateName = xe.GetElementsByTagName("Name")[0].InnerText;
                                template.Guid = xe.GetElementsByTagName("Guid")[0].InnerText;
                                template.IsEmpty = false;
                                list.Add(template);
                                if (xe.GetElementsByTagName("Guid")[0].InnerText == SelectDetailMoudlName.Guid)
                                {
                                    SelectDetailMoudlName = template;
                                }
                            }
                        }
                        else
                        {
                            foreach (XmlNode xn in root.ChildNodes)
                            {
                                XmlElement xe = (XmlElement)xn;
                                template = new DetailTemplateEntity();
                                template.TemplateName = xe.GetElementsByTagName("Name")[0].InnerText;
                                template.Guid = xe.GetElementsByTagName("Guid")[0].InnerText;
                                template.IsEmpty = false;
                                list.Add(template);
                                if (xe.GetElementsByTagName("Default")[0].InnerText == "true")
                                {
                                    SelectDetailMoudlName = template;
                                }
                            }
                        }
                    }
                }
                // A new collection is assigned, not the old one edited, so the setter raises the
                // change for the whole list.
                DetailMoudlNameList = new ObservableCollection<DetailTemplateEntity>(list);
            }
        }
        /// <summary>
        /// Builds the description text: it wraps the captured body in the selected template's
        /// Header and Tail and then strips kse:widget blocks. When the file is missing, nothing is
        /// selected or no Guid matches, header and tail stay empty and only the body remains. Width
        /// is read through ToInt32(0), and only a value above zero adds a Width attribute to the
        /// images.
        /// </summary>
        public string SelectTemplateChange(string describe)
        {
            string header = string.Empty;
            string tail = string.Empty;
            string result = string.Empty;
            int width = 0;
            if (File.Exists(xmlFile))
            {
                if (SelectDetailMoudlName != null)
                    if (SelectDetailMoudlName.Guid != null)
                    {
                        var doc = new XmlDocument();
                        doc.Load(xmlFile);
                        foreach (XmlElement xe in doc.SelectSingleNode("Templates").ChildNodes)
                        {
                            if (xe.GetElementsByTagName("Guid")[0].InnerText == this.SelectDetailMoudlName.Guid)
                            {
                                header = xe.GetElementsByTagName("Header")[0].InnerText;
                                tail = xe.GetElementsByTagName("Tail")[0].InnerText;
                                width =
                                    xe.GetElementsByTagName("Width")[0].InnerText.ToInt32(0);
                                if (SelectDetailMoudlName != null)
                                {
                                    break;
                                }
                                DetailTemplateEntity template = new DetailTemplateEntity();
                                template.TemplateName = xe.GetElementsByTagName("Name")[0].InnerText;
                                template.Guid = xe.GetElementsByTagName("Header")[0].InnerText;
                                template.IsEmpty = true;
                                SelectDetailMoudlName = template;
                                break;
                            }
                        }
                    }
            }
            // In this mode only the <img> tags of the source description are kept, one per centred
            // div, and all other text is dropped. The src value of each matched tag is put into
            // both the alt and the src attributes.
            if (Setting.IsRetainDetailsImage)
            {
                StringBuilder sb = new StringBuilder();
                // Only img tags with a quoted src are matched. For example, <img class="x"
                // src='a.jpg'> with a template width of 750 becomes a centred div holding <img
                // alt="a.jpg" src="a.jpg" Width="750" />, followed by </br>. A null describe makes
                // Regex.Matches throw here, while the other branch treats null as empty.
                MatchCollection mc = Regex.Matches(describe, "<img[^>]*?\\ssrc\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>", RegexOptions.IgnoreCase);
                if (mc.Count > 0)
                {
                    foreach (Match item in mc)
                    {
                        // Tags with an empty or blank src add nothing.
                        if (!string.IsNullOrWhiteSpace(item.Groups[1].Value))
                        {
                            sb.Append("<div style=\"text-align:center;\"><img  alt=\"" + item.Groups[1].Value + "\" src=\"");
                            sb.Append(item.Groups[1].Value + "\"");
                            if (width > 0)
                            {
                                sb.Append(" Width=\"" + width.ToString() + "\"");
                            }
                            sb.Append(" /></div></br>");
                        }
                    }
                }
                // A line break is added only after a header or tail that is not blank, so an empty
                // template adds no stray breaks.
                if (!string.IsNullOrWhiteSpace(header))
                {
                    header += "<br />";
                }
                if (!string.IsNullOrWhiteSpace(tail))
                {
                    tail += "<br />";
                }
                result = header + sb.ToString() + tail;
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(header))
                {
                    header += "<br />";
                }
                if (!string.IsNullOrWhiteSpace(tail))
                {
                    tail += "<br />";
                }
                // Unlike the image mode, this keeps the whole captured body as it is between
                // header and tail.
                result = header + describe + tail;
            }
            // The lazy match removes each widget block up to its first closing tag, contents
            // included, and the match is case-sensitive. For example, "a<kse:widget
            // x>b</kse:widget>c" becomes "ac".
            var regex = new Regex("<kse:widget[\\s\\S]+?</kse:widget>");
            if (!string.IsNullOrWhiteSpace(result) && regex.IsMatch(result))
            {
                result = regex.Replace(result, "");
            }
            return result;
        }
        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    this.OnPropertyChanged("IsWaiting");
                }
            }
        }

        private string _waitMessage;
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }

        /// <summary>
        /// Built by GetProductProperty from the category attributes. PropertyOptionsMethod uses
        /// element 0 as the choice for any captured name that has no stored mapping.
        /// </summary>
        private List<AttributeOption> _attributeOptions;
        public List<AttributeOption> AttributeOptions
        {
            get
            {
                return this._attributeOptions;
            }
            set
            {
                if (this._attributeOptions != value)
                {
                    this._attributeOptions = value;
                    this.OnPropertyChanged("AttributeOptions");
                }
            }
        }

        private List<PropertyOption> _propertyOptions;
        public List<PropertyOption> PropertyOptions
        {
            get
            {
                return this._propertyOptions;
            }
            set
            {
                if (this._propertyOptions != value)
                {
                    this._propertyOptions = value;
                    this.OnPropertyChanged("PropertyOptions");
                }
            }
        }

        /// <summary>
        /// Turns captured properties into category attributes through the choices in
        /// PropertyOptions and stores each choice with mappingBLL. The new mapping list is appended
        /// before the input is checked, so even an input that fails the check records an empty
        /// list, and null is returned. Properties with no PropertyOption of the same name, or whose
        /// option type is neither System nor Invalid, are skipped.
        /// </summary>
        public ReadOnlyCollection<AriseProductProperty> ProductPropertysMethod(ProductProperty[] CagegoryProperty)
        {
            List<CaptureAttrMapping> captureAttrMappings = new List<CaptureAttrMapping>();
            CaptureAttrMappingss.Add(captureAttrMappings);
            if (CagegoryProperty.IsEmptyAndGreaterThanZero())
            {
                var list = new List<AriseProductProperty>();
                foreach (var customProperty in CagegoryProperty)
                {
                    var propertyOption = this.PropertyOptions.FirstOrDefault(p => p.Name == customProperty.PropertyName);
                    if (propertyOption != null)
                    {
                        switch (propertyOption.SelectedAttributeOption.OptionType)
                        {
                            case AttributeOptionType.System:
                                {
                                    // The captured value must equal one of the option's
                                    // ValueOptions, since option is used without a null check.
                                    var option = propertyOption.ValueOptions.FirstOrDefault(v => v.Value == customProperty.PropertyValueName);
                                    var attrList = option.ProductAttribute.GetProperties();
                                    // SKU attributes are not added to the list, but their mapping
                                    // is still saved below.
                                    if (!propertyOption.SelectedAttributeOption.IsSku)
                                    {
                                        // Drops entries whose AttrNameId is already in attrList
                                        // before adding, so when two captured properties map to
                                        // the same attribute the later one wins. For example,
                                        // Colour=Red and then Shade=Blue, both mapped to attribute
                                        // 10, leave only Blue.
                                        list.RemoveAll(p => attrList.Contains(l => l.AttrNameId == p.AttrNameId));
                                        list.AddRange(attrList);
                                        {
                                            //属性和属性值都做为自定义
                                            CaptureAttrMapping captureAttrMapping = new CaptureAttrMapping()
                                            {
                                                SourceAttrName = propertyOption.Name,
                                                TargeAttrId = propertyOption.SelectedAttributeOption.ProductAttribute.Id,
                                                TargeAttrName = propertyOption.SelectedAttributeOption.ProductAttribute.Name,
                                                CaptureAttrValueMappings=new List<CaptureAttrValueMapping>()
                                            };
                                            // Only the first attribute is examined: its value is
                                            // recorded when AttrValueId is positive, and otherwise
                                            // the mapping is added with an empty value list.
                                            foreach (var attr in attrList)
                                            {
                                                if (attr.AttrValueId <= 0)
                                                {
                                                    break;
                                                }
                                                captureAttrMapping.CaptureAttrValueMappings.Add(new CaptureAttrValueMapping()
                                                {
                                                    SourceAttrValueName = option.Value,
                                                    TargeAttrValueId = attr.AttrValueId,
                                                    TargeAttrValueName= attr.AttrValue
                                                });
                                                break;
                                            }
                                            captureAttrMappings.Add(captureAttrMapping);
                                        }
                                    }
                                    // Stores the choice per category, captured name and value, so
                                    // PropertyOptionsMethod can preselect it for the next capture.
                                    mappingBLL.SaveAttribute(Setting.SelectCategoryID, customProperty.PropertyName,
                                        customProperty.PropertyValueName,
                                        propertyOption.SelectedAttributeOption.ProductAttribute.Id,
                                        attrList.ToList());
                                }
                                break;
                            case AttributeOptionType.Invalid:
                                {
                                    // The id -1 saved here is read back by PropertyOptionsMethod
                                    // to preselect the Invalid option.
                                    mappingBLL.SaveAttribute(Setting.SelectCategoryID, customProperty.PropertyName,
                                        customProperty.PropertyValueName, -1, null);
                                }
                                break;
                        }
                    }
                }
                return new ReadOnlyCollection<AriseProductProperty>(list);
            }
            return null;
        }

        /// <summary>
        /// Builds one PropertyOption for each captured property name and its values, preselecting
        /// the attribute stored earlier for the current category. AttributeOptions must hold at
        /// least one item, because element 0 is the fallback.
        /// </summary>
        public void PropertyOptionsMethod(Dictionary<string, List<string>> nameDict)
        {
            List<PropertyOption> options = new List<PropertyOption>();
            foreach (var item in nameDict)
            {
                AttributeOption attributeOption = this.AttributeOptions[0];
                var attrId =
                    mappingBLL.ReadAttributeName(Setting.SelectCategoryID, item.Key);
                // A stored positive id picks the System option for that attribute; if the category
                // no longer has it, element 0 stays.
                if (attrId > 0)
                {
                    var option = this.AttributeOptions.FirstOrDefault(o => o.OptionType == AttributeOptionType.System && o.ProductAttribute.Id == attrId);
                    if (option != null)
                    {
                        attributeOption = option;
                    }
                }
                else if (attrId == -1)
                {
                    // -1 marks a name saved as Invalid; if no Invalid option exists this yields
                    // null. Any other id, such as 0 for no stored mapping, keeps element 0.
                    attributeOption = this.AttributeOptions.FirstOrDefault(o => o.OptionType == AttributeOptionType.Invalid);
                }
                options.Add(new PropertyOption(Setting.SelectCategoryID, item.Key, item.Value)
                {
                    SelectedAttributeOption = attributeOption
                });
            }
            // Replaces the whole list, so choices made on the previous options are discarded.
            this.PropertyOptions = options;
        }

        private ProductAttr[] productAttributes { get; set; }

        /// <summary>
        /// Loads the attributes of Setting.SelectCategoryID and derives both option lists from
        /// them. It throws when the category lookup no longer finds the selected category.
        /// </summary>
        public void GetProductProperty()
        {
            if (!this._categoryBLL.SelectCategory(new long[] { Setting.SelectCategoryID }).IsEmptyAndGreaterThanZero())
            {
                throw new Exception("当前选择的产品类目已无效，请刷新类目后，重新选择一个有效的类目");
            }
            this.productAttributes = _categoryBLL.GetProductAttributes(Setting.SelectCategoryID, false);
            this.AttributeOptions = AttributeOption.Create(this.productAttributes);
            List<ProductAttrNameForSku> skuAtts = new List<ProductAttrNameForSku>();
            if (this.productAttributes != null)
            {
                foreach (var item in this.productAttributes)
                {
                    // Only attributes of type ProductAttrNameForSku can become SKU axes.
                    if (item is ProductAttrNameForSku)
                    {
                        skuAtts.Add(item as ProductAttrNameForSku);
                    }
                }
                // Ordered by Name descending, so for example Size comes before Color. When no
                // attributes come back, SkuAttributes keeps its previous value.
                this.SkuAttributes = new ReadOnlyCollection<ProductAttrNameForSku>((from o in skuAtts
                                                                                    orderby o.Name descending
                                                                                    select o).ToArray());
            }
        }

        /// <summary>
        /// Read by MatchSkuMethod to resolve the platform value id of each chosen SKU value.
        /// </summary>
        private ReadOnlyCollection<ProductAttrNameForSku> _skuAttributes;
        public ReadOnlyCollection<ProductAttrNameForSku> SkuAttributes
        {
            get
            {
                return this._skuAttributes;
            }
            set
            {
                if (this._skuAttributes != value)
                {
                    this._skuAttributes = value;
                    this.OnPropertyChanged("SkuAttributes");
                }
            }
        }

        private List<MatchSku> _matchSkus;
        public List<MatchSku> MatchSkus
        {
            get
            {
                return this._matchSkus;
            }
            set
            {
                if (this._matchSkus != value)
                {
                    this._matchSkus = value;
                    this.OnPropertyChanged("MatchSkus");
                }
            }
        }

        /// <summary>
        /// Writes the same product as a draft to every target shop. Before each save the SKU prices
        /// are converted from USD into that shop's currency and rounded to 2 places, and afterwards
        /// they are restored, so each shop converts from the USD values and not from the previous
        /// shop's result.
        /// </summary>
        public void Save(int ProductLocalId, AriseProduct Product)
        {
            foreach (var shop in OnlineShops)
            {
                List<double> skuPrices = new List<double>();
                List<double?> discountPrices = new List<double?>();
                // The saved lists follow the order of ProductSkuInfos, which the restore loop
                // below relies on index by index.
                if (Product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                {
                    foreach (var sku in Product.ProductSkuInfos)
                    {
                        skuPrices.Add(sku.SkuPrice);
                        discountPrices.Add(sku.SkuDiscountPrice);
                        // For example, a 10.00 USD SKU sent to a shop whose rate is 7.1 is saved
                        // at 71.00 and then reset to 10.00 for the next shop.
                        sku.SkuPrice = RateHelper.Current
                            .GetRateConverPrice(sku.SkuPrice, "USD", shop.ToCurrency(), false).ToRound(2);
                        if (sku.SkuDiscountPrice.HasValue)
                        {
                            sku.SkuDiscountPrice = RateHelper.Current
                                .GetRateConverPrice(sku.SkuDiscountPrice.Value, "USD", shop.ToCurrency(), false)
                                .ToRound(2);
                        }
                    }
                }
                var isSuccess = ProductBLL.CreateInstance(shop).SaveDraft(Product);
                if (isSuccess)
                {
                    // Only a successful draft records the local product id as imported for that
                    // shop.
                    CaptureBLL.CreateInstance(shop).UploadImportRecord(new int[1] { ProductLocalId });
                    successCount++;
                }
                else
                {
                    failureCount++;
                }
                if (Product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                {
                    for (int index = 0; index < Product.ProductSkuInfos.Count(); index++)
                    {
                        Product.ProductSkuInfos[index].SkuPrice = skuPrices[index];
                        Product.ProductSkuInfos[index].SkuDiscountPrice = discountPrices[index];
                    }
                }
            }
        }

        /// <summary>
        /// Builds Product.ProductSkuInfos from every combination of the values chosen on each
        /// MatchSku, taking price, stock and size from the captured price SKU that matches the
        /// combination. It also sets market images and appends one SKU mapping list. It reads
        /// SkuAttributes, so GetProductProperty must have run first.
        /// </summary>
        public void MatchSkuMethod(MatchSku[] MatchSkuValues, CaptureProduct CapturePro, AriseProduct Product)
        {
            List<CaptureAttrMapping> captureAttrMappings = new List<CaptureAttrMapping>();
            if (MatchSkuValues.IsEmptyAndGreaterThanZero())
            {
                List<List<int>> indexLists = new List<List<int>>();
                foreach (var item in MatchSkuValues)
                {
                    // Each combination from AllCombinationsOf gives one index per MatchSku, in the
                    // same order as MatchSkuValues.
                    indexLists.Add(CaptureBLL.Conversion(item.Values.Count()));
                    captureAttrMappings.Add(new CaptureAttrMapping()
                    {
                        TargeAttrId = item.AttrName.Id,
                        TargeAttrName = item.AttrName.Name,
                        SourceAttrName = string.Join(",", item.SelectProperty.OrderBy(o => o.PropertyName).Select(p => p.PropertyName))
                    });
                }
                var datas = CaptureBLL.AllCombinationsOf(indexLists);
                List<AriseProductSkuInfo> productSkuInfos = new List<AriseProductSkuInfo>();
                foreach (var item in datas)
                {
                    var selectProductProperty = new List<AriseProductProperty>();
                    var cMatchSkuValues = new List<MatchSkuValue>();
                    var cImages = new List<AriseProductImage>();
                    for (int cIndex = 0; cIndex < indexLists.Count; cIndex++)
                    {
                        var index = item[cIndex];
                        var indexValue = MatchSkuValues[cIndex].Values[index];
                        long attrValueId = -1;
                        // The value id stays -1 unless a SKU attribute matches on name (ignoring
                        // case) and id and has a child whose Value is exactly equal.
                        if (SkuAttributes.Contains(o =>
                            o.Name.ToLower() == indexValue.AttrName.ToLower() && o.Id == indexValue.AttrId &&
                            o.Children.Contains(u => u.Value == indexValue.Value)))
                        {
                            attrValueId = SkuAttributes.FirstOrDefault(o =>
                                    o.Name.ToLower() == indexValue.AttrName.ToLower() && o.Id == indexValue.AttrId)
                                .Children.FirstOrDefault(u => u.Value == indexValue.Value)
                                .Id;
                        }
                        cMatchSkuValues.Add(indexValue);
                        selectProductProperty.Add(new AriseProductProperty()
                        {
                            AttrName = indexValue.AttrName,
                            AttrNameId = indexValue.AttrId,
                            AttrValue = indexValue.Value,
                            AttrValueId = attrValueId,
                            Images = new AriseProductImage[1] { indexValue.CustomImage }
                        });
                        // Every property keeps the custom image, even a null one, but only images
                        // with a non-blank URI become SKU images.
                        if (!string.IsNullOrWhiteSpace(indexValue.CustomImage?.ImageUri))
                            cImages.Add(indexValue.CustomImage);
                    }
                    // Product-level values are the defaults; stock defaults to 999 and the SKU
                    // code to empty.
                    var cSkuPrice = CapturePro.ProductPrice;
                    double? cSkuDiscountPrice = CapturePro.ActivityPrice;
                    var cSkuCode = string.Empty;
                    int cStock = 999;
                    var cPackageLength = CapturePro.PackageLength;
                    var cPackageWidth = CapturePro.PackageWidth;
                    var cPackageHeight = CapturePro.PackageHeigth;
                    var cPackagWeight = CapturePro.ProductWeight;
                    // The scan runs only when at least one price entry has as many properties as
                    // the combination.
                    if (CapturePro.PriceSkuList.IsEmptyAndGreaterThanZero() &&
                        CapturePro.PriceSkuList.Contains(i =>
                            i.SkuPropertyList.Count() == selectProductProperty.Count))
                    {
                        foreach (var priceSku in CapturePro.PriceSkuList)
                        {
                            bool isCurrent = true;
                            // An entry matches when each of its properties appears among the
                            // chosen values by OldName and OldValue; the first matching entry
                            // wins.
                            foreach (var attr in priceSku.SkuPropertyList)
                            {
                                if (!cMatchSkuValues.Contains(o =>
                                    o.OldName == attr.PropertyName && o.OldValue == attr.PropertyValueName))
                                {
                                    isCurrent = false;
                                }
                            }
                            if (isCurrent)
                            {
                                cSkuPrice = priceSku.Price;
                                cSkuDiscountPrice = priceSku.ActivityPrice;
                                cSkuCode = priceSku.StoreCode;
                                // Price, activity price and code always come from the match, but
                                // stock and size replace the defaults only when positive.
                                if (priceSku.Stock > 0)
                                {
                                    cStock = priceSku.Stock;
                                }
                                if (priceSku.PackageLength > 0)
                                {
                                    cPackageLength = priceSku.PackageLength;
                                }
                                if (priceSku.PackageWidth > 0)
                                {
                                    cPackageWidth = priceSku.PackageWidth;
                                }
                                if (priceSku.PackageHeigth > 0)
                                {
                                    cPackageHeight = priceSku.PackageHeigth;
                                }
                                if (priceSku.ProductWeight > 0)
                                {
                                    cPackagWeight = priceSku.ProductWeight;
                                }
                                break;
                            }
                        }
                    }
                    // A zero activity price is stored as null, so a zero is not sent as a
                    // discount.
                    if (cSkuDiscountPrice == 0)
                    {
                        cSkuDiscountPrice = null;
                    }
                    productSkuInfos.Add(new AriseProductSkuInfo()
                    {
                        ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(selectProductProperty),
                        SkuImages = cImages.ToArray(),
                        SkuPrice = cSkuPrice,
                        SkuDiscountPrice = cSkuDiscountPrice,
                        SkuCode = cSkuCode,
                        SkuStock = cStock,
                        PackageLength = cPackageLength,
                        PackageWidth = cPackageWidth,
                        PackageHeight = cPackageHeight,
                        PackagWeight = cPackagWeight
                    });
                }
                Product.ProductSkuInfos = new ReadOnlyCollection<AriseProductSkuInfo>(productSkuInfos);
            }
            else
            {
                // With no SKU axes the product gets a single SKU built from the product-level
                // values, and the SKU mapping list stays empty.
                double? skuDiscountPrice = CapturePro.ActivityPrice;
                if (skuDiscountPrice == 0)
                {
                    skuDiscountPrice = null;
                }
                var product = new AriseProductSkuInfo()
                {
                    PackageHeight = CapturePro.PackageHeigth,
                    PackageWidth = CapturePro.PackageWidth,
                    PackageLength = CapturePro.PackageLength,
                    PackagWeight = CapturePro.ProductWeight,
                    SkuPrice = CapturePro.ProductPrice,
                    SkuDiscountPrice = skuDiscountPrice,
                    SkuStock = 999,
                };
                Product.ProductSkuInfos = new ReadOnlyCollection<AriseProductSkuInfo>(new AriseProductSkuInfo[1] { product });
            }
            // Set only for WMALL captures whose three package sizes and weight are all zero.
            if (CapturePro.PackageHeigth == 0 && CapturePro.PackageWidth == 0 && CapturePro.PackageLength == 0 && CapturePro.ProductWeight == 0 && CapturePro.CaptureUrlType == PlatFormType.WMALL)
            {
                Product.PointsSku = true;
            }
            // For Amazon the images come from the JSON array in Productmorekeyword1: Name "1"
            // gives a Distortion image and "2" a Square one, each from Value, and other names are
            // ignored. A parse error is swallowed and leaves MarketImageList unchanged; a blank
            // field falls through to the last branch.
            if (CapturePro.CaptureUrlType == PlatFormType.Amazon && !string.IsNullOrWhiteSpace(CapturePro.Productmorekeyword1))
            {
                try
                {
                    List<AriseMarketImageInfo> productMarket2 = new List<AriseMarketImageInfo>();
                    foreach (JObject imgs in JArray.Parse(CapturePro.Productmorekeyword1))
                    {
                        if (imgs.Value<string>("Name") == "1")
                            productMarket2.Add(new AriseMarketImageInfo()
                            {
                                Url = imgs.Value<string>("Value"),
                                ImageType = MarketImageType.Distortion
                            });
                        else if (imgs.Value<string>("Name") == "2")
                        {
                            productMarket2.Add(new AriseMarketImageInfo()
                            {
                                Url = imgs.Value<string>("Value"),
                                ImageType = MarketImageType.Square
                            });
                        }
                    }
                    Product.MarketImageList = productMarket2.ToArray();
                }
                catch (Exception)
                { }
            }
            else if (CapturePro.CaptureUrlType == PlatFormType.Kaola && !string.IsNullOrWhiteSpace(CapturePro.Productmorekeyword1))
            {
                try
                {
                    List<AriseMarketImageInfo> productMarket2 = new List<AriseMarketImageInfo>();
                    // Same as the Amazon branch, but the keys are ImageType and Url.
                    foreach (JObject imgs in JArray.Parse(CapturePro.Productmorekeyword1))
                    {
                        if (imgs.Value<string>("ImageType") == "1")
                            productMarket2.Add(new AriseMarketImageInfo()
                            {
                                Url = imgs.Value<string>("Url"),
                                ImageType = MarketImageType.Distortion
                            });
                        else if (imgs.Value<string>("ImageType") == "2")
                        {
                            productMarket2.Add(new AriseMarketImageInfo()
                            {
                                Url = imgs.Value<string>("Url"),
                                ImageType = MarketImageType.Square
                            });
                        }
                    }
                    Product.MarketImageList = productMarket2.ToArray();
                }
                catch (Exception ee)
                { }
            }
            else
            {
                // All other cases cut the market images from the product image chosen in Setting.
                MarketImageList(Product);
            }
            CaptureSkuMappingss.Add(captureAttrMappings);
        }
        /// <summary>
        /// One inner list per call, in call order. Nothing here clears them, so they keep growing
        /// over the life of the view model.
        /// </summary>
        public List<List<CaptureAttrMapping>> CaptureAttrMappingss = new List<List<CaptureAttrMapping>>();
        public List<List<CaptureAttrMapping>> CaptureSkuMappingss = new List<List<CaptureAttrMapping>>();

        /// <summary>
        /// Any exception, including a null captureProduct, is swallowed, and a product filled only
        /// as far as it got is returned.
        /// </summary>
        public static AriseProduct ConvertData(CaptureProduct captureProduct)
        {
            var aliProduct = new AriseProduct();
            try
            {
                aliProduct.Subject = captureProduct.Subject;
                GetProductSouce(aliProduct, captureProduct);
            }
            catch
            {
            }
            return aliProduct;
        }

        /// <summary>
        /// Always sets a single-entry SourceList whose Uri is the capture URL, even when it is
        /// blank. The title comes from the first host substring found, in the order shown, and the
        /// taobao check comes before tmall; a blank URL leaves Title unset, and an unknown host
        /// uses the display name of CaptureUrlType.
        /// </summary>
        public static void GetProductSouce(AriseProduct aliProduct, CaptureProduct captureProduct)
        {
            AriseProductSource[] productSouceStrings = new AriseProductSource[1];
            AriseProductSource productSouce = new AriseProductSource();
            productSouce.Uri = captureProduct.CaptureUrl;
            if (!string.IsNullOrWhiteSpace(captureProduct.CaptureUrl))
            {
                if (productSouce.Uri.Contains("aliexpress.com"))
                {
                    productSouce.Title = "速卖通";
                }
                else if (productSouce.Uri.Contains("ebay.com"))
                {
                    productSouce.Title = "eBay";
                }
                else if (productSouce.Uri.Contains("taobao.com"))
                {
                    productSouce.Title = "淘宝";
                }
                else if (productSouce.Uri.Contains("tmall.com"))
                {
                    productSouce.Title = "天猫";
                }
                else if (productSouce.Uri.Contains("dhgate.com"))
                {
                    productSouce.Title = "敦煌";
                }
                else if (productSouce.Uri.Contains("1688.com"))
                {
                    productSouce.Title = "1688";
                }
                else
                {
                    productSouce.Title = captureProduct.CaptureUrlType.GetDisplayName();
                }
            }
            productSouceStrings[0] = productSouce;
            aliProduct.SourceList = productSouceStrings;
        }
        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        public string Error
        {
            get { return this.GetError(); }
        }
        /// <summary>
        /// 名家编辑图片保存路径
        /// </summary>
        /// <returns></returns>
        private string imagePath()
        {
            string path = Path.Combine(AppUtility.ExecPath, "_cache", "EditImage");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// SelectMarketImageIndex is 1-based: 2 picks Images[1], and 0 or less means none. An index
        /// past the end, or a blank URL, leaves MarketImageList unchanged.
        /// </summary>
        public void MarketImageList(AriseProduct Product)
        {
            if (Setting.SelectMarketImageIndex > 0 && Product.Images.Length >= Setting.SelectMarketImageIndex)
            {
                string ImageUrl = Product.Images[Setting.SelectMarketImageIndex - 1]?.ImageUri;
                if (!string.IsNullOrWhiteSpace(ImageUrl))
                {
                    string Image11 = GetImage11(ImageUrl);
                    string Image34 = GetImage34(ImageUrl);
                    // The 3:4 image is placed first as Distortion and the 1:1 image second as
                    // Square; a failed conversion leaves that Url null.
                    Product.MarketImageList = new AriseMarketImageInfo[2]{
                        new AriseMarketImageInfo() { Url= Image34, ImageType= MarketImageType.Distortion },
                        new AriseMarketImageInfo() { Url=Image11,ImageType=MarketImageType.Square }
                    };
                }
            }
        }

        /// <summary>
        /// 匹配1：1的图片
        /// </summary>
        public string GetImage11(string imageUrl)
        {
            // Any failure, such as a download error, is swallowed and null is returned.
            try
            {
                var imagebuffer = ImageUtility.DownloadImage(imageUrl);
                var imageSize = ImageUtility.GetImageSize(imagebuffer);
                // Sides under 800 are padded with white to 800, and larger sides are kept. For
                // example, 600×400 becomes 800×800, which is already square and is returned as the
                // local file path.
                if (imageSize.Width < 800 || imageSize.Height < 800)
                {
                    string path = imagePath();
                    Guid newImageName = Guid.NewGuid();
                    string filePath = Path.Combine(path, newImageName.ToString() + ".jpg");
                    this.fillImage(imagebuffer, imageSize.Width < 800 ? 800 : imageSize.Width, imageSize.Height < 800 ? 800 : imageSize.Height, imageSize.Width, imageSize.Height, filePath);
                    // The padded file is read back through the same download helper, which here
                    // reads a local path, so the size checks below see the new image.
                    imagebuffer = ImageUtility.DownloadImage(filePath);
                    imageUrl = filePath;
                    imageSize = ImageUtility.GetImageSize(imagebuffer);
                }
                if (imageSize.Width >= 800 && imageSize.Height >= 800)
                {
                    if (imageSize.Width == imageSize.Height)
                    {
                        return imageUrl;
                    }

                    // A non-square image is cut to its shorter side; for example, 1000×800 gives
                    // 800×800.
                    var sideLength = new List<int> { imageSize.Width, imageSize.Height }.Min();
                    string path = imagePath();
                    Guid newImageName = Guid.NewGuid();
                    string newImagePath = Path.Combine(path, newImageName.ToString() + ".jpg");
                    ImageUtility.CutForCustom(imagebuffer, newImagePath, sideLength, sideLength);
                    return newImagePath;
                }
            }
            catch (Exception ee)
            { }
            return null;
        }

        /// <summary>
        /// 匹配3：4的图片
        /// </summary>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        public string GetImage34(string imageUrl)
        {
            // Unlike GetImage11 this has no catch, so a download or image error reaches the
            // caller.
            var imagebuffer = ImageUtility.DownloadImage(imageUrl);

            var imageSize = ImageUtility.GetImageSize(imagebuffer);
            // Pads with white to at least 750 wide and 1000 high; for example, 600×900 becomes
            // 750×1000.
            if (imageSize.Width < 750 || imageSize.Height < 1000)
            {
                string newImageFile = Path.Combine(imagePath(), Guid.NewGuid().ToString() + ".jpg");
                this.fillImage(imagebuffer, imageSize.Width < 750 ? 750 : imageSize.Width, imageSize.Height < 1000 ? 1000 : imageSize.Height, imageSize.Width, imageSize.Height, newImageFile);
                imagebuffer = ImageUtility.DownloadImage(newImageFile);
                imageUrl = newImageFile;
                imageSize = ImageUtility.GetImageSize(imagebuffer);
            }
            if (imageSize.Width >= 750 && imageSize.Height >= 1000)
            {
                // Integer maths: a 750×1000 image passes as is, but 751×1001 does not, because
                // 1001*3/4 is 750.
                if (imageSize.Width == imageSize.Height * 3 / 4)
                {
                    return imageUrl;
                }


                var sideLength = new List<int>() { imageSize.Width, imageSize.Height }.Min();

                var newImagePath = Path.Combine(imagePath(), Guid.NewGuid().ToString() + ".jpg");

                var cutWidth = 0;
                var cutHeigh = 0;
                // An image wider than 3:4 keeps its full height, and its width becomes height * 3 /
                // 4. For example, 1200×1000 is cut to 750×1000.
                if (imageSize.Width * 4 > imageSize.Height * 3)
                {
                    cutHeigh = imageSize.Height;
                    cutWidth = cutHeigh * 3 / 4;
                }
                else if (imageSize.Height > imageSize.Width)
                {
                    // An image taller than 3:4 keeps its full width, and its height becomes width
                    // * 4 / 3; for example, 750×1200 is cut to 750×1000.
                    cutWidth = imageSize.Width;
                    cutHeigh = cutWidth * 4 / 3;
                }
                ImageUtility.CutForCustom(imagebuffer, newImagePath, cutWidth, cutHeigh);
                return newImagePath;
            }
            return null;
        }
        /// <summary>
        /// Places the source at its own size in the centre of a white canvas of width × height and
        /// writes it to path as JPEG, overwriting any file already there.
        /// </summary>
        private void fillImage(byte[] datas, int width, int height, int sourceWidth, int sourceHeight, string path)
        {
            // The extra space is split in half on each side; for example, 600×400 on an 800×800
            // canvas is drawn at offset 100,200.
            int cutWidth = width - sourceWidth;
            int cutHeigh = height - sourceHeight;
            using (var sourceImage = ImageUtility.GetImageSize(datas))
            {
                var size = new System.Drawing.Size(width, height);
                var newBitmap = new Bitmap(size.Width, size.Height);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newBitmap))
                {
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;//设置高质量插值法
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;//设置高质量,低速度呈现平滑程度
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;//消除锯齿
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    // The white fill is what shows in the padded margins.
                    g.FillRectangle(System.Drawing.Brushes.White, 0, 0, size.Width, size.Height);
                    g.DrawImage(sourceImage, cutWidth / 2, cutHeigh / 2, sourceWidth, sourceHeight);

                    using (var ms = new MemoryStream())
                    {
                        newBitmap.Save(ms, ImageUtility.GetFormate(FileType.JPG));
                        var imgData = ms.ToArray();
                        using (MemoryStream msNew = new MemoryStream(imgData))
                        {
                            using (FileStream fs = new FileStream(path, FileMode.Create))
                            {
                                msNew.WriteTo(fs);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 标记是否触发搜索框SelectionChanged事件
        /// </summary>
        private bool IsSelectionChanged = false;
        /// <summary>
        /// Copies the selected ProductProperty items into the MatchSku bound as the list box's
        /// DataContext, unless IsVisibleChanged is restoring the selection at the time.
        /// </summary>
        public void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsSelectionChanged == false)
            {
                ListBox listBox = sender as ListBox;
                (listBox.DataContext as MatchSku).SelectProperty = listBox.SelectedItems.OfType<ProductProperty>().ToArray();
            }
        }
        /// <summary>
        /// Restores the list box selection from its MatchSku when it becomes visible, or clears it
        /// when there is nothing to restore.
        /// </summary>
        public void ListBox_IsVisibleChanged(object sender, object e)
        {
            // Raised before the items are added one by one, so each SelectionChanged does not
            // write a partial selection back into SelectProperty.
            IsSelectionChanged = true;
            ListBox listBox = sender as ListBox;
            var matchSku = listBox.DataContext as MatchSku;
            if (matchSku != null && matchSku.SelectProperty.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in matchSku.SelectProperty)
                {
                    listBox.SelectedItems.Add(item);
                }
            }
            else
            {
                listBox.SelectedItems.Clear();
            }
            // Cleared again so that user selection changes are stored from now on.
            IsSelectionChanged = false;
        }
    }
}
