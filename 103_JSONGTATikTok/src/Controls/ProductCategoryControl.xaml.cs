/*
 * Lets the user pick a product category for an online shop from a list of recently used categories
 * kept by a per-shop ProductBLL. Setting CurrentShop creates that ProductBLL, makes it the list's
 * DataContext and re-applies the current SelectedCategoryId. The id, name and category-object
 * properties are kept in step through SetCurrentValue, which leaves any bindings on them in place.
 * A new id is resolved against the used list, then by a query, then to a placeholder, and the
 * result is selected. List selection changes write the id, object and name back, and a modal
 * dialog can supply a category that is not in the list yet.
 */
using JSON.GTA.TikTok.BLL;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.TikTok.Controls
{
    /// <summary>
    /// ProductCategoryControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductCategoryControl : UserControl
    {
        /// <summary>
        /// Null until a non-null CurrentShop is set; each helper checks it for null before use.
        /// </summary>
        ProductBLL _productBLL;

        public ProductCategoryControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plain CLR wrapper over the title text element, so it cannot be a binding target.
        /// </summary>
        public string Title
        {
            get { return title.Text; }
            set
            {
                title.Text = value;
            }
        }

        public static readonly DependencyProperty CurrentShopProperty = DependencyProperty.Register("CurrentShop", typeof(GTA.Entity.OnlineShop), typeof(ProductCategoryControl), new PropertyMetadata(null, OnCurrentShopChanged));

        public GTA.Entity.OnlineShop CurrentShop
        {
            get { return (GTA.Entity.OnlineShop)GetValue(CurrentShopProperty); }
            set { SetValue(CurrentShopProperty, value); }
        }

        /// <summary>
        /// OnCurrentShopChanged
        /// </summary>
        private static void OnCurrentShopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductCategoryControl inc = (ProductCategoryControl)d;

            inc.OnCurrentShop();
        }

        /// <summary>
        /// A fresh ProductBLL is created for each shop, and the id handler is re-run so that an id
        /// assigned before the shop arrived is resolved against this shop's used categories.
        /// </summary>
        private void OnCurrentShop()
        {
            var currentShop = this.CurrentShop;

            if (currentShop != null)
            {
                _productBLL = ProductBLL.CreateInstance(currentShop);
            }
            else
            {
                _productBLL = null;
            }

            categoryList.DataContext = _productBLL;

            if (_productBLL != null)
            {
                OnSelectedCategoryIdChanged();
            }
        }

        public static readonly DependencyProperty SelectedCategoryNameProperty = DependencyProperty.Register("SelectedCategoryName", typeof(String), typeof(ProductCategoryControl), new PropertyMetadata());

        public string SelectedCategoryName
        {
            get { return (string)GetValue(SelectedCategoryNameProperty); }
            set { SetValue(SelectedCategoryNameProperty, value); }
        }

        /// <summary>
        /// The default "0" means no category; the handler treats any id whose ToInt64 is not above
        /// zero as no selection.
        /// </summary>
        public static readonly DependencyProperty SelectedCategoryIdProperty = DependencyProperty.Register("SelectedCategoryId", typeof(String), typeof(ProductCategoryControl), new PropertyMetadata("0", OnSelectedCategoryIdChanged));

        public string SelectedCategoryId
        {
            get { return (string)GetValue(SelectedCategoryIdProperty); }
            set { SetValue(SelectedCategoryIdProperty, value); }
        }

        /// <summary>
        /// OnSelectedCategoryIdChanged
        /// </summary>
        private static void OnSelectedCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductCategoryControl inc = (ProductCategoryControl)d;

            inc.OnSelectedCategoryIdChanged();
        }

        /// <summary>
        /// Example: id "123" missing from the used list is queried by id and the first match is
        /// taken. If nothing is found, it becomes a leaf placeholder named "未知类目" with that id.
        /// Either way it is added to the used list before being selected.
        /// </summary>
        private void OnSelectedCategoryIdChanged()
        {
            string categoryId = SelectedCategoryId;                                                   //获取赋值的值

            if (categoryId.ToInt64() > 0)                                                                  //判断 ID 是否 大于 0
            {
                //判断选中类目
                TikTokCategoryInfo category = this.FindCategory(categoryId);                          //根据 ID 查询 选中的类目信息

                //判断选中的类目信息 是否存在
                if (category == null)                                                                      //判断 查询选中的类目是否存在 
                {
                    if (this._productBLL?.ProductCategoryBLL != null)
                    {
                        category = this._productBLL.ProductCategoryBLL.SelectProductCategoryId(categoryId).FirstOrDefault();  //去查询 那些类目
                    }

                    if (category == null)
                    {
                        category = new TikTokCategoryInfo
                        {
                            Id = categoryId,
                            IsLeaf = true,
                            DisplayName = "未知类目",
                        };
                    }

                    // Only categories that were not already in the used list reach this line, so
                    // found entries are not re-inserted.
                    this.AddOrReplaceUsedCategory(category);
                }

                // The search box is cleared so the filter cannot hide the item that is about to
                // be selected.
                searchTxt.Text = "";
                categoryList.SelectedItem = category;
                // Assigning SelectedItem also raises SelectionChanged, which writes the id and
                // name back; setting the name here keeps it filled in for the placeholder case as
                // well.
                this.SetCurrentValue(SelectedCategoryNameProperty, category?.DisplayName);
            }
            else
            {
                // Clearing the selection makes the SelectionChanged handler reset the id to "0"
                // and clear the name, the object and NameItems.
                categoryList.SelectedItem = null;
            }
        }

        /// <summary>
        /// Within this control it is only ever reset to null, when the list selection becomes
        /// empty.
        /// </summary>
        public static readonly DependencyProperty NameItemsProperty = DependencyProperty.Register("NameItems", typeof(List<string>), typeof(ProductCategoryControl), new PropertyMetadata(null));

        public List<string> NameItems
        {
            get { return (List<string>)GetValue(NameItemsProperty); }
            set { SetValue(NameItemsProperty, value); }
        }

        public static readonly DependencyProperty SelectedCategoryProperty = DependencyProperty.Register("SelectedCategory", typeof(TikTokCategoryInfo), typeof(ProductCategoryControl), new PropertyMetadata(null, OnSelectedCategoryChanged));

        public TikTokCategoryInfo SelectedCategory
        {
            get { return (TikTokCategoryInfo)GetValue(SelectedCategoryProperty); }
            set { SetValue(SelectedCategoryProperty, value); }
        }

        /// <summary>
        /// OnSelectedCategoryChanged
        /// </summary>
        private static void OnSelectedCategoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductCategoryControl inc = (ProductCategoryControl)d;


            TikTokCategoryInfo newValue = (TikTokCategoryInfo)e.NewValue;

            if (newValue != null)
            {
                // A reference comparison; SelectionChanged writes SelectedCategory back to the
                // item just selected, so this check stops that write from starting another round.
                if (inc.categoryList.SelectedItem != newValue)
                {
                    inc.AddOrReplaceUsedCategory(newValue);
                    inc.categoryList.SelectedItem = newValue;
                }
            }
            else
            {
                inc.categoryList.SelectedItem = null;
            }
        }


        /// <summary>
        /// 添加或替换最近的类目
        /// </summary>
        /// <param name="category"></param>
        private void AddOrReplaceUsedCategory(TikTokCategoryInfo category)
        {
            // Without a shop or a used list this does nothing, and a category chosen afterwards
            // still has to be resolved by query or placeholder.
            if (this._productBLL != null)
            {
                if(this._productBLL.UsedProductCategoryList != null)
                {
                    // TikTokCategoryInfo.Compare is passed to decide which existing entry the
                    // category replaces.
                    this._productBLL.UsedProductCategoryList.InsertOrReplaceForThread(category, TikTokCategoryInfo.Compare);
                }
            }
        }

        private TikTokCategoryInfo FindCategory(string categoryId)
        {
            if (this._productBLL != null && this._productBLL.UsedProductCategoryList != null)
            {
                // Plain string equality on Id, so "007" and "7" are different categories.
                return this._productBLL.UsedProductCategoryList.FirstOrDefaultForThread(c => c.Id == categoryId);        //查询 最近类目
            }

            return null;
        }


        private void SelectMoreCategory_Click(object sender, RoutedEventArgs e)
        {
            // Records that the category-management function was used, before the dialog opens.
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_CategoryManage, null);

            var selectCategory = new SelectProductCategory(CurrentShop);
            selectCategory.Owner = Window.GetWindow(this);
            var selectCategorySelectedItem = categoryList.SelectedItem as Entity.TikTokCategoryInfo;
            // The dialog starts on the category currently selected in the list, or on none.
            selectCategory.SelectedItem = selectCategorySelectedItem;
            var res = selectCategory.ShowDialog();
            // A cancelled or closed dialog changes nothing. On OK the chosen category is added to
            // the used list first, so that setting the id afterwards finds it there and selects
            // it.
            if (res == true)
            {
                this.AddOrReplaceUsedCategory(selectCategory.SelectedItem);
                this.SetCurrentValueSelectedCategoryIdProperty(selectCategory.SelectedItem);
            }
        }

        private void categoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty selection resets every output: id back to "0", name, category object,
            // NameItems and the display text.
            if (categoryList.SelectedItem == null)
            {
                this.SetCurrentValueSelectedCategoryIdProperty(null);
                this.SetCurrentValue(SelectedCategoryProperty, null);
                this.SetCurrentValue(NameItemsProperty, null);
                txt.Text = null;
            }
            else
            {
                TikTokCategoryInfo category = (TikTokCategoryInfo)categoryList.SelectedItem;

                //更新 类目 id 属性值
                if(this.SelectedCategoryId != category.Id)
                {
                    this.SetCurrentValueSelectedCategoryIdProperty(category);
                }

                //更新 类目 对象
                if(this.SelectedCategory != category)
                {
                    this.SetCurrentValue(SelectedCategoryProperty, category);
                }

                txt.Text = category.DisplayName;
            }
        }
        /// <summary>
        /// 设置类目ID属性 且 同步类目名称属性
        /// </summary>
        /// <param name="category"></param>
        public void SetCurrentValueSelectedCategoryIdProperty(TikTokCategoryInfo category)
        {
            if (category == null)
            {
                this.SetCurrentValue(SelectedCategoryIdProperty, "0");
                this.SetCurrentValue(SelectedCategoryNameProperty, null);
            }
            else
            {
                this.SetCurrentValue(SelectedCategoryIdProperty, category.Id);//类目id
                this.SetCurrentValue(SelectedCategoryNameProperty, category.DisplayName); //类目名称
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The predicate is replaced on every keystroke and reads searchTxt.Text when items are
            // evaluated. Each item must implement IFilter, which decides whether it matches.
            categoryList.Items.Filter = item =>
            {
                return (item as GTA.Entity.IFilter).IsMatch(searchTxt.Text);
            };
        }

    }
}
