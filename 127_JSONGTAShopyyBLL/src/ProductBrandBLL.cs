using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.API;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopyy.BLL
{
    /// <summary>
    /// A Shopyy shop's brands, read from the shop when first asked for and again on AsyncLoadDatas.
    /// </summary>
    public class ProductBrandBLL
    {
        private static readonly ConcurrentDictionary<long, ProductBrandBLL> Instances = new ConcurrentDictionary<long, ProductBrandBLL>();
        private ReadOnlyCollection<ShopyyBrand> _datas;

        private ProductBrandBLL(OnlineShop shop)
        {
            CurrentShop = shop;
        }

        public static ProductBrandBLL EnsureInstance(OnlineShop shop)
        {
            return Instances.GetOrAdd(shop.ShopId, id => new ProductBrandBLL(shop));
        }

        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// The brands were read again.
        /// </summary>
        public event EventHandler DatasChanged;

        public ReadOnlyCollection<ShopyyBrand> Datas
        {
            get
            {
                if (_datas == null)
                    Load();
                return _datas;
            }
        }

        /// <summary>
        /// Reads the brands again in the background.
        /// </summary>
        public void AsyncLoadDatas()
        {
            ThreadProxy.Execute(Load, result =>
            {
                if (result.HasError)
                    UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
            });
        }

        private void Load()
        {
            _datas = new ReadOnlyCollection<ShopyyBrand>(ProductAPI.Current.GetBrandList(CurrentShop));
            DatasChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
