/*
 * Extends the list-membership filter with a mode flag: CompareWithContains takes the base Compare
 * result and returns it unchanged when IsContains is true and inverted when it is false.
 */
using System.Linq;

namespace JSON.GTA.Entity.FilterType
{
    /// <summary>
    /// 包含类型
    /// </summary>
    public class ContainsTypeModel : StringArrayTypeModel
    {
        private bool _isContains;
        /// <summary>
        /// 是否包含
        /// </summary>
        public bool IsContains
        {
            get
            {
                return _isContains;
            }
            set
            {
                if (_isContains != value)
                {
                    _isContains = value;
                    this.OnPropertyChanged("IsContains");
                }
            }
        }

        /// <summary>
        /// 判断包含条件是否成立，true符合条件
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool CompareWithContains(string value)
        {
            var result = this.Compare(value);
            // Worked cases: with Datas {"US"} and IsContains true, "us" passes and "FR" fails;
            // with IsContains false the outcomes swap. A null or empty list makes Compare true, so
            // in exclude mode every value fails.
            if (this.IsContains && !result) 
            {
                return false;
            } 
            else if (!this.IsContains && result)
            {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            if (this.Datas != null && this.Datas.Count > 0)
            {
                if (this.IsContains)
                {
                    // Example: Datas {"US","FR"} in include mode gives "包含 | US,FR"; with no data
                    // the result is an empty string in either mode.
                    return "包含 | " + string.Join(",", this.Datas);
                }
                else
                {
                    return "不包含 | " + string.Join(",", this.Datas);
                }
            }
            return string.Empty;
        }
    }
}
