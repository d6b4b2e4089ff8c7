using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.PMS.ViewModel
{
    /// <summary>
    /// The shop picker of MutualShop: the shop products are moved into (CurrentShop), the shop
    /// they come from (SelectShop) and the import that the target platform hands in.
    /// </summary>
    public class MutualViewModel : INotifyPropertyChanged
    {
        private OnlineShop _selectShop;

        public MutualViewModel(OnlineShop currentShop, PMSDelegate.ImportProduct importDelegate)
        {
            CurrentShop = currentShop;
            SaveProductDelegate = importDelegate;
            // Source shops: the platforms the product library converts, the current shop left out.
            Shops = AppContext.AssociatedShops.Where(s => s.IsDisplay && s.ShopId != currentShop.ShopId
                && (s.ShopType >= ShopType.Shopee || s.ShopType == ShopType.AliExpress || s.ShopType == ShopType.Ebay_Mall)).ToList();
        }

        public OnlineShop CurrentShop { get; private set; }

        public PMSDelegate.ImportProduct SaveProductDelegate { get; private set; }

        public List<OnlineShop> Shops { get; private set; }

        public OnlineShop SelectShop
        {
            get { return _selectShop; }
            set
            {
                if (_selectShop != value)
                {
                    _selectShop = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SelectShop"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
