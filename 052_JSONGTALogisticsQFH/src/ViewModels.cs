/*
 * Backs the order window and wraps each handed-in order. It reads a customs-code matching flag
 * from a text file in the platform's settings folder and the hidden channel values from a JSON
 * file. Once the window is loaded and the login check passes, it fetches all channels off the UI
 * thread. The shown Channels are the full list less the hidden values, recomputed whenever the
 * hidden list is saved. Address stays null until GetAddress runs, and Submit passes it as it is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.QFH
{
    /// <summary>
    /// The order window's model: the orders handed in, the carrier's channels (loaded when the window
    /// opens, less the hidden ones), the sender address, and the submission of each order.
    /// </summary>
    public class ViewModels : INotifyPropertyChanged
    {
        readonly CreateOrder _owner;
        readonly ShopType _shopType;
        readonly string _configUrl;
        /// <summary>
        /// _allChannels keeps the carrier's full list so a change to the hidden values can refilter
        /// without loading again.
        /// </summary>
        List<MyTypes> _allChannels = new List<MyTypes>();
        List<MyTypes> _channels = new List<MyTypes>();
        string _waitMessage;

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ViewModels(CreateOrder owner, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            _owner = owner;
            _shopType = type;
            Orders = new ObservableCollection<QFHOrder>(datas.Select(d => new QFHOrder(d)));
            // The flag file is kept per platform, in the shop type's settings folder.
            _configUrl = Path.Combine(OnlineShop.GetPlatformSettingPath(type), "IsMatchingCustomsCode.txt");
            bool matching;
            // A missing file, or text other than "True" or "False" (case and surrounding
            // whitespace ignored), reads as false.
            IsMatchingCustomsCode = File.Exists(_configUrl) && bool.TryParse(File.ReadAllText(_configUrl), out matching) && matching;
            // When deserializing yields null, the list is empty and no channel is hidden.
            LogisticsService = ReadShipWayHidden();
            _owner.Loaded += Owner_Loaded;
        }

        public ObservableCollection<QFHOrder> Orders { get; private set; }

        /// <summary>The channels shown: the carrier's list less the hidden ones.</summary>
        public List<MyTypes> Channels
        {
            get { return _channels; }
            private set { _channels = value; OnPropertyChanged("Channels"); }
        }

        /// <summary>The values of the hidden channels.</summary>
        public string[] LogisticsService { get; private set; }

        public bool IsMatchingCustomsCode { get; set; }

        public Addresser Address { get; private set; }

        public string WaitMessage
        {
            get { return _waitMessage; }
            set { _waitMessage = value; OnPropertyChanged("WaitMessage"); }
        }

        void Owner_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Helper.ValidationLogin())
                return;
            WaitMessage = "正在加载物流渠道……";
            ThreadProxy.Execute<List<MyTypes>>(Helper.GetChannels, result =>
            {
                WaitMessage = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                _allChannels = (List<MyTypes>)result.Result;
                ShowChannels();
                MappingWays();
            });
        }

        void ShowChannels()
        {
            // A channel is hidden when its Value is in LogisticsService; with hidden values {"A"},
            // channels A and B show only B.
            Channels = _allChannels.Where(c => LogisticsService == null || !LogisticsService.Contains(c.Value)).ToList();
        }

        /// <summary>
        /// Maps the shop's shipping ways to the channels and gives each order its mapped channel.
        /// </summary>
        public void MappingWays()
        {
            // Only the shown Channels are offered to the helper, and before the load finishes that
            // list is empty.
            new LogisticsHelper().MappingWays(_shopType, LogisticsCompany.QFH, Orders, o => o.Source, Channels, c => c.Name, (o, c) => o.Apmethod = c);
        }

        public void WriteConfig(bool isMatching)
        {
            // Writes "True" or "False", which bool.TryParse in the constructor reads back.
            File.WriteAllText(_configUrl, isMatching.ToString());
        }

        string ShipWayHiddenFile()
        {
            return Path.Combine(LogisticsHelper.SettingPath, "QFHShipWayHidden.json");
        }

        string[] ReadShipWayHidden()
        {
            return SerializeHelper.Deserialize<string[]>(ShipWayHiddenFile(), SerializeType.Json) ?? new string[0];
        }

        /// <summary>
        /// Saves the new hidden values, then refilters the shown channels from the full list
        /// without asking the carrier again.
        /// </summary>
        public void SaveShipWayHidden(List<string> values)
        {
            SerializeHelper.Serialize(values.ToArray(), ShipWayHiddenFile(), SerializeType.Json);
            LogisticsService = values.ToArray();
            ShowChannels();
        }

        /// <summary>
        /// The current shop's sender address; an empty one when none is set, which then reports
        /// what is missing.
        /// </summary>
        public void GetAddress()
        {
            // With no default sender an empty Addresser is used, so Address is not null after this
            // call.
            Address = LogisticsClientHelper.GetDefaultAddresser() ?? new Addresser();
        }

        public bool Submit(QFHOrder order)
        {
            return Helper.Submit(order, Address);
        }

        /// <summary>
        /// Each order is sent in turn with the same Address and only the last order's result is
        /// returned; an empty array returns false.
        /// </summary>
        public bool Submit(QFHOrder[] orders)
        {
            bool result = false;
            foreach (var order in orders)
                result = Helper.Submit(order, Address);
            return result;
        }
    }
}
