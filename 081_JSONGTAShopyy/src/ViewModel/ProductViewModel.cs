/*
 * Loads, edits and pushes a single product for one online shop through ProductBLL. Setting LocalId
 * loads the stored product, or clears it for ids of zero or less, and the constructors can also
 * set a new or supplied product. Save, save-and-release, save-as, download and reset each run on a
 * worker through ThreadProxy. Each reports its outcome in a message box from a callback that also
 * ends the busy state. Busy state lives in two places: translate and reset toggle IsWaiting here,
 * while the other operations set IsWait and WaitMessage on ProductBLL.
 */
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.BLL;
using JSON.GTA.Shopyy.Entity;
using System;
using System.Collections.Generic;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;

namespace JSON.GTA.Shopyy.ViewModel
{
    public class ProductViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region PropertyChanged
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion 

        #region ctor

        /// <summary>
        /// Created per shop by the constructor; every load, save, release, download and reset goes
        /// through it.
        /// </summary>
        public readonly ProductBLL _productBLL;

        public ProductViewModel(bool isNew, JSON.GTA.Entity.OnlineShop currentShop)
        {
            _productBLL = ProductBLL.CreateInstance(currentShop);

            this.BrandBLL = ProductBrandBLL.EnsureInstance(currentShop);
            // The view model subscribes to brand data changes for its whole lifetime and reacts to
            // them in the handler below.
            this.BrandBLL.DatasChanged += new EventHandler(BrandBLL_DatasChanged);

            if (isNew)
                this.Product = new ShopyyProduct();
        }

        /// <summary>
        /// Assigns BrandId its own current value, so the BrandId setter runs again after brand data
        /// change; nothing happens while Product is null.
        /// </summary>
        void BrandBLL_DatasChanged(object sender, EventArgs e)
        {
            if (this.Product != null)
                this.Product.BrandId = this.Product.BrandId;
        }

        /// <summary>
        /// Chains to the new-product constructor, so a blank ShopyyProduct exists first and is
        /// replaced only when a non-null product is given. Passing null therefore yields a blank
        /// product.
        /// </summary>
        public ProductViewModel(ShopyyProduct product, JSON.GTA.Entity.OnlineShop currentShop)
            : this(true, currentShop)
        {
            if (product != null)
                Product = product;
        }

        #endregion

        public ProductBrandBLL BrandBLL { get; private set; }

        private ShopyyProduct _product;
        public ShopyyProduct Product
        {
            get { return _product; }
            set
            {
                if (_product != value)
                {
                    _product = value;

                    OnPropertyChanged("Product");
                }
            }
        }

        private bool _isWaiting;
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

        private int _localId;
        public int LocalId
        {
            get { return _localId; }
            // Every assignment reloads, even for the same id, and no change notification is raised
            // for LocalId itself.
            set
            {
                _localId = value;
                LoadData();
            }
        }

        private void LoadData()
        {
            // Ids above zero are looked up locally; zero or negative ids set Product to null.
            if (this.LocalId > 0)
                Product = _productBLL.QureyLocalProductById(this.LocalId);
            else
                Product = null;
        }

        public void TranslateShopyy()
        {
            // IsWaiting is set before the worker starts and cleared in the callback whatever the
            // result, so a failed translation still ends the busy state. The worker translates
            // Product from the zh language to en.
            this.IsWaiting = true;
            ThreadProxy.Execute(() =>
                {
                    TranslatorBLL translateBLL = new TranslatorBLL();
                    translateBLL.Translate(Product, JSON.GTA.BasicLibrary.LanguagesEnum.zh, JSON.GTA.BasicLibrary.LanguagesEnum.en);
                }, (result) =>
                {
                    IsWaiting = false;
                });
        }

        public void SaveAsProduct()
        {

            this._productBLL.IsWait = true;
            // The copy is based on LocalId rather than on the in-memory Product, so edits that
            // have not been saved are not part of this call's input.
            ThreadProxy.Execute(_productBLL.SaveAsProduct, this.LocalId, SaveAsProductCallback);

        }

