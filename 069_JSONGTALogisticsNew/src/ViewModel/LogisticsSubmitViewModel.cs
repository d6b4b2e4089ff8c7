/*
 * Holds the orders shown in the submit window and keeps their Index numbers running from 1 with no
 * gaps, both when the view model is built and after any removal. Submitting is handed to
 * LogisticsBLL, and the channel-rule and print-SKU flags are read fresh through their own BLLs
 * each time they are asked for. Bound properties raise PropertyChanged so the window follows
 * changes to the list, the selection and the wait state. After a batch submit, the caller can drop
 * the successful orders with RemoveForSubmited, and the rest are renumbered.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.Utilities;

namespace JSON.GTA.LogisticsNew.ViewModel
{
    /// <summary>
    /// The submit window's orders (any shop type), each sent through the channel chosen for it.
    /// </summary>
    public class LogisticsSubmitViewModel : INotifyPropertyChanged
    {
        public LogisticsSubmitViewModel(List<LogisticsOrderInfo> logisticsOrder, ShopType shopType, LogisticsDelegate.RefreshLogisticsChanne refreshLogistics,
            Func<OnlineShop, string, long, AliOrderReceiveInfo> getOaidAdderess, Func<string, string, string[]> getCallAndPhone)
        {
            this.LogisticsBLL = LogisticsBLL.CreateInstance();
            this.ShopType = shopType;
            this.RefreshLogistics = refreshLogistics;
            this.GetOaidAdderess = getOaidAdderess;
            this.GetCallAndPhone = getCallAndPhone;
            // Orders are numbered 1-based in the order given, so three orders get Index 1, 2 and 3
            // before the list is wrapped.
            var index = 0;
            foreach (var order in logisticsOrder)
            {
                order.Index = ++index;
            }
            // The ObservableCollection copies the list's items, so later removals from Datas leave
            // the caller's list untouched.
            this.Datas = new ObservableCollection<LogisticsOrderInfo>(logisticsOrder);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public LogisticsBLL LogisticsBLL { get; private set; }

        public ShopType ShopType { get; private set; }

        public LogisticsDelegate.RefreshLogisticsChanne RefreshLogistics { get; private set; }

        /// <summary>Reads an AliExpress order's protected receiver (shop, OAID, order number).</summary>
        public Func<OnlineShop, string, long, AliOrderReceiveInfo> GetOaidAdderess { get; private set; }

        /// <summary>Splits a receiver's phone and mobile (phone at index 0, mobile at 1).</summary>
        public Func<string, string, string[]> GetCallAndPhone { get; private set; }

        /// <summary>The enabled channels an order can be given.</summary>
        public ObservableCollection<LogisticsManager> LogisticsManagers
        {
            // Read through to the BLL on every get and not cached here, so the window sees
            // whatever channels the BLL currently has enabled.
            get { return this.LogisticsBLL.EnableLogistcsManagers; }
        }

        private ObservableCollection<LogisticsOrderInfo> _datas;
        public ObservableCollection<LogisticsOrderInfo> Datas
        {
            get { return _datas; }
            set { _datas = value; this.OnPropertyChanged("Datas"); }
        }

        private LogisticsOrderInfo _selectedItem;
        public LogisticsOrderInfo SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; this.OnPropertyChanged("SelectedItem"); }
        }

        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { _isWaiting = value; this.OnPropertyChanged("IsWaiting"); }
        }

        private string _waitMessage;
        public string WaitMessage
        {
            get { return _waitMessage; }
            set { _waitMessage = value; this.OnPropertyChanged("WaitMessage"); }
        }

        /// <summary>Whether an enabled channel rule is set for these orders' shop type.</summary>
        public bool IsExistChannelRule
        {
            get
            {
                // Recomputed on each read. A rule counts only if it is enabled, has a filter, and
                // that filter's shop type equals this view model's. Rules with a null OrderFilter
                // are skipped.
                return OrderLogisticsRuleBLL.CreateInstances().ChannelRules
                    .Any(s => s.IsEnable && s.OrderFilter != null && s.OrderFilter.ShopType == this.ShopType);
            }
        }

        /// <summary>Whether the shop's short name is joined to the declared SKU.</summary>
        public bool IsPrintSku
        {
            // This is a case-sensitive comparison with "True", so a missing setting, or one stored
            // as "true", reads as false.
            get { return SettingBLL.CreateInstance().GetSetting(SettingKeys.LogisticsSubmitIsPrintSku) == bool.TrueString; }
        }

        public void SavePrintSku(string value)
        {
            SettingBLL.CreateInstance().SaveSetting(SettingKeys.LogisticsSubmitIsPrintSku, value);
            // Raised so that bindings on IsPrintSku read the setting again after it is saved.
            this.OnPropertyChanged("IsPrintSku");
        }

        /// <summary>Submits each order through its channel (LogisticsBLL.Submit).</summary>
        public void BatchSubmit(LogisticsOrderInfo[] datas)
        {
            this.LogisticsBLL.Submit(datas);
        }

        /// <summary>
        /// Removes the given orders, then renumbers what is left. For example, removing Index 2
        /// from 1, 2, 3 leaves two orders numbered 1 and 2.
        /// </summary>
        internal void Remove(LogisticsOrderInfo[] selectDatas)
        {
            foreach (var info in selectDatas)
            {
                this.Datas.RemoveForThread(info);
            }
            var index = 0;
            foreach (var info in this.Datas)
            {
                info.Index = ++index;
            }
        }

        internal void RemoveForSubmited()
        {
            // ToArray takes a snapshot first, because Remove changes Datas while the Where query
            // would still be enumerating it.
            this.Remove(this.Datas.Where(d => d.SubmitStatus == WarehouseSubmitStatus.SubmitSuccess).ToArray());
        }

        /// <summary>Merges each order's declared products of one English name into one line.</summary>
        internal void MergeProduct(LogisticsOrderInfo[] selectDatas)
        {
            foreach (var info in selectDatas)
            {
                // Each selected order is merged separately by NewLogisticsSubmitViewModel's static
                // helper; unselected orders are left alone.
                NewLogisticsSubmitViewModel.AutoMergePro(info);
            }
        }
    }
}
