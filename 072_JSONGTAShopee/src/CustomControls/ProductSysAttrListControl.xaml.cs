/*
 * Shows the system attributes of a product's category, plus a brand picker, and loads them through
 * a chain of background calls. Setting Product, or a category update on it, runs GetAttrs to fetch
 * the category's attributes. GetAttrsCallback matches them to capture-source attributes in Mapping
 * and binds them as BaseAttributes, then requests the brand list; the brand callback in turn
 * requests size-chart support. Binding BaseAttributes hooks each attribute's ValueChanged and
 * applies the product's saved Attributes on a worker thread, and later edits rebuild Attrs from
 * every attribute. Each request carries a tag of product local id, category id and refresh flag so
 * that callbacks can recognise results for another product.
 */
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.DAL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// ProductSysAttrListControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSysAttrListControl : UserControl
    {
        /// <summary>
        /// Capture-source attributes and saved mappings. When this is null, or its
        /// CaptureSourceAttr fails IsEmptyAndGreaterThanZero, Mapping leaves attributes without
        /// CaptureMappingInfo.
        /// </summary>
        public static readonly DependencyProperty CaptureAttrMappingsProperty = DependencyProperty.Register(
           "CaptureAttrMappings", typeof(MappingModel), typeof(ProductSysAttrListControl),
             new PropertyMetadata(null));

        public MappingModel CaptureAttrMappings
        {
            get { return (MappingModel)GetValue(CaptureAttrMappingsProperty); }
            set { SetValue(CaptureAttrMappingsProperty, value); }
        }

        #region Product

        public static readonly DependencyProperty ProductProperty = DependencyProperty.Register(
                  "Product", typeof(ShopeeProduct), typeof(ProductSysAttrListControl),
                    new PropertyMetadata(null, OnProductChanged));

        public ShopeeProduct Product
        {
            get { return (ShopeeProduct)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }

        private static void OnProductChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ProductSysAttrListControl)d;
            control.OnProductChanged((ShopeeProduct)e.NewValue, (ShopeeProduct)e.OldValue);
        }

        /// <summary>
        /// A CategoryUpdate handler is added on each new product so that a category change reloads
        /// attributes. For a null product, GetAttrs does nothing because the category id falls back
        /// to 0.
        /// </summary>
        private void OnProductChanged(ShopeeProduct newValue, ShopeeProduct oldValue)
        {
            if (newValue != null)
            {
                newValue.CategoryUpdate += (a,b)=> {
                    GetAttrs();
                };
            }
            GetAttrs();
        }
        #endregion

        /// <summary>
        /// 是否显品牌选项
        /// </summary>
        public static readonly DependencyProperty IsDisplayBrandsProperty = DependencyProperty.Register(
           "IsDisplayBrands", typeof(bool), typeof(ProductSysAttrListControl), new PropertyMetadata(true));

        /// <summary>
        /// 是否显品牌选项
        /// </summary>
        public bool IsDisplayBrands
        {
            get { return (bool)GetValue(IsDisplayBrandsProperty); }
            set { SetValue(IsDisplayBrandsProperty, value); }
        }

        #region IsSuppSizechart
        public static readonly DependencyProperty IsSuppSizechartProperty = DependencyProperty.Register(
          "IsSuppSizechart", typeof(bool), typeof(ProductSysAttrListControl), new PropertyMetadata(false));

        /// <summary>
        /// 该类目是否支持尺码表
        /// </summary>
        public bool IsSuppSizechart
        {
            get { return (bool)GetValue(IsSuppSizechartProperty); }
            set { SetValue(IsSuppSizechartProperty, value); }
        }
        #endregion

        #region IsLoadAttributeList
        public static readonly DependencyProperty IsLoadAttributeListProperty = DependencyProperty.Register(
             "IsLoadAttributeList", typeof(bool), typeof(ProductSysAttrListControl), new PropertyMetadata(false));

        public bool IsLoadAttributeList
        {
            get { return (bool)GetValue(IsLoadAttributeListProperty); }
            set { SetValue(IsLoadAttributeListProperty, value); }
        }
        #endregion

        /// <summary>
        /// Business layer for the shop that is current when the control is built; all three
        /// background lookups go through it.
        /// </summary>
        private readonly ProductCategoryBLL _categoryBLL;
        private Guid _currentVersion;
        public ProductSysAttrListControl()
        {
            _categoryBLL = ProductCategoryBLL.CreateInstance(AppContext.CurrentShop);
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs only when the product has a positive category id. The tag array of local id,
        /// category id and refresh flag travels to GetAttrsCallback and is forwarded through the
        /// brand and size-chart calls; for example, product 17 in category 100 gives
        /// {"17","100","False"}.
        /// </summary>
        private void GetAttrs(bool isRefresh = false)
        {
            long cateId = this.Product?.CategoryId ?? 0;
            if (cateId > 0)
            {
                progressBar.IsShow = true;
                progressBar.Message = "正在加载系统属性...";
                //获取属性信息
                ThreadProxy.Execute<long, bool, ProductAttr[]>(this._categoryBLL.GetAttrs, cateId, isRefresh, this.GetAttrsCallback, new string[] { this.Product?.ProLocalId.ToString(), cateId.ToString(), isRefresh.ToString() });
            }
        }

        /// <summary>
        /// Starts a new version token and reloads with isRefresh set to true, a flag that also
        /// reaches the brand lookup through the tag.
        /// </summary>
        private void AsyncBindDatas(bool isRefresh)
        {
            this._currentVersion = Guid.NewGuid();
            this.GetAttrs(true);
        }

        #region 品牌选择器

        /// <summary>
        /// Replaced as a whole by BrandCallbackMethod each time a brand list arrives.
        /// </summary>
        public static readonly DependencyProperty BrandsProperty = DependencyProperty.Register(
           "Brands", typeof(List<ProductBrandModel>), typeof(ProductSysAttrListControl));

        /// <summary>
        /// 品牌列表
        /// </summary>
        public List<ProductBrandModel> Brands
        {
            get { return (List<ProductBrandModel>)GetValue(BrandsProperty); }
            set { SetValue(BrandsProperty, value); }
        }

        public static readonly DependencyProperty BrandIdProperty = DependencyProperty.Register(
              "BrandId", typeof(long), typeof(ProductSysAttrListControl), new PropertyMetadata(0L));

        /// <summary>
        /// 品牌编号
        /// </summary>
        public long BrandId
        {
            get { return (long)GetValue(BrandIdProperty); }
            set { SetValue(BrandIdProperty, value); }
        }

        public static readonly DependencyProperty BrandNameProperty = DependencyProperty.Register(
                "BrandName", typeof(string), typeof(ProductSysAttrListControl), new PropertyMetadata(BrandNameCallback));

        /// <summary>
        /// False while BrandCallbackMethod replaces Brands, so the selection reset caused by the
        /// new items does not write BrandId or BrandName.
        /// </summary>
        private bool isUpdateBrand = true;

        /// <summary>
        /// Keeps the combo box in step with a BrandName set from outside. When no loaded brand has
        /// that OriginalName, the selection becomes null, which _brand_SelectionChanged ignores.
        /// </summary>
        private static void BrandNameCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ProductSysAttrListControl)d;
            if (control.Brands.IsEmptyAndGreaterThanZero())
            {
                control._brand.SelectedItem = control.Brands.FirstOrDefault(o => o.OriginalName == (string)e.NewValue);
            }
        }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string BrandName
        {
            get { return (string)GetValue(BrandNameProperty); }
            set { SetValue(BrandNameProperty, value); }
        }
        #region private


        /// <summary>
        /// 1. 获取属性，2. 获取品牌（在回调方法中触发）
        /// </summary>
        private void GetAttrsCallback(ThreadProxyCallbackResult callbackResult)
        {
            string[] param = callbackResult.Tag as string[];
            if (param != null)
            {
                // The bar is hidden only if the result belongs to the product now shown; a result
                // for another product leaves the current product's bar running.
                if (param[0] == this.Product?.ProLocalId.ToString())
                {
                    this.progressBar.IsShow = false;
                }
                // Drops results whose product or category has changed since the request, for
                // example tag category "100" after the product moved to 200, so an older response
                // never replaces newer attributes.
                if (param[0] != this.Product?.ProLocalId.ToString() || param[1] != this.Product?.CategoryId.ToString())
                {
                    return;
                }
            }
            // On error nothing is bound, but the brand request below still runs.
            if (callbackResult.HasError)
            {
                MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
            }
            else
            {
                ProductAttr[] attrs = callbackResult.Result as ProductAttr[];
                if (attrs == null)
                    attrs = new ProductAttr[0];
                //映射配置信息
                List<CaptureAttrMapping> source= new List<CaptureAttrMapping>();
                // Builds the shared source list: CaptureAttrMapping.DefaultItem first, then a copy
                // of each capture-source attribute with a non-empty name, with its value ids and
                // names copied into new value mappings. The list stays empty when there is no
                // capture data.
                if (this.CaptureAttrMappings!=null&&this.CaptureAttrMappings.CaptureSourceAttr.IsEmptyAndGreaterThanZero())
                {
                   source.Add( CaptureAttrMapping.DefaultItem);
                    foreach (var item in this.CaptureAttrMappings.CaptureSourceAttr)
                    {
                        if (!item.SourceAttrName.IsEmpty())
                        {
                            source.Add(new CaptureAttrMapping()
                            {
                                SourceAttrName = item.SourceAttrName,
                                SourceAttrId = item.SourceAttrId,
                                CaptureAttrValueMappings = item.CaptureAttrValueMappings?.Select(s => new CaptureAttrValueMapping() { SourceAttrValueId = s.SourceAttrValueId, SourceAttrValueName = s.SourceAttrValueName }).ToList()
                            });
                        }
                    }
                }
                // One read-only list is shared by every attribute, so a target assigned in Mapping
                // to one entry is seen by all later attributes.
                ReadOnlyCollection<CaptureAttrMapping> sources = new ReadOnlyCollection<CaptureAttrMapping>(source);

                var attrList = new List<ProductAttr>();
                
                foreach (ProductAttr attr in attrs)
                {
                    // Mapping must run before BaseAttributes is set, because binding immediately
                    // triggers OnAttrsChanged and the application of saved values.
                    this.Mapping(attr,this.CaptureAttrMappings, sources);

                    attrList.Add(attr);
                }
                //绑定属性信息
                this.SetCurrentValue(BaseAttributesProperty, new ReadOnlyCollection<ProductAttr>(attrList));
            }

            // Chains the brand lookup and reuses the tag. The refresh flag is parsed back from
            // text, so "True" asks GetBrandList to refresh.
            if (param != null)
            {
                //获取品牌 信息
                if (param[1].ToInt64().GetValueOrDefault(0) > 0)
                {
                    this.progressBar.IsShow = true;
                    this.progressBar.Message = "正在加载品牌属性...";
                    //获取品牌信息
                    ThreadProxy.Execute<long, bool, List<ProductBrandModel>>(this._categoryBLL.GetBrandList, param[1].ToInt64().GetValueOrDefault(), param[2].ToBoolean().GetValueOrDefault() == true, this.BrandCallbackMethod, param);
                }
            }
        }

        #endregion

        /// <summary>
        /// Attaches capture-mapping data to one attribute. A saved mapping whose target name equals
        /// the attribute's name wins. Otherwise Mapping takes the first shared source entry that
        /// has no target id, is not HasSelect, is not already the source of a saved mapping with a
        /// target name, and whose name equals or contains the attribute name; for example, source
        /// "Brand Name" matches attribute "Brand". An empty attribute name never matches.
        /// </summary>
        private void Mapping(ProductAttr attr,MappingModel captureAttrMappings,ReadOnlyCollection<CaptureAttrMapping> attrMappings) {
            if (captureAttrMappings!=null&&captureAttrMappings.CaptureSourceAttr.IsEmptyAndGreaterThanZero())
            {
                attr.CaptureMappingInfo = new CaptureMappingSingle();
                attr.CaptureMappingInfo.SourceCategroyAttrs = attrMappings;
                CaptureAttrMapping other = captureAttrMappings.CaptureAttrMappings?.FirstOrDefault(s=> s?.TargeAttrName==attr.Name);
                if (other == null)
                {
                    other = attrMappings.FirstOrDefault(s => !s.TargeAttrId.HasValue && !attr.Name.IsEmpty() && !s.HasSelect && (captureAttrMappings.CaptureAttrMappings == null || !captureAttrMappings.CaptureAttrMappings.Contains(p => p?.SourceAttrName == s.SourceAttrName && !p.TargeAttrName.IsEmpty()))&&(s.SourceAttrName == attr.Name || s.SourceAttrName.Contains(attr.Name)));
                    // The matched shared entry is marked with this attribute's id and name;
                    // because it now has a target id, no later attribute can claim it.
                    if (other!=null)
                    {
                        other.TargeAttrId = attr.Id;
                        other.TargeAttrName = attr.Name;
                    }
                }

                attr.CaptureMappingInfo.CaptureAttrMapping = other;
                // Multi-select attributes also get a target mapping that lists each child's id and
                // ValueName as target values.
                if (attr is ProductAttrNameForMultipleSelect|| attr is ProductAttrNameForMultipleSelectComboBox)
                {
                   if (attr.CaptureMappingInfo != null)
                    {
                        attr.CaptureMappingInfo.TargeAttrs = new CaptureAttrMapping() { TargeAttrId = attr.Id, TargeAttrName = attr.Name };
                        attr.CaptureMappingInfo.TargeAttrs.CaptureAttrValueMappings = attr.Children?.Select(s => new CaptureAttrValueMapping() { TargeAttrValueName = s.ValueName, TargeAttrValueId = s.Id }).ToList();
                    }
                }
            }
        }


        /// <summary>
        /// 获取品牌后回调方法
        /// </summary>
        private void BrandCallbackMethod(ThreadProxyCallbackResult result)
        {
            string[] param = result.Tag as string[];
            if (param != null)
            {
                if (param[0] == this.Product?.ProLocalId.ToString())
                {
                    this.progressBar.IsShow = false;
                }
            }
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                List<ProductBrandModel> brands = result.Result as List<ProductBrandModel>;

                this.isUpdateBrand = false;
                this.SetCurrentValue(BrandsProperty, brands);
                this.isUpdateBrand = true;
                if (brands.IsEmptyAndGreaterThanZero())
                {
                    // Selects the brand whose OriginalName equals the current BrandName. Because
                    // isUpdateBrand is true again, this selection writes BrandId and BrandName
                    // through _brand_SelectionChanged.
                    this._brand.SelectedItem = brands.FirstOrDefault(o => o.OriginalName == this.BrandName);
                }
            }
            // Chains the size-chart check for the same category; this runs whether or not the
            // brand lookup failed.
            if (param != null)
            {
                //判断是否支持尺码表
                if (param[1].ToInt64().GetValueOrDefault(0) > 0)
                {
                    this.progressBar.IsShow = true;
                    this.progressBar.Message = "正在加载尺寸属性...";
                    //判断是否支持尺码表
                    ThreadProxy.Execute<long, bool>(this._categoryBLL.SupportSizeChart, param[1].ToInt64().GetValueOrDefault(), this.SupportSizeChartCallbackMethod, param);
                }
            }
        }

        #region 获取是否支持尺码表后回调方法

        /// <summary>
        /// 获取是否支持尺码表后回调方法
        /// </summary>
        private void SupportSizeChartCallbackMethod(ThreadProxyCallbackResult callbackResult)
        {
            string[] param = callbackResult.Tag as string[];
            if (param != null)
            {
                if (param[0] == this.Product?.ProLocalId.ToString())
                {
                    this.progressBar.IsShow = false;
                }
            }
            if (callbackResult.HasError)
            {
                MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
            }
            else
            {
                // A missing or non-bool result becomes false.
                bool? isSuppSixesChart = callbackResult.Result as bool?;
                this.SetCurrentValue(IsSuppSizechartProperty, isSuppSixesChart.GetValueOrDefault());
            }
        }
        #endregion
        #endregion



        /// <summary>
        /// 系统属性
        /// </summary>
        public IEnumerable<ShopeeAttribute> Attrs
        {
            get { return (IEnumerable<ShopeeAttribute>)GetValue(AttrsProperty); }
            set { SetValue(AttrsProperty, value); }
        }
        #region

        /// <summary>
        /// Output of the control: the flattened attribute values that GetProperties builds from
        /// every bound attribute.
        /// </summary>
        public static readonly DependencyProperty AttrsProperty = DependencyProperty.Register(
            "Attrs", typeof(IEnumerable<ShopeeAttribute>), typeof(ProductSysAttrListControl), new PropertyMetadata(null));

        #endregion

		#region 系统属性

		#region Attr
		public static readonly DependencyProperty BaseAttributesProperty = DependencyProperty.Register(
			"BaseAttributes", typeof(ReadOnlyCollection<ProductAttr>), typeof(ProductSysAttrListControl),
			  new PropertyMetadata(OnAttrsChanged));

		public ReadOnlyCollection<ProductAttr> BaseAttributes
		{
			get { return (ReadOnlyCollection<ProductAttr>)GetValue(BaseAttributesProperty); }
			set { SetValue(BaseAttributesProperty, value); }
		}

		private static void OnAttrsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = (ProductSysAttrListControl)d;
			control.OnAttrsChanged((ReadOnlyCollection<ProductAttr>)e.NewValue, (ReadOnlyCollection<ProductAttr>)e.OldValue);
		}

		/// <summary>
		/// Moves the ValueChanged handler from the old attributes to the new ones so that only the
		/// bound set reports edits. It then shows the new set and starts applying the product's
		/// saved values.
		/// </summary>
		private void OnAttrsChanged(ReadOnlyCollection<ProductAttr> newValue, ReadOnlyCollection<ProductAttr> oldValue)
		{
			if (oldValue != null)
			{
				foreach (ProductAttr p in oldValue)
				{
					p.ValueChanged -= this.Attr_ValueChanged;
				}
			}
			if (newValue != null)
			{
				foreach (ProductAttr p in newValue)
				{
					p.ValueChanged += this.Attr_ValueChanged;
				}
			}
			this.itemsControl.ItemsSource = newValue;

			//绑定系统属性
			this.SetProperties();
		}

		/// <summary>
		/// True while SetProperties writes saved values into the attributes, so the ValueChanged
		/// events this causes do not rebuild Attrs partway through.
		/// </summary>
		private bool _isSetProperties;
		private void Attr_ValueChanged(object sender, ProductAttrChangedEventArgs e)
		{
			if (!this._isSetProperties)
			{
				// Events raised off the UI thread are sent again through the dispatcher and wait
				// for it, since GetProperties reads and sets dependency properties.
				if (this.CheckAccess())
				{
					this.GetProperties();
				}
				else
				{
					this.Dispatcher.Invoke(new Action<object, ProductAttrChangedEventArgs>(this.Attr_ValueChanged), sender, e);
				}
			}
		}

		/// <summary>
		/// Flattens every attribute's GetProperties into a new Attrs array; with no attributes,
		/// Attrs becomes an empty array rather than null.
		/// </summary>
		private void GetProperties()
		{
			var properties = new List<ShopeeAttribute>();
			if (this.BaseAttributes.IsEmptyAndGreaterThanZero())
			{
				foreach (ProductAttr attr in this.BaseAttributes)
				{
					properties.AddRange(attr.GetProperties());
				}
			}
			this.SetCurrentValue(AttrsProperty, properties.ToArray());
		}

		#endregion

		#endregion

		/// <summary>
		/// 刷新类目属性命令
		/// </summary>
		public ICommand RefreshAttribute
		{
			// A new command is created on each read of the property.
			get { return new RelayCommand(this.RefreshAttributeExecuted); }
		}

		/// <summary>
		/// 刷新类目属性（主要是尺码表）
		/// </summary>
		private void RefreshAttributeExecuted(object obj)
		{


			this.AsyncBindDatas(true);
		}

		#region SetProperties

		/// <summary>
		/// Skipped when the product has no positive category; in that case the flag stays false and
		/// edits update Attrs straight away.
		/// </summary>
		private void SetProperties()
		{
			if (this.Product?.CategoryId > 0)
			{
				this._isSetProperties = true;
				this.progressBar2.IsShow = true;
				ThreadProxy.Execute<long, ShopeeAttribute[], ReadOnlyCollection<ProductAttr>, ShopeeAttribute[]>(this.SetProperties, this.Product.CategoryId, this.Product.Attributes, this.BaseAttributes, this.SetPropertiesCallback, null);
			}
		}

		/// <summary>
		/// Runs on the worker thread, where each attribute picks its values from the product's
		/// saved list. An empty array comes back when the category is not positive, no attribute is
		/// bound or the saved list is null.
		/// </summary>
		private ShopeeAttribute[] SetProperties(long categoryId, IEnumerable<ShopeeAttribute> properties, IList<ProductAttr> attrs)
		{
			if (categoryId > 0 && attrs != null && attrs.Count > 0 && properties != null)
			{
				foreach (var attr in attrs)
				{
					attr.SetProperties(properties);
				}
				return properties.ToArray();
			}
			return new ShopeeAttribute[0];
		}

		/// <summary>
		/// Clears the flag set in SetProperties whatever the outcome, so later attribute edits
		/// rebuild Attrs again.
		/// </summary>
		private void SetPropertiesCallback(ThreadProxyCallbackResult result)
		{
			this._isSetProperties = false;
			this.progressBar2.IsShow = false;
			if (result.HasError)
			{
				MessageBoxHelper.ShowMessage(result.Error.ToString());
			}
		}
		#endregion

		/// <summary>
		/// A null or non-brand selection, such as the one left after the list is replaced, leaves
		/// BrandId and BrandName unchanged.
		/// </summary>
		private void _brand_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.isUpdateBrand)
            {
                var comboBox = sender as ComboBox;
                var selected = comboBox.SelectedItem as ProductBrandModel;
                if (selected != null)
                {
                    this.SetCurrentValue(BrandIdProperty, selected.BrandId);
                    this.SetCurrentValue(BrandNameProperty, selected.OriginalName);
                }
            }
           
        }

        private string searchText;

        /// <summary>
        /// Blank search text lets every brand through. Otherwise a brand stays when its DisplayName
        /// contains the text, ignoring case (for example, "nik" keeps "NIKE"), and a null
        /// DisplayName is filtered out.
        /// </summary>
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {

            ProductBrandModel brand = e.Item as ProductBrandModel;


            if (string.IsNullOrWhiteSpace(this.searchText))
            {
                e.Accepted = true;
                return;
            }
 

            e.Accepted = brand.DisplayName?.ToUpper().Contains(this.searchText.ToUpper()) == true || brand.DisplayName?.ToUpper().Contains(this.searchText.ToUpper()) == true;
        
        }

        /// <summary>
        /// Stores the typed text for the filter and refreshes the BrandsCollection view, so the
        /// brand list narrows as the user types.
        /// </summary>
        private void logisticsCarrier_SearchEvent(object sender, TextChangedEventArgs e)
        {
            var logisticsCarrier = (TextBox)sender;
            this.searchText = logisticsCarrier.Text;
            CollectionViewSource logisticsCarriersCollection = (CollectionViewSource)FindResource("BrandsCollection");
            logisticsCarriersCollection?.View?.Refresh();
        }

    }
}
