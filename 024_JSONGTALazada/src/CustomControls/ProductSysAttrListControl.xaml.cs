/*
 * Loads a category's attribute list, sorts it into base, SKU and tax data, and shows editors for
 * the base attributes and for cascade data drawn from templates. Setting CategoryId starts a load
 * through ThreadProxy.Execute, and GetAttrsCallback fills the read-only collection properties.
 * Replacing BaseAttributes subscribes to each attribute's ValueChanged and pushes the current
 * Attrs values into the attributes. Later edits are collected back into Attrs, so Attrs and the
 * editors stay in sync in both directions. The _isSetProperties flag stops that round trip from
 * feeding back into itself while a push is running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JSON.GTA.BLL;
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.Views;
using JSON.GTA.Utilities;
using LazadaEntity = JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// ProductSysAttrListControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSysAttrListControl : UserControl
    {
        /// <summary>
        /// Created for AppContext.CurrentShop before InitializeComponent; its CurrentShop is also
        /// handed to every CarcasCadeManage dialog this control opens.
        /// </summary>
        private readonly ProductCategoryBLL _categoryBLL;

        public ProductSysAttrListControl()
        {
            _categoryBLL = ProductCategoryBLL.CreateInstance(AppContext.CurrentShop);
            this.InitializeComponent();
        }

        /// <summary>
        /// Settings key whose stored value is a JSON array of template ids that TemplatesConvert
        /// hides and TemplateManage_click rewrites.
        /// </summary>
        SettingKeys CarCascadeSetting = SettingKeys.CarCascadeSetting;

        /// <summary>
        /// 捕获属性映射
        /// </summary>
        public MappingModel CaptureAttrMappings
        {
            get { return (MappingModel)GetValue(CaptureAttrMappingsProperty); }
            set { SetValue(CaptureAttrMappingsProperty, value); }
        }

        /// <summary>
        /// 当采集属性映射
        /// </summary>
        public static readonly DependencyProperty CaptureAttrMappingsProperty =
            DependencyProperty.Register("CaptureAttrMappings", typeof(MappingModel), typeof(ProductSysAttrListControl), new PropertyMetadata(null));

        /// <summary>
        /// The default of 0 means nothing is loaded: GetAttrs only starts a request for ids above
        /// zero.
        /// </summary>
        public long CategoryId
        {
            get { return (long)GetValue(CategoryIdProperty); }
            set { SetValue(CategoryIdProperty, value); }
        }

        public static readonly DependencyProperty CategoryIdProperty =
            DependencyProperty.Register("CategoryId", typeof(long), typeof(ProductSysAttrListControl), new PropertyMetadata(0L, OnCategoryIdChanged));

        /// <summary>
        /// Replaced as a whole by every cascade action (dialog, delete, empty, quote), never
        /// changed in place, because the collection is read-only.
        /// </summary>
        public ReadOnlyCollection<LazadaCascadeProp> CascadeDatas
        {
            get { return (ReadOnlyCollection<LazadaCascadeProp>)GetValue(CascadeDatasdProperty); }
            set { SetValue(CascadeDatasdProperty, value); }
        }
        public static readonly DependencyProperty CascadeDatasdProperty =
            DependencyProperty.Register("CascadeDatas", typeof(ReadOnlyCollection<LazadaCascadeProp>), typeof(ProductSysAttrListControl), new PropertyMetadata(null));


        private static void OnCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSysAttrListControl)d).OnCategoryIdChanged((long)e.NewValue, (long)e.OldValue);
        }

        private void OnCategoryIdChanged(long newValue, long oldValue)
        {
            GetAttrs();
        }

        private void GetAttrs()
        {
            var categoryId = CategoryId;
            if (categoryId > 0)
            {
                progressBar.IsShow = true;
                progressBar.Message = "正在加载系统属性...";
                // The category id is passed twice, once as the load argument and once as the tag
                // that GetAttrsCallback compares to detect a stale result.
                ThreadProxy.Execute<long, ProductAttr[]>(_categoryBLL.GetAttrs, categoryId,
                   this.GetAttrsCallback, categoryId);
            }
        }

        public bool IsVisibilityCascade
        {
            get { return (bool)GetValue(IsVisibilityCascadeProperty); }
            set { SetValue(IsVisibilityCascadeProperty, value); }
        }

        public static readonly DependencyProperty IsVisibilityCascadeProperty =
            DependencyProperty.Register("IsVisibilityCascade", typeof(bool), typeof(ProductSysAttrListControl), new PropertyMetadata(false));


        /// <summary>
        /// Runs after the background load. If the category changed meanwhile, the progress bar is
        /// left showing for the newer load, and the stale result is discarded.
        /// </summary>
        private void GetAttrsCallback(ThreadProxyCallbackResult callbackResult)
        {
            // Example: CategoryId changes from 10 to 20 while the load for 10 is running; its
            // callback carries tag 10, which no longer matches, so it returns without hiding the
            // bar.
            var categoryId = callbackResult.Tag as long?;
            if (categoryId != CategoryId)
            {
                return;
            }
            progressBar.IsShow = false;
            if (callbackResult.HasError)
            {
                MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                return;
            }
            // A null result is handled like an empty one, so every list below ends up empty
            // instead of failing.
            var result = (callbackResult.Result as ProductAttr[]) ?? new ProductAttr[0];

            List<CaptureAttrMapping> captureAttrMappings = new List<CaptureAttrMapping>();
            // Source attributes are offered only when CaptureSourceAttr passes
            // IsEmptyAndGreaterThanZero; otherwise sourceAttrMappings stays empty and Mapping does
            // nothing.
            if (CaptureAttrMappings != null && CaptureAttrMappings.CaptureSourceAttr.IsEmptyAndGreaterThanZero())
            {
                // DefaultItem always comes first. Example: source attributes named "Color" and ""
                // give two entries, DefaultItem and a copy of Color, because empty names are
                // skipped.
                captureAttrMappings.Add(CaptureAttrMapping.DefaultItem);
                foreach (var item in CaptureAttrMappings.CaptureSourceAttr)
                {
                    if (!item.SourceAttrName.IsEmpty())
                    {
                        // Copies are made so that Mapping can set TargeAttrName on these entries
                        // without touching the objects in CaptureAttrMappings; value mappings keep
                        // only the source id and name.
                        captureAttrMappings.Add(new CaptureAttrMapping
                        {
                            SourceAttrName = item.SourceAttrName,
                            SourceAttrId = item.SourceAttrId,
                            CaptureAttrValueMappings = item.CaptureAttrValueMappings?.Select(s => new CaptureAttrValueMapping { SourceAttrValueId = s.SourceAttrValueId, SourceAttrValueName = s.SourceAttrValueName }).ToList()
                        });
                    }
                }
            }

            var sourceAttrMappings = new ReadOnlyCollection<CaptureAttrMapping>(captureAttrMappings);

            var baseAttributes = new List<ProductAttr>();
            var skuAttrs = new List<ProductAttrNameForSku>();
            var taxeRates = new List<string>();
            var isThumbnail = false;
            // Sorting rule: SKU attributes named tax_class give their child values to Taxes, other
            // SKU attributes go to SkuAttr, and everything else is mapped and becomes a base
            // attribute.
            foreach (var item in result)
            {
                if (item is ProductAttrNameForSku)
                {
                    //税率
                    if (item.Name == "tax_class")
                    {
                        taxeRates.AddRange(item.Children.Select(o => o.Value));
                    }
                    else
                    {
                        var skuAttr = (item as ProductAttrNameForSku);
                        skuAttrs.Add(skuAttr);
                        // Overwritten on each SKU attribute, so the last one decides. Example: SKU
                        // attributes with IsThumbnail true then false give false.
                        isThumbnail = skuAttr.IsThumbnail;
                    }
                }
                else
                {
                    // Mapping has to run before BaseAttributes is set, so each attribute already
                    // holds its CaptureMappingInfo when the items control first shows it.
                    this.Mapping(item, CaptureAttrMappings, sourceAttrMappings);
                    baseAttributes.Add(item);
                }
            }
            this.SetCurrentValue(IsShowThumbnailProperty, isThumbnail);
            this.SetCurrentValue(TaxesProperty, new ReadOnlyCollection<string>(taxeRates));
            this.SetCurrentValue(SkuAttrProperty, new ReadOnlyCollection<ProductAttrNameForSku>(skuAttrs));
            // Setting this fires OnAttrsChanged, which rebinds the items control and starts
            // SetProperties for the new attributes.
            this.SetCurrentValue(BaseAttributesProperty, new ReadOnlyCollection<ProductAttr>(baseAttributes));
            // The cascade editor is shown when at least one base attribute has the cascading input
            // type.
            this.SetCurrentValue(IsVisibilityCascadeProperty, baseAttributes.FirstOrDefault(o => o.InputType == InputTypeEnum.cascading) != null);
            TemplatesConvert();
            // The long image section is shown only when a base attribute is named
            // promotion_long_image.
            this.SetCurrentValue(IsShowLongImageProperty, baseAttributes.Contains(s => s.Name == "promotion_long_image"));
        }


        public bool IsShowLongImage
        {
            get { return (bool)GetValue(IsShowLongImageProperty); }
            set { SetValue(IsShowLongImageProperty, value); }
        }

        public static readonly DependencyProperty IsShowLongImageProperty =
            DependencyProperty.Register("IsShowLongImage", typeof(bool), typeof(ProductSysAttrListControl), new PropertyMetadata(false));


        public bool IsShowThumbnail
        {
            get { return (bool)GetValue(IsShowThumbnailProperty); }
            set { SetValue(IsShowThumbnailProperty, value); }
        }

        public static readonly DependencyProperty IsShowThumbnailProperty =
            DependencyProperty.Register("IsShowThumbnail", typeof(bool), typeof(ProductSysAttrListControl), new PropertyMetadata(false));


        public ReadOnlyCollection<string> Taxes
        {
            get { return (ReadOnlyCollection<string>)GetValue(TaxesProperty); }
            set { SetValue(TaxesProperty, value); }
        }

        public static readonly DependencyProperty TaxesProperty =
            DependencyProperty.Register("Taxes", typeof(ReadOnlyCollection<string>), typeof(ProductSysAttrListControl), new PropertyMetadata(null));

        /// <summary>
        /// No setter: the value is written only through SetCurrentValue in GetAttrsCallback.
        /// </summary>
        public ReadOnlyCollection<ProductAttrNameForSku> SkuAttr
        {
            get { return (ReadOnlyCollection<ProductAttrNameForSku>)GetValue(SkuAttrProperty); }
        }
        public static readonly DependencyProperty SkuAttrProperty =
            DependencyProperty.Register("SkuAttr", typeof(ReadOnlyCollection<ProductAttrNameForSku>), typeof(ProductSysAttrListControl), new PropertyMetadata(null));



        public IEnumerable<LazadaAttribute> Attrs
        {
            get { return (IEnumerable<LazadaAttribute>)GetValue(AttrsProperty); }
            set { SetValue(AttrsProperty, value); }
        }

        /// <summary>
        /// Each new value triggers SetProperties, including the array that GetProperties writes
        /// after a user edit.
        /// </summary>
        public static readonly DependencyProperty AttrsProperty =
           DependencyProperty.Register("Attrs", typeof(IEnumerable<LazadaAttribute>), typeof(ProductSysAttrListControl), new PropertyMetadata(null, OnSysPropertiesChanged));


        private static void OnSysPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSysAttrListControl)d).OnSysPropertiesChanged(
                (LazadaAttribute[])e.NewValue,
                (LazadaAttribute[])e.OldValue);
        }

        /// <summary>
        /// The arguments are not read; SetProperties works from the current dependency property
        /// values.
        /// </summary>
        private void OnSysPropertiesChanged(LazadaAttribute[] newValue, LazadaAttribute[] oldValue)
        {
            SetProperties();
        }


        public ReadOnlyCollection<ProductAttr> BaseAttributes
        {
            get { return (ReadOnlyCollection<ProductAttr>)GetValue(BaseAttributesProperty); }
            set { SetValue(BaseAttributesProperty, value); }
        }


        public static readonly DependencyProperty BaseAttributesProperty =
            DependencyProperty.Register("BaseAttributes", typeof(ReadOnlyCollection<ProductAttr>), typeof(ProductSysAttrListControl), new PropertyMetadata(OnAttrsChanged));


        private static void OnAttrsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSysAttrListControl)d).OnAttrsChanged(
                (ReadOnlyCollection<ProductAttr>)e.NewValue,
                (ReadOnlyCollection<ProductAttr>)e.OldValue);
        }

        private void OnAttrsChanged(ReadOnlyCollection<ProductAttr> newValue, ReadOnlyCollection<ProductAttr> oldValue)
        {
            // Handlers come off the old attributes so that edits on a replaced list no longer
            // rebuild Attrs.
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

            // The old list is unhooked before the new list is shown, and SetProperties then fills
            // the new attributes from whatever Attrs holds now.
            this.itemsControl.ItemsSource = newValue;
            SetProperties();
        }
        /// <summary>
        /// True from the start of SetProperties until SetPropertiesCallback runs; ValueChanged
        /// events raised while values are pushed into the attributes are ignored, so they are not
        /// echoed back into Attrs.
        /// </summary>
        bool _isSetProperties = false;
        private void Attr_ValueChanged(object sender, ProductAttrChangedEventArgs e)
        {
            if (!_isSetProperties)
            {
                // Events can arrive off the UI thread; in that case the handler calls itself again
                // through Dispatcher.Invoke, where CheckAccess then passes.
                if (this.CheckAccess())
                {
                    GetProperties();
                }
                else
                {
                    this.Dispatcher.Invoke(new Action<object, ProductAttrChangedEventArgs>(Attr_ValueChanged), sender, e);
                }

            }

        }
        /// <summary>
        /// Flattens the values of every base attribute into one array. Writing it through
        /// SetCurrentValue keeps any binding on Attrs and fires OnSysPropertiesChanged.
        /// </summary>
        private void GetProperties()
        {
            var properties = new List<LazadaAttribute>();

            foreach (var item in BaseAttributes)
            {
                properties.AddRange(item.GetProperties());
            }

            this.SetCurrentValue(AttrsProperty, properties.ToArray());
        }


        /// <summary>
        /// The flag is raised before the work is handed off and is cleared only in the callback,
        /// whether or not the work succeeded.
        /// </summary>
        private void SetProperties()
        {
            _isSetProperties = true;
            progressBar2.IsShow = true;

            ThreadProxy.Execute<long, IEnumerable<LazadaAttribute>, ReadOnlyCollection<ProductAttr>, MappingModel>(SetProperties,
                   this.CategoryId, this.Attrs, this.BaseAttributes, CaptureAttrMappings, SetPropertiesCallback);
        }

        /// <summary>
        /// Does nothing when there is no category, no attributes or no Attrs value; otherwise each
        /// attribute takes its own values from the full property list.
        /// </summary>
        private void SetProperties(long categoryId, IEnumerable<LazadaAttribute> properties, IList<ProductAttr> attrs, MappingModel attrMapping)
        {
            if (categoryId > 0 && attrs != null && attrs.Count > 0 && properties != null)
            {
                foreach (var item in attrs)
                {
                    item.SetProperties(properties);
                }
            }
        }

        /// <summary>
        /// 映射
        /// </summary>
        /// <param name="attr"></param>
        /// <param name="captureAttrMappings"></param>
        /// <param name="attrMappings"></param>
        private void Mapping(ProductAttr attr, MappingModel captureAttrMappings, ReadOnlyCollection<CaptureAttrMapping> attrMappings)
        {
            // Mapping info is attached only when source attributes exist; otherwise the attribute
            // keeps whatever CaptureMappingInfo it had.
            if (captureAttrMappings != null && captureAttrMappings.CaptureSourceAttr.IsEmptyAndGreaterThanZero())
            {
                attr.CaptureMappingInfo = new CaptureMappingSingle();
                attr.CaptureMappingInfo.SourceCategroyAttrs = attrMappings;

                // First choice: a saved mapping whose target name is exactly this attribute's
                // name.
                var captureAttr = captureAttrMappings.CaptureAttrMappings?.FirstOrDefault(s => s?.TargeAttrName == attr.Name);
                if (captureAttr == null)
                {
                    // Fallback auto-match among the source attributes: the attribute needs a name,
                    // the source must not have HasSelect set, and its name must not already map to
                    // a non-empty target in the saved mappings. It matches on an equal name or a
                    // name that contains this attribute's name.
                    captureAttr = attrMappings.FirstOrDefault(s =>
                    {
                        if (attr.Name.IsEmpty() == false && s.HasSelect == false)
                        {
                            var sourceAttrs = captureAttrMappings.CaptureAttrMappings ?? new List<CaptureAttrMapping>();
                            if (sourceAttrs?.Contains(p => s.SourceAttrName == p?.SourceAttrName && p.TargeAttrName.IsEmpty() == false) == false)
                            {
                                return (s.SourceAttrName == attr.Name ||
                                           s.SourceAttrName.Contains(attr.Name));
                            }
                        }
                        return false;
                    });

                    if (captureAttr != null)
                    {
                        // Example: attribute "color" with no saved mapping matches source
                        // "color_family" by containment, and that copy's TargeAttrName becomes
                        // "color".
                        captureAttr.TargeAttrName = attr.Name;
                    }
                }

                attr.CaptureMappingInfo.CaptureAttrMapping = captureAttr;

                // Multi-value attributes also get a target entry listing each child value as a
                // target value name, ready for value-to-value mapping.
                if (attr is ProductAttrNameForMultiEnumInput || attr is ProductAttrNameForMultiSelect)
                {
                    if (attr.CaptureMappingInfo != null)
                    {
                        attr.CaptureMappingInfo.TargeAttrs = new CaptureAttrMapping { TargeAttrName = attr.Name };

                        attr.CaptureMappingInfo.TargeAttrs.CaptureAttrValueMappings = attr.Children?.Select(s => new CaptureAttrValueMapping { TargeAttrValueName = s.Value })?.ToList();
                    }
                }
            }
        }




        private void SetPropertiesCallback(ThreadProxyCallbackResult result)
        {
            _isSetProperties = false;
            progressBar2.IsShow = false;
            if (result.HasError)
            {
                // The full exception text is shown here, while the load error in GetAttrsCallback
                // shows only its Message.
                MessageBoxHelper.ShowMessage(result.Error.ToString());

            }
        }

        /// <summary>
        /// Returns 0 when no cascading attribute exists or BaseAttributes is not loaded yet.
        /// </summary>
        public long GetCarcascadeId()
        {
            return BaseAttributes?.FirstOrDefault(o => o.InputType == InputTypeEnum.cascading)?.Id ?? 0;
        }

        /// <summary>
        /// Clicking the cascade area opens the cascade editor seeded with the current CascadeDatas,
        /// the cascading attribute id and the category.
        /// </summary>
        private void Border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks from an ImageButton (such as the delete button handled by Delete_Click) or
            // from a Thumb are ignored, so they do not open the editor.
            if (e.OriginalSource is ImageButton) return;
            if (e.OriginalSource is System.Windows.Controls.Primitives.Thumb) return;
            // CascadeDatas is null until something is chosen, so an empty list is passed then.
            var carcas = new CarcasCadeManage(_categoryBLL.CurrentShop, this.CascadeDatas?.ToList() ?? new List<LazadaCascadeProp>(), GetCarcascadeId(), CategoryId);
            // A cancelled dialog leaves CascadeDatas unchanged, but the template list is refreshed
            // in both cases.
            if (carcas.ShowDialog() == true)
            {
                this.SetCurrentValue(CascadeDatasdProperty, carcas.Datas.ToReadOnlyCollection());
            }
            TemplatesConvert();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // The clicked row is found through its DataContext and removed from a copy, which then
            // replaces the collection; if it is not in the list, the copy is the same as before.
            var data = (sender as ImageButton).DataContext as LazadaCascadeProp;
            var datas = this.CascadeDatas.ToList();
            datas.Remove(data);
            this.SetCurrentValue(CascadeDatasdProperty, datas.ToReadOnlyCollection());
        }

        /// <summary>
        /// Each keystroke in the search box filters the template list again.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TemplatesConvert();
        }

        /// <summary>
        /// 模板转换
        /// </summary>
        public void TemplatesConvert()
        {

            // The hidden-id setting is read on each call and parsed inside the filter, once per
            // template.
            var settingIds = JSON.GTA.BLL.SettingBLL.CreateInstance().GetSetting(CarCascadeSetting);
            // Example: with hidden ids [2] and search text "car", the templates are 1 "Car A", 2
            // "Car B" and 3 "Bike". Only "Car A" is left, because the name match ignores case.
            if (!string.IsNullOrWhiteSpace(_search.Text))
            {
                this._itemsControl.ItemsSource = new ObservableCollection<CarcasCadeTemplate>(
     CarcasCadeBLL.CreateInstance().CarcasCadeTemplateDatas.Where(i => settingIds == null || (!settingIds.ToJsonData<long[]>().Contains(i.Id))).Where(t => t.TemplateName.ToLower().Contains(_search.Text.ToLower())));
                return;
            }
            // With no search text, every template that is not hidden is listed; when no setting
            // exists, all templates are listed.
            this._itemsControl.ItemsSource = new ObservableCollection<CarcasCadeTemplate>(
               CarcasCadeBLL.CreateInstance().CarcasCadeTemplateDatas.Where(i => settingIds == null || (!settingIds.ToJsonData<long[]>().Contains(i.Id))));

        }

        private void TemplateManage_click(object sender, RoutedEventArgs e)
        {
            // nwsc ends up as every template and obsc as the enabled subset; the empty collections
            // made first are overwritten on the next line.
            ObservableCollection<CarcasCadeTemplate> nwsc = new ObservableCollection<CarcasCadeTemplate>();
            ObservableCollection<CarcasCadeTemplate> obsc = new ObservableCollection<CarcasCadeTemplate>();
            obsc = nwsc = new ObservableCollection<CarcasCadeTemplate>(CarcasCadeBLL.CreateInstance().CarcasCadeTemplateDatas);
            var settingData = JSON.GTA.BLL.SettingBLL.CreateInstance().GetSetting(CarCascadeSetting);
            // Templates are filtered out only when a setting exists and the list passes
            // IsEmptyAndGreaterThanZero; otherwise obsc shows every template as enabled.
            if (!string.IsNullOrEmpty(settingData) && obsc.IsEmptyAndGreaterThanZero())
            {
                obsc = new ObservableCollection<CarcasCadeTemplate>(obsc.Where(i => !settingData.ToJsonData<long[]>().Contains(i.Id)).ToArray());
            }
            // UpdateTemp is passed in as the edit callback, so the manager dialog can open the
            // cascade editor for a single template.
            var data = JSON.GTA.ControlLibrary.TemplateManage.ShowDialog<CarcasCadeTemplate>("模版管理", nwsc, obsc, null, this.UpdateTemp);
            if (data != null)
            {
                // Only templates that are disabled and not deleted are saved as hidden. Example:
                // with templates 1, 2 and 3, disabling 2 and deleting 3 saves [2], and 3 is then
                // deleted.
                JSON.GTA.BLL.SettingBLL.CreateInstance().SaveSetting(CarCascadeSetting, data.Where(u => u.IsEnabled == false && u.IsDelete == false).Select(i => i.Data.Id).ToJsonData());
                foreach (var item in data.Where(i => i.IsDelete))
                {
                    CarcasCadeBLL.CreateInstance().Delete(item.Data);
                }
                foreach (var item in data.Where(i => i.IsUpdate))
                {
                    // The edited cascade data from the dialog replaces the template content before
                    // it is saved; if Update is not a LazadaCascadeProp array, the cast stores
                    // null.
                    item.Data.TemContext.CarcasCadeDatas = item.Update as LazadaCascadeProp[];
                    CarcasCadeBLL.CreateInstance().Save(item.Data);
                }
                TemplatesConvert();
            }
        }

        /// <summary>
        /// Opens the cascade editor for an existing template, owned by this control's window;
        /// returns the edited data, or null when the dialog is cancelled.
        /// </summary>
        public object UpdateTemp(Object data)
        {
            CarcasCadeManage carcas = new CarcasCadeManage(_categoryBLL.CurrentShop, null, GetCarcascadeId(), CategoryId, data as CarcasCadeTemplate);
            carcas.Owner = System.Windows.Window.GetWindow(this);
            if (carcas.ShowDialog() == true)
            {
                return carcas.Datas;
            }
            return null;

        }

        private void empty_Click(object sender, RoutedEventArgs e)
        {
            // Clearing stores an empty collection rather than null.
            this.SetCurrentValue(CascadeDatasdProperty, new List<LazadaCascadeProp>().ToReadOnlyCollection());
        }

        private void quote_Click(object sender, RoutedEventArgs e)
        {
            // The template comes from the hyperlink's Tag, and its stored cascade data replaces
            // the current CascadeDatas.
            var CarcasCadeTemplate = (sender as Hyperlink).Tag as CarcasCadeTemplate;
            this.SetCurrentValue(CascadeDatasdProperty, CarcasCadeTemplate.TemContext.CarcasCadeDatas.ToReadOnlyCollection());
        }

        private void AddTemplateManage_click(object sender, RoutedEventArgs e)
        {
            // A new template starts with an empty TemContext; the list is refreshed afterwards
            // whatever the dialog result.
            CarcasCadeManage carcas = new CarcasCadeManage(_categoryBLL.CurrentShop, null, GetCarcascadeId(), CategoryId, new CarcasCadeTemplate
            {
                TemContext = new CarcasCadeTemplateData()
            });
            carcas.ShowDialog();
            TemplatesConvert();
        }
    }
}
