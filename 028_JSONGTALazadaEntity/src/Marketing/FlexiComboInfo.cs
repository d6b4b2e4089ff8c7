/*
 * Models one flexi combo promotion for editing: its name, scope, time window, order limit, tiers
 * in Criterias, products and gift SKUs, with change notification on most properties and
 * IDataErrorInfo validation. The full property setters store a value and notify only on a real
 * change. Changing DiscountType pushes HasDiscountValue to the CriteriaInfo tiers, which switches
 * their discount validation on or off. DiscountDetail is rebuilt from CriteriaType, DiscountType
 * and the tiers on every read. StartTime and EndTime notify each other, so the cross-field check
 * on EndTime re-runs when either one changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace JSON.GTA.Lazada.Entity.Marketing
{
    public class FlexiComboInfo : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The event is backed by a field so [NonSerialized] can mark the delegate and leave
        /// subscribers out of serialized state.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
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
        /// Raises PropertyChanged with this object as sender, and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Id, OrderUsedNumbers, Status and ProductSkuIds are plain auto-properties and raise no
        /// change notification.
        /// </summary>
        public long Id { get; set; }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private ApplyType _apply;
        public ApplyType Apply
        {
            get
            {
                return _apply;
            }
            set
            {
                if (_apply != value)
                {
                    _apply = value;
                    OnPropertyChanged("Apply");
                }
            }
        }

        private CriteriaType _criteriaType = CriteriaType.QUANTITY;
        public CriteriaType CriteriaType
        {
            get
            {
                return _criteriaType;
            }
            set
            {
                if (_criteriaType != value)
                {
                    _criteriaType = value;
                    OnPropertyChanged("CriteriaType");
                }
            }
        }

        /// <summary>
        /// Replacing the whole collection notifies Criterias. Adding or removing tiers raises only
        /// the collection's own events.
        /// </summary>
        private ObservableCollection<CriteriaInfo> _criterias;
        public ObservableCollection<CriteriaInfo> Criterias
        {
            get
            {
                return _criterias;
            }
            set
            {
                if (_criterias != value)
                {
                    _criterias = value;
                    OnPropertyChanged("Criterias");
                }
            }
        }

        public int OrderUsedNumbers { get; set; }

        /// <summary>
        /// Starts at 10, the lowest value the OrderNumbers rule accepts, so a new promotion passes
        /// that check.
        /// </summary>
        private int _orderNumbers = 10;
        public int OrderNumbers
        {
            get
            {
                return _orderNumbers;
            }
            set
            {
                if (_orderNumbers != value)
                {
                    _orderNumbers = value;
                    OnPropertyChanged("OrderNumbers");
                }
            }
        }

        /// <summary>
        /// PlatformChannel starts as "1", and nothing in this class reads it.
        /// </summary>
        private string _platformChannel = "1";
        public string PlatformChannel
        {
            get
            {
                return _platformChannel;
            }
            set
            {
                if (_platformChannel != value)
                {
                    _platformChannel = value;
                    OnPropertyChanged("PlatformChannel");
                }
            }
        }

        private DateTime? _startTime;
        public DateTime? StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                if (_startTime != value)
                {
                    _startTime = value;
                    OnPropertyChanged("StartTime");
                    // Also notifies EndTime because the EndTime rule compares both times. Without
                    // this, moving the start past the end would leave a stale result on EndTime.
                    OnPropertyChanged("EndTime");
                }
            }
        }

        private DateTime? _endTime;
        public DateTime? EndTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                if (_endTime != value)
                {
                    _endTime = value;
                    OnPropertyChanged("EndTime");
                    // Notifies StartTime as well so both fields refresh their errors together.
                    OnPropertyChanged("StartTime");
                }
            }
        }

        private bool _stackable;
        public bool Stackable
        {
            get
            {
                return _stackable;
            }
            set
            {
                if (_stackable != value)
                {
                    _stackable = value;
                    OnPropertyChanged("Stackable");
                }
            }
        }

        /// <summary>
        /// Defaults to money (0), the first member, because the field is not initialised.
        /// </summary>
        private FlexiComboType _discountType;
        public FlexiComboType DiscountType
        {
            get
            {
                return _discountType;
            }
            set
            {
                if (_discountType != value)
                {
                    _discountType = value;
                    OnPropertyChanged("DiscountType");

                    // Tiers are updated only when Criterias.IsEmptyAndGreaterThanZero() returns
                    // true. Tiers added later keep their own HasDiscountValue, which is true by
                    // default, until DiscountType changes again.
                    if (Criterias.IsEmptyAndGreaterThanZero())
                    {
                        foreach (CriteriaInfo criteriaInfo in Criterias)
                        {
                            // Only freeGift and freeSample, together with their aliases FreeGifts
                            // and FreeSample, drop the discount value. Every other type requires
                            // one, including Free_Gift (10) and Free_Sample (13), which are
                            // separate values.
                            if (value != FlexiComboType.freeSample && value != FlexiComboType.freeGift)
                            {
                                criteriaInfo.HasDiscountValue = true;
                            }
                            else
                            {
                                criteriaInfo.HasDiscountValue = false;
                            }
                        }
                    }
                }
            }
        }

        public DiscountStatus Status { get; set; }

        public List<long> ProductSkuIds { get; set; }

        /// <summary>
        /// 存ProductIds
        /// </summary>
        private ObservableCollection<FlexiComboProduct> _products;

        /// <summary>
        /// Holds FlexiComboProduct entries whose SKUs carry the IsEnable flags. As with Criterias,
        /// only replacing the collection raises Products.
        /// </summary>
        public ObservableCollection<FlexiComboProduct> Products
        {
            get
            {
                return _products;
            }
            set
            {
                if (_products != value)
                {
                    _products = value;
                    OnPropertyChanged("Products");
                }
            }
        }

        private ObservableCollection<FlexiComboProductSku> _giftSkus;

        public ObservableCollection<FlexiComboProductSku> GiftSkus
        {
            get
            {
                return _giftSkus;
            }
            set
            {
                if (_giftSkus != value)
                {
                    _giftSkus = value;
                    OnPropertyChanged("GiftSkus");
                }
            }
        }

        /// <summary>
        /// Computed on each read. None of this class's setters raise a change for DiscountDetail,
        /// so a bound view shows a new summary only when it reads the property again.
        /// </summary>
        public string DiscountDetail
        {
            get
            {
                return setDetail();
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error
        {
            get
            {
                return this.GetError();
            }
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string this[string columnName]
        {
            get
            {
                // Rules exist only for Name, StartTime, EndTime and OrderNumbers. Other names
                // return an empty string, so Criterias, products and discount fields are not
                // checked here.
                switch (columnName)
                {
                    case "Name":
                        // A blank name fails. Otherwise a 101-character name fails the length
                        // check, and a 100-character name passes.
                        if (string.IsNullOrWhiteSpace(this.Name))
                        {
                            return "请输入活动名称";
                        }
                        else if (this.Name.Length > 100)
                        {
                            return "活动名称长度不能超过100";
                        }
                        break;
                    case "StartTime":
                        if (!StartTime.HasValue)
                        {
                            return "请选择活动开始时间！";
                        }
                        break;
                    case "EndTime":
                        // A missing EndTime fails first. When both times are set, equal times also
                        // fail, so a 10:00 start with a 10:00 end returns the ordering message.
                        if (!EndTime.HasValue)
                        {
                            return "请选择活动结束时间！";
                        }
                        else if (StartTime.HasValue && EndTime.HasValue && StartTime >= EndTime)
                        {
                            return "活动结束时间需要大于开始时间";
                        }
                        break;
                    case "OrderNumbers":
                        // Zero or a negative number returns the first message, and 1 to 9 returns
                        // the minimum message. For example, 5 fails and 10 passes.
                        if (OrderNumbers <= 0)
                        {
                            return "请输入活动订单上限值！";
                        }
                        else if (OrderNumbers < 10)
                        {
                            return "订单上限最低10个";
                        }
                        break;
                    default:
                        break;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Builds one segment per tier from the strxt template, choosing the discount text by
        /// DiscountType and joining the segments in Criterias order. DiscountType values outside
        /// the eight handled cases, such as Fixed_Price, give an empty string.
        /// </summary>
        private string setDetail()
        {
            string detail = "";
            try
            {
                string ok = "购买金额";
                // The quantity label is used only for QUANTITY (1). Every other CriteriaType,
                // including Amount and Quantity (3), gets the amount label.
                if (this.CriteriaType == CriteriaType.QUANTITY)
                {
                    ok = "购买数量";
                }
                string strxt = "订单{0}满：{1}，优惠：{2};";
                switch (DiscountType)
                {
                    case FlexiComboType.money:
                        foreach (CriteriaInfo item in this.Criterias)
                        {
                            detail += string.Format(strxt, ok, item.CriteriaValue, item.DiscountValue);
                        }
                        break;
                    // Percentage types append % to DiscountValue. For example, a tier with
                    // CriteriaValue "2" and DiscountValue "10" gives a segment with threshold 2
                    // and discount 10%.
                    case FlexiComboType.discount:
                        foreach (CriteriaInfo item in this.Criterias)
                        {
                            detail += string.Format(strxt, ok, item.CriteriaValue, item.DiscountValue + "%");
                        }
                        break;
                    // Gift-only and sample-only tiers show fixed text instead of DiscountValue,
                    // which matches those tiers having HasDiscountValue set to false.
                    case FlexiComboType.freeGift:
                        foreach (CriteriaInfo item in this.Criterias)
                        {
                            detail += string.Format(strxt, ok, item.CriteriaValue, "赠品");
                        }
                        break;
                    case FlexiComboType.freeSample:
                        foreach (CriteriaInfo item in this.Criterias)
                        {
                            detail += string.Format(strxt, ok, item.CriteriaValue, "样品");
                        }
                        break;
                    case FlexiComboType.discountWithGift:
                        foreach (CriteriaInfo item in this.Criterias)
                        {
                            detail += string.Format(strxt, ok, item.CriteriaValue, item.DiscountValue + "%+赠品");
                        }
                        break;
                    case FlexiComboType.moneyWithGift:
                        foreach (CriteriaInfo item in this.Criterias)
                        {
                            detail += string.Format(strxt, ok, item.CriteriaValue, item.DiscountValue + "+赠品");
                        }
                        break;
                    case FlexiComboType.discountWithSample:
                        foreach (CriteriaInfo item in this.Criterias)
                        {
                            detail += string.Format(strxt, ok, item.CriteriaValue, item.DiscountValue + "%+样品");
                        }
                        break;
                    case FlexiComboType.moneyWithSample:
                        foreach (CriteriaInfo item in this.Criterias)
                        {
                            detail += string.Format(strxt, ok, item.CriteriaValue, item.DiscountValue + "+样品");
                        }
                        break;
                }

            }
            catch { }
            // Any exception in the loop, for example from a null Criterias, is swallowed, and the
            // text built up to that point is returned.
            return detail;
        }
    }
}
