using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.DHL
{
    /// <summary>
    /// The order window's model: the orders, the service codes and the submit, which books each order (Booking).
    /// No file lists the service codes, so the list stays empty and an order goes without one unless it has it.
    /// </summary>
    public class ViewModels
    {
        private readonly ShopType _type;

        public ViewModels(CreateOrder window, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            _type = type;
            Orders = new ObservableCollection<Order>(datas.Select(d => new Order(d)));
        }

        public ObservableCollection<Order> Orders { get; private set; }

        public ObservableCollection<Channel> OrderChannels { get; } = new ObservableCollection<Channel>();

        /// <summary>
        /// Lets the user map the orders' shipping ways onto the service codes.
        /// </summary>
        public void MappingWays()
        {
            new LogisticsHelper().MappingWays(_type, Helper.Company, Orders, o => o.Source, OrderChannels, c => c.Name, (o, c) => o.OrderChannel = c);
        }

        internal bool Submit(Order order)
        {
            return Submit(new[] { order });
        }

        /// <summary>
        /// Books each order not yet submitted (Booking); false when any of them failed.
        /// </summary>
        internal bool Submit(Order[] orders)
        {
            return LogisticsHelper.SubmitEach(orders, o => o.IsSubmitted, Booking.Submit, (o, m) => o.ErrorMessage = m);
        }
    }
}
