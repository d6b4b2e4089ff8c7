/*
 * Code-behind for a WPF window that takes a captured product through a multi-step matching flow
 * and then saves it. The constructor builds a MatchingProductViewModel that serves as both
 * DataContext and the shared state every handler reads and writes: main images, SKU values, detail
 * templates, the wait flag and the current step index. Long operations (step setup, execution,
 * image removal, template delete, save) run through ThreadProxy.Execute, and their callbacks clear
 * IsWaiting and show any error. The picture-source setting stored on the view model decides which
 * picker opens and which menu items are checked. SKU values get their custom images from a picker
 * or by dragging one image onto another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.ViewModel;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using GTA.Collect.Model.CollectBox;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.PMS;
using JSON.GTA.Utilities;

namespace JSON.GTA.Arise
{
	/// <summary>
	/// MatchingProduct.xaml 的交互逻辑
	/// </summary>
	public partial class MatchingProduct : BaseWindow
	{
		private MatchingProductViewModel _viewModels;

        public MatchingProduct(CaptureProduct capturePro, OnlineShop[] toShops, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            // The view model is assigned before InitializeComponent, so the XAML bindings resolve
            // against it as soon as they are created.
            this.DataContext = this._viewModels = new MatchingProductViewModel(capturePro, detailTemplates, toShops);
            // InitializeComponent must run before setMenuCheck, because it creates the menu items
            // that setMenuCheck changes.
            InitializeComponent();
            //加载图片方式
            setMenuCheck(_viewModels.Setting.PictureSetMenuItemTag.ToString());
        }

        /// <summary>
        /// Removes the main image carried in the hyperlink's Tag; if the Tag is not an
        /// AriseProductImage, nothing happens.
        /// </summary>
        private void RemoveMainImage_Click(object sender, RoutedEventArgs e)
        {
            AriseProductImage mianImage = (sender as Hyperlink).Tag as AriseProductImage;
            if (mianImage != null)
            {
                this._viewModels.MainImages.RemoveForThread(mianImage);
            }
        }

        /// <summary>
        /// Shows a 260x260 preview of the tagged image in a popup centred on Root. Setting IsOpen
        /// in the initializer opens it, and StaysOpen = false closes it on the next click outside.
        /// </summary>
        private void LockImage_Click(object sender, RoutedEventArgs e)
        {
            AriseProductImage mianImage = (sender as Hyperlink).Tag as AriseProductImage;
            var color = (Color)ColorConverter.ConvertFromString("#F1F2F7");
            Border Borderimage = new Border { BorderBrush = Brushes.Silver, Background = new SolidColorBrush(color), BorderThickness = new Thickness(1) };
            JSON.GTA.Controls.Image Image = new JSON.GTA.Controls.Image { Stretch = Stretch.Uniform, UriSource = mianImage.ImageUri, Width = 260, Height = 260 };
            Borderimage.Child = Image;
            var popup = new System.Windows.Controls.Primitives.Popup() { StaysOpen = false, PlacementTarget = Root, Placement = System.Windows.Controls.Primitives.PlacementMode.Center, Child = Borderimage, IsOpen = true };
        }

        /// <summary>
        /// Toggles selection on the clicked main image; Delete_Click later removes every image
        /// whose IsSelect is true.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var mainImage = (sender as JSON.GTA.Controls.Image).Tag as AriseProductImage;
            if (mainImage != null)
            {
                mainImage.IsSelect = !mainImage.IsSelect;
            }
        }

        private void BtAddHtml_Click(object sender, RoutedEventArgs e)
        {
            // Passes the current detail module names, or null when there are none, to the template
            // callback, then reloads the template list so new entries show.
            this._viewModels.DetailTemplateCallBack(true, this._viewModels.DetailMoudlNameList == null ? null : this._viewModels.DetailMoudlNameList.ToList(), null);
            this._viewModels.LoadTemplatesList(false);
        }

        /// <summary>
        /// Opens a picker and adds each chosen image as a main image. Only Local uses the local
        /// picker; any other type, including OnlineBank, goes through SelectOnlineImages. Cancel is
        /// set when the picker returns false, and then nothing is added.
        /// </summary>
        private void AddImages(SelectImageType type)
        {
            var arg = new SelectImageUriEventArgs(AppContext.CurrentShop, type);
            IEnumerable<Uri> images;

            if (arg.Type == SelectImageType.Local)
            {
                arg.Cancel = !SelectImageHelper.SelectLocalImages(out images, true, true, true);
            }
            else
            {
                arg.Cancel = !SelectImageHelper.SelectOnlineImages(out images, true);
            }
            arg.Images = images;
            if (!arg.Cancel && arg.Images != null)
            {
                foreach (var image in arg.Images)
                {
                    AddMainImagesImg(image.AbsoluteUri);
                }
            }

        }

        /// <summary>
        /// Wraps the URL in an AriseProductImage and appends it to MainImages.
        /// </summary>
        private void AddMainImagesImg(string imageUrl)
        {
            AriseProductImage mainImage = AriseProductImage.Create(imageUrl);
            _viewModels.MainImages.AddForThread(mainImage);
        }

        private void AddPicture_Click(object sender, RoutedEventArgs e)
        {
            //加载本地图片 1
            //加载本地图片 2
            //加载图片银行 4
            //加载网络图片 3
            string setPictureTag = _viewModels.Setting.PictureSetMenuItemTag.ToString();
            // A blank tag falls back to "1" (local). The tag comes from a number, so an unset
            // value of 0 becomes "0" and reaches the default branch, where no picker opens.
            if (string.IsNullOrWhiteSpace(setPictureTag))
            {
                setPictureTag = "1";
            }
            try
            {
                switch (setPictureTag)
                {
                    // Tags "1" and "2" both open the local picker, "3" the online picker and "4"
                    // the image bank.
                    case "1":
                    case "2":
                        AddImages(SelectImageType.Local);
                        break;
                    case "3":
                        AddImages(SelectImageType.Online);
                        break;
                    case "4":
                        AddImages(SelectImageType.OnlineBank);
                        break;
                    default:
                        break;
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Only menuItem2 and menuItem3 carry checkmarks. "2" checks menuItem2, "3" checks
        /// menuItem3, "1" and "4" clear both, and any other tag leaves them as they are.
        /// </summary>
        private void setMenuCheck(string tag)
        {
            if (tag == "1")
            {
                this.menuItem2.IsChecked = false;
                this.menuItem3.IsChecked = false;
            }
            if (tag == "2")
            {
                this.menuItem2.IsChecked = true;
                this.menuItem3.IsChecked = false;
            }
            if (tag == "3")
            {
                this.menuItem2.IsChecked = false;
                this.menuItem3.IsChecked = true;
            }
            if (tag == "4")
            {
                this.menuItem2.IsChecked = false;
                this.menuItem3.IsChecked = false;
            }
        }

        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            // Opens the picture-source menu on demand.
            menu.IsOpen = true;
        }

        /// <summary>
        /// The clicked item's string Tag first updates the checkmarks. It is then stored as an int;
        /// if the conversion fails, the stored value is 0.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)sender;
            String tag = menuItem.Tag as String;
            setMenuCheck(tag);
            _viewModels.Setting.PictureSetMenuItemTag = menuItem.Tag.ToInt32().GetValueOrDefault();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var images = this._viewModels.MainImages.Where(s => s.IsSelect);
            // The body runs only when the IsEmptyAndGreaterThanZero extension returns true for the
            // selected images.
            if (images.IsEmptyAndGreaterThanZero())
            {
                this._viewModels.IsWaiting = true;

                // ToArray fixes the selection into an array before the background removal starts,
                // so the deferred Where query is not re-run while MainImages changes.
                ThreadProxy.Execute(this._viewModels.RemoveImage, images.ToArray(), defaultCallBack);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择需要移除的主图");
            }
        }

        /// <summary>
        /// Shared completion callback; it always clears the wait flag and accepts a null result.
        /// </summary>
        void defaultCallBack(ThreadProxyCallbackResult result)
        {
            this._viewModels.IsWaiting = false;
            if (result != null && result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        private void ClearImage_Click(object sender, RoutedEventArgs e)
        {
            // Removes every main image, selected or not.
            this._viewModels.MainImages.Clear();
            MessageBoxHelper.ShowMessage("清空主图成功");
        }

        /// <summary>
        /// Steps back one layer. The step index is used directly as a position in CaptureDatas, so
        /// the two must stay aligned.
        /// </summary>
        private void PrviousStep_Click(object sender, RoutedEventArgs e)
        {
            this._viewModels.currentVisibilityLayer--;
            this._viewModels.CaptureDataSelect = this._viewModels.CaptureDatas[this._viewModels.currentVisibilityLayer];
        }

        private void NextStep_Click(object sender, RoutedEventArgs e)
        {
            // Step 0 runs initDatas with the combo box's selected index, and step 1 runs Execute.
            // Both advance through InitDatasCallbackMethod; later steps do nothing here.
            switch (this._viewModels.currentVisibilityLayer)
            {
                case 0:
                    this._viewModels.IsWaiting = true;
                    this._viewModels.WaitMessage = string.Empty;
                    ThreadProxy.Execute(this._viewModels.initDatas, this._comboBox.SelectedIndex, this.InitDatasCallbackMethod);
                    break;
                case 1:
                    this._viewModels.IsWaiting = true;
                    this._viewModels.WaitMessage = string.Empty;
                    ThreadProxy.Execute(this._viewModels.Execute, this.InitDatasCallbackMethod);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Advances to the next layer only when the background work succeeded. After an error the
        /// user stays on the current step.
        /// </summary>
        private void InitDatasCallbackMethod(ThreadProxyCallbackResult result)
        {
            this._viewModels.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }

            this._viewModels.currentVisibilityLayer++;
            this._viewModels.CaptureDataSelect = this._viewModels.CaptureDatas[this._viewModels.currentVisibilityLayer];
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            this._viewModels.IsWaiting = true;
            this._viewModels.WaitMessage = "正在保存...";
            // On success, setting DialogResult to true closes the dialog. On error the message is
            // shown and the window stays open; a null result only clears the wait flag.
            ThreadProxy.Execute(this._viewModels.Save,
               new Action<ThreadProxyCallbackResult>(result =>
               {
                   this._viewModels.IsWaiting = false;
                   if (result != null)
                   {
                       if (result.HasError)
                       {
                           MessageBoxHelper.ShowMessage(result.Error.Message);
                       }
                       else
                       {
                           this.DialogResult = true;
                       }
                   }
               }));
        }

        /// <summary>
        /// Reloads the template list and then reports any error from the completed operation.
        /// </summary>
        private void hu(ThreadProxyCallbackResult relust)
        {
            this._viewModels.LoadTemplatesList(false);
            if (relust.HasError)
            {
                MessageBoxHelper.ShowMessage(relust.Error.Message);
            }
        }

        /// <summary>
        /// Hands the template bound to the clicked link to the view model for editing.
        /// </summary>
        private void EditorHtml_Click(object sender, RoutedEventArgs e)
        {
            var d = (sender as Hyperlink).Tag as DetailTemplateEntity;
            this._viewModels.UpdateTemplate(d);
        }

        private void Deletedescribe_Click(object sender, RoutedEventArgs e)
        {
            var d = (sender as Hyperlink).Tag as DetailTemplateEntity;
            // A TemplateViewModel is built around the tagged template only to run its Delete in
            // the background.
            var m = new TemplateViewModel(false, null, d);

            ThreadProxy.Execute(m.Delete, new Action<ThreadProxyCallbackResult>(realst =>
            {
                // The list reloads before the error check, so it shows the current templates
                // whether or not the delete failed.
                this._viewModels.LoadTemplatesList(false);

                if (realst.HasError)
                {
                    MessageBoxHelper.ShowMessage(realst.Error.Message);
                }
            }));
        }

        private void BulkChanges_Click(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the menu item actually clicked, and its Tag holds an index into
            // AttributeOptions. For example, a Tag of "2" sets every property option to
            // AttributeOptions[2].
            var selectIndex = Convert.ToInt32((e.OriginalSource as MenuItem).Tag);
            foreach (var pro in _viewModels.PropertyOptions)
            {
                pro.SelectedAttributeOption = _viewModels.AttributeOptions[selectIndex];
            }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes are forwarded unchanged to the view model.
            _viewModels.ListBox_SelectionChanged(sender, e);
        }

        /// <summary>
        /// This overload takes RoutedEventArgs; the one further down takes
        /// DependencyPropertyChangedEventArgs. Both forward to the view model.
        /// </summary>
        private void ListBox_IsVisibleChanged(object sender, RoutedEventArgs e)
        {
            _viewModels.ListBox_IsVisibleChanged(sender, e);
        }

        private void delete_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is the SKU value to remove, and its Tag is the MatchSku
            // that owns it.
            var parent = sender as FrameworkElement as ImageButton;
            var value = parent.DataContext as MatchSkuValue;
            var selected = parent.Tag as MatchSku;
            selected.Values.Remove(value);
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a move drag that carries the image's Tag. Image_Drop reads a MatchSkuValue
            // from the data, so only a Tag holding a MatchSkuValue can lead to a swap.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                var image = (JSON.GTA.Controls.Image)sender;
                if (image.Tag != null)
                {
                    DragDrop.DoDragDrop(image, image.Tag, DragDropEffects.Move);
                }
            }
        }

        private void Image_Drop(object sender, DragEventArgs e)
        {
            // Records the image-exchange function, then swaps images between the dragged value and
            // the value bound to the drop target.
            FunctionRecord.Current.Record(GtaFunctions.HsMaitchProductImageExchange);
            MatchSkuValue selectImageMatchSkuValue = null;
            var currentImageMatchSkuValue = e.Data.GetData(typeof(MatchSkuValue)) as MatchSkuValue;
            var container = (JSON.GTA.Controls.Image)sender;
            if (container.DataContext is MatchSkuValue)
            {
                selectImageMatchSkuValue = container.DataContext as MatchSkuValue;
            }

            // No swap happens when either side is not a MatchSkuValue or when an image is dropped
            // on itself.
            if (currentImageMatchSkuValue != null
                && selectImageMatchSkuValue != null
                && currentImageMatchSkuValue != selectImageMatchSkuValue)
            {
                // Swaps through a temporary, so each value ends up with the other's CustomImage,
                // including null.
                var temp = selectImageMatchSkuValue.CustomImage;
                selectImageMatchSkuValue.CustomImage = currentImageMatchSkuValue.CustomImage;
                currentImageMatchSkuValue.CustomImage = temp;
            }
        }

        /// <summary>
        /// Uses the same picker rules as AddImages but returns only the first chosen image's
        /// absolute URI. It returns null when the picker is cancelled or returns no images.
        /// </summary>
        private String AddImages1(SelectImageType type)
        {
            var arg = new SelectImageUriEventArgs(AppContext.CurrentShop, type);
            IEnumerable<Uri> images;

            if (arg.Type == SelectImageType.Local)
            {
                arg.Cancel = !SelectImageHelper.SelectLocalImages(out images, true, true, true);
            }
            else
            {
                arg.Cancel = !SelectImageHelper.SelectOnlineImages(out images, true);
            }
            arg.Images = images;
            if (!arg.Cancel && arg.Images != null)
            {
                foreach (var image in arg.Images)
                {
                    return image.AbsoluteUri;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the tagged SKU value's custom image with a local pick; if the picker is
        /// cancelled, the current image stays.
        /// </summary>
        private void selectLocalImage_Click(object sender, RoutedEventArgs e)
        {
            var ImageButton = (sender as FrameworkElement as ImageButton);
            var value = ImageButton.Tag as MatchSkuValue;
            var imgUrl = AddImages1(SelectImageType.Local);
            if (imgUrl != null)
            {
                value.CustomImage = AriseProductImage.Create(imgUrl);
            }
        }

        /// <summary>
        /// Clears the custom image of the SKU value held in the button's Tag.
        /// </summary>
        private void removeImage_Click(object sender, RoutedEventArgs e)
        {
            var ImageButton = (sender as FrameworkElement as ImageButton);
            var value = ImageButton.Tag as MatchSkuValue;
            value.CustomImage = null;
        }

        /// <summary>
        /// Takes the image from the image bank; in AddImages1 this type goes through
        /// SelectOnlineImages. A cancelled pick leaves the image unchanged.
        /// </summary>
        private void selectImageBank_Click(object sender, RoutedEventArgs e)
        {
            var ImageButton = (sender as FrameworkElement as ImageButton);
            var value = ImageButton.Tag as MatchSkuValue;
            var imgUrl = AddImages1(SelectImageType.OnlineBank);
            if (imgUrl != null)
            {
                value.CustomImage = AriseProductImage.Create(imgUrl);
            }
        }

        /// <summary>
        /// Takes the image from an online pick; a cancelled pick leaves the current image in place.
        /// </summary>
        private void selectOnlineImage_Click(object sender, RoutedEventArgs e)
        {
            var ImageButton = (sender as FrameworkElement as ImageButton);
            var value = ImageButton.Tag as MatchSkuValue;
            var imgUrl = AddImages1(SelectImageType.Online);
            if (imgUrl != null)
            {
                value.CustomImage = AriseProductImage.Create(imgUrl);
            }
        }

        /// <summary>
        /// Handles the visibility-change signature and forwards it to the view model.
        /// </summary>
        private void ListBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _viewModels.ListBox_IsVisibleChanged(sender, e);
        }
    }
}
