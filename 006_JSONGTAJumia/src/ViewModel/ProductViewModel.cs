/*
 * Holds one JumiaProduct and its local id for the editor, and runs the editor's actions against
 * the shop's ProductBLL. Each action goes through Run. Run does nothing without a product, shows
 * the job's returned text as the result, and turns an exception into the action's failure message.
 * Save and save-and-publish record the product's local id after saving, which the save-as and
 * reset actions need.
 */
using System;
using System.ComponentModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.ViewModel
{
    using Lang = JSON.GTA.Shopee.Lang;

    /// <summary>
    /// The product editor: a new product or the local one of LocalId, saved, published, copied or reset
    /// through the shop's product BLL.
    /// </summary>
    public class ProductViewModel : INotifyPropertyChanged
    {
        private readonly ProductBLL _productBLL;
        private JumiaProduct _product;
        private int _localId;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A new product starts as a local draft; otherwise the editor starts empty until LocalId
        /// is set.
        /// </summary>
        public ProductViewModel(bool isNew, OnlineShop currentShop)
            : this(isNew ? new JumiaProduct { LocalStatus = ProductLocalStatus.Draft } : null, currentShop)
        {
        }

        public ProductViewModel(JumiaProduct product, OnlineShop currentShop)
        {
            CurrentShop = currentShop;
            _productBLL = ProductBLL.CreateInstance(currentShop);
            Product = product;
            // A product passed in brings its own local id; zero or less means it has never been
            // saved locally.
            if (product != null)
                _localId = product.ProLocalId;
        }

        public OnlineShop CurrentShop { get; private set; }

        public JumiaProduct Product
        {
            get { return _product; }
            private set
            {
                _product = value;
                OnPropertyChanged("Product");
            }
        }

        /// <summary>
        /// The local product shown; setting it loads that product.
        /// </summary>
        public int LocalId
        {
            get { return _localId; }
            set
            {
                _localId = value;
                // An id of zero or less clears the product rather than querying.
                Product = value > 0 ? _productBLL.QureyLocalProductById(value) : null;
                OnPropertyChanged("LocalId");
            }
        }

        public void ProductSave()
        {
            Run(Lang.ProductSaveTitle, Lang.ProductSaveFailFormat, () =>
            {
                if (!_productBLL.EnsureLocalLatest(Product))
                    return null;
                // Written to the field, not through LocalId, so the product in the editor is not
                // reloaded.
                _localId = Product.ProLocalId;
                return Lang.ProductSaveSuccessMessage;
            });
        }

        public void ProductSaveAndReleaseExecuted()
        {
            Run(Lang.ProductSaveAndPublishTitle, Lang.ProductSaveAndPublishFailFormat, () =>
            {
                if (!_productBLL.EnsureLocalLatest(Product))
                    return null;
                _localId = Product.ProLocalId;
                // Publishing is tried only after the local save succeeded; a false answer from the
                // BLL shows the failure message rather than the fail format.
                return _productBLL.ReleaseProductData(Product) ? Lang.ProductSaveAndPublishSuccessMessage : Lang.ProductSaveAndPublishFailMessage;
            });
        }

        public void SaveAsProduct()
        {
            // Needs a local id, so for a product never saved nothing is done or shown.
            Run(Lang.ProductSaveAsTitle, Lang.ProductSaveAsFailFormat, () =>
                _localId > 0 && _productBLL.SaveAsProduct(_localId) ? Lang.ProductSaveAsSuccessMessage : null);
        }

        public void ResetProduct()
        {
            Run(Lang.ProductResetTitle, Lang.ProductResetFailFormat, () =>
            {
                if (_localId <= 0)
                    return null;
                // The editor's product is replaced by the one the BLL returns.
                Product = _productBLL.ResetProduct(_localId);
                return Lang.ProductResetSuccessMessage;
            });
        }

        /// <summary>
        /// Runs one job and shows its answer; null means nothing was done.
        /// </summary>
        private void Run(string title, string failFormat, Func<string> job)
        {
            if (Product == null)
                return;
            try
            {
                var message = job();
                if (message != null)
                    MessageBoxHelper.ShowMessage(title, message);
            }
            catch (Exception ex)
            {
                // The exception's message fills {0} of the action's fail format.
                MessageBoxHelper.ShowMessage(title, string.Format(failFormat, ex.Message));
            }
        }
    }
}
