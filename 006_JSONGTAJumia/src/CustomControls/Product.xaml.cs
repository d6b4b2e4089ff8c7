/*
 * Hosts the product editing form by building a ProductViewModel for the current shop and making
 * that view model the control's Content. The view model is created either as new or existing from
 * a flag, or from an existing JumiaProduct. The save, save-and-publish, save-as and reset buttons
 * each record a usage entry first and then hand the work to the view model. The control also
 * answers the image control's request for images, and it translates the HTML of a rich-text editor
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Jumia.ViewModel;

namespace JSON.GTA.Jumia.CustomControls
{
	public partial class Product : UserControl
	{
		#region 构造

		/// <summary>
		/// Assigned once by the private constructor and shared by LocalId and every handler below.
		/// </summary>
		private readonly ProductViewModel _viewModel;

		/// <summary>
		/// Parameterless form, used by XAML; it is the same as passing false for isNew.
		/// </summary>
		public Product()
			: this(false)
		{
		}

		public Product(bool isNew)
			: this(new ProductViewModel(isNew, AppContext.CurrentShop))
		{

		}

		public Product(JumiaProduct product)
			: this(new ProductViewModel(product, AppContext.CurrentShop))
		{
		}

		/// <summary>
		/// Every public constructor ends here. The view model object replaces whatever content the
		/// XAML load set, so what appears on screen comes from a template for that type.
		/// </summary>
		private Product(ProductViewModel viewModel)
		{
			this.InitializeComponent();
			this.Content = _viewModel = viewModel;
		} 
		#endregion
		#region

		/// <summary>
		/// Pure pass-through, so reads and writes act on the view model's LocalId.
		/// </summary>
		public int LocalId
		{
			get { return _viewModel.LocalId; }
			set { _viewModel.LocalId = value; }
		} 
		#endregion

		#region 保存

		private void Save_Click(object sender, RoutedEventArgs e)
		{
			FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_Save);
			this._viewModel.ProductSave();
		}

		private void SaveAndPublish_Click(object sender, RoutedEventArgs e)
		{
			FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_SaveAndPublish);


			this._viewModel.ProductSaveAndReleaseExecuted();
		}

		private void SaveAs_Click(object sender, RoutedEventArgs e)
		{

			FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_SaveAs);
			this._viewModel.SaveAsProduct();
		}

		private void Reset_Click(object sender, RoutedEventArgs e)
		{
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_Reset);
			this._viewModel.ResetProduct();
		} 
		#endregion

		#region 图片处理

		/// <summary>
		/// Only the local-filesystem and personal-library sources are handled; any other type
		/// leaves the event args untouched. When a picker returns false, Cancel becomes true and
		/// Images is not set; otherwise each chosen Uri is passed on as its AbsoluteUri string.
		/// </summary>
		private void productImages_SelectImage(object sender, SelectImageEventArgs e)
		{
			if(e.Type == SelectImageType.LocalFilesystem)
			{
				IEnumerable<Uri> images;
				e.Cancel = !SelectImageHelper.SelectLocalImages(out images, false, true, true);
				if(!e.Cancel)
				{
					e.Images = (from item in images
								select item.AbsoluteUri);
				}
			}
			else if(e.Type == SelectImageType.PersonalLibrary)
			{ 
				IEnumerable<Uri> images;
				e.Cancel = !SelectImageHelper.SelectOnlineImages(out images, false);
				if(!e.Cancel)
				{
					e.Images = (from item in images
								select item.AbsoluteUri);
				}
			}
		}

		#endregion

		#region 翻译

		/// <summary>
		/// The editor is disabled while the asynchronous call runs and is re-enabled in the
		/// callback whether or not the call succeeds. On failure the original HTML stays.
		/// </summary>
		private void editor_Translate(object sender, EventArgs e)
		{
			var editor = (KindEditor)sender;
			editor.IsEnabled = false;
			var translatorbll = new global::JSON.GTA.BLL.TranslatorBLL();
			translatorbll.AsyncTranslate(editor.Html, true, (isSuccess, result) =>
			{
				if(isSuccess)
				{
					editor.Html = result;
					// Pushes the translated HTML to the bound source at once, instead of waiting
					// for the binding's own update trigger.
					editor.GetBindingExpression(KindEditor.HtmlProperty).UpdateSource();
				}

				editor.IsEnabled = true;
			});
		}
		#endregion

		/// <summary>
		/// Keeps the tooltip showing the current text length, for example 12 after typing twelve
		/// characters.
		/// </summary>
		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			var value = (sender as TextBox).Text.ToString();
			(sender as TextBox).ToolTip = string.Format("已输入{0}字符", value.Length);
		}
	}
}
