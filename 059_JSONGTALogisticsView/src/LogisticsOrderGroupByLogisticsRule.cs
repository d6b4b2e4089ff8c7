/*
 * Drives a window that submits a batch of logistics orders that all share one LogisticsRule. The
 * constructor copies the orders into an observable list and deserializes the rule's stored submit
 * parameters into the company-specific parameter type. It also loads one kind of address from the
 * API and preselects the rule's sender and pickup addresses. The submit commands gather orders
 * from a ListView and check them through IDataErrorInfo, using this object's Error and each
 * order's Error, before SubmitLogisticsOrders submits them one by one on a background delegate
 * thread. Address commands and the removal of submitted orders refresh AddressList or shrink
 * LogisticsOrderViewModels, updating the shared header's counters as they go.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Logistics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace JSON.GTA.Logistics.View
{
    public class LogisticsOrderGroupByLogisticsRule : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Holds the SeqId of the last non-null Sender, and the field below does the same for
        /// Pickup. Setting either property to null leaves the old id in place. UpdateAddressList
        /// uses these ids to look the selections up again after it rebuilds AddressList. A value of
        /// 0 means nothing has been chosen yet.
        /// </summary>
        long _senderId = 0;
        long _pickupId = 0;

        /// <summary>
        /// The dispatcher should belong to the UI thread, because submit completion and address
        /// refresh marshal collection changes through it. The address fetch here runs on the
        /// calling thread. When the rule's company is None, SubmitParameters stays a bare
        /// SubmitParameterBase and no addresses are loaded. HasPickUp and HasSender also stay
        /// false, so Error is empty.
        /// </summary>
        public LogisticsOrderGroupByLogisticsRule(LogisticsRule logisticsRule, SubmitLogisticsOrdersHeader logisticsOrdersHeader, List<LogisticsOrderViewModel> logisticsOrderViewModels, ShopType shopType, Dispatcher dispatcher)
        {
            this._currentLogisticsOrdersHeader = logisticsOrdersHeader;
            this.LogisticsRule = logisticsRule;
            this._dispatcher = dispatcher;
            this._shopType=shopType;
            this.AddressList = new ObservableCollection<LogisticsAddress>();
            this.LogisticsOrderViewModels = new ObservableCollection<LogisticsOrderViewModel>();

            // Copies the caller's list into a new ObservableCollection, so later removals leave
            // that list unchanged. The order view models themselves are shared objects, not
            // copies. CurrentLogisticsOrderViewModel is null when the list is empty.
            logisticsOrderViewModels.ForEach(p => { this.LogisticsOrderViewModels.Add(p); });
            this.CurrentLogisticsOrderViewModel = this.LogisticsOrderViewModels.FirstOrDefault();

            // LogisticsCompany is stored as a number on the rule and is cast to the enum here. The
            // submit commands later compare this display text against the display name of
            // LogisticsCompany.None.
            this.CurrentCompany = ((LogisticsCompany)this.LogisticsRule.LogisticsCompany).GetDisplayName();
            this.CurrentLogisticsWay = this.LogisticsRule.LogisticsWayName;

         
            SubmitParameterBase submitParameters = new SubmitParameterBase();
            this.AddressList.Clear();
            this.HasPickUp = false;
            this.HasSender = false;
            if ((LogisticsCompany)logisticsRule.LogisticsCompany != LogisticsCompany.None)
            {
                LogisticsBLL logisticBLL = LogisticsBLL.CreateInstance((LogisticsCompany)logisticsRule.LogisticsCompany);

                SubmitParameterBase parameter = logisticBLL.CreateSubmitParameters();
                // The object from CreateSubmitParameters only supplies a runtime type. The rule's
                // JSON is deserialized into that type, so SubmitParameters ends up as the
                // company's own subclass rather than the base class.
                submitParameters = (SubmitParameterBase)JsonConvert.DeserializeObject(logisticsRule.LogisticsSubmitParameter, parameter.GetType());
                // When this parameter type reports a change to its pickup flag, HasPickUp follows
                // it. That turns the "Pickup" validation rule on or off.
                if (submitParameters is SmtOnlineDeliverySubmitParameter)
                {
                    ((SmtOnlineDeliverySubmitParameter)submitParameters).NotifyIsPickupChanged += new Action<bool>(FrmLogisticsOrderManagerViewModel_NotifyIsPickupChanged);
                }

                // Only one address kind is loaded: Sender when IsEUB is true, otherwise Pickup.
                // The Sender and Pickup selections both search this same AddressList. The same
                // type is reused by the add, edit and refresh methods.
                this._logisticsAddressType = logisticBLL.IsEUB ? LogisticsAddressType.Sender : LogisticsAddressType.Pickup;
                ApiClient.GetLogisticsClient().GetAddresses(this._logisticsAddressType).ToList().ForEach(p => { this.AddressList.Add(p); });

                if (logisticBLL.HasPackup)
                {
                    this.HasPickUp = true;
                    // logisticsRule.Pickup is dereferenced here, so it must be non-null whenever
                    // HasPackup is true. If no address matches its SeqId, Pickup stays null and
                    // Error reports the missing pickup address.
                    this.Pickup = this.AddressList.FirstOrDefault<LogisticsAddress>(p => p.SeqId == logisticsRule.Pickup.SeqId);
                }
                else
                {
                    this.HasPickUp = false;
                }

                if (logisticBLL.HasSender)
                {
                    this.HasSender = true;
                    // Same lookup as for Pickup, but against the rule's Sender.
                    // logisticsRule.Sender must be non-null when HasSender is true.
                    this.Sender = this.AddressList.FirstOrDefault<LogisticsAddress>(p => p.SeqId == logisticsRule.Sender.SeqId);
                }
                else
                {
                    this.HasSender = false;
                }
            }

            this.SubmitParameters = submitParameters;
        }

        /// <summary>
        /// NotifySubmited is raised on the background submit thread once for each order that
        /// submits without throwing. NotifyRemoved is raised once per removal pass, and
        /// RequestClose(true) after the user agrees to close an emptied list.
        /// </summary>
        public event Action<LogisticsSubmitReslut> NotifySubmited;
        public event Action<LogisticsRule> NotifyRemoved;

        public event Action<bool> RequestClose;

        public LogisticsRule LogisticsRule { get; private set; }

        private bool _isWaitting;

        /// <summary>
        /// Shows the busy state. The submit worker, its completion callback and UpdateAddressList's
        /// callback also set it from non-UI threads. A notification is raised only when the value
        /// actually changes.
        /// </summary>
        public bool IsWaitting
        {
            get
            {
                return this._isWaitting;
            }
            set
            {
                if (this._isWaitting != value)
                {
                    this._isWaitting = value;
                    this.OnPropertyChanged("IsWaitting");
                }
            }
        }

        private string _progressMessage;

        /// <summary>
        /// Holds text in the form "done/total" while a submit runs, and is cleared to empty when
        /// the submit completes.
        /// </summary>
        public string ProgressMessage
        {
            get
            {
                return this._progressMessage;
            }
            set
            {
                if (this._progressMessage != value)
                {
                    this._progressMessage = value;
                    this.OnPropertyChanged("ProgressMessage");
                }
            }
        }

        private string _currentCompany;

        public string CurrentCompany
        {
            get
            {
                return this._currentCompany;
            }
            set
            {
                if (this._currentCompany != value)
                {
                    this._currentCompany = value;
                    this.OnPropertyChanged("CurrentCompany");
                }
            }
        }

        private string _currentLogisticsWay;

        public string CurrentLogisticsWay
        {
            get
            {
                return this._currentLogisticsWay;
            }
            set
            {
                if (this._currentLogisticsWay != value)
                {
                    this._currentLogisticsWay = value;
                    this.OnPropertyChanged("CurrentLogisticsWay");
                }
            }
        }

        private SubmitParameterBase _submitParameters;

        /// <summary>
        /// This one parameter object is assigned to every order submitted from this instance, so
        /// edits made in the window apply to the whole batch.
        /// </summary>
        public SubmitParameterBase SubmitParameters
        {
            get
            {
                return this._submitParameters;
            }
            set
            {
                if (this._submitParameters != value)
                {
                    this._submitParameters = value;
                    this.OnPropertyChanged("SubmitParameters");
                }
            }
        }

        private LogisticsAddress _sender;

        public LogisticsAddress Sender
        {
            get
            {
                return this._sender;
            }
            // A null value changes the displayed selection but keeps _senderId, so a later refresh
            // can restore the previous address.
            set
            {
                if (this._sender != value)
                {
                    this._sender = value;
                    if (this._sender != null )
                        this._senderId = this._sender.SeqId;
                    this.OnPropertyChanged("Sender");
                }
            }
        }

        private LogisticsAddress _pickup;

        public LogisticsAddress Pickup
        {
            get
            {
                return this._pickup;
            }
            // Same rule as Sender: a null value keeps _pickupId so a later refresh can reselect
            // the address.
            set
            {
                if (this._pickup != value)
                {
                    this._pickup = value;
                    if (this._pickup != null)
                        this._pickupId = this._pickup.SeqId;
                    this.OnPropertyChanged("Pickup");
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, these two raise a change notification on every assignment.
        /// They decide whether the indexer requires a Sender or Pickup.
        /// </summary>
        private bool _hasSender; public bool HasSender { get { return this._hasSender; } set { this._hasSender = value; this.OnPropertyChanged("HasSender"); } }
        private bool _hasPickUp; public bool HasPickUp { get { return this._hasPickUp; } set { this._hasPickUp = value; this.OnPropertyChanged("HasPickUp"); } }

        /// <summary>
        /// This guards against starting a second background submit while one is running. It is set
        /// before the worker starts and cleared in the completion callback.
        /// </summary>
        private bool _isSubmitting;
        private ShopType _shopType;
        private Dispatcher _dispatcher;
        private LogisticsAddressType _logisticsAddressType;
        /// <summary>
        /// Shared with the code that created this view model. Successful submits increment its
        /// FinishedCount from the worker thread, and removals decrement both TotalCount and
        /// FinishedCount.
        /// </summary>
        private SubmitLogisticsOrdersHeader _currentLogisticsOrdersHeader;

        #region 地址信息

        private ICommand _addSenderCommand;
        /// <summary>
        /// The add-sender and add-pickup commands both call AddAddress. The kind of address the
        /// dialog creates comes from _logisticsAddressType, not from which command was used.
        /// </summary>
        public ICommand AddSenderCommand
        {
            get
            {
                if (this._addSenderCommand == null)
                {
                    DelegateCommand c = new DelegateCommand();
                    c.CanExecuteCommand = x => true;
                    c.ExecuteCommand = (x) =>
                    {
                        this.AddAddress();
                    };
                    this._addSenderCommand = c;
                }
                return this._addSenderCommand;
            }
        }

        private ICommand _editSenderCommand;
        public ICommand EditSenderCommand
        {
            get
            {
                if (this._editSenderCommand == null)
                {
                    DelegateCommand c = new DelegateCommand();
                    c.CanExecuteCommand = x => true;
                    c.ExecuteCommand = (x) =>
                    {
                        // The command parameter is expected to be the address bound to the row.
                        // Any other value is ignored without a message.
                        LogisticsAddress addr = x as LogisticsAddress;
                        if (addr != null)
                        {
                            this.EditAddress(addr);
                        }
                    };
                    this._editSenderCommand = c;
                }
                return this._editSenderCommand;
            }
        }

        private ICommand _deleteSenderCommand;
        public ICommand DeleteSenderCommand
        {
            get
            {
                if (this._deleteSenderCommand == null)
                {
                    DelegateCommand c = new DelegateCommand();

                    // Asks for confirmation using the address name, deletes the address through
                    // the API, then starts an asynchronous refresh. Exceptions from the delete
                    // call are shown as a dialog. Failures in the refresh are handled inside
                    // UpdateAddressList's callback.
                    c.ExecuteCommand = (x) =>
                    {
                        try
                        {
                            LogisticsAddress addr = x as LogisticsAddress;
                            if (addr != null)
                            {
                                if (MessageBoxHelper.ConfirmYesNo("提示", "确定删除：" + addr.Name + " ?"))
                                {
                                    ApiClient.GetLogisticsClient().DeleteAddress(addr.SeqId);
                                    this.UpdateAddressList(this._logisticsAddressType);
                                }
                            }

                        }
                        catch (Exception ex)
                        {

                            MessageBoxHelper.ShowDialogMessage(ex.ToString());
                        }

                    };
                    this._deleteSenderCommand = c;
                }
                return this._deleteSenderCommand;
            }
        }

        private ICommand _addPickupCommand;
        public ICommand AddPickupCommand
        {
            get
            {
                if (this._addPickupCommand == null)
                {
                    DelegateCommand c = new DelegateCommand();
                    c.CanExecuteCommand = x => true;
                    c.ExecuteCommand = (x) =>
                    {
                        this.AddAddress();
                    };
                    this._addPickupCommand = c;
                }
                return this._addPickupCommand;
            }
        }

        private ICommand _editPickupCommand;
        public ICommand EditPickupCommand
        {
            get
            {
                if (this._editPickupCommand == null)
                {
                    DelegateCommand c = new DelegateCommand();
                    c.CanExecuteCommand = x => true;
                    c.ExecuteCommand = (x) =>
                    {
                        LogisticsAddress addr = x as LogisticsAddress;
                        if (addr != null)
                        {
                            this.EditAddress(addr);
                        }
                    };
                    this._editPickupCommand = c;
                }
                return this._editPickupCommand;
            }
        }

        private ICommand _deletePickupCommand;
        public ICommand DeletePickupCommand
        {
            get
            {
                if (this._deletePickupCommand == null)
                {
                    DelegateCommand c = new DelegateCommand();

                    // Behaves exactly like the sender delete. Both delete from the single list
                    // selected by _logisticsAddressType.
                    c.ExecuteCommand = (x) =>
                    {
                        try
                        {
                            LogisticsAddress addr = x as LogisticsAddress;
                            if (addr != null)
                            {
                                if (MessageBoxHelper.ConfirmYesNo("提示", "确定删除：" + addr.Name + " ?"))
                                {
                                    ApiClient.GetLogisticsClient().DeleteAddress(addr.SeqId);
                                    this.UpdateAddressList(this._logisticsAddressType);
                                }
                            }

                        }
                        catch (Exception ex)
                        {

                            MessageBoxHelper.ShowDialogMessage(ex.ToString());
                        }

                    };
                    this._deletePickupCommand = c;
                }
                return this._deletePickupCommand;
            }
        }

        #endregion

        private LogisticsOrderViewModel _currentLogisticsOrderViewModel;
        /// <summary>
        /// ResetCommand acts on this order. When the list was empty it is null, and the resulting
        /// exception is caught and shown by the command.
        /// </summary>
        public LogisticsOrderViewModel CurrentLogisticsOrderViewModel
        {
            get
            {
                return this._currentLogisticsOrderViewModel;
            }
            set
            {
                if (this._currentLogisticsOrderViewModel != value)
                {
                    this._currentLogisticsOrderViewModel = value;
                    this.OnPropertyChanged("CurrentLogisticsOrderViewModel");
                }
            }
        }

        private ICommand _submitAllLogisticsOrderCommand;
        public ICommand SubmitAllLogisticsOrderCommand
        {
            get
            {
                if (this._submitAllLogisticsOrderCommand == null)
                {
                    DelegateCommand c = new DelegateCommand();

                    // Expects the ListView as its parameter and takes every item it shows. Each
                    // order's Error is copied into ErrorMessage first, so messages from earlier
                    // failed submits are replaced by the current validation result. If the
                    // parameter is not a ListView, an empty list is submitted.
                    c.ExecuteCommand = (x) =>
                    {
                        List<LogisticsOrderViewModel> selectedLogisticsOrders = new List<LogisticsOrderViewModel>();
                        ListView orderManager = x as ListView;
                        // A company of None means the constructor loaded no BLL, addresses or
                        // parameters, so submitting is refused before any order is read.
                        if (this.CurrentCompany == LogisticsCompany.None.GetDisplayName())
                        {
                            MessageBoxHelper.ShowMessage("未分配物流订单！");
                            return;
                        }

                        if (orderManager != null)
                        {
                            for (int i = 0; i < orderManager.Items.Count; i++)
                            {
                                LogisticsOrderViewModel item = orderManager.Items[i] as LogisticsOrderViewModel;
                                if (item != null)
                                {
                                    item.ErrorMessage = item.Error;
                                    selectedLogisticsOrders.Add(item);
                                }
                            }
                        }

                        this.SubmitLogisticsOrders(selectedLogisticsOrders);

                    };

                    this._submitAllLogisticsOrderCommand = c;
                }
                return this._submitAllLogisticsOrderCommand;
            }
        }

        private ICommand _submitSelectedLogisticsOrderCommand;
        public ICommand SubmitSelectedLogisticsOrderCommand
        {
            get
            {
                if (this._submitSelectedLogisticsOrderCommand == null)
                {
                    DelegateCommand c = new DelegateCommand();

                    c.ExecuteCommand = (x) =>
                    {
                        List<LogisticsOrderViewModel> selectedLogisticsOrders = new List<LogisticsOrderViewModel>();
                        ListView orderManager = x as ListView;
                        if (this.CurrentCompany == LogisticsCompany.None.GetDisplayName())
                        {
                            MessageBoxHelper.ShowMessage("未分配物流订单！");
                            return;
                        }

                        if (orderManager != null)
                        {
                            // Uses only the selected rows. With no selection, it shows a message
                            // and submits nothing.
                            if (orderManager.SelectedItems.Count == 0)
                            {
                                MessageBoxHelper.ShowMessage("请选择一个要提交的物流订单！");
                                return;
                            }

                            for (int i = 0; i < orderManager.SelectedItems.Count; i++)
                            {
                                LogisticsOrderViewModel item = orderManager.SelectedItems[i] as LogisticsOrderViewModel;
                                if (item != null)
                                {
                                    item.ErrorMessage = item.Error;
                                    selectedLogisticsOrders.Add(item);
                                }
                            }
                        }

                        this.SubmitLogisticsOrders(selectedLogisticsOrders);

                    };

                    this._submitSelectedLogisticsOrderCommand = c;
                }
                return this._submitSelectedLogisticsOrderCommand;
            }
        }

        /// <summary>
        /// Validates first, then runs the submits on a thread-pool thread through the delegate's
        /// BeginInvoke. Any incomplete order, or a missing address reported by Error, rejects the
        /// whole batch, not only the bad orders.
        /// </summary>
        private void SubmitLogisticsOrders(List<LogisticsOrderViewModel> selectedLogisticsOrders)
        {
            string messages = string.Empty;
            if (selectedLogisticsOrders.Any(p => !string.IsNullOrWhiteSpace(p.ErrorMessage)))
                messages = "订单有未完成项" + Environment.NewLine;

            // Example: HasPickUp is true, Pickup is null, and one order has an ErrorMessage. The
            // dialog shows the incomplete-orders line followed by the pickup error, and nothing is
            // submitted.
            if (!string.IsNullOrWhiteSpace(messages) || !string.IsNullOrWhiteSpace(this.Error))
            {
                MessageBoxHelper.ShowDialogMessage(messages + this.Error);
                return;
            }

            // This check runs after validation, so a batch that fails validation never sets the
            // flag. A click made while a worker is running returns without any message.
            if (this._isSubmitting)
            {
                return;
            }
            this._isSubmitting = true;

            // Written by the worker and read in the completion callback. The callback reads it
            // only after EndInvoke, by which time the worker has finished.
            int finishedCount=0;
            Action async = () =>
                {

                    int i = 0;
                    // Orders already submitted are skipped and left out of the count. Example:
                    // with 5 orders of which 2 are submitted, total is 3 and the progress text
                    // goes 1/3, 2/3, 3/3.
                    int total = selectedLogisticsOrders.Where(p => !p.IsSubmited).Count();
                    this.IsWaitting = true;

                    foreach (var item in selectedLogisticsOrders)
                    {
                        if (!item.IsSubmited)
                        {
                            i++;
                            this.ProgressMessage = i.ToString() + "/" + total.ToString();
                            // The BLL is chosen by the order's own company, while the account and
                            // rule come from this group's LogisticsRule.
                            LogisticsBLL branchBll = LogisticsBLL.CreateInstance(item.LogisticsOrder.Company);
                            branchBll.Account = this.LogisticsRule.Account;
                            branchBll.LogisticsRule = this.LogisticsRule;
                            // Before each submit, the group's way, parameters and selected
                            // addresses overwrite the order's own values.
                            item.LogisticsOrder.LogisticsWay = this.LogisticsRule.LogisticsWay;
                            item.LogisticsOrder.SubmitParameters = this.SubmitParameters;
                            item.LogisticsOrder.Sender = this.Sender;
                            item.LogisticsOrder.Pickup = this.Pickup;
                            LogisticsSubmitReslut reslut = null;

                            try
                            {
                                reslut = branchBll.Sumbit(item.LogisticsOrder);
                                // The count, the event, the IsSubmited flag and the header
                                // increment all follow a Sumbit call that did not throw.
                                finishedCount++;
                                if (this.NotifySubmited != null)
                                    this.NotifySubmited(reslut);

                                item.IsSubmited = true;
                                this._currentLogisticsOrdersHeader.FinishedCount++;
                            }
                            catch (Exception ex)
                            {
                                // A failed order keeps its exception message, and the loop moves
                                // on to the next order. That order stays unsubmitted, so it is
                                // included again in the next batch.
                                item.ErrorMessage = ex.Message;
                            }

                            this.ProgressMessage = i.ToString() + "/" + total.ToString();
                        }
                    }

                };

            // The callback runs on a thread-pool thread after the worker finishes. EndInvoke waits
            // for the worker and rethrows any exception the worker itself threw.
            async.BeginInvoke(result =>
            {

                async.EndInvoke(result);

                this.IsWaitting = false;
                // Clearing the flag here allows the next submit command to start a new batch.
                this._isSubmitting = false;
                this.ProgressMessage = string.Empty;

                //移除已填订单
                if (finishedCount > 0)
                {
                    // The prompt is shown only when at least one order succeeded in this run.
                    if (MessageBoxHelper.ConfirmYesNo("是否移除已提交的订单"))
                    {
                        if (!_dispatcher.CheckAccess())
                        {
                            // Removal changes the bound ObservableCollection, so it is marshaled
                            // onto the dispatcher's thread.
                            _dispatcher.Invoke(new Action(() => { this.RemoveSumitedLogisticsOrders(); }));
                        }
                    }
                }

            }, null);

        }

        private string AccountToString(LogisticsClientAccount account)
        {
            string clientAccountString = string.Empty;
            if (account != null)
            {
                if (account.AccountId != null && account.AccountId > 0)
                    clientAccountString += "ID:" + account.AccountId + " ";

                if (!string.IsNullOrWhiteSpace(account.AccountName))
                    clientAccountString += "账户名:" + account.AccountName + " ";

                if (!string.IsNullOrWhiteSpace(account.AccountOther1))
                    clientAccountString += "其他1:" + account.AccountOther1 + " ";

                if (!string.IsNullOrWhiteSpace(account.AccountOther2))
                    clientAccountString += "其他2:" + account.AccountOther2 + " ";

                if (!string.IsNullOrWhiteSpace(account.AccountPassword))
                    clientAccountString += "密码:" + account.AccountPassword + " ";

                if (!string.IsNullOrWhiteSpace(account.AccountSecretKey))
                    clientAccountString += "授权码:" + account.AccountSecretKey;
            }

            return clientAccountString;
        }

       
        #region RemoveSumitedLogisticsOrdersCommand
        private ICommand _removeSubmitedLogisticsOrdersCommand;
        public ICommand RemoveSubmitedLogisticsOrdersCommand
        {
            get
            {
                if (this._removeSubmitedLogisticsOrdersCommand == null)
                {
                    DelegateCommand c = new DelegateCommand();

                    // Runs the same removal as the post-submit prompt, on the command's own
                    // thread, and shows any exception as a dialog.
                    c.ExecuteCommand = (x) =>
                    {
                        try
                        {
                            this.RemoveSumitedLogisticsOrders();
                        }
                        catch (Exception ex)
                        {

                            MessageBoxHelper.ShowDialogMessage(ex.ToString());
                        }

                    };
                    this._removeSubmitedLogisticsOrdersCommand = c;
                }
                return this._removeSubmitedLogisticsOrdersCommand;
            }
        }

        #endregion

        private ICommand _resetCommand;
        public ICommand ResetCommand
        {
            get
            {
                if (this._resetCommand == null)
                {
                    DelegateCommand c = new DelegateCommand();

                    c.ExecuteCommand = (x) =>
                    {
                        try
                        {
                            // Only orders not yet submitted can be reset, and only after the user
                            // confirms.
                            if (!this.CurrentLogisticsOrderViewModel.IsSubmited)
                            {
                                if (MessageBoxHelper.ConfirmYesNo("是否重置当前订单信息"))
                                {
                                    this.CurrentLogisticsOrderViewModel.Reset();
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                            MessageBoxHelper.ShowDialogMessage(ex.ToString());
                        }

                    };
                    this._resetCommand = c;
                }
                return this._resetCommand;
            }
        }

        public ObservableCollection<LogisticsOrderViewModel> LogisticsOrderViewModels
        {
            get;
            private set;
        }

        public ObservableCollection<LogisticsAddress> AddressList { get; private set; }

        /// <summary>
        /// Joins the two indexer checks with new lines and skips empty ones. Example: with both
        /// addresses required and both null, it returns two lines; with both set, it returns an
        /// empty string.
        /// </summary>
        public string Error
        {
            get
            {
                string[] col = new string[] { this["Pickup"], this["Sender"] };
                return string.Join(Environment.NewLine, col.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Only "Pickup" and "Sender" are validated. Each is required only while its HasPickUp or
        /// HasSender flag is true, and any other column name returns an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Pickup")
                {
                    if (this.HasPickUp && this.Pickup == null)
                        return "揽件地址不能为空";
                }

                if (columnName == "Sender")
                {
                    if (this.HasSender && this.Sender == null)
                        return "寄件人地址不能为空";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Collects the submitted orders from a ToList snapshot first, so removing them does not
        /// change the collection being enumerated. Each removal lowers both TotalCount and
        /// FinishedCount by one. Example: with 4 orders, 3 of them submitted, TotalCount goes from
        /// 4 to 1 and FinishedCount from 3 to 0. NotifyRemoved is raised even if nothing was
        /// removed.
        /// </summary>
        private void RemoveSumitedLogisticsOrders()
        {
            ObservableCollection<LogisticsOrderViewModel> submitOrders = new ObservableCollection<LogisticsOrderViewModel>();
            this.LogisticsOrderViewModels.ToList().ForEach(t =>
            {
                if (t.IsSubmited)
                    submitOrders.Add(t);
            });

            if (submitOrders != null)
            {
                foreach (var l in submitOrders)
                {
                    this.LogisticsOrderViewModels.Remove(l);
                    this._currentLogisticsOrdersHeader.TotalCount--;
                    this._currentLogisticsOrdersHeader.FinishedCount--;

                }

                if (this.NotifyRemoved != null)
                    this.NotifyRemoved(this.LogisticsRule);

                // The close prompt appears only when the list is empty; RequestClose then carries
                // true.
                if (this.LogisticsOrderViewModels.Count == 0)
                {
                    if (MessageBoxHelper.ConfirmYesNo("是否关闭当前窗口"))
                    {
                        if (this.RequestClose != null)
                            this.RequestClose(true);
                    }
                }
            }
        }

        private void AddAddress()
        {
            try
            {
                // The dialog's flag is true for sender addresses and false for pickup addresses.
                // AddressList is refreshed only when the dialog returns true, so a cancel or a
                // null result changes nothing.
                SenderLogisticsAddress register = new SenderLogisticsAddress(this._logisticsAddressType == LogisticsAddressType.Sender);
                bool? result = register.ShowDialog();


                if (result != null && result == true)
                {
                    this.UpdateAddressList(this._logisticsAddressType);
                }

            }
            catch (Exception ex)
            {

                MessageBoxHelper.ShowDialogMessage(ex.ToString());
            }

        }

        private void EditAddress(LogisticsAddress addr)
        {
            try
            {
                // Opens the same dialog with the existing address filled in. The list is refreshed
                // only on a true result.
                SenderLogisticsAddress register = new SenderLogisticsAddress(addr, this._logisticsAddressType == LogisticsAddressType.Sender);
                bool? result = register.ShowDialog();

                if (result != null && result == true)
                {
                    this.UpdateAddressList(this._logisticsAddressType);
                }

            }
            catch (Exception ex)
            {

                MessageBoxHelper.ShowDialogMessage(ex.ToString());
            }
        }

       
        /// <summary>
        /// 刷新地址列表
        /// </summary>
        /// <param name="logisticsAddressType"></param>
        private void UpdateAddressList(LogisticsAddressType logisticsAddressType)
        {
            // The busy flag is raised on the caller's thread, while the API fetch runs on a
            // thread-pool thread. The callback then rebuilds AddressList.
            this.IsWaitting = true;
            Func<List<LogisticsAddress>> async = new Func<List<LogisticsAddress>>(() =>
            {
                return (ApiClient.GetLogisticsClient().GetAddresses(logisticsAddressType)).ToList();
            });

            async.BeginInvoke((result) =>
            {
                List<LogisticsAddress> logisticsAddresses;
                try
                {
                    logisticsAddresses = async.EndInvoke(result);
                }
                catch (Exception ex)
                {
                    this.IsWaitting = false;
                    // The message box moves itself onto the UI thread.
                    MessageBoxHelper.ShowDialogMessage(ex.ToString());
                    return;
                }
                if (!this._dispatcher.CheckAccess())
                {

                    // Rebuilding the bound collection happens on the dispatcher thread. Selections
                    // are restored by the remembered SeqIds. If the address was deleted,
                    // FirstOrDefault returns null, the property is cleared but the id is kept, and
                    // Error reports the missing address.
                    this._dispatcher.Invoke(new Action(() =>
                    {
                        this.AddressList.Clear();
                        logisticsAddresses.ForEach(p => { this.AddressList.Add(p); });
                        this.Pickup = this.AddressList.FirstOrDefault<LogisticsAddress>(p => p.SeqId == this._pickupId);
                        this.Sender = this.AddressList.FirstOrDefault<LogisticsAddress>(p => p.SeqId == this._senderId);
                    }));

                }

                // This runs whether or not the list was refilled. If EndInvoke throws, IsWaitting
                // is reset in the catch above.
                this.IsWaitting = false;

            },null);


        }

        /// <summary>
        /// Subscribed in the constructor to the deserialized parameters. It runs on whatever thread
        /// those parameters raise their event on, and it re-enables or disables the pickup
        /// requirement.
        /// </summary>
        private void FrmLogisticsOrderManagerViewModel_NotifyIsPickupChanged(bool hasPickup)
        {
            this.HasPickUp = hasPickup;
        }

    }
}
