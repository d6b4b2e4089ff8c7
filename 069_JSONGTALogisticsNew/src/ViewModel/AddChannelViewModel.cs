/*
 * Holds the editable state of one logistics channel setting: it loads a saved LogisticsManager
 * into bindable properties, validates them through IDataErrorInfo, and builds a new
 * LogisticsManager from them in Save. Choosing a company through SelectCompany starts
 * GetLogisticsCompanyInfo, which uses ThreadProxy.Execute to load the company's configuration,
 * accounts, channels and, for SmtOnlineDelivery, shop addresses and return options, and applies
 * them in its completion delegate. Several settings travel as JSON strings: SetInfo deserializes
 * the submit and print configs, the channel mapping, the address data and the insurance data, and
 * Save serializes the current state back into the same fields. SmtOnlineDelivery changes several
 * paths: it filters accounts by ForecastCompanys instead of SelectCompany, skips the account
 * check, and rebuilds its return-handling configs when saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Garnevex.Logistics.Sdk.Enums;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.Model.Print;
using JSON.GTA.LogisticsNew.Views;
using LogisticsManager = JSON.GTA.API.Contract.Entity.LogisticsManager;
using JSON.GTA.Utilities;
using Newtonsoft.Json;

namespace JSON.GTA.LogisticsNew.ViewModel
{
    /// <summary>
    /// Each bindable property raises PropertyChanged only when its value actually changes, and the
    /// string indexer reports per-property errors for data-error validation.
    /// </summary>
    public class AddChannelViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        #region INotifyPropertyChanged 成员

        /// <summary>
        /// Backing delegate for PropertyChanged; the explicit add/remove accessors route
        /// subscriptions here, and NonSerialized keeps the handlers out of binary serialization.
        /// </summary>
        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => this._propertyChanged += value;
            remove => this._propertyChanged -= value;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the delegate is null, so raising the event then does nothing.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// A channel title that contains any of these entries is treated as a destruction-type
        /// service: SelectChannel sets IsDestruction for it, and the indexer then requires a return
        /// type.
        /// </summary>
        public static string[] ServiceName = new[]
        {
            "无忧物流-标准", "新加坡邮政挂号小包"
        };

        /// <summary>
        /// The record passed to the constructor; when it is null the channel is new, which lets
        /// SelectChannel generate CustomName automatically.
        /// </summary>
        private LogisticsManager Info;

        private LevelType _currentLevel = LevelType.Edit;


        /// <summary>
        /// Order matters: the Ali logistics ways are loaded before the Taobao mapping reads
        /// AliLogisticsWays, and the Empty label placeholders are set before SetInfo may replace
        /// them with saved labels.
        /// </summary>
        public AddChannelViewModel(LogisticsManager info)
        {
            this.Info = info;
            this.LogisticsBLL = LogisticsBLL.CreateInstance();
            this.LogisticsBLL.GetAliLgoisticsWays();
            this.AddressDatas = new ObservableCollection<AddressInfo>();
            this.LogisticsMappings = new ObservableCollection<PlatformLogisticsMapping>();
            // A mapping entry is created only for Taobao; SetInfo applies saved rules to entries
            // by ShopType, so saved rules land on this entry.
            this.LogisticsMappings.AddForThread(new PlatformLogisticsMapping
            {
                ShopType = ShopType.Taobao,
                MemberAliLogistics = this.LogisticsBLL.AliLogisticsWays,
                LogisticsCarriers = this.LogisticsBLL.GetLogisticsCarriers()
            });
            this.SelectLabel = PrintTemplate.Empty;
            this.SelectShippingLabel = PrintStamp.Empty;
            this.SetInfo(info);
        }

        /// <summary>
        /// Copies a saved record into the properties; null input changes nothing and leaves the
        /// constructor defaults. Values go through the property setters, so their side effects,
        /// such as the account refresh from ForecastCompanys and the NameError reset from
        /// CustomName, also run here.
        /// </summary>
        private void SetInfo(LogisticsManager info)
        {
            if (info != null)
            {
                this.SeqId = info.SeqId;
                this.CustomName = info.Name;
                this.SelectChannelCode = info.LogisticsChannelId;
                // The order here matters: setting ForecastCompanys to All clears SelectAccountId,
                // so the channel's account is set after it; RefreshAccounts only fills
                // SelectAccountId when it is still null, so that account is kept.
                if (info.ForecastCompany.HasValue)
                {
                    this.ForecastCompanys = (LogisticsCompanyEnum) info.ForecastCompany.Value;
                }
                else
                {
                    ForecastCompanys = LogisticsCompanyEnum.All;
                }
                this.SelectAccountId = info.Account?.SeqId;

                if (!string.IsNullOrWhiteSpace(info.LogisticsConfiguration))
                {
                    // The stored config list is kept as a read-only snapshot; Save copies it into
                    // a new list before it replaces or adds entries.
                    this.SubmitConfig =
                        new ReadOnlyCollection<LogisticsConfig>(
                            JsonConvert.DeserializeObject<LogisticsConfig[]>(info.LogisticsConfiguration));
                    if (SubmitConfig != null)
                    {
                        // Two entries are lifted out for the form: undeliverableDecision becomes
                        // SelectSmtReturnType and CustomUndeliverablePrice becomes ReturnPrice.
                        // Both also stay in SubmitConfig, and Save replaces them when the company
                        // is SmtOnlineDelivery.
                        var needReturnSmtItem =
                            SubmitConfig.FirstOrDefault(s => s.Code == "CustomUndeliverablePrice");
                        var returnType = SubmitConfig.FirstOrDefault(s => s.Code == "undeliverableDecision");
                        if (returnType != null)
                        {
                            this.SelectSmtReturnType = returnType.Value;
                        }

                        if (needReturnSmtItem != null)
                        {
                            this.ReturnPrice = needReturnSmtItem.Value.ToDouble(0);
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(info.PrintConfiguration))
                {
                    this.PrintConfig =
                        new ReadOnlyCollection<LogisticsConfig>(
                            JsonConvert.DeserializeObject<LogisticsConfig[]>(info.PrintConfiguration));
                }

                this.FreightId = info.FreightId;
                if (info.LabelId.HasValue)
                {
                    this.SelectLabel =
                        LogisticsBLL.PrintLabels.FirstOrDefaultForThread(s => s.SeqId == info.LabelId.GetValueOrDefault());
                }

                // Same lookup as for the label, this time matching ShippingLabelId against the
                // BLL's PrintStamps.
                if (info.ShippingLabelId.HasValue)
                {
                    this.SelectShippingLabel =
                        LogisticsBLL.PrintStamps.FirstOrDefaultForThread(s => s.SeqId == info.ShippingLabelId.GetValueOrDefault());
                }

                // ChannelMapping holds the JSON of the LogisticsMappings collection that Save
                // writes, and it is read back here as an array.
                var mapping = JsonConvert.DeserializeObject<PlatformLogisticsMapping[]>(info.ChannelMapping);
                for (int i = 0; i < mapping.Length; i++)
                {
                    var rule = mapping[i];
                    // Each saved rule updates the entry with the same ShopType. The Ali logistics
                    // way is restored by matching its SeqId to the rule's LogisticsId, so a way
                    // that is no longer offered leaves SelectAliLogistics null.
                    var item = this.LogisticsMappings.FirstOrDefault(s => s.ShopType == rule.ShopType);
                    item.SelectAliLogistics =
                        item.MemberAliLogistics.FirstOrDefault(s => s.SeqId == rule.LogisticsId);
                    item.LogisticsCarrier = rule.LogisticsCarrier;
                    // A blank Other in the saved rule keeps whatever value the entry already
                    // holds.
                    if (!string.IsNullOrWhiteSpace(rule.Other))
                    {
                        item.Other = rule.Other;
                    }
                }

                if (!string.IsNullOrWhiteSpace(info.AddressConfig))
                {
                    var data = JsonConvert.DeserializeObject<AddressInfo[]>(info.AddressConfig);
                    // Replaces the empty collection from the constructor; GetLogisticsCompanyInfo
                    // later merges fetched addresses into these saved entries, by ShopId for
                    // SmtOnlineDelivery and by Name otherwise.
                    this.AddressDatas = new ObservableCollection<AddressInfo>(data);
                }

                if (!string.IsNullOrWhiteSpace(info.SmtInsureConfig))
                {
                    this.Insure = JsonConvert.DeserializeObject<InsureInfo>(info.SmtInsureConfig);
                }

                this.CustomPackageWeight = info.CustomWeight;
                this.RegistrationDiscount = info.RegistrationDiscount;
                this.FreightDiscount = info.FreightDiscount;
            }
        }

        public LogisticsBLL LogisticsBLL { get; private set; }

        /// <summary>
        /// Builds a new two-element array on each read.
        /// </summary>
        public LevelType[] Levels => new[]
        {
            LevelType.Select,
            LevelType.Edit
        };

        /// <summary>
        /// A real change raises PropertyChanged and then SelectLevelChange; setting the same level
        /// raises neither.
        /// </summary>
        public LevelType CurrentLevel
        {
            get { return _currentLevel; }
            set
            {
                if (_currentLevel != value)
                {
                    _currentLevel = value;
                    OnPropertyChanged("CurrentLevel");
                    OnSelectLevelChange();
                }
            }
        }

        public event EventHandler SelectLevelChange;

        public void OnSelectLevelChange()
        {
            if (SelectLevelChange != null)
            {
                // The sender is this view model and the event args are null, so handlers must not
                // read them.
                SelectLevelChange(this, null);
            }
        }

        /// <summary>
        /// Set while a ThreadProxy job runs and cleared in its completion delegate; WaitMessage
        /// carries the text shown in the meantime.
        /// </summary>
        private bool _isWaiting;

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        private string _waitMessage;

        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        private string _customName;

        public string CustomName
        {
            get { return _customName; }
            set
            {
                if (_customName != value)
                {
                    _customName = value;
                    OnPropertyChanged("CustomName");
                    // Any edit to the name drops a previous NameError, so an error assigned from
                    // outside only lasts until the name changes.
                    NameError = string.Empty;
                }
            }
        }

        /// <summary>
        /// An extra name error assigned from outside this class; the CustomName rule in the indexer
        /// returns it only after the blank and length checks pass.
        /// </summary>
        private string _nameError;

        public string NameError
        {
            get { return _nameError; }
            set
            {
                if (_nameError != value)
                {
                    _nameError = value;
                    OnPropertyChanged("NameError");
                }
            }
        }

        /// <summary>
        /// NameError's setter raises only NameError, so this re-raises CustomName to make a binding
        /// on CustomName query this["CustomName"] again and show the new error.
        /// </summary>
        public void OnSetPropertyChanged()
        {
            this.OnPropertyChanged("CustomName");
        }

        private LogisticsCompanyEnum _selectCompany;

        public LogisticsCompanyEnum SelectCompany
        {
            get => _selectCompany;
            set
            {
                if (_selectCompany != value)
                {
                    _selectCompany = value;
                    OnPropertyChanged("SelectCompany");
                    // Choosing All loads nothing and leaves CompanyInfo, Channels and Accounts
                    // from the previous company in place; any other value starts a new load.
                    if (value != LogisticsCompanyEnum.All)
                    {
                        GetLogisticsCompanyInfo();
                    }
                }
            }
        }

        private ChannelConfigInfo _companyInfo;

        /// <summary>
        /// Result of the last successful company load. Its SubmitConfig supplies the SMT return
        /// options, and its AuthorizationConfig and LogisticsSystem are passed to the account
        /// dialog.
        /// </summary>
        public ChannelConfigInfo CompanyInfo
        {
            get { return _companyInfo; }
            set
            {
                if (_companyInfo != value)
                {
                    _companyInfo = value;
                    this.OnPropertyChanged("CompanyInfo");
                }
            }
        }

        private List<LogisticsChannel> _channels;

        /// <summary>
        /// Filled from CompanyInfo.LogisticsChannels, or replaced by a list fetched with the first
        /// account when the company config yields no channels.
        /// </summary>
        public List<LogisticsChannel> Channels
        {
            get { return _channels; }
            set
            {
                if (_channels != value)
                {
                    _channels = value;
                    this.OnPropertyChanged("Channels");
                }
            }
        }

        private string _selectChannelCode;

        /// <summary>
        /// Saved as LogisticsChannelId. It is set separately from SelectChannel, whose Title Save
        /// writes as the channel name.
        /// </summary>
        public string SelectChannelCode
        {
            get { return _selectChannelCode; }
            set
            {
                if (_selectChannelCode != value)
                {
                    _selectChannelCode = value;
                    this.OnPropertyChanged("SelectChannelCode");
                }
            }
        }

        private List<LogisticsConfig> _returnSelectItems;

        /// <summary>
        /// Return options copied from the children of the company's undeliverableDecision config;
        /// they stay null until an SmtOnlineDelivery load supplies them.
        /// </summary>
        public List<LogisticsConfig> ReturnSelectItems
        {
            get { return _returnSelectItems; }
            set
            {
                if (_returnSelectItems != value)
                {
                    _returnSelectItems = value;
                    this.OnPropertyChanged("ReturnSelectItems");
                }
            }
        }

        private LogisticsConfig _selectReturnItem;

        public LogisticsConfig SelectReturnItem
        {
            get => _selectReturnItem;
            set
            {
                if( _selectReturnItem != value )
                {
                    _selectReturnItem = value;
                    this.OnPropertyChanged("SelectReturnItem");
                }
            }
        }

        private string _selectSmtReturnType;

        /// <summary>
        /// Code of the chosen return handling; "2" is the value that brings ReturnPrice into play,
        /// both in validation and in Save.
        /// </summary>
        public string SelectSmtReturnType
        {
            get { return _selectSmtReturnType; }
            set
            {
                if (_selectSmtReturnType != value)
                {
                    _selectSmtReturnType = value;
                    this.OnPropertyChanged("SelectSmtReturnType");
                }
            }
        }

        private double _returnPrice;

        /// <summary>
        /// Saved only when SelectSmtReturnType is "2", and validation then requires it to be above
        /// 0.
        /// </summary>
        public double ReturnPrice
        {
            get { return _returnPrice; }
            set
            {
                if (_returnPrice != value)
                {
                    _returnPrice = value;
                    this.OnPropertyChanged("ReturnPrice");
                }
            }
        }

        private string _noteText;

        public string NoteText
        {
            get { return _noteText; }
            set
            {
                if (_noteText != value)
                {
                    _noteText = value;
                    this.OnPropertyChanged("NoteText");
                }
            }
        }

        private bool _isDestruction;

        public bool IsDestruction
        {
            get { return _isDestruction; }
            set
            {
                if (_isDestruction != value)
                {
                    _isDestruction = value;
                    this.OnPropertyChanged("IsDestruction");
                }
            }
        }

        private LogisticsChannel _selectChannel;

        public LogisticsChannel SelectChannel
        {
            get { return _selectChannel; }
            set
            {
                if (_selectChannel != value)
                {
                    _selectChannel = value;
                    this.OnPropertyChanged("SelectChannel");
                    // For SmtOnlineDelivery the insurance flags are reset first, so they end up
                    // true only when the new channel matches an insurance entry.
                    if (this.SelectCompany == LogisticsCompanyEnum.SmtOnlineDelivery)
                    {
                        this.IsInsure = false;
                        this.IsTheReverse = false;
                        // Insure is created if it is missing, so Save has an insurance object to
                        // serialize.
                        if (this.Insure == null)
                        {
                            this.Insure = new InsureInfo();
                        }

                        // The first insurance entry whose InsureName appears in the channel title
                        // wins. NoteText is updated only on a match, so without one it keeps its
                        // previous text.
                        foreach (var item in AliInsureConfiguration.Datas)
                        {
                            if (value != null && value.Title.Contains(item.InsureName))
                            {
                                IsInsure = true;
                                IsTheReverse = item.Country.Where(o => o.IsTheReverse.IsEmptyAndGreaterThanZero()).IsEmptyAndGreaterThanZero();
                                this.NoteText = item.NoteText;
                                break;
                            }
                        }

                        // Each pass that fails to match sets IsDestruction false and picks the
                        // return item with code "1" (or null while ReturnSelectItems is null), and
                        // a later match overrides that. For a title that contains only the second
                        // entry, the first pass sets false and code "1", then the second sets true
                        // and clears SelectReturnItem. With no match, or with a null channel, the
                        // end state is false with code "1".
                        foreach (var item in ServiceName)
                        {
                            if (value != null && value.Title.Contains(item))
                            {
                                this.IsDestruction = true;
                                this.SelectReturnItem = null;
                                break;
                            }

                            this.IsDestruction = false;
                            this.SelectReturnItem = this.ReturnSelectItems?.First(s => s.Code == "1");
                        }
                    }

                    // A name is generated only for a new channel (Info null): the company
                    // description, a dash and the channel title, so description A and title B give
                    // "A-B". An edited channel keeps its saved name.
                    if (this.Info == null && value != null)
                    {
                        this.CustomName = string.Format("{0}-{1}", this.SelectCompany.GetDescription(),
                            this.SelectChannel.Title);
                    }
                }
            }
        }

        private bool _isInsure;

        public bool IsInsure
        {
            get { return _isInsure; }
            set
            {
                if (_isInsure != value)
                {
                    _isInsure = value;
                    this.OnPropertyChanged("IsInsure");
                }
            }
        }

        private bool _isTheReverse;

        public bool IsTheReverse
        {
            get { return _isTheReverse; }
            set
            {
                if (_isTheReverse != value)
                {
                    _isTheReverse = value;
                    this.OnPropertyChanged("IsTheReverse");
                }
            }
        }


        private ObservableCollection<PlatformLogisticsMapping> _logisticsMappings;

        /// <summary>
        /// Serialized whole into ChannelMapping by Save.
        /// </summary>
        public ObservableCollection<PlatformLogisticsMapping> LogisticsMappings
        {
            get { return _logisticsMappings; }
            set
            {
                if (_logisticsMappings != value)
                {
                    _logisticsMappings = value;
                    this.OnPropertyChanged("LogisticsMappings");
                }
            }
        }

        private ReadOnlyCollection<LogisticsCompanyAccount> _accounts;

        /// <summary>
        /// The accounts of the current company, taken from LogisticsBLL.Accounts by
        /// RefreshAccounts; they become null when ForecastCompanys is set to All.
        /// </summary>
        public ReadOnlyCollection<LogisticsCompanyAccount> Accounts
        {
            get { return _accounts; }
            set
            {
                if (_accounts != value)
                {
                    _accounts = value;
                    this.OnPropertyChanged("Accounts");
                }
            }
        }

        private int? _selectAccountId;

        /// <summary>
        /// Saved as LogisticsAccountId; the indexer requires it for every company except
        /// SmtOnlineDelivery.
        /// </summary>
        public int? SelectAccountId
        {
            get { return _selectAccountId; }
            set
            {
                if (_selectAccountId != value)
                {
                    _selectAccountId = value;
                    OnPropertyChanged("SelectAccountId");
                }
            }
        }

        private ReadOnlyCollection<LogisticsConfig> _submitConfig;

        public ReadOnlyCollection<LogisticsConfig> SubmitConfig
        {
            get { return _submitConfig; }
            set
            {
                if (_submitConfig != value)
                {
                    _submitConfig = value;
                    this.OnPropertyChanged("SubmitConfig");
                }
            }
        }

        private ReadOnlyCollection<LogisticsConfig> _printConfig;

        /// <summary>
        /// Loaded from PrintConfiguration and written back unchanged by Save when it has entries.
        /// </summary>
        public ReadOnlyCollection<LogisticsConfig> PrintConfig
        {
            get { return _printConfig; }
            set
            {
                if (_printConfig != value)
                {
                    _printConfig = value;
                    this.OnPropertyChanged("PrintConfig");
                }
            }
        }

        private int? _freightId;

        public int? FreightId
        {
            get { return _freightId; }
            set
            {
                if (_freightId != value)
                {
                    _freightId = value;
                    OnPropertyChanged("FreightId");
                }
            }
        }

        private ObservableCollection<AddressInfo> _addressDatas;

        /// <summary>
        /// Per-shop address choices, keyed by ShopId for SmtOnlineDelivery and by Name for other
        /// companies.
        /// </summary>
        public ObservableCollection<AddressInfo> AddressDatas
        {
            get { return _addressDatas; }
            set
            {
                if (_addressDatas != value)
                {
                    _addressDatas = value;
                    this.OnPropertyChanged("AddressDatas");
                }
            }
        }

        private InsureInfo _insure;

        /// <summary>
        /// Serialized into SmtInsureConfig whenever it is not null, whatever the company.
        /// </summary>
        public InsureInfo Insure
        {
            get { return _insure; }
            set
            {
                if (_insure != value)
                {
                    _insure = value;
                    this.OnPropertyChanged("Insure");
                }
            }
        }

        private PrintTemplate _selectLabelItem;

        /// <summary>
        /// PrintTemplate.Empty means no label; Save writes LabelId only for a non-empty template.
        /// </summary>
        public PrintTemplate SelectLabel
        {
            get { return _selectLabelItem; }
            set
            {
                if (_selectLabelItem != value)
                {
                    _selectLabelItem = value;
                    this.OnPropertyChanged("SelectLabel");
                }
            }
        }

        private PrintStamp _selectShippingLabel;

        public PrintStamp SelectShippingLabel
        {
            get { return _selectShippingLabel; }
            set
            {
                if (_selectShippingLabel != value)
                {
                    _selectShippingLabel = value;
                    this.OnPropertyChanged("SelectShippingLabel");
                }
            }
        }

        private int _customPackageWeight;

        public int CustomPackageWeight
        {
            get { return _customPackageWeight; }
            set
            {
                if (_customPackageWeight != value)
                {
                    _customPackageWeight = value;
                    this.OnPropertyChanged("CustomPackageWeight");
                }
            }
        }

        private double _freightDiscount;

        /// <summary>
        /// The indexer accepts 0 to 99.9, and Save rounds the value to a whole number.
        /// </summary>
        public double FreightDiscount
        {
            get { return _freightDiscount; }
            set
            {
                if (_freightDiscount != value)
                {
                    _freightDiscount = value;
                    this.OnPropertyChanged("FreightDiscount");
                }
            }
        }

        private double _registrationDiscount;

        public double RegistrationDiscount
        {
            get { return _registrationDiscount; }
            set
            {
                if (_registrationDiscount != value)
                {
                    _registrationDiscount = value;
                    this.OnPropertyChanged("RegistrationDiscount");
                }
            }
        }

        private LogisticsCompanyEnum _forecastCompanys;

        /// <summary>
        /// Also decides which accounts SmtOnlineDelivery shows, because RefreshAccounts filters by
        /// this value for that company.
        /// </summary>
        public LogisticsCompanyEnum ForecastCompanys
        {
            get { return _forecastCompanys; }
            set
            {
                if (_forecastCompanys != value)
                {
                    _forecastCompanys = value;
                    this.OnPropertyChanged("ForecastCompanys");
                    // Any company other than All reloads the account list; All clears both the
                    // list and the chosen account.
                    if (value != LogisticsCompanyEnum.All)
                    {
                        RefreshAccounts();
                    }
                    else
                    {
                        Accounts = null;
                        SelectAccountId = null;
                    }
                }
            }
        }

        /// <summary>
        /// Key of the record being edited; it is copied from the saved record and written back by
        /// Save.
        /// </summary>
        public int SeqId { get; set; }

        #region 异常信息

        public string Error => this.GetError();

        /// <summary>
        /// Returns the error text for one property, or an empty string when that property is valid;
        /// properties not listed in the switch never report an error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "CustomName":
                        if (string.IsNullOrWhiteSpace(this.CustomName))
                        {
                            return "自定义渠道名称不可以为空";
                        }

                        // Checked after the blank test, so a 121-character name fails here, while
                        // a 120-character name goes on to the NameError check.
                        if (this.CustomName.Length > 120)
                        {
                            return "模板名称长度不能超过120";
                        }

                        if (!string.IsNullOrWhiteSpace(this.NameError))
                        {
                            return this.NameError;
                        }

                        break;
                    case "SelectAccountId":
                        // The account check applies to every company except SmtOnlineDelivery, and
                        // it reads SelectCompany, not ForecastCompanys.
                        if (SelectCompany != LogisticsCompanyEnum.SmtOnlineDelivery)
                        {
                            if (this.SelectAccountId == null)
                            {
                                return "请选择一个授权账号！";
                            }
                        }

                        break;
                    case "SelectChannel":
                        if (this.SelectChannel == null)
                        {
                            return "请选择一个物流渠道";
                        }

                        break;
                    case "FreightDiscount":
                        // Both bounds are inclusive: 0 and 99.9 pass, while -0.1 and 100 fail. The
                        // same applies to RegistrationDiscount below.
                        if (this.FreightDiscount < 0 || this.FreightDiscount > 99.9)
                        {
                            return "请输入0-99.9的折扣";
                        }

                        break;
                    case "RegistrationDiscount":
                        if (this.RegistrationDiscount < 0 || this.RegistrationDiscount > 99.9)
                        {
                            return "请输入0-99.9的折扣";
                        }

                        break;
                    case "ReturnPrice":
                        // Enforced only for SmtOnlineDelivery with return type "2": a price of 0
                        // fails and 0.01 passes.
                        if (this.SelectSmtReturnType == "2" &&
                            this.SelectCompany == LogisticsCompanyEnum.SmtOnlineDelivery && this.ReturnPrice <= 0)
                        {
                            return "请输入当小于等于多少金额时，包裹为销毁！";
                        }

                        break;
                    case "SelectSmtReturnType":
                        // A missing return type is an error only when the channel title contains a
                        // ServiceName entry; with no channel selected this rule reports nothing.
                        if (this.SelectSmtReturnType == null)
                        {
                            foreach (var s in ServiceName)
                            {
                                if (this.SelectChannel?.Title.Contains(s) ?? false)
                                {
                                    return "请填写退件方式！";
                                }
                            }
                        }

                        break;
                }

                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Loads the chosen company's setup in two steps: the first ThreadProxy delegate fetches
        /// the configuration and updates accounts and addresses, and the second receives either the
        /// returned ChannelConfigInfo or an error and sets CompanyInfo, Channels and the return
        /// options. IsWaiting covers the whole job.
        /// </summary>
        private void GetLogisticsCompanyInfo()
        {
            this.IsWaiting = true;
            this.WaitMessage = "正在获取物流配置，请稍后...";
            ThreadProxy.Execute(() =>
            {
                ChannelConfigInfo info = this.LogisticsBLL.GetLogistics(this.SelectCompany);
                // Accounts are refreshed before the completion delegate runs, so that delegate can
                // test whether any account exists.
                RefreshAccounts();
                if (this.SelectCompany == LogisticsCompanyEnum.SmtOnlineDelivery)
                {
                    this.LogisticsBLL.GetRiskRates();
                    if (this.Insure == null)
                    {
                        this.Insure = new InsureInfo();
                    }

                    // Only Taobao shops that are authorized and displayed get SMT addresses.
                    var shops = AppContext.AssociatedShops.Where(s =>
                        s.ShopType == ShopType.Taobao && s.Authrized && s.IsDisplay);
                    if (shops != null && shops.Any())
                    {
                        foreach (var item in shops)
                        {
                            WarehouseAddressInfo address = null;
                            // A shop whose address fetch throws is reported and skipped, and the
                            // other shops still load.
                            try
                            {
                                address = this.LogisticsBLL.GetLogisticsSellerAddresses(item);
                            }
                            catch
                            {
                                MessageBoxHelper.ShowMessage(item.Nickname + "店铺地址获取失败，已跳过该店铺！");
                                continue;
                            }

                            if (address != null)
                            {
                                // A saved entry for the same ShopId is updated in place and keeps
                                // its chosen address ids. A new shop gets default pick-up, sender
                                // and refund addresses, each the AddressId of the first IsDefault
                                // entry, or null if none is marked default.
                                var addressInfo = this.AddressDatas.FirstOrDefaultForThread(s => s.ShopId == item.ShopId);
                                if (addressInfo != null)
                                {
                                    addressInfo.Shop = item;
                                    addressInfo.AddressInfoData = address;
                                }
                                else
                                {
                                    this.AddressDatas.AddForThread(new AddressInfo()
                                    {
                                        Shop = item,
                                        ShopId = (int)item.ShopId,
                                        AddressInfoData = address,
                                        PickUpAddressId =
                                            address.PickUpAddress.FirstOrDefault(s => s.IsDefault)?.AddressId,
                                        SenderAddressId = address.SenderAddreaa.FirstOrDefault(s => s.IsDefault)
                                            ?.AddressId,
                                        RefundAddressId = address.RefundAddress.FirstOrDefault(s => s.IsDefault)
                                            ?.AddressId,
                                    });
                                }
                            }
                        }

                        // The rebuild drops entries that never got a Shop, such as saved entries
                        // for shops not matched in this pass. It also replaces the collection
                        // instance, which raises AddressDatas' change notification.
                        AddressDatas = new ObservableCollection<AddressInfo>(AddressDatas.Where(o => o?.Shop != null));
                    }
                }
                else
                {
                    // Non-SMT companies get one entry per address config, added only when no entry
                    // with that Name exists, so saved values survive a reload.
                    if (info.AddressConfigs?.Any() == true)
                    {
                        foreach (var item in info.AddressConfigs)
                        {
                            if (this.AddressDatas.FirstOrDefaultForThread(s => s.Name == item.Name) == null)
                            {
                                this.AddressDatas.AddForThread(new AddressInfo()
                                {
                                    Name = item.Name,
                                    Type = item.Type
                                });
                            }
                        }
                    }
                }

                return info;
            }, result =>
            {
                this.IsWaiting = false;
                this.WaitMessage = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    // The result comes back as an object and is cast to ChannelConfigInfo; a null
                    // config ends in the load-failure message.
                    this.CompanyInfo = result.Result as ChannelConfigInfo;
                    if (this.CompanyInfo != null)
                    {
                        // A config with no channel list leaves Channels null, which the non-SMT
                        // branch below treats the same as an empty list.
                        this.Channels = this.CompanyInfo.LogisticsChannels
                            ?.Select(s => new LogisticsChannel()
                                {Code = s.Code, Title = s.Title, Title2 = s.Title2, Address = s.Address}).ToList();
                        if (SelectCompany == LogisticsCompanyEnum.SmtOnlineDelivery)
                        {
                            var needReturnSmtItem =
                                CompanyInfo.SubmitConfig.FirstOrDefault(s => s.Code == "undeliverableDecision");
                            var returnToReturnPrice =
                                CompanyInfo.SubmitConfig.FirstOrDefault(s => s.Code == "CustomUndeliverablePrice");
                            if (needReturnSmtItem != null)
                            {
                                // Options are copied with their Code and Title only; a return type
                                // already chosen, for example by SetInfo, is then matched to its
                                // option.
                                if (needReturnSmtItem.Children?.Any() == true)
                                {
                                    ReturnSelectItems =
                                        new List<LogisticsConfig>();
                                    foreach (var smtReturnItem in needReturnSmtItem.Children)
                                    {
                                        ReturnSelectItems.Add(new LogisticsConfig()
                                        {
                                            Code = smtReturnItem.Code,
                                            Title = smtReturnItem.Title
                                        });
                                    }

                                    if (!string.IsNullOrWhiteSpace(this.SelectSmtReturnType))
                                    {
                                        SelectReturnItem = ReturnSelectItems.First(s => s.Code == SelectSmtReturnType);
                                    }
                                }
                            }
                        }

                        if (this.SelectCompany != LogisticsCompanyEnum.SmtOnlineDelivery)
                        {
                            // A non-SMT company with no account opens the account dialog; with an
                            // account, a company whose config names no channels fetches them using
                            // the first account.
                            if (this.Accounts == null || !Accounts.Any() || this.Channels?.Any() != true)
                            {
                                // When accounts exist the dialog is skipped; otherwise the rest of
                                // this branch runs only if the dialog returns true.
                                if (this.Accounts?.Any() == true || new EditAccount(CompanyInfo.AuthorizationConfig, this.SelectCompany, CompanyInfo.LogisticsSystem).ShowDialog() == true)
                                {
                                    // Accounts are filtered again from LogisticsBLL.Accounts
                                    // before the first one is used to fetch channels.
                                    RefreshAccounts();
                                    if (this.Accounts != null && this.Accounts.Any() && this.Accounts.FirstOrDefault() != null)
                                    {
                                        this.IsWaiting = true;
                                        this.WaitMessage = "正在获取物流渠道，请稍后...";
                                        // A second job fetches the channels for the first account,
                                        // with its own wait message that is cleared when the job
                                        // completes.
                                        ThreadProxy.Execute(
                                            () => this.LogisticsBLL.GetLogisticsChannel(this.SelectCompany,
                                                this.Accounts.FirstOrDefault()),
                                            channelResult =>
                                            {
                                                this.IsWaiting = false;
                                                this.WaitMessage = string.Empty;
                                                if (channelResult.HasError)
                                                {
                                                    MessageBoxHelper.ShowMessage(channelResult.Error.Message);
                                                }
                                                else
                                                {
                                                    // An empty channel list leaves the current Channels
                                                    // in place.
                                                    if (channelResult.Result != null)
                                                    {
                                                        var channels = channelResult.Result as List<LogisticsChannel>;
                                                        if (channels.Any())
                                                        {
                                                            this.Channels = channels;
                                                        }
                                                    }
                                                }
                                            });
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("物流配置加载失败！");
                    }
                }
            });
        }

        /// <summary>
        /// Narrows the BLL's account list to the relevant company: SelectCompany, or
        /// ForecastCompanys when SelectCompany is SmtOnlineDelivery. When the BLL holds no
        /// accounts, Accounts and SelectAccountId are left as they are.
        /// </summary>
        public void RefreshAccounts()
        {
            if (this.LogisticsBLL.Accounts != null && this.LogisticsBLL.Accounts.Any())
            {
                var companyEnum = this.SelectCompany;
                if (this.SelectCompany == LogisticsCompanyEnum.SmtOnlineDelivery)
                {
                    companyEnum = this.ForecastCompanys;
                }

                var accounts = this.LogisticsBLL.Accounts.Where(s => s.LogisticsCompanyId == (int) companyEnum)
                    ?.ToArray();
                this.Accounts = new ReadOnlyCollection<LogisticsCompanyAccount>(accounts);
                // An existing choice is kept even if it is not in the new list; only an empty
                // choice is filled, with the first account or with null when the list is empty.
                if (!this.SelectAccountId.HasValue)
                {
                    this.SelectAccountId = this.Accounts.FirstOrDefault()?.SeqId;
                }
            }
        }

        /// <summary>
        /// Deletes through the BLL inside a ThreadProxy job and refreshes the account list only
        /// when the BLL reports success; any error is shown once the job completes.
        /// </summary>
        public void DeleteAccount(int id)
        {
            this.IsWaiting = true;
            ThreadProxy.Execute(() =>
                {
                    if (this.LogisticsBLL.DeleteAccount(id))
                    {
                        this.RefreshAccounts();
                    }
                },
                result =>
                {
                    this.IsWaiting = false;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                });
        }

        /// <summary>
        /// Builds a new LogisticsManager from the current state and returns the BLL's save result.
        /// It reads SelectChannel.Title, so SelectChannel must be set, which the indexer's
        /// SelectChannel rule checks. The record is always written as not deleted and enabled.
        /// </summary>
        public bool Save()
        {
            var info = new LogisticsManager();
            info.SeqId = this.SeqId;
            // Serialized as a collection, the same shape SetInfo reads back as a
            // PlatformLogisticsMapping array.
            info.ChannelMapping = JsonConvert.SerializeObject(this.LogisticsMappings);
            info.FreightId = this.FreightId;
            info.IsDelete = false;
            info.IsEnable = true;
            info.LogisticsChannelId = this.SelectChannelCode;
            info.LogisticsChannelName = this.SelectChannel.Title;
            info.LogisticsCompany = (int) this.SelectCompany;
            // SelectLabel starts as PrintTemplate.Empty, but a label lookup in SetInfo that found
            // nothing leaves it null, so it is checked for null as well as for Empty.
            if (this.SelectLabel != null && !this.SelectLabel.IsEmpty)
            {
                info.LabelId = this.SelectLabel.SeqId;
            }

            if (SelectShippingLabel!=null && !SelectShippingLabel.IsEmpty)
            {
                info.ShippingLabelId = SelectShippingLabel.SeqId;
            }
            info.LogisticsAccountId = this.SelectAccountId;
            // All is stored as null, matching SetInfo, which turns a null ForecastCompany back
            // into All.
            if (ForecastCompanys == LogisticsCompanyEnum.All)
            {
                info.ForecastCompany = null;
            }
            else
            {
                info.ForecastCompany = (int) ForecastCompanys;
            }

            // Working on a new list leaves SubmitConfig itself unchanged.
            var configs = new List<LogisticsConfig>();
            if (this.SubmitConfig != null && this.SubmitConfig.Any())
            {
                configs.AddRange(this.SubmitConfig);
            }

            if (SelectCompany == LogisticsCompanyEnum.SmtOnlineDelivery)
            {
                var returnType = configs.FirstOrDefault(s => s.Code == "undeliverableDecision");
                var needReturnSmtItem =
                    configs.FirstOrDefault(s => s.Code == "CustomUndeliverablePrice");
                // Remove receives null when an entry is absent and then just returns false; both
                // entries are rebuilt from the form afterward, so each appears at most once.
                configs.Remove(returnType);
                configs.Remove(needReturnSmtItem);
                configs.Add(new LogisticsConfig()
                {
                    Code = "undeliverableDecision",
                    Value = this.SelectSmtReturnType
                });
                // The price is added only for return type "2", formatted with up to two decimals:
                // 8 becomes "8", 12.5 becomes "12.5" and 3.14159 becomes "3.14".
                if (this.SelectSmtReturnType == "2")
                {
                    configs.Add(new LogisticsConfig()
                    {
                        Code = "CustomUndeliverablePrice",
                        Value = this.ReturnPrice.ToString("0.##")
                    });
                }
            }

            // For a non-SMT company with no SubmitConfig entries, LogisticsConfiguration stays
            // unset.
            if (configs.Any())
            {
                info.LogisticsConfiguration = JsonConvert.SerializeObject(configs);
            }

            info.Name = this.CustomName;
            if (this.PrintConfig != null && this.PrintConfig.Any())
            {
                info.PrintConfiguration = JsonConvert.SerializeObject(this.PrintConfig);
            }

            if (Insure != null)
            {
                info.SmtInsureConfig = JsonConvert.SerializeObject(Insure);
            }

            // AddressDatas is created in the constructor, so in practice this branch is taken and
            // the address data is written on every save.
            if (this.AddressDatas != null)
            {
                info.AddressConfig = JsonConvert.SerializeObject(this.AddressDatas);
            }

            info.CustomWeight = this.CustomPackageWeight;
            // Math.Round uses banker's rounding by default: 84.5 becomes 84, 85.5 becomes 86, and
            // the allowed maximum of 99.9 becomes 100.
            info.FreightDiscount = Math.Round(this.FreightDiscount);
            info.RegistrationDiscount = Math.Round(this.RegistrationDiscount);

            return this.LogisticsBLL.SaveOrUpdateLogisticsConfig(info);
        }
    }
}
