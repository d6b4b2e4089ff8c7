/*
 * Loads the product attributes of the current category, splits them into SKU attributes and base
 * attributes, and keeps a flat list of property values (Attrs) in step with the base attributes in
 * both directions. Changing Product resets CategoryId to 0. Each CategoryId change starts an
 * attribute load through ThreadProxy, and its callback drops stale results, links base attributes
 * to capture source attributes from CaptureAttrMappings, and publishes SkuAttr and BaseAttributes.
 * Replacing BaseAttributes rewires ValueChanged handlers and pushes Attrs into the attributes
 * through SetProperties. While that push runs, _isSetProperties blocks the reverse path, in which
 * an attribute edit rebuilds Attrs through GetProperties.
 */
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace JSON.GTA.Arise.Controls
{
    public partial class ProductAttributeControl : UserControl
    {
        /// <summary>
        /// Category data source created once for AppContext.CurrentShop; attribute loads and brand
        /// refreshes both go through it.
        /// </summary>
        private readonly ProductCategoryBLL _categoryBLL;

        /// <summary>
        /// True from the start of SetProperties until its callback runs; meanwhile
        /// Attr_ValueChanged does nothing, so values being pushed into attributes are not echoed
        /// back into Attrs.
        /// </summary>
        private bool _isSetProperties;

        #region events

        /// <summary>
        /// Raised only around category attribute loads; other background work shows the local
        /// progressBar instead.
        /// </summary>
        public event EventHandler<ProgressMessageEventArgsBase> ProgressMessage;

        private void OnProgressMessage(string message)
        {
            if (ProgressMessage != null)
                ProgressMessage(this, new ProgressMessageEventArgsBase(message));
        }

        public event EventHandler<IsShowProgressBarEventArgsBase> IsShowProgressBar;

        private void OnIsShowProgressBar(bool isShow)
        {
            if (IsShowProgressBar != null)
                IsShowProgressBar(this, new IsShowProgressBarEventArgsBase(isShow));
        }

        #endregion

        #region ctor

        public ProductAttributeControl()
        {
            InitializeComponent();
            // The field is readonly, so this instance keeps the shop that was current at
            // construction.
            _categoryBLL = ProductCategoryBLL.CreateInstance(AppContext.CurrentShop);
        }

        #endregion

        #region props

        /// <summary>
        /// Holds the capture source attributes and any existing source-to-target mappings;
        /// GetAttrsCallback and Mapping read it when attributes load.
        /// </summary>
        public static readonly DependencyProperty CaptureAttrMappingsProperty =
            DependencyProperty.Register("CaptureAttrMappings", typeof(MappingModel), typeof(ProductAttributeControl), new PropertyMetadata(null));

        public MappingModel CaptureAttrMappings
        {
            get { return (MappingModel)GetValue(CaptureAttrMappingsProperty); }
            set { SetValue(CaptureAttrMappingsProperty, value); }
        }

        public static readonly DependencyProperty ProductProperty =
            DependencyProperty.Register("Product", typeof(AriseProduct), typeof(ProductAttributeControl), new PropertyMetadata(OnProductChange));

        public AriseProduct Product
        {
            get { return (AriseProduct)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }

        /// <summary>
        /// SetCurrentValue keeps any binding on CategoryId. If the id was already 0, no change
        /// callback fires; otherwise GetAttrs runs and loads nothing for 0.
        /// </summary>
        private static void OnProductChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductAttributeControl)d).SetCurrentValue(CategoryIdProperty, 0L);
        }

        #region CategoryId

        public static readonly DependencyProperty CategoryIdProperty =
            DependencyProperty.Register("CategoryId", typeof(long), typeof(ProductAttributeControl), new PropertyMetadata(0L, OnCategoryIdChanged));

        public long CategoryId
        {
            get { return (long)GetValue(CategoryIdProperty); }
            set { SetValue(CategoryIdProperty, value); }
        }

        private static void OnCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductAttributeControl)d).OnCategoryIdChanged((long)e.NewValue, (long)e.OldValue);
        }

        /// <summary>
        /// Every change reloads; the old value is not used.
        /// </summary>
        private void OnCategoryIdChanged(long newValue, long oldValue)
        {
            GetAttrs();
        }

        private void GetAttrs()
        {
            long curCategoryId = this.CategoryId;
            // Zero or negative ids load nothing and leave SkuAttr and BaseAttributes as they were.
            if (curCategoryId > 0)
            {
                OnIsShowProgressBar(true);
                OnProgressMessage("正在加载系统属性...");
                // The requested id also travels as the tag, so the callback can tell which request
                // produced the result.
                ThreadProxy.Execute<long, bool, ProductAttr[]>(_categoryBLL.GetProductAttributes, curCategoryId, false, this.GetAttrsCallback, curCategoryId);
            }
        }

        private void GetAttrsCallback(ThreadProxyCallbackResult obj)
        {
            var _curCategoryId = obj.Tag as long?;
            // Example: a load for 5 starts, then CategoryId becomes 7 and starts its own load;
            // when 5's result arrives, 5≠7, so the progress stays on for 7's load. Clearing the
            // category to 0 does hide it.
            if (_curCategoryId == this.CategoryId || this.CategoryId == 0)
            {
                OnIsShowProgressBar(false);
                OnProgressMessage("");
            }
            // A result for a category that is no longer current is ignored.
            if (_curCategoryId != this.CategoryId)
            {
                return;
            }
            // Errors are reported only for the current category.
            if (obj.HasError)
                MessageBoxHelper.ShowMessage(obj.Error.Message);
            else
            {
                var attrs = obj.Result as ProductAttr[];
                // A null result is treated as no attributes, which publishes empty collections.
                if (attrs == null) attrs = new ProductAttr[0];
                var newCaptureAttrMappings = new List<CaptureAttrMapping>();
                
                // The candidate list starts with CaptureAttrMapping.DefaultItem, followed by a new
                // CaptureAttrMapping for each named source attribute with its value mappings
                // copied (null stays null). TargeAttrId values set by Mapping therefore land on
                // these entries, not on CaptureAttrMappings.CaptureSourceAttr.
                if (this.CaptureAttrMappings != null && this.CaptureAttrMappings.CaptureSourceAttr.IsEmptyAndGreaterThanZero())
                {
                    var defaultCaptureAttrMapping = CaptureAttrMapping.DefaultItem;
                    newCaptureAttrMappings.Add(defaultCaptureAttrMapping);
                    foreach (var item in this.CaptureAttrMappings.CaptureSourceAttr)
                    {
                        if (!item.SourceAttrName.IsEmpty())
                        {
                            newCaptureAttrMappings.Add(new CaptureAttrMapping
                            {
                                SourceAttrName = item.SourceAttrName,
                                SourceAttrId = item.SourceAttrId,
                                CaptureAttrValueMappings = item.CaptureAttrValueMappings?.Select(s => new CaptureAttrValueMapping
                                {
                                    SourceAttrValueId = s.SourceAttrValueId,
                                    SourceAttrValueName = s.SourceAttrValueName
                                }).ToList()
                            });
                        }
                    }
                }
                // One list is shared by every base attribute of this load. Mapping writes the
                // target onto a claimed entry, so attribute order decides which attribute claims a
                // candidate first.
                var targetCaptureAttrMappings = new ReadOnlyCollection<CaptureAttrMapping>(newCaptureAttrMappings);
                var baseAttrs = new List<ProductAttr>();
                var skuAttrs = new List<ProductAttrNameForSku>();
                foreach (var item in attrs)
                {
                    // SKU attributes skip Mapping and go only into SkuAttr.
                    if (item is ProductAttrNameForSku)
                    {
                        var attrForSku = item as ProductAttrNameForSku;
                        skuAttrs.Add(attrForSku);
                    }
                    else
                    {
                        Mapping(item, this.CaptureAttrMappings, targetCaptureAttrMappings);

                        baseAttrs.Add(item);
                    }
                }

                // Sorted by Name, descending.
                this.SetCurrentValue(SkuAttrProperty, new ReadOnlyCollection<ProductAttrNameForSku>
                    (skuAttrs.OrderByDescending(o => o.Name).ToArray()));

                // Set after SkuAttr; this triggers OnAttrsChanged, which wires handlers and pushes
                // the current Attrs in.
                this.SetCurrentValue(BaseAttributesProperty, new ReadOnlyCollection<ProductAttr>(baseAttrs));
            }
        }

        #endregion

        #region SkuAttr

        public static readonly DependencyProperty SkuAttrProperty =
            DependencyProperty.Register("SkuAttr", typeof(ReadOnlyCollection<ProductAttrNameForSku>), typeof(ProductAttributeControl), new PropertyMetadata(null));

        public ReadOnlyCollection<ProductAttrNameForSku> SkuAttr
        {
            get { return (ReadOnlyCollection<ProductAttrNameForSku>)GetValue(SkuAttrProperty); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setting it pushes the values into the base attributes. GetProperties also writes it, and
        /// that again runs SetProperties, so an edit is applied back into the attributes under the
        /// _isSetProperties guard.
        /// </summary>
        public static readonly DependencyProperty AttrsProperty =
            DependencyProperty.Register("Attrs", typeof(IEnumerable<AriseProductProperty>), typeof(ProductAttributeControl), new PropertyMetadata(null, OnSysPropertiesChanged));

        public IEnumerable<AriseProductProperty> Attrs
        {
            get { return (IEnumerable<AriseProductProperty>)GetValue(AttrsProperty); }
            set { SetValue(AttrsProperty, value); }
        }

        private static void OnSysPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductAttributeControl)d).OnSysPropertiesChanged();
        }

        private void OnSysPropertiesChanged()
        {
            this.SetProperties();
        }

        #endregion

        #region BaseAttributes

        public static readonly DependencyProperty BaseAttributesProperty =
            DependencyProperty.Register("BaseAttributes", typeof(ReadOnlyCollection<ProductAttr>), typeof(ProductAttributeControl), new PropertyMetadata(null, OnAttrsChanged));

        public ReadOnlyCollection<ProductAttr> BaseAttributes
        {
            get { return (ReadOnlyCollection<ProductAttr>)GetValue(BaseAttributesProperty); }
            set { SetValue(BaseAttributesProperty, value); }
        }

        private static void OnAttrsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductAttributeControl)d).OnAttrsChanged((ReadOnlyCollection<ProductAttr>)e.NewValue, (ReadOnlyCollection<ProductAttr>)e.OldValue);
        }

        /// <summary>
        /// Unsubscribing first stops replaced attributes from triggering GetProperties. Either
        /// value may be null.
        /// </summary>
        private void OnAttrsChanged(ReadOnlyCollection<ProductAttr> newValue, ReadOnlyCollection<ProductAttr> oldValue)
        {
            if (oldValue != null)
            {
                foreach (var item in oldValue)
                {
                    item.ValueChanged -= Attr_ValueChanged;
                }
            }
            if (newValue != null)
            {
                foreach (var item in newValue)
                {
                    item.ValueChanged += Attr_ValueChanged;
                }
            }
            // The items control shows the new list before the current Attrs are applied to it.
            this.itemsControl.ItemsSource = newValue;
            this.SetProperties();
        }

        /// <summary>
        /// Ignored while SetProperties is in flight. Otherwise Attrs is rebuilt on the UI thread,
        /// and the handler re-invokes itself through Dispatcher.Invoke when raised from another
        /// thread.
        /// </summary>
        private void Attr_ValueChanged(object sender, ProductAttrChangedEventArgs e)
        {
            if (!_isSetProperties)
            {
                if (this.CheckAccess())
                    GetProperties();
                else
                    this.Dispatcher.Invoke(new Action<object, ProductAttrChangedEventArgs>(Attr_ValueChanged), sender, e);
            }
        }

        #endregion

        #endregion

        #region

        /// <summary>
        /// Concatenates each base attribute's GetProperties output in BaseAttributes order.
        /// </summary>
        private void GetProperties()
        {
            List<AriseProductProperty> properties = new List<AriseProductProperty>();
            foreach (var item in this.BaseAttributes)
            {
                properties.AddRange(item.GetProperties());
            }
            this.SetCurrentValue(AttrsProperty, new ReadOnlyCollection<AriseProductProperty>(properties));
        }

        #endregion

        #region SetProperty

        /// <summary>
        /// The current values are handed to the worker overload below. The flag and progressBar
        /// stay set until SetPropertiesCallback clears them.
        /// </summary>
        private void SetProperties()
        {
            this._isSetProperties = true;
            this.progressBar.IsShow = true;
            ThreadProxy.Execute(SetProperties, this.CategoryId, this.Attrs, this.BaseAttributes, this.CaptureAttrMappings,
                SetPropertiesCallback);
        }

        private void SetProperties(long categoryId, IEnumerable<AriseProductProperty> properties, IList<ProductAttr> attrs, MappingModel attrMapping)
        {
            // Does nothing unless the category is positive, attributes exist and properties are
            // non-null. Attrs set before a load are therefore applied later, when OnAttrsChanged
            // calls SetProperties again.
            if (categoryId > 0 && attrs != null && attrs.Count > 0 && properties != null)
                foreach (var item in attrs)
                {
                    item.SetProperties(properties);
                }
        }

        /// <summary>
        /// Acts only when capture source attributes exist. It first uses an existing mapping whose
        /// target id or name matches the attribute. Otherwise it claims the first candidate that
        /// has no target, is not HasSelect, has no existing named mapping for its source name, and
        /// whose source name equals or contains the attribute name. For example, an attribute
        /// "Color" claims a free candidate "Main Color".
        /// </summary>
        private void Mapping(ProductAttr attr, MappingModel captureAttrMappings, ReadOnlyCollection<CaptureAttrMapping> attrMappings)
        {
            if (captureAttrMappings != null && captureAttrMappings.CaptureSourceAttr.IsEmptyAndGreaterThanZero())
            {
                attr.CaptureMappingInfo = new CaptureMappingSingle();
                attr.CaptureMappingInfo.SourceCategroyAttrs = attrMappings;
                var mappingAttrs = captureAttrMappings.CaptureAttrMappings?.FirstOrDefault
                    (s => s?.TargeAttrId == attr.Id || s?.TargeAttrName == attr.Name);
                if (mappingAttrs == null)
                {
                    mappingAttrs = attrMappings.FirstOrDefault(s =>
                    s.TargeAttrId == null && !attr.Name.IsEmpty() && !s.HasSelect
                    && (captureAttrMappings.CaptureAttrMappings?.Contains(p => p?.SourceAttrName == s.SourceAttrName && !p.TargeAttrName.IsEmpty()) != true)
                    && (s.SourceAttrName == attr.Name || s.SourceAttrName.Contains(attr.Name))
                    );
                    if (mappingAttrs != null)
                    {
                        // Once a candidate has a TargeAttrId, later attributes skip it.
                        mappingAttrs.TargeAttrId = attr.Id;
                        mappingAttrs.TargeAttrName = attr.Name;
                    }
                }
                attr.CaptureMappingInfo.CaptureAttrMapping = mappingAttrs;
                // Multi-enum and multi-select input attributes also list their children as target
                // values (Id, Value); null children give a null list.
                if (attr is ProductAttrNameForMultiEnum ||
                    attr is ProductAttrNameForMultiSelectInput)
                {
                    if (attr.CaptureMappingInfo != null)
                    {
                        attr.CaptureMappingInfo.TargeAttrs = new CaptureAttrMapping
                        {
                            TargeAttrId = attr.Id,
                            TargeAttrName = attr.Name,
                            CaptureAttrValueMappings = attr.Children?.Select(s =>
                                new CaptureAttrValueMapping
                                {
                                    TargeAttrValueId = s.Id,
                                    TargeAttrValueName = s.Value

                                }).ToList()
                        };
                    }

                }
            }
        }

        /// <summary>
        /// Shows the full exception text, not just the message.
        /// </summary>
        private void SetPropertiesCallback(ThreadProxyCallbackResult result)
        {
            this._isSetProperties = false;
            this.progressBar.IsShow = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.ToString());
            }
        }

        #endregion

        /// <summary>
        /// The refresh command is always enabled.
        /// </summary>
        private void RefreshBrand_Execute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The parameter is the brand attribute whose Children are replaced. categoryId is read
        /// before the work starts, so a later category change does not alter which brands are
        /// fetched.
        /// </summary>
        private void RefreshBrand_Click(object sender, ExecutedRoutedEventArgs e)
        {
            var brand = e.Parameter as ProductAttrNameForSingleSelect;
            var categoryId = this.CategoryId;
            progressBar.IsShow = true;
            ThreadProxy.Execute(() =>
            {
                var brands = _categoryBLL.GetProductBrands(categoryId, true);
                brand.Children = new ReadOnlyCollection<ProductAttrValue>(brands);
            }, result =>
            {
                progressBar.IsShow = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error);
                    return;
                }
                MessageBoxHelper.ShowMessage("品牌刷新成功");
            });
        }
    }
}
