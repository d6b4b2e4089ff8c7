using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    /// <summary>
    /// Distinct exception types let callers tell an expired access token from a failed refresh.
    /// </summary>
    public class InvalidTokenException : System.Exception
    {
        public InvalidTokenException() { }
    }

    public class InvalidRefreshException : System.Exception
    {
        public InvalidRefreshException() { }
    }
}

namespace JSON.GTA.Logistics.WangJiOverseas
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Utilities;

    /// <summary>
    /// The order window's model: the orders, the carrier's channels, partition templates and insurance types,
    /// the token refresh and the submit. No file gives the carrier's create-order, channel-list or template-list
    /// request, so the lists stay empty and a submit answers NotSupportedException in the order's error message.
    /// </summary>
    public class ViewModels
    {
        /// <summary>
        /// The insurance types; no file lists the carrier's, so the one entry is no insurance.
        /// </summary>
        internal static readonly MyTypes[] _insureTypes = { new MyTypes("不投保", null) };

        private readonly ShopType _type;

        public ViewModels(CreateOrder window, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            _type = type;
            Orders = new ObservableCollection<WangJiOverseasOrder>(datas.Select(d => new WangJiOverseasOrder(d)));
        }

        public ObservableCollection<WangJiOverseasOrder> Orders { get; private set; }

        public ObservableCollection<WangjiChannel> Channels { get; } = new ObservableCollection<WangjiChannel>();

        public ObservableCollection<PartitionTemplate> PartitionTemplates { get; } = new ObservableCollection<PartitionTemplate>();

        public MyTypes[] InsureTypes
        {
            get { return _insureTypes; }
        }

        /// <summary>
        /// Lets the user map the orders' shipping ways onto the channels.
        /// </summary>
        public void MappingWays()
        {
            new LogisticsHelper().MappingWays(_type, LogisticsCompany.WangJiOverseas, Orders, o => o.Source, Channels, c => c.CnName, (o, c) => o.Channel = c);
        }

        /// <summary>
        /// Takes a new access token for the saved refresh token (grant refresh_token at the sign-in address) and
        /// keeps both; quiet, a failure throws InvalidRefreshException, else it is told to the user.
        /// </summary>
        public bool GetTokenByRefresh(bool quiet)
        {
            try
            {
                if (Helper.ValidationLogin())
                {
                    Helper.Account = Helper.RefreshToken(Helper.Account);
                    LogisticsClientHelper.Save(LogisticsCompany.Wangji_Overseas, new[] { Helper.Account.RefreshToken, Helper.Account.Token });
                    return true;
                }
            }
            catch (Exception ex)
            {
                if (quiet)
                    throw new InvalidRefreshException();
                MessageBoxHelper.ShowDialogMessage(ex.Message);
            }
            return false;
        }

        internal bool Submit(WangJiOverseasOrder order)
        {
            return Submit(new[] { order });
        }

        /// <summary>
        /// Sends the orders not yet submitted; false, for the carrier refuses each (its create-order request is in no
        /// file), so the window has none to take off its list.
        /// </summary>
        internal bool Submit(WangJiOverseasOrder[] orders)
        {
            LogisticsHelper.SubmitEach(orders, o => o.IsSubmitted, Helper.CreateOrder, (o, m) => o.ErrorMessage = m);
            return false;
        }
    }
}
