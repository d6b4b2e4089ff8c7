/*
 * Category picker for a product, driven by the SelectedCategoryId dependency property. When the id
 * changes, the control resolves the category from the product BLL's used-category list, then from
 * the category BLL, and finally falls back to a placeholder. It adds the result to the used list
 * and selects it in the combo. Choices made in the combo or in the "more" dialog write the id and
 * name back through SetCurrentValue.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Jumia.Views;

namespace JSON.GTA.Jumia.CustomControls
{
	/// <summary>
	/// 类目
	/// </summary>
	public partial class ProductcCassification : UserControl
	{
		/// <summary>
		/// 所属Dependency属性
		/// </summary>
		public static readonly DependencyProperty SelectedCategoryIdProperty = DependencyProperty.Register(
			"SelectedCategoryId",
			typeof(long),
			typeof(ProductcCassification),
			new PropertyMetadata(0L, OnSelectedCategoryIdChanged));

		/// <summary>
		/// No metadata and no callback; the control sets it only together with the id.
		/// </summary>
		public static readonly DependencyProperty PrimaryCategoryNameProperty = DependencyProperty.Register(
			"PrimaryCategoryName",
			typeof(string),
			typeof(ProductcCassification),
			null);

		/// <summary>
		/// Both BLL fields are recreated from the current shop on every id change.
		/// </summary>
		private ProductCategoryBLL _categoryBLL;

		private ProductBLL _productBLL;

		public ProductcCassification()
		{
			InitializeComponent();
		}

		public long SelectedCategoryId
		{
			get
			{
				return (long)GetValue(SelectedCategoryIdProperty);
			}
			set
			{
				SetValue(SelectedCategoryIdProperty, value);
			}
		}

		public string PrimaryCategoryName
		{
			get
			{
				return (string)GetValue(PrimaryCategoryNameProperty);
			}
			set
			{
				SetValue(PrimaryCategoryNameProperty, value);
			}
		}

		private static void OnSelectedCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ProductcCassification)d).OnSelectedCategoryIdChanged();
		}

		private void OnSelectedCategoryIdChanged()
		{
			this._categoryBLL = ProductCategoryBLL.CreateInstance(AppContext.CurrentShop);
			this._productBLL = ProductBLL.CreateInstance(AppContext.CurrentShop);
			var categoryId = this.SelectedCategoryId;
			// An id of 0, the default, or below clears the selection. Any positive id always ends
			// up selected, even one that no lookup can find.
			if(categoryId > 0)
			{
				JumiaProductCategorie category = null;
				category = this._productBLL.UsedProductCategoryList?.FirstOrDefault((o) => o.CategoryId == categoryId);

				if(category == null)
				{
					category = this._categoryBLL.SelectCategory(new[] { categoryId })?.FirstOrDefault();
				}

				if(category == null)
				{
					category = new JumiaProductCategorie()
					{
						Name = "未知类目",
						CategoryId = categoryId
					};
				}

				// Ensures the selected object is in the product BLL's used list, creating that
				// list if it is null, so an id found only by SelectCategory, or a placeholder,
				// becomes a listed choice.
				if(this._productBLL.UsedProductCategoryList?.FirstOrDefault((o) => o.CategoryId == category.CategoryId) == null)
				{
					if(this._productBLL.UsedProductCategoryList == null)
					{
						this._productBLL.UsedProductCategoryList = new System.Collections.ObjectModel.ObservableCollection<JumiaProductCategorie>();
					}
					this._productBLL.UsedProductCategoryList?.Add(category);
				}

				this.categoryList.DataContext = this._productBLL;
				// This raises categoryList_SelectionChanged, which writes back the same id; an
				// unchanged value raises no change callback, so the cycle stops there.
				this.categoryList.SelectedItem = category;
			}
			else
			{
				this.categoryList.SelectedItem = null;
			}
		}

		/// <summary>
		/// The dialog opens with the current selection. On OK, the id change reruns
		/// OnSelectedCategoryIdChanged, which adds the chosen category to the used list and selects
		/// it.
		/// </summary>
		private void SelectMoreCategory_Click(object sender, RoutedEventArgs e)
		{
			var window = new SelectProductCategory();
			window.Owner = Window.GetWindow(this);
			window.SelectedItem = this.categoryList.SelectedItem as JumiaProductCategorie;
			if(window.ShowDialog() == true)
			{
				// SetCurrentValue changes the value without removing any binding set on the
				// property.
				this.SetCurrentValue(SelectedCategoryIdProperty, window.SelectedItem.CategoryId);
				this.SetCurrentValue(PrimaryCategoryNameProperty, window.SelectedItem.Name);
			}
		}

		private void categoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				var selectItem = (sender as ComboBox).SelectedItem as JumiaProductCategorie;

				// A null selection, such as the one set when the id is 0, leaves both properties
				// unchanged.
				if(selectItem != null)
				{
					this.SetCurrentValue(SelectedCategoryIdProperty, selectItem.CategoryId);
					this.SetCurrentValue(PrimaryCategoryNameProperty, selectItem.Name);
				}
			}
			catch
			{

			}
		}
	}
}
