/*
 * A user control for choosing a product category. When SelectedCategoryId changes, it resolves a
 * category object and makes it the combo box's selection. Picking in the combo box or in the
 * selection dialog writes the id and name back through SetCurrentValue, and a changed id runs the
 * same resolve-and-select path again. OnlineShop picks which shop's BLL instances do the lookups.
 */
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.Views;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// Interaction logic for ProductcCassification.xaml
    /// </summary>
    public partial class ProductcCassification : UserControl
    {
        /// <summary>
        /// The default must be the long literal 0L, because WPF rejects a default whose type
        /// differs from the registered long type.
        /// </summary>
        public static readonly DependencyProperty SelectedCategoryIdProperty = DependencyProperty.Register("SelectedCategoryId", typeof(long), typeof(ProductcCassification), new PropertyMetadata(0L, OnSelectedCategoryIdChanged));
        /// <summary>
        /// Both BLL fields are recreated from the current OnlineShop on every id change rather than
        /// once in the constructor.
        /// </summary>
        ProductCategoryBLL _categoryBLL;//产品分类BLL
        ProductBLL _productBLL;//拉达产品BLL
        /// <summary>
        /// 构造函数
        /// </summary>
        public ProductcCassification()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return title.Text; }
            set { title.Text = value; }
        }

        public long SelectedCategoryId
        {
            get { return (long)GetValue(SelectedCategoryIdProperty); }
            set
            {
                SetValue(SelectedCategoryIdProperty, value);
            }
        }
        /// <summary>
        /// 产品
        /// </summary>
        public static readonly DependencyProperty ProductProperty = DependencyProperty.Register("Product", typeof(LazadaProduct), typeof(ProductcCassification), new PropertyMetadata(OnProductChanged));

        /// <summary>
        /// 类目产品
        /// </summary>
        public LazadaProduct Product
        {
            get
            {
                return (LazadaProduct)GetValue(ProductProperty);
            }
            set
            {
                SetValue(ProductProperty, value);
            }
        }

        /// <summary>
        /// Clears the combo box's search text whenever a product is assigned.
        /// </summary>
        private static void OnProductChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductcCassification).categoryList.SearchText = "";
        }

        /// <summary>
        /// 类目名字
        /// </summary>
        public static readonly DependencyProperty CategoryNameProperty = DependencyProperty.Register("CategoryName", typeof(string), typeof(ProductcCassification), new PropertyMetadata(null));

        /// <summary>
        /// 类目名字
        /// </summary>
        public string CategoryName
        {
            get
            {
                return (string)GetValue(CategoryNameProperty);
            }
            set
            {
                SetValue(CategoryNameProperty, value);
            }
        }

        private static void OnSelectedCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductcCassification).OnSelectedCategoryIdChanged();
        }

        /// <summary>
        /// 店铺依赖属性
        /// </summary>   
        public static readonly DependencyProperty OnlineShopProperty = DependencyProperty.Register("OnlineShop", typeof(OnlineShop), typeof(ProductcCassification), new PropertyMetadata(AppContext.CurrentShop));
        /// <summary>
        /// 平台店铺
        /// </summary>
        public OnlineShop OnlineShop
        {
            // Unless set, returns the default read from AppContext.CurrentShop once, when the
            // static field was initialized, not the shop current at read time.
            get { return (OnlineShop)GetValue(OnlineShopProperty); }
            set { SetValue(OnlineShopProperty, value); }
        }

        /// <summary>
        /// Resolves the category in three steps: the product BLL's used list, then the category BLL
        /// lookup, then a placeholder named as unknown.
        /// </summary>
        void OnSelectedCategoryIdChanged()
        {
            _categoryBLL = ProductCategoryBLL.CreateInstance(OnlineShop);
            _productBLL = ProductBLL.CreateInstance(OnlineShop);
            var categoryId = SelectedCategoryId;
            if (categoryId > 0)
            {
                LazadaProductCategory category = null;
                category = _productBLL.UsedProductCategoryList?.FirstOrDefault(o => o.CategoryId == categoryId);
                if (category == null)
                {
                    category = _categoryBLL.SelectCategory(categoryId)?.FirstOrDefault();
                }
                if (category == null)
                {
                    // The placeholder keeps the requested id, so the control still selects an
                    // entry that carries that id.
                    category = new LazadaProductCategory() { CategoryName = "未知类目", CategoryId = categoryId };
                }
                // Makes sure the used list holds the category, creating the list if needed, before
                // it becomes the selected item.
                if (_productBLL.UsedProductCategoryList?.FirstOrDefault(o => o.CategoryId == category.CategoryId) == null)
                {
                    if (_productBLL.UsedProductCategoryList == null)
                        _productBLL.UsedProductCategoryList = new System.Collections.ObjectModel.ObservableCollection<LazadaProductCategory>();
                    _productBLL.UsedProductCategoryList?.Add(category);
                }
                categoryList.DataContext = _productBLL;
                // Setting SelectedItem raises categoryList_SelectionChanged, which writes the same
                // id back. For example, id 123 selects the category, and the handler sets 123
                // again. The value is unchanged, so no further change callback fires.
                categoryList.SelectedItem = category;
                categoryList.SearchText = "";
            }
            else
            {
                // Zero or a negative id clears the selection but still points the combo box at the
                // BLL.
                categoryList.DataContext = _productBLL;
                categoryList.SelectedItem = null;
            }
        }
        
        /// <summary>
        /// 选择更多类目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectMoreCategory_Click(object sender, RoutedEventArgs e)
        {
            SelectProductCategory win = new SelectProductCategory(this.OnlineShop);
            win.Owner = Window.GetWindow(this);
            win.SelectedItem = this.categoryList.SelectedItem as LazadaProductCategory;
            if (win.ShowDialog() == true)
            {
                // SetCurrentValue keeps any binding on these properties in place. It runs
                // OnSelectedCategoryIdChanged only when the chosen id differs from the current
                // one.
                this.SetCurrentValue(SelectedCategoryIdProperty, win.SelectedItem.CategoryId);
                this.SetCurrentValue(CategoryNameProperty, win.SelectedItem.CategoryName);
            }
        }
        /// <summary>
        /// 选中后修改值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void categoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any exception raised while writing back the selection is discarded.
            try
            {
                var category = (sender as ComboBox).SelectedItem as LazadaProductCategory;
                // A null selection, such as the one set when the id is zero or less, leaves the id
                // and name as they are.
                if (category != null)
                {
                    this.SetCurrentValue(SelectedCategoryIdProperty, category.CategoryId);
                    this.SetCurrentValue(CategoryNameProperty, category.CategoryName);
                }
            }
            catch { }
        }
    }
}
