/*
 * Shows the system attributes of a product category and keeps them in sync with a flat attribute
 * list. When CategoryId changes, the category's attribute definitions load in the background and
 * are stored in BaseAttributes. That store subscribes to their ValueChanged events, binds them to
 * itemsControl, and applies the current Attrs values to them in a second background pass. User
 * edits go the other way: the definitions' values are collected into a new Attrs array. The
 * _isSetProperties flag stops these two directions from triggering each other while a pass runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using JSON.GTA.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Commands;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Utilities;


namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// ProductSysAttrListControlNew.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSysAttrListControlNew : UserControl
    {
        private readonly ProductCategoryBLL _categoryBLL;
        private Guid _currentVersion;
        /// <summary>
        /// True while values are being pushed into the definitions. Attrs changes and ValueChanged
        /// events are ignored while it is set.
        /// </summary>
        private bool _isSetProperties;
        public ProductSysAttrListControlNew()
        {
            // The category BLL is bound to the shop that is current when the control is
            // constructed.
            this._categoryBLL = _categoryBLL = ProductCategoryBLL.CreateInstance(JSON.GTA.AppContext.CurrentShop);
            InitializeComponent();
        }

        /// <summary>
        /// The default is 0, which loads nothing. Any change triggers a non-refresh load.
        /// </summary>
        public static readonly DependencyProperty CategoryIdProperty = DependencyProperty.Register("CategoryId", typeof(long), typeof(ProductSysAttrListControlNew), new PropertyMetadata((long)0, OnCategoryIdChanged));
        public long CategoryId
        {
            get { return (long)GetValue(CategoryIdProperty); }
            set { SetValue(CategoryIdProperty, value); }
        }
        /// <summary>
        /// The default is false.
        /// </summary>
        public static readonly DependencyProperty IsSuppSizechartProperty = DependencyProperty.Register("IsSuppSizechart", typeof(bool), typeof(ProductSysAttrListControlNew), new PropertyMetadata(false));
        public bool IsSuppSizechart
        {
            get { return (bool)GetValue(IsSuppSizechartProperty); }
            set { SetValue(IsSuppSizechartProperty, value); }
        }
        private static void OnCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSysAttrListControlNew)d).OnCategoryIdChanged((long)e.NewValue, (long)e.OldValue);
        }
        private void OnCategoryIdChanged(long newValue, long oldValue)
        {
            GetAttrs(false);
        }

        public static readonly DependencyProperty IsLoadAttributeListProperty = DependencyProperty.Register("IsLoadAttributeList", typeof(bool), typeof(ProductSysAttrListControlNew), new PropertyMetadata(false));
        public bool IsLoadAttributeList
        {
            get { return (bool)GetValue(IsLoadAttributeListProperty); }
            set { SetValue(IsLoadAttributeListProperty, value); }
        }
        /// <summary>
        /// 获取属性列表信息
        /// </summary>
        private void GetAttrs(bool isRefresh = false)
        {
            // CategoryId is read once and used both as the load argument and as the callback
            // token. A value of 0 or less starts no load and leaves BaseAttributes as it was.
            var categoryId = CategoryId;
            if (categoryId > 0)
            {
                this.progressBar.IsShow = true;
                this.progressBar.Message = "正在加载系统属性...";
                // GetAttrs runs with categoryId and isRefresh, and GetAttrsCallback receives
                // categoryId back as its Tag.
                ThreadProxy.Execute(_categoryBLL.GetAttrs, categoryId, isRefresh, GetAttrsCallback, categoryId);
            }
        }
        private void AsyncBindDatas(bool isRefresh)
        {
            // A new version Guid is stored, and the reload always passes true for refresh,
            // whatever the argument.
            _currentVersion = Guid.NewGuid();
            GetAttrs(true);
        }
        private void GetAttrsCallback(ThreadProxyCallbackResult callbackResult)
        {
            // Example: the category switches from 5 to 8 while 5 is still loading. The callback
            // for 5 has token 5, not 8, so it returns and the bar stays shown for 8's load.
            var token = callbackResult.Tag as long?;
            // The busy indicator is hidden only for a result matching the current category. A
            // result from an earlier category is ignored.
            if (token == this.CategoryId)
            {
                this.progressBar.IsShow = false;
            }
            else
            {
                return;
            }
            if (callbackResult.HasError)
            {
                MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                return;
            }
            var attributes = callbackResult.Result as ProductAttr[];
            // A null result becomes an empty array. Setting the property then fires
            // OnAttrsChanged, which binds the list and applies Attrs.
            if (attributes == null) { attributes = new ProductAttr[0]; }
            this.SetCurrentValue(BaseAttributesProperty, new ReadOnlyCollection<ProductAttr>(attributes));
        }

        public static readonly DependencyProperty AttrsProperty = DependencyProperty.Register("Attrs", typeof(IEnumerable<ShopeeAttribute>), typeof(ProductSysAttrListControlNew), new PropertyMetadata(null, OnSysPropertiesChanged));
        public IEnumerable<ShopeeAttribute> Attrs
        {
            get { return (IEnumerable<ShopeeAttribute>)GetValue(AttrsProperty); }
            set { SetValue(AttrsProperty, value); }
        }
        /// <summary>
        /// The direct cast means Attrs must hold a ShopeeAttribute array or null; any other
        /// sequence throws InvalidCastException here.
        /// </summary>
        private static void OnSysPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSysAttrListControlNew)d).OnSysPropertiesChanged((ShopeeAttribute[])e.NewValue, (ShopeeAttribute[])e.OldValue);
        }
        private void OnSysPropertiesChanged(ShopeeAttribute[] newValue, ShopeeAttribute[] oldValue)
        {
            // Values written by this control during a pass are skipped, so collecting values does
            // not start another apply pass.
            if (!_isSetProperties)
            {
                SetProperties();
            }
        }

        public static readonly DependencyProperty BaseAttributesProperty = DependencyProperty.Register("BaseAttributes", typeof(ReadOnlyCollection<ProductAttr>), typeof(ProductSysAttrListControlNew), new PropertyMetadata(OnAttrsChanged));
        public ReadOnlyCollection<ProductAttr> BaseAttributes
        {
            get { return (ReadOnlyCollection<ProductAttr>)GetValue(BaseAttributesProperty); }
            set { SetValue(BaseAttributesProperty, value); }
        }
        /// <summary>
        /// The direct casts require ReadOnlyCollection values, which is what GetAttrsCallback
        /// stores.
        /// </summary>
        private static void OnAttrsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSysAttrListControlNew)d).OnAttrsChanged((ReadOnlyCollection<ProductAttr>)e.NewValue, (ReadOnlyCollection<ProductAttr>)e.OldValue);
        }
        private void OnAttrsChanged(ReadOnlyCollection<ProductAttr> newValue, ReadOnlyCollection<ProductAttr> oldValue)
        {
            // Handlers move from the old definitions to the new ones, so replaced definitions no
            // longer push values into Attrs.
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
            this.itemsControl.ItemsSource = newValue;
            // The new definitions start blank, so the current Attrs values are applied to them
            // straight after binding.
            this.SetProperties();
        }
        private void Attr_ValueChanged(object sender, ProductAttrChangedEventArgs e)
        {
            if (!_isSetProperties)
            {
                // ValueChanged may arrive off the UI thread. In that case the handler re-invokes
                // itself synchronously through the Dispatcher and checks the flag again there.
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
        private void GetProperties()
        {
            var properties = new List<ShopeeAttribute>();
            // Values are collected only when BaseAttributes passes IsEmptyAndGreaterThanZero;
            // otherwise Attrs becomes an empty array.
            if (BaseAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in BaseAttributes)
                {
                    properties.AddRange(item.GetProperties());
                }
            }
            // After an edit, the flag is clear when this array reaches OnSysPropertiesChanged, so
            // the values are also applied back to the definitions in a background pass.
            this.SetCurrentValue(AttrsProperty, properties.ToArray());
        }

        public ICommand RefreshAttribute
        {
            // Each read returns a new RelayCommand that forces a refresh load of the current
            // category.
            get { return new RelayCommand(RefreshAttributeExecuted); }
        }

        private void RefreshAttributeExecuted(Object obj)
        {
            this.AsyncBindDatas(true);
        }
        private void SetProperties()
        {
            // The flag is set before the work starts so that ValueChanged events raised while
            // applying values are ignored.
            _isSetProperties = true;
            this.progressBar2.IsShow = true;
            // CategoryId, Attrs and BaseAttributes are read here on the UI thread and handed to
            // the background overload. The callback gets a null tag.
            ThreadProxy.Execute<long, IEnumerable<ShopeeAttribute>, ReadOnlyCollection<ProductAttr>, ShopeeAttribute[]>(SetProperties, CategoryId, Attrs, BaseAttributes, SetPropertiesCallback, null);
        }
        private ShopeeAttribute[] SetProperties(long categoryId, IEnumerable<ShopeeAttribute> properties, IList<ProductAttr> attrs)
        {
            // This needs a positive category, non-empty definitions and non-null values; otherwise
            // it returns an empty array. Each definition receives the whole value list.
            if (categoryId > 0 && attrs != null && attrs.Count > 0 && properties != null)
            {
                foreach (var item in attrs)
                {
                    item.SetProperties(properties);
                }
                return properties.ToArray();
            }
            return new ShopeeAttribute[0];
        }
        private void SetPropertiesCallback(ThreadProxyCallbackResult result)
        {
            // The flag is cleared before anything else so that later edits flow again, even after
            // an error.
            _isSetProperties = false;
            this.progressBar2.IsShow = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.ToString());
                return;
            }
            if ((result.Result as ShopeeAttribute[]).IsEmptyAndGreaterThanZero())
            {
                // The definitions' values are re-collected into Attrs with the flag set, so that
                // write does not schedule another apply pass.
                _isSetProperties = true;
                this.GetProperties();
                _isSetProperties = false;
            }
        }
    }
}
