/*
 * Runs a batch logistics-submission screen: it loads the chosen carrier's channel configuration,
 * turns the incoming orders into editable rows, and maps each order's buyer-chosen shipping
 * service to one of the carrier's channels. The constructor runs init through ThreadProxy.Execute.
 * Its completion callback then adds one toolbar button per submit config to the owning view's
 * batchList and calls Mapping, so Mapping relies on init having set CompanyInfo and Datas. The
 * view binds to IsWaiting and WaitMessage. BatchSubmit hooks a progress callback that rewrites
 * WaitMessage through the application dispatcher. Remove, RemoveForSubmited and MergeProduct
 * change the rows after loading.
 */
namespace JSON.GTA.LogisticsNew.ViewModel
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.API.Contract.Entity;
    using JSON.GTA.BLL;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity.LogisticsRule;
    using JSON.GTA.LogisticsNew.BLL;
    using JSON.GTA.LogisticsNew.Model;
    using JSON.GTA.LogisticsNew.Views;
    using JSON.GTA.Utilities;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Garnevex.Logistics.Sdk.Enums;

    /// <summary>
    /// PropertyChanged is an explicit event backed by _propertyChanged, and each setter below
    /// raises it only when the new value differs from the stored one.
    /// </summary>
    public class NewLogisticsSubmitViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Owning view: the completion callback adds buttons to its batchList and wires them to its
        /// LogisticsForThirdParty_Click handler.
        /// </summary>
        private JSON.GTA.LogisticsNew.Views.NewLogisticsManager Onwm;
        private JSON.GTA.LogisticsNew.Model.ChannelConfigInfo _companyInfo;
        private ReadOnlyCollection<LogisticsCompanyAccount> _accounts;
        /// <summary>
        /// NonSerialized keeps subscribers out of any serialization of this object.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private bool _isWaiting;
        private string _waitMessage;
        private ObservableCollection<JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo> _datas;

        /// <summary>
        /// IsWaiting and WaitMessage are set before the work starts, so the view shows the busy
        /// state at once. logisticsOrder, refreshLogistics and companyEnum are handed to init
        /// through ThreadProxy.Execute.
        /// </summary>
        public NewLogisticsSubmitViewModel(System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.LogisticsOrderInfo> logisticsOrder, JSON.GTA.API.Contract.ShopType shopType, JSON.GTA.LogisticsNew.Model.LogisticsDelegate.RefreshLogisticsChanne refreshLogistics, LogisticsCompanyEnum companyEnum, JSON.GTA.LogisticsNew.Views.NewLogisticsManager onwm)
        {
            this.LogisticsBLL = JSON.GTA.LogisticsNew.BLL.LogisticsBLL.CreateInstance();
            this.Onwm = onwm;
            this.SelectCompany = companyEnum;
            this.ShopType = shopType;
            this.IsWaiting = true;
            this.WaitMessage = "正在初始化数据，请稍后...";
            // The callback clears the wait state first, so the busy indicator goes away whether
            // init failed or not. On error only the message is shown, and neither the buttons nor
            // Mapping run.
            ThreadProxy.Execute<System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.LogisticsOrderInfo>, JSON.GTA.LogisticsNew.Model.LogisticsDelegate.RefreshLogisticsChanne, LogisticsCompanyEnum>(new Action<System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.LogisticsOrderInfo>, JSON.GTA.LogisticsNew.Model.LogisticsDelegate.RefreshLogisticsChanne, LogisticsCompanyEnum>(this.init), logisticsOrder, refreshLogistics, companyEnum, result => {
                this.IsWaiting = false;
                this.WaitMessage = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    // Buttons are added only when the carrier has submit configs. Each button
                    // carries its config in Tag, so the shared click handler can tell which config
                    // was pressed.
                    if (LinqExtension.IsEmptyAndGreaterThanZero<JSON.GTA.LogisticsNew.Model.LogisticsChannelConfigBase>(this.CompanyInfo.SubmitConfig))
                    {
                        foreach (JSON.GTA.LogisticsNew.Model.LogisticsChannelConfigBase config in this.CompanyInfo.SubmitConfig)
                        {
                            this.Onwm.batchList.Items.Add(this.Creath(config));
                        }
                    }
                    // Mapping runs only here, after init has filled Datas and CompanyInfo, because
                    // it enumerates both.
                    this.Mapping();
                }
            }, null);
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// Calls the private backing delegate and does nothing when there are no subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Keeps from the BLL's account list only the accounts of the selected carrier, then resets
        /// every row's SelectAccountId to the first kept account, or to null when none match. When
        /// the BLL list is null or empty, nothing changes, including Accounts.
        /// </summary>
        public void RefreshAccounts()
        {
            ObservableCollection<LogisticsCompanyAccount> collection = this.LogisticsBLL.Accounts;
            if ((collection != null) && Enumerable.Any<LogisticsCompanyAccount>(collection))
            {
                // The carrier match compares LogisticsCompanyId with the enum's integer value: for
                // an enum value of 3, only accounts with LogisticsCompanyId 3 are kept. ToArray
                // takes a snapshot, so later changes to the BLL collection do not show through
                // Accounts.
                this.Accounts = new ReadOnlyCollection<LogisticsCompanyAccount>(Enumerable.ToArray<LogisticsCompanyAccount>(Enumerable.Where<LogisticsCompanyAccount>(this.LogisticsBLL.Accounts, delegate (LogisticsCompanyAccount s) {
                    return s.LogisticsCompanyId == ((int) this.SelectCompany);
                })));
                if (this.Datas != null)
                {
                    foreach (JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo info in this.Datas)
                    {
                        // Overwrites any account the user had picked on a row.
                        info.SelectAccountId = Enumerable.FirstOrDefault<LogisticsCompanyAccount>(this.Accounts)?.SeqId;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one toolbar button for one submit config, showing its Title. The click logic
        /// lives on the view (Onwm), not here.
        /// </summary>
        private ToolButton Creath(JSON.GTA.LogisticsNew.Model.LogisticsChannelConfigBase log)
        {
            ToolButton button = new ToolButton
            {
                Tag = log,
                Header = log.Title
            };
            button.Click += new RoutedEventHandler(this.Onwm.LogisticsForThirdParty_Click);
            return button;
        }

        /// <summary>
        /// Deletes through the BLL and refreshes Accounts only when the BLL reports success, so a
        /// false return leaves the list as it is and shows no message. Exceptions surface in the
        /// completion callback, which also clears IsWaiting.
        /// </summary>
        public void DeleteAccount(int id)
        {
            this.IsWaiting = true;
            ThreadProxy.Execute(delegate {
                if (this.LogisticsBLL.DeleteAccount(id))
                {
                    this.RefreshAccounts();
                }
            }, result => {
                this.IsWaiting = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            }, null);
        }

        /// <summary>
        /// Fetches the carrier's ChannelConfigInfo, then builds one row per incoming order. Each
        /// row gets its own Clone() results of the submit configs and freshly created AddressConfig
        /// objects, rather than sharing the instances held by CompanyInfo.
        /// </summary>
        private void init(System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.LogisticsOrderInfo> logisticsOrder, JSON.GTA.LogisticsNew.Model.LogisticsDelegate.RefreshLogisticsChanne refreshLogistics, LogisticsCompanyEnum companyEnum)
        {
            this.CompanyInfo = this.LogisticsBLL.GetLogistics(companyEnum);
            System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo> list = new System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo>();
            foreach (JSON.GTA.LogisticsNew.Model.LogisticsOrderInfo info in logisticsOrder)
            {
                // The as-cast keeps the caller's own object, so each row is the same instance as
                // the incoming order, not a copy.
                JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo item = info as JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo;
                if (LinqExtension.IsEmptyAndGreaterThanZero<JSON.GTA.LogisticsNew.Model.LogisticsChannelConfigBase>(this.CompanyInfo.SubmitConfig))
                {
                    System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.LogisticsChannelConfigBase> configs = new System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.LogisticsChannelConfigBase>();
                    foreach (JSON.GTA.LogisticsNew.Model.LogisticsChannelConfigBase config in this.CompanyInfo.SubmitConfig)
                    {
                        configs.Add(config.Clone());
                    }
                    item.Configs = configs;
                }
                if (LinqExtension.IsEmptyAndGreaterThanZero<JSON.GTA.LogisticsNew.Model.AddressConfig>(this.CompanyInfo.AddressConfigs))
                {
                    System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.AddressConfig> addressConfigs = new System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.AddressConfig>();
                    foreach (JSON.GTA.LogisticsNew.Model.AddressConfig config in this.CompanyInfo.AddressConfigs)
                    {
                        // Only Name and Type are carried over, so every other AddressConfig member
                        // starts at its default on each row.
                        addressConfigs.Add(new JSON.GTA.LogisticsNew.Model.AddressConfig {
                            Name = config.Name,
                            Type = config.Type
                        });
                    }
                    item.AddressConfigs = addressConfigs;
                }
                list.Add(item);
            }
            // Datas is replaced as a whole, raising a single Datas notification. RefreshAccounts
            // must run afterwards so the new rows get an account.
            this.Datas = new ObservableCollection<JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo>(list);
            this.RefreshAccounts();
        }

        /// <summary>
        /// Asks LogisticsHelper to map the distinct buyer service names to channel titles for this
        /// shop type and carrier. For each row it then picks the first channel whose Title equals
        /// the mapped value. Example: a row whose BuyerLogisticsServiceName maps to "Line A" gets
        /// the channel titled "Line A", and that channel's Code goes into SelectChannelCode. Rows
        /// with a null or unmapped name get a null SelectChannel and keep their previous
        /// SelectChannelCode.
        /// </summary>
        public void Mapping()
        {
            System.Collections.Generic.Dictionary<string, string> dictionary = new JSON.GTA.LogisticsNew.BLL.LogisticsHelper().Mapping(this.ShopType, this.SelectCompany, Enumerable.ToArray<string>(Enumerable.Distinct<string>(Enumerable.Select<JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo, string>(this.Datas, delegate (JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo s) {
                return s.BuyerLogisticsServiceName;
            }))), Enumerable.ToArray<string>(Enumerable.Select<JSON.GTA.LogisticsNew.Model.LogisticsChannel, string>(this.CompanyInfo.LogisticsChannels, delegate (JSON.GTA.LogisticsNew.Model.LogisticsChannel c) {
                return c.Title;
            })), true);
            // A null dictionary leaves every row's channel selection untouched.
            if (dictionary != null)
            {
                foreach (JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo info in this.Datas)
                {
                    info.SelectChannel = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsChannel>(this.CompanyInfo.LogisticsChannels, delegate (JSON.GTA.LogisticsNew.Model.LogisticsChannel o) {
                        string mapped;
                        return (info.BuyerLogisticsServiceName != null) && dictionary.TryGetValue(info.BuyerLogisticsServiceName, out mapped) && (o.Title == mapped);
                    });
                    if (null != info.SelectChannel)
                    {
                        info.SelectChannelCode = info.SelectChannel.Code;
                    }
                }
            }
        }

        public LogisticsBLL LogisticsBLL { get; private set; }

        public ReadOnlyCollection<LogisticsCompanyAccount> Accounts
        {
            get => 
                this._accounts;
            set
            {
                if (this._accounts != value)
                {
                    this._accounts = value;
                    this.OnPropertyChanged("Accounts");
                }
            }
        }

        public JSON.GTA.LogisticsNew.Model.ChannelConfigInfo CompanyInfo
        {
            get => 
                this._companyInfo;
            set
            {
                if (this._companyInfo != value)
                {
                    this._companyInfo = value;
                    this.OnPropertyChanged("CompanyInfo");
                }
            }
        }

        /// <summary>
        /// Set once in the constructor. Read by Mapping and IsExistChannelRule.
        /// </summary>
        private JSON.GTA.API.Contract.ShopType ShopType { get; set; }

        public bool IsWaiting
        {
            get => 
                this._isWaiting;
            set
            {
                if (this._isWaiting != value)
                {
                    this._isWaiting = value;
                    this.OnPropertyChanged("IsWaiting");
                }
            }
        }

        public string WaitMessage
        {
            get => 
                this._waitMessage;
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }

        /// <summary>
        /// Drives account filtering, channel mapping and submission. Setting it raises no change
        /// notification, and the accounts are not refreshed.
        /// </summary>
        public Garnevex.Logistics.Sdk.Enums.LogisticsCompanyEnum SelectCompany { get; set; }

        /// <summary>
        /// Reads OrderLogisticsRuleBLL's channel rules on every access, with no caching, and tests
        /// them with CollectionExt.Contains for an enabled rule whose order filter's ShopType
        /// equals this screen's ShopType.
        /// </summary>
        public bool IsExistChannelRule
        {
            get
            {
                Predicate<LogistucsChannelRuleModel> predicate = delegate (LogistucsChannelRuleModel s) {
                    return (s.IsEnable && (s.OrderFilter.ShopType == this.ShopType));
                };
                return CollectionExt.Contains<LogistucsChannelRuleModel>(OrderLogisticsRuleBLL.CreateInstances().ChannelRules, predicate);
            }
        }

        public ObservableCollection<JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo> Datas
        {
            get => 
                this._datas;
            set
            {
                if (this._datas != value)
                {
                    this._datas = value;
                    this.OnPropertyChanged("Datas");
                }
            }
        }

        private JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo _selectedItem;
        public JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo SelectedItem
        {
            get => 
                this._selectedItem;
            set
            {
                if (this._selectedItem != value)
                {
                    this._selectedItem = value;
                    this.OnPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// Installs OnWaitMessage as the BLL's progress callback only when none is set, so a
        /// callback already present is not replaced. It then submits the given rows for
        /// SelectCompany.
        /// </summary>
        public void BatchSubmit(JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo[] datas)
        {
            if (this.LogisticsBLL.OnWaitMessage == null)
            {
                this.LogisticsBLL.OnWaitMessage = new Action<double>(this.OnWaitMessage);
            }
            this.LogisticsBLL.Submit(datas, this.SelectCompany);
        }

        /// <summary>
        /// Progress arrives as a percentage and is rounded to two decimals, so 33.3333 is shown as
        /// 33.33%. Dispatcher.Invoke runs the WaitMessage update on the UI thread and blocks the
        /// caller until it finishes.
        /// </summary>
        public void OnWaitMessage(double message)
        {
            Application.Current.Dispatcher.Invoke(new Action(delegate {
                this.WaitMessage = $"正在提交 {Math.Round(message, 2)}%，请稍后...";
            }), new object[0]);
        }

        /// <summary>
        /// Removes each selected row through RemoveForThread, then renumbers the remaining rows 1
        /// to n in collection order. For example, removing the second of three rows leaves Index
        /// values 1 and 2.
        /// </summary>
        internal void Remove(JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo[] selectDatas)
        {
            foreach (JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo info in selectDatas)
            {
                this.Datas.RemoveForThread<JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo>(info);
            }
            int index = 0;
            foreach (JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo order in this.Datas)
            {
                index++;
                order.Index = index;
            }
        }

        internal void RemoveForSubmited()
        {
            // The successful rows are copied into an array first, so Datas is not changed while
            // the Where query is still enumerating it.
            this.Remove(Enumerable.ToArray<JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo>(Enumerable.Where<JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo>(this.Datas, d => d.SubmitStatus == JSON.GTA.LogisticsNew.Model.WarehouseSubmitStatus.SubmitSuccess)));
        }

        /// <summary>
        /// Merges declared products row by row. Each selected row's DeclareProducts is replaced
        /// independently.
        /// </summary>
        internal void MergeProduct(JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo[] selectDatas)
        {
            foreach (JSON.GTA.LogisticsNew.Model.NewLogisticsOrderInfo info in selectDatas)
            {
                AutoMergePro(info);
            }
        }

        /// <summary>
        /// Collapses the declared products that share a CategoryEnDesc into one product. ProductNum
        /// and ProductDeclareTotalAmount are summed and ProductWeight takes the group's maximum.
        /// Every other member, including the unit ProductDeclareAmount, comes from the group's
        /// first product. Example: quantities 2 and 3, totals 10 and 15 and weights 0.2 and 0.5
        /// merge into quantity 5, total 25, weight 0.5. Merged products follow the order in which
        /// each category first appears.
        /// </summary>
        internal static void AutoMergePro(JSON.GTA.LogisticsNew.Model.LogisticsOrderInfo item)
        {
            System.Collections.Generic.List<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct> list = Enumerable.ToList<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(Enumerable.Select(Enumerable.GroupBy<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct, string>(item.DeclareProducts, p => p.CategoryEnDesc), g => new JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct { OwerOrder = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).OwerOrder, ProductDeclareTotalAmount = Enumerable.Sum<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g, s => s.ProductDeclareTotalAmount), ProductDeclareAmount = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).ProductDeclareAmount, CategoryEnDesc = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).CategoryEnDesc, CategoryCnDesc = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).CategoryCnDesc, ProductId = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).ProductId, ChildId = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).ChildId, IsCurrentOrder = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).IsCurrentOrder, ProductNum = Enumerable.Sum<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g, s => s.ProductNum), ProductWeight = Enumerable.Max<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g, s => s.ProductWeight), IsContainsBattery = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).IsContainsBattery, IsAneroidMarkup = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).IsAneroidMarkup, IsOnlyBattery = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).IsOnlyBattery, HsCode = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).HsCode, ImageUrl = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).ImageUrl, IsBreakable = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).IsBreakable, ContainsSpecialGoods = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).ContainsSpecialGoods, IsLiquid = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).IsLiquid, IsPowder = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).IsPowder, LinkUrl = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).LinkUrl, Properties = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).Properties, Remark = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).Remark, StoreCode = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).StoreCode, Title = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).Title, Uint = Enumerable.FirstOrDefault<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(g).Uint }));
            // The merged list replaces DeclareProducts with a new collection instead of editing
            // the existing one in place.
            item.DeclareProducts = new ObservableCollection<JSON.GTA.LogisticsNew.Model.LogisticsOrderProduct>(list);
        }
    }
}