        /// <summary>
        /// An error shows its message and a true result shows success, while a false result without
        /// an error shows nothing.
        /// </summary>
        private void SaveAsProductCallback(ThreadProxyCallbackResult result)
        {
            this._productBLL.IsWait = false;
            if (result.HasError)
                MessageBoxHelper.ShowMessage(Lang.ProductSaveAsTitle, string.Format(Lang.ProductSaveAsFailFormat, result.Error.Message), false);
            else if ((bool)result.Result)
                MessageBoxHelper.ShowMessage(Lang.ProductSaveAsTitle, Lang.ProductSaveAsSuccessMessage, false);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void ShopyyProductSave()
        {
            this._productBLL.IsWait = true;
            this._productBLL.WaitMessage = "正在保存产品...";
            // Runs EnsureLocalLatest on the worker with the current Product, and its boolean
            // result decides which message the callback shows.
            ThreadProxy.Execute(_productBLL.EnsureLocalLatest, Product, true, true, ProductSaveCallback);
        }

        private void ProductSaveCallback(ThreadProxyCallbackResult result)
        {
            // The busy flag and text are cleared before any message is shown; error, true and
            // false results each get their own message.
            this._productBLL.IsWait = false;
            this._productBLL.WaitMessage = string.Empty;
            if (result.HasError)
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, String.Format(Lang.ProductSaveFailFormat, result.Error.Message), false);
            else if ((bool)result.Result)
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveSuccessMessage, false);
            else
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveFailFormat, false);
        }
        /// <summary>
        /// 更新产品信息到网上
        /// </summary>
        public void ProductSaveAndReleaseExecuted()
        {
            this._productBLL.IsWait = true;
            this._productBLL.WaitMessage = "正在保存并发布产品，请稍后...";
            ThreadProxy.Execute(ProductSaveAndRelease, ProductSaveAndReleaseCallback);
        }

        /// <summary>
        /// Runs on the worker, and release is attempted only after the local save returns true, so
        /// a failed save returns false without publishing.
        /// </summary>
        bool ProductSaveAndRelease()
        {
            if (_productBLL.EnsureLocalLatest(Product, true, true))
            {
                return _productBLL.SingleReleaseProduct(Product);
            }
            return false;
        }

        void ProductSaveAndReleaseCallback(ThreadProxyCallbackResult result)
        {
            this._productBLL.IsWait = false;
            this._productBLL.WaitMessage = string.Empty;
            if (result.HasError)
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, String.Format(Lang.ProductSaveAndPublishFailFormat, result.Error.Message), false);
            else if ((bool)result.Result)
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveAndPublishSuccessMessage, false);
            else
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveAndPublishFailMessage, false);
        }

        /// <summary>
        /// 同步产品，将线上的产品更新到本地
        /// </summary>
        public void DownloadProduct()
        {
            this._productBLL.IsWait = true;
            this._productBLL.WaitMessage = "正在同步产品...";
            // On success the downloaded object replaces Product; a null result without an error
            // leaves Product unchanged and shows no message.
            ThreadProxy.Execute(_productBLL.DownloadProduct, Product,
               (result) =>
               {
                   this._productBLL.IsWait = false;
                   this._productBLL.WaitMessage = string.Empty;
                   if (result.HasError)
                       MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, String.Format("产品同步失败,失败原因{0}", result.Error.Message), false);
                   else if (result.Result != null)
                   {
                       this.Product = result.Result as ShopyyProduct;
                       MessageBoxHelper.ShowMessage("产品同步成功!");
                   }
               });
        }

        /// <summary>
        /// 产品重置
        /// </summary>
        public void ResetProduct()
        {
            this.IsWaiting = true;
            // Reset is keyed by the stored local id and uses the view model's IsWaiting instead of
            // the ProductBLL busy state. When the result is not null, the returned product
            // replaces Product.
            ThreadProxy.Execute(this._productBLL.ResetProduct, this._localId,
                (result) =>
                {
                    this.IsWaiting = false;
                    if (result.HasError)
                        MessageBoxHelper.ShowMessage("产品重置", String.Format("产品重置失败,失败原因{0}", result.Error.Message), false);
                    else if (result.Result != null)
                    {
                        this.Product = result.Result as ShopyyProduct;
                        MessageBoxHelper.ShowMessage("产品重置成功!");
                    }
                });
        }

    }

    /// <summary>
    /// 选择图片事件参数
    /// </summary>
    public class SelectImageEventArgs : System.EventArgs
    {
        public IEnumerable<Uri> ImagesUrl;
        public IEnumerable<string> Images { get; set; }

        /// <summary>
        /// 取消操作
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public SelectImageType Type { get; private set; }
        //选中线上店铺
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// Cancel starts false. SelectImages handlers set Images or Cancel, and the image view
        /// model reads both after every handler has run.
        /// </summary>
        public SelectImageEventArgs(OnlineShop currentShop, SelectImageType type)
        {
            this.CurrentShop = currentShop;
            this.Type = type;
            this.Cancel = false;
        }
    }
}
