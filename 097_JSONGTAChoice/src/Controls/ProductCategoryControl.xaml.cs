/*
 * A WPF user control for choosing a product category for an online shop, and for keeping the
 * chosen category in step with the properties bound to it. Setting CurrentShop builds a ProductBLL
 * for that shop and makes it the DataContext of categoryList. The lookups run against that
 * object's used-category list, so an id that arrives before the shop resolves only to a
 * placeholder. SelectedCategoryId, SelectedCategory and the list's selected item feed each other:
 * a change on one side updates the others. Those updates use SetCurrentValue, so bindings on these
 * properties stay in place.
 */
namespace JSON.GTA.Choice.Controls
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    using Ali.Entity;
    using BLL;
    using ControlLibrary;
    using JSON.GTA.Entity;
    using JSON.GTA.Choice.Views;

    /// <summary>
    /// ProductCategoryControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductCategoryControl : UserControl
    {
        /// <summary>
        /// Null until a non-null CurrentShop arrives; its UsedProductCategoryList is both the
        /// list's data and the store searched by FindCategory and AddOrReplaceUsedCategory.
        /// </summary>
        private ProductBLL _productBLL;
        #region 构造方法 public ProductCategoryControl()
        /// <summary>
        /// 初始化 <see cref="ProductCategoryControl"/> 类的新实例。
        /// </summary>
        public ProductCategoryControl()
        {
            InitializeComponent();
        }
        #endregion

        #region 标题 public string Title
        public string Title
        {
            // Title has no storage of its own; it reads and writes the text of the title element
            // directly.
            get { return title.Text; }
            set { title.Text = value; }
        }
        #endregion

        #region 当前店铺信息 CurrentShop 依赖属性
        /// <summary>
        /// 当前店铺信息 Current Shop info
        /// </summary>
        public OnlineShop CurrentShop
        {
            get { return (OnlineShop)GetValue(CurrentShopProperty); }
            set { SetValue(CurrentShopProperty, value); }
        }

        /// <summary>
        /// CurrentShop DependencyProperty
        /// </summary>
        public static readonly DependencyProperty CurrentShopProperty =
            DependencyProperty.Register(
            "CurrentShop", typeof(OnlineShop), typeof(ProductCategoryControl), new PropertyMetadata(null, OnCurrentShopChanged));

        private static void OnCurrentShopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductCategoryControl control = (ProductCategoryControl)d;
            control.OnCurrentShop();
        }

        /// <summary>
        /// Runs on every CurrentShop change and replaces the business object outright, clearing it
        /// to null when the shop is null. A SelectedCategoryId already set is not looked up again
        /// against the new shop.
        /// </summary>
        private void OnCurrentShop()
        {
            OnlineShop shop = CurrentShop;
            if (shop != null)
            {
                _productBLL = ProductBLL.CreateInstance(shop);
            }
            else
            {
                _productBLL = null;
            }
            this.categoryList.DataContext = _productBLL;
        }
        #endregion

        #region 选中类目 SelectedCategoryName 依赖属性
        /// <summary>
        /// 选中类目 SelectedCategoryName DependencyProperty
        /// </summary>
        public string SelectedCategoryName
        {
            get { return (string)GetValue(SelectedCategoryNameProperty); }
            set { SetValue(SelectedCategoryNameProperty, value); }
        }

        /// <summary>
        /// SelectedCategoryName DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectedCategoryNameProperty =
            DependencyProperty.Register(
            "SelectedCategoryName", typeof(string), typeof(ProductCategoryControl), new PropertyMetadata(null));
        #endregion

        #region 选中类目Id SelectedCategoryId 依赖属性
        /// <summary>
        /// 选中类目 SelectedCategoryId DependencyProperty
        /// </summary>
        public long SelectedCategoryId
        {
            get { return (long)GetValue(SelectedCategoryIdProperty); }
            set { SetValue(SelectedCategoryIdProperty, value); }
        }

        /// <summary>
        /// SelectedCategoryId DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectedCategoryIdProperty =
            DependencyProperty.Register(
            "SelectedCategoryId", 
            typeof(long), 
            typeof(ProductCategoryControl),
            new PropertyMetadata(0L, OnSelectedCategoryIdChanged));

        private static void OnSelectedCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductCategoryControl control = (ProductCategoryControl)d;
            control.OnSelectedCategoryIdChanged();
        }

        /// <summary>
        /// Resolves the id in three steps. It first searches the used list, then the shop's local
        /// leaf categories, and finally falls back to a placeholder. For example, id 123 missing
        /// from both gives a leaf category with ID 123 and the unknown names. A category not found
        /// in the used list is added to it, so the list can hold and select it. An id of 0 or less
        /// clears the selection, which makes categoryList_SelectionChanged reset the other
        /// properties.
        /// </summary>
        private void OnSelectedCategoryIdChanged()
        {
            long categoryId = this.SelectedCategoryId;
            if (categoryId > 0)
            {
                AliProductCategory category = FindCategory(categoryId);
                if (category == null)
                {
                    // This if has no braces and guards only the next statement; the null check
                    // below runs either way.
                    if(this._productBLL != null && this._productBLL.ProductCategoryBLL != null)
                    category = this._productBLL.ProductCategoryBLL.GetLocalLeafCategoryById(categoryId);

                    if (category == null)
                    {
                        category = new AliProductCategory { ID = categoryId, Isleaf = true, Names = AliProductCategory.UnkownNames };
                    }
                    AddOrReplaceUsedCategory(category);                    
                }
                categoryList.SelectedItem = category;
                // Here category is never null because of the placeholder, so the name always comes
                // from CnName.
                this.SetCurrentValue(SelectedCategoryNameProperty, category == null ? null : category.CnName);
                // A selection made by id clears the search box, whose text is used by the list
                // filter.
                searchTxt.Text = "";
            }
            else
            {
                categoryList.SelectedItem = null;
            }
        }
        #endregion

        #region 提示Item NameItems 依赖属性
        public List<string> NameItems
        {
            get { return (List<string>)GetValue(NameItemsProperty); }
            set { SetValue(NameItemsProperty, value); }
        }

        // Using a DependencyProperty as the backing store for NameItems.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty NameItemsProperty =
            DependencyProperty.Register("NameItems", typeof(List<string>), typeof(ProductCategoryControl), new PropertyMetadata(null));
        #endregion

        #region 选中节点 SelectedCategory 依赖属性
        /// <summary>
        /// 选中节点 SelectedCategory DependencyProperty
        /// </summary>
        public AliProductCategory SelectedCategory
        {
            get { return (AliProductCategory)GetValue(SelectedCategoryProperty); }
            set { SetValue(SelectedCategoryProperty, value); }
        }

        /// <summary>
        /// SelectedCategory DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectedCategoryProperty =
            DependencyProperty.Register(
            "SelectedCategory", typeof(AliProductCategory), typeof(ProductCategoryControl), new PropertyMetadata(null, OnSelectedCategoryChanged));

        /// <summary>
        /// The check compares references, so the category is added and selected only when the list
        /// is not already showing that exact object. When categoryList_SelectionChanged writes back
        /// the category the list already holds, nothing happens, so the two handlers do not loop.
        /// </summary>
        private static void OnSelectedCategoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductCategoryControl control = (ProductCategoryControl)d;
            AliProductCategory category = (AliProductCategory)e.NewValue;
            if (category != null)
            {
                if (control.categoryList.SelectedItem != category)
                {
                    control.AddOrReplaceUsedCategory(category);
                    control.categoryList.SelectedItem = category;
                }
            }
            else
            {
                control.categoryList.SelectedItem = null;
            }
        }
        #endregion

        #region 添加或替换使用过的类目 private void AddOrReplaceUsedCategory(AliProductCategory category)
        /// <summary>
        /// 添加或替换使用过的类目
        /// </summary>
        /// <param name="category">需要添加的类目</param>
        private void AddOrReplaceUsedCategory(AliProductCategory category)
        {
            // Does nothing before a shop is set. Entries are inserted or replaced according to
            // AliProductCategory.Compare, so one category does not build up duplicates.
            if (this._productBLL!= null && this._productBLL.UsedProductCategoryList != null)
            {
                this._productBLL.UsedProductCategoryList.InsertOrReplaceForThread(category, AliProductCategory.Compare);
            }
        } 
        #endregion

        #region 查找使用过的类目 private AliProductCategory FindCategory(long categoryId)

        /// <summary>
        /// Matches by ID only and returns null when there is no business object or list.
        /// </summary>
        private AliProductCategory FindCategory(long categoryId)
        {
            if (this._productBLL != null && this._productBLL.UsedProductCategoryList != null)
            {
                return this._productBLL.UsedProductCategoryList.FirstOrDefaultForThread(c => c.ID == categoryId);
            }
            return null;
        }
        #endregion

        #region private void SelectMoreCategory_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// 选择更多类目
        /// </summary>
        private void SelectMoreCategory_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.SelectMoreCategory, null);

            // The dialog opens with the current selection and belongs to the enclosing window.
            SelectProductCategory view = new SelectProductCategory(CurrentShop);
            view.Owner = Window.GetWindow(this);
            view.SelectedItem = categoryList.SelectedItem as AliProductCategory;

            bool? isOk = view.ShowDialog();
            // ShowDialog returns true only on confirmation; false or null leaves every property
            // untouched.
            if (isOk == true)
            {
                AddOrReplaceUsedCategory(view.SelectedItem);
                // Setting the id fires OnSelectedCategoryIdChanged. That finds the category just
                // added in the used list and selects it in categoryList.
                SetCurrentValueSelectedCategoryIdProperty(view.SelectedItem);
            }
            view = null;
        } 
        #endregion

        /// <summary>
        /// Pushes the list's selection out to the properties. When the selection is cleared, the id
        /// becomes 0 and the name, SelectedCategory, NameItems and txt are emptied.
        /// </summary>
        private void categoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (categoryList.SelectedItem == null)
            {
                SetCurrentValueSelectedCategoryIdProperty(null);
                SetCurrentValue(SelectedCategoryProperty, null);
                SetCurrentValue(NameItemsProperty, null);
                txt.Text = null;
            }
            else
            {
                AliProductCategory category = (AliProductCategory)categoryList.SelectedItem;
                // Each property is written only when it differs, which avoids running its change
                // callback again for the same value.
                if (SelectedCategoryId != category.ID)
                {
                    SetCurrentValueSelectedCategoryIdProperty(category);
                }
                if (SelectedCategory != category)
                {
                    SetCurrentValue(SelectedCategoryProperty, category);
                }
                txt.Text = category.CnName;
            }
        }

        /// <summary>
        /// 给 SelectedCategoryId 和 SelectedCategoryName 赋当前值
        /// </summary>
        /// <param name="category">类目，为空时清除</param>
        public void SetCurrentValueSelectedCategoryIdProperty(AliProductCategory category)
        {
            // 0 stands for "no category", matching the "greater than 0" test in
            // OnSelectedCategoryIdChanged.
            if (category == null)
            {
                SetCurrentValue(SelectedCategoryIdProperty,0L);
                SetCurrentValue(SelectedCategoryNameProperty, null);
            }
            else
            {
                SetCurrentValue(SelectedCategoryIdProperty, category.ID);
                SetCurrentValue(SelectedCategoryNameProperty, category.CnName);
            }
        }
        
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Replaces the view's filter on each keystroke; assigning it makes the list
            // re-evaluate every item. An item stays visible when its IFilter.IsMatch accepts the
            // current text of searchTxt.
            categoryList.Items.Filter = delegate(object item)
                {
                    return (item as IFilter).IsMatch(searchTxt.Text);
                };
        }
    }
}
