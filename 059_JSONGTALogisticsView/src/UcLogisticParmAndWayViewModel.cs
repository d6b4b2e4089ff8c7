/*
 * Edits one logistics rule for the view: the class inherits LogisticsRule's members, wraps several
 * of them in properties that raise change notifications, and validates them through
 * IDataErrorInfo. Setting Company starts LogisticsCompanyChanged, which builds a company-specific
 * LogisticsBLL, clears the account, channel and address lists, reloads them from the API client,
 * and hands the updates to the dispatcher. Choosing an account then loads that account's channels
 * in the background and reselects the channel whose value equals LogisticsWay. The commands open
 * add/edit dialogs or delete accounts and addresses, then refresh the lists through
 * UpdateLogisticsClientAccounts or UpdateAddressList, which reselect the earlier choice by its
 * remembered SeqId. ConvertToLogisticsRule copies the edited state back into a plain
 * LogisticsRule.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;

namespace JSON.GTA.Logistics.View
{
    /// <summary>
    /// Keeps the edited values in the inherited LogisticsRule members; when it is built from an
    /// existing rule, that rule is also kept so that saved parameters, account and addresses can be
    /// restored once the company's lists have loaded.
    /// </summary>
    public class UcLogisticParmAndWayViewModel : LogisticsRule, IDataErrorInfo
    {
        /// <summary>
        /// Company-specific business object, replaced on every change to a company other than None;
        /// account loading, channel loading and parameter creation all go through it, so it stays
        /// null until a real company has been set.
        /// </summary>
        private LogisticsBLL _logisticsBLL;

        /// <summary>
        /// Chosen from the business object: true addresses when IsEUB is set, fake addresses
        /// otherwise; used to load and refresh AddressList and to set the flag passed to the
        /// address dialog.
        /// </summary>
        private LogisticsAddressType _logisticsAddressType;

        /// <summary>
        /// A failed delete whose exception text holds both this word and Constraint is reported as
        /// an item still in use, instead of showing the raw message.
        /// </summary>
        private const string Conflict = "冲突";

        private const string Constraint = "约束";

        /// <summary>
        /// UI dispatcher; the background tasks hand every change to the bound collections and
        /// selections to it through Invoke.
        /// </summary>
        private Dispatcher _dispatcher;

        /// <summary>
        /// The rule passed to the constructor, or null for a new rule; when set, the continuation
        /// in LogisticsCompanyChanged restores the rule's saved parameters, account, pickup and
        /// sender after the lists load.
        /// </summary>
        private LogisticsRule _logisitcsRule;

        /// <summary>
        /// Busy flag; it is set from background tasks as well as from the UI thread.
        /// </summary>
        private bool _isWaitting;

        /// <summary>获取是否加载中
        /// </summary>
        public bool IsWaitting
        {
            get { return _isWaitting; }
            set
            {
                if (_isWaitting != value)
                {
                    _isWaitting = value;
                    OnPropertyChanged("IsWaitting");
                }
            }
        }

        /// <summary>
        /// Wraps the inherited Title and raises the notification under the name TitleEx, which is
        /// the name the validation indexer checks; Initialize writes Title directly.
        /// </summary>
        public string TitleEx
        {
            get { return Title; }
            set
            {
                if (Title != value)
                {
                    Title = value;
                    OnPropertyChanged("TitleEx");
                }
            }
        }

        /// <summary>
        /// Wraps the inherited PriorityLevel; the constructor sets 999 and the indexer accepts only
        /// 0 to 999.
        /// </summary>
        public int PriorityLevelEx
        {
            get { return PriorityLevel; }
            set
            {
                if (PriorityLevel != value)
                {
                    PriorityLevel = value;
                    OnPropertyChanged("PriorityLevelEx");
                }
            }
        }

        /// <summary>
        /// Becomes false when loading channels for the selected account throws, and true again when
        /// a later load succeeds; the indexer then reports the selected account as faulty.
        /// </summary>
        private bool _isAccountEnable = true;

        /// <summary>
        /// SeqId of the last non-null account assigned; UpdateLogisticsClientAccounts uses it to
        /// reselect that account, and the initial -1 makes it fall back to the first account.
        /// </summary>
        private long _accountId = -1;

        /// <summary>获取或设置是否启用揽件
        /// </summary>
        public bool IsEnablePickup
        {
            get { return _isEnablePickup; }
            set
            {
                if (_isEnablePickup != value)
                {
                    _isEnablePickup = value;
                    OnPropertyChanged("IsEnablePickup");
                }
            }
        }

        /// <summary>
        /// Stores the inherited Sender and remembers its SeqId in _senderId; assigning null keeps
        /// the old id, so a later address refresh can still reselect it. The notification is raised
        /// on every set, even when the value is unchanged.
        /// </summary>
        public LogisticsAddress SenderEx
        {
            get { return Sender; }
            set
            {
                Sender = value;
                if (Sender != null)
                {
                    _senderId = Sender.SeqId;
                }
                OnPropertyChanged("SenderEx");
            }
        }

        /// <summary>
        /// Same pattern as SenderEx for the inherited Pickup and _pickupId.
        /// </summary>
        public LogisticsAddress PickupEx
        {
            get { return Pickup; }
            set
            {
                Pickup = value;
                if (Pickup != null)
                {
                    _pickupId = Pickup.SeqId;
                }
                OnPropertyChanged("PickupEx");
            }
        }

        /// <summary>
        /// Flags for whether the current company needs an account, a sender and a pickup address;
        /// the indexer only reports a missing value when the matching flag is true.
        /// </summary>
        private bool _hasAccount;

        private bool _hasSender;

        private bool _hasPickUp;

        public bool HasAccount
        {
            get { return _hasAccount; }
            set
            {
                if (_hasAccount != value)
                {
                    _hasAccount = value;
                    OnPropertyChanged("HasAccount");
                }
            }
        }

        private LogisticsCompany _company;

        /// <summary>获取或设置物流公司
        /// </summary>
        public LogisticsCompany Company
        {
            get { return _company; }
            set
            {
                // The title is replaced by the new company's display name only when it is null or
                // still equals the name generated for the old company, joined with an underscore
                // to the current channel's name, so a title the user typed survives. Example: with
                // company display name A and no channel, title A becomes B's display name on
                // switching to B.
                if (TitleEx == null || TitleEx == _company.GetDisplayName() + ((_logisticsChannel == null) ? "" : "_" + _logisticsChannel.Name))
                {
                    TitleEx = value.GetDisplayName();
                }
                _company = value;
                OnPropertyChanged("Company");

                // Setting None only updates the property; it rebuilds no business object and
                // reloads no lists.
                if (_company != LogisticsCompany.None)
                {
                    LogisticsCompanyChanged(_company);
                }
            }
        }

        /// <summary>
        /// Last non-null sender and pickup SeqIds, kept from SenderEx and PickupEx;
        /// UpdateAddressList reselects by them, and -1 means nothing was chosen yet.
        /// </summary>
        private long _senderId = -1;

        private long _pickupId = -1;

        /// <summary>
        /// Company-specific submit parameter made by the business object; when a saved rule is
        /// restored, it is replaced by the same type deserialized from the LogisticsSubmitParameter
        /// JSON string.
        /// </summary>
        private SubmitParameterBase _logisticsParameter;

        public SubmitParameterBase LogisticsParameter
        {
            get { return _logisticsParameter; }
            set
            {
                if (_logisticsParameter != value)
                {
                    _logisticsParameter = value;
                    OnPropertyChanged("LogisticsParameter");
                }
            }
        }

        /// <summary>
        /// The business object may return null here; the restore step then skips deserializing the
        /// saved print parameters.
        /// </summary>
        private PrintParameterBase _printParameter;
        /// <summary>获取或设置 物流公司的打印参数的实例
        /// </summary>
        public PrintParameterBase PrintParameter
        {
            get { return _printParameter; }
            set
            {
                if (_printParameter != value)
                {
                    _printParameter = value;
                    OnPropertyChanged("PrintParameter");
                }
            }
        }

        private bool _isEnablePickup = true;

        /// <summary>
        /// Unlike HasAccount, this setter and HasPickUp raise the notification even when the value
        /// is unchanged.
        /// </summary>
        public bool HasSender
        {
            get { return _hasSender; }
            set
            {
                _hasSender = value;
                OnPropertyChanged("HasSender");
            }
        }
        public bool HasPickUp
        {
            get { return _hasPickUp; }
            set
            {
                _hasPickUp = value;
                OnPropertyChanged("HasPickUp");
            }
        }

        /// <summary>
        /// Each command is created on the first get of its property and cached in its field, so the
        /// view always binds to the same instance.
        /// </summary>
        private ICommand _addAccountCommand;

        private ICommand _editAccountCommand;

        private ICommand _deleteAccountCommand;

        private ICommand _addSenderCommand;

        private ICommand _editSenderCommand;

        private ICommand _deleteSenderCommand;

        private ICommand _addPickupCommand;

        private ICommand _editPickupCommand;

        private ICommand _deletePickupCommand;

        /// <summary>新增账户信息命令
        /// </summary>
        public ICommand AddAccountCommand
        {
            // The account dialog gets the current business object; only a true dialog result
            // reloads the accounts, and any exception is shown with its full text.
            get { return _addAccountCommand ?? (_addAccountCommand = new DelegateCommand { ExecuteCommand = x => { try { if (new LoginClientAccount(_logisticsBLL).ShowDialog() == true) { UpdateLogisticsClientAccounts(); } } catch (Exception ex) { MessageBoxHelper.ShowDialogMessage(ex.ToString()); } } }); }
        }

        /// <summary>修改账户信息命令
        /// </summary>
        public ICommand EditAccountCommand
        {
            // The parameter is cast directly, so a parameter of another type raises a cast
            // exception, which the catch displays; a true dialog result reloads the account list.
            get { return _editAccountCommand ?? (_editAccountCommand = new DelegateCommand { ExecuteCommand = x => { try { var logisticsClientAccount = (LogisticsClientAccount)x; if (new LoginClientAccount(_logisticsBLL, logisticsClientAccount).ShowDialog() == true) { UpdateLogisticsClientAccounts(); } } catch (Exception ex) { MessageBoxHelper.ShowDialogMessage(ex.ToString()); } } }); }
        }

        /// <summary>删除账户信息命令
        /// </summary>
        public ICommand DeleteAccountCommand
        {
            get
            {
                return _deleteAccountCommand ?? (_deleteAccountCommand = new DelegateCommand
                {
                    ExecuteCommand = x =>
                    {
                        try
                        {
                            // A null parameter passes the cast and is skipped by the check below.
                            var logisticsClientAccount = (LogisticsClientAccount)x;
                            if (logisticsClientAccount != null && MessageBoxHelper.ConfirmYesNo("提示", "确定删除：" + logisticsClientAccount.AccountName + " ?"))
                            {
                                // After the delete, the reload reselects the account by
                                // _accountId; if that account was the deleted one, the first
                                // remaining account is chosen.
                                ApiClient.GetLogisticsClient().DeleteAccount(logisticsClientAccount.SeqId);
                                UpdateLogisticsClientAccounts();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Both the Conflict and the Constraint words must appear in the
                            // exception text; otherwise only the exception's Message is shown.
                            if (ex.ToString().Contains(Conflict) && ex.ToString().Contains(Constraint))
                            {
                                MessageBoxHelper.ShowDialogMessage("此账户正在被使用，请勿删除");
                            }
                            else
                            {
                                MessageBoxHelper.ShowDialogMessage(ex.Message);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>添加寄件人地址
        /// </summary>
        public ICommand AddSenderCommand
        {
            get
            {
                return _addSenderCommand ?? (_addSenderCommand = new DelegateCommand
                                                                {
                                                                    ExecuteCommand = x =>
                                                                        {
                                                                            // Sender and pickup commands both call AddAddress,
                                                                            // because both pick from the one shared AddressList.
                                                                            AddAddress();
                                                                        }
                                                                });
            }
        }

        /// <summary>编辑寄件人地址
        /// </summary>
        public ICommand EditSenderCommand
        {
            get
            {
                return _editSenderCommand ?? (_editSenderCommand = new DelegateCommand
                                                                {
                                                                    CanExecuteCommand = x => true,
                                                                    ExecuteCommand = x =>
                                                                        {
                                                                            // The as cast makes any parameter that is not a
                                                                            // LogisticsAddress, or null, a silent no-op.
                                                                            LogisticsAddress logisticsaddr = x as LogisticsAddress;
                                                                            if (logisticsaddr != null)
                                                                            {
                                                                                EditAddress(logisticsaddr);
                                                                            }
                                                                        }
                                                                });
            }
        }

        /// <summary>删除寄件人地址
        /// </summary>
        public ICommand DeleteSenderCommand
        {
            get
            {
                return _deleteSenderCommand ?? (_deleteSenderCommand = new DelegateCommand
                                                                {
                                                                    ExecuteCommand = x =>
                                                                        {
                                                                            try
                                                                            {
                                                                                LogisticsAddress logisticsaddr = x as LogisticsAddress;
                                                                                if (logisticsaddr != null && MessageBoxHelper.ConfirmYesNo("提示", "确定删除：" + logisticsaddr.Name + " ?"))
                                                                                {
                                                                                    // The reload reselects pickup and sender by their
                                                                                    // remembered ids; a deleted selection falls back to
                                                                                    // the first address in the list.
                                                                                    ApiClient.GetLogisticsClient().DeleteAddress((logisticsaddr).SeqId);
                                                                                    UpdateAddressList(_logisticsAddressType);
                                                                                }
                                                                            }
                                                                            catch (Exception ex)
                                                                            {
                                                                                if (ex.ToString().Contains(Conflict) && ex.ToString().Contains(Constraint))
                                                                                {
                                                                                    MessageBoxHelper.ShowDialogMessage("此寄件人地址正在被使用，请勿删除");
                                                                                }
                                                                                else
                                                                                {
                                                                                    MessageBoxHelper.ShowDialogMessage(ex.Message);
                                                                                }
                                                                            }
                                                                        }
                                                                });
            }
        }

        /// <summary>添加拣件人地址
        /// </summary>
        public ICommand AddPickupCommand
        {
            get
            {
                return _addPickupCommand ?? (_addPickupCommand = new DelegateCommand
                {
                    CanExecuteCommand = x => true,
                    ExecuteCommand = x =>
                    {
                        // Same dialog and refresh as the sender command, since pickup and sender
                        // addresses share AddressList.
                        AddAddress();
                    }
                });
            }
        }

        /// <summary>编辑拣件人地址
        /// </summary>
        public ICommand EditPickupCommand
        {
            get
            {
                return _editPickupCommand ?? (_editPickupCommand = new DelegateCommand
                {
                    CanExecuteCommand = x => true,
                    ExecuteCommand = x =>
                    {
                        // Non-address parameters are ignored, as in EditSenderCommand.
                        LogisticsAddress logisticsaddr = x as LogisticsAddress;
                        if (logisticsaddr != null)
                        {
                            EditAddress(logisticsaddr);
                        }
                    }
                });
            }
        }

        /// <summary>删除拣件人地址
        /// </summary>
        public ICommand DeletePickupCommand
        {
            get
            {
                return _deletePickupCommand ?? (_deletePickupCommand = new DelegateCommand
                {
                    ExecuteCommand = x =>
                    {
                        try
                        {
                            LogisticsAddress logisticsaddr = x as LogisticsAddress;
                            if (logisticsaddr != null && MessageBoxHelper.ConfirmYesNo("提示", "确定删除：" + logisticsaddr.Name + " ?"))
                            {
                                // Deletes by SeqId and reloads with the current address type, so
                                // selections are reselected the same way as after a sender delete.
                                ApiClient.GetLogisticsClient().DeleteAddress((logisticsaddr).SeqId);
                                UpdateAddressList(_logisticsAddressType);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (ex.ToString().Contains(Conflict) && ex.ToString().Contains(Constraint))
                            {
                                // Shown only when the exception text holds both the Conflict and
                                // the Constraint words.
                                MessageBoxHelper.ShowDialogMessage("此揽件人地址正在被使用，请勿删除");
                            }
                            else
                            {
                                MessageBoxHelper.ShowDialogMessage(ex.Message);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Backing field; for a non-null value it is written from the background task only after
        /// the channel load, so the getter returns the old account until that task finishes.
        /// </summary>
        private LogisticsClientAccount _logisticsClientAccount;

        /// <summary>获取或设置物流账户信息
        /// </summary>
        public LogisticsClientAccount LogisticsClientAccount
        {
            get { return _logisticsClientAccount; }
            set
            {
                // A non-null account triggers a channel load on a background task; a null account,
                // which LogisticsCompanyChanged uses to clear the selection, is stored at once.
                if (value != null)
                {
                    Task.Factory.StartNew(() =>
                                 {
                                     IsWaitting = true;
                                     LogisticsChannel[] channels = null;
                                     try
                                     {
                                         // The business object must hold the account before
                                         // GetChannels, because the channels are fetched for that
                                         // account.
                                         _logisticsBLL.Account = value;
                                         channels = _logisticsBLL.GetChannels();
                                         _isAccountEnable = true;
                                         // For Chukou1 the account also supplies locations, which
                                         // are written into the company's submit parameter.
                                         if (Company == LogisticsCompany.Chukou1)
                                         {
                                             ((Chukou1SubmitParameter)LogisticsParameter).Locations = ((ChuKou1LogisticsBLL)_logisticsBLL).GetLocations();
                                         }
                                     }
                                     catch (Exception ex)
                                     {
                                         // On failure the account is still stored below but marked
                                         // disabled, so the indexer reports it; a message
                                         // containing "501" gets the network prompt and any other
                                         // message gets the account-unavailable prompt.
                                         _isAccountEnable = false;
                                         IsWaitting = false;
                                         if (ex.Message.Contains("501"))
                                         {
                                             MessageBoxHelper.ShowDialogMessage("提示", "获取渠道过程中网络异常！");
                                         }
                                         else
                                         {
                                             _isAccountEnable = false;
                                             MessageBoxHelper.ShowDialogMessage("提示", value.AccountName + "-账户不可用！");
                                         }
                                     }
                                     // Stored after the try in both cases, so _accountId follows
                                     // the chosen account even when its channels could not be
                                     // loaded.
                                     _logisticsClientAccount = value;
                                     _accountId = _logisticsClientAccount.SeqId;
                                     OnPropertyChanged("LogisticsClientAccount");
                                     // Null after a failure, so the continuation leaves the
                                     // channel list as it was.
                                     return channels;
                                 }).ContinueWith(t =>
                                 {
                                     IsWaitting = false;
                                     // The channel list is only replaced through Invoke when the
                                     // continuation runs off the UI thread.
                                     if (!_dispatcher.CheckAccess())
                                     {
                                         // The task body catches the load errors itself, so
                                         // reading Result here returns the array or null.
                                         var channels = ((Task<LogisticsChannel[]>)t).Result;
                                         _dispatcher.Invoke(new Action(() =>
                                            {
                                                if (channels != null)
                                                {
                                                    LogisticsChannels.Clear();
                                                    channels.ToList().ForEach(p => LogisticsChannels.Add(p));
                                                    // Reselects the channel whose Value equals the
                                                    // inherited LogisticsWay; when none matches, the
                                                    // channel becomes null and the indexer reports a
                                                    // missing channel.
                                                    LogisticsChannel = LogisticsChannels.FirstOrDefault(p => p.Value == LogisticsWay);
                                                }
                                            }));
                                     }
                                 });
                }
                else
                {
                    _logisticsClientAccount = value;
                    OnPropertyChanged("LogisticsClientAccount");
                }
            }
        }

        private LogisticsChannel _logisticsChannel;

        /// <summary>获取或设置 物流渠道
        /// </summary>
        public LogisticsChannel LogisticsChannel
        {
            get { return _logisticsChannel; }
            set
            {
                if (_logisticsChannel != value)
                {
                    // Only a title still in the generated "Company-Channel" form follows the
                    // channel. Example: company A, old channel C1, title "A-C1"; choosing C2 gives
                    // "A-C2", and a title of plain "A" with no previous channel also becomes
                    // "A-C2". A custom title is left unchanged.
                    if (TitleEx == Company.GetDisplayName() + ((_logisticsChannel == null) ? "" : "-" + _logisticsChannel.Name))
                    {
                        TitleEx = Company.GetDisplayName() + ((value == null) ? "" : "-" + value.Name);
                    }
                    _logisticsChannel = value;
                    OnPropertyChanged("LogisticsChannel");
                }
            }
        }

        ///<summary>获取 所有物流账户信息集合
        ///</summary>
        public ObservableCollection<LogisticsClientAccount> LogisticsClientAccounts { get; private set; }

        /// <summary>获取 所有物流渠道集合
        /// </summary>
        public ObservableCollection<LogisticsChannel> LogisticsChannels { get; private set; }

        /// <summary>获取 地址集合
        /// </summary>
        public ObservableCollection<LogisticsAddress> AddressList { get; private set; }

        /// <summary>获取 物流公司集合
        /// </summary>
        public List<LogisticsCompany> LogisticsCompanys { get; private set; }

        /// <summary>
        /// Order matters: the dispatcher is set before any company is chosen because the loading
        /// tasks use it, and the three collections exist before Initialize or the Company setter
        /// runs because LogisticsCompanyChanged clears them.
        /// </summary>
        public UcLogisticParmAndWayViewModel(Dispatcher dispatcher, ShopType shopType, LogisticsRule logisticsRule = null)
        {
            _dispatcher = dispatcher;
            IsEnabled = true;
            HasAccount = true;
            // Default for new rules; Initialize overwrites it with the saved level.
            PriorityLevelEx = 999;
            InitLogisticsList(shopType);
            LogisticsClientAccounts = new ObservableCollection<LogisticsClientAccount>();
            AddressList = new ObservableCollection<LogisticsAddress>();
            LogisticsChannels = new ObservableCollection<LogisticsChannel>();
            if (logisticsRule != null)
            {
                // Existing rule: copy its fields and let its company start the loading.
                Initialize(logisticsRule);
            }
            else
            {
                // New rule: the first company offered for the shop type is selected; an exception
                // from the setter is swallowed so construction still finishes, and an empty list
                // leaves Company at its default.
                if (LogisticsCompanys.Count() > 0)
                {
                    try
                    {
                        Company = LogisticsCompanys.First();
                    }
                    catch (Exception)
                    {

                    }

                }
            }
        }

        #region 初始化

        /// <summary>
        /// 用物流规则初始化
        /// </summary>
        /// <param name="logisticsRule"></param>
        private void Initialize(LogisticsRule logisticsRule)
        {
            // Kept so the continuation in LogisticsCompanyChanged can restore account, pickup,
            // sender and parameters once the lists have loaded.
            _logisitcsRule = logisticsRule;
            // Account, Sender and Pickup are not copied here; they are matched by SeqId against
            // the loaded lists later.
            CreateTime = logisticsRule.CreateTime;
            IsEnabled = logisticsRule.IsEnabled;
            LogisticsCompany = logisticsRule.LogisticsCompany;
            LogisticsPrintParameter = logisticsRule.LogisticsPrintParameter;
            LogisticsSubmitParameter = logisticsRule.LogisticsSubmitParameter;
            LogisticsWayName = logisticsRule.LogisticsWayName;
            LogisticsWay = logisticsRule.LogisticsWay;
            OrderFilterRule = logisticsRule.OrderFilterRule;
            PriorityLevel = logisticsRule.PriorityLevel;
            SeqId = logisticsRule.SeqId;
            ShopType = logisticsRule.ShopType;
            Title = logisticsRule.Title;
            PlatformLogisticsRemark = logisticsRule.PlatformLogisticsRemark;
            PlatformLogisticsWay = logisticsRule.PlatformLogisticsWay;
            PlatformTrackingWebsite = logisticsRule.PlatformTrackingWebsite;
            // Set last, so the loading it starts sees every copied field, including LogisticsWay
            // and the saved parameter JSON strings.
            Company = (LogisticsCompany)LogisticsCompany;
        }

        /// <summary>
        /// 初始化物流公司
        /// </summary>
        private void InitLogisticsList(ShopType shopType)
        {
            // Each supported shop type maps to its own company list; any other shop type gets an
            // empty list, so no company is preselected for a new rule.
            switch (shopType)
            {
                case Contract.ShopType.Aliexpress:
                    LogisticsCompanys = DockedLogisticsCompanys.Ali;
                    break;
                case Contract.ShopType.EBay:
                    LogisticsCompanys = DockedLogisticsCompanys.Ebay;
                    break;
                case Contract.ShopType.TaoBao:
                    LogisticsCompanys = DockedLogisticsCompanys.TaoBao;
                    break;
                case Contract.ShopType.DHGate:
                    LogisticsCompanys = DockedLogisticsCompanys.DhGate;
                    break;
                case Contract.ShopType.CN1688:
                    LogisticsCompanys = DockedLogisticsCompanys.CNAlibaba;
                    break;
                case Contract.ShopType.Magento:
                    LogisticsCompanys = DockedLogisticsCompanys.Magento;
                    break;
                case Contract.ShopType.WishOverseas:
                    LogisticsCompanys = DockedLogisticsCompanys.Wish;
                    break;
                default:
                    LogisticsCompanys = new List<LogisticsCompany>();
                    break;
            }
        }

        #endregion 初始化

        #region 公司改变

        /// <summary>
        /// Resets everything for the newly chosen company: clears the lists and the account,
        /// creates the business object, loads parameters, accounts or channels and addresses, then
        /// sets the pickup and sender flags and, for an existing rule, restores its saved choices.
        /// </summary>
        private void LogisticsCompanyChanged(LogisticsCompany company)
        {
            try
            {
                // Cleared first so no account, channel or address of the previous company stays
                // selectable while the new data loads.
                LogisticsClientAccounts.Clear();
                LogisticsChannels.Clear();
                AddressList.Clear();
                // Null takes the synchronous branch of the setter, so no channel load is started
                // here.
                LogisticsClientAccount = null;
                _logisticsBLL = LogisticsBLL.CreateInstance(company);
                // Address type is fixed per company from here on and used by every later address
                // refresh.
                _logisticsAddressType = _logisticsBLL.IsEUB ? LogisticsAddressType.LogisticsWithTrueAddress : LogisticsAddressType.LogisticsWithFakeAddress;
                // The task body hands its work to the UI thread through Invoke, so the loading
                // calls run there; the continuation starts after Invoke returns.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        IsWaitting = true;
                        // The loading is only done when the task runs off the UI thread.
                        if (!_dispatcher.CheckAccess())
                        {
                            _dispatcher.Invoke(new Action(() =>
                            {
                                LogisticsParameter = _logisticsBLL.CreateSubmitParameters();
                                // The SMT online parameter reports pickup changes through this
                                // event, which keeps HasPickUp in step with it.
                                if (LogisticsParameter is SmtOnlineDeliverySubmitParameter)
                                {
                                    ((SmtOnlineDeliverySubmitParameter)LogisticsParameter).NotifyIsPickupChanged += UcLogisticParmAndWayViewModel_NotifyIsPickupChanged;
                                }
                                PrintParameter = _logisticsBLL.CreatePrintParameters();
                                // Companies with accounts get the account list, and their channels
                                // wait for an account to be chosen; companies without accounts get
                                // their channels at once.
                                if (_logisticsBLL.HasAccount)
                                {
                                    HasAccount = true;
                                    ApiClient.GetLogisticsClient().GetAccounts((int)Company).ToList().ForEach(p => LogisticsClientAccounts.Add(p));
                                }
                                else
                                {
                                    HasAccount = false;
                                    LogisticsChannels.Clear();
                                    _logisticsBLL.GetChannels().ToList().ForEach(p => LogisticsChannels.Add(p));
                                }
                                // Addresses are loaded only when the company uses a pickup or
                                // sender address; for CYWMSOverseas only entries with an AddressId
                                // above zero are kept.
                                if (_logisticsBLL.HasPackup || _logisticsBLL.HasSender)
                                {
                                    if (Company != LogisticsCompany.CYWMSOverseas)
                                    {
                                        ApiClient.GetLogisticsClient().GetAddresses(_logisticsAddressType).ToList().ForEach(p => AddressList.Add(p));
                                    }
                                    else
                                    {
                                        ApiClient.GetLogisticsClient().GetAddresses(_logisticsAddressType).ToList().ForEach(p => { if (p.AddressId > 0) { AddressList.Add(p); } });
                                    }
                                }
                            }), null);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any loading error is shown here and swallowed, so the continuation still
                        // runs.
                        MessageBoxHelper.ShowDialogMessage(ex.ToString());
                    }
                }).ContinueWith(t =>
                {
                    // Continuation: sets the pickup and sender flags from the business object and
                    // drops the previous selections, then restores a saved rule if there is one.
                    IsWaitting = false;
                    if (!_dispatcher.CheckAccess())
                    {
                        _dispatcher.Invoke(new Action(() =>
                        {
                            if (_logisticsBLL.HasPackup)
                            {
                                HasPickUp = true;
                                // Clears the selection only; _pickupId keeps its old value.
                                PickupEx = null;
                            }
                            else
                            {
                                HasPickUp = false;
                            }
                            if (_logisticsBLL.HasSender)
                            {
                                HasSender = true;
                                SenderEx = null;
                            }
                            else
                            {
                                HasSender = false;
                            }
                            // Restore step: a fresh business object makes a parameter of the right
                            // type, whose type is then used to deserialize the rule's saved JSON;
                            // the event handler is subscribed again on the new instance.
                            if (_logisitcsRule != null)
                            {
                                _logisticsBLL = LogisticsBLL.CreateInstance(company);
                                LogisticsParameter = _logisticsBLL.CreateSubmitParameters();
                                // LogisticsSubmitParameter is the inherited JSON string copied
                                // from the rule in Initialize.
                                LogisticsParameter = (SubmitParameterBase)Newtonsoft.Json.JsonConvert.DeserializeObject(LogisticsSubmitParameter, LogisticsParameter.GetType());
                                if (LogisticsParameter is SmtOnlineDeliverySubmitParameter)
                                {
                                    ((SmtOnlineDeliverySubmitParameter)LogisticsParameter).NotifyIsPickupChanged += UcLogisticParmAndWayViewModel_NotifyIsPickupChanged;
                                }
                                // Without accounts the channel is reselected here by LogisticsWay;
                                // with accounts this happens after the account assignment below
                                // loads its channels.
                                if (!_logisticsBLL.HasAccount)
                                {
                                    LogisticsChannels.Clear();
                                    _logisticsBLL.GetChannels().ToList().ForEach(p => LogisticsChannels.Add(p));
                                    LogisticsChannel = LogisticsChannels.FirstOrDefault(p => p.Value == LogisticsWay);
                                }
                                PrintParameter = _logisticsBLL.CreatePrintParameters();
                                if (PrintParameter != null)
                                {
                                    // Deserialized only when the business object offers print
                                    // parameters.
                                    PrintParameter = (PrintParameterBase)Newtonsoft.Json.JsonConvert.DeserializeObject(LogisticsPrintParameter, PrintParameter.GetType());
                                }
                                if (_logisticsBLL.HasAccount && _logisitcsRule.Account != null)
                                {
                                    // Assigning the matching account starts its background channel
                                    // load, which then reselects the channel by LogisticsWay.
                                    LogisticsClientAccount = LogisticsClientAccounts.FirstOrDefault(p => p.SeqId == _logisitcsRule.Account.SeqId);
                                }
                                if (_logisitcsRule.Pickup != null)
                                {
                                    // Matched by SeqId in the freshly loaded list; if not found,
                                    // the selection stays null and validation reports it when
                                    // required.
                                    PickupEx = AddressList.FirstOrDefault(p => p.SeqId == _logisitcsRule.Pickup.SeqId);
                                }
                                if (_logisitcsRule.Sender != null)
                                {
                                    SenderEx = AddressList.FirstOrDefault(p => p.SeqId == _logisitcsRule.Sender.SeqId);
                                }
                            }
                        }), null);
                    }
                });
            }
            catch (Exception ex)
            {
                // Catches errors from the synchronous part, such as creating the business object.
                MessageBoxHelper.ShowDialogMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Handler for the SMT online parameter's pickup event.
        /// </summary>
        private void UcLogisticParmAndWayViewModel_NotifyIsPickupChanged(bool hasPickup)
        {
            HasPickUp = hasPickup;
        }
        private void UcLogisticParmAndWayViewModel_NotifyIsEnablePickupChanged(bool obj)
        {
            IsEnablePickup = obj;
        }

        #endregion 公司改变

        #region 更新

        /// <summary>更新物流账户信息列表
        /// </summary>
        private void UpdateLogisticsClientAccounts()
        {
            // Fetches the company's accounts on a background task; on failure the error is shown
            // and an empty list returned, so the visible list is then cleared.
            Task.Factory.StartNew(() =>
                                 {
                                     IsWaitting = true;
                                     List<LogisticsClientAccount> logisticsClientAccounts = new List<LogisticsClientAccount>();
                                     try
                                     {
                                         logisticsClientAccounts = ApiClient.GetLogisticsClient().GetAccounts((int)Company).ToList();
                                     }
                                     catch (Exception ex)
                                     {
                                         MessageBoxHelper.ShowDialogMessage(ex.ToString());
                                     }
                                     return logisticsClientAccounts;
                                 }).ContinueWith(t =>
                                 {
                                     List<LogisticsClientAccount> logisticsClientAccounts = ((Task<List<LogisticsClientAccount>>)t).Result;
                                     if (!_dispatcher.CheckAccess())
                                     {
                                         _dispatcher.Invoke(new Action(() =>
                                            {
                                                LogisticsClientAccounts.Clear();
                                                logisticsClientAccounts.ForEach(p => LogisticsClientAccounts.Add(p));
                                                // Reselects by _accountId, else the first account,
                                                // else null. Example: with _accountId 5 and accounts
                                                // 3 and 7 returned, account 3 is chosen. The
                                                // assignment starts a channel load for that account.
                                                LogisticsClientAccount = LogisticsClientAccounts.FirstOrDefault(p => p.SeqId == _accountId) ?? LogisticsClientAccounts.FirstOrDefault();
                                             }), null);
                                     }
                                     // Cleared after the Invoke returns, while the account setter
                                     // may have started its own load.
                                     IsWaitting = false;
                                 });
        }

        /// <summary>
        /// Reloads AddressList with the given address type and reselects pickup and sender; same
        /// background-then-dispatcher pattern as UpdateLogisticsClientAccounts, including an empty
        /// list after a failed fetch.
        /// </summary>
        private void UpdateAddressList(LogisticsAddressType logisticsAddressType)
        {
            Task.Factory.StartNew(() =>
                                 {
                                     IsWaitting = true;
                                     List<LogisticsAddress> logisticsAddresses = new List<LogisticsAddress>();
                                     try
                                     {
                                         logisticsAddresses = ApiClient.GetLogisticsClient().GetAddresses(logisticsAddressType).ToList();
                                     }
                                     catch (Exception ex)
                                     {
                                         MessageBoxHelper.ShowDialogMessage(ex.ToString());
                                     }
                                     return logisticsAddresses;
                                 }).ContinueWith(t =>
                                 {
                                     List<LogisticsAddress> logisticsAddresses = ((Task<List<LogisticsAddress>>)t).Result;
                                     if (!_dispatcher.CheckAccess())
                                     {
                                         _dispatcher.Invoke(new Action(() =>
                                         {
                                             AddressList.Clear();
                                             // For CYWMSOverseas only addresses with an AddressId
                                             // above zero are listed.
                                             if (Company != LogisticsCompany.CYWMSOverseas)
                                             {
                                                 logisticsAddresses.ForEach(p => AddressList.Add(p));
                                             }
                                             else
                                             {
                                                 logisticsAddresses.ForEach(p => { if (p.AddressId > 0) { AddressList.Add(p); } });
                                             }

                                             // Pickup and sender come from the same list: the
                                             // remembered id if still present, else the first
                                             // address, else null. Example: _pickupId 4 missing
                                             // from a list starting with id 2 selects address 2.
                                             PickupEx = AddressList.FirstOrDefault(p => p.SeqId == _pickupId) ?? AddressList.FirstOrDefault();

                                             SenderEx = AddressList.FirstOrDefault(p => p.SeqId == _senderId) ?? AddressList.FirstOrDefault();
                                         }), null);
                                     }
                                     IsWaitting = false;
                                 });
        }

        #endregion 更新

        #region 地址操作

        /// <summary>新增地址
        /// </summary>
        private void AddAddress()
        {
            try
            {
                // Ordinary companies use the address dialog, flagged for true addresses when the
                // address type says so, and reload with the current type.
                if (Company != LogisticsCompany.CYWMSOverseas)
                {
                    if (new SenderLogisticsAddress(_logisticsAddressType == LogisticsAddressType.LogisticsWithTrueAddress).ShowDialog() == true)
                    {
                        UpdateAddressList(_logisticsAddressType);
                    }
                }
                else
                {
                    // CYWMSOverseas instead passes the AddressIds above zero already listed to the
                    // warehouse dialog, then reloads using fake addresses.
                    List<long> addrIds = new List<long>();
                    AddressList.ToList().ForEach(t =>
                    {
                        if (t.AddressId > 0)
                        {
                            addrIds.Add(t.AddressId);
                        }
                    });
                    if (new WarehouseAddress(HasPickUp, addrIds).ShowDialog() == true)
                    {
                        UpdateAddressList(LogisticsAddressType.LogisticsWithFakeAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowDialogMessage(ex.ToString());
            }
        }

        /// <summary>编辑地址
        /// </summary>
        /// <param name="addr"></param>
        private void EditAddress(LogisticsAddress addr)
        {
            try
            {
                // Decides by the inherited integer LogisticsCompany field, which Initialize copies
                // from the rule, rather than by the Company property.
                if (LogisticsCompany != (int)Contract.LogisticsCompany.CYWMSOverseas)
                {
                    if (new SenderLogisticsAddress(addr, _logisticsAddressType == LogisticsAddressType.LogisticsWithTrueAddress).ShowDialog() == true)
                    {
                        UpdateAddressList(_logisticsAddressType);
                    }
                }
                else
                {
                    // The warehouse dialog is opened with only the pickup flag, not the address
                    // being edited, then the list is reloaded with fake addresses.
                    if (new WarehouseAddress(HasPickUp).ShowDialog() == true)
                    {
                        UpdateAddressList(LogisticsAddressType.LogisticsWithFakeAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowDialogMessage(ex.ToString());
            }
        }

        #endregion 地址操作

        /// <summary>返回物流规则对象
        /// </summary>
        /// <returns></returns>
        public LogisticsRule ConvertToLogisticsRule()
        {
            // Account, Pickup and Sender come from the current selections, and way and way name
            // from LogisticsChannel, which must be non-null here; the indexer checks this. The
            // submit and print parameter strings are copied as they stand; the LogisticsParameter
            // and PrintParameter objects are not serialized here.
            LogisticsRule logistics = new LogisticsRule
            {
                Account = LogisticsClientAccount,
                CreateTime = CreateTime,
                IsEnabled = IsEnabled,
                LogisticsCompany = LogisticsCompany,
                LogisticsPrintParameter = LogisticsPrintParameter,
                LogisticsSubmitParameter = LogisticsSubmitParameter,
                LogisticsWay = LogisticsChannel.Value,
                LogisticsWayName = LogisticsChannel.Name,
                OrderFilterRule = OrderFilterRule,
                Pickup = Pickup,
                PriorityLevel = PriorityLevel,
                Sender = Sender,
                SeqId = SeqId,
                ShopType = ShopType,
                Title = Title,
                UpdateTime = UpdateTime,
                PlatformLogisticsRemark = PlatformLogisticsRemark,
                PlatformLogisticsWay = PlatformLogisticsWay,
                PlatformTrackingWebsite = PlatformTrackingWebsite
            };
            // A new object, so later edits in this view model do not change the returned rule.
            return logistics;
        }

        #region 实现验证 IDataErrorInfo

        public string Error
        {
            get
            {
                // Checks the seven bound properties through the indexer.
                var strs = new[] { this["Company"], this["LogisticsClientAccount"], this["LogisticsChannel"], this["TitleEx"], this["PriorityLevelEx"], this["PickupEx"], this["SenderEx"] };
                // Joins the non-empty messages with line breaks; an empty string means every check
                // passed.
                return string.Join(Environment.NewLine, strs.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns the error for one property name, or an empty string when it is valid or the name
        /// is not listed.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Company":
                        // None is the value left when no company was chosen.
                        if (Company == LogisticsCompany.None)
                            return "物流公司不能为空";
                        break;
                    case "PickupEx":
                        // Missing pickup and sender only count as errors when the company needs
                        // them.
                        if (PickupEx == null && HasPickUp)
                            return "揽货地址不能为空";
                        break;
                    case "SenderEx":
                        if (SenderEx == null && HasSender)
                            return "寄件人地址不能为空";
                        break;
                    case "LogisticsClientAccount":
                        // A missing account counts only when the company uses accounts; an account
                        // whose channel load failed is reported by name instead.
                        if (LogisticsClientAccount == null && HasAccount)
                            return "物流账号不能为空";
                        else if (_isAccountEnable == false && LogisticsClientAccount != null && HasAccount)
                            return LogisticsClientAccount.AccountName + "-账号异常";
                        break;
                    case "LogisticsChannel":
                        // Required for every company, because ConvertToLogisticsRule reads the
                        // channel's value and name.
                        if (LogisticsChannel == null)
                            return "渠道名不能为空";
                        break;
                    case "TitleEx":
                        if (string.IsNullOrWhiteSpace(TitleEx))
                            return "名称不能为空";
                        break;
                    case "PriorityLevelEx":
                        // Inclusive range 0 to 999: 999 passes, 1000 and -1 fail.
                        if (PriorityLevelEx < 0 || PriorityLevel > 999)
                            return "优先级范围[0,999]";
                        break;
                }
                return string.Empty;
            }
        }

        #endregion 实现验证 IDataErrorInfo
    }
}
