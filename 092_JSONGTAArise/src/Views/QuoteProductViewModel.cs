/*
 * Holds the shop list and the current shop for QuoteProduct, and drives that window's frame.
 * Changing the selected shop navigates the window's mainFrame to a product selection page made by
 * that shop's controller. For this the view model keeps a reference to the window, which has to be
 * set before any shop is selected.
 */
namespace JSON.GTA.Arise.Views
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.Arise.Controls;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;

    public class QuoteProductViewModel : INotifyPropertyChanged
    {
        [field: NonSerialized()]
        private PropertyChangedEventHandler _propertyChanged;

        private OnlineShop _selectShop;

        private ObservableCollection<OnlineShop> _selectShopInfos;
        /// <summary>
        /// Window whose frame is navigated on every shop change; it must be assigned before
        /// SelectShop is set.
        /// </summary>
        public QuoteProduct ondow;
        #region Event

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }

            remove
            {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion Event

        public OnlineShop SelectShop
        {
            get
            {
                return _selectShop;
            }
            set
            {
                // Selecting the same shop instance again does not reload the page.
                if (!object.ReferenceEquals(_selectShop, value))
                {
                    _selectShop = value;
                    this.OnPropertyChanged("SelectShop");
                    this.ondow.mainFrame.Navigate(SelectShop.Contrller.CreateSelectProduct(SelectShop, null, true));


                }
            }
        }

        public ObservableCollection<OnlineShop> SelectShopInfos
        {
            get
            {
                return _selectShopInfos;
            }
            set
            {
                if (!object.ReferenceEquals(_selectShopInfos, value))
                {
                    _selectShopInfos = value;
                    this.OnPropertyChanged("SelectShopInfos");
                }
            }
        }

        public QuoteProductViewModel(OnlineShop onlineShop, QuoteProduct quoteProduct)
        {
            this.ondow = quoteProduct;
            // Keeps visible shops of type GTASys. Each OrderBy replaces the previous key and the
            // sort is stable, so the list is ordered by Sort with ties in ShopId order; for
            // example, two shops with Sort 1 and ids 7 and 3 list 3 first.
            this.SelectShopInfos = new ObservableCollection<OnlineShop>(JSON.GTA.AppContext.AssociatedShops.Where(t => t.ShopType == ShopType.GTASys && t.IsDisplay).OrderBy(o => o.ShopId).OrderBy(o => o.ShopType).OrderBy(o => o.Sort));
            this.SelectShop = onlineShop;
        }
    }
}
