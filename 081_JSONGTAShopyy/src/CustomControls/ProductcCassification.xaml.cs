/*
 * Lets the user pick a product category for a shop. SelectedCategoryId drives the combo box: each
 * change rebuilds the category and product services from OnlineShop and finds the matching
 * category, falling back to a named placeholder. It then adds that category to the product
 * service's used list if it is absent, and selects it. Choosing in the combo box or in the dialog
 * writes back the id and then the category path, so SelectedCategoryPath follows every change of
 * selection made through the control.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Shopyy.Views;
using System;
using System.Linq;
using System.Windows.Controls;

namespace JSON.GTA.Shopyy.CustomControls
{
    /// <summary>
    /// 交互逻辑
    /// </summary>
    public partial class ProductcCassification : UserControl
    {
        #region CustomizationProperty

        /// <summary>
        /// The default is the value of AppContext.CurrentShop when the static field is initialized,
        /// and every instance shares it until OnlineShop is set.
        /// </summary>
        public static readonly System.Windows.DependencyProperty OnlineShopProperty = System.Windows.DependencyProperty.Register(
            "OnlineShop",
            typeof(OnlineShop),
            typeof(ProductcCassification),
            new System.Windows.PropertyMetadata(AppContext.CurrentShop));


        public OnlineShop OnlineShop
        {
            get { return (OnlineShop)GetValue(OnlineShopProperty); }
            set { SetValue(OnlineShopProperty, value); }
        }

        #region SelectedCategoryIdProperty

        public static readonly System.Windows.DependencyProperty SelectedCategoryIdProperty = System.Windows.DependencyProperty.Register(
            "SelectedCategoryId",
            typeof(long),
            typeof(ProductcCassification),
            new System.Windows.PropertyMetadata(0L, OnSelectedCategoryIdChanged));


        public long SelectedCategoryId
        {
            get { return (long)GetValue(SelectedCategoryIdProperty); }
            set { SetValue(SelectedCategoryIdProperty, value); }
        }
        #endregion

        #region SelectedCategoryPathProperty

        public static readonly System.Windows.DependencyProperty SelectedCategoryPathProperty = System.Windows.DependencyProperty.Register(
            "SelectedCategoryPath",
            typeof(object),
            typeof(ProductcCassification),
            new System.Windows.PropertyMetadata(0L, null));


        public object SelectedCategoryPath
        {
            get { return GetValue(SelectedCategoryPathProperty); }
            set { SetValue(SelectedCategoryPathProperty, value); }
        }
        #endregion

        private static void OnSelectedCategoryIdChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var current = (ProductcCassification)d;
            current.OnSelectedCategoryIdChanged();
        }

        private void OnSelectedCategoryIdChanged()
        {
            // Both services are created again on each id change, so a changed OnlineShop takes
            // effect at the next id change.
            this._categoryBLL = ProductCategoryBLL.CreateInstance(OnlineShop);
            this._productBLL = ProductBLL.CreateInstance(OnlineShop);
            var categoryId = SelectedCategoryId;
            // Zero or a negative id clears the selection and leaves the services' lists untouched.
            if (categoryId > 0)
            {
                // The category is looked up in order: the used list, then the category service,
                // then a placeholder carrying the id.
                var category = _productBLL.UsedProductCategoryList?.FirstOrDefault(o => o.CategoryId == categoryId);
                if (category == null)
                {
                    category = this._categoryBLL.SelectCategory(new[] { categoryId })?.FirstOrDefault();
                }
                if (category == null)
                {
                    category = new ProductCategory { CatetoryName = "未知类目", CategoryId = categoryId };
                }
                // The category is added only when absent, so the selected object is always in the
                // list the combo box can show.
                if (_productBLL.UsedProductCategoryList?.FirstOrDefault(o => o.CategoryId == category.CategoryId) == null)
                {
                    if (_productBLL.UsedProductCategoryList == null)
                    {
                        _productBLL.UsedProductCategoryList = new System.Collections.ObjectModel.ObservableCollection<ProductCategory>();
                    }
                    _productBLL.UsedProductCategoryList?.Add(category);
                }
                // The combo box's DataContext becomes the newly created ProductBLL on each change.
                this.categoryList.DataContext = this._productBLL;
                // Setting SelectedItem raises SelectionChanged, which calls categoryalter with the
                // same id, so the id callback does not fire again and only the path is recomputed.
                this.categoryList.SelectedItem = category;
            }
            else
            {
                this.categoryList.SelectedItem = null;
            }
        }


        #endregion
        public ProductcCassification()
        {
            InitializeComponent();
        }

        #region PrivateMember
        private ProductCategoryBLL _categoryBLL;
        private ProductBLL _productBLL;

        #endregion

        #region PrivateMethod
        private void SelectMoreCategory_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var window = new SelectProductCategory(OnlineShop);
            window.Owner = System.Windows.Window.GetWindow(this);
            // The dialog opens with the current category preselected.
            window.SelectedItem = this.categoryList.SelectedItem as ProductCategory;
            if (window.ShowDialog() == true)
            {
                this.categoryalter(window.SelectedItem.CategoryId);
            }
        }

        private void categoryalter(long categoryId)
        {
            // The id is set first because, when it changes, its callback assigns _categoryBLL,
            // which the next line uses.
            this.SetCurrentValue(SelectedCategoryIdProperty, categoryId);
            var path = _categoryBLL.ProductCategoryPath(categoryId);
            this.SetCurrentValue(SelectedCategoryPathProperty, path);
        }
        #endregion

        private void categoryList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // A cleared selection is not a ProductCategory, so it writes nothing back.
                if ((sender as System.Windows.Controls.ComboBox).SelectedItem is ProductCategory category)
                {
                    this.categoryalter(category.CategoryId);
                }
            }
            catch
            { }
        }

    }
}
