/*
 * Turns captured products into Arise listings through a bindable view model that runs in steps.
 * ConvertProduct builds one AriseProduct per CaptureProduct, in the same order. InitDatas gathers
 * category property options. InSkuDatas sets up at most two SKU matching slots.
 * MatchProductSkuAttr applies the user's slot choices, fills mappings and saves each product.
 * MatchProductSkuAttr reads AriseProducts and MatchSkus and pairs AriseProducts with
 * CaptureProducts by index, so ConvertProduct and InSkuDatas must run before it.
 */
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.CaptureData;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JSON.GTA.Arise.ViewModel
{
    /// <summary>
    /// Holds the batch's captured products and their converted Arise counterparts; every setter
    /// raises a change notification only when a different reference is assigned.
    /// </summary>
    public class BatchImportProductViewModel : CaptureBaseViewModel
    {
        private string _captureDataSelect;
        private CaptureProduct[] _captureProducts;
        private List<AriseProduct> _ariseProducts;

        /// <summary>
        /// Labels of the three editing steps (basic info, system properties, spec properties); the
        /// constructor selects the first.
        /// </summary>
        private string[] _captureData = new string[] { "编辑基本信息", "设置系统属性", "设置规格属性" };

        public BatchImportProductViewModel(CaptureProduct[] products, OnlineShop[] toShops, CaptureDelegate.CallBackDetailTemplates detailTemplates) : base(toShops, detailTemplates)
        {
            // Only null is rejected; an empty array is accepted and gives empty results in every
            // step.
            if (products == null)
            {
                throw new ArgumentNullException("CaptureProduct");
            }

            CaptureDataSelect = CaptureDatas[0];
            CaptureProducts = products;
        }

        public string[] CaptureDatas
        {
            get { return this._captureData; }
            set
            {
                if (this._captureData != value)
                {
                    this._captureData = value;
                    OnPropertyChanged("CaptureDatas");
                }
            }
        }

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

        /// <summary>
        /// Assigning the same array instance, or changing its items in place, raises no
        /// notification.
        /// </summary>
        public CaptureProduct[] CaptureProducts
        {
            get { return _captureProducts; }
            set
            {
                if (_captureProducts != value)
                {
                    _captureProducts = value;
                    OnPropertyChanged("CaptureProducts");
                }
            }
        }

        /// <summary>
        /// Filled by ConvertProduct with one entry per captured product, at the same index; the
        /// later steps depend on that pairing.
        /// </summary>
        public List<AriseProduct> AriseProducts
        {
            get { return _ariseProducts; }
            set
            {
                if (_ariseProducts != value)
                {
                    _ariseProducts = value;
                    OnPropertyChanged("AriseProducts");
                }
            }
        }

        


        /// <summary>
        /// index selects the image handling: only when it is 0 are images beyond the eighth moved
        /// into the description.
        /// </summary>
        public void ConvertProduct(int  index)
        {
            GetProductProperty();
            IList<AriseProduct> convertProductResult = new List<AriseProduct>();
            foreach (var captureProduct in CaptureProducts)
            {
                // Converts the captured data into a new AriseProduct; images and description are
                // then set on it below.
                var ariseProduct = CaptureBaseViewModel.ConvertData(captureProduct);

                // Stays empty unless there are more than eight images, so the description then
                // ends with just the break tag.
                StringBuilder imgBuilder = new StringBuilder();
                //图片
                if (captureProduct.ProductImg.IsEmptyAndGreaterThanZero() && captureProduct.ProductImg.Count() > 8 && index == 0)
                {
                    // For example, 11 images with index 0 give images 8 to 10 as centered HTML img
                    // blocks, each using its URL as both alt and src, while the first 8 become the
                    // product images.
                    for (int i = 8; i < captureProduct.ProductImg.Length; i++)
                    {
                        imgBuilder.Append("<div style=\"text-align:center;\"><img  alt=\"" + captureProduct.ProductImg[i] + "\" src=\"");
                        imgBuilder.Append(captureProduct.ProductImg[i] + "\"");

                        imgBuilder.Append(" /></div></br>");
                    }
                    ariseProduct.Images = AriseProductImage.Create(captureProduct.ProductImg.Take(8).ToList());
                }
                else
                {
                    // Covers nine or more images with a non-zero index as well as eight or fewer,
                    // so all images are kept as product images.
                    ariseProduct.Images = AriseProductImage.Create(captureProduct.ProductImg);
                }

                //描述
                ariseProduct.Details[0].WebDetail = SelectTemplateChange(captureProduct.ProductDeteil + "<br />" + imgBuilder.ToString());
                // Appended in capture order, so position i here matches CaptureProducts[i].
                convertProductResult.Add(ariseProduct);
            }
            // A new List is assigned, so AriseProducts gets a fresh reference and its change
            // notification fires once for the whole batch.
            AriseProducts = convertProductResult.ToList();
        }



        /// <summary>
        /// 转换系统属性
        /// </summary>
        public void InitDatas()
        {
            // Public entry point; the work is in initDatas.
            initDatas();
        }
        /// <summary>
        /// 初始化采集数据的类别和选项
        /// </summary>
        private void initDatas()
        {
            try
            {
                // Maps each category property name to its distinct values across all products, in
                // first-seen order.
                Dictionary<string, List<string>> dictionarys = new Dictionary<string, List<string>>();
                foreach (var prduct in this.CaptureProducts)
                {
                    // Products without category properties are skipped.
                    if (prduct.CagegoryProperty.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in prduct.CagegoryProperty)
                        {
                            // Entries with a blank name are dropped; the value is not checked, so
                            // a null or blank value can still be collected.
                            if (!string.IsNullOrWhiteSpace(item.PropertyName))
                            {
                                if (dictionarys.ContainsKey(item.PropertyName))
                                {
                                    // A value already listed under this name is not added again.
                                    if (!dictionarys[item.PropertyName].Contains(item.PropertyValueName))
                                    {
                                        dictionarys[item.PropertyName].Add(item.PropertyValueName);
                                    }
                                }
                                else
                                {
                                    dictionarys.Add(item.PropertyName, new List<string>() { item.PropertyValueName });
                                }
                            }
                        }
                    }
                }
                //动态绑定类别
                PropertyOptionsMethod(dictionarys);
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
            /// <summary>
            /// 初始化采集SKU数据
            /// </summary>
            public void InSkuDatas()
        {
            // CaptureAttrMappingss is read by product index in MatchProductSkuAttr; it is cleared
            // here to start this pass fresh.
            CaptureAttrMappingss.Clear();
            mappingBLL = new MappingBLL();
            // With no converted products, the per-product properties are skipped and only the SKU
            // slots are built.
            if (AriseProducts != null && AriseProducts.Count > 0)
            {
                // Walks CaptureProducts by index and writes into AriseProducts at the same index,
                // relying on ConvertProduct's pairing.
                for (int i = 0; i < CaptureProducts.Length; i++)
                {
                    AriseProducts[i].ProductPropertys = ProductPropertysMethod(CaptureProducts[i].CagegoryProperty);
                }
            }

            // Always exactly two slots with default names; extra SKU attributes beyond two are
            // ignored.
            var matchSkus = new List<MatchSku>();
            matchSkus.Add(new MatchSku() { Name = "规格一" });
            matchSkus.Add(new MatchSku() { Name = "规格二" });

            // Gathers one candidate per property name across all products; the first product
            // holding a name supplies its entry.
            var productPropertyList = new List<ProductProperty>();
            foreach (var item in CaptureProducts)
            {
                if (item.FilterSkuPropertys.IsEmptyAndGreaterThanZero())
                {
                    foreach (var filterSkuProperty in item.FilterSkuPropertys)
                    {
                        // Entries with a blank name or blank value are skipped, as is any name
                        // already gathered.
                        if (!string.IsNullOrWhiteSpace(filterSkuProperty.PropertyName) && !string.IsNullOrWhiteSpace(filterSkuProperty.PropertyValueName) && !productPropertyList.Contains(o => o.PropertyName == filterSkuProperty.PropertyName))
                        {
                            productPropertyList.Add(filterSkuProperty);
                        }
                    }
                }
            }
            // Without SKU attributes the two slots keep their default names and get no candidate
            // properties.
            if (SkuAttributes.IsEmptyAndGreaterThanZero())
            {
                for (int i = 0; i < matchSkus.Count; i++)
                {
                    // With one SKU attribute, slot 0 takes its name and AttrName, while slot 1
                    // keeps its default name with no AttrName; both get the same candidates.
                    if (i < SkuAttributes.Count())
                    {
                        matchSkus[i] = new MatchSku() { AttrName = SkuAttributes[i], Name = SkuAttributes[i].Name, ProductPropertys = productPropertyList.ToArray() };
                    }
                    else
                    {
                        matchSkus[i] = new MatchSku() { Name = matchSkus[i].Name, ProductPropertys = productPropertyList.ToArray() };
                    }

                }
            }
            // Publishes the slots in one assignment, so the binding sees the finished list.
            MatchSkus = matchSkus;
        }

        /// <summary>
        /// 匹配SKU规格属性
        /// </summary>
        public void MatchProductSkuAttr()
        {
            // Cleared first; later the save loop reads it by product index.
            CaptureSkuMappingss.Clear();
            
            var selectPropertyList = new List<ProductProperty>();
            // Collects one message per property name picked more than once, whether in two slots
            // or twice in one.
            var errorMsg = new List<string>();

            foreach (var item in MatchSkus)
            {
                if (item.SelectProperty.IsEmptyAndGreaterThanZero())
                {
                    foreach (var selectProperty in item.SelectProperty)
                    {
                        if (!selectPropertyList.Contains(r => r.PropertyName == selectProperty.PropertyName))
                        {
                            selectPropertyList.Add(selectProperty);
                        }
                        else
                        {
                            errorMsg.Add(selectProperty.PropertyName + " 选择项重复");
                        }
                    }
                }
            }
            // Any duplicate stops the method before any product is matched or saved, with all
            // messages on separate lines.
            if (errorMsg.IsEmptyAndGreaterThanZero())
            {
                throw new Exception(string.Join("\r\n", errorMsg));
            }

            // Slots with no selection take no part in matching.
            MatchSku[] matchSkus = this.MatchSkus.Where(i => i.SelectProperty.IsEmptyAndGreaterThanZero()).ToArray();

            // Indexes AriseProducts in step with CaptureProducts, so AriseProducts must hold at
            // least as many entries.
            for (int i = 0; i < CaptureProducts.Length; i++)
            {
                CaptureProduct product = CaptureProducts[i];
                var ariseProduct = AriseProducts[i];
                List<MatchSku> productMatchSkus = new List<MatchSku>();
                // A product without filtered SKU properties gets an empty match list but is still
                // passed to MatchSkuMethod.
                if (product.FilterSkuPropertys.IsEmptyAndGreaterThanZero())
                {

                    foreach (var match in matchSkus)
                    {
                        List<ProductProperty> productPropertys = new List<ProductProperty>();
                        foreach (var selectProperty in match.SelectProperty)
                        {
                            // Only selected names that this product actually has are matched;
                            // other selections are ignored for it.
                            if (!string.IsNullOrWhiteSpace(selectProperty.PropertyName) && !string.IsNullOrWhiteSpace(selectProperty.PropertyName) && product.FilterSkuPropertys.Contains(o => o.PropertyName == selectProperty.PropertyName))
                            {
                                // Uses the product's own entry for that name, so each product
                                // keeps its own value, not the candidate shown in the slot.
                                productPropertys.Add(product.FilterSkuPropertys.FirstOrDefault(o => o.PropertyName == selectProperty.PropertyName));
                            }
                        }
                        // A slot matching nothing for this product is left out of its list.
                        if (productPropertys.IsEmptyAndGreaterThanZero())
                        {
                            // Per-product copy of the slot, carrying the product's price SKUs and
                            // full filtered properties with its own matched selections.
                            productMatchSkus.Add(new MatchSku
                            {
                                Name = match.Name,
                                PriceSkuList = product.PriceSkuList,
                                ProductPropertys = product.FilterSkuPropertys,
                                AttrName = match.AttrName,
                                SelectProperty = productPropertys.ToArray(),
                            });
                        }

                    }
                }
                MatchSkuMethod(productMatchSkus.ToArray(), product, ariseProduct);
            }
            //匹配上架分类
            for (int i = 0; i < AriseProducts.Count; i++)
            {
                // Each product is tried on its own: any exception here, such as a missing mapping
                // entry at index i, counts as one failure and the loop moves on.
                try
                {
                    // Every product in the batch gets the same category from the settings.
                    AriseProducts[i].CategoryId = Setting.SelectCategoryID;

                    var ariseProduct = AriseProducts[i];
                    // Looks up the mapping for this captured product, aimed at platform A1 and the
                    // Ali_Arise site, then overwrites its target category with the chosen one.
                    ariseProduct.CaptureMappingInfo = MappingManager.GetMapping(new MappingModel { SourceProductInfo = CaptureProducts[i], TargePlatFormType = PlatFormType.A1, TargetSite = ShopSite.Ali_Arise });
                    ariseProduct.CaptureMappingInfo.TargeCategoryId = Setting.SelectCategoryID;
                    ariseProduct.CaptureMappingInfo.TargeCategoryName = Setting.SelectCategoryName;
                    //采集SKU映射
                    ariseProduct.CaptureMappingInfo.CaptureSkuMappings = CaptureSkuMappingss[i];
                    //采集属性映射
                    ariseProduct.CaptureMappingInfo.CaptureAttrMappings = CaptureAttrMappingss[i];
                    // Saves under the captured product's local id only after the category and both
                    // mappings are set.
                    Save(CaptureProducts[i].ProductLocalId, ariseProduct);
                    
                }
                catch (Exception)
                {
                    // The failure count keeps growing across calls; nothing in this method resets
                    // it.
                    failureCount++;
                }
            }

        }
        
    }

    /// <summary>
    /// Bindable holder for one SKU attribute, its candidate values, the values picked and the
    /// per-value matches.
    /// </summary>
    public class MatchSkuAttribute : NotifyPropertyBase, ITranslate
    {

        /// <summary>
        /// A jagged array: an array of property arrays.
        /// </summary>
        private ProductProperty[][] _productPropertyss;
        private ProductAttrNameForSku _attribute2ForSku;
        private string[] _values;
        private string[] _selectedValues;
        /// <summary>
        /// Each entry holds the platform value choices for one matched attribute value.
        /// </summary>
        private Values2[] _matchAttributeValue;

        public ProductProperty[][] ProductPropertyss
        {
            get { return _productPropertyss; }
            set { if (_productPropertyss != value) { _productPropertyss = value; OnPropertyChanged("ProductPropertyss"); } }
        }

        public ProductAttrNameForSku Attribute2ForSku
        {
            get { return this._attribute2ForSku; }
            set { if (this._attribute2ForSku != value) { this._attribute2ForSku = value; OnPropertyChanged("Attribute2ForSku"); } }
        }

        public string[] Values
        {
            get { return this._values; }
            set { if (this._values != value) { this._values = value; OnPropertyChanged("Values"); } }
        }

        public string[] SelectedValues
        {
            get { return _selectedValues; }
            set { if (_selectedValues != value) { _selectedValues = value; OnPropertyChanged("SelectedValues"); } }
        }

        public Values2[] MatchAttributeValue
        {
            get { return _matchAttributeValue; }
            set { if (_matchAttributeValue != value) { _matchAttributeValue = value; OnPropertyChanged("MatchAttributeValue"); } }
        }

        /// <summary>
        /// Both values go through the setters, so notifications fire during construction.
        /// </summary>
        public MatchSkuAttribute(ProductAttrNameForSku attribute2ForSku, string[] values)
        {
            Attribute2ForSku = attribute2ForSku;
            Values = values;
        }
    }

    public class Values2 : NotifyPropertyBase
    {
        /// <summary>
        /// Plain auto-property: changing it raises no notification.
        /// </summary>
        public List<int> Indexs { get; set; }

        private string _selectPropertyName;

        /// <summary>
        /// 平台属性名称
        /// </summary>
        public string SelectPropertyName
        {
            get { return _selectPropertyName; }
            set { if (_selectPropertyName != value) { _selectPropertyName = value; OnPropertyChanged("SelectPropertyName"); } }
        }

        private ProductAttrValue _selectAliAttributeValue;

        /// <summary>
        /// The platform value currently chosen from Values.
        /// </summary>
        public ProductAttrValue SelectAliAttributeValue
        {
            get { return _selectAliAttributeValue; }
            set { if (_selectAliAttributeValue != value) { _selectAliAttributeValue = value; OnPropertyChanged("SelectAliAttributeValue"); } }
        }

        private ProductAttrValue[] _values;
        /// <summary>
        /// Candidate platform values that SelectAliAttributeValue is chosen from.
        /// </summary>
        public ProductAttrValue[] Values
        {
            get { return _values; }
            set
            {
                if (_values != value)
                {
                    _values = value; OnPropertyChanged("Values");
                }
            }
        }
    }
    
}
