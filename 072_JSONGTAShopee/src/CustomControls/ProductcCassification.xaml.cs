/*
 * User control that picks one product category for a shop and exposes it through
 * SelectedCategoryId. Every change of that id, whether from a binding, the combo box or the
 * dialog, runs OnSelectedCategoryIdChanged. That method resolves the id to a ProductCategory,
 * makes sure it is in the ProductBLL's used-category list and selects it in categoryList. WPF only
 * raises the change callback for a different value, so the combo box writing the id back stops
 * after one round trip.
 */
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Views;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// 商品分类
    /// </summary>
    public partial class ProductcCassification : UserControl
    {
        /// <summary>
        /// Both BLL fields are replaced on every id change, created for whatever OnlineShop holds
        /// at that moment.
        /// </summary>
        private ProductCategoryBLL _categoryBLL;
        private ProductBLL _productBLL;

        public ProductcCassification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get
            {
                return title.Text;
            }
            set
            {
                title.Text = value;
            }
        }

        /// <summary>
        /// The default is read from AppContext.CurrentShop once, when this static field is
        /// initialised, so it does not follow later shop changes unless OnlineShop is set or bound.
        /// </summary>
        public static readonly DependencyProperty OnlineShopProperty = DependencyProperty.Register("OnlineShop", typeof(OnlineShop), typeof(ProductcCassification), new PropertyMetadata(AppContext.CurrentShop));
        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop OnlineShop
        {
            get { return (OnlineShop)GetValue(OnlineShopProperty); }
            set { SetValue(OnlineShopProperty, value); }
        }

        public static readonly DependencyProperty ProductProperty = DependencyProperty.Register("Product", typeof(ShopeeProduct), typeof(ProductcCassification), new PropertyMetadata(OnProductChanged));
        public ShopeeProduct Product
        {
            get { return (ShopeeProduct)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }
        /// <summary>
        /// A new product resets the combo box search text to empty.
        /// </summary>
        private static void OnProductChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ProductcCassification;
            control.categoryList.SearchText = "";
        }

        public static readonly DependencyProperty SelectedCategoryIdProperty = DependencyProperty.Register("SelectedCategoryId", typeof(long), typeof(ProductcCassification), new PropertyMetadata(0L, OnSelectedCategoryIdChanged));

        private static void OnSelectedCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ProductcCassification)d;
            control.OnSelectedCategoryIdChanged();
        }

        /// <summary>
        /// 选中的商品分类
        /// </summary>
        public long SelectedCategoryId
        {
            get { return (long)GetValue(SelectedCategoryIdProperty); }
            set { SetValue(SelectedCategoryIdProperty, value); }
        }
        /// <summary>
        /// For a positive id the lookup order is the used-category list, then SelectCategory, then
        /// a placeholder carrying the id and a fixed name, so category is never null afterwards. An
        /// id of 0 or below clears the selection instead.
        /// </summary>
        private void OnSelectedCategoryIdChanged()
        {
            _categoryBLL = ProductCategoryBLL.CreateInstance(OnlineShop);
            _productBLL = ProductBLL.CreateInstance(OnlineShop);
            var categoryId = SelectedCategoryId;
            if (categoryId > 0)
            {
                var category = _productBLL.UsedProductCategoryList?.FirstOrDefault(o => o.CategoryId == categoryId);
                if (category == null)
                {
                    category = _categoryBLL.SelectCategory(new[] { categoryId })?.FirstOrDefault();
                }
                if (category == null)
                {
                    category = new ProductCategory() { CatetoryName = "未知类目", CategoryId = categoryId };
                }

                // The category is added only when no entry with its id exists yet, so repeated
                // selections do not duplicate it. When UsedProductCategoryList is null nothing is
                // added.
                if (_productBLL.UsedProductCategoryList?.FirstOrDefault(o => o.CategoryId == category.CategoryId) == null)
                {
                    _productBLL.UsedProductCategoryList?.Add(category);
                }

                this.categoryList.DataContext = _productBLL;
                categoryList.SelectedItem = category;
            }
            else
            {
                categoryList.SelectedItem = null;
            }
        }

        private void SelectMoreCategory_Click(object sender, RoutedEventArgs e)
        {
            var selectWindown = new SelectProductCategory(OnlineShop);
            selectWindown.Owner = Window.GetWindow(this);
            selectWindown.SelectedItem = categoryList.SelectedItem as ProductCategory;
            if (selectWindown.ShowDialog() == true)
            {
                // SetCurrentValue changes the value while leaving any binding on
                // SelectedCategoryId in place. The dialog's SelectedItem is read only when
                // ShowDialog returns true.
                this.SetCurrentValue(SelectedCategoryIdProperty,selectWindown.SelectedItem.CategoryId);
            }

        }

      

        private void categoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var cb = sender as ComboBox;
                var selected = cb.SelectedItem as ProductCategory;
                // A null selection is ignored, so clearing the combo box leaves SelectedCategoryId
                // as it was.
                if (selected != null)
                {
                    this.SetCurrentValue(SelectedCategoryIdProperty,selected.CategoryId);
                }
            }
            catch
            {
            }
        }
    }
}
