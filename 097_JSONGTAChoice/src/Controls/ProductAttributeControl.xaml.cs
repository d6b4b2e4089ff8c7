/*
 * A WPF user control that loads the product attributes of the selected category for the current
 * online shop, splits them into basic and SKU attributes, and keeps a flat Properties list in step
 * with the user's edits. Changes to Properties, CategoryId or CurrentShop call AsyncBindDatas,
 * which stamps a new version Guid and hands BindDatas to ThreadProxy.Execute with
 * BindDatasCallback. BindDatas fetches the attributes, binds saved property values into them,
 * recursively loads sub-attributes of chosen values and applies capture-source mappings.
 * BindDatasCallback publishes only the result whose version still matches, so a superseded request
 * is dropped. Edits to any basic attribute rebuild Properties without starting another load.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.Commands;
using JSON.GTA.Ali.Controls;
using System.ComponentModel;

namespace JSON.GTA.Choice.Controls
{
	/// <summary>
	/// ProductAttributeControl.xaml 的交互逻辑
	/// </summary>
    public partial class ProductAttributeControl : UserControl, IProductAttributeControl
    {
        #region private class

        /// <summary>
        /// Carries one BindDatas outcome back to BindDatasCallback: the version it was started
        /// with, plus either the split attribute lists or the exception that stopped it.
        /// </summary>
        private class ReturnData
        {
            /// <summary>
            /// Compared with _currentVersion in the callback, so a result from an older request is
            /// ignored.
            /// </summary>
            public Guid Version { get; private set; }
            public ReadOnlyCollection<AliProductAttribute2> BasicAttributes { get; private set; }
            public ReadOnlyCollection<AliProductAttribute2ForSku> SkuAttributes { get; private set; }
            public Exception Error { get; private set; }

            /// <summary>
            /// Wraps each list in a ReadOnlyCollection, which is a view over the list rather than a
            /// copy; a null list stays null, and Error is left null.
            /// </summary>
            public ReturnData(Guid version, List<AliProductAttribute2> basicAttributes, List<AliProductAttribute2ForSku> skuAttributes)
            {
                this.Version = version;
                this.BasicAttributes = basicAttributes != null ? new ReadOnlyCollection<AliProductAttribute2>(basicAttributes) : null;
                this.SkuAttributes = skuAttributes != null ? new ReadOnlyCollection<AliProductAttribute2ForSku>(skuAttributes) : null;
            }

            /// <summary>
            /// Failure form: both attribute collections stay null, so the callback clears them and
            /// shows Error.Message instead.
            /// </summary>
            public ReturnData(Guid version, Exception error)
            {
                this.Version = version;
                this.Error = error;
            }

        }

        #endregion

        public ProductAttributeControl()
        {
            InitializeComponent();
        }

        #region CaptureAttrMappings

        /// <summary>
        /// Optional capture mapping model. When it is null, or when its CaptureSourceAttr fails
        /// IsEmptyAndGreaterThanZero, the Mapping step is skipped and no CaptureMappingInfo is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty CaptureAttrMappingsProperty
            = DependencyProperty.Register(
                "CaptureAttrMappings", typeof(MappingModel), typeof(ProductAttributeControl), new PropertyMetadata(null));

        public MappingModel CaptureAttrMappings
        {
            get { return (MappingModel)GetValue(CaptureAttrMappingsProperty); }
            set { SetValue(CaptureAttrMappingsProperty, value); }
        }

        #endregion

        #region Property

        /// <summary>
        /// Flat list of attribute values, which is both the input and the output of this control.
        /// Setting it from outside triggers a reload that binds the values into freshly fetched
        /// attributes. ReadPropertiesProperty writes it back after edits.
        /// </summary>
        public static readonly DependencyProperty PropertiesProperty
            = DependencyProperty.Register(
                "Properties", typeof(ReadOnlyCollection<AliProductProperty>), typeof(ProductAttributeControl), new PropertyMetadata(null, OnPropertiesChanged));

        public ReadOnlyCollection<AliProductProperty> Properties
        {
            get { return (ReadOnlyCollection<AliProductProperty>)GetValue(PropertiesProperty); }
            set { SetValue(PropertiesProperty, value); }
        }

        private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttributeControl).OnPropertiesChanged();
        }

        private void OnPropertiesChanged()
        {
            // Set only while ReadPropertiesProperty writes Properties itself. Without this guard,
            // every attribute edit would start a full reload and discard the edit being made.
            if (_isPropertiesSelfChanged)
            {
                return;
            }

            AsyncBindDatas(false);
        }

        #endregion
        #region CarCascadeDatas

        public static readonly DependencyProperty CarCascadeDatasProperty
          = DependencyProperty.Register(
              "CarCascadeDatas", typeof(ReadOnlyCollection<CarCascadeData>), typeof(ProductAttributeControl), new PropertyMetadata(null));

        public ReadOnlyCollection<CarCascadeData> CarCascadeDatas
        {
            get { return (ReadOnlyCollection<CarCascadeData>)GetValue(CarCascadeDatasProperty); }
            set { SetValue(CarCascadeDatasProperty, value); }
        }
        #endregion

        #region ProductId
        /// <summary>
        /// Nullable. In AsyncBindDatas, "ProductId &gt; 0" is false for null, so a product that has
        /// not been created never triggers the car-model lookup.
        /// </summary>
        public static readonly DependencyProperty ProductIdProperty
          = DependencyProperty.Register(
              "ProductId", typeof(long?), typeof(ProductAttributeControl), new PropertyMetadata(null));
        public long? ProductId
        {
            get
            {
                return (long?)GetValue(ProductIdProperty);
            }
            set
            {
                SetValue(ProductIdProperty, value);
            }
        }
        #endregion

        #region CategoryId

        /// <summary>
        /// Defaults to 0, which AsyncBindDatas treats as "no category": it shows a prompt and
        /// clears both attribute lists.
        /// </summary>
        public static readonly DependencyProperty CategoryIdProperty
            = DependencyProperty.Register(
                "CategoryId", typeof(long), typeof(ProductAttributeControl), new PropertyMetadata(0L, OnCategoryIdChanged));

        public long CategoryId
        {
            get { return (long)GetValue(CategoryIdProperty); }
            set { SetValue(CategoryIdProperty, value); }
        }

        private static void OnCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttributeControl).OnCategoryIdChanged();
        }

        private void OnCategoryIdChanged()
        {
            AsyncBindDatas(false);
        }

        #endregion
        #region CurrentShop

        public static readonly DependencyProperty CurrentShopProperty
            = DependencyProperty.Register(
                "CurrentShop", typeof(OnlineShop), typeof(ProductAttributeControl), new PropertyMetadata(null, OnCurrentShopChanged));

        public OnlineShop CurrentShop
        {
            get { return (OnlineShop)GetValue(CurrentShopProperty); }
            set { SetValue(CurrentShopProperty, value); }
        }

        private static void OnCurrentShopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttributeControl).OnCurrentShopChanged();
        }

        private void OnCurrentShopChanged()
        {
            // The category BLL is rebuilt for each shop and cached in _categoryBLL. A null shop
            // leaves it null, which also sends AsyncBindDatas to its "select a category" branch.
            if (this.CurrentShop != null)
            {
                _categoryBLL = ProductCategoryBLL.CreateInstance(this.CurrentShop);
            }
            else
            {
                _categoryBLL = null;
            }

            AsyncBindDatas(false);
        }

        #endregion
        #region IsBasicAttribute

        public static readonly DependencyProperty IsBasicAttributeProperty
            = DependencyProperty.Register(
                "IsBasicAttribute", typeof(bool), typeof(ProductAttributeControl), new PropertyMetadata(false));

        public bool IsBasicAttribute
        {
            get { return (bool)GetValue(IsBasicAttributeProperty); }
            set { SetValue(IsBasicAttributeProperty, value); }
        }

        #endregion
        #region BasicAttribute

        /// <summary>
        /// Only holds a value; nothing in this control reads or changes it.
        /// </summary>
        public static readonly DependencyProperty BasicAttributeProperty
            = DependencyProperty.Register(
                "BasicAttribute", typeof(AliProductAttribute2), typeof(ProductAttributeControl), new PropertyMetadata(null));

        public AliProductAttribute2 BasicAttribute
        {
            get { return (AliProductAttribute2)GetValue(BasicAttributeProperty); }
            set { SetValue(BasicAttributeProperty, value); }
        }

        #endregion
        #region BasicAttributes

        public static readonly DependencyProperty BasicAttributesProperty
            = DependencyProperty.Register(
                "BasicAttributes", typeof(ReadOnlyCollection<AliProductAttribute2>), typeof(ProductAttributeControl), new PropertyMetadata(null, OnBasicAttributesChanged));

        public ReadOnlyCollection<AliProductAttribute2> BasicAttributes
        {
            get { return (ReadOnlyCollection<AliProductAttribute2>)GetValue(BasicAttributesProperty); }
            set { SetValue(BasicAttributesProperty, value); }
        }

        private static void OnBasicAttributesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttributeControl).OnBasicAttributesChanged(e.NewValue as ReadOnlyCollection<AliProductAttribute2>, e.OldValue as ReadOnlyCollection<AliProductAttribute2>);
        }

        /// <summary>
        /// Moves the AttributeChanged subscription from the old collection to the new one. Only the
        /// attributes currently shown feed ReadPropertiesProperty, and replaced ones stop calling
        /// back into this control.
        /// </summary>
        private void OnBasicAttributesChanged(ReadOnlyCollection<AliProductAttribute2> newValue, ReadOnlyCollection<AliProductAttribute2> oldValue)
        {
            if (oldValue != null)
            {
                foreach (AliProductAttribute2 attribute in oldValue)
                {
                    attribute.AttributeChanged -= ProductAttribute_AttributeChanged;
                }
            }

            if (newValue != null)
            {
                foreach (AliProductAttribute2 attribute in newValue)
                {
                    attribute.AttributeChanged += ProductAttribute_AttributeChanged;
                }
            }
        }

        /// <summary>
        /// Any change in a single basic attribute regenerates the whole Properties list from all
        /// current BasicAttributes, not just the changed entry.
        /// </summary>
        private void ProductAttribute_AttributeChanged(object sender, EventArgs e)
        {
            ReadPropertiesProperty(this.BasicAttributes);
        }

        /// <summary>
        /// Does nothing while _isBinding is true. Otherwise it sets Properties through
        /// SetCurrentValue, which keeps any existing binding on the property, to the values read
        /// from every attribute.
        /// </summary>
        private void ReadPropertiesProperty(ReadOnlyCollection<AliProductAttribute2> basicAttributes)
        {
            if (!_isBinding)
            {
                // This flag must be raised before SetCurrentValue and lowered afterwards.
                // OnPropertiesChanged runs during the call, sees the flag and returns instead of
                // calling AsyncBindDatas.
                _isPropertiesSelfChanged = true;
                this.SetCurrentValue(ProductAttributeControl.PropertiesProperty, new ReadOnlyCollection<AliProductProperty>(this.ReadDatas(basicAttributes)));
                _isPropertiesSelfChanged = false;
            }
        }

        #endregion
        #region SkuAttributes

        public static readonly DependencyProperty SkuAttributesProperty
            = DependencyProperty.Register(
                "SkuAttributes", typeof(ReadOnlyCollection<AliProductAttribute2ForSku>), typeof(ProductAttributeControl), new PropertyMetadata(null));

        public ReadOnlyCollection<AliProductAttribute2ForSku> SkuAttributes
        {
            get { return (ReadOnlyCollection<AliProductAttribute2ForSku>)GetValue(SkuAttributesProperty); }
            set { SetValue(SkuAttributesProperty, value); }
        }
        #endregion

        #region ErrorMessage

        /// <summary>
        /// The value is shown as HTML in the errorMessage element. A null, empty or whitespace
        /// value hides that element.
        /// </summary>
        public static readonly DependencyProperty ErrorMessageProperty
            = DependencyProperty.Register(
                "ErrorMessage", typeof(string), typeof(ProductAttributeControl), new PropertyMetadata(String.Empty, OnErrorMessageChanged));

        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        private static void OnErrorMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ProductAttributeControl)d;
            var message = (string)e.NewValue;
            if (string.IsNullOrWhiteSpace(message))
            {
                control.errorMessage.Html = null;
                control.errorMessage.Visibility = Visibility.Collapsed;
            }
            else
            {
                control.errorMessage.Html = message;
                control.errorMessage.Visibility = Visibility.Visible;
            }
        }

        #endregion

        /// <summary>
        /// True only while this control is writing Properties itself. It suppresses the reload in
        /// OnPropertiesChanged.
        /// </summary>
        private bool _isPropertiesSelfChanged;
        /// <summary>
        /// Built from CurrentShop in OnCurrentShopChanged; null when there is no shop.
        /// </summary>
        private ProductCategoryBLL _categoryBLL;
        private bool _isBinding;
        /// <summary>
        /// Token for the latest AsyncBindDatas call. Background work and callbacks check it through
        /// CompareVersion so they can stop or discard results once a newer load has started.
        /// </summary>
        private Guid _currentVersion;

        private List<AliProductAttributeValue2> waitBindAttributeValues = new List<AliProductAttributeValue2>();

        /// <summary>
        /// True only if no AsyncBindDatas call has happened since the given version was issued.
        /// </summary>
        private bool CompareVersion(Guid version)
        {
            return this._currentVersion == version;
        }

        /// <summary>
        /// Starts a load of the category's attributes. isRefresh is passed to GetProductAttributes:
        /// the RefreshAttribute command passes true, and property-change handlers pass false.
        /// </summary>
        private void AsyncBindDatas(bool isRefresh)
        {
            // A new Guid on every call makes every earlier in-flight BindDatas fail
            // CompareVersion, both inside its recursion and in BindDatasCallback.
            this._currentVersion = Guid.NewGuid();
            long categoryId = this.CategoryId;
            //carCascade控件隐藏
            _carCascade.Visibility = Visibility.Collapsed;
            // Both a positive CategoryId and a category BLL are needed. For example, CategoryId 0
            // or a null CurrentShop goes to the else branch.
            if (categoryId > 0 && _categoryBLL != null)
            {

                // Car-cascade categories show the _carCascade control and may also load existing
                // car-model data alongside the attribute load.
                if (_categoryBLL.IsCarCascade(categoryId))
                {
                    _carCascade.Visibility = Visibility.Visible;//carCascade控件显示
                    this.SetCurrentValue(IsLoadAttributeListProperty, true);
                    //如果商品已创建，且没有车型列表数据，则加载车型列表数据
                    if (ProductId > 0 && CarCascadeDatas == null)
                    {
                        // Loads the car-model list for the saved product. The callback clears the
                        // loading flag, reports an error in a message box, or stores the list only
                        // if CarCascadeDatas is still null, so data set meanwhile by other code is
                        // kept.
                        ThreadProxy.Execute(_categoryBLL.CarmodelFindListByProductId, ProductId.Value, result =>
                        {
                            this.SetCurrentValue(IsLoadAttributeListProperty, false);
                            if (result.HasError)
                            {
                                MessageBoxHelper.ShowMessage(result.Error.Message);
                            }
                            else if (CarCascadeDatas == null)
                            {
                                this.SetCurrentValue(CarCascadeDatasProperty, result.Result as ReadOnlyCollection<CarCascadeData>);
                            }
                        });
                    }
                }
                else
                {
                    _carCascade.Visibility = Visibility.Collapsed;
                }

                // Raised before the attribute load. BindDatasCallback lowers it only for the
                // current version, and the car-model callback also lowers it when it completes.
                this.SetCurrentValue(IsLoadAttributeListProperty, true);

                // The current version, BLL, category, Properties and CaptureAttrMappings are
                // captured here. The worker therefore uses the values that were current when the
                // load started, not values read later.
                ThreadProxy.Execute(this.BindDatas, this._currentVersion, this._categoryBLL, categoryId, this.Properties, isRefresh, CaptureAttrMappings, this.BindDatasCallback);
            }
            else
            {
                // No category or no shop: shows the prompt, clears both attribute lists and ends
                // the loading state at once, without starting any work.
                this.SetCurrentValue(ErrorMessageProperty, "请先选择产品类目");
                this.SetCurrentValue(BasicAttributesProperty, null);
                this.SetCurrentValue(SkuAttributesProperty, null);
                this.SetCurrentValue(IsLoadAttributeListProperty, false);
            }
        }

        /// <summary>
        /// Worker for AsyncBindDatas. It returns null when superseded before starting, a ReturnData
        /// with lists on success, lists that are null when the BLL returns null, or the caught
        /// exception.
        /// </summary>
        private ReturnData BindDatas(Guid version, ProductCategoryBLL categoryBLL, long categoryId, ReadOnlyCollection<AliProductProperty> propertyList, bool isRefresh, MappingModel captureAttrMappings)
        {
            try
            {
                // Checked before the remote call, so a load that is already stale never fetches
                // attributes.
                if (this.CompareVersion(version))
                {
                    // Fetches through the cached _categoryBLL field, not through the categoryBLL
                    // parameter, which is only passed on to the recursive binding.
                    AliProductAttribute2[] attributes = _categoryBLL.GetProductAttributes(categoryId, isRefresh, true);
                    if (attributes != null)
                    {
                        var basicAttributes = new List<AliProductAttribute2>();
                        var skuAttributes = new List<AliProductAttribute2ForSku>();
                        foreach (AliProductAttribute2 attribute in attributes)
                        {
                            AliProductAttribute2ForSku skuAttribute = attribute as AliProductAttribute2ForSku;
                            if (skuAttribute != null)
                            {
                                // Insertion sort by Spec that keeps arrival order for equal keys.
                                // Specs arriving as 2, 1, 2 become [2], then [1,2] after breaking
                                // at i=0, then [1,2,2] because neither 2 < 1 nor 2 < 2, so i runs
                                // to 2.
                                int i = 0;
                                for (; i < skuAttributes.Count; i++)
                                {
                                    if (skuAttribute.Spec < skuAttributes[i].Spec)
                                    {
                                        break;
                                    }
                                }
                                skuAttributes.Insert(i, skuAttribute);
                            }
                            else
                            {
                                basicAttributes.Add(attribute);
                            }
                        }
                        // Binds saved Properties and mappings into the basic attributes only. SKU
                        // attributes are returned unbound.
                        this.BindDatas(version, categoryBLL, categoryId, propertyList, basicAttributes, isRefresh, captureAttrMappings);
                        return new ReturnData(version, basicAttributes, skuAttributes);
                    }
                    else
                    {
                        return new ReturnData(version, null, null);
                    }
                }
                else
                {
                    // A null result is ignored by BindDatasCallback, so the loading flag is left
                    // for the newer request to clear.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are returned rather than thrown, so BindDatasCallback can show the
                // message in ErrorMessage and clear the lists.
                return new ReturnData(version, ex);
            }
        }

        /// <summary>
        /// 子方法查询抓取数据映射关系
        /// </summary>
        /// <param name="version"></param>
        /// <param name="categoryBLL"></param>
        /// <param name="categoryId"></param>
        /// <param name="propertyList"></param>
        /// <param name="basicAttributes"></param>
        /// <param name="isRefresh"></param>
        /// <param name="captureAttrMappings"></param>
        private void BindDatas(Guid version, ProductCategoryBLL categoryBLL, long categoryId, ReadOnlyCollection<AliProductProperty> propertyList, IList<AliProductAttribute2> basicAttributes, bool isRefresh, MappingModel captureAttrMappings)
        {
            // Builds the list of selectable source attributes for this level. Each recursive call
            // builds its own list, starting with CaptureAttrMapping.DefaultItem.
            var sourceCategroyAttrs = new List<CaptureAttrMapping>();
            if (captureAttrMappings != null && captureAttrMappings.CaptureSourceAttr.IsEmptyAndGreaterThanZero())
            {
                sourceCategroyAttrs.Add(CaptureAttrMapping.DefaultItem);
                foreach (var item in captureAttrMappings.CaptureSourceAttr)
                {
                    // Source entries whose name fails IsEmpty are copied with their id, name and a
                    // new list of value mappings that keeps only each value's id and name. Entries
                    // with empty names are left out.
                    if(!item.SourceAttrName.IsEmpty())
                    sourceCategroyAttrs.Add(new CaptureAttrMapping()
                    {
                        SourceAttrName = item.SourceAttrName,
                        SourceAttrId = item.SourceAttrId,
                        CaptureAttrValueMappings = item.CaptureAttrValueMappings?.Select(s => { return new CaptureAttrValueMapping() { SourceAttrValueId = s.SourceAttrValueId, SourceAttrValueName= s.SourceAttrValueName }; })?.ToList()
                    });
                }
            }
            // One read-only list is shared by every attribute at this level through Mapping, so a
            // match claimed by one attribute can be seen by the next.
            var attrMappings = new ReadOnlyCollection<CaptureAttrMapping>(sourceCategroyAttrs);
            foreach (var attr in basicAttributes)
            {
                // Mapping runs for every attribute, even when there are no Properties to bind.
                Mapping(attr, captureAttrMappings, attrMappings);
                if (propertyList != null && propertyList.Count > 0)
                {
                    // Sub-attribute loading and unit selection happen only when Bind reports that
                    // it applied values from propertyList.
                    if (attr.Bind(propertyList))
                    {
                        switch (attr.AttributeShowTypeValue)
                        {
                            case AliProductAttributeShowTypes.ListBox:
                                {
                                    AliProductAttribute2ForListBox attrForListBox = (AliProductAttribute2ForListBox)attr;
                                    // A stale version ends this whole level at once. Attributes
                                    // after this one are neither mapped nor bound.
                                    if (this.CompareVersion(version))
                                    {
                                        // Fetches children only for a selected value that has
                                        // sub-attributes not yet loaded. It then binds them
                                        // recursively with the same version, so nested selections
                                        // are restored.
                                        if (attrForListBox.SelectedItem != null && attrForListBox.SelectedItem.HasSubAttr && !attrForListBox.SelectedItem.IsLoaded)
                                        {
                                            attrForListBox.SelectedItem.ChildAttributes = new ReadOnlyCollection<AliProductAttribute2>(categoryBLL.GetProductAttributes(categoryId, ProductAttributeHelper.GetPathList(attrForListBox.SelectedItem), isRefresh, true));
                                            this.BindDatas(version, categoryBLL, categoryId, propertyList, attrForListBox.SelectedItem.ChildAttributes, isRefresh, captureAttrMappings);
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }
                                    break;
                                }
                            case AliProductAttributeShowTypes.GroupTable:
                                {
                                    AliProductAttribute2ForGroupTable attrForGroupTable = (AliProductAttribute2ForGroupTable)attr;
                                    if (attrForGroupTable.SelectedItems != null)
                                    {
                                        foreach (var value in attrForGroupTable.SelectedItems)
                                        {
                                            // Version is checked before each selected value, so a
                                            // superseded load stops between the remote child
                                            // fetches.
                                            if (!this.CompareVersion(version))
                                            {
                                                return;
                                            }
                                            if (value.HasSubAttr)
                                            {
                                                // Every selected value with sub-attributes is
                                                // fetched again. There is no IsLoaded check here,
                                                // unlike the ListBox branch.
                                                value.ChildAttributes = new ReadOnlyCollection<AliProductAttribute2>(categoryBLL.GetProductAttributes(categoryId, ProductAttributeHelper.GetPathList(value), isRefresh, true));
                                                this.BindDatas(version, categoryBLL, categoryId, propertyList, value.ChildAttributes, isRefresh, captureAttrMappings);
                                            }
                                        }
                                    }
                                    break;
                                }
                            case AliProductAttributeShowTypes.Input:
                                {
                                    AliProductAttribute2ForInput attrForInput = (AliProductAttribute2ForInput)attr;

                                    // Unit selection applies only when some property carries this
                                    // input attribute's id.
                                    if ((propertyList.Contains(c => c.AttrId == attrForInput.Id)))
                                    {
                                        // Uses the first matching property. Its unit is trimmed
                                        // and lower-cased, so " KG " becomes "kg".
                                        string unit = propertyList.FirstOrDefault(c => c.AttrId == attrForInput.Id).AttrValueUnit?.Trim()?.ToLower();
                                        if (!string.IsNullOrWhiteSpace(unit) && attrForInput.Units != null)
                                        {
                                            // Matches unit names compared the same way, so "kg"
                                            // selects a unit named "Kg ". If nothing matches,
                                            // SelectedUnit is set to null.
                                            attrForInput.SelectedUnit = attrForInput.Units.Where(w => w.UnitName.Trim().ToLower() == unit).FirstOrDefault();
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// 查询抓取映射关系
        /// </summary>
        /// <param name="attr"></param>
        /// <param name="captureAttrMappings"></param>
        /// <param name="attrMappings"></param>
        private void Mapping(AliProductAttribute2 attr, MappingModel captureAttrMappings, ReadOnlyCollection<CaptureAttrMapping> attrMappings)
        {
            // Without a mapping model, or with a source list that fails IsEmptyAndGreaterThanZero,
            // attributes keep whatever CaptureMappingInfo they already had.
            if (captureAttrMappings != null && captureAttrMappings.CaptureSourceAttr.IsEmptyAndGreaterThanZero())
            {
                // Every mapped attribute gets a new info object, and all of them point at the same
                // shared attrMappings list.
                attr.CaptureMappingInfo = new CaptureMappingSingle();
                attr.CaptureMappingInfo.SourceCategroyAttrs = attrMappings;
                // An explicit mapping wins first. It matches on target id or on target name equal
                // to the attribute's DisplayName.
                var item = captureAttrMappings.CaptureAttrMappings?.FirstOrDefault(s => (s?.TargeAttrId == attr.Id || s?.TargeAttrName == attr.DisplayName));
                if (item == null)
                {
                    // Fallback auto-match. It takes the first entry with no target yet and no
                    // HasSelect, whose source name is not already explicitly mapped with a target
                    // name, and whose source name equals or contains the non-empty DisplayName.
                    // For example, a source named "Color Family" matches the attribute "Color".
                    item = attrMappings.FirstOrDefault(s => ((s.TargeAttrId == null && !attr.DisplayName.IsEmpty() && !s.HasSelect && (captureAttrMappings.CaptureAttrMappings == null || !captureAttrMappings.CaptureAttrMappings.Contains(p => p?.SourceAttrName == s.SourceAttrName && !p.TargeAttrName.IsEmpty() ))) && (s.SourceAttrName == attr.DisplayName || s.SourceAttrName.Contains(attr.DisplayName))));
                    if (item != null)
                    {
                        // Writing the target onto the shared entry makes its TargeAttrId non-null.
                        // Later attributes in the same list can then no longer claim it, so the
                        // first attribute to match wins.
                        item.TargeAttrId = attr.Id;
                        item.TargeAttrName = attr.DisplayName;
                    }
                }
                attr.CaptureMappingInfo.CaptureAttrMapping = item;
                // Checkbox attributes also get a target description listing every value's id and
                // Names text for value-level mapping.
                if (attr is AliProductAttribute2ForCheckBox)
                {
                    var checkBoxAttr = (AliProductAttribute2ForCheckBox)attr;
                    if (checkBoxAttr.CaptureMappingInfo != null)
                    {
                        checkBoxAttr.CaptureMappingInfo.TargeAttrs = new CaptureAttrMapping()
                        {
                            TargeAttrId = checkBoxAttr.Id,
                            TargeAttrName = checkBoxAttr.DisplayName,
                            CaptureAttrValueMappings = checkBoxAttr.Values?.Select(s => { return new CaptureAttrValueMapping() { TargeAttrValueId = s.Id, TargeAttrValueName = s.Names.ToString() }; })?.ToList()
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Runs with the ThreadProxyCallbackResult of BindDatas and publishes the outcome onto the
        /// dependency properties.
        /// </summary>
        private void BindDatasCallback(ThreadProxyCallbackResult result)
        {
            // A failure reported by ThreadProxy itself goes to a message box. In that case
            // ErrorMessage, the lists and the loading flag are left as they are.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error);
            }
            else
            {
                ReturnData data = (ReturnData)result.Result;
                // Null or stale results are dropped entirely, leaving the newer load to update the
                // control.
                if (data != null && this.CompareVersion(data.Version))
                {
                    if (data.Error == null)
                    {
                        //由于AliSKUProperty是根据Properties来显示的, 只要先赋值Properties, 再最后赋值BasicAttributes即可
                        if (data.BasicAttributes != null)
                        {
                            // Properties is rebuilt from the freshly bound attributes under the
                            // self-change guard, so this does not start another AsyncBindDatas.
                            this.ReadPropertiesProperty(data.BasicAttributes);
                        }

                        // Clears the error display, even when the BLL returned null and both lists
                        // end up null.
                        this.SetCurrentValue(ErrorMessageProperty, null);
                        this.SetCurrentValue(BasicAttributesProperty, data.BasicAttributes);
                        this.SetCurrentValue(SkuAttributesProperty, data.SkuAttributes);

                    }
                    else
                    {
                        // Error path: the exception message is shown in the errorMessage element
                        // and both lists are cleared. Clearing BasicAttributes also unsubscribes
                        // from the old attributes.
                        this.SetCurrentValue(ErrorMessageProperty, data.Error.Message);
                        this.SetCurrentValue(BasicAttributesProperty, null);
                        this.SetCurrentValue(SkuAttributesProperty, null);
                    }
                    // The loading state ends only for the current version.
                    this.SetCurrentValue(IsLoadAttributeListProperty, false);
                }
            }
        }

        /// <summary>
        /// Flattens every attribute's Read() output, in attribute order, into one list. A null
        /// collection yields an empty array, so Properties becomes empty rather than null.
        /// </summary>
        private IList<AliProductProperty> ReadDatas(ReadOnlyCollection<AliProductAttribute2> attributes)
        {
            if (attributes != null)
            {
                var properties = new List<AliProductProperty>();
                foreach (var attribute in attributes)
                {
                    properties.AddRange(attribute.Read());
                }
                return properties;
            }
            else
            {
                return new AliProductProperty[] { };
            }
        }
        #region IsLoadAttributeList

        /// <summary>
        /// Loading flag that AsyncBindDatas sets and the attribute and car-model callbacks clear.
        /// Its change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty IsLoadAttributeListProperty
            = DependencyProperty.Register(
                "IsLoadAttributeList", typeof(bool), typeof(ProductAttributeControl), new PropertyMetadata(false, onPropertyMetadata));

        public bool IsLoadAttributeList
        {
            get { return (bool)GetValue(IsLoadAttributeListProperty); }
            set { SetValue(IsLoadAttributeListProperty, value); }
        }


        private static void onPropertyMetadata(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region Brand

        public static readonly DependencyProperty BrandProperty
            = DependencyProperty.Register(
                "Brand", typeof(string), typeof(ProductAttributeControl), new PropertyMetadata(null, OnBrandChanged));

        public string Brand
        {
            get { return (string)GetValue(BrandProperty); }
            set { SetValue(BrandProperty, value); }
        }

        private static void OnBrandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        /// <summary>
        /// 加载子属性
        /// </summary>
        /// <param name="value"></param>
        public void LoadChildAttributes(AliProductAttributeValue2 value)
        {
            // On-demand loading of the children of one attribute value. Null values and values
            // already marked IsLoaded are skipped.
            if (value != null && !value.IsLoaded)
            {
                long categoryId = this.CategoryId;
                OnlineShop shop = this.CurrentShop;
                // Reads CategoryId and CurrentShop once, so the request uses a consistent pair. It
                // needs a shop, a positive category and a value that has sub-attributes.
                if (shop != null && categoryId > 0 && value.HasSubAttr)
                {
                    value.IsAttributesLoading = true;
                    // Uses a new BLL from the shop rather than _categoryBLL, with isRefresh false.
                    // The value travels as the callback Tag. No version is attached, so this
                    // result is applied even after a reload.
                    ThreadProxy.Execute(ProductCategoryBLL.CreateInstance(shop).GetProductAttributes, categoryId, ProductAttributeHelper.GetPathList(value), false, true, this.LoadChildAttributesCallback, value);
                }
            }
        }

        private void LoadChildAttributesCallback(ThreadProxyCallbackResult result)
        {

            // The Tag is the value passed by LoadChildAttributes.
            AliProductAttributeValue2 value = (AliProductAttributeValue2)result.Tag;

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                value.ChildAttributes = new ReadOnlyCollection<AliProductAttribute2>((AliProductAttribute2[])result.Result);
            }
            // Always cleared, on error as well as on success, so the value never stays in its
            // loading state.
            value.IsAttributesLoading = false;
        }


        /// <summary>
        /// Each read returns a new RelayCommand that reloads with isRefresh true.
        /// </summary>
        public ICommand RefreshAttribute
        {
            get
            {
                return new RelayCommand(this.RefreshAttributeExecuted);
            }
        }



        private void RefreshAttributeExecuted(object obj)
        {
            AsyncBindDatas(true);
        }
        /// <summary>
        /// 发布商品时当类目变化对属性进行刷新
        /// </summary>
        /// <param name="obj"></param>
        public void RefreshAttributeExecuted1(long obj)
        {
            // Builds a separate control instance from AppContext.CurrentShop and the given
            // category, and starts a refreshing load on that instance, not on this one.
            ProductAttributeControl control = new ProductAttributeControl() { CurrentShop = AppContext.CurrentShop, CategoryId = obj };
            control.AsyncBindDatas(true);
        }

        /// <summary>
        /// Clears the loading flag and stores car-model data only if none is set yet. It has the
        /// same logic as the inline callback in AsyncBindDatas.
        /// </summary>
        private void CarCascadeDatasCallback(ThreadProxyCallbackResult result)
        {
            this.SetCurrentValue(IsLoadAttributeListProperty, false);
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else if (CarCascadeDatas == null)
            {
                this.SetCurrentValue(CarCascadeDatasProperty, result.Result as ReadOnlyCollection<CarCascadeData>);
            }
        }

        /// <summary>
        /// 溢出事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Re-raises the wheel movement on scrollViewer as a new MouseWheel event. It keeps the
            // same device, timestamp and delta, with the sender as its source.
            MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            eventArg.RoutedEvent = MouseWheelEvent;
            eventArg.Source = sender;
            scrollViewer.RaiseEvent(eventArg);
        }


    }
}
