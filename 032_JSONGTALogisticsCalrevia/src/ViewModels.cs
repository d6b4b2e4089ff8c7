using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA.Logistics.Calrevia
{
    /// <summary>
    /// The order window's model: the orders handed in, the saved accounts with the chosen one, the mapping of
    /// the shop's shipping ways onto the carrier ways the orders' rules chose, and the submission.
    /// </summary>
    public class ViewModels : NotifyPropertyBase
    {
        readonly ShopType shopType;

        public ViewModels(CreateOrder createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            shopType = type;
            Orders = new ObservableCollection<CalreviaOrder>(datas.Select(d => new CalreviaOrder(d)));
            Accounts = Helper.GetAccounts() ?? new List<MyTypes>();
            Account = Accounts.FirstOrDefault(a => a.IsDefault);
        }

        public ObservableCollection<CalreviaOrder> Orders { get; private set; }

        List<MyTypes> accounts;
        public List<MyTypes> Accounts
        {
            get { return accounts; }
            set { accounts = value; OnPropertyChanged(nameof(Accounts)); }
        }

        MyTypes account;
        public MyTypes Account
        {
            get { return account; }
            set { account = value; OnPropertyChanged(nameof(Account)); }
        }

        /// <summary>
        /// Maps the shop's shipping ways onto the carrier ways the orders' rules chose; each order whose way
        /// is mapped takes that carrier way.
        /// </summary>
        public void MappingWays()
        {
            var channels = Orders.Select(o => o.Source.ThirdChannel).Where(c => c != null).GroupBy(c => c.ChannelName).Select(g => g.First()).ToList();
            new LogisticsHelper().MappingWays(shopType, LogisticsCompany.Calrevia, Orders, o => o.Source, channels, c => c.ChannelName, (o, c) =>
            {
                o.Source.ThirdChannel = c;
                o.Channel = c.ChannelName;
            });
        }

        /// <summary>
        /// Sends one order through the carrier's service; true when it was accepted.
        /// </summary>
        public bool Submit(CalreviaOrder order)
        {
            return new CalreviaLogistics().submit(order, order.Source) != null;
        }

        /// <summary>
        /// Sends the orders in turn; true when any was accepted.
        /// </summary>
        public bool Submit(CalreviaOrder[] orders)
        {
            return orders.Select(Submit).ToList().Any(r => r);
        }
    }
}
