/*
 * A WPF dialog that takes one captured product through three steps and imports it into the target
 * shops: basic info with main images, then product attributes, then specification choice and save.
 * currentVisibilityLayer tracks the step (1 to 3). The Next and Previous handlers toggle panel
 * visibility and set CaptureDataSelect to the matching CaptureDatas entry. Slow view-model work
 * runs through ThreadProxy.Execute: IsWaiting is set before the call, and the callback clears it
 * and shows any error. The way main images are added is a persisted setting, "1" editor, "2" local
 * files or "3" online URLs, shared by the settings menu and Add_picture_Click.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using GTA.Collect.Model;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.CustomControls;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.ViewModel;
using JSON.GTA.Utilities;
using GTA.Collect.Model.CollectBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// CollectASinglel.xaml 的交互逻辑
    /// </summary>
    public partial class CollectASingle : BaseWindow
    {
        /// <summary>
        /// Created once in the constructor and also used as the DataContext, so XAML bindings and
        /// this code-behind share one instance holding all product state.
        /// </summary>
        private CollectASingleViewModel _viewModel;
        /// <summary>
        /// 记录采集的产品是否是速卖通的产品
        /// </summary>
        bool isCommon = false;
        public CollectASingle(CaptureProduct captureProduct, OnlineShop[] toShops, CallBackDetailTemplates detailTemplates = null)
        {
            InitializeComponent();

            // The null check runs after InitializeComponent, so the XAML is already loaded when
            // the exception is thrown.
            if (captureProduct == null)
            {
                throw new ArgumentNullException(nameof(captureProduct));
            }
            if (captureProduct.CaptureType == ImportType.WebInteractive)
            {
                this.Title = "网店交互";
            }
            // The retain-type combo lists every value of DescRetainType.
            cmbReatin.ItemsSource = System.Enum.GetValues(typeof(DescRetainType));
            this.DataContext = this._viewModel = new CollectASingleViewModel(captureProduct, toShops);

            this._viewModel.DetailTemplateCallBack = detailTemplates;
            // Step 1 is basic info, 2 is product attributes and 3 is specifications with Save.
            // Only NextStep, matchProperCallBack and PrviousStep_Click change this value.
            currentVisibilityLayer = 1;
            // A blank or whitespace setting falls back to "1". A value other than "1" to "3"
            // leaves every menu item unchecked, because setMenuCheck has no default case.
            string tag = SettingBLL.CreateInstance().GetSetting(SettingKeys.CayjrCollectShopeePicSetting);
            if (!string.IsNullOrWhiteSpace(tag))
            {
                setMenuCheck(tag);
            }
            else
            {
                setMenuCheck("1");
            }
            // For TaoBao shops the two logistics elements are shown and the price row grows to 75
            // so they fit.
            isCommon = _viewModel.CurrentShop.StoreType == StoreType.TaoBao;
            if (isCommon)
            {
                logistics.Visibility = logistics1.Visibility = Visibility.Visible;
                priceRowH.Height = new GridLength(75);
            }
        }

        void Add_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other template dialogs, this one always passes false in place of
            // isCommon.
            new AddProductBasisDataInteractive(this._viewModel.BasicTemplateBLL, null, false).ShowDialog();
        }

        private void txtShipday_Click(object sender, RoutedEventArgs e)
        {

        }

        #region 保存到平台
        /// <summary>
        /// 保存到平台
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Save is allowed when either value array is null or the two counts multiply to at
                // most 50. For example, 7 × 7 = 49 passes, while 6 × 9 = 54 is rejected with the
                // message below.
                if (_viewModel.GatherShopeeVariationAttrss.Values1 == null 
                    || _viewModel.GatherShopeeVariationAttrss.Values2 == null
                    || _viewModel.GatherShopeeVariationAttrss.Values1.Length*_viewModel.GatherShopeeVariationAttrss.Values2.Length <= 50)
                {
                    _viewModel.IsWaiting = true;
                    _viewModel.WaitMessage = "正在导入产品";
                    // Save runs in the background. Errors from it come back through
                    // result.HasError in this callback, not through the surrounding catch.
                    ThreadProxy.Execute(_viewModel.Save, (result) =>
                    {
                        _viewModel.IsWaiting = false;
                        _viewModel.WaitMessage = string.Empty;
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.Message);
                        }
                        else
                        {
                            // DialogResult true tells the code that opened this dialog that the
                            // import succeeded.
                            this.DialogResult = true;

                            // The message joins the nicknames of every target shop with commas.
                            MessageBoxHelper.ShowMessage($"已成功导入1个产品到{string.Join(",", _viewModel.OnlineShops.Select(o => o.Nickname))}店铺，请至该店铺进行查看");

                            this.Close();
                        }
                    });
                }
                else
                {
                    MessageBoxHelper.ShowMessage("规格1和规格2的组合种类不能超过50种");
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }
        #endregion

        #region 步骤
        /// <summary>
        /// Callback for MainImageOperation started at step 1. It always clears the waiting state,
        /// ignores a null result, and only on success selects CaptureDatas[1] and moves to step 2.
        /// </summary>
        private void NextResult(ThreadProxyCallbackResult result)
        {
            this._viewModel.IsWaiting = false;

            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    _viewModel.CaptureDataSelect = _viewModel.CaptureDatas[1];

                    //选中商品详情
                    NextStep();
                }
            }
        }

        /// <summary>
        /// 下一步:基础信息==》产品属性
        /// </summary>
        void NextStep()
        {
            // Copies the URIs of the current main images into ShopeeProductConvert.Images before
            // the basic panel is hidden, so the images chosen in step 1 go with the product.
            this._viewModel.ShopeeProductConvert.Images = this._viewModel.GetImageImage(this._viewModel.MainImages.Select(m => m.ImageUri).ToArray()).ToArray();
            grBasis.Visibility = Visibility.Collapsed;
            btnDeleteImg.Visibility = Visibility.Collapsed;
            btnClearImage.Visibility = Visibility.Collapsed;
            spProductAttr.Visibility = Visibility.Visible;
            btnPreviousStep.Visibility = Visibility.Visible;
            Add_picture.Visibility = Visibility.Collapsed;
            Add_pictureSet.Visibility = Visibility.Collapsed;
            btnTranslation.Visibility = Visibility.Collapsed;
            basicInfo.Visibility = Visibility.Collapsed;

            // InitDatas runs in the background with no callback, so the step counter below
            // advances at once rather than after InitDatas finishes.
            ThreadProxy.Execute(this._viewModel.InitDatas);
            currentVisibilityLayer++;
        }

        //当前显示图层
        int currentVisibilityLayer;

        void NextStep_Click(object sender, RoutedEventArgs e)
        {
            // There is no case 3 because matchProperCallBack hides the Next button on reaching
            // step 3.
            switch (currentVisibilityLayer)
            {
                case 1:
                    {
                        //验证:主图必选
                        if (ValidationMainImg())
                        {
                            // SaveBasicInfo runs on the UI thread before MainImageOperation
                            // starts, so the image work sees the saved basic info; NextResult then
                            // advances the step.
                            this._viewModel.IsWaiting = true;
                            _viewModel.WaitMessage = "正在处理组装数据...";
                            this._viewModel.SaveBasicInfo();
                            ThreadProxy.Execute(this._viewModel.MainImageOperation, NextResult);
                        }
                    }
                    break;
                case 2:
                    {
                        _viewModel.WaitMessage = "正在处理产品属性...";
                        this._viewModel.IsWaiting = true;
                        // Step 2 moves to step 3 only when execute succeeds, in
                        // matchProperCallBack.
                        ThreadProxy.Execute(this._viewModel.execute, matchProperCallBack);
                    }
                    break;
            }
        }

        /// <summary>
        /// On success it swaps the attribute panel for the specification panel and the Save button,
        /// hides Next, moves from step 2 to 3 and selects CaptureDatas[2]. On error it stays on
        /// step 2.
        /// </summary>
        void matchProperCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    this.spProductAttr.Visibility = Visibility.Collapsed;
                    this.btnSave.Visibility = Visibility.Visible;
                    this.SpecificationsChoice.Visibility = Visibility.Visible;
                    this.btnNextStep.Visibility = Visibility.Collapsed;
                    currentVisibilityLayer++;
                    _viewModel.CaptureDataSelect = _viewModel.CaptureDatas[2];
                }
            }
        }

        //主图验证
        bool ValidationMainImg()
        {
            // A category ID of zero or less means no category has been chosen.
            if (this._viewModel.SelectBasisInfo.CategoryID <= 0)
            {
                MessageBoxHelper.ShowMessage("产品分类必填！");
                return false;
            }

            // Counts the items shown in listBox. One to nine are allowed, so for example 0 or 10
            // images block the next step.
            if (this.listBox.Items.Count <= 0 || this.listBox.Items.Count > 9)
            {
                MessageBoxHelper.ShowMessage("产品主图只能选择1-9张！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 上一步: 商品属性==》基础信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PrviousStep_Click(object sender, RoutedEventArgs e)
        {
            // Step 2 goes back to 1, restoring the image and basic-info controls and
            // CaptureDatas[0]. Step 3 goes back to 2, showing the attributes and the Next button
            // again. At step 1 nothing happens.
            switch (currentVisibilityLayer)
            {
                case 2:
                    {
                        this.btnClearImage.Visibility = Visibility.Visible;
                        this.grBasis.Visibility = Visibility.Visible;
                        this.btnDeleteImg.Visibility = Visibility.Visible;
                        this.spProductAttr.Visibility = Visibility.Collapsed;
                        this.btnPreviousStep.Visibility = Visibility.Collapsed;
                        this.basicInfo.Visibility = Visibility.Visible;
                        this.Add_picture.Visibility = Visibility.Visible;
                        this.Add_pictureSet.Visibility = Visibility.Visible;
                        this.btnTranslation.Visibility = Visibility.Visible;
                        currentVisibilityLayer--;
                        this._viewModel.CaptureDataSelect = _viewModel.CaptureDatas[0];
                        break;
                    }
                case 3:
                    {
                        this.spProductAttr.Visibility = Visibility.Visible;
                        this.btnSave.Visibility = Visibility.Collapsed;
                        this.SpecificationsChoice.Visibility = Visibility.Collapsed;
                        this.btnNextStep.Visibility = Visibility.Visible;
                        currentVisibilityLayer--;
                        _viewModel.CaptureDataSelect = _viewModel.CaptureDatas[1];
                    }
                    break;
            }
        }

        #endregion

        #region 图片
        void ClearImage_Click(object sender, RoutedEventArgs e)
        {
            // Removes every main image at once, with no confirmation.
            this._viewModel.MainImages.Clear();
        }
        void Delete_Click(object sender, RoutedEventArgs e)
        {
            // ToArray below takes a fixed snapshot of the selected images, so the background
            // removal does not enumerate a query over the collection it is changing.
            var select = this._viewModel.MainImages.Where(s => s.IsSelect);
            if (select.IsEmptyAndGreaterThanZero())
            {
                this._viewModel.IsWaiting = true;
                ThreadProxy.Execute(this._viewModel.RemoveImage, select.ToArray(), DefaultCallBack);
            }
        }
        /// <summary>
        /// Shared callback for background work that has no follow-up step. It clears the waiting
        /// state and only reports errors.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this._viewModel.IsWaiting = false;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            }
        }

        /// <summary>
        /// 添加产品主图
        /// </summary>
        /// <param name="type">SelectImageType</param>
        private void AddImages(SelectImageType type)
        {
            // The event args use AppContext.CurrentShop, not the view model's shop. For
            // OnlineURIAndCopy no picker is shown.
            var argg = new SelectImageUriEventArgs(AppContext.CurrentShop, type);
            if (argg.Type != SelectImageType.OnlineURIAndCopy)
            {
                IEnumerable<Uri> images;

                // Local files are picked with limitSize false. If a picker is cancelled, Cancel
                // becomes true and nothing is added.
                if (argg.Type == SelectImageType.LocalUri)
                    argg.Cancel = !SelectImageHelper.SelectLocalImages(out images
                           , limitSize: false);
                else
                    argg.Cancel = !SelectImageHelper.SelectOnlineImages(out images);

                argg.Images = images;
            }
            if (!argg.Cancel && argg.Images != null)
            {
                foreach (var item in argg.Images)
                {
                    // Each picked URI is added as its absolute string.
                    this.AddMainImagesImg(item.AbsoluteUri);
                }
            }
        }
        /// <summary>
        /// 添加产品主图
        /// </summary>
        /// <param name="imageurl">主图url</param>
        private void AddMainImagesImg(string imageurl)
        {
            ShopeeProImage image = new ShopeeProImage(imageurl);
            // AddForThread is used to add to the bound collection.
            this._viewModel.MainImages.AddForThread(image);
        }

        void Add_picture_Click(object sender, RoutedEventArgs e)
        {
            // The setting is read again on every click, so a change made in the settings menu
            // applies right away. "1" opens the image editor, "2" picks local files, "3" picks
            // online URLs, and any other value does nothing.
            string tag = SettingBLL.CreateInstance().GetSetting(SettingKeys.CayjrCollectShopeePicSetting);
            if (string.IsNullOrWhiteSpace(tag))
            {
                tag = "1";
            }
            try
            {
                switch (tag)
                {
                    case "1":
                        {
                            ImageOperationEditor infoWindow = new ImageOperationEditor(this._viewModel);
                            if (infoWindow.ShowDialog() == true)
                            {
                                this._viewModel.IsWaiting = true;
                                // The editor's selected images are applied in the background only
                                // when the editor returns true.
                                ThreadProxy.Execute(this._viewModel.SetMianImage, infoWindow.SelectImage.ToArray(), DefaultCallBack);
                            }
                            break;
                        }
                    case "2":
                        {
                            AddImages(SelectImageType.LocalUri);
                            break;
                        }
                    case "3":
                        {
                            AddImages(SelectImageType.OnlineUri);
                            break;
                        }
                }
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, keeping its original stack trace.
                throw;
            }
        }
        #endregion

        #region 产品模板管理

        void Editor_Click(object sender, RoutedEventArgs e)
        {
            // The Tag of the clicked hyperlink carries the template; the as cast gives null if it
            // is not a BasisProductConfigInfo.
            var file = ((Hyperlink)sender).Tag as BasisProductConfigInfo;
            new AddProductBasisDataInteractive(_viewModel.BasicTemplateBLL, file, isCommon).ShowDialog();
        }

        void TranslateButton_Click(object sender, RoutedEventArgs e)
        {
            // The button sits inside a Popup whose PlacementTarget is the TextBox to translate.
            // The popup is closed before translation starts.
            var window = ((Button)sender).Parent as Popup;
            if (window.IsOpen)
            {
                window.IsOpen = false;
            }
            var txt = window.PlacementTarget as TextBox;

            var t = new TranslatorBLL();
            t.AsyncTranslate(txt.Text, false, (isSuccess, result) =>
            {
                if (isSuccess)
                {
                    txt.Text = result;
                    // Setting Text from code does not push the value to the bound property by
                    // itself, so the binding is updated explicitly. The box is re-enabled whether
                    // or not translation succeeded.
                    txt.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }
                txt.IsEnabled = true;
            });
        }

        void TranslateAli_Click(object sender, RoutedEventArgs e)
        {
            this._viewModel.TranslateAli();
        }

        /// <summary>
        /// 商品属性批量修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BulkChanges_Click(object sender, RoutedEventArgs e)
        {
            // The Tag of the menu item that raised the event is an index into AttributeOptions,
            // and every property gets that same option. For example, Tag "0" sets all of them to
            // AttributeOptions[0].
            int index = Convert.ToInt32(((MenuItem)e.OriginalSource).Tag);
            foreach (PropertyOptionsAttr item in _viewModel.PropertyOptions)
            {
                item.SelectedAttributeOption = _viewModel.AttributeOptions[index];
            }
        }

        /// <summary>
        /// 引用基础模版
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UseTemplate_Click(object sender, RoutedEventArgs e)
        {
            var file = ((Hyperlink)sender).Tag as BasisProductConfigInfo;
            // The template is applied by file name, and only after the user confirms.
            if (MessageBoxHelper.ConfirmYesNo($"确认引用{file.FileName}模版！", null))
            {
                this._viewModel.SetProductBasicInfo(file.FileName);
            }
        }

        //编辑产品模板
        void EditTemplate_Click(object sender, RoutedEventArgs e)
        {
            var file = ((Hyperlink)sender).Tag as BasisProductConfigInfo;
            // Unlike Editor_Click, a missing template gives a message instead of opening the
            // editor.
            if (file != null)
            {
                new AddProductBasisDataInteractive(_viewModel.BasicTemplateBLL, file, isCommon).ShowDialog();
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要编辑的产品模版！");
            }
        }

        //删除产品模版
        void DelProTemplate_Click(object sender, RoutedEventArgs e)
        {
            var file = ((Hyperlink)sender).Tag as BasisProductConfigInfo;
            if (file != null)
            {
                if (MessageBoxHelper.ConfirmYesNo($"确认删除{file.FileName}模版！", null))
                {
                    this._viewModel.IsWaiting = true;
                    // Deletes by template ID in the background; errors are shown by
                    // DefaultCallBack.
                    ThreadProxy.Execute(this._viewModel.DeleteFilterFile, file.ID, DefaultCallBack);
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要删除的产品模版！");
            }
        }

        void optionNew_Executed(object sender, RoutedEventArgs e)
        {
            // Opening the template dialog with null creates a new template.
            new AddProductBasisDataInteractive(_viewModel.BasicTemplateBLL, null, isCommon).ShowDialog();
        }

        void SaveAsOption_Click(object sender, RoutedEventArgs e)
        {
            // Checks the category on ShopeeProductConvert, while ValidationMainImg checks
            // SelectBasisInfo. An empty string is passed as the name.
            if (this._viewModel.ShopeeProductConvert.CategoryId > 0)
            {
                this._viewModel.SaveAsProductBasisData(string.Empty);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择一个类目");
            }
        }

        #endregion

        private void LockImage_Click(object sender, RoutedEventArgs e)
        {
            // Shows a 260×260 preview centered on Root. StaysOpen false closes the popup on a
            // click outside it.
            var image = ((Hyperlink)sender).Tag as ShopeeProImage;

            var color = (Color)ColorConverter.ConvertFromString("#F1F2F7");

            Border b = new Border();
            b.BorderBrush = Brushes.Silver;
            b.Background = new SolidColorBrush(color);
            b.BorderThickness = new System.Windows.Thickness(1);
            JSON.GTA.Controls.Image imageControl = new JSON.GTA.Controls.Image() { Stretch = Stretch.Uniform, UriSource = image.ImageUri, Width = 260, Height = 260 };
            b.Child = imageControl;
            Popup p = new Popup();
            p.StaysOpen = false;
            p.PlacementTarget = this.Root;
            p.Placement = PlacementMode.Center;
            p.Child = b;
            p.IsOpen = true;
        }

        private void RemoveMainImage_Click(object sender, RoutedEventArgs e)
        {

            var image = ((Hyperlink)sender).Tag as ShopeeProImage;
            if (image != null)
            {
                // RemoveForThread removes only this image.
                this._viewModel.MainImages.RemoveForThread(image);
            }
        }

        private void Image_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var image = ((JSON.GTA.Controls.Image)sender).Tag as JSON.GTA.Shopee.Entity.ShopeeProImage;
            if (image != null)
            {
                // Toggles the selection flag that Delete_Click uses to decide which images to
                // remove.
                image.IsSelect = !image.IsSelect;
            }
        }

        void Setting_Click(object sender, RoutedEventArgs e)
        {
            menu.IsOpen = true;
        }

        /// <summary>
        /// Checks exactly one of the three menu items for "1" to "3"; any other tag leaves the
        /// checks as they were.
        /// </summary>
        private void setMenuCheck(string tag)
        {
            switch (tag)
            {
                case "1":
                    {
                        menuItem1.IsChecked = true;
                        menuItem2.IsChecked = false;
                        menuItem3.IsChecked = false;

                        break;
                    }
                case "2":
                    {
                        menuItem1.IsChecked = false;
                        menuItem2.IsChecked = true;
                        menuItem3.IsChecked = false;
                        break;
                    }
                case "3":
                    {
                        menuItem1.IsChecked = false;
                        menuItem2.IsChecked = false;
                        menuItem3.IsChecked = true;
                        break;
                    }
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            string tag = ((MenuItem)sender).Tag as string;
            setMenuCheck(tag);

            // The choice is saved after the checks are updated, so the next Add_picture_Click and
            // the next window opened both use it.
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.CayjrCollectShopeePicSetting, tag);
        }
    }
}
