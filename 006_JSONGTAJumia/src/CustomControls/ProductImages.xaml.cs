/*
 * Shows a product's images and keeps the Values dependency property in step with
 * ProductImagesViewModel in both directions. The _isInteriorChanged flag stops each direction from
 * echoing back into the other. Subscriptions to SelectImage go straight to the view model's
 * SelectImages event. Dragging one list item onto another asks the view model to rearrange them.
 * The watermark toggle works only for local files, and the context menu acts on the view model's
 * selected item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DragEventArgs = System.Windows.DragEventArgs;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Jumia.ViewModel;
using JSON.GTA.Utilities;
using JSON.GTA.Controls;
using WatermarkSetting = JSON.GTA.ControlLibrary.WatermarkSetting;

namespace JSON.GTA.Jumia.CustomControls
{
	/// <summary>
	/// Interaction logic for ProductImages.xaml
	/// </summary>
	public partial class ProductImages : UserControl
	{
		private ProductImagesViewModel _viewModel;

		/// <summary>
		/// The accessors forward to _viewModel, which the constructor creates before anything can
		/// subscribe.
		/// </summary>
		public event EventHandler<SelectImageEventArgs> SelectImage
		{
			add
			{
				_viewModel.SelectImages += value;
			}
			remove
			{
				_viewModel.SelectImages -= value;
			}
		}

		/// <summary>
		/// The view model must exist before InitializeComponent runs, because the Values change
		/// callback and the event accessors use _viewModel.
		/// </summary>
		public ProductImages()
		{
			_viewModel = new ProductImagesViewModel(MessageBoxHelper.Confirm);
			this._viewModel.ValuesChnaged += ViewModel_ValuesChnaged;
			this.InitializeComponent();
			this.Content = this._viewModel;
		}

		/// <summary>
		/// Copies the view model's values out only when the change did not start in
		/// OnValuesChanged; otherwise setting Values would feed the same data straight back in.
		/// </summary>
		private void ViewModel_ValuesChnaged(object sender, EventArgs e)
		{
			if(_isInteriorChanged == false)
				this.Values = this._viewModel.Values;
		}

		public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register(
			"Values",
			typeof(IEnumerable<JumiaProImage>),
			typeof(ProductImages),
			new UIPropertyMetadata(null, OnValuesChanged));

		public IEnumerable<JumiaProImage> Values
		{
			get { return (IEnumerable<JumiaProImage>)this.GetValue(ValuesProperty); }
			set { this.SetValue(ValuesProperty, value); }
		}



		public static readonly DependencyProperty QualityImageProperty = DependencyProperty.Register(
			"QualityImage",
			typeof(Dictionary<int, string>),
			typeof(ProductImages),
			new PropertyMetadata(null));

		/// <summary>
		/// 图片质量
		/// </summary>
		public Dictionary<int, string> QualityImage
		{
			get { return (Dictionary<int, string>)this.GetValue(QualityImageProperty); }
			set { this.SetValue(QualityImageProperty, value); }
		}


		/// <summary>
		/// True only for the span of OnValuesChanged's assignment to the view model.
		/// </summary>
		private bool _isInteriorChanged = false;
		/// <summary>
		/// NewValue is cast with as to an array, so only a JumiaProImage[] reaches the view model;
		/// a value of any other IEnumerable type arrives there as null.
		/// </summary>
		private static void OnValuesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var me = (ProductImages)sender;
			me._isInteriorChanged = true;
			me._viewModel.Values = e.NewValue as JumiaProImage[];
			me._isInteriorChanged = false;
		}

		/// <summary>
		/// The ListBoxItem's DataContext becomes the drag payload, and ListBoxItem_Drop reads it
		/// back by type.
		/// </summary>
		private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if(e.ButtonState == MouseButtonState.Pressed && sender is ListBoxItem)
			{
				var item = sender as ListBoxItem;
				System.Windows.DragDrop.DoDragDrop(item, item.DataContext, System.Windows.DragDropEffects.Move);
			}
		}

		/// <summary>
		/// The drop is ignored unless both the dragged payload and the target's DataContext are
		/// ProductImageItem.
		/// </summary>
		private void ListBoxItem_Drop(object sender, DragEventArgs e)
		{
			var source = e.Data.GetData(typeof(ProductImageItem)) as ProductImageItem;
			var dest = ((ListBoxItem)sender).DataContext as ProductImageItem;
			if(source != null && dest != null)
			{
				this._viewModel.Drag(source, dest);
			}
		}

		/// <summary>
		/// An image whose URI does not parse throws, and the exception message is shown. A non-file
		/// URI gets a message and is not toggled. The finally block sets the checkbox back to the
		/// model's value, so clicking on a network image leaves it unchecked because IsWatermark
		/// stays false.
		/// </summary>
		private void ToggleWatermark_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var image = e.Parameter as JumiaProImage;
			try
			{
				var uri = new Uri(image.ImageUri);
				if(uri.IsFile)
				{
					// Runs before the flag flips; if it throws, IsWatermark keeps its old value.
					WatermarkSetting.CheckIsSetting(AppContext.CurrentShop, this);
					image.IsWatermark = !image.IsWatermark;
				}
				else
				{
					MessageBoxHelper.ShowMessage("网络图片不可添加水印！");
				}
			}
			catch(Exception ex)
			{
				MessageBoxHelper.ShowMessage(ex.Message);
			}
			finally
			{
				var checkbox = e.OriginalSource as CheckBox;
				if(checkbox != null)
				{
					checkbox.IsChecked = image.IsWatermark;
				}
			}
		}

		private void ToggleWatermark_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			// The command is enabled only when its parameter is an image, which
			// ToggleWatermark_Executed relies on.
			e.CanExecute = e.Parameter is JumiaProImage;
		}


		/// <summary>
		/// Both menu actions use SelectedItem.Value, which ContextMenu_ContextMenuOpening requires
		/// to be non-null before it enables them.
		/// </summary>
		private void ImageSaveAs_Click(object sender, RoutedEventArgs e)
		{
			ImageUtility.SaveAs(_viewModel.SelectedItem.Value.ImageUri);
		}

		private void CopyText_Click(object sender, RoutedEventArgs e)
		{
			ClipboardUtility.SetText(_viewModel.SelectedItem.Value.ImageUri);
		}

		/// <summary>
		/// Every menu item is enabled or disabled together, based only on whether a selected item
		/// with a value exists.
		/// </summary>
		private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			var contextMenu = (ContextMenu)sender;
			for(int i = 0; i < contextMenu.Items.Count; i++)
			{
				(contextMenu.ItemContainerGenerator.ContainerFromIndex(i) as MenuItem).IsEnabled = this._viewModel.SelectedItem != null && this._viewModel.SelectedItem.Value != null;
			}
		}
	}
}
