/*
 * Holds one warehouse shipping order while it is edited: addresses, parcel size, declared
 * products, pickup mode, what to do with an undeliverable parcel, and insurance. Each hand-written
 * setter raises a change notification only when the value really changes. Several setters set off
 * others: OldInsurance converts into Insurance, Insurance recomputes Estimate through calculate,
 * and choosing SelectWarehouseService resets the express flag, decides NoChinaPost and the
 * undeliverable decision, then runs IsInsureConvert. PickupType rewrites the domestic logistics
 * fields, and the insurance flags keep each other consistent through their setters. Saved defaults
 * read through DefaultItemHelper are applied in the constructor and again each time insurance
 * rules are evaluated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using JSON.GTA.API.Contract.Entity.Filter;
using JSON.GTA.Utilities;
using JSON.GTA.Verification;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;


namespace JSON.GTA.Entity.Warehouse
{
    /// <summary>
    /// 创建仓储订单信息
    /// </summary>
    public class WarehouseOrder : VerifyObject<WarehouseOrder>
    {
        /// <summary>
        /// 卖家编辑过收件人
        /// </summary>
        private bool _isEditorConsignee;

        /// <summary>
        /// 历史旧保价
        /// </summary>
        private double _oldInsurance;
        /// <summary>
        /// 历史旧的仓储订单号
        /// </summary>
        public string OldTrackNumber { get; set; }

        /// <summary>
        /// 卖家编辑过收件人
        /// </summary>
        public bool IsEditorConsignee
        {
            get { return _isEditorConsignee; }
            set
            {
                // This equality guard appears in every hand-written setter below; it keeps
                // unchanged values from raising notifications and stops setters that trigger other
                // setters from re-running their side effects.
                if (_isEditorConsignee != value)
                {
                    _isEditorConsignee = value;
                    OnPropertyChanged("IsEditorConsignee");
                }
            }
        }

        /// <summary>
        /// 历史旧保价
        /// </summary>
        public double OldInsurance
        {
            get { return _oldInsurance; }
            set
            {
                if (_oldInsurance != value)
                {
                    _oldInsurance = value;

                    OnPropertyChanged("OldInsurance");

                    // Insurance is derived from the new value through GetRateConverPrice with the
                    // current CurrencyCode. This runs only when OldInsurance changes, so a later
                    // CurrencyCode change leaves Insurance as it was. Assigning Insurance runs
                    // calculate, so RiskRate must already be non-null.
                    Insurance = JSON.GTA.Utilities.RateHelper.Current.GetRateConverPrice(OldInsurance,CurrencyCode);
                }
            }
        }

        /// <summary>
        /// 下标索引
        /// </summary>
        private int _index;

        /// <summary>
        /// 创建仓储订单信息
        /// </summary>
        /// <param name="tradeOrderId">订单id</param>
        /// <param name="packageId">拆单失败包裹id</param>
        /// <param name="currentShop">店铺信息</param>
        /// <param name="packetLogisticsNames">物流</param>
        /// <param name="packetCode">批次号</param>
        public WarehouseOrder(long tradeOrderId,long packageId, OnlineShop currentShop, string packetLogisticsNames, string packetCode,double insurance, JSON.GTA.API.Contract.Entity.Filter.LogisticsRiskRate rate,string currencyCode,List<string> buyerSelectLogistics)
        {

            // A null, empty or blank code falls back to USD. CurrencyCode is set before
            // OldInsurance so that the conversion in the OldInsurance setter uses it.
            if(!string.IsNullOrWhiteSpace(currencyCode))
            {
                CurrencyCode = currencyCode;
            }
            else
            {
                CurrencyCode = "USD";
            }

            TradeOrderId = tradeOrderId;
            PackageId = packageId;

            // RiskRate is assigned before OldInsurance because OldInsurance sets Insurance, which
            // runs calculate and reads RiskRate.Rate. With an insurance of 0 the OldInsurance
            // guard sees no change, since the field starts at 0, so neither Insurance nor Estimate
            // is computed here.
            RiskRate = rate;
            OldInsurance = insurance;

            CurrentShop = currentShop;
            PacketLogisticsNames = packetLogisticsNames;
            BuyerSelectLogistics = buyerSelectLogistics;
            PacketCode = packetCode;
            UndeliverableDecisionEnum = new List<UndeliverableDecision>() { UndeliverableDecision.Destruction, UndeliverableDecision.Sendback };
            // Runs last because it compares Insurance, which must already hold the converted
            // amount, against the saved custom return price.
            GetDefaultItem();
        }

        /// <summary>
        /// 下标索引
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
        /// 海外仓储方地址快照
        /// </summary>
        private WarehouseAddressInfo _warehouseAddress;
        public WarehouseAddressInfo WarehouseAddress
        {
            get { return _warehouseAddress; }
            set
            {
                if (_warehouseAddress != value)
                {
                    _warehouseAddress = value;
                    OnPropertyChanged("WarehouseAddress");
                }
            }
        }

        /// <summary>
        /// 包裹件数
        /// </summary>
        private int _packageNum = 1;
        /// <summary>
        /// 包裹件数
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
        /// 高度
        /// </summary>
        private long _height;
        /// <summary>
        /// 高度
        /// </summary>
        public long Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged("Height");
                }
            }
        }
        /// <summary>
        /// 长度
        /// </summary>
        private long _length;
        /// <summary>
        /// 长度
        /// </summary>
        public long Length
        {
            get { return _length; }
            set
            {
                if (_length != value)
                {
                    _length = value;
                    OnPropertyChanged("Length");
                }
            }
        }
        /// <summary>
        /// 宽度
        /// </summary>
        private long _width;
        /// <summary>
        /// 宽度
        /// </summary>
        public long Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// 提取默认信息
        /// </summary>
        private void GetDefaultItem()
        {
            // Read may return null. In that case the order keeps its field defaults: Destruction
            // for IsRefund and DOOR_PICKUP for PickupType.
            var defaultItem = DefaultItemHelper.Read();
            if (defaultItem != null)
            {
                // Any exception in this block is swallowed, so a failure part-way keeps only the
                // defaults applied before it. For example, a ReturnValue that long.Parse rejects
                // skips both the refund and the pickup defaults.
                try
                {

                   
                    // -1 marks "no saved choice"; GetValue reports it as false.
                    long refundValue = -1;
                    if (defaultItem.ReturnValue != null && GetValue(defaultItem.ReturnValue, out refundValue))
                    {
                        // A stored 2 is resolved by price. With CustomReturnPrice 30 and Insurance
                        // 50 it becomes 0; with Insurance 30, Insurance 20 or no custom price it
                        // becomes 1.
                        if( refundValue == 2)
                        {
                            if(defaultItem.CustomReturnPrice.HasValue && Insurance > (double)defaultItem.CustomReturnPrice.Value)
                            {
                                refundValue = 0;
                            }
                            else
                            {
                                refundValue = 1;
                            }
                        }

                        // The long is narrowed to byte and cast to the enum, so the stored number
                        // must match an UndeliverableDecision value. The assignment still goes
                        // through the IsRefund setter, which can refuse 0.
                        IsRefund = (UndeliverableDecision)((byte)refundValue);
                        refundValue = -1;
                    }

                    // IsPick selects door pickup, but the literal checked next overrides it with
                    // SELF_SEND even when IsPick is true. Because _pickupType starts at
                    // DOOR_PICKUP, assigning it again raises nothing and RefreshDomesticInfo does
                    // not run.
                    if(defaultItem.IsPick)
                    {
                        PickupType = PickupType.DOOR_PICKUP;
                    }


                    if(defaultItem.OtherLogisticsName == "自送")
                    {
                        PickupType = JSON.GTA.Entity.Warehouse.PickupType.SELF_SEND;
                    }
                    else if(!defaultItem.IsPick)
                    {
                        // PickupType is set before DomesticLogisticsCompany because the PickupType
                        // setter calls RefreshDomesticInfo, which empties the company for
                        // SELF_POST. In the reverse order the saved name would be lost.
                        PickupType = PickupType.SELF_POST;
                        DomesticLogisticsCompany = defaultItem.OtherLogisticsName;
                    }
 
                }
                catch (Exception ex)
                {

                }
            }
        }
        /// <summary>
        /// 保价转换
        /// </summary>
        public void IsInsureConvert()
        {
            // Asks AliInsureConfiguration whether the selected service can be insured and whether
            // the reverse-parcel upgrade applies. Insurance is passed as a USD amount whatever
            // CurrencyCode holds, and Receiver.Country is read, so Receiver must be set first.
            // Setting IsCanInsure or IsTheReverse to false also clears IsInsure or the reverse
            // agreement through their setters.
            bool insure = false;
            bool upgrade = false;
            AliInsureConfiguration.IsInsureConvert(out insure,out upgrade, SelectWarehouseService?.LogisticsServiceName, Insurance,Receiver.Country, "USD");

            IsCanInsure = insure;
            IsTheReverse = upgrade;

            if (IsCanInsure)
            {
                // Defaults are read again on each call, not kept from construction.
                var defaultItem = DefaultItemHelper.Read();
                if (defaultItem != null)
                {
                    // Only the first enabled rule whose InsureName occurs in the service name is
                    // applied; after it the loop ends through either the return or the break
                    // below.
                    foreach (var ruleItem in defaultItem.DefaultItems)
                    {
                        if (SelectWarehouseService.LogisticsServiceName.Contains(ruleItem.InsureName) && ruleItem.IsEnabled)
                        {
                            // The rule's flags are chosen by RiskRate.Level, and any other level
                            // leaves both flags unchanged. Order matters: IsInsure is written
                            // first, and an agreement of true then forces IsInsure back to true.
                            // So IsHighRisk false with IsHighKickback true ends with both flags
                            // true.
                            switch (RiskRate.Level)
                            {
                                case RiskType.High:
                                    IsInsure = ruleItem.IsHighRisk;
                                    IsAgreeUpgradeReverseParcelInsure = ruleItem.IsHighKickback;
                                    break;
                                case RiskType.Middle:
                                    IsInsure = ruleItem.IsMiddleRisk;
                                    IsAgreeUpgradeReverseParcelInsure = ruleItem.IsMiddleKickback;
                                    break;
                                case RiskType.Low:
                                    IsInsure = ruleItem.IsLowRisk;
                                    IsAgreeUpgradeReverseParcelInsure = ruleItem.IsLowRiskKickback;
                                    break;
                                default:
                                  
                                    break;
                            }
                            if (ruleItem.IsCustom)
                            {
                                // Custom rules add a price window and a cap, both compared in
                                // decimal.
                                decimal price = System.Convert.ToDecimal(Insurance);

                                // Insurance outside the window switches both flags off. The upper
                                // bound comes from MaxRiskPrice, with 999999999 passed to
                                // ToDecimal as its default. Clearing IsInsure also clears the
                                // agreement through its setter.
                                if (price < ruleItem.MinRiskPrice || price > ruleItem.MaxRiskPrice.ToDecimal(999999999))
                                {
                                    IsInsure = false;
                                    IsAgreeUpgradeReverseParcelInsure = false;
                                }

                                // A positive Insurancelimit below the price caps Insurance, which
                                // reruns calculate. For example, Insurance 500 with limit 300
                                // becomes 300, and Estimate is recomputed from 300.
                                if(ruleItem.Insurancelimit.HasValue && ruleItem.Insurancelimit > 0 && ruleItem.Insurancelimit < price)
                                {
                                    Insurance = ruleItem.Insurancelimit.ToDouble().GetValueOrDefault();
                                }

                                return;
                            }
                            break;
                        }
                    }



                    
                }
            }
        }

        /// <summary>
        /// 逆向快递不退回保险计算
        /// </summary>
        private void calculate()
        {
            // Estimate is Insurance times the rate percentage, converted from USD to CNY and
            // rounded to two decimals with midpoints away from zero. When reverse insurance is
            // both available and agreed, Kickback is added to Rate. Insurance 100 with Rate 1.5
            // and Kickback 0.5 gives 2 USD before conversion; without the agreement it gives 1.5.
            // RiskRate must be non-null.
            if (IsTheReverse && IsAgreeUpgradeReverseParcelInsure)
            {
                Estimate = System.Convert.ToDouble(Math.Round(JSON.GTA.Utilities.RateHelper.Current.GetRateConverPrice(System.Convert.ToDouble((System.Convert.ToDecimal(Insurance) * ((RiskRate.Rate + RiskRate.Kickback) / 100))),"USD","CNY",false), 2, MidpointRounding.AwayFromZero));
            }
            else
            {
                Estimate  = System.Convert.ToDouble(System.Math.Round(JSON.GTA.Utilities.RateHelper.Current.GetRateConverPrice(System.Convert.ToDouble((System.Convert.ToDecimal(Insurance) * (RiskRate.Rate / 100))),"USD","CNY",false), 2, MidpointRounding.AwayFromZero));
            }
        }

        /// <summary>
        /// 止转换数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool GetValue(string data,out long value)
        {
            // long.Parse throws on text that is not a whole number, and the caller's try block
            // catches it. Only -1 yields false, so every other number, including 0 and 2, counts
            // as a saved choice.
            value = long.Parse(data);

            return  !(value == -1);
        }

        /// <summary>
        /// 订单中的仓储信息
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 发件人地址
        /// </summary>
        private Address _sendAddress;

        /// <summary>
        /// 发件人地址
        /// </summary>
        [Required(ErrorMessageResourceName = "WarehouseSendAddress", ErrorMessageResourceType = typeof(RSEntity))]
        public Address SendAddress
        {
            get { return _sendAddress; }
            set
            {
                if(_sendAddress != value)
                {
                    _sendAddress = value;
                    OnPropertyChanged("SendAddress");
                }
            }
        }

        /// <summary>
        /// 揽件地址信息
        /// </summary>
        private Address _pickupAddress;
        /// <summary>
        /// PickupAddress is required only while PickupType is DOOR_PICKUP, the same condition that
        /// GetIsPickup reports.
        /// </summary>
        [ValidateIf("PickupType", JSON.GTA.Entity.Warehouse.PickupType.DOOR_PICKUP, typeof(RequiredAttribute), ErrorMessageResourceName = "WarehousePickAddress", ErrorMessageResourceType = typeof(RSEntity))]
        public Address PickupAddress
        {
            get { return _pickupAddress; }
            set
            {
                if (_pickupAddress != value)
                {
                    _pickupAddress = value;
                    OnPropertyChanged("PickupAddress");
                }
            }
        }

        /// <summary>
        /// 退件地址信息
        /// </summary>
        private Address _refundAddress;
        /// <summary>
        /// IsSupportRefund always returns true, so this condition always holds and RefundAddress is
        /// always required.
        /// </summary>
        [ValidateIf("IsSupportRefund", true, typeof(RequiredAttribute), ErrorMessageResourceName = "WarehouseRefundAddress", ErrorMessageResourceType = typeof(RSEntity))]
        public Address RefundAddress
        {
            get { return _refundAddress; }
            set
            {
                if (_refundAddress != value)
                {
                    _refundAddress = value;
                    OnPropertyChanged("RefundAddress");
                }
            }
        }

        /// <summary>
        /// 订单ID
        /// </summary>
        public long TradeOrderId { get; private set; }

        /// <summary>
        /// 来源渠道
        /// </summary>
        public const string TradeOrderFrom = "ESCROW";

        /// <summary>
        /// 下单物流名称,(客户端显示)
        /// </summary>
        public string PacketLogisticsNames { get; private set; }
        /// <summary>
        /// 买家选择物流
        /// </summary>
        public List<string> BuyerSelectLogistics { get; private set; }
        /// <summary>
        /// 批次号，（客户端不显示）
        /// </summary>
        public string PacketCode { get; private set; }
        /// <summary>
        /// 失败包裹id
        /// </summary>
        public long PackageId { get; set; }

        /// <summary>
        /// 仓储物流服务
        /// </summary>
        private string _warehouseCarrierService;
        /// <summary>
        /// 仓储物流服务
        /// </summary>
        [Required(ErrorMessageResourceName = "WarehouseWarehouseOrderWarehouseCarrierServiceRequired", ErrorMessageResourceType = typeof(RSEntity))]
        public string WarehouseCarrierService
        {
          
            get { return _warehouseCarrierService; }
            set
            {
                if (_warehouseCarrierService != value)
                {
                    _warehouseCarrierService = value;
                    OnPropertyChanged("WarehouseCarrierService");
                }
            }
        }


        /// <summary>
        /// 线上物流服务
        /// </summary>
        private OnlineLogisticsService _selectWarehouseService;
        /// <summary>
        /// 线上物流服务
        /// </summary>
        public OnlineLogisticsService SelectWarehouseService
        {

            get { return _selectWarehouseService; }
            set
            {
                // A null assignment is ignored, so the selection can be replaced but never cleared
                // through this setter.
                if (_selectWarehouseService != value&&value != null)
                {
                    _selectWarehouseService = value;
                    OnPropertyChanged("SelectWarehouseService");

                    //创建仓储订单时,不可出现处置选项
                    IsExpressLogisticsService = false;

                    //下单线上物流选取控制揽件方式（暂时使用无数据进行判断）
                    if (!string.IsNullOrWhiteSpace(value.LogisticsServiceId))
                    {
                        // A service with no LogisticsServiceId skips this block, which leaves
                        // NoChinaPost, IsRefund and the insurance flags as they were. NoChinaPost
                        // ends true when the service name contains any ServiceName entry. If only
                        // the second entry matches, the first pass writes false and the second
                        // writes true and stops.
                        foreach (var item in ServiceName)
                        {
                            if (value.LogisticsServiceName.Contains(item))
                            {
                                NoChinaPost = true;
                                break;
                            }
                            NoChinaPost = false;
                        }
                        // Without a listed service the decision is forced to Destruction. The
                        // IsInsureConvert call after it needs Receiver to be set.
                        if (!NoChinaPost)
                        {
                            IsRefund = UndeliverableDecision.Destruction;
                        }
                        IsInsureConvert();
                    }
                    // Because the flag was first reset to false above, going from one express
                    // service to another passes Receiver.Phone through both replacements: commas
                    // become hyphens, then hyphens become commas.
                    IsExpressLogisticsService = value.IsExpressLogisticsService;
                }
            }
        }
        /// <summary>
        /// Service-name fragments matched with Contains by both the selection setter and the
        /// IsRefund setter. The array is public and its elements can be reassigned, which affects
        /// every order.
        /// </summary>
        public static string[] ServiceName = new string[]{"无忧物流-标准","新加坡邮政挂号小包"};

        /// <summary>
        /// 物流选项是否是不可投递处理的物流
        /// </summary>
        private bool _isExpressLogisticsService;
        /// <summary>
        /// 物流选项是否是不可投递处理的物流
        /// </summary>
        public bool IsExpressLogisticsService
        {
            get { return _isExpressLogisticsService; }
            set
            {
                if (_isExpressLogisticsService != value)
                {
                    _isExpressLogisticsService = value;

                    // Turning the flag on rewrites hyphens in Receiver.Phone to commas, and
                    // turning it off rewrites commas to hyphens. A phone that held commas before
                    // being switched on therefore ends up with hyphens after an on-off cycle.
                    if (value)
                    {
                        PhoneReplace("-", ",");
                    }
                    else
                    {
                        PhoneReplace(",", "-");
                    }

                    OnPropertyChanged("IsExpressLogisticsService");
                }
            }
        }


        private void PhoneReplace(string oldChar,string newChar)
        {
            // A null Receiver or a blank phone is left untouched.
            if(this.Receiver != null && !string.IsNullOrWhiteSpace(this.Receiver.Phone))
            {
                this.Receiver.Phone = this.Receiver.Phone.Replace(oldChar, newChar);
            }
        }


        /// <summary>
        /// 无忧公司
        /// </summary>
        private bool _noChinaPost;
        /// <summary>
        /// 无忧公司
        /// </summary>
        public bool NoChinaPost
        {
            get { return _noChinaPost; }
            set
            {
                if (_noChinaPost != value)
                {
                    _noChinaPost = value;
                    OnPropertyChanged("NoChinaPost");
                }
            }
        }

  
        /// <summary>
        /// 物流可否保价
        /// </summary>
        private bool _isCanInsure;
        /// <summary>
        /// 物流可否保价
        /// </summary>
        public bool IsCanInsure
        {
            get { return _isCanInsure; }
            set
            {
                if (_isCanInsure != value)
                {
                    _isCanInsure = value;
                    OnPropertyChanged("IsCanInsure");
                    // Losing insurability clears IsInsure, and the IsInsure setter in turn clears
                    // the reverse agreement and IsEdit.
                    if (!IsCanInsure)
                    {
                        IsInsure = false;
                    }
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
                    OnPropertyChanged("IsTheReverse");
                    // Losing reverse support clears the agreement, whose setter reruns calculate,
                    // so Estimate drops back to the plain rate.
                    if(!IsTheReverse)
                    {
                        IsAgreeUpgradeReverseParcelInsure = false;
                    }
                }
            }
        }

        /// <summary>
        /// 是否是新邮政 ewe
        /// </summary>
        /// <returns></returns>
        private bool Is4PX()
        {
              // True only when the carrier code starts with SGP; a null or blank code gives false.
              // RefreshDomesticInfo uses it to choose the tracking marker for door pickup.
              return !string.IsNullOrWhiteSpace(WarehouseCarrierService) && WarehouseCarrierService.IndexOf("SGP") == 0;
        }

        /// <summary>
        /// 是不是EUB
        /// </summary>
        public bool IsEUB
        {
            get
            {
                 // The comparison ignores case, and a null WarehouseCarrierService compares
                 // unequal, giving false.
                 return string.Compare(WarehouseCarrierService, "E_PACKET",true) == 0;  
            }
        }

        /// <summary>
        /// 取件方式
        /// </summary>
        private PickupType _pickupType = PickupType.DOOR_PICKUP;
        /// <summary>
        /// 取件方式
        /// </summary>
        [CustomValidation(typeof(Validation), "ValidationWarehouseOrderPickupType", ErrorMessageResourceName = "WarehouseWarehouseOrderDomesticLogisticsCompanyRequired", ErrorMessageResourceType = typeof(RSEntity))]
        public PickupType PickupType
        {
            get { return _pickupType; }
            set
            {
                if (_pickupType != value)
                {
                    _pickupType = value;
                    // RefreshDomesticInfo runs only on an actual change, after the notification.
                    OnPropertyChanged("PickupType");

                    //揽件方式更新后动改变国内物流公司信息
                    RefreshDomesticInfo();
                }
            }
        }

        /// <summary>
        /// 设置揽件地址是否起效
        /// </summary>
        public bool GetIsPickup()
        {
            return this.PickupType == PickupType.DOOR_PICKUP;
        }

        /// <summary>
        /// 刷新国内物流信息
        /// </summary>
        private void RefreshDomesticInfo()
        {
            // Door pickup fills the domestic fields with fixed markers: id -1, the static pickup
            // label as company, and 4PX or None as tracking number, chosen from
            // WarehouseCarrierService at this moment. SELF_SEND sets tracking None with an empty
            // company, and SELF_POST empties both for manual entry. A later carrier change does
            // not refresh these values.
            if (this.PickupType == PickupType.DOOR_PICKUP)
            {
                DomesticLogisticsCompanyId = -1;
                DomesticLogisticsCompany = PickupDomesticLogisticsCompany;
                if (Is4PX())
                {
                    DomesticTrackingNo = "4PX";
                }
                else
                {
                    DomesticTrackingNo = "None";
                }
            } //自送
            else if (this.PickupType == PickupType.SELF_SEND)
            {
                DomesticTrackingNo = "None";
                DomesticLogisticsCompany = "";
            }
            else if (this.PickupType == PickupType.SELF_POST)
            {
                DomesticTrackingNo = "";
                DomesticLogisticsCompany = "";
            } 
        }

        /// <summary>
        /// 无法投递时作出的操作
        /// </summary>
        private UndeliverableDecision _isRefund = UndeliverableDecision.Destruction;
        /// <summary>
        /// 无法投递时作出的操作
        /// </summary>
        public UndeliverableDecision IsRefund
        {
            get { return _isRefund; }
            set
            {
                if (_isRefund != value)
                {
                    // Assigning the decision whose value is 0 is refused without notification when
                    // NoChinaPost is false and the selected service name lacks some ServiceName
                    // entry. With no service selected, the null-conditional result is null, the
                    // comparison with false fails, and the value is accepted.
                    if((byte)value == 0)
                    {
                        foreach (var item in ServiceName)
                        {
                            if(SelectWarehouseService?.LogisticsServiceName.Contains(item) == false && !NoChinaPost)
                            {
                                return;
                            }
                        }
                    }
                
                    _isRefund = value;
                    OnPropertyChanged("IsRefund");
                    // IsSupportRefund and RefundAddress are announced as well, so anything bound
                    // to them reads them again after the decision changes.
                    OnPropertyChanged("IsSupportRefund");
                    OnPropertyChanged("RefundAddress");
                }
            }
        }

        /// <summary>
        /// 支持退回
        /// </summary>
        public bool IsSupportRefund => true;

        /// <summary>
        /// 国内物流公司Id
        /// </summary>
        private long _domesticLogisticsCompanyId = -1;
        /// <summary>
        /// 国内物流公司Id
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
        /// <summary>
        /// 上门揽收状态
        /// </summary>
        public static string PickupDomesticLogisticsCompany = "上门揽收";
        /// <summary>
        /// 国内物流公司
        /// </summary>
        private string _domesticLogisticsCompany;
        /// <summary>
        /// 国内物流公司
        /// </summary>
        [CustomValidation(typeof(Validation), "ValidationWarehouseOrderDomesticLogisticsCompany", ErrorMessageResourceName = "WarehouseWarehouseOrderDomesticLogisticsCompanyRequired", ErrorMessageResourceType = typeof(RSEntity))]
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
        /// 国内物流快递单号
        /// </summary>
        private string _domesticTrackingNo;
        /// <summary>
        /// 国内物流快递单号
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
        /// <summary>
        /// 报关商品列表
        /// </summary>
        private ObservableCollection<DeclareProduct> _declareProducts;
        /// <summary>
        /// 报关商品列表
        /// </summary>
        [ValidateCollection()]
        [CollectionCountRange(1, 20, ErrorMessage = "产品申报信息不能超过20或者为0")]
        public ObservableCollection<DeclareProduct> DeclareProducts
        {
            get { return _declareProducts; }
            set
            {
                if (_declareProducts != value)
                {
                    // The value must not be null. Each product present now gets the item handler
                    // and the collection gets the change handler; products added to the collection
                    // later raise only CollectionChanged.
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
        /// 集合变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Value_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Both handlers re-announce the three totals, whose getters sum the current products.
            OnPropertyChanged("DeclareWeigth");
            OnPropertyChanged("ProductNum");
            OnPropertyChanged("DeclareAmount");
        }

        /// <summary>
        /// 子属性变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("DeclareWeigth");
            OnPropertyChanged("ProductNum");
            OnPropertyChanged("DeclareAmount");
        }

        /// <summary>
        /// 申报总重量
        /// </summary>
        private double _declareWeigth;
        /// <summary>
        /// 申报总重量
        /// </summary>
        public double DeclareWeigth
        {
            // Computed from DeclareProducts on every read, so DeclareProducts must be set before
            // it is read. An empty list gives 0; weights 0.5 and 1.2 give 1.7. Assigning it only
            // raises the notification, and the value read back is always the sum.
            get { return DeclareProducts.Sum(s => s.ProductWeight); }
            set
            {
                if (_declareWeigth != value)
                {
                    _declareWeigth = value;
                    OnPropertyChanged("DeclareWeigth");
                }
            }
        }

        /// <summary>
        /// 申报总金额
        /// </summary>
        private double _declareAmount;
        /// <summary>
        /// 申报总金额
        /// </summary>
        public double DeclareAmount
        {
            // Same pattern as DeclareWeigth: the sum of each product's declared amount.
            get { return DeclareProducts.Sum(s => s.ProductDeclareAmount); }
            set
            {
                if (_declareAmount != value)
                {
                    _declareAmount = value;
                    OnPropertyChanged("DeclareAmount");
                }
            }
        }

        /// <summary>
        /// 申报总件数
        /// </summary>
        private int _productNum;
        /// <summary>
        /// 申报总件数
        /// </summary>
        public int ProductNum
        {
            // Sums the ProductNum of each product; an empty list gives 0.
            get { return DeclareProducts.Sum(s => s.ProductNum); }
            set
            {
                if (_productNum != value)
                {
                    _productNum = value;
                    OnPropertyChanged("ProductNum");
                }
            }
        }

        /// <summary>
        /// 收件人地址
        /// </summary>
        private Address _receiver;
        /// <summary>
        /// 收件人地址
        /// </summary>
        [Required(ErrorMessageResourceName = "WarehouseWarehouseOrderReceiverRequired", ErrorMessageResourceType = typeof(RSEntity))]
        [ValidateObject]
        public Address Receiver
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

        /// <summary>
        /// 进口商税号
        /// </summary>
        private string _taxId;
        /// <summary>
        /// 进口商税号
        /// </summary>
        public string TaxId
        {
            get { return _taxId; }
            set
            {
                if (_taxId != value)
                {
                    _taxId = value;
                    OnPropertyChanged("TaxId");
                }
            }
        }

        /// <summary>
        /// 备注信息
        /// </summary>
        private string _remark;
        /// <summary>
        /// 备注信息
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

        /// <summary>
        /// 提交状态信息
        /// </summary>
        private string _message;
        /// <summary>
        /// 提交状态信息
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
        /// 提交状态信息
        /// </summary>
        private WarehouseSubmitStatus _submitStatus;
        /// <summary>
        /// 提交状态信息
        /// </summary>
        public WarehouseSubmitStatus SubmitStatus
        {
            get { return _submitStatus; }
            set
            {
                if (_submitStatus != value)
                {
                    _submitStatus = value;
                    // Success locks the order by clearing CanSubmit, and no other status sets it
                    // back. CanSubmit is announced on every status change.
                    if(SubmitStatus == WarehouseSubmitStatus.SubmitSuccess)
                    {
                        CanSubmit = false;
                    }
                    OnPropertyChanged("CanSubmit");
                    OnPropertyChanged("SubmitStatus");
                }
            }
        }

        /// <summary>
        /// 外部ID(用于查看仓储运单)
        /// </summary>
        public string OutOrderId { get; set; }

        /// <summary>
        /// 仓储订单Id
        /// </summary>
        public long WarehouseOrderId { get; set; }

        /// <summary>
        /// 获取物流服务商
        /// </summary>
        private List<LogisticsChannels> _channels;
        /// <summary>
        /// 获取物流服务商
        /// </summary>
        public List<LogisticsChannels> Channels
        {
            get { return _channels; }
            set
            {
                if (_channels != value)
                {
                    _channels = value;
                    OnPropertyChanged("Channels");
                }
            }
        }

        /// <summary>
        /// 无法投递处理决策枚举
        /// </summary>
        private  List<UndeliverableDecision> _undeliverableDecisionEnum;
        /// <summary>
        /// 无法投递处理决策枚举
        /// </summary>
        public List<UndeliverableDecision> UndeliverableDecisionEnum
        {
            get { return _undeliverableDecisionEnum; }
            set
            {
                if (_undeliverableDecisionEnum != value)
                {
                    _undeliverableDecisionEnum = value;
                    OnPropertyChanged("UndeliverableDecisionEnum");
                }
            }
        }

        /// <summary>
        /// 选中仓储订单
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// 选中仓储订单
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

        /// <summary>
        /// 是否编辑
        /// </summary>
        private bool _isEdit;
        /// <summary>
        /// 是否编辑
        /// </summary>
        public bool IsEdit
        {
            get { return _isEdit; }
            set
            {
                if (_isEdit != value)
                {
                    _isEdit = value;
                    OnPropertyChanged("IsEdit");
                }
            }
        }
        /// <summary>
        /// IOSS税号
        /// </summary>
        private string _iossTexed;
        /// <summary>
        /// IOSS税号
        /// </summary>
        public string IossTexed
        {
            get { return _iossTexed; }
            set
            {
                if (_iossTexed != value)
                {
                    _iossTexed = value;
                    OnPropertyChanged("IossTexed");
                }
            }
        }

        /// <summary>
        /// 是否允许编辑
        /// </summary>
        private bool _canSubmit = true;
        /// <summary>
        /// 是否允许编辑
        /// </summary>
        public bool CanSubmit
        {
            get { return this._canSubmit; }
            set
            {
                if (_canSubmit != value)
                {
                    _canSubmit = value;
                    OnPropertyChanged("CanSubmit");
                }
            }
        }

        /// <summary>
        /// 已提交
        /// </summary>
        private bool _submitted;
        /// <summary>
        /// 已提交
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
        /// <summary>
        /// 保价金额
        /// </summary>
        private double _insurance;
        /// <summary>
        /// 保价金额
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
                    // Every real change recomputes Estimate, including caps applied by
                    // IsInsureConvert and conversions from OldInsurance.
                    calculate();

                }
            }
        }

        /// <summary>
        /// 保价选项
        /// </summary>
        private bool _isInsure;
        /// <summary>
        /// 保价选项
        /// </summary>
        public bool IsInsure
        {
            get { return _isInsure; }
            set
            {
                if (_isInsure != value)
                {
                    _isInsure = value;
                    OnPropertyChanged("IsInsure");
                    // Turning insurance off also clears the reverse agreement and IsEdit.
                    if (!IsInsure)
                    {
                        IsAgreeUpgradeReverseParcelInsure = false;
                        IsEdit = false;
                    }
                }
            }
        }

        /// <summary>
        /// 同意逆向包裹保险
        /// </summary>
        private bool _isAgreeUpgradeReverseParcelInsure;
        /// <summary>
        /// 同意逆向包裹保险
        /// </summary>
        public bool IsAgreeUpgradeReverseParcelInsure
        {
            get { return _isAgreeUpgradeReverseParcelInsure; }
            set
            {
                if (_isAgreeUpgradeReverseParcelInsure != value)
                {
                    _isAgreeUpgradeReverseParcelInsure = value;
                    OnPropertyChanged("IsAgreeUpgradeReverseParcelInsure");
                    // Estimate is recomputed first, since agreeing adds Kickback to the rate;
                    // IsInsure is then forced on, because an agreement without insurance is not
                    // kept.
                    calculate();
                    if(IsAgreeUpgradeReverseParcelInsure)
                    {
                        IsInsure = true;
                    }
                }
            }
        }

        /// <summary>
        /// 货币符号
        /// </summary>
        private string _currencyCode;
        /// <summary>
        /// 货币符号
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

        public string Hint { get; set; }

        /// <summary>
        /// 预计赔款
        /// </summary>
        private double _estimate;
        /// <summary>
        /// 预计赔款
        /// </summary>
        public double Estimate
        {
            // Within this class only calculate assigns it: a CNY amount rounded to two decimals.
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


        /// <summary>
        /// 费率/计算比上限
        /// </summary>
        private JSON.GTA.API.Contract.Entity.Filter.LogisticsRiskRate _riskRate;
        /// <summary>
        /// 费率/计算比上限
        /// </summary>
        public JSON.GTA.API.Contract.Entity.Filter.LogisticsRiskRate RiskRate
        {
            get { return _riskRate; }
            set
            {
                // Changing RiskRate does not rerun calculate; Estimate updates only on the next
                // change to Insurance or to the agreement.
                if (_riskRate != value)
                {
                    _riskRate = value;
                    OnPropertyChanged("RiskRate");
                }
            }
        }
    }
}
