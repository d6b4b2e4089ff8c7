/*
 * Holds an editable discount campaign (name, time window, id, status and item list) for data
 * binding. Each setter raises PropertyChanged only when the value actually changes. The
 * IDataErrorInfo indexer reports one message per field. Two static helpers convert between a
 * whole-number percentage off and a discounted price using decimal arithmetic.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

#endregion

namespace JSON.GTA.Shopee.Entity.Marketing {
    public class DiscountInfo : INotifyPropertyChanged, IDataErrorInfo {
        /// <summary>
        /// Subscribers live in this explicit delegate field behind the custom event accessors, so
        /// the NonSerialized attribute keeps handlers out of any serialization that honours it.
        /// </summary>
        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;

        #region Fields

        private string _discountName;

        private DateTime? _startTime;

        private DateTime? _endTime;

        private long _discountId;

        private DiscountStatus _status;

        private ObservableCollection<DiscountItem> _itemList;

        #endregion

        #region Properties

        /// <summary>
        ///     活动名称
        /// </summary>
        public string DiscountName {
            get {
                return _discountName;
            }
            set {
                if(_discountName != value) {
                    _discountName = value;
                    OnPropertyChanged("DiscountName");
                }
            }
        }

        /// <summary>
        ///     活动开始时间
        /// </summary>
        public DateTime? StartTime {
            get {
                return _startTime;
            }
            // Raises EndTime as well, because whether EndTime is valid depends on StartTime; a
            // bound view then re-queries the indexer for both fields.
            set {
                if(_startTime != value) {
                    _startTime = value;
                    OnPropertyChanged("StartTime");
                    OnPropertyChanged("EndTime");
                }
            }
        }

        /// <summary>
        ///     活动结束时间
        /// </summary>
        public DateTime? EndTime {
            get {
                return _endTime;
            }
            // Mirrors the StartTime setter, so the pair is re-validated together whichever end is
            // edited.
            set {
                if(_endTime != value) {
                    _endTime = value;
                    OnPropertyChanged("EndTime");
                    OnPropertyChanged("StartTime");
                }
            }
        }

        /// <summary>
        ///     Discount id
        /// </summary>
        public long DiscountId {
            get {
                return _discountId;
            }
            set {
                if(_discountId != value) {
                    _discountId = value;
                    OnPropertyChanged("DiscountId");
                }
            }
        }

        /// <summary>
        ///     状态
        /// </summary>
        public DiscountStatus Status {
            get {
                return _status;
            }
            set {
                if(_status != value) {
                    _status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        ///     商品列表
        /// </summary>
        public ObservableCollection<DiscountItem> ItemList {
            get {
                return _itemList;
            }
            set {
                // Compared by reference: assigning a different collection with identical contents
                // still notifies, while adding to or removing from the current collection does not
                // raise ItemList.
                if(!ReferenceEquals(_itemList, value)) {
                    _itemList = value;
                    OnPropertyChanged("ItemList");
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged {
            add {
                _propertyChanged += value;
            }
            remove {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName) {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot leave a null to invoke.
            var handler = _propertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDataErrorInfo Members

        public string Error {
            get {
                return this.GetError();
            }
        }

        /// <summary>
        /// Returns an empty string for a valid field and for any column name not listed, so unknown
        /// columns never report errors.
        /// </summary>
        public string this[string columnName] {
            get {
                switch(columnName) {
                    case "DiscountName": {
                        if(string.IsNullOrWhiteSpace(DiscountName)) {
                            return "请输入活动名称";
                        }

                        // Whitespace-only names were already rejected above; this caps the length
                        // at 150 UTF-16 characters.
                        if(DiscountName.Length > 150) {
                            return "活动名称长度不能超过150";
                        }

                        break;
                    }
                    case "StartTime": {
                        if(!StartTime.HasValue) {
                            return "请选择活动开始时间";
                        }

                        break;
                    }
                    case "EndTime": {
                        if(!EndTime.HasValue) {
                            return "请选择活动结束时间";
                        }
                        if(StartTime.HasValue) {
                            // The end must be strictly more than one hour after the start: start
                            // 10:00 with end 11:00 fails, while end 11:01 passes. Without a start,
                            // only the presence of an end is checked.
                            if(EndTime <= StartTime.Value.AddHours(1)) {
                                return "结束时间应晚于开始时间1小时";
                            }
                        }

                        break;
                    }
                }

                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        ///     计算出折扣后商品价格
        /// </summary>
        /// <param name="discountPrice">输入的折扣，如10代表优惠10%</param>
        /// <param name="originalPrice">原价</param>
        /// <returns>折扣后商品价格</returns>
        public static double GetPromotionPrice(int discountPrice, double originalPrice) {
            // discountPrice is the percent off. Example: 10 and 25.99 give 90 × 25.99 = 2339.1,
            // then ceiling 2340, then divided by 100 gives 23.40, so the price is rounded up to
            // the cent.
            return (double)(Math.Ceiling((100 - discountPrice) * (decimal)originalPrice) / 100);
        }

        /// <summary>
        /// 计算折扣
        /// </summary>
        /// <param name="promotionPrice">折后价格</param>
        /// <param name="originalPrice">原价</param>
        public static int GetDiscount(double promotionPrice, double originalPrice) {
            // Inverse of GetPromotionPrice, but it truncates: 23.40 / 25.99 × 100 = 90.03, which
            // becomes 90 and gives 10, while 23.39 gives 89.99, which becomes 89 and gives 11.
            // originalPrice must be nonzero, since decimal division by zero throws
            // DivideByZeroException.
            return 100 - (int)((decimal)promotionPrice / (decimal)originalPrice * 100);
        }
    }
}
