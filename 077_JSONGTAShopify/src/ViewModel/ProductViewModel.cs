/*
 * Holds the product editor's state for one shop. The constructor binds a ProductBLL and the
 * collections to the shop. Product is either new, passed in, or loaded through LocalId. Each
 * command hands Product or LocalId to a BLL method through ThreadProxy.Execute; its callback ends
 * the wait state, checks the result for an error or a value, and shows a message. Download and
 * reset replace Product with the returned product, which raises PropertyChanged so the bound
 * editor redraws. SelectImageEventArgs is a separate request that a page answers with chosen
 * images or a cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopify.ViewModel
{
    /// <summary>
    /// The product editor's model: one local product of the shop, saved, published, synced, reset or copied through the shop's ProductBLL.
    /// </summary>
    public class ProductViewModel : INotifyPropertyChanged
    {
        private readonly ProductBLL _productBLL;
        private ShopifyProduct _product;
        private bool _isWaiting;
        private int _localId;

        public event PropertyChangedEventHandler PropertyChanged;

        public ProductViewModel(bool isNew, OnlineShop currentShop)
        {
            _productBLL = ProductBLL.CreateInstance(currentShop);
            CollectsBLL = ProductCollectsBLL.EnsureInstance(currentShop);
            // With isNew false, Product stays null until LocalId is set.
            if (isNew)
                Product = new ShopifyProduct();
        }

        /// <summary>
        /// Chains to the isNew constructor, so an empty product exists first; a null argument
        /// leaves that empty product as Product.
        /// </summary>
        public ProductViewModel(ShopifyProduct product, OnlineShop currentShop)
            : this(true, currentShop)
        {
            if (product != null)
                Product = product;
        }

        /// <summary>
        /// The shop's custom collections the product can be put in.
        /// </summary>
        public ProductCollectsBLL CollectsBLL { get; private set; }

        public ShopifyProduct Product
        {
            get { return _product; }
            set
            {
                // Reference comparison: assigning the same instance, or null over null, raises no
                // change.
                if (_product != value)
                {
                    _product = value;
                    OnPropertyChanged("Product");
                }
            }
        }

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

        /// <summary>
        /// Setting it loads that local product (none for 0 or less).
        /// </summary>
        public int LocalId
        {
            get { return _localId; }
            set
            {
                // There is no equality check, so setting the same id again reloads the product.
                // The id is stored first because SaveAsProduct and ResetProduct pass LocalId, not
                // Product. An id of 0 or -1 gives a null Product.
                _localId = value;
                Product = value > 0 ? _productBLL.QureyLocalProductById(value) : null;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Translates the product's translatable texts from Chinese to English.
        /// </summary>
        public void Traslateec(ShopifyProduct product)
        {
            if (product != null)
                new TranslatorBLL().Translate(product, JSON.GTA.BasicLibrary.LanguagesEnum.zh, JSON.GTA.BasicLibrary.LanguagesEnum.en, null);
        }

        public void ShopeeProductSave()
        {
            // IsWait and WaitMessage on the BLL drive the wait display; EndWait clears both in the
            // callback before any message is shown.
            _productBLL.IsWait = true;
            _productBLL.WaitMessage = "正在保存产品...";
            // Result is cast to bool, the value EnsureLocalLatest returned; a false result and an
            // error each give a failure message.
            ThreadProxy.Execute(_productBLL.EnsureLocalLatest, Product, true, true, result =>
            {
                EndWait();
                if (result.HasError)
                    MessageBoxHelper.ShowMessage("保存产品", "保存失败：" + result.Error.Message, false);
                else
                    MessageBoxHelper.ShowMessage("保存产品", (bool)result.Result ? "保存成功" : "保存失败", false);
            });
        }

        public void ProductSaveAndReleaseExecuted()
        {
            _productBLL.IsWait = true;
            _productBLL.WaitMessage = "正在保存并发布产品，请稍后...";
            // && stops at a false save, so release is tried only after a successful save; a false
            // from either step shows Product.ErrorMessage.
            ThreadProxy.Execute(() => _productBLL.EnsureLocalLatest(Product, true, true) && _productBLL.ReleaseProduct(Product), result =>
            {
                EndWait();
                if (result.HasError)
                    MessageBoxHelper.ShowMessage("保存产品", "保存并发布失败：" + result.Error.Message, false);
                else
                    MessageBoxHelper.ShowMessage("保存产品", (bool)result.Result ? "保存并发布成功" : "保存并发布失败：" + Product.ErrorMessage, false);
            });
        }

        public void SaveAsProduct()
        {
            _productBLL.IsWait = true;
            // Passes LocalId rather than Product; a true result shows success, and a false one
            // shows nothing.
            ThreadProxy.Execute(_productBLL.SaveAsProduct, LocalId, result =>
            {
                EndWait();
                if (result.HasError)
                    MessageBoxHelper.ShowMessage("另存为", "另存为失败：" + result.Error.Message, false);
                else if ((bool)result.Result)
                    MessageBoxHelper.ShowMessage("另存为", "另存为成功", false);
            });
        }

        /// <summary>
        /// Brings the online product down over the local one.
        /// </summary>
        public void DownloadProduct()
        {
            _productBLL.IsWait = true;
            _productBLL.WaitMessage = "正在同步产品...";
            ThreadProxy.Execute(_productBLL.DownloadShopifyProduct, Product, result =>
            {
                EndWait();
                // A null result with no error keeps the current Product and shows no message.
                if (result.HasError)
                    MessageBoxHelper.ShowMessage("同步产品", "产品同步失败,失败原因" + result.Error.Message, false);
                else if (result.Result != null)
                {
                    Product = (ShopifyProduct)result.Result;
                    MessageBoxHelper.ShowMessage("产品同步成功!");
                }
            });
        }

        public void ResetProduct()
        {
            // Uses this model's IsWaiting, not the BLL's IsWait, so the wait state here is raised
            // through PropertyChanged.
            IsWaiting = true;
            ThreadProxy.Execute(_productBLL.ResetProduct, LocalId, result =>
            {
                IsWaiting = false;
                if (result.HasError)
                    MessageBoxHelper.ShowMessage("产品重置", "产品重置失败,失败原因" + result.Error.Message, false);
                else if (result.Result != null)
                {
                    Product = (ShopifyProduct)result.Result;
                    MessageBoxHelper.ShowMessage("产品重置成功!");
                }
            });
        }

        /// <summary>
        /// Pairs with the IsWait = true set at the start of each BLL command.
        /// </summary>
        private void EndWait()
        {
            _productBLL.IsWait = false;
            _productBLL.WaitMessage = string.Empty;
        }
    }

    /// <summary>
    /// Asks the page for images to add: local or online, the chosen ones handed back in Images.
    /// </summary>
    public class SelectImageEventArgs : EventArgs
    {
        /// <summary>
        /// Type and shop are fixed when the request is made; the handler fills Images or sets
        /// Cancel.
        /// </summary>
        public SelectImageEventArgs(OnlineShop currentShop, SelectImageType type)
        {
            CurrentShop = currentShop;
            Type = type;
        }

        public IEnumerable<string> Images { get; set; }

        public bool Cancel { get; set; }

        public SelectImageType Type { get; private set; }

        public OnlineShop CurrentShop { get; private set; }
    }
}
