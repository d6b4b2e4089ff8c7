/*
 * Runs a four-step dialog that turns one captured product into a product listing for the first of
 * the given shops. The step in view is tracked in currentVisibilityLayer (1 basic info and main
 * images, 2 product attributes, 3 SKU attributes, 4 description and save). Each Next click hands a
 * view-model conversion to ThreadProxy.Execute, and only its success callback swaps panel
 * visibility, moves CaptureDataSelect and bumps the layer, so a failed step leaves the user where
 * they were. Image adding follows a saved upload option that the settings menu both shows and
 * stores, and template links open, apply or delete product templates through the view model.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.CustomControls;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// 单个刊登商品界面（取消拖拽）
    /// CollectASingle.xaml 的交互逻辑
    /// </summary>
    public partial class CollectASingle : BaseWindow
    {
        #region fields
        #region public
        /// <summary>
        /// Shared view model; it is also the window's DataContext, so the XAML bindings and these
        /// handlers work on the same instance.
        /// </summary>
        public CollectASingleViewModel _viewModel;
        //当前显示上下文
        public int currentVisibilityLayer;
        #endregion
        #region private
        /// <summary>
        /// While true, ListBox_SelectionChanged leaves Filter alone, so the selections that
        /// ListBox_IsVisibleChanged adds in code are not written back.
        /// </summary>
        private bool IsSelectionChanged = false;//属性ListBox级联菜单
        #endregion
        #endregion
        #region Prop
        /// <summary>
        /// Target shop for template dialogs, taken from the first element of toShops.
        /// </summary>
        private OnlineShop OnlineShop { get; set; }
        #endregion
        #region constructor
        public CollectASingle(CaptureProduct captureProduct, OnlineShop[] toShops,CallBackDetailTemplates detailTemplates)
        {
            // The named controls used by setMenuCheck exist only after InitializeComponent, so it
            // has to run first.
            InitializeComponent();

            //设置当前界面显示上下文
            currentVisibilityLayer = 1;
            // First throws on an empty toShops array, so callers must pass at least one shop.
            OnlineShop = toShops.First();
            DataContext = _viewModel = new CollectASingleViewModel(toShops, captureProduct);

            // Restores the saved image upload option in the menu; with no saved value, option "1"
            // is shown as checked, which is the same default Add_picture_Click uses.
            string optionKey = SettingBLL.CreateInstance().GetSetting(SettingKeys.上传图片选项);
            if (!string.IsNullOrWhiteSpace(optionKey))
            {
               setMenuCheck(optionKey);
            }
            else
            {
                setMenuCheck("1");
            }
        }
        #endregion

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 删除选中的图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Where is lazy; the ToArray below takes a snapshot of the selected images at click
            // time before the work is handed off.
            var selectImages = _viewModel.Images.Where(s => s.IsSelect);
            if (selectImages.IsEmptyAndGreaterThanZero())
            {
                _viewModel.IsWaiting = true;
                // IsWaiting stays true until DefaultCallBack clears it.
                ThreadProxy.Execute(_viewModel.RemoveImage, selectImages.ToArray(), DefaultCallBack);
            }
        }

        /// <summary>
        /// 默认回调
        /// </summary>
        /// <param name="result"></param>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // Shared callback that clears the wait state and reports only errors; a null result is
            // treated like success.
            _viewModel.IsWaiting = false;
            if (result != null && result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        private void Add_picture_Click(object sender, RoutedEventArgs e)
        {
            //主图按钮添加图片
            string optionKey = SettingBLL.CreateInstance().GetSetting(SettingKeys.上传图片选项);
            // Missing or blank setting falls back to "1", the image editor dialog.
            if (string.IsNullOrWhiteSpace(optionKey))
            {
                optionKey = "1";
            }
            try
            {

                // "1" opens the editor and sets its chosen images as main images, "2" picks local
                // files, "3" picks online URLs; any other value does nothing.
                switch (optionKey)
                {
                    case "1":
                        ImageOperationEditor editor = new ImageOperationEditor(_viewModel);
                        bool? isok = editor.ShowDialog();
                        // ShowDialog returns bool?, so only an explicit true counts as
                        // confirmation; false or null skips the update.
                        if (isok == true)
                        {
                            _viewModel.IsWaiting = true;
                            ThreadProxy.Execute(_viewModel.SetMianImage, editor.SelectImage.ToArray(), DefaultCallBack);
                        }
                        break;
                    case "2":
                        AddImages(SelectImageType.Local);
                        break;
                    case "3":
                        AddImages(SelectImageType.Online);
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
        /// 添加一张图片（根据格式）
        /// </summary>
        private void AddImages(SelectImageType type)
        {
            // Only Local or Online is passed in from Add_picture_Click, so the selection branch
            // below runs for both of those.
            SelectImageUriEventArgs e = new SelectImageUriEventArgs(AppContext.CurrentShop, type);
            if (e.Type != SelectImageType.OnlineBank)
            {
                IEnumerable<Uri> images;
                if (e.Type == SelectImageType.Local)
                {
                    //获取图片本地连接
                    e.Cancel = !SelectImageHelper.SelectLocalImages(out images, false, true, true);
                }
                else
                {
                    //获取图片网络连接
                    e.Cancel = !SelectImageHelper.SelectOnlineImages(out images, false);
                }
                // e.Cancel is true when the picker reports no selection, which stops the loop
                // below from adding anything.
                e.Images = images;
            }
            if (!e.Cancel && e.Images != null)
            {
                foreach (var item in e.Images)
                {
                    // Each picked Uri goes in as its absolute string form, one LazadaProImage per
                    // Uri.
                    AddMainImagesImg(item.AbsoluteUri);
                }
            }
        }
        /// <summary>
        /// 添加商品图片
        /// </summary>
        /// <param name="imageurl"></param>
        private void AddMainImagesImg(string imageurl)
        {
            var newimgage = new LazadaProImage(imageurl);
            // Adds through AddForThread rather than a plain Add.
            _viewModel.Images.AddForThread(newimgage);//添加执行
        }

        private void ClearImage_Click(object sender, RoutedEventArgs e)
        {
            // Clears the whole list at once, with no confirmation and no wait state.
            _viewModel.Images.Clear();
        }

        /// <summary>
        /// 上一步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrviousStep_Click(object sender, RoutedEventArgs e)
        {
            // Steps back one layer by undoing what the matching Next callback showed; on layer 1
            // no case matches and nothing happens.
            switch (currentVisibilityLayer)
            {
                case 2:
                    grBasis.Visibility = System.Windows.Visibility.Visible;
                    btnDeleteImg.Visibility = System.Windows.Visibility.Visible;
                    btnClearImage.Visibility = System.Windows.Visibility.Visible;
                    spProductAttr.Visibility = System.Windows.Visibility.Collapsed;
                    btnPreviousStep.Visibility = System.Windows.Visibility.Collapsed;
                    Add_picture.Visibility = System.Windows.Visibility.Visible;
                    btnTranslation.Visibility = System.Windows.Visibility.Visible;
                    basicInfo.Visibility = System.Windows.Visibility.Visible;
                    currentVisibilityLayer--;
                    // Going back also resets CaptureDataSelect to the entry for the target step:
                    // index 0 for layer 1, 1 for layer 2, 2 for layer 3.
                    _viewModel.CaptureDataSelect = _viewModel.CaptureDatas[0];
                    break;
                case 3:
                    spProductAttr.Visibility = System.Windows.Visibility.Visible;
                    spSkuAttr.Visibility = System.Windows.Visibility.Collapsed;
                    currentVisibilityLayer--;
                    btnNextStep.Visibility = Visibility.Visible;
                    btnSave.Visibility = Visibility.Collapsed;
                    _viewModel.CaptureDataSelect = _viewModel.CaptureDatas[1];
                    break;
                case 4:
                    spSkuAttr.Visibility = System.Windows.Visibility.Visible;
                    btnNextStep.Visibility = Visibility.Visible;
                    spDescribe.Visibility = System.Windows.Visibility.Collapsed;
                    btnSave.Visibility = System.Windows.Visibility.Collapsed;
                    currentVisibilityLayer--;
                    _viewModel.CaptureDataSelect = _viewModel.CaptureDatas[2];
                    break;
            }
        }

        /// <summary>
        /// 下一步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NextStep_Click(object sender, RoutedEventArgs e)
        {
            // Layer 4 has no case here; there the Next button is hidden and Save takes over.
            switch (currentVisibilityLayer)
            {
                case 1:
                    // Basic info is saved on the UI thread before FirstConvrt is started in the
                    // background.
                    if (ValidationMainImg())
                    {
                        _viewModel.IsWaiting = true;
                        _viewModel.WaitMessage = "正在处理组装数据...";
                        _viewModel.SaveBasicInfo();
                        ThreadProxy.Execute(_viewModel.FirstConvrt, FirstNextResult);
                    }
                    break;
                // Layer 2 runs no validation before ThirdConvrt.
                case 2:
                    _viewModel.IsWaiting = true;
                    _viewModel.WaitMessage = "正在处理组装数据...";
                    ThreadProxy.Execute(_viewModel.ThirdConvrt, ThirdNextResult);
                    break;
                case 3:
                    if (ValidationThird())
                    {
                        _viewModel.IsWaiting = true;
                        _viewModel.WaitMessage = "正在处理组装数据...";
                        ThreadProxy.Execute(_viewModel.FourthConvrt, FourthNextResult);
                    }
                    break;
            }
        }

        /// <summary>
        /// 验证主图片
        /// </summary>
        /// <returns></returns>
        private bool ValidationMainImg()
        {
            // Rejects a category ID of 0 or below.
            if (_viewModel.Template.CategoryID <= 0)
            {
                MessageBoxHelper.ShowMessage("产品分类必填！");
                return false;
            }
            // Counts the items in the listBox control, not _viewModel.Images: 8 passes and 9 is
            // refused.
            if (listBox.Items.Count > 8)
            {
                MessageBoxHelper.ShowMessage("规格图片最多选择8张！");
                return false;
            }
            return true;

        }

        /// <summary>
        /// 验证第三步属性
        /// </summary>
        /// <returns></returns>
        private bool ValidationThird()
        {
            // seenNames holds property names seen so far and list holds the duplicate messages. A name
            // chosen in two filters adds one message per extra occurrence; Distinct below
            // collapses them into one line each.
            List<string> list = new List<string>();
            List<string> seenNames = new List<string>();
            if (_viewModel.MatchPropertys.IsEmptyAndGreaterThanZero())
            {
                foreach (MatchSkuPropertyData controlInfo in _viewModel.MatchPropertys)
                {
                    // Filters that fail the IsEmptyAndGreaterThanZero check are skipped.
                    if (!controlInfo.Filter.IsEmptyAndGreaterThanZero()) continue;
                    ProductProperty[] Filter = controlInfo.Filter;
                    for (int i = 0; i < Filter.Length; i++)
                    {
                        ProductProperty item = Filter[i];
                        // Options with no value name do not count toward duplicates.
                        if (item.PropertyValueName==null) continue;
                        // FirstOrDefault returns null both for a missing name and for a stored
                        // null name, so an option whose PropertyName is null is always added and
                        // never reported.
                        if (seenNames.FirstOrDefault(o => o == item.PropertyName) == null)
                        {
                            seenNames.Add(item.PropertyName);
                        }
                        else
                        {
                            list.Add(item.PropertyName + " 选择重复");
                        }
                    }
                }
            }
            if (list.IsEmptyAndGreaterThanZero())
            {
                // Example: filters [Color, Size] and [Color, Color] give two "Color" messages,
                // which Distinct shows as one line.
                MessageBoxHelper.ShowMessage(string.Join(Environment.NewLine, list.Distinct()));
                return false;
            }
            return true;
        }


        /// <summary>
        /// Success callback of step 1. It selects capture data 1 and calls NextStep, which moves
        /// the layer from 1 to 2. A null result does nothing beyond clearing the wait state.
        /// </summary>
        private void FirstNextResult(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                _viewModel.CaptureDataSelect = _viewModel.CaptureDatas[1];
                NextStep();
            }
        }

        /// <summary>
        /// 下一步执行
        /// </summary>
        private void NextStep()
        {
            // The image URIs are converted when leaving step 1, so images added or removed later
            // in the wizard are not carried into ProductConvert.Images.
            string[] images = _viewModel.Images.Select(m => m.ImageUri).ToArray();
            _viewModel.ProductConvert.Images = _viewModel.GetImageImage(images).ToArray();
            grBasis.Visibility = System.Windows.Visibility.Collapsed;
            btnDeleteImg.Visibility = System.Windows.Visibility.Collapsed;
            btnClearImage.Visibility = System.Windows.Visibility.Collapsed;
            spProductAttr.Visibility = System.Windows.Visibility.Visible;
            btnPreviousStep.Visibility = System.Windows.Visibility.Visible;
            Add_picture.Visibility = System.Windows.Visibility.Collapsed;
            Add_pictureSet.Visibility = System.Windows.Visibility.Collapsed;
            btnTranslation.Visibility = System.Windows.Visibility.Collapsed;
            basicInfo.Visibility = System.Windows.Visibility.Collapsed;
            // SecondData is started with no callback, so its errors are not shown and nothing
            // waits for it before the layer changes.
            ThreadProxy.Execute(_viewModel.SecondData, null);
            currentVisibilityLayer++;
        }


        /// <summary>
        /// 下一步回调
        /// </summary>
        /// <param name="result"></param>
        private void ThirdNextResult(ThreadProxyCallbackResult result)
        {
            // Success callback of step 2. It shows the SKU panel, moves to layer 3 and then starts
            // ThirdNext, which puts the wait state back on.
            _viewModel.IsWaiting = false;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                spProductAttr.Visibility = System.Windows.Visibility.Collapsed;
                spSkuAttr.Visibility = System.Windows.Visibility.Visible;
                currentVisibilityLayer++;
                _viewModel.CaptureDataSelect = _viewModel.CaptureDatas[2];
                btnNextStep.Visibility = Visibility.Visible;
                btnSave.Visibility = Visibility.Collapsed;
                // The wait state cleared above is set again inside ThirdNext.
                ThirdNext(); //处理完成后，在取消waiting
            }
        }

        /// <summary>
        /// 开始转化商品数据
        /// </summary>
        public void ThirdNext()
        {
            // Public and callable on its own; it runs the view model's ThirdNext and clears both
            // IsWaiting and WaitMessage when it finishes.
            _viewModel.IsWaiting = true;
            _viewModel.WaitMessage = "正在处理组装数据...";
            // The callback reads result without a null check, unlike the other callbacks in this
            // class.
            ThreadProxy.Execute(_viewModel.ThirdNext, (result) =>
            {
                _viewModel.IsWaiting = false;
                _viewModel.WaitMessage = "";
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            });
        }

        /// <summary>
        /// 点击下一步时，执行回调函数
        /// </summary>
        /// <param name="result"></param>
        private void FourthNextResult(ThreadProxyCallbackResult result)
        {
            // Success callback of step 3. It reveals the description panel and Save, hides Next
            // and moves to layer 4.
            _viewModel.IsWaiting = false;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                spSkuAttr.Visibility = System.Windows.Visibility.Collapsed;
                btnNextStep.Visibility = Visibility.Collapsed;
                spDescribe.Visibility = System.Windows.Visibility.Visible;
                btnSave.Visibility = System.Windows.Visibility.Visible;
                currentVisibilityLayer++;
            }
        }

        /// <summary>
        /// 保存按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // FourthConvrt runs again here, on the UI thread, so that edits made on the
            // description step are included before SaveProdcut runs in the background.
            _viewModel.FourthConvrt();
            _viewModel.IsWaiting = true;
            // The wait text goes to IsShowMatch here, while the other steps use WaitMessage.
            _viewModel.IsShowMatch = "正在保存产品";
            ThreadProxy.Execute(_viewModel.SaveProdcut, SaveNext);
        }

        private void SaveNext(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            if (result != null)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                // Setting DialogResult to true ends a window shown with ShowDialog and reports
                // success to the caller; on error or a null result the window stays open.
                DialogResult = true;
            }
        }
        //添加模板
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // Opens the template dialog with no template, for a new one; the shop passed is the
            // first target shop.
            AddProductBasisDataInteractive _dataInteractive = new AddProductBasisDataInteractive(_viewModel.BasicTemplateBLL, OnlineShop, null);
            _dataInteractive.ShowDialog();
        }

        /// <summary>
        /// 同步到修改数据中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Editor_Click(object sender, RoutedEventArgs e)
        {
            // The template comes from the Tag of the clicked Hyperlink.
            ProductTemplate selectData = (sender as Hyperlink).Tag as ProductTemplate;
            AddProductBasisDataInteractive _dataInteractive = new AddProductBasisDataInteractive(_viewModel.BasicTemplateBLL, OnlineShop, selectData);
            _dataInteractive.ShowDialog();
        }

        /// <summary>
        /// 翻译
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TranslateButton_Click(object sender, RoutedEventArgs e)
        {
            // The translate button sits directly inside a Popup whose PlacementTarget is the
            // TextBox to translate; the popup is closed before the request goes out.
            Popup popup = (sender as Button).Parent as Popup;
            if (popup.IsOpen)
            {
                popup.IsOpen = false;
            }
            TextBox text = popup.PlacementTarget as TextBox;
            TranslatorBLL translatorBLL = new TranslatorBLL();
            translatorBLL.AsyncTranslate(text.Text, false, (isSuccess, result) =>
            {
                if (isSuccess)
                {
                    text.Text = result;
                    // Text set from code does not reach the bound property until the binding's
                    // update trigger fires, so UpdateSource pushes the translation to the source
                    // at once.
                    text.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }
                // Runs on both success and failure, so the box is enabled again even when
                // translation fails.
                text.IsEnabled = true;
            });
        }

        /// <summary>
        /// 选项批量更改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BulkChanges_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag holds an index into AttributeOptions; for example Tag "2"
            // applies AttributeOptions[2] to every entry in PropertyOptions.
            int index = Convert.ToInt32((e.OriginalSource as MenuItem).Tag);
            foreach (var SKUProperty in _viewModel.PropertyOptions)
            {
                SKUProperty.SelectedAttributeOption = _viewModel.AttributeOptions[index];
            }
        }

        /// <summary>
        /// 下拉多选操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsSelectionChanged)
            {
                // Writes the ListBox's current multi-selection back to the bound
                // MatchSkuPropertyData as a new Filter array.
                ListBox listBox = sender as ListBox;
                (listBox.DataContext as MatchSkuPropertyData).Filter =
                    listBox.SelectedItems.OfType<ProductProperty>().ToArray();
            }
        }
        /// <summary>
        /// Re-applies the stored Filter as the ListBox selection when its visibility changes.
        /// </summary>
        private void ListBox_IsVisibleChanged(object sender, RoutedEventArgs e)
        {
            // Without this guard, each SelectedItems.Add would raise SelectionChanged and
            // overwrite Filter with the partial selection made so far, losing the rest of the
            // stored choices.
            IsSelectionChanged = true;
            ListBox listBox = sender as ListBox;

            MatchSkuPropertyData data = listBox.DataContext as MatchSkuPropertyData;

            if (data.Filter.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in data.Filter)
                {
                    listBox.SelectedItems.Add(item);
                }
            }



            IsSelectionChanged = false;
        }


        #region MyRegion
        /// <summary>
        /// 选择模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UseTemplate_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation and then loads the basic info from the template's FileName.
            ProductTemplate product = (sender as Hyperlink).Tag as ProductTemplate;
            if (MessageBoxHelper.ConfirmYesNo(string.Format("确认引用{0}模版！", product.FileName)))
            {
                _viewModel.SetProductBasicInfo(product.FileName);
            }
        }

        /// <summary>
        /// 编辑模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditTemplate_Click(object sender, RoutedEventArgs e)
        {
            // Unlike Editor_Click, this passes the view model's CurrentShop instead of the first
            // target shop, and handles a missing template.
            ProductTemplate product = (sender as Hyperlink).Tag as ProductTemplate;
            if (product != null)
            {
                //Template模板类，currentShop当前商铺，template选中的模板类
                AddProductBasisDataInteractive dataInteractive = new AddProductBasisDataInteractive(_viewModel.BasicTemplateBLL, _viewModel.CurrentShop, product);
                dataInteractive.ShowDialog();
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要编辑的产品模版！");
            }
        }
        /// <summary>
        /// 删除产品模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DelProTemplate_Click(object sender, RoutedEventArgs e)
        {
            ProductTemplate Data = (sender as Hyperlink).Tag as ProductTemplate;
            if (Data != null)
            {
                if (MessageBoxHelper.ConfirmYesNo(string.Format("确认删除{0}模版！", Data.FileName)))
                {
                    _viewModel.IsWaiting = true;
                    // Deletes by template ID in the background; DefaultCallBack clears the wait
                    // state and shows any error.
                    ThreadProxy.Execute(_viewModel.DeleteFilterFile, Data.ID, DefaultCallBack);
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要删除的产品模版！");
            }
        }

        private void optionNew_Executed(object sender, RoutedEventArgs e)
        {
            AddProductBasisDataInteractive _dataInteractive = new AddProductBasisDataInteractive(_viewModel.BasicTemplateBLL, OnlineShop, null);
            _dataInteractive.ShowDialog();
        }

        private void SaveAsOption_Click(object sender, RoutedEventArgs e)
        {
            // Save-as needs a category, the same rule as ValidationMainImg, and passes an empty
            // name to the view model.
            if (_viewModel.Template.CategoryID > 0)
            {
                _viewModel.SaveAsProductBasisData(string.Empty);
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择一个类目");
            }
        }

        #endregion

        /// <summary>
        /// 选中图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking an image toggles its IsSelect flag; Delete_Click later removes every image
            // with that flag set.
            var image = (sender as Controls.Image).Tag as LazadaProImage;
            if (image != null)
            {
                image.IsSelect = !image.IsSelect;
            }
        }
        /// <summary>
        /// 预览图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LockImage_Click(object sender, RoutedEventArgs e)
        {
            // Builds a 260 by 260 preview centred over the roow element; since StaysOpen is false,
            // a click outside the popup closes it.
            var image = (sender as Hyperlink).Tag as LazadaProImage;
            Color bkgdColor = (Color)ColorConverter.ConvertFromString("#F1F2F7");
            Border ButtonBorder = new Border();
            ButtonBorder.BorderBrush = Brushes.Silver;
            ButtonBorder.BorderThickness = new System.Windows.Thickness(1);
            ButtonBorder.Background = new SolidColorBrush(bkgdColor);
            Controls.Image imageUI = new Controls.Image();
            imageUI.Stretch = Stretch.Uniform;
            imageUI.UriSource = image.ImageUri;
            imageUI.Width = 260; imageUI.Height = 260;
            ButtonBorder.Child = imageUI;

            Popup popup = new Popup();
            popup.StaysOpen = false;
            popup.PlacementTarget = roow;
            popup.Placement = PlacementMode.Center;
            popup.Child = ButtonBorder;
            popup.IsOpen = true;
        }

        /// <summary>
        /// 删除某张图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveMainImage_Click(object sender, RoutedEventArgs e)
        {
            var image = (sender as Hyperlink).Tag as LazadaProImage;
            if (image != null)
            {
                // Removes a single image through RemoveForThread, with no wait state or callback.
                _viewModel.Images.RemoveForThread(image);
            }
        }

        #region 图片上传类型
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            // Opens the upload option menu whose items are handled by MenuItem_Click.
            menu.IsOpen = true;
        }
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The item's Tag is the option key; it is both shown as checked and saved, so the next
            // Add_picture_Click and the next window use it.
            string optionKey = (sender as MenuItem).Tag as string;
            setMenuCheck(optionKey);
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.上传图片选项, optionKey);
        }
        private void setMenuCheck(string tag)
        {
            // Keeps exactly one of the three items checked; any tag other than "1", "2" or "3"
            // leaves the check marks as they were.
            if (tag == "1")
            {
                this.menuItem1.IsChecked = true;
                this.menuItem2.IsChecked = false;
                this.menuItem3.IsChecked = false;
            }
            else if (tag == "2")
            {
                this.menuItem1.IsChecked = false;
                this.menuItem2.IsChecked = true;
                this.menuItem3.IsChecked = false;
            }
            else if (tag == "3")
            {
                this.menuItem1.IsChecked = false;
                this.menuItem2.IsChecked = false;
                this.menuItem3.IsChecked = true;
            }
        }
        #endregion

        private void TranslateAli_Click(object sender, RoutedEventArgs e)
        {
            // Runs synchronously on the UI thread, with no wait state or error handling here.
            _viewModel.TranslateAli();
        }
    }
}
