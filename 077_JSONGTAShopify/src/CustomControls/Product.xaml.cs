/*
 * Hosts the editor for a single Shopify product. Its content is a ProductViewModel built for
 * AppContext.CurrentShop, which is either blank or wraps a given ShopifyProduct, and every public
 * constructor funnels into the private one. Each toolbar handler first records the action through
 * FunctionRecord and then hands off to the view model. The translate button runs its work through
 * ThreadProxy and holds IsWaiting true until the completion callback. The image-selection handler
 * fills the event args from a local or online picker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.Editor;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Shopify.ViewModel;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopify.CustomControls
{
	/// <summary>
	/// Product.xaml 的交互逻辑
	/// </summary>
    
    public partial class Product
    {
        private readonly ProductViewModel _viewModel;

        /// <summary>
        /// Defaults to isNew = false, so the designer and XAML get a view model for an existing
        /// rather than a blank product.
        /// </summary>
        public Product()
            : this(false)
        {
        }

        public Product(bool isNew)
            : this(new ProductViewModel(isNew, AppContext.CurrentShop))
        {
        }

        public Product(Entity.ShopifyProduct product)
            : this(new ProductViewModel(product, AppContext.CurrentShop))
        {
        }

        private Product(ProductViewModel viewModel)
        {
            this.InitializeComponent();
            // The view model becomes Content so XAML templates bind to it; _viewModel must be set
            // here because every handler below dereferences it.
            this.Content = _viewModel = viewModel;
        }

        /// <summary>
        /// Pass-through to the view model, so reading or writing it before construction finishes is
        /// not possible.
        /// </summary>
        public int LocalId
        {
            get
            {
                return _viewModel.LocalId;
            }
            set
            {
                _viewModel.LocalId = value;
            }
        }

        /// <summary>
        /// Both of these editor requests are rejected with a message, and the event args are left
        /// untouched.
        /// </summary>
        private void HtmlEditor_SelectOnlineBankImage(object sender, SelectImageUriEventArgs e)
        {
            MessageBoxHelper.ShowMessage("不支持选择图片银行中的图片！");
        }

        private void editor_InsertWedget(object sender, InsetHtmlEventArgs e)
        {
            MessageBoxHelper.ShowMessage("不支持该操作！");
        }

        private void editor_Translate(object sender, EventArgs e)
        {
            var editor = (KindEditor)sender;
            // The editor stays disabled until TranslatorBLL's callback runs, and it is re-enabled
            // whether or not translation succeeded, so a failure leaves the original Html in
            // place.
            editor.IsEnabled = false;
            var ts = new TranslatorBLL();
            ts.AsyncTranslate(editor.Html, true, (isSuccess, result) =>
                {
                    if (isSuccess)
                    {
                        editor.Html = result;
                        // Html is set from code, so the binding is pushed explicitly to write the
                        // translated text into the bound source right away; this assumes
                        // HtmlProperty is data-bound.
                        editor.GetBindingExpression(KindEditor.HtmlProperty).UpdateSource();
                    }
                    editor.IsEnabled = true;
                });
        }

        private void Translation_Click(object sender, RoutedEventArgs e)
        {

            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_Translation);

            // IsWaiting is set before the background work starts and is cleared only in the
            // completion callback, so the waiting state covers the whole translation.
            _viewModel.IsWaiting = true;
            ThreadProxy.Execute(() =>
            {
                _viewModel.Traslateec(_viewModel.Product);
            }, (result) =>
            {
                _viewModel.IsWaiting = false;
            });
        }
        private void Save_Click(object sender, RoutedEventArgs e)
        {

            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_Save);
            
            _viewModel.ShopeeProductSave();
        }

        private void SaveAndPublish_Click(object sender, RoutedEventArgs e)
        {

            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_SaveAndPublish);
            
            _viewModel.ProductSaveAndReleaseExecuted();
        }

        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {

            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_SaveAs);
            
            _viewModel.SaveAsProduct();
        }

        private void Synchronous_Click(object sender, RoutedEventArgs e)
        {

            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_Synchronous);
            
            _viewModel.DownloadProduct();
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {

            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_Reset);
            
            _viewModel.ResetProduct();
        }

        private void ProductImages_SelectImage(object sender, SelectImageEventArgs e)
        {
            // For both picker types, Cancel is the inverse of the picker's result, and Images is
            // assigned only when not cancelled, as a sequence of AbsoluteUri strings.
            if (e.Type == SelectImageType.Local)
            {
                IEnumerable<Uri> uris;
                e.Cancel = !SelectImageHelper.SelectLocalImages(out uris, false, true, true);
                if (!e.Cancel)
                {
                    e.Images = uris.Select(item => item.AbsoluteUri);
                }
            }
            else if (e.Type == SelectImageType.Online)
            {
                IEnumerable<Uri> uris;
                // The online picker is limited to a single image.
                e.Cancel = !SelectImageHelper.SelectOnlineImages(out uris, allowsMultiple: false);
                if (!e.Cancel)
                {
                    e.Images = uris.Select(item => item.AbsoluteUri);
                }
            }
        }

        private void RefreshCollect_Click(object sender, RoutedEventArgs e)
        {

            FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_RefreshCollect);
            
            // Reloads the collection list asynchronously; the call returns before the data
            // arrives.
            this._viewModel.CollectsBLL.AsyncLoadDatas();
        }

    }
}
