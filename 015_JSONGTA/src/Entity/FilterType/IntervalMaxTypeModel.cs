/*
 * Adds the IsMatchingMaxPrice flag to the range filter; in this class only ToString reads it,
 * producing the same range text as the base class with a marker prefix when the flag is set.
 */
namespace JSON.GTA.Entity.FilterType
{
    /// <summary>
    /// 物流范围类型 带申报价范围 异常最大值处理
    /// </summary>
    public class IntervalMaxTypeModel : IntervalTypeModel
    {
        private bool _isMatchingMaxPrice;
        public bool IsMatchingMaxPrice
        {
            get { return _isMatchingMaxPrice; }
            set
            {
                if (_isMatchingMaxPrice != value)
                {
                    _isMatchingMaxPrice = value;
                    this.OnPropertyChanged("IsMatchingMaxPrice");
                }
            }
        }


        public override string ToString()
        {
            // Both bounds at zero return empty before the flag is looked at, so a set flag on an
            // unbounded range still displays nothing.
            if (this.MinValue == 0 && this.MaxValue == 0) 
            { 
                return string.Empty;
            }
            var result = string.Empty;
            if (this.MinValue != 0 && this.MaxValue != 0)
            {
                result = string.Format("{0} - {1}", this.MinValue, this.MaxValue);
            }
            else if (this.MinValue == 0 && this.MaxValue != 0)
            {
                result = string.Format("小于{0}", this.MaxValue);
            }
            else if (this.MinValue != 0 && this.MaxValue == 0)
            {
                result = string.Format("大于{0}", this.MinValue);
            }

            // Example: Min 0 and Max 50 with the flag set give "合并单匹配最贵单|小于50".
            if (IsMatchingMaxPrice) 
            {
                return "合并单匹配最贵单|"+result;
            }
            return result ?? "";
        }
    }
}
