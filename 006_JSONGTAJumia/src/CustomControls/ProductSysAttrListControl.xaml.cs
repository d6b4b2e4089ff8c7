/*
 * Loads the system attributes of a product category in the background and splits them into one
 * variation attribute and a list of base attributes. Setting CategoryId or running
 * RefreshAttribute calls GetAttrs, whose callback fills SkuAttr and BaseAttributes. BaseAttributes
 * and Attrs are kept in step in both directions. Editing an attribute collects every value into
 * Attrs through GetProperties. A new Attrs or BaseAttributes value pushes the values back into
 * each attribute through a background SetProperties pass. The _isSetProperties flag keeps that
 * push from feeding straight back into Attrs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Jumia.CustomControls
{
    /// <summary>
    /// 系统属性，根据类目生成
    /// </summary>
    public partial class ProductSysAttrListControl : UserControl
    {
        #region 构造函数
        /// <summary>
        /// Initializes a new instance of the <see cref="T:JSON.GTA.Jumia.CustomControls.ProductSysAttrListControl" /> class.
        /// </summary>
        public ProductSysAttrListControl()
        {
            InitializeComponent();
            // AppContext.CurrentShop is read once here, so the category service stays bound to the
            // shop current when the control was created.
            _categoryBLL = ProductCategoryBLL.CreateInstance(AppContext.CurrentShop);
        }
        #endregion

        #region 服务
        private ProductCategoryBLL _categoryBLL;
        #endregion

        #region CategoryId
        /// <summary>
        /// Identifies the <see cref="P:JSON.GTA.Jumia.CustomControls.ProductSysAttrListControl.CategoryId" /> dependency property
        /// </summary>
        public static readonly DependencyProperty CategoryIdProperty =
            DependencyProperty.Register("CategoryId", typeof(long), typeof(ProductSysAttrListControl),
                new PropertyMetadata(0L, OnCategoryIdChanged));
        /// <summary>
        /// Gets or sets the CategoryId property
        /// </summary>
        public long CategoryId
        {
            get { return (long)GetValue(CategoryIdProperty); }
            set { SetValue(CategoryIdProperty, value); }
        }

        private static void OnCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSysAttrListControl)d).OnCategoryIdChanged((long)e.NewValue, (long)e.OldValue);
        }

        private void OnCategoryIdChanged(long newValue, long oldValue)
        {
            GetAttrs();
        }

        /// <summary>
        /// A CategoryId of zero or less starts no request and leaves SkuAttr and BaseAttributes as
        /// they were. The id is passed both as the argument and as the callback tag, so
        /// GetAttrsCallback can tell which request answered.
        /// </summary>
        private void GetAttrs()
        {
            var categoryId = this.CategoryId;
            if (categoryId > 0)
            {
                progressBar.IsShow = true;
                progressBar.Message = "正在加载系统属性数据...";
                ThreadProxy.Execute<long, ProductAttr[]>(_categoryBLL.GetAttrs, categoryId, GetAttrsCallback, categoryId);
            }
        }

        /// <summary>
        /// Callbacks can arrive out of order. The progress bar is hidden only when the tag matches
        /// the current CategoryId, and a result for any other id is ignored.
        /// </summary>
        private void GetAttrsCallback(ThreadProxyCallbackResult obj)
        {
            // The tag comes back as object; as long? unboxes the id into a nullable long, and a
            // missing tag gives null, which never equals CategoryId.
            var requestedCategoryId = obj.Tag as long?;
            if (requestedCategoryId != CategoryId)
            {
                return;
            }
            progressBar.IsShow = false;
            progressBar.Message = string.Empty;
            if (obj.HasError)
            {
                MessageBoxHelper.ShowMessage(obj.Error.Message);
                return;
            }
            // A null result is treated as an empty list, giving a null SkuAttr and an empty
            // BaseAttributes.
            var attrs = obj.Result as ProductAttr[];
            if (attrs == null)
            {
                attrs = new ProductAttr[0];
            }
            List<ProductAttr> baseAttrs = new List<ProductAttr>();
            ProductAttr skuAttr = null;
            foreach (var item in attrs)
            {
                // Only a SKU attribute labelled variation, size or color is kept, compared without
                // regard to case. Any other SKU attribute is dropped, and if several match, the
                // last one wins.
                if (item.IsSku)
                {
                    if (item.Label.ToUpper() == "VARIATION" || item.Label.ToUpper() == "SIZE" || item.Label.ToUpper() == "COLOR")
                    {
                        skuAttr = item;
                    }
                }
                else
                {
                    baseAttrs.Add(item);
                }
            }
            // SetCurrentValue changes the value without replacing a binding set on the property;
            // SkuAttr has no public setter. BaseAttributes always receives a new collection, so
            // OnAttrsChanged runs even when the contents are the same.
            this.SetCurrentValue(SkuAttrProperty, skuAttr);
            this.SetCurrentValue(BaseAttributesProperty, new ReadOnlyCollection<ProductAttr>(baseAttrs));
        }
        #endregion 属性

        #region SkuAttr
        /// <summary>
        /// Identifies the <see cref="P:JSON.GTA.Jumia.CustomControls.ProductSysAttrListControl.SkuAttr" /> dependency property
        /// </summary>
        public static readonly DependencyProperty SkuAttrProperty =
            DependencyProperty.Register("SkuAttr", typeof(ProductAttr), typeof(ProductSysAttrListControl)
            , new PropertyMetadata(null));
        /// <summary>
        /// Gets the SkuAttr property
        /// </summary>
        public ProductAttr SkuAttr
        {
            get { return (ProductAttr)GetValue(SkuAttrProperty); }
        }

        #endregion

        #region BaseAttributes
        /// <summary>
        /// Identifies the <see cref="P:JSON.GTA.Jumia.CustomControls.ProductSysAttrListControl.BaseAttributes" /> dependency property
        /// </summary>
        public static readonly DependencyProperty BaseAttributesProperty =
            DependencyProperty.Register("BaseAttributes", typeof(ReadOnlyCollection<ProductAttr>), typeof(ProductSysAttrListControl),
                new PropertyMetadata(OnAttrsChanged));

        /// <summary>
        /// Gets or sets the BaseAttributes property.
        /// </summary>
        public ReadOnlyCollection<ProductAttr> BaseAttributes
        {
            get { return (ReadOnlyCollection<ProductAttr>)GetValue(BaseAttributesProperty); }
            set { SetValue(BaseAttributesProperty, value); }
        }

        private static void OnAttrsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSysAttrListControl)d).OnAttrsChanged((ReadOnlyCollection<ProductAttr>)e.NewValue, (ReadOnlyCollection<ProductAttr>)e.OldValue);
        }
        /// <summary>
        /// True while a background SetProperties pass runs. Value changes reported meanwhile are
        /// ignored, so the push into the attributes is not read back into Attrs and started again.
        /// </summary>
        bool _isSetProperties = false;
        /// <summary>
        /// Handlers move from the old attributes to the new ones, so edits on replaced attributes
        /// no longer update Attrs. The current Attrs are then pushed into the new list.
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
            itemsControl.ItemsSource = newValue;
            SetProperties();
        }

        /// <summary>
        /// When raised off the UI thread, the handler re-runs itself synchronously through the
        /// dispatcher, because GetProperties reads and sets dependency properties that only the
        /// owning thread may access.
        /// </summary>
        private void Attr_ValueChanged(object sender, ProductAttrChangedEventArgs e)
        {
            if (!_isSetProperties)
            {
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
        /// Builds a new array on each call, so Attrs always changes and OnSysPropertiesChanged
        /// pushes the collected values back through SetProperties.
        /// </summary>
        private void GetProperties()
        {
            List<JumiaAttribute> jumiaAttributes = new List<JumiaAttribute>();
            foreach (var attr in BaseAttributes)
            {
                jumiaAttributes.AddRange(attr.GetProperties());
            }
            SetCurrentValue(AttrsProperty, jumiaAttributes.ToArray());
        }
        #endregion

        #region Attrs
        /// <summary>
        /// Identifies the <see cref="P:JSON.GTA.Jumia.CustomControls.ProductSysAttrListControl.Attrs" /> dependency property
        /// </summary>
        public static readonly DependencyProperty AttrsProperty =
            DependencyProperty.Register("Attrs", typeof(IEnumerable<JumiaAttribute>), typeof(ProductSysAttrListControl),
                new PropertyMetadata(OnSysPropertiesChanged));

        /// <summary>
        /// Gets or sets the Attrs property.
        /// </summary>
        public IEnumerable<JumiaAttribute> Attrs
        {
            get { return (IEnumerable<JumiaAttribute>)GetValue(AttrsProperty); }
            set { SetValue(AttrsProperty, value); }
        }

        private static void OnSysPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSysAttrListControl)d).OnSysPropertiesChanged((JumiaAttribute[])e.NewValue, (JumiaAttribute[])e.OldValue);
        }

        /// <summary>
        /// Runs for any new Attrs value, whether it was set from outside or by GetProperties.
        /// </summary>
        private void OnSysPropertiesChanged(JumiaAttribute[] newValue, JumiaAttribute[] oldValue)
        {
            SetProperties();
        }

        /// <summary>
        /// CategoryId, Attrs and BaseAttributes are read here on the UI thread and passed in,
        /// because the worker thread may not read dependency properties.
        /// </summary>
        private void SetProperties()
        {
            _isSetProperties = true;
            progressBar2.IsShow = true;
            ThreadProxy.Execute<long, IEnumerable<JumiaAttribute>, ReadOnlyCollection<ProductAttr>>(
                SetProperties, CategoryId, Attrs, BaseAttributes, SetPropertiesCallback, null);
        }
        /// <summary>
        /// Execution方法，执行SetProperties异步线程代码
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="properties"></param>
        /// <param name="attrs"></param>
        private void SetProperties(long categoryId, IEnumerable<JumiaAttribute> properties, IList<ProductAttr> attrs)
        {
            // Nothing is applied without a positive category, a non-empty attribute list and a
            // non-null value list; the callback still resets the flag either way.
            if (categoryId > 0 && attrs != null && attrs.Count > 0 && properties != null)
            {
                foreach (var attr in attrs)
                {
                    attr.SetProperties(properties);
                }
            }
        }

        /// <summary>
        /// Clears the flag set by SetProperties and hides its progress bar. Errors are shown with
        /// their full text rather than only the message.
        /// </summary>
        private void SetPropertiesCallback(ThreadProxyCallbackResult result)
        {
            _isSetProperties = false;
            progressBar2.IsShow = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.ToString());
            }
        }
        #endregion

        #region RefreshAttribute
        /// <summary>
        /// Gets the RefreshAttribute command.
        /// </summary>
        public ICommand RefreshAttribute
        {
            // A new command object is returned on each read; executing it reloads the attributes
            // for the current CategoryId.
            get { return new RelayCommand(RefreshAttributeExecuted); }
        }

        private void RefreshAttributeExecuted(object obj)
        {
            GetAttrs();
        }
        #endregion
    }
}
