/*
 * Edits the TikTok category attributes, brand and size chart of a product in a WPF user control.
 * Changing the shop, the selected category or the Properties list starts AsyncBindDatas. That
 * method stamps a new version Guid and runs GetAttributes on a worker through ThreadProxy, which
 * fetches the category's attributes, rule and brands and marks the values already held in
 * Properties as selected. The resulting ReturnData is applied only if its version is still the
 * current one. Once attributes are bound, each one's AttributeChanged event rebuilds Properties
 * from the selections, with a flag that keeps that write from starting another load.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.TikTok.DAL;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
namespace JSON.GTA.TikTok.Controls
{
    /// <summary>
    /// ProductAttributeControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductAttributeControl : UserControl
    {
        /// <summary>
        /// Set only while ReadPropertiesProperty writes Properties. This lets OnPropertiesChanged
        /// tell its own write from an outside one and skip the reload that would replace the user's
        /// fresh selections.
        /// </summary>
        private bool _isPropertiesSelfChanged = false;
        private bool _isBinding = false;
        /// <summary>
        /// Created from CurrentShop in OnCurrentShopChanged and null when no shop is set; every
        /// fetch in GetAttributes and GetBrands goes through it.
        /// </summary>
        private ProductCategoryBLL _categoryBLL = null;
        /// <summary>
        /// Token of the latest load started by AsyncBindDatas; a result carrying any other value is
        /// dropped in the callback.
        /// </summary>
        private Guid _currentVersion;
        public ProductAttributeControl()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Lets the user pick images through the NewAddImages dialog and hands the chosen URLs back
        /// through e.Images; on cancel e.Images is left as it came.
        /// </summary>
        private void AddWebClick(object sender, ImageUrisEventArgs e)
        {

            var dialog = new NewAddImages(null, CurrentShop, 1, SelectImageType.AllCustom, false);
            if (dialog.ShowDialog() == true)
            {
                e.Images = dialog.ImageUrls;
            }
        }
        /// <summary>
        /// The hyperlink's Tag must be an object array whose second element is a string array of
        /// URLs. The first URL becomes the size chart image, or ImgUrl is null when that array is
        /// empty.
        /// </summary>
        private void AddImage_Click(object sender, RoutedEventArgs e)
        {
            object[] data = ((sender as Hyperlink).Tag as object[]);
            Sizechart = new TikTokImageInfo()
            {
                ImgUrl = (data[1] as string[]).FirstOrDefault()
            };
        }
        /// <summary>
        /// Id of the selected brand; AsyncBindDatas and GetBrands read it before replacing Brands
        /// and write it back after.
        /// </summary>
        public static readonly DependencyProperty BrandidProperty = DependencyProperty.Register("Brandid", typeof(string), typeof(ProductAttributeControl), new PropertyMetadata(null, null));

        public string Brandid
        {
            get { return (string)GetValue(BrandidProperty); }
            set { SetValue(BrandidProperty, value); }
        }
        public static readonly DependencyProperty BrandNameProperty = DependencyProperty.Register("BrandName", typeof(string), typeof(ProductAttributeControl), new PropertyMetadata(null, null));

        public string BrandName
        {
            get { return (string)GetValue(BrandNameProperty); }
            set { SetValue(BrandNameProperty, value); }
        }
        /// <summary>
        /// Size chart image set by AddImage_Click; its area is shown only when CategoryRule
        /// supports a size chart.
        /// </summary>
        public static readonly DependencyProperty SizechartProperty = DependencyProperty.Register("Sizechart", typeof(TikTokImageInfo), typeof(ProductAttributeControl), new PropertyMetadata(null, null));

        public TikTokImageInfo Sizechart
        {
            get { return (TikTokImageInfo)GetValue(SizechartProperty); }
            set { SetValue(SizechartProperty, value); }
        }
        public static readonly DependencyProperty ProductProperty = DependencyProperty.Register("Product", typeof(TikTokProductInfo), typeof(ProductAttributeControl), new PropertyMetadata(null, null));

        public TikTokProductInfo Product
        {
            get { return (TikTokProductInfo)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }
        /// <summary>
        /// Saved attribute choices of the product. Setting it from outside reloads the category
        /// attributes so the saved values show as selected, while the control's own writes through
        /// ReadPropertiesProperty do not reload.
        /// </summary>
        public static readonly DependencyProperty PropertiesProperty = DependencyProperty.Register("Properties", typeof(IList<TikTokAttribute>), typeof(ProductAttributeControl), new PropertyMetadata(null, OnPropertiesChanged));

        public IList<TikTokAttribute> Properties
        {
            get { return (IList<TikTokAttribute>)GetValue(PropertiesProperty); }
            set { SetValue(PropertiesProperty, value); }
        }
        private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttributeControl).OnPropertiesChanged();
        }
        private void OnPropertiesChanged()
        {
            if (_isPropertiesSelfChanged)
            {
                return;
            }
            AsyncBindDatas();
        }
        /// <summary>
        /// Attributes of type PRODUCT_PROPERTY for the selected category, filled from ReturnData;
        /// each item's AttributeChanged is wired to rebuild Properties.
        /// </summary>
        public static readonly DependencyProperty BasicAttributesProperty = DependencyProperty.Register("BasicAttributes", typeof(ReadOnlyCollection<TikTokCategoryAttribute>), typeof(ProductAttributeControl), new PropertyMetadata(null, OnBasicAttributesChanged));

        public ReadOnlyCollection<TikTokCategoryAttribute> BasicAttributes
        {
            get { return (ReadOnlyCollection<TikTokCategoryAttribute>)GetValue(BasicAttributesProperty); }
            set { SetValue(BasicAttributesProperty, value); }
        }
        private static void OnBasicAttributesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttributeControl).OnBasicAttributesChanged(e.NewValue as ReadOnlyCollection<TikTokCategoryAttribute>, e.OldValue as ReadOnlyCollection<TikTokCategoryAttribute>);

        }
        /// <summary>
        /// Moves the AttributeChanged handler from the old list to the new one so a replaced list
        /// no longer writes into Properties. Either side may be null, as when a load fails or no
        /// category is chosen.
        /// </summary>
        private void OnBasicAttributesChanged(ReadOnlyCollection<TikTokCategoryAttribute> newValue, ReadOnlyCollection<TikTokCategoryAttribute> oldValue)
        {
            if (oldValue != null)
            {
                foreach (var item in oldValue)
                {
                    item.AttributeChanged -= ProductAttribute_AttributeChanged;
                }
            }
            if (newValue != null)
            {
                foreach (var item in newValue)
                {
                    item.AttributeChanged += ProductAttribute_AttributeChanged;
                }
            }
        }

        private void ProductAttribute_AttributeChanged(object sender, EventArgs e)
        {
            ReadPropertiesProperty(BasicAttributes);
        }

        /// <summary>
        /// SetCurrentValue updates Properties without replacing any binding on it. The flag around
        /// it makes OnPropertiesChanged return early instead of starting AsyncBindDatas.
        /// </summary>
        private void ReadPropertiesProperty(ReadOnlyCollection<TikTokCategoryAttribute> basicAttributes)
        {
            if (!_isBinding)
            {
                _isPropertiesSelfChanged = true;
                this.SetCurrentValue(PropertiesProperty, ReadDatas(basicAttributes));
                _isPropertiesSelfChanged = false;
            }
        }
        /// <summary>
        /// Keeps only attributes whose SelectValues pass IsEmptyAndGreaterThanZero, copying each
        /// selected value's Id and Name into new value objects. Example: Material with Cotton
        /// selected and Style with SelectValues null give one TikTokAttribute, Material, holding
        /// the single value Cotton.
        /// </summary>
        private IList<TikTokAttribute> ReadDatas(ReadOnlyCollection<TikTokCategoryAttribute> basicAttributes)
        {
            List<TikTokAttribute> result = new List<TikTokAttribute>();
            foreach (var item in basicAttributes)
            {
                if (item.SelectValues?.IsEmptyAndGreaterThanZero() == true)
                {
                    result.Add(new TikTokAttribute()
                    {
                        Id = item.Id,
                        Name = item.Name,
                        Values = item.SelectValues.Select(o => new TikTokAttributesValue()
                        {
                            Id = o.Id,
                            Name = o.Name
                        }).ToArray()
                    });
                }
            }
            return result.ToArray();
        }
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register("ErrorMessage", typeof(string), typeof(ProductAttributeControl), new PropertyMetadata(string.Empty, OnErrorMessageChanged));

        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }
        /// <summary>
        /// A blank or whitespace message hides the errorMessage element and clears its Html; any
        /// other text is shown as Html.
        /// </summary>
        private static void OnErrorMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ProductAttributeControl)d;
            string value = (string)e.NewValue;
            if (string.IsNullOrWhiteSpace(value))
            {
                control.errorMessage.Html = null;
                control.errorMessage.Visibility = Visibility.Collapsed;
            }
            else
            {
                control.errorMessage.Html = value;
                control.errorMessage.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Each read returns a new RelayCommand; executing it reloads the whole attribute set
        /// through AsyncBindDatas.
        /// </summary>
        public System.Windows.Input.ICommand RefreshAttribute
        {
            get
            {
                return new Commands.RelayCommand(RefreshAttributeExecuted);
            }
        }
        /// <summary>
        /// Each read returns a new RelayCommand that reloads only the brand list through GetBrands.
        /// </summary>
        public System.Windows.Input.ICommand RefreshGetBrands
        {
            get
            {
                return new Commands.RelayCommand(RefreshGetBrandsExecuted);
            }
        }
        private void RefreshGetBrandsExecuted(object obj)
        {
            this.GetBrands();

        }
        private void RefreshAttributeExecuted(object obj)
        {
            AsyncBindDatas();
        }

        /// <summary>
        /// Brands of the selected category, replaced by each full load and by GetBrands, and
        /// cleared when a full load fails.
        /// </summary>
        public static readonly DependencyProperty BrandsProperty = DependencyProperty.Register("Brands", typeof(ReadOnlyCollection<TikTokCategoryBrand>), typeof(ProductAttributeControl), new PropertyMetadata(null, null));

        public ReadOnlyCollection<TikTokCategoryBrand> Brands
        {
            get { return (ReadOnlyCollection<TikTokCategoryBrand>)GetValue(BrandsProperty); }
            set { SetValue(BrandsProperty, value); }
        }
        public static readonly DependencyProperty SkuAttributesProperty = DependencyProperty.Register("SkuAttributes", typeof(ReadOnlyCollection<TikTokCategoryAttribute>), typeof(ProductAttributeControl), new PropertyMetadata(null, null));

        public ReadOnlyCollection<TikTokCategoryAttribute> SkuAttributes
        {
            get { return (ReadOnlyCollection<TikTokCategoryAttribute>)GetValue(SkuAttributesProperty); }
            set { SetValue(SkuAttributesProperty, value); }
        }
        /// <summary>
        /// Set from ReturnData; its SupportSizeChart flag decides whether the size chart area is
        /// shown.
        /// </summary>
        public static readonly DependencyProperty CategoryRuleProperty = DependencyProperty.Register("CategoryRule", typeof(TikTokCategoryRule), typeof(ProductAttributeControl), new PropertyMetadata(OnCategoryRuleChanged));

        public TikTokCategoryRule CategoryRule
        {
            get { return (TikTokCategoryRule)GetValue(CategoryRuleProperty); }
            set { SetValue(CategoryRuleProperty, value); }
        }
        private static void OnCategoryRuleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttributeControl).OnCategoryRuleChanged(e.NewValue as TikTokCategoryRule);
        }
        private void OnCategoryRuleChanged(TikTokCategoryRule newValue)
        {
            // A null rule, as after a failed load, hides the size chart grid.
            if (newValue?.SupportSizeChart == true)
            {
                _sizeGrid.Visibility = Visibility.Visible;
            }
            else
            {
                _sizeGrid.Visibility = Visibility.Collapsed;
            }
        }
        public static readonly DependencyProperty CurrentShopProperty = DependencyProperty.Register("CurrentShop", typeof(OnlineShop), typeof(ProductAttributeControl), new PropertyMetadata(null, OnCurrentShopChanged));

        public OnlineShop CurrentShop
        {
            get { return (OnlineShop)GetValue(CurrentShopProperty); }
            set { SetValue(CurrentShopProperty, value); }
        }

        private static void OnCurrentShopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttributeControl).OnCurrentShopChanged();
        }

        /// <summary>
        /// A new shop gets its own ProductCategoryBLL before the reload. With no shop the field is
        /// null, so a reload for a chosen category fails inside GetAttributes, whose catch returns
        /// the exception as the error shown in ErrorMessage.
        /// </summary>
        private void OnCurrentShopChanged()
        {
            if (CurrentShop != null)
            {
                _categoryBLL = ProductCategoryBLL.CreateInstance(CurrentShop);
            }
            else
            {
                _categoryBLL = null;
            }
            AsyncBindDatas();
        }
        /// <summary>
        /// Example: a load for category A stamps v1, then the user picks B and a load stamps v2.
        /// When A's result arrives with v1 this returns false, and the callback leaves everything
        /// for B's load to set.
        /// </summary>
        private bool CompareVersion(Guid version)
        {
            return _currentVersion == version;
        }
        /// <summary>
        /// Any change, including to null or "0", goes through AsyncBindDatas, which treats those
        /// two and blank text as no category.
        /// </summary>
        public static readonly DependencyProperty SelectedCategoryIdProperty = DependencyProperty.Register("SelectedCategoryId", typeof(string), typeof(ProductAttributeControl), new PropertyMetadata(null, OnSelectedCategoryIdChanged));

        public string SelectedCategoryId
        {
            get { return (string)GetValue(SelectedCategoryIdProperty); }
            set { SetValue(SelectedCategoryIdProperty, value); }
        }

        private static void OnSelectedCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttributeControl).AsyncBindDatas();
        }
        /// <summary>
        /// True while a load runs; set by AsyncBindDatas and GetBrands and cleared in their
        /// callbacks or when no category is selected.
        /// </summary>
        public static readonly DependencyProperty IsLoadAttributeListProperty = DependencyProperty.Register("IsLoadAttributeList", typeof(bool), typeof(ProductAttributeControl), new PropertyMetadata(false, null));

        public bool IsLoadAttributeList
        {
            get { return (bool)GetValue(IsLoadAttributeListProperty); }
            set { SetValue(IsLoadAttributeListProperty, value); }
        }

        /// <summary>
        /// Runs on the UI thread and returns at once; the fetch happens in GetAttributes on a
        /// worker and the lambda applies the result. Properties is passed as it is now, so the
        /// reload can mark those saved values as selected.
        /// </summary>
        private void AsyncBindDatas()
        {
            if (!string.IsNullOrWhiteSpace(SelectedCategoryId) && SelectedCategoryId != "0")
            {
                this.SetCurrentValue(ErrorMessageProperty, null);
                IsLoadAttributeList = true;
                // A fresh Guid per call makes every earlier load stale before this one starts.
                _currentVersion = Guid.NewGuid();
                ThreadProxy.Execute(GetAttributes, _currentVersion, SelectedCategoryId, Properties, new Action<ThreadProxyCallbackResult>(result =>
                {
                    // GetAttributes catches its own exceptions into ReturnData.Error, so those
                    // arrive below as a result rather than here.
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                        return;
                    }
                    var returnData = result.Result as ReturnData;
                    // A null result or a stale version is ignored, and the loading flag is left
                    // for the current load to clear.
                    if (returnData != null && CompareVersion(returnData.Version))
                    {
                        this.SetCurrentValue(IsLoadAttributeListProperty, false);
                        if (returnData.Error == null)
                        {
                            _brand.Visibility = Visibility.Visible;
                            this.SetCurrentValue(ErrorMessageProperty, null);
                            this.SetCurrentValue(BasicAttributesProperty, returnData.BasicAttributes);
                            this.SetCurrentValue(SkuAttributesProperty, returnData.SkuAttributes);
                            this.SetCurrentValue(CategoryRuleProperty, returnData.TikTokCategoryRule);
                            // Brandid is read before Brands is replaced and written back after.
                            // This keeps the brand id held before the reload even if swapping the
                            // list resets the selection bound to it.
                            string brandid = Brandid;
                            this.SetCurrentValue(BrandsProperty, returnData.Brands);
                            this.SetCurrentValue(BrandidProperty, brandid);
                        }
                        else
                        {
                            // On failure the lists and the rule are cleared, so the size chart
                            // grid hides and the attribute handlers are unhooked, and the
                            // exception text is shown.
                            _brand.Visibility = Visibility.Collapsed;
                            this.SetCurrentValue(ErrorMessageProperty, returnData.Error.Message);
                            this.SetCurrentValue(BasicAttributesProperty, null);
                            this.SetCurrentValue(SkuAttributesProperty, null);
                            this.SetCurrentValue(CategoryRuleProperty, null);
                            this.SetCurrentValue(BrandsProperty, null);
                        }
                    }
                }), null);
            }
            else
            {
                // A load still running is dropped by the new version, so its flag is turned off
                // here.
                _currentVersion = Guid.NewGuid();
                this.SetCurrentValue(IsLoadAttributeListProperty, false);
                // Without a category there is nothing to pick, so the brand area is hidden and the
                // attribute lists cleared; CategoryRule and Brands keep their last values.
                _brand.Visibility = Visibility.Collapsed;
                this.SetCurrentValue(BasicAttributesProperty, null);
                this.SetCurrentValue(SkuAttributesProperty, null);
                this.SetCurrentValue(ErrorMessageProperty, "请先选择产品类目");
            }
        }
        /// <summary>
        /// Reloads only the brands for SelectedCategoryId, without the version check of
        /// AsyncBindDatas, and keeps Brandid the same way the full load does. The loading flag is
        /// cleared before the error check, so it resets on failure too.
        /// </summary>
        public void GetBrands()
        {
            IsLoadAttributeList = true;
            ThreadProxy.Execute<string, List<TikTokCategoryBrand>>(_categoryBLL.GetBrands, SelectedCategoryId, delegate (ThreadProxyCallbackResult result)
            {
                SetCurrentValue(IsLoadAttributeListProperty, false);
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                var brands = ((List<TikTokCategoryBrand>)result.Result).ToReadOnlyCollection();
                var brandid = Brandid;
                this.SetCurrentValue(BrandsProperty, brands);
                this.SetCurrentValue(BrandidProperty, brandid);
            }, null);
        }
        /// <summary>
        /// Runs on a worker thread, so it touches no dependency property and gets the category id
        /// and saved properties as arguments. It makes three calls through _categoryBLL, merges the
        /// saved values into the fetched attributes, then splits them by AttributeType.
        /// </summary>
        private ReturnData GetAttributes(Guid version, string SelectedCategoryId, IList<TikTokAttribute> properties)
        {
            try
            {
                var items = _categoryBLL.GetAttributes(SelectedCategoryId);
                var rule = _categoryBLL.GetCategoryRule(SelectedCategoryId);
                var brands = _categoryBLL.GetBrands(SelectedCategoryId);
                // The merge runs only when both the fetched attributes and the saved properties
                // pass IsEmptyAndGreaterThanZero; otherwise the attributes come back as fetched.
                if (items?.IsEmptyAndGreaterThanZero() == true && properties?.IsEmptyAndGreaterThanZero() == true)
                {
                    foreach (TikTokCategoryAttribute item in items)
                    {
                        if (properties.Contains(o => o.Id == item.Id && o.Values?.IsEmptyAndGreaterThanZero() == true))
                        {
                            // Values come from the first saved property with this Id.
                            var values = properties.FirstOrDefault(o => o.Id == item.Id).Values;
                            List<TikTokAttributesValue> selectedValues = new List<TikTokAttributesValue>();
                            foreach (var value in values)
                            {
                                // Saved values are matched to the category's options by Id, so a
                                // selected value is the same object as its option in item.Values.
                                TikTokAttributesValue currentValue = item.Values?.FirstOrDefault(o => o.Id == value.Id);
                                if (currentValue == null)
                                {
                                    // A saved value missing from the current options is appended
                                    // to item.Values so it stays selectable. Example: options Red
                                    // and Blue with saved Green give options Red, Blue, Green,
                                    // with Green selected.
                                    currentValue = new TikTokAttributesValue()
                                    {
                                        Id = value.Id,
                                        Name = value.Name
                                    };
                                    List<TikTokAttributesValue> tiktokAttributesValues = new List<TikTokAttributesValue>();
                                    if (item.Values?.IsEmptyAndGreaterThanZero() == true)
                                    {
                                        tiktokAttributesValues.AddRange(item.Values);
                                    }
                                    tiktokAttributesValues.Add(currentValue);
                                    item.Values = tiktokAttributesValues.ToReadOnlyCollection();
                                }
                                selectedValues.Add(currentValue);
                            }
                            item.SelectValues = selectedValues;
                        }
                    }
                }
                // PRODUCT_PROPERTY attributes become the basic list and SALES_PROPERTY ones the
                // SKU list, and any other type is left out. Only the first rule is kept, or null
                // when none is returned.
                return new ReturnData(version, items.Where(o => o.AttributeType == TikTokAttributeTypeEnum.PRODUCT_PROPERTY).ToList().ToReadOnlyCollection(), items.Where(o => o.AttributeType == TikTokAttributeTypeEnum.SALES_PROPERTY).ToList().ToReadOnlyCollection(), rule.FirstOrDefault(), brands.ToReadOnlyCollection());
            }
            catch (Exception ex)
            {
                // Any failure in the three fetches or the merge comes back as a ReturnData with
                // only the version and the error, which the callback shows in ErrorMessage.
                return new ReturnData(version, ex);
            }
        }
        /// <summary>
        /// BrandName follows the selected brand's Name and becomes an empty string when nothing is
        /// selected.
        /// </summary>
        private void cmbBrand_SlectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TikTokCategoryBrand data = ((ComboBox)sender).SelectedItem as TikTokCategoryBrand;
            if (data != null)
            {
                SetCurrentValue(BrandNameProperty, data.Name);
            }
            else
            {
                SetCurrentValue(BrandNameProperty, "");
            }
        }
        /// <summary>
        /// Carries one load's outcome from the worker to the UI callback: the version it was
        /// started with and either the data or the error.
        /// </summary>
        private class ReturnData
        {
            public Guid Version { get; private set; }
            public ReadOnlyCollection<TikTokCategoryAttribute> BasicAttributes { get; private set; }
            public ReadOnlyCollection<TikTokCategoryAttribute> SkuAttributes { get; private set; }
            public ReadOnlyCollection<TikTokCategoryBrand> Brands { get; private set; }
            public Exception Error { get; private set; }
            public TikTokCategoryRule TikTokCategoryRule { get; private set; }
            public ReturnData(Guid version, ReadOnlyCollection<TikTokCategoryAttribute> basicAttributes, ReadOnlyCollection<TikTokCategoryAttribute> skuAttributes, TikTokCategoryRule tikTokCategoryRule, ReadOnlyCollection<TikTokCategoryBrand> brands)
            {
                this.Version = version;
                this.BasicAttributes = basicAttributes;
                // The first SKU attribute whose lower-cased name contains "colo" is moved to the
                // front and the rest keep their order. Example: Size, Colour, Material become
                // Colour, Size, Material. ReferenceEquals drops only that one instance from the
                // rest.
                if (skuAttributes?.IsEmptyAndGreaterThanZero() == true)
                {
                    if (skuAttributes.Contains(o => o.Name.ToLower().Contains("colo")))
                    {
                        List<TikTokCategoryAttribute> result = new List<TikTokCategoryAttribute>()
                        {
                            skuAttributes.FirstOrDefault(o=>o.Name.ToLower().Contains("colo"))
                        };
                        result.AddRange(skuAttributes.Where(o => !ReferenceEquals(o, result[0])));
                        this.SkuAttributes = result.ToReadOnlyCollection();
                    }
                    else
                    {
                        this.SkuAttributes = skuAttributes;
                    }
                }
                else
                {
                    this.SkuAttributes = skuAttributes;
                }
                
                this.TikTokCategoryRule = tikTokCategoryRule;
                this.Brands = brands;
            }
            /// <summary>
            /// All data properties stay null; the callback checks Error first and clears the lists
            /// itself.
            /// </summary>
            public ReturnData(Guid version, Exception error)
            {
                this.Version = version;
                Error = error;
            }


        }
    }
}
