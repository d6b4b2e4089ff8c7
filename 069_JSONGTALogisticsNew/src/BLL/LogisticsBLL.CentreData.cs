/*
 * Keeps the logistics centre's lists in memory as observable collections. Refresh loads each one
 * from its own JSON file, and the generic Read, Write, Upsert and Remove helpers rewrite them.
 * Every save or delete rewrites its file and then rereads every list, except the freight methods,
 * which reread only freights. These methods therefore replace the bound collections rather than
 * edit them, and the setters raise PropertyChanged. Carrier descriptions come from the SDK's
 * CompanyInfoConfig, and stored account configs become SDK auth info. A batch submit puts each
 * order's channel settings on it before SubmitOrder and reports progress through OnWaitMessage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Garnevex.Logistics.Sdk;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Model;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.API.Contract.Entity.Filter;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.Model.Print;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using LogisticsConfig = JSON.GTA.LogisticsNew.Model.LogisticsConfig;
using SdkAddressInfo = Garnevex.Logistics.Sdk.AddressInfo;

namespace JSON.GTA.LogisticsNew.BLL
{
    /// <summary>
    /// The logistics centre's data: channels, carrier accounts, addresses, label and stamp templates,
    /// freight templates and risk rates, each kept as a JSON file under the program's data folder
    /// (Logistics\*.json), and the batch submit through the carrier SDK.
    /// </summary>
    public partial class LogisticsBLL
    {
        /// <summary>Address of the vendor's channel map of a company ({0} API root, {1} company).</summary>
        private const string LogisticsChannelUrlFormat = "{0}logistics/channel/{1}.xml";

        /// <summary>
        /// Returns _current. The constructor is private, so no other class can create an instance.
        /// </summary>
        public static LogisticsBLL CreateInstance()
        {
            return _current;
        }

        private LogisticsBLL()
        {
            // Construction loads every list from disk, so the list properties are set as soon as
            // the instance exists.
            this.Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Folder of the centre's data files; tests may point it elsewhere.</summary>
        public static string DataFolder { get; set; }

        private static string FileOf(string name)
        {
            // DataFolder wins when it is set. Otherwise the Logistics folder under
            // AppUtility.DataPath is used, or under the base directory when that is null. The
            // folder is created on each call, which does nothing when it already exists.
            var folder = DataFolder ?? Path.Combine(AppUtility.DataPath ?? AppDomain.CurrentDomain.BaseDirectory, "Logistics");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name + ".json");
        }

        private static List<T> Read<T>(string name)
        {
            var file = FileOf(name);
            if (!File.Exists(file))
                return new List<T>();
            // A missing file gives an empty list, and so does a file holding JSON null.
            return JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(file)) ?? new List<T>();
        }

        private static void Write<T>(string name, IEnumerable<T> items)
        {
            // The whole list is rewritten each time, indented.
            File.WriteAllText(FileOf(name), JsonConvert.SerializeObject(items.ToList(), Formatting.Indented));
        }

        /// <summary>Saves an item: a new one (SeqId 0) gets the next number, an existing one is replaced.</summary>
        private static List<T> Upsert<T>(string name, T item, Func<T, int> getId, Action<T, int> setId)
        {
            var items = Read<T>(name);
            var id = getId(item);
            // Example: with ids 1, 2 and 5 on file, a new item gets 6; on an empty file it gets 1.
            // An item with an id above zero replaces any entry with that id and is appended, so it
            // moves to the end of the file. A positive id not on file is simply added.
            if (id <= 0)
            {
                setId(item, items.Count == 0 ? 1 : items.Max(getId) + 1);
            }
            else
            {
                items.RemoveAll(s => getId(s) == id);
            }
            items.Add(item);
            Write(name, items);
            return items;
        }

        private static bool Remove<T>(string name, int id, Func<T, int> getId)
        {
            var items = Read<T>(name);
            // The file is written back even when nothing matched; the result tells whether
            // anything was removed.
            var removed = items.RemoveAll(s => getId(s) == id) > 0;
            Write(name, items);
            return removed;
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

        /// <summary>Progress of a batch submit, in percent.</summary>
        public Action<double> OnWaitMessage { get; set; }

        private ObservableCollection<LogisticsManager> _logisticsDatas;
        /// <summary>Every channel set up in the centre.</summary>
        public ObservableCollection<LogisticsManager> LogisticsDatas
        {
            get { return _logisticsDatas; }
            set
            {
                _logisticsDatas = value;
                this.OnPropertyChanged("LogisticsDatas");
                // The two lists below are read from LogisticsDatas, so their change is announced
                // together with it.
                this.OnPropertyChanged("LogistcsManagers");
                this.OnPropertyChanged("EnableLogistcsManagers");
            }
        }

        /// <summary>The channel list of the channel window.</summary>
        public ObservableCollection<LogisticsManager> LogistcsManagers
        {
            get { return this.LogisticsDatas; }
        }

        /// <summary>The enabled channels, offered to orders, rules and mappings.</summary>
        public ObservableCollection<LogisticsManager> EnableLogistcsManagers
        {
            // A new collection is built on every read, holding only channels with IsEnable set;
            // adding to it does not add a channel.
            get { return new ObservableCollection<LogisticsManager>(this.LogisticsDatas.Where(s => s.IsEnable)); }
        }

        /// <summary>The account's AliExpress logistics ways, the choices of the Taobao delivery mapping, after GetAliLgoisticsWays.</summary>
        public List<MemberAliLogisticsWay> AliLogisticsWays { get; private set; }

        public void GetAliLgoisticsWays()
        {
            // Taken from the online account; with no account or no ways the list is empty, never
            // null.
            this.AliLogisticsWays = AppContext.OnlineAccount?.AliLogisticsWays ?? new List<MemberAliLogisticsWay>();
        }

        private ObservableCollection<LogisticsCompanyAccount> _accounts;
        public ObservableCollection<LogisticsCompanyAccount> Accounts
        {
            get { return _accounts; }
            set { _accounts = value; this.OnPropertyChanged("Accounts"); }
        }

        private ObservableCollection<Addresser> _addressList;
        public ObservableCollection<Addresser> AddressList
        {
            get { return _addressList; }
            set { _addressList = value; this.OnPropertyChanged("AddressList"); }
        }

        private ObservableCollection<PrintTemplate> _printLabels;
        public ObservableCollection<PrintTemplate> PrintLabels
        {
            get { return _printLabels; }
            set { _printLabels = value; this.OnPropertyChanged("PrintLabels"); }
        }

        private ObservableCollection<PrintStamp> _printStamps;
        public ObservableCollection<PrintStamp> PrintStamps
        {
            get { return _printStamps; }
            set { _printStamps = value; this.OnPropertyChanged("PrintStamps"); }
        }

        private ObservableCollection<LogisticsFreightModel> _freights;
        public ObservableCollection<LogisticsFreightModel> Freights
        {
            get { return _freights; }
            set { _freights = value; this.OnPropertyChanged("Freights"); }
        }

        private ObservableCollection<LogisticsFreightModel> _freightsShow;
        /// <summary>The freight templates chosen for display in the channel window.</summary>
        public ObservableCollection<LogisticsFreightModel> FreightsShow
        {
            get { return _freightsShow; }
            set { _freightsShow = value; this.OnPropertyChanged("FreightsShow"); }
        }

        private List<LogisticsRiskRate> _riskRates;
        public List<LogisticsRiskRate> RiskRates
        {
            // Loaded from RiskRates.json on first read; GetRiskRates fills the field itself
            // through the setter.
            get { return _riskRates ?? (_riskRates = this.GetRiskRates()); }
            set { _riskRates = value; this.OnPropertyChanged("RiskRates"); }
        }

        /// <summary>Carriers that forward orders to a forecast (pre-advice) company, by name.</summary>
        public Dictionary<LogisticsCompanyEnum, string> ForecastCompanys
        {
            get
            {
                // Keeps companies with at least one channel that supports the forecast; each value
                // is the company's description text.
                return CompanyInfoConfig.GetLogisticsList()
                    .Where(s => s.Channels != null && s.Channels.Any(c => c.IsSupportLogisticsForecast))
                    .ToDictionary(s => s.Code, s => DisplayHelper.GetDescription(s.Code));
            }
        }

        /// <summary>Overseas-warehouse carriers, whose orders send the warehouse SKU paired with the store SKU.</summary>
        public List<LogisticsCompanyEnum> OverseasCompanys
        {
            get
            {
                // A company counts when any of its channels has the ProductType "Overseas".
                return CompanyInfoConfig.GetLogisticsList()
                    .Where(s => s.Channels != null && s.Channels.Any(c => c.Details != null && c.Details.ProductType == "Overseas"))
                    .Select(s => s.Code).ToList();
            }
        }

        /// <summary>Reads every list again from its file.</summary>
        public void Refresh()
        {
            var accounts = Read<LogisticsCompanyAccount>("Accounts");
            var channels = Read<LogisticsManager>("Channels");
            foreach (var channel in channels)
            {
                // Channels are joined to accounts by LogisticsAccountId on each load. Example: id
                // 3 gets the account with SeqId 3, or null when none has it. The company name is
                // also filled in here.
                channel.Account = accounts.FirstOrDefault(s => s.SeqId == channel.LogisticsAccountId);
                channel.CompanyName = DisplayHelper.GetDescription((LogisticsCompanyEnum)channel.LogisticsCompany);
            }
            this.Accounts = new ObservableCollection<LogisticsCompanyAccount>(accounts);
            this.LogisticsDatas = new ObservableCollection<LogisticsManager>(channels);
            this.AddressList = new ObservableCollection<Addresser>(Read<Addresser>("Addresses"));
            this.PrintLabels = new ObservableCollection<PrintTemplate>(Read<PrintTemplate>("Labels"));
            this.PrintStamps = new ObservableCollection<PrintStamp>(Read<PrintStamp>("Stamps"));
            this.Freights = new ObservableCollection<LogisticsFreightModel>(this.GetFreights(true));
            // FreightsShow starts out as the very same collection as Freights.
            this.FreightsShow = this.Freights;
        }

        /// <summary>Every carrier the SDK offers.</summary>
        public List<LogisticsCompany> GetAllLogisticsCompany()
        {
            return CompanyInfoConfig.GetLogisticsList()
                .Select(s => new LogisticsCompany { CompanyEnum = s.Code, Title = DisplayHelper.GetDescription(s.Code) })
                .ToList();
        }

        /// <summary>A carrier's channels and its submit, print, account and address settings, as the SDK describes them.</summary>
        public ChannelConfigInfo GetLogistics(LogisticsCompanyEnum company)
        {
            var info = new ChannelConfigInfo { LogisticsSystem = company };
            var companyInfo = CompanyInfoConfig.GetLogisticsList().FirstOrDefault(s => s.Code == company);
            // An unknown company gives an info with only LogisticsSystem set and every list empty.
            if (companyInfo == null)
                return info;
            var all = (companyInfo.AllConfig ?? new JsonConfigMap[0]).ToList();
            // Authorization fields come from their own list. Submit and print fields are split by
            // group out of AllConfig, and fields of any other group are left out.
            info.AuthorizationConfig.AddRange((companyInfo.AuthorizationConfig ?? new JsonConfigMap[0]).Select(ToConfig));
            info.SubmitConfig.AddRange(all.Where(s => s.Group == LpsConfigGroupEnum.Submit).Select(ToConfig));
            info.PrintConfig.AddRange(all.Where(s => s.Group == LpsConfigGroupEnum.Print).Select(ToConfig));
            foreach (var channel in companyInfo.Channels ?? new JsonChannel[0])
            {
                // Title2 joins the title and the code; for example, title Express with code EX
                // gives Express(EX).
                info.LogisticsChannels.Add(new LogisticsChannel { Code = channel.Code, Title = channel.Title, Title2 = channel.Title + "(" + channel.Code + ")", Address = channel.Address });
            }
            // Address settings are read only when the SDK entry is a LogisticsCompanyInfo.
            // IsShowAddress is then true when it lists any setting.
            var addressConfigs = (companyInfo as LogisticsCompanyInfo)?.AddressConfig;
            if (addressConfigs != null)
            {
                info.AddressConfigs.AddRange(addressConfigs.Select(s => new AddressConfig { Name = s.Name, Type = s.Type }));
                info.IsShowAddress = addressConfigs.Any();
            }
            return info;
        }

        /// <summary>An SDK config field as an editable item of the matching kind.</summary>
        private static LogisticsChannelConfigBase ToConfig(JsonConfigMap map)
        {
            // Date and address fields get their own types. Every other display type becomes a
            // value field whose type has the same enum number, carrying the options (none when
            // null) and the default value.
            switch (map.DisplayType)
            {
                case LpsConfigDisplayTypeEnum.Date:
                    return new ConfigForDate(map.Code, map.Title, map.IsRequired);
                case LpsConfigDisplayTypeEnum.Address:
                    return new ConfigForAddress(map.Code, map.Title, map.IsRequired);
                default:
                    return new ConfigForValue(map.Code, map.Title, map.IsRequired, (ConfigDisplayType)(int)map.DisplayType,
                        (map.Options ?? new JsonConfigMapOption[0]).Select(o => new LogisticsConfig { Code = o.Code, Title = o.Title }).ToList(), map.Value);
            }
        }

        /// <summary>
        /// The carriers AliExpress online delivery hands parcels to, asked through the first authorised
        /// Taobao shop (the shops the channel window reads seller addresses from); empty without one.
        /// </summary>
        public List<Entity.AliWarehouse.LogisticsCarrierModel> GetLogisticsCarriers()
        {
            // When there are no associated shops or no authorised Taobao shop, an empty list comes
            // back without calling the API.
            var shop = AppContext.AssociatedShops?.FirstOrDefault(s => s.ShopType == API.Contract.ShopType.Taobao && s.Authrized);
            return shop == null ? new List<Entity.AliWarehouse.LogisticsCarrierModel>() : new LogisticsAPI.SmtLogisticsAPI().GetLogisticsCarriers(shop);
        }

        /// <summary>The shop's seller addresses (sender, pickup, return) on AliExpress online delivery.</summary>
        public Entity.Warehouse.WarehouseAddressInfo GetLogisticsSellerAddresses(OnlineShop shop)
        {
            return new LogisticsAPI.SmtLogisticsAPI().GetLogisticsSellerAddresses(shop);
        }

        /// <summary>The carrier's channels asked of the carrier itself with the given account.</summary>
        public List<LogisticsChannel> GetLogisticsChannel(LogisticsCompanyEnum company, LogisticsCompanyAccount account)
        {
            // The account's stored configs become the SDK auth info, and FromGta is set on every
            // such call.
            var service = new LogisticsService(new LogisticsAuthInfo { LogisticsCompany = company, AuthInfo = AuthInfoOf(account), FromGta = true });
            return service.GetLogisticsChannels().Select(s => new LogisticsChannel { Code = s.Code, Title = s.Title }).ToList();
        }

        private static List<ConfigInfo> AuthInfoOf(LogisticsCompanyAccount account)
        {
            // A null account or a blank AccountInfo sends no auth values. Otherwise AccountInfo is
            // a JSON array of code and value pairs, and each pair becomes one ConfigInfo.
            var configs = account == null || string.IsNullOrWhiteSpace(account.AccountInfo)
                ? new LogisticsConfig[0]
                : JsonConvert.DeserializeObject<LogisticsConfig[]>(account.AccountInfo);
            return configs.Select(s => new ConfigInfo { Identity = s.Code, ConfigValue = s.Value }).ToList();
        }

        /// <summary>
        /// Submits the orders one after another (each through SubmitOrder), reporting progress in percent.
        /// </summary>
        public void Submit(NewLogisticsOrderInfo[] datas, LogisticsCompanyEnum company)
        {
            for (var i = 0; i < datas.Length; i++)
            {
                this.SubmitOrder(datas[i], company);
                // Progress is reported after each order. Example: with 4 orders the reports are
                // 25, 50, 75 and 100. An empty array reports nothing.
                this.OnWaitMessage?.Invoke((i + 1) * 100d / datas.Length);
            }
        }

        /// <summary>
        /// Submits orders each through the channel chosen for it (LogisticsServiceId): the channel's
        /// carrier, channel code, configs, addresses and account go on the order, then SubmitOrder sends it.
        /// </summary>
        public void Submit(LogisticsOrderInfo[] datas)
        {
            for (var i = 0; i < datas.Length; i++)
            {
                // Only a NewLogisticsOrderInfo can be sent. Another kind of order, or a
                // LogisticsServiceId that matches no channel, marks the order failed with a
                // message and moves on without a progress report.
                var order = datas[i] as NewLogisticsOrderInfo;
                var channel = this.LogisticsDatas.FirstOrDefaultForThread(c => c.SeqId == datas[i].LogisticsServiceId);
                if (order == null || channel == null)
                {
                    datas[i].SubmitStatus = WarehouseSubmitStatus.SubmitFailure;
                    datas[i].Message = "当前选择的渠道配置未找到，请重新选择渠道！";
                    continue;
                }
                // The channel's code, name and account id replace whatever the order held.
                order.SelectChannelCode = channel.LogisticsChannelId;
                order.SelectChannel = new LogisticsChannel { Code = channel.LogisticsChannelId, Title = channel.LogisticsChannelName };
                order.SelectAccountId = channel.LogisticsAccountId;
                // Submit configs and addresses are replaced only when the channel stores some;
                // otherwise the order keeps its own.
                if (!string.IsNullOrWhiteSpace(channel.LogisticsConfiguration))
                    order.SubmitConfig = new ReadOnlyCollection<LogisticsConfig>(JsonConvert.DeserializeObject<LogisticsConfig[]>(channel.LogisticsConfiguration));
                if (!string.IsNullOrWhiteSpace(channel.AddressConfig))
                    order.AddressConfigs = JsonConvert.DeserializeObject<Model.AddressInfo[]>(channel.AddressConfig)
                        .Select(a => new AddressConfig { Name = a.Name, Type = a.Type, AddressId = a.AddressId }).ToList();
                // The carrier is taken from each order's channel, so one batch can go to several
                // carriers.
                this.SubmitOrder(order, (LogisticsCompanyEnum)channel.LogisticsCompany);
                this.OnWaitMessage?.Invoke((i + 1) * 100d / datas.Length);
            }
        }

        /// <summary>The stored address with this id as the SDK's address; null when there is none.</summary>
        private SdkAddressInfo setAddressInfo(int addressId)
        {
            // Returns null when no stored address has this id; the numeric AddressId becomes text
            // for the SDK.
            var address = this.AddressList.FirstOrDefaultForThread(s => s.AddressId == addressId);
            if (address == null)
                return null;
            return new SdkAddressInfo
            {
                AddressId = address.AddressId.ToString(),
                CompanyName = address.Company,
                Name = address.Name,
                CountryCode = address.Country,
                Province = address.Province,
                City = address.City,
                County = address.County,
                StreetAddress = address.Street,
                PostCode = address.Zip,
                Tel = address.Tel,
                Phone = address.Mobile,
                Email = address.Email
            };
        }

        /// <summary>
        /// Fetches one order's label through its channel and writes it as a PDF file
        /// (Temp_Pdfs\&lt;package&gt;.pdf); the file's path becomes the order's PrintUrl.
        /// </summary>
        public void PrintSingLabels(PrintManagerModel model, PrintSettingModel setting, int index, DateTime now)
        {
            try
            {
                var channel = this.LogisticsDatas.FirstOrDefaultForThread(s => s.SeqId == model.LogisticsServiceId);
                // The channel is found by the order's LogisticsServiceId and is null when none
                // matches.
                var bytes = this.getPrintByte(model, channel);
                // An empty or null answer marks the order failed without writing a file.
                if (bytes == null || bytes.Length == 0)
                {
                    model.PrintStatus = PrintStatusEnum.PrintFail;
                    model.Message = "未获取到面单";
                    return;
                }
                // Without AppUtility.Temp_Pdfs the system temp folder is used; the folder is
                // created when missing.
                var folder = AppUtility.Temp_Pdfs ?? Path.GetTempPath();
                Directory.CreateDirectory(folder);
                // The file is named by package id, or by the index when that is null; an existing
                // file of that name is overwritten.
                var file = Path.Combine(folder, (model.PackageId ?? index.ToString()) + ".pdf");
                File.WriteAllBytes(file, bytes);
                model.PrintUrl = file;
                model.PrintTime = now;
            }
            catch (Exception ex)
            {
                // Any exception is kept on the order rather than thrown, so the call itself does
                // not throw.
                model.PrintStatus = PrintStatusEnum.PrintFail;
                model.Message = ex.Message;
            }
        }

        public bool SaveAccount(LogisticsCompanyEnum company, LogisticsCompanyAccount account)
        {
            // The company is stamped on the account before the default check compares against it.
            account.LogisticsCompanyId = (int)company;
            var accounts = Read<LogisticsCompanyAccount>("Accounts");
            // The first account of a company is its default one.
            if (account.SeqId <= 0 && !accounts.Any(s => s.LogisticsCompanyId == account.LogisticsCompanyId))
                account.IsDefault = true;
            // Upsert rereads the file itself, and then Refresh rebuilds every list.
            Upsert("Accounts", account, s => s.SeqId, (s, id) => s.SeqId = id);
            this.Refresh();
            return true;
        }

        public bool DeleteAccount(int id)
        {
            var removed = Remove<LogisticsCompanyAccount>("Accounts", id, s => s.SeqId);
            this.Refresh();
            return removed;
        }

        public bool SaveOrUpdateLogisticsConfig(LogisticsManager info)
        {
            // The joined account object is cleared so it is not written with the channel; Refresh
            // joins it again by id.
            info.Account = null;
            Upsert("Channels", info, s => s.SeqId, (s, id) => s.SeqId = id);
            this.Refresh();
            return true;
        }

        public bool DeleteLogistics(int id)
        {
            var removed = Remove<LogisticsManager>("Channels", id, s => s.SeqId);
            this.Refresh();
            return removed;
        }

        public bool SetLogisticsIsEnable(int id, bool isEnable)
        {
            var channels = Read<LogisticsManager>("Channels");
            var channel = channels.FirstOrDefault(s => s.SeqId == id);
            // An unknown id returns false without writing or refreshing.
            if (channel == null)
                return false;
            channel.IsEnable = isEnable;
            Write("Channels", channels);
            this.Refresh();
            return true;
        }

        public bool SaveOrUpdateAddress(Addresser address)
        {
            // Addresses are numbered by AddressId rather than SeqId.
            Upsert("Addresses", address, s => s.AddressId, (s, id) => s.AddressId = id);
            this.Refresh();
            return true;
        }

        public bool DeleteAddress(int addressId)
        {
            var removed = Remove<Addresser>("Addresses", addressId, s => s.AddressId);
            this.Refresh();
            return removed;
        }

        public bool SaveLabel(PrintTemplate label)
        {
            Upsert("Labels", label, s => s.SeqId, (s, id) => s.SeqId = id);
            this.Refresh();
            return true;
        }

        public bool DeleteLabels(int id)
        {
            var removed = Remove<PrintTemplate>("Labels", id, s => s.SeqId);
            this.Refresh();
            return removed;
        }

        public bool SaveStamp(PrintStamp stamp)
        {
            Upsert("Stamps", stamp, s => s.SeqId, (s, id) => s.SeqId = id);
            this.Refresh();
            return true;
        }

        public bool DeleteStamp(int id)
        {
            var removed = Remove<PrintStamp>("Stamps", id, s => s.SeqId);
            this.Refresh();
            return removed;
        }

        public List<LogisticsFreightModel> GetFreights(bool withItems)
        {
            var freights = Read<LogisticsFreightModel>("Freights");
            // Without items, each freshly read template's LogisticsFreightItems is set to null;
            // the file itself is untouched.
            if (!withItems)
                freights.ForEach(s => s.LogisticsFreightItems = null);
            return freights;
        }

        public bool SaveFreightData(LogisticsFreightModel freight)
        {
            // A template saved here is the member's own, which the member may edit (MemberId 0 is a shared one).
            freight.MemberId = AppContext.AccountId;
            // Upsert assigns the id. After that only the freight list is reread, and the other
            // lists stay as they are.
            Upsert("Freights", freight, s => s.SeqId, (s, id) => s.SeqId = id);
            this.Freights = new ObservableCollection<LogisticsFreightModel>(this.GetFreights(true));
            return true;
        }

        public bool DeleteFreight(int id)
        {
            var removed = Remove<LogisticsFreightModel>("Freights", id, s => s.SeqId);
            this.Freights = new ObservableCollection<LogisticsFreightModel>(this.GetFreights(true));
            return removed;
        }

        /// <summary>Reads the freight templates again (the freight window's refresh).</summary>
        public void UpdateTimeDownload()
        {
            this.Freights = new ObservableCollection<LogisticsFreightModel>(this.GetFreights(true));
        }

        /// <summary>The insurance rates by country and risk level (Logistics\RiskRates.json).</summary>
        public List<LogisticsRiskRate> GetRiskRates()
        {
            // Also stores the result in RiskRates, which raises PropertyChanged.
            return this.RiskRates = Read<LogisticsRiskRate>("RiskRates");
        }

        /// <summary>
        /// The countries, from the program's country table (isChild false), or the regions under the
        /// region with this id (Logistics\Regions.json: provinces, cities and counties).
        /// </summary>
        public Regions[] GetRegionsById(int id, bool isChild)
        {
            // Countries are numbered by their position, so the third one in the table gets Id 3.
            // Children are the Regions.json entries whose ParentId equals id, and the result is
            // empty when that file is missing.
            return isChild
                ? Read<Regions>("Regions").Where(s => s.ParentId == id).ToArray()
                : CountryCodeBll.EnsureInstance().CountryCodes.Select((c, i) => new Regions { Id = i + 1, Code = c.Code, NameCn = c.CnName, NameEn = c.EnName }).ToArray();
        }
    }
}
