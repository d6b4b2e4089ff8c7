/*
 * Shows a dialog for picking one product image, either from image lists gathered from a locally
 * stored product or from a file on disk. The window's view model loads the product in the
 * background and files its image URIs under DownLoadWatermark keys: main images, src values found
 * in the detail HTML, and SKU images. Choosing a type in the combo box swaps Images to that group.
 * Choosing UserDefinedWatermark instead calls back into the window through the GetLocalImg
 * delegate to open a file dialog. Either path ends with SelectImage set and DialogResult true.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Arise.BLL;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// SelectProductImages.xaml 的交互逻辑
    /// </summary>
    public partial class SelectProductImages : BaseWindow
    {
        private SelectProductImagesViewModel _viewModel;

        public SelectProductImages(GenerateMarketingModel proMode, ProductBLL productBLL)
        {
            InitializeComponent();
            // The window passes its own SelectLocalImg as the delegate, so the view model can open
            // the file dialog without holding a reference to the window.
            this.DataContext = (_viewModel = new SelectProductImagesViewModel(proMode, productBLL, SelectLocalImg));
            // The combo offers four types; Others, which the view model's switch treats as a
            // no-op, is not among them.
            cmbImageType.ItemsSource = new DownLoadWatermark[] { DownLoadWatermark.NoWatermark,
            DownLoadWatermark.SKU,DownLoadWatermark.WebpImage,DownLoadWatermark.UserDefinedWatermark};
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// 获取选中的图片
        /// </summary>
        public string SelectImage { get; private set; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // At least one image must be selected before the dialog can be accepted.
            if (this._listBox.SelectedItems.Count <= 0)
            {
                MessageBoxHelper.ShowMessage("请选择一张图片!");
                return;
            }
            // With several items selected, only the first is kept; Cast<string> throws if the list
            // holds anything other than strings.
            this.SelectImage = this._listBox.SelectedItems.Cast<string>().First();
            this.DialogResult = true;
        }

        /// <summary>
        ///  选择本地图片
        /// </summary>
        public void SelectLocalImg()
        {
            // Allows a single existing file and limits the choice to jpg, jpeg, gif and png.
            OpenFileDialog addDialog = new OpenFileDialog()
            {
                Filter = "图像文件(*.jpg;*.jpg;*.jpeg;*.gif;*.png)|*.jpg;*.jpeg;*.gif;*.png",
                CheckFileExists = true,
                CheckPathExists = true,
                ReadOnlyChecked = true,
                Multiselect = false
            };
            // The owner is this window, so the file dialog opens modal over it.
            var result = addDialog.ShowDialog(Window.GetWindow(this));
            // ShowDialog returns a nullable bool and only an explicit true counts, so a cancel
            // leaves SelectImage unchanged and this window open.
            if (result == true)
            {
                this.SelectImage = addDialog.FileName;
                // Setting DialogResult closes this window, so a local file finishes the selection
                // without the OK button.
                this.DialogResult = true;
            }
        }
    }

    public class SelectProductImagesViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Keeps the handler list out of serialization; the explicit event below goes through this
        /// field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps a concurrent unsubscribe from leaving a null delegate between
            // the check and the call.
            var handler = _propertyChanged;
            if (handler != null)
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 产品类型管理器
        /// </summary>
        private ProductBLL _productBLL;
        /// <summary>
        /// 获取从本地选择图
        /// </summary>
        private GetLocalImg _getLocalImg;

        /// <summary>
        /// Raised in the constructor while init runs and cleared by its callback.
        /// </summary>
        private bool _isWaiting;
        /// <summary>
        /// 获取或设置是否正在操作标识
        /// </summary>
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        private string _waitMessage;
        /// <summary>
        /// 获取提示等待信息
        /// </summary>
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        /// <summary>
        /// The setter acts only on a change, so choosing the current type again does nothing. For
        /// example, after the file dialog is cancelled, choosing UserDefinedWatermark again does
        /// not reopen it until another type is chosen first.
        /// </summary>
        private DownLoadWatermark _selectImageType;

        /// <summary>
        /// 选择图片类型
        /// </summary>
        public DownLoadWatermark SelectImageType
        {
            get { return _selectImageType; }
            set
            {
                if (_selectImageType != value)
                {
                    _selectImageType = value;
                    OnPropertyChanged("SelectImageType");
                    // NoWatermark, SKU and WebpImage swap Images to the stored group. Others
                    // leaves Images as it is. UserDefinedWatermark keeps the current list and asks
                    // the window to open the file dialog. Any other value matches no case.
                    switch (value)
                    {
                        case DownLoadWatermark.NoWatermark:
                            Images = GetImages(DownLoadWatermark.NoWatermark);
                            break;
                        case DownLoadWatermark.SKU:
                            Images = GetImages(DownLoadWatermark.SKU);
                            break;
                        case DownLoadWatermark.WebpImage:
                            Images = GetImages(DownLoadWatermark.WebpImage);
                            break;
                        case DownLoadWatermark.Others:
                            break;
                        case DownLoadWatermark.UserDefinedWatermark:
                            _getLocalImg();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty array, never null, when ALLImages is not built yet or holds no group
        /// for the type, such as a product with no SKU images.
        /// </summary>
        private string[] GetImages(DownLoadWatermark imageType)
        {
            string[] images;
            if (ALLImages != null && ALLImages.TryGetValue(imageType, out images))
            {
                return images;
            }
            return new string[0];
        }

        /// <summary>
        /// Filled by init. NoWatermark is always present; WebpImage and SKU are present only when
        /// images of that kind were found.
        /// </summary>
        public Dictionary<DownLoadWatermark, string[]> ALLImages { get; set; }

        private string[] _images;
        /// <summary>
        /// 获取或设置将匹配出的图片
        /// </summary>
        public string[] Images
        {
            get { return _images; }
            set
            {
                if (_images != value)
                {
                    _images = value;
                    OnPropertyChanged("Images");
                }
            }
        }

        /// <summary>
        /// Sets the busy state before the background init. The callback clears it whether or not
        /// init succeeded and does not inspect the result.
        /// </summary>
        public SelectProductImagesViewModel(GenerateMarketingModel proMode, ProductBLL productBLL, GetLocalImg getLocalImg)
        {
            _getLocalImg = getLocalImg;
            _productBLL = productBLL;
            IsWaiting = true;
            WaitMessage = "正在读取产品图片，请稍后...";
            ThreadProxy.Execute(() => init(proMode),
                  result =>
                  {
                      IsWaiting = false;
                      WaitMessage = string.Empty;
                  });
        }
        private void init(GenerateMarketingModel proMode)
        {
            ALLImages = new Dictionary<DownLoadWatermark, string[]>();
            var productModel = _productBLL.QureyLocalProductById(proMode.ProSeqId);

            // Main image URIs with duplicates removed; this group is added even when it is empty.
            var proImages = productModel.Images.Select(o => o.ImageUri).Distinct();
            ALLImages.Add(DownLoadWatermark.NoWatermark, proImages.ToArray());
            if (productModel.Details.IsEmptyAndGreaterThanZero())
            {
                List<string> detailImages = new List<string>();
                // The lookbehind matches src, an optional single whitespace on each side of =, and
                // an opening quote captured as group 1; the lazy body then stops at the same quote
                // through \1. Example: <img src="a.jpg"> yields a.jpg, and src = 'b.png' yields
                // b.png; unquoted src values are not matched.
                Regex reg = new Regex("(?<=src\\s?=\\s?([\"'])).*?(?=\\1)");
                foreach (var item in productModel.Details)
                {
                    if (!string.IsNullOrWhiteSpace(item.WebDetail))
                    {
                        var matches = reg.Matches(item.WebDetail);
                        // GroupBy on the trimmed value removes repeats within one detail; the
                        // whitespace filter and Distinct below remove repeats across details.
                        var strs = matches.OfType<Match>().Select(match => match.Value.Trim())
                .GroupBy(str => str);
                        foreach (var str in strs)
                        {
                            detailImages.Add(str.Key);
                        }
                    }
                }
                // The WebpImage group is added only when detailImages passes
                // IsEmptyAndGreaterThanZero; otherwise GetImages returns an empty array for that
                // type.
                if (detailImages.IsEmptyAndGreaterThanZero())
                {
                    ALLImages.Add(DownLoadWatermark.WebpImage, detailImages.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToArray());
                }
            }
            // The null-conditional access skips null image entries, and blank URIs are dropped.
            List<string> webp = new List<string>();
            if (productModel.ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in productModel.ProductSkuInfos)
                {
                    foreach (var img in item.SkuImages)
                    {
                        if (!string.IsNullOrWhiteSpace(img?.ImageUri))
                        {
                            webp.Add(img?.ImageUri);
                        }
                    }
                }
            }
            if (webp.IsEmptyAndGreaterThanZero())
            {
                // Duplicates are removed across all SKUs, so an image shared by several SKUs
                // appears once.
                ALLImages.Add(DownLoadWatermark.SKU, webp.Distinct().ToArray());
            }
            // This fills Images only if the current type is not already NoWatermark, because the
            // setter acts only on a change.
            SelectImageType = DownLoadWatermark.NoWatermark;
        }

        /// <summary>
        ///    选择本地图片 委托
        /// </summary>
        public delegate void GetLocalImg();
    }
}
