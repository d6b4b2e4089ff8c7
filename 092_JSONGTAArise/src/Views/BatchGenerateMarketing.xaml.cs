/*
 * Shows one row per product with two generated marketing images, a square main image and a 3:4
 * image, and lets the user replace, re-edit, delete or copy them before saving the ticked rows.
 * Each row's links and buttons carry its GenerateMarketingModel in Tag, and the handlers change
 * that model directly. Whenever a new source image is chosen, they call back into the view model's
 * GetImage11 or GetImage34. Save runs the view model's Save in the background and sets
 * DialogResult to true only on success.
 */
using GTA.Collect.Model;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.Arise.Views
{
	/// <summary>
	/// Interaction logic for BatchGenerateMarketing.xaml
	/// </summary>
	public partial class BatchGenerateMarketing : BaseWindow
	{
		private BatchGenerateMarketingViewmodel _viewModel;
		public BatchGenerateMarketing(AriseProductSimply[] products, ProductBLL productBLL)
		{
			this.InitializeComponent();
			// The view model starts loading the rows itself when it is built.
			this.DataContext = this._viewModel = new BatchGenerateMarketingViewmodel(products, productBLL);
		}
		// 标题复选框
		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			// The header box sets or clears IsSelect on every loaded row.
			if (((CheckBox)sender).IsChecked == true)
			{
				foreach (var item in _viewModel.Datas)
				{
					item.IsSelect = true;
				}
			}
			else
			{
				foreach (var item in _viewModel.Datas)
				{
					item.IsSelect = false;
				}
			}
		}
		/// <summary>
		/// 文字地址复制
		/// </summary>
		private void Copy_Click(object sender, RoutedEventArgs e)
		{
			string url = ((sender as Hyperlink).Tag as GenerateMarketingModel).Image;
			if (ClipboardUtility.SetText(url))
			{
				MessageBoxHelper.ShowMessage("复制成功");
			}
		}
		/// <summary>
		/// 更换图片
		/// </summary>
		private void Update_Click(object sender, RoutedEventArgs e)
		{
			var link = sender as Hyperlink;
			var model = link.Tag as GenerateMarketingModel;
			// The picker gets a loader that reads the product's images by ProSeqId, so the list is
			// fetched only when the picker calls it.
			var win = new NewAddImages(() => _viewModel.ProductBLL.QureyLocalProductById(model.ProSeqId).GetImages(), AppContext.CurrentShop);
			if (win.ShowDialog() == true)
			{
				// Only the first chosen URL is used. It becomes the source for both slots, and
				// both market images are rebuilt from it.
				var image = win.ImageUrls.FirstOrDefault();
				model.MarketSourceImage1 = image;
				model.MarketImage1 = _viewModel.GetImage11(image);
				model.MarketSourceimage2 = image;
				model.MarketImage2 = _viewModel.GetImage34(image);
				model.Image = image;
			}
		}
		public GenerateMarketingModel[] GetSelectItems
		{
			get { return _viewModel.Datas.Where(s => s.IsSelect).ToArray(); }
		}
		/// <summary>
		/// 保存按钮
		/// </summary>
		private void Save_Click(object sender, RoutedEventArgs e)
		{
			var generates = GetSelectItems;
			if (generates?.Any() == true)
			{
				this._viewModel.IsWaiting = true;
				this._viewModel.WaitMessage = "正在保存，请稍后...";
				// The background work reads GetSelectItems again instead of using generates. On
				// error the message is shown and the window stays open for another try.
				ThreadProxy.Execute(() => { this._viewModel.Save(this.GetSelectItems); }, (result) =>
				{
					this._viewModel.IsWaiting = false;
					this._viewModel.WaitMessage = string.Empty;
					if (!result.HasError)
					{
						MessageBoxHelper.ShowMessage("保存成功！");
						this.DialogResult = true;
					}
					else
					{
						MessageBoxHelper.ShowMessage(result.Error.Message);
					}
				});
			}
			else
			{
				MessageBoxHelper.ShowMessage("请选择要保存的数据！");
			}
		}
		/// <summary>
		/// 取消按钮
		/// </summary>
		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		private void EditImage2_Click(object sender, RoutedEventArgs e)
		{
			var link = sender as Hyperlink;
			var model = link.Tag as GenerateMarketingModel;
			// Editing needs an existing 3:4 image. The editor works on the source image, and its
			// result is looked up by that source URL.
			if (!string.IsNullOrWhiteSpace(model.MarketImage2))
			{
				var win = new BatchEditImage(new List<EditImageInfoModel>() { new EditImageInfoModel(model.MarketSourceimage2) });
				if (win.ShowDialog() == true)
				{
					string url;
					if (win.ImgResult.TryGetValue(model.MarketSourceimage2, out url))
					{
						var size = ImageUtility.GetImageSize(ImageUtility.DownloadImage(url));
						// The edited result is kept only if it is at least 750x1000 and its width
						// equals height*3/4 in integer math: 768x1024 passes, 800x1000 fails. A
						// rejected result leaves MarketImage2 unchanged.
						if (size.Width >= 750 && size.Height >= 1000 && size.Width == size.Height * 3 / 4)
						{
							model.MarketImage2 = url;
						}
						else
						{
							MessageBoxHelper.ShowMessage("图片尺寸必须大于750*1000，且为3/4图片");
						}
					}
				}
			}
		}
		private void EditImage1_Click(object sender, RoutedEventArgs e)
		{
			var link = sender as Hyperlink;
			var model = link.Tag as GenerateMarketingModel;
			if (!string.IsNullOrWhiteSpace(model.MarketImage1))
			{
				var win = new BatchEditImage(new List<EditImageInfoModel>() { new EditImageInfoModel(model.MarketSourceImage1) });
				if (win.ShowDialog() == true)
				{
					string url;
					if (win.ImgResult.TryGetValue(model.MarketSourceImage1, out url))
					{
						var size = ImageUtility.GetImageSize(ImageUtility.DownloadImage(url));
						// Same check for the main image: at least 800x800 and square. 900x900
						// passes, 900x800 fails.
						if (size.Width >= 800 && size.Height >= 800 && size.Width == size.Height)
						{
							model.MarketImage1 = url;
						}
						else
						{
							MessageBoxHelper.ShowMessage("图片尺寸必须大于800*800，且为1/1图片");
						}
					}
				}
			}
		}
		private void UpImage2_Click(object sender, RoutedEventArgs e)
		{
			var link = sender as Hyperlink;
			var model = link.Tag as GenerateMarketingModel;
			var win = new SelectProductImages(model, _viewModel.ProductBLL);
			if (win.ShowDialog() == true)
			{
				model.MarketSourceimage2 = win.SelectImage;
				// The picked image becomes the slot's source, and the 3:4 image is regenerated
				// from it, possibly as a padded or cropped cache file.
				model.MarketImage2 = _viewModel.GetImage34(win.SelectImage);
			}
		}
		private void UpImage1_Click(object sender, RoutedEventArgs e)
		{
			var link = sender as Hyperlink;
			var model = link.Tag as GenerateMarketingModel;
			var win = new SelectProductImages(model, _viewModel.ProductBLL);
			if (win.ShowDialog() == true)
			{
				model.MarketSourceImage1 = win.SelectImage;
				model.MarketImage1 = _viewModel.GetImage11(win.SelectImage);
			}
		}
		private void Delete1_Click(object sender, RoutedEventArgs e)
		{
			var model = ((sender as ImageButton).Tag as GenerateMarketingModel);
			// Clearing both fields empties the slot, so Save sends a null URL for this image type.
			model.MarketSourceImage1 = null;
			model.MarketImage1 = null;
		}
		private void Delete2_Click(object sender, RoutedEventArgs e)
		{
			var model = ((sender as ImageButton).Tag as GenerateMarketingModel);
			model.MarketSourceimage2 = null;
			model.MarketImage2 = null;
		}
	}
}
