using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.TELVEZO
{
    /// <summary>
    /// The order window's model: the orders, the carrier's channels and the submit. No file gives the service's
    /// create-order or channel-list request, so the channel list stays empty and a submit is refused in the
    /// order's error message.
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
        /// Lets the user map the orders' shipping ways onto the channels.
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
        /// Sends the orders not yet submitted; false, for the carrier refuses each (its create-order request is in no
        /// file), so the window has none to take off its list.
        /// </summary>
        internal bool Submit(Order[] orders)
        {
            LogisticsHelper.SubmitEach(orders, o => o.IsSubmitted, Helper.CreateOrder, (o, m) => o.ErrorMessage = m);
            return false;
        }
    }
}
