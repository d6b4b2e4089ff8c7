/*
 * Holds one trade order's logistics submission data for data binding: the receiver, the chosen
 * service, the declared products, the insurance options and the submit state. Setting
 * LogisticsServiceId runs LogisticsServiceConvert, which reads the enabled manager entry for that
 * id and fills IsShow, IsTheReverse, the undeliverable decision, IsInsure, the upgrade agreement,
 * Insurancelimit and IsDestruction. That method reads Receiver, Insurance and RiskRate at that
 * moment, so those need values first. Changes to Insurance or to the agreement recompute Estimate
 * through calculate. DeclareProducts is watched so its summed weight, count and amount rebind, and
 * IDataErrorInfo checks Insurance against a minimum.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BasicLibrary;
using Garnevex.Logistics.Sdk.Common;
using Newtonsoft.Json;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.Utilities;
using JSON.GTA.API.Contract.Entity.Filter;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.Entity;

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// 贸易单
    /// </summary>
    public class LogisticsOrderInfo : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// 支持销毁处理的物流服务名
        /// </summary>
        public static string[] ServiceName = { "无忧物流-标准", "新加坡邮政挂号小包" };
        /// <summary>
        /// 发生修改,通知
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 属性变更事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are kept in _propertyChanged, which stays null until the first subscriber
            // arrives; OnPropertyChanged checks for that before invoking.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// 修改地址标识，以区分 1688 已发货情况下能否编辑
        /// </summary>
        private bool _isEditorConsignee;

        /// <summary>
        /// 是否可编辑收件人地址[地址修改后发生变更]
        /// </summary>
        public bool IsEditorConsignee
        {
            get { return _isEditorConsignee; }
            set
            {
                // Properties with a backing field raise PropertyChanged only when the new value
                // differs, so assigning the same value again is silent. Auto-properties such as
                // Source, Shop, HasSend and SendTime raise nothing at all.
                if (_isEditorConsignee != value)
                {
                    _isEditorConsignee = value;
                    OnPropertyChanged("IsEditorConsignee");
                }
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        private int _index;
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                    OnPropertyChanged("Index");
                }
            }
        }

        /// <summary>
        /// 数据源（物流的数据源）
        /// </summary>
        public object Source { get; set; }

        /// <summary>
        /// A new order starts with one package.
        /// </summary>
        private int _packageNum = 1;
        /// <summary>
        /// 包裹数量
        /// </summary>
        public int PackageNum
        {
            get { return _packageNum; }
            set
            {
                if (_packageNum != value)
                {
                    _packageNum = value;
                    OnPropertyChanged("PackageNum");
                }
            }
        }

        /// <summary>
        /// 物流包裹Id
        /// </summary>
        public string PackageId { get; set; }

        private string _trackingNo;
        /// <summary>
        /// 外单单号，用于更新外单的极速库ID、外单ID和物流单号等信息
        /// </summary>
        public string TrackingNo
        {
            get { return _trackingNo; }
            set
            {
                if (_trackingNo != value)
                {
                    _trackingNo = value;
                    OnPropertyChanged("TrackingNo");
                }
            }
        }

        /// <summary>
        /// 店铺信息
        /// </summary>
        public OnlineShop Shop { get; set; }

        /// <summary>
        /// 买家物流服务Id
        /// </summary>
        public string BuyerLogisticsServiceId { get; set; }

        /// <summary>
        /// 买家所选择的物流渠道
        /// </summary>
        public List<string> BuyerSelectServiceCode { get; set; }

        /// <summary>
        /// 表示是否已发货
        /// </summary>
        public Boolean HasSend { get; set; }
        /// <summary>
        /// 买家物流服务名
        /// </summary>
        public string BuyerLogisticsServiceName { get; set; }

        /// <summary>
        /// 买家当时下单的交易号,外单的Id
        /// </summary>
        public long TradeOrderId { get; set; }

        /// <summary>
        /// 发货时间
        /// </summary>
        public DateTime? SendTime { get; set; }

        private int _logisticsServreId;
        /// <summary>
        /// 物流服务Id
        /// </summary>    
        public int LogisticsServiceId
        {
            get { return _logisticsServreId; }
            set
            {
                // The work below only runs when the id actually changes. Setting the same id again
                // does not re-run LogisticsServiceConvert, so the insurance fields stay as last
                // computed even if Insurance, RiskRate or Receiver have changed since.
                // LogisticsServiceName is raised as well because it is looked up from this id.
                if (_logisticsServreId != value)
                {
                    _logisticsServreId = value;
                    OnPropertyChanged("LogisticsServiceId");
                    OnPropertyChanged("LogisticsServiceName");
                    LogisticsServiceConvert(value);
                }
            }
        }

        /// <summary>The chosen channel's name (the submit window's 物流方式 column).</summary>
        public string LogisticsServiceName => LogisticsBLL.CreateInstance().LogisticsDatas.FirstOrDefaultForThread(s => s.SeqId == LogisticsServiceId)?.Name;

        /// <summary>
        /// 物流服务对应参数的自动匹配
        /// </summary>
        /// <param name="value"></param>
        public void LogisticsServiceConvert(int value)
        {
            if (value > 0)
            {
                // Only services whose enabled manager entry has LogisticsCompany LogisticAPIType.Warehouse get insurance,
                // undeliverable handling and destruction worked out; for any other service, or for
                // a value of zero or less, these fields keep what they held before.
                var current = LogisticsBLL.CreateInstance().EnableLogistcsManagers.FirstOrDefaultForThread(s => s.SeqId == value);
                // current is null when no enabled manager has this SeqId. The null-conditional
                // access then makes the comparison false, and the method returns without changing
                // anything.
                if (current?.LogisticsCompany == LogisticAPIType.Warehouse)
                {
                    #region IsInsure 是否保险
                    bool isshow;
                    bool istheReverse;
                    // The channel name, the current Insurance, the receiver's country and the
                    // fixed currency USD go in, and the two out values become IsShow and
                    // IsTheReverse. Receiver must already be set. If IsTheReverse turns false, its
                    // setter also clears IsAgreeUpgradeReverseParcelInsure.
                    AliInsureConfiguration.IsInsureConvert(out isshow, out istheReverse, current.LogisticsChannelName, Insurance, Receiver.Country, "USD");
                    IsShow = isshow;
                    IsTheReverse = istheReverse;
                    #endregion
                    #region 转换保险金额的类型
                    // LogisticsConfiguration is a JSON array of LogisticsConfig entries matched by
                    // Code. If it is blank, or has no undeliverableDecision entry,
                    // SelectUndeliverableDecision keeps its earlier value until the destruction
                    // check at the end of this method.
                    if (!string.IsNullOrWhiteSpace(current.LogisticsConfiguration))
                    {
                        var items = JsonConvert.DeserializeObject<LogisticsConfig[]>(current.LogisticsConfiguration);
                        var undeliverableDecision = items.FirstOrDefault(s => s.Code == "undeliverableDecision");
                        //自定义无法投递的金额
                        var insurancValue = items.FirstOrDefault(s => s.Code == "CustomUndeliverablePrice");
                        if (undeliverableDecision != null)
                        {
                            // Value "2" compares the insured amount with the
                            // "CustomUndeliverablePrice" entry, so that entry must exist whenever
                            // "2" is used. For example, with a limit of 100, an Insurance of 120
                            // gives Destruction (禁止投递) and 80 gives Sendback (可以投递).
                            if (undeliverableDecision.Value == "2")
                            {
                                // The test is strictly greater than, so an Insurance equal to the
                                // limit still gives Sendback.
                                if (Insurance > ConvertExt.ToDouble(insurancValue.Value, 0d))
                                {
                                    SelectUndeliverableDecision = UndeliverableDecision.Destruction;
                                }
                                else
                                {
                                    SelectUndeliverableDecision = UndeliverableDecision.Sendback;
                                }
                            }
                            else
                            {
                                // Any value other than "0" or "2" counts as Sendback (可以投递).
                                SelectUndeliverableDecision = undeliverableDecision.Value == "0" ? UndeliverableDecision.Destruction : UndeliverableDecision.Sendback;
                            }

                        }
                    }
                    #endregion
                    #region 保险计算

                    // Both flags are cleared before the risk lookup, so a service with no
                    // SmtInsureConfig, or an order without RiskRate, ends uninsured. Clearing
                    // IsInsure through its setter also clears IsEdit.
                    IsInsure = false;
                    IsAgreeUpgradeReverseParcelInsure = false;
                    if (!string.IsNullOrWhiteSpace(current.SmtInsureConfig))
                    {
                        // SmtInsureConfig is a JSON InsureInfo holding flags for each risk level
                        // plus optional custom price bounds and a limit.
                        var line = JsonConvert.DeserializeObject<InsureInfo>(current.SmtInsureConfig);

                        if (line != null && RiskRate != null)
                        {
                            // RiskRate.Level chooses one pair of flags. The risk flag turns
                            // IsInsure on, and the kickback flag turns the upgrade agreement on;
                            // the agreement's setter also forces IsInsure true and recomputes
                            // Estimate. A level other than High, Middle or Low leaves both off.
                            // For example, Middle with IsMiddleRisk true and IsMiddleKickback
                            // false gives insurance without the upgrade.
                            switch (RiskRate.Level)
                            {
                                case RiskType.High:
                                    if (line.IsHighRisk)
                                    {
                                        IsInsure = true;
                                    }
                                    if (line.IsHighKickback)
                                    {
                                        IsAgreeUpgradeReverseParcelInsure = true;
                                    }
                                    break;
                                case RiskType.Middle:
                                    if (line.IsMiddleRisk)
                                    {
                                        IsInsure = true;
                                    }
                                    if (line.IsMiddleKickback)
                                    {
                                        IsAgreeUpgradeReverseParcelInsure = true;
                                    }
                                    break;
                                case RiskType.Low:
                                    if (line.IsLowRisk)
                                    {
                                        IsInsure = true;
                                    }
                                    if (line.IsLowRiskKickback)
                                    {
                                        IsAgreeUpgradeReverseParcelInsure = true;
                                    }
                                    break;
                                default:
                                    break;
                            }


                            // In custom mode the amount must lie within MinRiskPrice and
                            // MaxRiskPrice inclusive, with 999999999 passed to ToDecimal for
                            // MaxRiskPrice. An amount outside that range switches both flags off
                            // again. For example, bounds of 10 to 500 and an Insurance of 600 turn
                            // insurance off.
                            if (line.IsCustom)
                            {
                                Insurancelimit = line.Insurancelimit;
                                var current_value = Convert.ToDecimal(Insurance);
                                if (current_value < line.MinRiskPrice || current_value > line.MaxRiskPrice.ToDecimal(999999999))
                                {
                                    IsInsure = false;
                                    IsAgreeUpgradeReverseParcelInsure = false;
                                }

                                // A positive limit below the amount caps Insurance at the limit,
                                // and the Insurance setter recomputes Estimate. For example, a
                                // limit of 300 and an Insurance of 450 give 300. The range check
                                // above has already run on the uncapped 450.
                                if (line.Insurancelimit != null && line.Insurancelimit > 0 && line.Insurancelimit < current_value)
                                {
                                    Insurance = ConvertExt.ToDouble(line.Insurancelimit).GetValueOrDefault();
                                }

                            }
                            else
                            {
                                // Outside custom mode no limit applies, so any earlier custom
                                // limit is cleared.
                                Insurancelimit = null;
                            }
                        }
                    }

                    #endregion
                    // Each non-matching name writes false before the next one is tried, and a
                    // match writes true and stops. IsDestruction therefore ends true exactly when
                    // some name in ServiceName is contained in the channel name.
                    foreach (var item in ServiceName)
                    {
                        if (current.LogisticsChannelName.Contains(item))
                        {
                            IsDestruction = true;
                            break;
                        }
                        IsDestruction = false;
                    }

                    // Services without destruction support are always forced back to Sendback (可以投递), which
                    // overrides the configured decision above.
                    if (!IsDestruction)
                    {
                        SelectUndeliverableDecision = UndeliverableDecision.Sendback;
                    }
                }
            }
        }

        private bool _isDestruction;
        /// <summary>
        /// 是否销毁
        /// </summary>
        public bool IsDestruction
        {
            get { return _isDestruction; }
            set
            {
                if (_isDestruction != value)
                {
                    _isDestruction = value;
                    OnPropertyChanged("IsDestruction");
                }
            }
        }

        private decimal? _insurancelimit;
        /// <summary>
        /// 保险金额上限
        /// </summary>
        public decimal? Insurancelimit
        {
            get { return _insurancelimit; }
            set
            {
                if (_insurancelimit != value)
                {
                    _insurancelimit = value;
                    OnPropertyChanged("Insurancelimit");
                }
            }
        }

        private Addresser _receiver;
        /// <summary>
        /// 收件人
        /// </summary>
        public Addresser Receiver
        {
            get { return _receiver; }
            set
            {
                if (_receiver != value)
                {
                    _receiver = value;
                    OnPropertyChanged("Receiver");
                }
            }
        }

        private AliOrder _payAmount;

        public AliOrder PayAmount
        {
            get { return _payAmount; }
            set
            {
                if (_payAmount != value)
                {
                    _payAmount = value;
                    OnPropertyChanged("PayAmount");

                }
            }
        }
        private string _remark;
        /// <summary>
        /// 业务备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set
            {
                if (_remark != value)
                {
                    _remark = value;
                    OnPropertyChanged("Remark");
                }
            }
        }

        private string _message;
        /// <summary>
        /// 备注
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        /// <summary>
        /// 提交状态
        /// </summary>
        private WarehouseSubmitStatus _submitStatus;

        /// <summary>
        /// 提交状态
        /// </summary>
        public WarehouseSubmitStatus SubmitStatus
        {
            get { return _submitStatus; }
            set
            {
                // Reaching SubmitSuccess sets CanSubmit false. Moving to any other status leaves
                // CanSubmit unchanged, so nothing here turns submission back on. CanSubmit is
                // announced on every status change.
                if (_submitStatus != value)
                {
                    _submitStatus = value;
                    if (this.SubmitStatus == WarehouseSubmitStatus.SubmitSuccess)
                    {
                        this.CanSubmit = false;
                    }
                    OnPropertyChanged("CanSubmit");
                    OnPropertyChanged("SubmitStatus");
                }
            }
        }

        /// <summary>
        /// 表示选中状态
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// 表示选中状态
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }



        private ObservableCollection<LogisticsOrderProduct> _declareProducts;

        /// <summary>
        /// 报关的产品
        /// </summary>
        public ObservableCollection<LogisticsOrderProduct> DeclareProducts
        {
            get { return _declareProducts; }
            set
            {
                // The new collection gets a CollectionChanged handler, and each item present now
                // gets a PropertyChanged handler, so edits, additions and removals all raise the
                // three totals. The value must not be null, because the loop enumerates it first.
                // Value_CollectionChanged attaches no handlers to the items it adds.
                if (_declareProducts != value)
                {
                    foreach (var item in value)
                    {
                        item.PropertyChanged += Item_PropertyChanged;
                    }
                    value.CollectionChanged += Value_CollectionChanged;
                    _declareProducts = value;
                    OnPropertyChanged("DeclareProducts");
                }
            }
        }

        /// <summary>
        /// Runs on any add, remove, replace, move or reset of DeclareProducts. It only re-announces
        /// the derived totals and does not read the change details.
        /// </summary>
        private void Value_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("DeclareWeigth");
            OnPropertyChanged("ProductNum");
            OnPropertyChanged("DeclareAmount");
        }

        /// <summary>
        /// Runs for any property change of a subscribed product, not only weight, count or amount,
        /// and re-announces all three totals.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("DeclareWeigth");
            OnPropertyChanged("ProductNum");
            OnPropertyChanged("DeclareAmount");
        }

        private double _declareWeigth;

        /// <summary>
        /// 申报重量
        /// </summary>
        public double DeclareWeigth
        {
            get
            {
                // Computed from DeclareProducts on every read as the sum of weight times count.
                // For example, two items at 0.3 kg and one at 0.5 kg give about 1.1 kg.
                return DeclareProducts.Sum(s => s.ProductWeight*s.ProductNum);
            }
            set
            {
                if (_declareWeigth != value)
                {
                    _declareWeigth = value;
                    OnPropertyChanged("DeclareWeigth");
                }
            }
        }

        private double _declareAmount;
        /// <summary>
        /// 申报金额
        /// </summary>
        public double DeclareAmount
        {
            get
            {
                // Sums each product's ProductDeclareTotalAmount and rounds to 2 decimals using
                // Math.Round's default to-even midpoint rule. For example, totals of 12.5 and
                // 7.499 give 20.0.
                return Math.Round(DeclareProducts.Sum(s => s.ProductDeclareTotalAmount), 2);
            }
            set
            {
                if (_declareAmount != value)
                {
                    _declareAmount = value;
                    OnPropertyChanged("DeclareAmount");
                }
            }
        }

        private int _productNum;
        /// <summary>
        /// 产品数量
        /// </summary>
        public int ProductNum
        {
            get
            {
                // Total units across all declared products; for example, counts of 2 and 3 give 5.
                return DeclareProducts.Sum(s => s.ProductNum);
            }
            set
            {
                if (_productNum != value)
                {
                    _productNum = value;
                    OnPropertyChanged("ProductNum");
                }
            }

        }

        private bool _submitted;
        /// <summary>
        /// 是否成功提交
        /// </summary>
        public bool Submitted
        {
            get { return _submitted; }
            set
            {
                if (_submitted != value)
                {
                    _submitted = value;
                    OnPropertyChanged("Submitted");
                }
            }
        }

        private bool _isShow;
        /// <summary>
        /// 表示是否显示保险的Tag
        /// </summary>
        public bool IsShow
        {
            // Only LogisticsServiceConvert assigns IsShow, and IsShow gates the minimum-amount
            // rule in the indexer below.
            get { return _isShow; }
            private set
            {
                if (_isShow != value)
                {
                    _isShow = value;
                    OnPropertyChanged("IsShow");
                }
            }
        }

        /// <summary>
        /// Submission starts out allowed, and SubmitStatus turns it off on success.
        /// </summary>
        private bool _canSubmit = true;
        public bool CanSubmit
        {
            get { return _canSubmit; }
            set
            {
                if (_canSubmit != value)
                {
                    _canSubmit = value;
                    OnPropertyChanged("CanSubmit");
                }
            }
        }
        public bool IsTheReverse
        {
            get
            {
                return _isTheReverse;
            }
            set
            {
                if (_isTheReverse != value)
                {
                    _isTheReverse = value;
                    OnPropertyChanged("IsTheReverse");
                    // Turning reverse off also withdraws the upgrade agreement, which recomputes
                    // Estimate at the plain rate.
                    if (!IsTheReverse)
                    {
                        IsAgreeUpgradeReverseParcelInsure = false;
                    }
                }
            }
        }

        private bool _isTheReverse;

        private double _oldInsurance;

        /// <summary>
        /// 保障金额以元为单位
        /// </summary>
        public double OldInsurance
        {
            get { return _oldInsurance; }
            set
            {
                if (_oldInsurance != value)
                {
                    _oldInsurance = value;
                    this.OnPropertyChanged("OldInsurance");
                    // Converts the amount from CurrencyCode into Insurance through RateHelper, and
                    // the Insurance setter then recomputes Estimate. CurrencyCode must be set
                    // before this, since changing CurrencyCode later does not convert again.
                    Insurance = RateHelper.Current.GetRateConverPrice(OldInsurance, CurrencyCode);
                }
            }
        }

        private double _insurance;
        /// <summary>
        /// 保障金额以美金为单位
        /// </summary>
        public double Insurance
        {
            get { return _insurance; }
            set
            {
                if (_insurance != value)
                {
                    _insurance = value;
                    OnPropertyChanged("Insurance");
                    // Every real change re-runs calculate. When RiskRate is null, Estimate stays
                    // as it was.
                    calculate();
                }
            }
        }
        private bool _isInsure;
        /// <summary>
        /// 是否保险
        /// </summary>
        public bool IsInsure
        {
            get
            {
                return _isInsure;
            }
            set
            {
                if (_isInsure != value)
                {
                    _isInsure = value;
                    OnPropertyChanged("IsInsure");
                    // Turning insurance off cascades, clearing both the upgrade agreement and
                    // IsEdit.
                    if (!IsInsure)
                    {
                        IsAgreeUpgradeReverseParcelInsure = false;
                        this.IsEdit = false;
                    }
                }
            }
        }
        private bool _isAgreeUpgradeReverseParcelInsure;
        /// <summary>
        /// 是否同意升级不可投递保障
        /// </summary>
        public bool IsAgreeUpgradeReverseParcelInsure
        {
            get
            {
                return _isAgreeUpgradeReverseParcelInsure;
            }
            set
            {
                if (_isAgreeUpgradeReverseParcelInsure != value)
                {
                    _isAgreeUpgradeReverseParcelInsure = value;
                    OnPropertyChanged("IsAgreeUpgradeReverseParcelInsure");
                    // Estimate is recomputed before IsInsure is forced on. IsInsure's setter
                    // clears the agreement when insurance goes off, so together the two setters
                    // keep the agreement from being true without insurance.
                    calculate();
                    if (IsAgreeUpgradeReverseParcelInsure)
                    {
                        IsInsure = true;
                    }
                }
            }
        }


        private string _currencyCode;
        /// <summary>
        /// 保险币制单位
        /// </summary>
        public string CurrencyCode
        {
            get { return _currencyCode; }
            set
            {
                if (_currencyCode != value)
                {
                    _currencyCode = value;
                    OnPropertyChanged("CurrencyCode");
                }
            }
        }


        private string _internalTrackNo;
        /// <summary>
        /// Internal Tracking No
        /// </summary>
        public string InternalTrackNo
        {
            get { return _internalTrackNo; }
            set
            {
                if (_internalTrackNo != value)
                {
                    _internalTrackNo = value;
                    OnPropertyChanged("InternalTrackNo");
                }
            }
        }

        /// <summary>
        /// Starts at -1 rather than 0.
        /// </summary>
        private long _domesticLogisticsCompanyId = -1;
        /// <summary>
        /// 国内物流公司ID
        /// </summary>
        public long DomesticLogisticsCompanyId
        {
            get { return _domesticLogisticsCompanyId; }
            set
            {
                if (_domesticLogisticsCompanyId != value)
                {
                    _domesticLogisticsCompanyId = value;
                    OnPropertyChanged("DomesticLogisticsCompanyId");
                }
            }
        }


        private string _domesticLogisticsCompany;
        /// <summary>
        /// 国内物流公司
        /// </summary>
        public string DomesticLogisticsCompany
        {
            get { return _domesticLogisticsCompany; }
            set
            {
                if (_domesticLogisticsCompany != value)
                {
                    _domesticLogisticsCompany = value;
                    OnPropertyChanged("DomesticLogisticsCompany");
                }
            }
        }


        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string _domesticTrackingNo = "";

        /// <summary>
        /// 国内物流单号
        /// </summary>
        public string DomesticTrackingNo
        {
            get { return _domesticTrackingNo; }
            set
            {
                if (_domesticTrackingNo != value)
                {
                    _domesticTrackingNo = value;
                    OnPropertyChanged("DomesticTrackingNo");
                }
            }
        }

        private MarkCollection _systemMarks;

        /// <summary>
        /// New orders default to Sendback; LogisticsServiceConvert may replace this for warehouse
        /// services.
        /// </summary>
        private UndeliverableDecision _selectUndeliverableDecision = UndeliverableDecision.Sendback;

        /// <summary>
        /// 无法投递时的处理方式
        /// </summary>
        public UndeliverableDecision SelectUndeliverableDecision
        {
            get
            {
                return _selectUndeliverableDecision;
            }
            set
            {
                if (_selectUndeliverableDecision != value)
                {
                    _selectUndeliverableDecision = value;
                    OnPropertyChanged("SelectUndeliverableDecision");
                }
            }
        }

        /// <summary>
        /// 系统标记集合
        /// </summary>
        public MarkCollection SystemMarks
        {
            get
            {
                return _systemMarks;
            }
            set
            {
                if (_systemMarks != value)
                {
                    _systemMarks = value;
                    OnPropertyChanged("SystemMarks");
                }
            }
        }

        /// <summary>
        /// 风险值
        /// </summary>
        public string Hint { get; set; }

        /// <summary>
        /// Estimate is the insurance premium in CNY, rounded half away from zero to 2 decimals.
        /// With no RiskRate, it is left unchanged.
        /// </summary>
        private void calculate()
        {
            // weight is the percent divisor in the plain branch, while the upgrade branch divides
            // by a literal 100, so both branches treat rates as percentages. The upgrade branch
            // needs IsTheReverse, the agreement and RiskRate; any other non-null RiskRate takes
            // the plain branch. For example, 200 USD at a Rate of 1.5 gives 3 USD before
            // conversion to CNY.
            int weight = 100;
            //同意风助手
            if ((IsTheReverse) && (IsAgreeUpgradeReverseParcelInsure) && RiskRate != null)
            {
                // In the upgrade case, Rate plus Kickback is used as a percentage. For example,
                // 100 USD at 1.5 + 0.5 gives 2 USD, which is then converted to CNY.
                Estimate = Convert.ToDouble(Math.Round(RateHelper.Current.GetRateConverPrice((double)(Convert.ToDecimal(this.Insurance) * ((RiskRate.Rate + RiskRate.Kickback) / 100)), "USD", "CNY", false), 2, MidpointRounding.AwayFromZero));
            }
            else if (RiskRate != null)
            {
                //不同意风助手
                Estimate = Convert.ToDouble(Math.Round(RateHelper.Current.GetRateConverPrice((double)(Convert.ToDecimal(this.Insurance) * (RiskRate.Rate / weight)), "USD", "CNY", false), 2, MidpointRounding.AwayFromZero));
            }
        }

        private double _estimate;
        /// <summary>
        /// 保险的预估计
        /// </summary>
        public double Estimate
        {
            get { return _estimate; }
            set
            {
                if (_estimate != value)
                {
                    _estimate = value;
                    OnPropertyChanged("Estimate");
                }
            }
        }

        private LogisticsRiskRate _riskRate;

        /// <summary>
        /// 风险费率
        /// </summary>
        public LogisticsRiskRate RiskRate
        {
            get
            {
                return _riskRate;
            }
            set
            {
                // Assigning RiskRate does not recompute Estimate. The new rate applies at the next
                // change to Insurance or to the agreement, or when LogisticsServiceConvert next
                // runs.
                if (_riskRate != value)
                {
                    _riskRate = value;
                    OnPropertyChanged("RiskRate");
                }
            }
        }
        private bool _isEdit;

        /// <summary>
        /// 可编辑
        /// </summary>
        public bool IsEdit
        {
            get
            {
                return _isEdit;
            }
            set
            {
                if (_isEdit != value)
                {
                    _isEdit = value;
                    OnPropertyChanged("IsEdit");
                }
            }
        }
        private string _taxId;

        /// <summary>
        /// 税号。巴西
        /// </summary>
        public string TaxId
        {
            get
            {
                return _taxId;
            }
            set
            {
                if (_taxId != value)
                {
                    _taxId = value;
                    OnPropertyChanged("TaxId");
                }
            }
        }

        private string _iOSSTax;
        /// <summary>
        /// IOSS税号  欧盟
        /// </summary>
        public string IOSSTax
        {
            get
            {
                return _iOSSTax;
            }
            set
            {
                if (_iOSSTax != value)
                {
                    _iOSSTax = value;
                    OnPropertyChanged("IOSSTax");
                }
            }
        }


        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public OrderMarkType OrderMarkType { get; private set; }

        /// <summary>
        /// 揽收物流下单回执解析结果
        /// </summary>
        public LogisticsSubmitResult Result { get; set; }

        /// <summary>
        /// 触发属性通知
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Handlers run synchronously on the thread that set the property.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 初始化一个<see cref="LogisticsOrderInfo"/>类型的新实例
        /// </summary>
        public LogisticsOrderInfo(OnlineShop shop, string buyerLogisticsServiceCode, string buyerLogisticsServiceName, OrderMarkType type)
        {
            // Only the shop, the buyer service code and name, and the mark type are set here.
            // DeclareProducts stays null until assigned, and the weight, count and amount getters
            // read it.
            this.Shop = shop;
            this.BuyerLogisticsServiceId = buyerLogisticsServiceCode;
            this.BuyerLogisticsServiceName = buyerLogisticsServiceName;
            this.OrderMarkType = type;
        }


        #region 错误提示绑定
        public string Error
        {
            get
            {
                // Joins the per-column messages with newlines and skips blank ones. Insurance is
                // the only column checked, so the result is either empty or a single message.
                var error = new[] { this["Insurance"]};
                return string.Join(Environment.NewLine, error.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "Insurance")
                {
                    // Applies only while the insurance tag is shown. For example, 44.9 fails and
                    // exactly 45 passes, since the test is strictly less than 45. Any other column
                    // name returns an empty string.
                    if (IsShow && Insurance < 45)
                    {
                        return "保障金额需大于45";
                    }
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
