/*
 * Numeric range filter over doubles where a zero bound leaves that side open. Compare tests a
 * value against the positive bounds, ToString renders the range for display, and the
 * IDataErrorInfo indexer reports when both bounds are set but reversed. Each bound's setter raises
 * notifications for both MinValue and MaxValue, so a binding re-reads the validation message on
 * both fields after either one is edited.
 */
using JSON.GTA.Entity.Filter;
using System;
using System.ComponentModel;

namespace JSON.GTA.Entity.FilterType
{
    /// <summary>
    /// 物流范围类型
    /// </summary>
    public class IntervalTypeModel : IOrderFilterInterface, INotifyPropertyChanged, IDataErrorInfo
    {

        #region 属性改变事件
        /// <summary>
        /// 属性改变事件
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private double _maxValue;
        /// <summary>
        /// 最大值
        /// </summary>
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue != value)
                {
                    _maxValue = value;
                    this.OnPropertyChanged("MaxValue");
                    // The check involves both bounds, so without this second notification the
                    // message under MinValue would stay on screen after the user fixes MaxValue.
                    this.OnPropertyChanged("MinValue");
                }
            }
        }

        private double _minValue;
        /// <summary>
        /// 最小值
        /// </summary>
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                if (_minValue != value)
                {
                    _minValue = value;
                    this.OnPropertyChanged("MinValue");
                    this.OnPropertyChanged("MaxValue");
                }
            }
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "MaxValue" || columnName == "MinValue") 
                {
                    // Zero on either side skips the check, so Min 30 with Max 0 is valid as an
                    // open upper end, while Min 30 with Max 20 is reported.
                    if (this.MinValue!=0 && this.MaxValue!=0 && this.MinValue > this.MaxValue)
                    {
                        return "最小值不能大于最大值";
                    }
                }                
                return string.Empty;
            }
        }

        /// <summary>
        /// 验证是否在区域内
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Compare(double value)
        {
            // Bounds are inclusive and only positive bounds apply: Min 10 and Max 20 accept 10 and
            // 20 and reject 25. A negative bound is ignored here, though it still takes part in
            // the validation above.
            if (this.MinValue > 0 && value < this.MinValue)
            {
                return false;
            }
            if (this.MaxValue > 0 && value > this.MaxValue)
            {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            // Example texts: Min 0 and Max 20 give "小于20", Min 5 and Max 0 give "大于5", Min 5 and
            // Max 20 give "5 - 20".
            if (this.MinValue == 0 && this.MaxValue == 0) 
            {
                return string.Empty;
            }
            if (this.MinValue == 0 && this.MaxValue != 0)
            {
                return string.Format("小于{0}", this.MaxValue);
            }
            if (this.MinValue != 0 && this.MaxValue == 0)
            {
                return string.Format("大于{0}", this.MinValue);
            }
            return string.Format("{0} - {1}", this.MinValue, this.MaxValue);
        }
    }
}
