using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// The program's side of the carrier plug-ins: sandbox switch, shipping-way mappings,
    /// and the package lists' numbers.
    /// </summary>
    public class LogisticsHelper
    {
        public static readonly string SettingPath;

        static LogisticsHelper()
        {
            SettingPath = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting");
            Directory.CreateDirectory(SettingPath);
        }

        /// <summary>
        /// Carriers are called at their test hosts when appSettings "LogisticsSandBox" is true.
        /// </summary>
        public static bool IsSandBox()
        {
            bool sandBox;
            return bool.TryParse(ConfigurationManager.AppSettings["LogisticsSandBox"], out sandBox) && sandBox;
        }

        public static List<string> GetTrackingNumberList(IEnumerable<LogisticsPackage> packages)
        {
            return packages.Select(p => p.TrackingNumber).ToList();
        }

        public static List<string> GetPackageCodeList(IEnumerable<LogisticsPackage> packages)
        {
            return packages.Select(p => p.PackageCode).ToList();
        }

        /// <summary>
        /// Lets the user map the shop's shipping ways (keys) to the carrier's channels (values),
        /// starting from the saved choices, and saves what comes back.
        /// </summary>
        public Dictionary<string, string> Mapping(ShopType shopType, LogisticsCompany company, string[] keys, string[] values, bool canCancel)
        {
            var title = shopType.GetDisplayName() + " → " + company.GetDisplayName();
            var maps = UserInterfaceFactory.Common.Mapping<string, string>(title, keys, values, canCancel, ReadMapping(shopType, company));
            SaveMapping(shopType, company, maps);
            return maps;
        }

        /// <summary>
        /// Lets the user map the orders' shipping ways to the channels' names (Mapping), then gives each
        /// order the channel its way maps to; an order whose way is not mapped keeps its channel.
        /// </summary>
        public void MappingWays<TOrder, TChannel>(ShopType shopType, LogisticsCompany company, IList<TOrder> orders, Func<TOrder, LogisticsOrder2> source,
            IList<TChannel> channels, Func<TChannel, string> name, Action<TOrder, TChannel> setChannel) where TChannel : class
        {
            if (channels == null || channels.Count == 0)
                return;
            var ways = Mapping(shopType, company, orders.Select(o => source(o).OldLogistics?.ShippingWay).Where(w => w != null).Distinct().ToArray(),
                channels.Select(name).ToArray(), true);
            if (ways == null)
                return;
            foreach (var order in orders)
            {
                string channelName;
                var way = source(order).OldLogistics?.ShippingWay;
                var channel = way != null && ways.TryGetValue(way, out channelName) ? channels.FirstOrDefault(c => name(c) == channelName) : null;
                if (channel != null)
                    setChannel(order, channel);
            }
        }

        /// <summary>
        /// An order window's submit: sends in turn each order not yet submitted whose own checks pass (its Error is
        /// empty), and gives it as error message the checks' complaint, the carrier's refusal or none; true when
        /// every order handed in stands submitted.
        /// </summary>
        public static bool SubmitEach<TOrder>(IEnumerable<TOrder> orders, Func<TOrder, bool> isSubmitted, Action<TOrder> send,
            Action<TOrder, string> setErrorMessage) where TOrder : IDataErrorInfo
        {
            var result = true;
            foreach (var order in orders.Where(o => !isSubmitted(o)))
            {
                var message = order.Error;
                if (string.IsNullOrWhiteSpace(message))
                {
                    try
                    {
                        send(order);
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                }
                setErrorMessage(order, message);
                result &= isSubmitted(order);
            }
            return result;
        }

        private bool SaveMapping(ShopType shopType, LogisticsCompany company, Dictionary<string, string> maps)
        {
            try
            {
                // An empty or cancelled mapping is never written, so the earlier saved file stays.
                if (maps != null && maps.Count > 0)
                {
                    SerializeHelper.Serialize(maps, GetMappingFile(shopType, company), SerializeType.Json);
                    return true;
                }
            }
            catch { }
            return false;
        }

        private Dictionary<string, string> ReadMapping(ShopType shopType, LogisticsCompany company)
        {
            try
            {
                return SerializeHelper.Deserialize<Dictionary<string, string>>(GetMappingFile(shopType, company), SerializeType.Json);
            }
            catch { }
            return null;
        }

        private string GetMappingFile(ShopType shopType, LogisticsCompany company)
        {
            return Path.Combine(SettingPath, shopType + "To" + company + ".json");
        }
    }
}
