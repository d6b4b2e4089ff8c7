/*
 * Lets the user pick a product category for an online shop, either from a combo box of used
 * categories or through a dialog for choosing any other category. The chosen id lives in
 * SelectedCategoryId. When the id changes, the category is looked up, added to the front of the
 * used list if absent, and selected in the combo box. A combo-box or dialog choice writes the id
 * and name back with SetCurrentValue. Re-selecting the same category does not loop, because the
 * dependency property callback fires only when the id actually changes.
 */
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.Views;
using JSON.GTA.Entity;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Arise.Controls
{
    /// <summary>
    /// ProductcCassification.xaml 的交互逻辑
    /// </summary>
    public partial class ProductcCassification : UserControl
    {

       /// <summary>
       /// Both helpers are recreated from OnlineShop on every id change, so a different shop only
       /// takes effect at the next id change.
       /// </summary>
       private ProductCategoryBLL _categoryBLL;
        private ProductBLL _productBLL;
        /// <summary>
        /// Plain wrapper over the title text block; it is not a dependency property, so it cannot
        /// be a binding target.
        /// </summary>
        public string Title
        {
            set { this.title.Text = value; }
            get { return this.title.Text; }
        }
        /// <summary>
        /// The default of -1 means nothing is selected; only ids above zero are looked up.
        /// </summary>
        public static readonly DependencyProperty SelectedCategoryIdProperty =
          DependencyProperty.Register("SelectedCategoryId",
          typeof(long),
          typeof(ProductcCassification), new PropertyMetadata(-1L, new PropertyChangedCallback(OnSelectedCategoryIdChanged)));

        public long SelectedCategoryId
        {
            get { return (long)GetValue(SelectedCategoryIdProperty); }
            set {
                SetValue(SelectedCategoryIdProperty, value);
            }
        }
        public static readonly DependencyProperty ProductProperty =
          DependencyProperty.Register("Product", typeof(AriseProduct), typeof(ProductcCassification), new PropertyMetadata(new PropertyChangedCallback(OnProductChanged)));

        public AriseProduct Product
        {
            get { return (AriseProduct)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }

        /// <summary>
        /// Clears the combo box's search text whenever a different product is assigned.
        /// </summary>
        private static void OnProductChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductcCassification).categoryList.SearchText = "";
        }
        public static readonly DependencyProperty CategoryNameProperty =
          DependencyProperty.Register("CategoryName", typeof(string), typeof(ProductcCassification), new PropertyMetadata(null));

        public string CategoryName
        {
            get { return (string)GetValue(CategoryNameProperty); }
            set { SetValue(CategoryNameProperty, value); }
        }
        private static void OnSelectedCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductcCassification).OnSelectedCategoryIdChanged();
        }

        /// <summary>
        /// The default is read from AppContext.CurrentShop once, when this property is registered,
        /// so later changes to the current shop do not alter the default.
        /// </summary>
        public static readonly DependencyProperty OnlineShopProperty =
        DependencyProperty.Register("OnlineShop", typeof(OnlineShop), typeof(ProductcCassification), new PropertyMetadata(AppContext.CurrentShop));

        public OnlineShop OnlineShop
        {
            get { return (OnlineShop)GetValue(OnlineShopProperty); }
            set { SetValue(OnlineShopProperty, value); }
        }
        private void OnSelectedCategoryIdChanged()
        {
            _categoryBLL = ProductCategoryBLL.CreateInstance(this.OnlineShop);
            _productBLL = ProductBLL.CreateInstance(this.OnlineShop);
            var selectedCategoryId = this.SelectedCategoryId;
            if (selectedCategoryId > 0)
            {
                // The lookup tries the used list first, then the category helper, and finally
                // falls back to a placeholder category. The placeholder lets an id that cannot be
                // found still be shown and selected.
                var c = _productBLL.UsedProductCategoryList?.FirstOrDefault(o => o.CategoryId == selectedCategoryId);
                if (c == null)
                {
                    var categoryInfo = _categoryBLL.SelectCategory(new long[] { selectedCategoryId })?.FirstOrDefault();
                    c = categoryInfo;
                }
                if (c == null)
                {
                    c = new AriseProductCategory() { CategoryName = "未知类目", CategoryId = selectedCategoryId };
                }
                // The category is inserted at index 0 only if it is absent, so an id never appears
                // twice. A newly seen category comes first, while one already listed keeps its
                // place.
                if (_productBLL.UsedProductCategoryList?.FirstOrDefault(o => o.CategoryId == c.CategoryId) == null)
                {
                    if (_productBLL.UsedProductCategoryList == null)
                    {
                        _productBLL.UsedProductCategoryList = new ObservableCollection<AriseProductCategory>();
                    }
                    _productBLL.UsedProductCategoryList.InsertForThread(0, c);
                }
                // Any SelectionChanged raised by the selection below writes back the same id, so
                // it does not re-run this method.
                this.categoryList.DataContext = _productBLL;
                this.categoryList.SelectedItem = c;
                this.categoryList.SearchText = "";
            }
            else
            {
                // A zero or negative id clears the combo box but leaves CategoryName as it was.
                this.categoryList.SelectedItem = null;
            }
            this.categoryList.DataContext = _productBLL;
        }

        /// <summary>
        /// Opens the category dialog modally, owned by the containing window and preset to the
        /// current choice. On OK, the id change runs OnSelectedCategoryIdChanged, which adds and
        /// selects the chosen category. If the same id is chosen again, only the name is rewritten.
        /// </summary>
        private void SelectMoreCategory_Click(object sender, RoutedEventArgs e)
        {
            SelectProductCategory view = new SelectProductCategory(this.OnlineShop);
            view.Owner = Window.GetWindow(this);
            view.SelectedItem = this.categoryList.SelectedItem as AriseProductCategory;
            if (view.ShowDialog() == true)
            {
                // SetCurrentValue changes the value without replacing a binding set on the
                // property, so a two-way binding still carries the new id and name out.
                this.SetCurrentValue(ProductcCassification.SelectedCategoryIdProperty, view.SelectedItem.CategoryId);
                this.SetCurrentValue(ProductcCassification.CategoryNameProperty, view.SelectedItem.CategoryName);
            }
        }

        private void categoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var c = (sender as ComboBox).SelectedItem as AriseProductCategory;
                // A null selection, as when the id is cleared, is ignored and leaves the id and
                // name unchanged.
                if (c != null)
                {
                    this.SetCurrentValue(ProductcCassification.SelectedCategoryIdProperty, c.CategoryId);
                    this.SetCurrentValue(ProductcCassification.CategoryNameProperty, c.CategoryName);
                }
            }
            catch
            {

            }
        }

        public ProductcCassification()
        {
            InitializeComponent();
        }
    }
}
