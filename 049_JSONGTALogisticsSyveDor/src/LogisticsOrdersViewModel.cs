/*
 * Drives an order-submission screen for one logistics company. The constructor converts the
 * incoming orders into editable copies and picks an account, and when the owning view loads it
 * fetches shipping channels on a worker through ThreadProxy. Submission goes through the same
 * submit routine for one order or many. That routine checks login and the special Russian-channel
 * postcode rule, sends the order with the default account, and writes the result back onto the
 * matching source order. IsWaiting and WaitMessage are set around each long step and raised
 * through OnPropertyChanged.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using JSON.LogisticsDock;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using MessageBox = JSON.GTA.Controls.MessageBox;
using LogisticsAccount = JSON.GTA.API.Contract.Entity.LogisticsAccount;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Reflection;

namespace JSON.GTA.Logistics.SyveDor
{
    partial class LogisticsOrdersViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The owning view: its Loaded event starts channel loading, and its DialogResult is set to
        /// false when no channels come back.
        /// </summary>
        LogisticsOrdersView _owner;
        LogisticsApi _logisticsApi;
        ReadOnlyCollection<LogisticsChannelLDO> _channels;
        bool _isCdek;
        bool _isNoCdek;

        ObservableCollection<string> _units;
        /// <summary>
        /// Original orders as passed in; Reset and submit find entries here by Number, and submit
        /// stores each new logistics result on them.
        /// </summary>
        ReadOnlyCollection<LogisticsOrder2> Source{get;set;}
        ShopType ShopType { get; set; }

        public ReadOnlyCollection<LogisticsChannelLDO> Channels
        {
            get { return this._channels; }
            set
            {
                if (this._channels != value)
                {
                    this._channels = value;
                    this.OnPropertyChanged("Channels");
                }
            }
        }
        public LogisticsCompany Company { get; set; }
        public bool IsCdek
        {
            get { return this._isCdek; }
            set
            {
                if (this._isCdek != value)
                {
                    this._isCdek = value;
                    this.OnPropertyChanged("IsCdek");
                }
            }
        }
        public bool IsNoCdek
        {
            get { return this._isNoCdek; }
            set
            {
                if (this._isNoCdek != value)
                {
                    this._isNoCdek = value;
                    this.OnPropertyChanged("IsNoCdek");
                }
            }
        }
        public ObservableCollection<String> Units
        {
            get { return this._units; }
            set
            {
                if (this._units != value)
                {
                    this._units = value;
                    this.OnPropertyChanged("Units");
                }
            }
        }

        /// <summary>
        /// Runs in a fixed order: store inputs, choose the account (possibly after an account
        /// dialog), build Orders, then hook Loaded so channels load only once the view is shown.
        /// </summary>
        public LogisticsOrdersViewModel(LogisticsOrdersView createOrder, ReadOnlyCollection<LogisticsOrder2> datas, ShopType type, LogisticsCompany company)
        {
            _owner = createOrder;

            this.Source = datas;
            this.ShopType = ShopType.None;

            this.ShopType = type;
            this.Company = company;

            // The two flags always start as opposites: IsCdek false, IsNoCdek true.
            this.IsCdek = false;
            this.IsNoCdek = !this.IsCdek;

            this.Units = new ObservableCollection<string>(AccountHelper.GetConfigPath());

            // One API instance is created here and reused for both channel loading and order
            // submission.
            this._logisticsApi = LogisticsApi.CreateLogisticsService(company, false);

            #region Orders
            var orders = new List<NiumenLogisticsOrderLDO>();
            foreach (var data in datas)
            {
                // Each order gets a converted copy whose post area is looked up from the
                // receiver's postcode for this company.
                var order = data.ConverterToNiumenLDO(company, AccountHelper.GetPostArea(data.Receiver.Postcode, company));
                orders.Add(order);
            }
            // Prefers the account marked IsDefault and falls back to the first one, so with
            // accounts [A, B(default)] B is chosen and with [A, B] A is chosen.
            Accounts = AccountHelper.GetAccountLDO(Company);
            if (Accounts!=null && Accounts.Count > 0)
            {
                this.Account = Accounts.FirstOrDefault(t => t.IsDefault);
                if (this.Account == null)
                    Account = Accounts[0];
            }
            else
            {
                // With no stored accounts, the account dialog is shown and accounts are reloaded
                // only if it returns true; otherwise Account stays null.
                if (AccountView.ShowWindow(this, company)==true)
                {
                    GetAccount();
                }
            }
            this.Orders = new ObservableCollection<NiumenLogisticsOrderLDO>(orders);
            #endregion
            _owner.Loaded += owner_Loaded;
        }

        /// <summary>
        /// Uses the same default-or-first rule as the constructor; when the list is null or empty,
        /// Account keeps its previous value.
        /// </summary>
        public void GetAccount()
        {
            Accounts = AccountHelper.GetAccountLDO(Company);
            if (Accounts!=null && Accounts.Count > 0)
            {
                this.Account = Accounts.FirstOrDefault(t => t.IsDefault);
                if (this.Account == null)
                    Account = Accounts[0];
            }
        }

        /// <summary>
        /// 账号集合
        /// </summary>
        public ObservableCollection<LogisticsAccount> Accounts
        {
            get { return this._accounts; }
            set
            {
                if (this._accounts != value)
                {
                    this._accounts = value;
                    this.OnPropertyChanged("Accounts");
                }
            }
        }
        ObservableCollection<LogisticsAccount> _accounts;

        /// <summary>
        /// 账号
        /// </summary>
        public LogisticsAccount Account
        {
            get { return this._account; }
            set
            {
                if (this._account != value)
                {
                    this._account = value;
                    this.OnPropertyChanged("Account");
                }
            }
        }
        LogisticsAccount _account;

        /// <summary>
        /// Removes the stored account by its SeqId and hands back the same instance to the caller.
        /// </summary>
        public LogisticsAccount Delete(LogisticsAccount logisticsAccount)
        {
            LogisticsClientHelper.DeleteAccount(logisticsAccount.SeqId);

            return logisticsAccount;
        }

        public NiumenLogisticsOrderLDO Reset(String number)
        {

            // Rebuilds a fresh converted copy from the source order, so edits made to the
            // displayed copy are dropped; a number not found in Source leaves data null, and
            // reading its Receiver then throws.
            var data = this.Source.FirstOrDefault(p => p.Number == number);
            return data.ConverterToNiumenLDO(Company, AccountHelper.GetPostArea(data.Receiver.Postcode, Company));
        }
        /// <summary>
        /// 表格加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void owner_Loaded(object sender, RoutedEventArgs e)
        {
            // GetLogisticsWays runs through ThreadProxy, and its list or its exception reaches
            // GetLogisticsWayCallback.
            ThreadProxy.Execute<List<LogisticsChannelLDO>>(this.GetLogisticsWays, this.GetLogisticsWayCallback);
        }


        void GetLogisticsWayCallback(ThreadProxyCallbackResult callbackResult)
        {
            this.IsWaiting = false;
            this.WaitMessage = string.Empty;
            // On error the message is shown and Channels keeps its previous value.
            if (callbackResult.HasError)
            {
                MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                return;
            }
            var channels = (List<LogisticsChannelLDO>)callbackResult.Result;
            // A null or empty list, which includes the case where login validation failed, closes
            // out the view with DialogResult false.
            if (channels == null || channels.Count < 1)
            {
                _owner.DialogResult = false;
            }
            else
            {
                // Channels is published before MappingWays runs.
                this.Channels = new ReadOnlyCollection<LogisticsChannelLDO>(channels);
                MappingWays();
            }
        }
        List<LogisticsChannelLDO> GetLogisticsWays()
        {
            this.IsWaiting = true;
            this.WaitMessage = Lang.LoadingShippingWays;
            try
            {
                // If login validation fails, an empty list is returned, and the callback then
                // treats it as "no channels".
                if (AccountHelper.ValidationLogin(this, Company))
                {
                    // Only an account flagged IsDefault counts here, unlike the constructor's
                    // fallback to the first account, so a list with no default account throws.
                    LogisticsAccount Account = AccountHelper.GetAccountLDO(Company).FirstOrDefault(o => o.IsDefault);
                    if (Account==null)
                    {
                        throw new Exception("未填写帐号，麻烦去提交界面填写帐号");
                    }
                    LogisticsAccountLDO logisticsAccoun=new LogisticsAccountLDO();
                    if (Account!=null)
                    {
                        logisticsAccoun.Id = Account.AccountId;
                        logisticsAccoun.SecretKey = Account.AccountPassword;
                    }
                    return _logisticsApi.GetChannels(logisticsAccoun).ToList();
                }
                return new List<LogisticsChannelLDO>();
            }
            catch (Exception ex)
            {
                // The exception is rethrown carrying only the original message; finally still
                // clears the waiting state either way.
                throw new Exception(ex.Message);
            }
            finally
            {
                this.IsWaiting = false;
                this.WaitMessage = String.Empty;
            }
        }

        /// <summary>
        /// Converted copies built in the constructor; these, not Source, are what the user edits
        /// and submits.
        /// </summary>
        public ObservableCollection<NiumenLogisticsOrderLDO> Orders { get; private set; }

        /// <summary>
        /// 国家集合
        /// </summary>
        public IList<Country2> Countrys
        {
            // Loaded from Country2Collection.Current on first read and cached in the field for
            // later reads.
            get
            {
                if (this._countrys == null)
                    this._countrys = Country2Collection.Current;
                return this._countrys;
            }
        }
        IList<Country2> _countrys;

        /// <summary>
        /// 消息报
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 派发消息
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Raised only when a setter sees a different value; collection properties compare by
            // reference, so replacing a list raises, while changing its items does not.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 是否等待
        /// </summary>
        public bool IsWaiting
        {
            get { return this._isWaiting; }
            set
            {
                if (this._isWaiting != value)
                {
                    this._isWaiting = value;
                    this.OnPropertyChanged("IsWaiting");
                }
            }
        }
        bool _isWaiting;

        /// <summary>
        /// 提示消息
        /// </summary>
        public string WaitMessage
        {
            get { return this._waitMessage; }
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }
        string _waitMessage;

        /// <summary>
        /// Read by submit: index 0 together with EMSKH decides which value becomes the first
        /// argument of the stored result.
        /// </summary>
        public int SelectIndex
        {
            get { return this._selectIndex; }
            set
            {
                if (this._selectIndex != value)
                {
                    this._selectIndex = value;
                    this.OnPropertyChanged("SelectIndex");
                }
            }
        }
        int _selectIndex;

        /// <summary>
        /// 提交
        /// </summary>
        public bool Submit(NiumenLogisticsOrderLDO order)
        {
            // Exceptions from submit are not rethrown; their message goes to order.ErrorMessage
            // and the method returns false.
            bool result = false;
            this.IsWaiting = true;
            this.WaitMessage = Lang.SubmittingOrder;
            try
            {
                result = this.submit(order);
            }
            catch (Exception ex)
            {
                order.ErrorMessage = ex.Message;
            }
            this.IsWaiting = false;
            this.WaitMessage = String.Empty;
            return result;
        }

        bool submit(NiumenLogisticsOrderLDO order)
        {
            // Submission proceeds only when the order has no validation error and login validation
            // succeeds; otherwise it returns false and leaves ErrorMessage untouched.
            if (string.IsNullOrWhiteSpace(order.Error) && AccountHelper.ValidationLogin(this, Company))
            {
                // The Russian channel is checked only for SyveDor. The country must be RU
                // before the spreadsheet is read.
                if(Company == LogisticsCompany.SyveDor && order.LogisticsWay.Value== "俄罗斯专线")
                {
                    // 俄罗斯挂号提交的邮编才能在表格里面
                    if (order.CountryCode != "RU") throw new Exception("物流提交错误,该渠道只能提交到俄罗斯国家");
                    // Stays true until the postcode is found, so a missing workbook counts as "not
                    // found".
                    bool postcodeflag = true;
                    //获取程序目录下的俄罗斯邮编Excel地址
                    string path = GetPostAreaExcel();
                    if (File.Exists(path))
                    {
                        // FileShare.ReadWrite allows the workbook to be read even while another
                        // process holds it open for writing.
                        using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            HSSFWorkbook hssfworkbook = new HSSFWorkbook(stream);
                            ISheet sheet = hssfworkbook.GetSheetAt(0);
                            // Starts at row 1, skipping the first row, and includes LastRowNum
                            // itself.
                            for (int i = 1; i <= sheet.LastRowNum; i++)
                            {
                                IRow row = sheet.GetRow(i);
                                try
                                {
                                    // Exact string match against the first cell's text; a null row
                                    // or cell throws, is swallowed, and that row is skipped.
                                    if (row.GetCell(0).ToString() == order.Postcode)
                                    {
                                        postcodeflag = false;
                                        break;
                                    }
                                }
                                catch (Exception)
                                {
                                               
                                }
                            }
                        }
                    }
                    // Reached with the flag still true when the file is absent or no row matched,
                    // so the order is rejected by the exception.
                    if (postcodeflag == true)
                    {
                        throw new Exception("收件人邮编地区较偏远,物流公司不支持提交该地区,如有疑问请咨询【青石国际】");
                    }
                }

                string isPrint = string.Empty;
                // The print setting is read from a file; when that file does not exist the value
                // defaults to "True".
                if (File.Exists(ProductExtensionMethod.path))
                {
                    isPrint = ProductExtensionMethod.GetReadLine();
                }
                else
                {
                    isPrint = "True";
                }
                // Any value other than exactly "True" blanks ImageUri and ProductUri on every
                // product before the order is sent.
                if (isPrint != "True")
                {
                    foreach (var item in order.ProductList)
                    {
                        item.ImageUri = "";
                        item.ProductUri = "";
                    }
                }
                // The default account is required again at submit time, even if a different
                // Account is selected in the view.
                LogisticsAccount Account = AccountHelper.GetAccountLDO(Company).FirstOrDefault(o => o.IsDefault);
                if (Account == null)
                {
                    throw new Exception("未填写帐号，麻烦去提交界面填写帐号");
                }
                LogisticsAccountLDO logisticsAccount = new LogisticsAccountLDO();
                if (Account != null)
                {
                    logisticsAccount.Id = Account.AccountId;
                    logisticsAccount.SecretKey = Account.AccountPassword;
                }
                var result = this._logisticsApi.SubmitOrder(logisticsAccount, order);
                // The declared totals are sums of value times quantity, so products (value 5, qty
                // 2) and (value 3, qty 1) give 13; weight is summed the same way.
                if (this.SelectIndex == 0 && this.Company==LogisticsCompany.EMSKH)
                {
                    this.Source.First(t => t.Number == order.Number).NewLogistics = new LogisticsResult2(
                   (result.PostAccountId),
                  order.LogisticsWay.Name,
                   (double)order.ProductList.Sum(t => t.DeclareValue * t.Quantity),
                   (double)order.ProductList.Sum(t => t.DeclareWeight * t.Quantity),
                   result.TrackNo, null, null, null);
                }
                else
                {
                    this.Source.First(t => t.Number == order.Number).NewLogistics = new LogisticsResult2(
                   (result.TrackNo),
                  order.LogisticsWay.Name,
                   (double)order.ProductList.Sum(t => t.DeclareValue * t.Quantity),
                   (double)order.ProductList.Sum(t => t.DeclareWeight * t.Quantity),
                   result.TrackNo, null, null, null);
                }
                // Marked as submitted only after the result is written back to Source.
                order.IsSubmited = true;
                order.ErrorMessage = string.Empty;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared by all instances and overwritten on every GetPostAreaExcel call.
        /// </summary>
        static string dir = string.Empty;
        /// <summary>
        /// Builds the postcode workbook path inside the directory of the executing assembly.
        /// </summary>
        public static string GetPostAreaExcel()
        {
            dir = GetDirectoryName();
            string path = Path.Combine(dir, "QShi_Postcode.xls");    //邮编地区Excel地址
            return path;       
        }
        static string GetDirectoryName()
        {
            string name = Assembly.GetExecutingAssembly().Location;
            return Path.GetDirectoryName(name);
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="datas"></param>
        /// <returns> 有至少一个提交成功 </returns>
        internal bool Submit(NiumenLogisticsOrderLDO[] datas)
        {
            // Each order is tried independently: one failure records its own ErrorMessage and the
            // loop continues, and the result is true if any order succeeded.
            bool result = false;
            this.IsWaiting = true;
            this.WaitMessage = Lang.SubmittingOrder;
            foreach (var order in datas)
            {
                try
                {
                    if (submit(order))
                        result = true;
                }
                catch (Exception ex)
                {
                    order.ErrorMessage = ex.Message;
                }
            }
            this.IsWaiting = false;
            return result;
        }
    }
}
