/*
 * Code-behind for the product editing view. It builds a ProductViewModel for a new product, for an
 * existing ShopyyProduct or for the default case, sets it as the control's Content, and forwards
 * button clicks to it. The save, save-and-publish, save-as, sync and reset handlers first record
 * the feature use through FunctionRecord and then call the matching view model method. Editor
 * callbacks handle HTML translation and image selection here, and they refuse widget insertion and
 * image-bank selection with a message.
 */
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Shopyy.ViewModel;
using System;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Shopyy.CustomControls
{
    public partial class Product
    {
        #region - 私有字段 -

        private readonly ProductViewModel _viewModel;

        #endregion

        #region - 构造函数 -

        /// <summary>
        /// Same as Product(false).
        /// </summary>
        public Product()
            : this(false)
        {
        }

        /// <summary>
        /// Builds the view model from the flag and the shop in AppContext.CurrentShop, as it is
        /// when the control is constructed.
        /// </summary>
        public Product(bool isNew)
            : this(new ProductViewModel(isNew, AppContext.CurrentShop))
        {
        }

        public Product(ShopyyProduct product)
            : this(new ProductViewModel(product, AppContext.CurrentShop))
        {
        }

        /// <summary>
        /// Every public constructor ends here. InitializeComponent runs before the view model
        /// becomes Content, and the same instance is kept in _viewModel for the handlers.
        /// </summary>
        private Product(ProductViewModel viewModel)
        {
            InitializeComponent();
            this.Content = _viewModel = viewModel;
        }

        #endregion

        #region - 事件 -

        /// <summary>
        /// Passes straight through to the view model, so the id is stored only there.
        /// </summary>
        public int LocalId
        {
            set
            {
                _viewModel.LocalId = value;
            }
            get
            {
                return _viewModel.LocalId;
            }
        }

        #region + 在线翻译 +

        private void Translation_Click(object sender, RoutedEventArgs e)
        {
            // Translation is done entirely by the view model; unlike the save actions, this click
            // is not recorded.
            _viewModel.TranslateShopyy();
        }

        #endregion

        #region + 保存 +

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_Save);
            _viewModel.ShopyyProductSave();
        }

        #endregion
        #region + 保存并发布 +

        private void SaveAndPublish_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_SaveAndPublish);
            _viewModel.ProductSaveAndReleaseExecuted();
        }

        #endregion
        #region + 另存为 +

        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_SaveAs);
            _viewModel.SaveAsProduct();
        }

        #endregion

        #region + 打开图片文件夹 +

        private void OpenImageFolder_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region + 点击产品同步 +

        private void Synchronous_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_Synchronous);
            _viewModel.DownloadProduct();
        }

        #endregion
        #region + 点击撤销更改 +

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_Reset);
            _viewModel.ResetProduct();
        }

        #endregion

        #region + 插入图片挂件按钮事件 +

        private void editor_InsertWedget(object sender, JSON.GTA.ControlLibrary.Editor.InsetHtmlEventArgs e)
        {
            // Widget insertion is refused with a message instead of changing the editor content.
            ControlLibrary.MessageBoxHelper.ShowMessage("不支持该操作！");
        }

        #endregion
        #region + 翻译按钮事件 +

        private void editor_Translate(object sender, EventArgs e)
        {
            // The editor is disabled while the asynchronous translation runs, so its text cannot
            // be edited mid-request. The callback re-enables it whether or not the translation
            // succeeded.
            var editor = (ControlLibrary.KindEditor)sender;
            editor.IsEnabled = false;
            new JSON.GTA.BLL.TranslatorBLL()
                .AsyncTranslate(editor.Html, true, (isSuccess, result) =>
                {
                    if (isSuccess)
                    {
                        editor.Html = result;
                        // Pushes the new Html to the binding source explicitly, so the bound view
                        // model property receives the translated text.
                        editor.GetBindingExpression(ControlLibrary.KindEditor.HtmlProperty).UpdateSource();
                    }
                    editor.IsEnabled = true;
                });
        }

        #endregion

        #region + htmlEditor 图片银行 +

        private void HtmlEditor_SelectOnlineBankImage(object sender, JSON.GTA.Entity.SelectImageUriEventArgs e)
        {
            ControlLibrary.MessageBoxHelper.ShowMessage("不支持选择图片银行中的图片！");
        }

        #endregion

        #region + 刷新品牌 +

        private void RefreshBrand_Click(object sender, RoutedEventArgs e)
        {
            // Reloads brand data asynchronously through the view model's BrandBLL.
            _viewModel.BrandBLL.AsyncLoadDatas();
        }

        #endregion

        #region + 选择图片 +

        //选择图片
        private void ProductImages_SelectImage(object sender, SelectImageEventArgs e)
        {
            // A false result from the local helper marks the event cancelled and leaves e.Images
            // untouched. On success, each chosen Uri is passed on as its AbsoluteUri string.
            if (e.Type == JSON.GTA.Entity.SelectImageType.Local)
            {
                System.Collections.Generic.IEnumerable<Uri> items;
                e.Cancel = !ControlLibrary.SelectImageHelper.SelectLocalImages(out items, false, true, true);
                if (!e.Cancel)
                {
                    e.Images = items.Select(item => item.AbsoluteUri);
                }
                return;
            }
            // Online selection follows the same pattern. Any other SelectImageType leaves the
            // event arguments as they came in.
            if (e.Type == JSON.GTA.Entity.SelectImageType.Online)
            {
                System.Collections.Generic.IEnumerable<Uri> items;
                e.Cancel = !ControlLibrary.SelectImageHelper.SelectOnlineImages(out items, false);
                if (!e.Cancel)
                {
                    e.Images = items.Select(item => item.AbsoluteUri);
                }
                return;
            }
        }

        #endregion

        #endregion
    }
}
