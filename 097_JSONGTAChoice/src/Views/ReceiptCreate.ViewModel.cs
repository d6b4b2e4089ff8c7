using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.BLL;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.Views
{
    public partial class ReceiptCreate
    {
        private partial class ViewModel
        {
            /// <summary>
            /// The receipts start from the purchase orders handed in, grouped by shop and pickup
            /// type (each shop's last one, saved when a receipt is submitted); the shops' pickup
            /// addresses are read in the background. A self-delivery receipt holds up to
            /// MaxQuantity packages, another up to MaxQuantity1.
            /// </summary>
            public ViewModel(ReceiptCreate owner, ChoiceOrder[] orders, OrderBLL orderBLL, bool isScanning)
            {
                Owner = owner;
                Orders = orders;
                _orderBLL = orderBLL;
                IsScanning = isScanning;
                MaxQuantity = 100;
                MaxQuantity1 = 100;
                receiptRecordBLL = ReceiptRecordBLL.CreateInstance();
                _shopReceiptPickupTypeMaps = SettingBLL.CreateInstance().GetSetting(ChoiceReceiptPickupType).ToJsonData<Dictionary<long, ChoicePickupType>>()
                    ?? new Dictionary<long, ChoicePickupType>();
                _shopMaps = new ConcurrentDictionary<long, ChoicePickuoOrderAddress[]>();
                _packetMaps = new ConcurrentDictionary<string, ChoiceOrder>();
                Receipts = new ObservableCollection<ChoicePickupOrder>();
                PickupTypes = new[] { ChoicePickupType.SelfDelivery, ChoicePickupType.Express, ChoicePickupType.TruckDelivery };
                CarTypes = (PickupCarType[])System.Enum.GetValues(typeof(PickupCarType));
                ShippingMethods = (PickupShippingMethod[])System.Enum.GetValues(typeof(PickupShippingMethod));
                GoodsTypes = (PickupGoodsType[])System.Enum.GetValues(typeof(PickupGoodsType));
                if (orders != null && orders.Length > 0)
                {
                    PackageGrouping(orders);
                    ThreadProxy.Execute(this.GetMerchantAddressList, orders.Select(o => o.CurrentShop).GroupBy(s => s.ShopId).Select(g => g.First()).ToArray(),
                        this.GetMerchantAddressListCallbackMethod, null);
                }
            }
        }
    }
}
